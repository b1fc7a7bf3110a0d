/*
 * Shows the result of a guild event: ranking rows from TopMonPhai and TopLienMinh, a summary
 * sentence, and personal and alliance ranks. Create replaces any open copy and calls Set. Set
 * clears the panel and stacks rows 115 units apart starting at y 215, with TopMonPhai rows first
 * and TopLienMinh rows after them.
 */
using UnityEngine;

public class KetQuaKhauTacPopup : MonoBehaviour
{
	public static KetQuaKhauTacPopup instance = null;
	
	public UIPanel panel;
	public Object   KhauTacLienMinhInfoPrefab;
	public Object 	KhauTacMonPhaiInfoPrefab;
	public UILabel ketQuaLbl;
	public GameObject hangCaNhanGrp;
	public GameObject hangLienMinhGrp;
	public UILabel hangCaNhanLbl;
	public UILabel hangLienMinhLbl;
	
	public static void Release()
	{
		if (instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	void OnCloseClick()
	{
		Release();
	}
	
	public static void Create(HTTPKetQuaKhauTacResponse response)
	{
		Release();
		instance = ((GameObject)(GameObject.Instantiate(Resources.Load ("Prefab/GUI/Popup/KetQuaKhauTacPopup")))).GetComponent<KetQuaKhauTacPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		instance.transform.localPosition = new Vector3(0.0f, 0.0f, -100.0f);
		
		instance.Set(response);
	}
	
	void Clear()
	{
		foreach (Transform child in panel.transform)
		{
			child.gameObject.SetActive(false);
			Object.Destroy(child.gameObject);
		}
	}

	void Set(HTTPKetQuaKhauTacResponse response)
	{
		Clear();
		Vector3 offset = new Vector3(0, 215, 0);
		Vector3 distance = new Vector3(0, -115, 0);
		
		//Diet tru moi
		for (int i = 0; i < response.TopMonPhai.Count; i++)
		{
			KhauTacMonPhaiTopInfo item = response.TopMonPhai[i];
			// Only entries flagged IsLastHit get a row. Other entries are skipped without moving
			// the offset, and these rows pass -1 as the rank instead of a position.
			if (item.IsLastHit)
			{
				GameObject instance = Object.Instantiate(KhauTacMonPhaiInfoPrefab) as GameObject;
				instance.transform.parent = panel.transform;
				instance.transform.localScale = Vector3.one;
				instance.transform.localPosition = offset;
				instance.transform.localRotation = Quaternion.identity;
				
				MonPhaiKhauTacTopInfo kt = instance.GetComponent<MonPhaiKhauTacTopInfo>();
				kt.Set(item.Name, item.LienMinhName, item.Level, item.DiemHoangBang, -1);
				
				offset = offset + distance;
			}
		}
		
		// With one flagged TopMonPhai entry and two TopLienMinh entries, the rows land at y 215,
		// 100 and -15.
		for (int i = 0; i < response.TopLienMinh.Count; i++)
		{
			KhauTacLienMinhTopInfo item = response.TopLienMinh[i];
			GameObject instance = Object.Instantiate(KhauTacLienMinhInfoPrefab) as GameObject;
			instance.transform.parent = panel.transform;
			instance.transform.localScale = Vector3.one;
			instance.transform.localPosition = offset;
			instance.transform.localRotation = Quaternion.identity;
			
			LienMinhKhauTacTopInfo kt = instance.GetComponent<LienMinhKhauTacTopInfo>();
			// Rows here are ranked by 1-based list position, so the order of the server's list is
			// the order shown.
			kt.Set(item.Name, item.MinhChuName, item.Level, item.DiemHoangBang, i + 1);
			
			offset = offset + distance;
		}
		
		// A hit count of zero or less picks the sentence without the attack count, so that format
		// has four slots instead of five.
		if (response.HitCount <= 0)
		{
			ketQuaLbl.text = string.Format("Diệt trừ lần này kéo dài {0} phút, bản minh có {1} môn phái tham dự, diệt được tổng cộng {2} đội, nhận được {3} điểm.", response.Duration, response.BanMinhThamGia, response.NumEnemy, response.Diem);
		}
		else
		{
			ketQuaLbl.text = string.Format("Diệt trừ lần này kéo dài {0} phút, bản minh có {1} môn phái tham dự, công kích {2} lần, tổng cộng diệt được {3} đội, nhận được {4} điểm.", response.Duration, response.BanMinhThamGia, response.HitCount, response.NumEnemy, response.Diem);	
		}
		
        // A negative rank hides the whole group, while a rank of zero is still shown. Each Create
        // builds a new copy from the prefab, so the groups never need re-enabling.
        if (response.HangCaNhan < 0)
        {
            hangCaNhanGrp.gameObject.SetActive(false);
        }
        else
        {
            hangCaNhanLbl.text = response.HangCaNhan.ToString();
        }

        if (response.HangLienMinh < 0)
        {
            hangLienMinhGrp.gameObject.SetActive(false);
        }
        else
        {
            hangLienMinhLbl.text = response.HangLienMinh.ToString();
        }
	}
}
