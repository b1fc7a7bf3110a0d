/*
 * Shows an alliance ranking and the player's own history for a guild event from one server
 * response. Set clears the panel, stacks one ranking row per entry 110 units apart from y 290,
 * then places a single history block below the last row and fills the wave and rank labels.
 */
using UnityEngine;

public class KetQuaHacMocNhaiPopup : MonoBehaviour
{
	public static KetQuaHacMocNhaiPopup instance = null;
	
	public UIPanel panel;
	public Object   LienMinhTopPrefab;
	public Object    LienMinhHistoryPrefab;
	public UILabel   WaveLbl;
	public UILabel    ThuHangLbl;
	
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
	
	public static void Create(HTTPHacMocNhaiLichSuResponse response)
	{
		Release();
		instance = ((GameObject)(GameObject.Instantiate(Resources.Load ("Prefab/GUI/Popup/KetQuaHacMocNhaiPopup")))).GetComponent<KetQuaHacMocNhaiPopup>();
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
	
	void Set(HTTPHacMocNhaiLichSuResponse response)
	{
		Clear();
		Vector3 offset = new Vector3(0, 290, 0);
		Vector3 distance = new Vector3(0, -110, 0);
		
		for (int i = 0; i < response.TopLienMinh.Count; i++)
		{
			GameObject instance = Object.Instantiate(LienMinhTopPrefab) as GameObject;
			instance.transform.parent = panel.transform;
			instance.transform.localScale = Vector3.one;
			instance.transform.localPosition = offset;
			instance.transform.localRotation = Quaternion.identity;
			
			LienMinhTopHacMocNhai item = instance.GetComponent<LienMinhTopHacMocNhai>();
			item.Set(response.TopLienMinh[i]);
			
			offset = offset + distance;
		}
		
		//Lich su
		GameObject historyInstance = Object.Instantiate(LienMinhHistoryPrefab) as GameObject;
		historyInstance.transform.parent = panel.transform;
		historyInstance.transform.localScale = Vector3.one;
		// The history block sits half a step plus 25 below the last row: with three ranking rows
		// the offset ends at -40, so the block lands at -40 + 55 - 25 = -10.
		historyInstance.transform.localPosition = offset - distance/2 + new Vector3(0, -25, 0);
		historyInstance.transform.localRotation = Quaternion.identity;
		HacMocNhaiHistory item2 = historyInstance.GetComponent<HacMocNhaiHistory>();
		// If the history prefab lacks the component, the block is still placed but left unfilled.
		if(item2 != null)
		{
			item2.Set(response.Wave, response.BestWave, response.HacMocLenhUsed, response.DanhSachThamGia);	
		}
		
        WaveLbl.text = response.Wave.ToString();
		// A rank below 1 is shown as a placeholder instead of a number.
		if (response.Hang < 1)
		{
            ThuHangLbl.text = "___";
		}
		else
		{
            ThuHangLbl.text = response.Hang.ToString();
		}
	}
}
