/*
 * Lists quick-battle rewards from a server response as stacked rows on a panel. Create closes any
 * open copy, builds a new one under the popup root and passes the response to Set, which clears
 * old rows and adds one row per reward. The static instance holds the one open copy until Release
 * destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class KetQuaDanhNhanhGiangHoPopup : MonoBehaviour
{
	public static KetQuaDanhNhanhGiangHoPopup instance = null;
	
	public UIPanel panel;
	public Object    LuotDanhNhanhPrefab;
	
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
	
	public static void Create(HTTPDanhNhanhGiangHoResponse response)
	{
		Release();
		instance = ((GameObject)(GameObject.Instantiate(Resources.Load ("Prefab/GUI/Popup/KetQuaDanhNhanhGiangHoPopup")))).GetComponent<KetQuaDanhNhanhGiangHoPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		instance.transform.localPosition = new Vector3(0.0f, 0.0f, -100.0f);
		
		instance.Set(response);
	}
	
	void Clear()
	{
		// Destroy takes effect only at frame end, so each old row is hidden first to keep it off
		// screen until then.
		foreach (Transform child in panel.transform)
		{
			child.gameObject.SetActive(false);
			Object.Destroy(child.gameObject);
		}
	}
	
	void Set(HTTPDanhNhanhGiangHoResponse response)
	{
		Clear();
		Vector3 offset = new Vector3(0, 400, 0);
		
		for (int i = 0; i < response.Rewards.Count; i++)
		{
			GameObject instance = Object.Instantiate(LuotDanhNhanhPrefab) as GameObject;
			instance.transform.parent = panel.transform;
			instance.transform.localScale = Vector3.one;
			instance.transform.localPosition = offset;
			instance.transform.localRotation = Quaternion.identity;
			
			LuotDanhNhanhGiangHo luotDanhNhanhGiangHo = instance.GetComponent<LuotDanhNhanhGiangHo>();
			// The lineup is rebuilt from cached user data with both effect passes applied, and
			// each row gets the same list of display names.
			List<NhanVat> chars = HTTP.HTTPUserInfo.BuildDoiHinhBattle(HTTP.Instance.UserInfo.Data);
			HTTP.HTTPUserInfo.GetEffectFromNguHanhLongChau(chars);
			HTTP.HTTPUserInfo.GetEffectFromNguHeAmKhi(chars);
            List<string> nvtName = new List<string>();
            foreach (NhanVat nvt in chars)
            {
                nvtName.Add(nvt.Config().TenHienThi);
            }
			luotDanhNhanhGiangHo.SetInfo(i + 1, nvtName, response.Rewards[i]);
			
			// Rows start at y 400, and each next row moves by the Offset of the row just placed,
			// so rows of any height stack without gaps.
			offset = offset + luotDanhNhanhGiangHo.Offset;
		}
	}
}
