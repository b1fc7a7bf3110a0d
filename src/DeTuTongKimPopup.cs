/*
 * Fills a pop-up with one avatar and one health slider per disciple in the given list. Each
 * disciple is matched by name against the player's own characters to show their star level. List
 * index i maps directly onto the inspector-assigned avatar and slider lists, so the disciple list
 * must not be longer than either of them.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeTuTongKimPopup : MonoBehaviour 
{
	public static DeTuTongKimPopup instance = null;

	public List<NhanVatAvatar> m_listDeTuAvatar;
	public List<UISlider> m_listSlider;
	
	void Start () 
	{
	}
	
	
	void Update () 
	{
	}
	
	public static void Release()
	{
		if( instance != null )
		{
			GameObject.Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	private void OnCloseClick()
	{
		DeTuTongKimPopup.Release();
	}
	
	public static void Create(List<nhanVatBanTau> listDeTu)
	{
		Release();
		
		instance = (Instantiate(Resources.Load("Prefab/GUI/DeTuTongKimPopup")) as GameObject).GetComponent<DeTuTongKimPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, -200);
		
		instance.SetGUI(listDeTu);
	}

	public void SetGUI(List<nhanVatBanTau> listDeTu)
	{
		for (int i = 0; i < listDeTu.Count; i++)
		{
			int star = 0;
			// A disciple not found among the player's characters keeps star 0.
			HTTPGetUserInfoResponse.nhanvat nv = HTTP.Instance.UserInfo.Data.NhanVat.Find(e=>e.Name == listDeTu[i].Name);
			if (nv != null)
			{
				star = nv.CapHoangKimNhanVat;
			}
			m_listDeTuAvatar[i].Set(listDeTu[i].Name, false, -1, -1, star);
			
			m_listSlider[i].sliderValue = listDeTu[i].Mau / listDeTu[i].MaxMau;
			
			// Avatars of disciples at exactly zero health are hidden, but their slider is still
			// set.
			if (listDeTu[i].Mau == 0f)
			{
				m_listDeTuAvatar[i].SetActive(false);
			}
		}
	}
	
	
	public void OnOkClick()
	{
		Release();
	}
}
