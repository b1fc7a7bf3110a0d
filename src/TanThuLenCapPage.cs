/*
 * Shows reward buttons for reaching levels 3, 5, 10 and 15, plus marks for rewards not yet
 * claimed, based on the account's level and TanThuFlag. SyncWithNetworkData decides what is
 * visible. Each button click sends a request with that level's flag. UpdateGUI, given the
 * confirmed flag, hides that button and its mark and shows a message.
 */
using UnityEngine;

public class TanThuLenCapPage : MonoBehaviour 
{
	public UIButton m_level3Bt;
	public UIButton m_level5Bt;
	public UIButton m_level10Bt;
	public UIButton m_level15Bt;
	public UILabel m_tanThuLenCapDesc;

	public UISprite m_l3ChuaNhan;
	public UISprite m_l5ChuaNhan;
	public UISprite m_l10ChuaNhan;
	public UISprite m_l15ChuaNhan;
	
	// Use this for initialization
	void Start () 
	{
		m_tanThuLenCapDesc.text = Localization.instance.Get("KNTanThuDesc");
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void SyncWithNetworkData()
	{
		// dieu kien hien button nhan phan thuong
		bool switchLevel3 = false;
		bool switchLevel5 = false;
		bool switchLevel10 = false;
		bool switchLevel15 = false;

		// A zero flag skips the per-reward CheckFlag test, so every level the player has reached
		// gets a button.
		if(HTTP.Instance.UserInfo.Data.Account.TanThuFlag == 0)
		{
			if(HTTP.Instance.UserInfo.Data.Account.Level >= 3)
				switchLevel3 = true;
			if(HTTP.Instance.UserInfo.Data.Account.Level >= 5)
				switchLevel5 = true;
			if(HTTP.Instance.UserInfo.Data.Account.Level >= 10)
				switchLevel10 = true;
			if(HTTP.Instance.UserInfo.Data.Account.Level >= 15)
				switchLevel15 = true;
		}
		else
		{
			// kiem tra flag da nhan phan thuong
			if(!KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.TanThuLenCap3)
				&& HTTP.Instance.UserInfo.Data.Account.Level >= 3)
				switchLevel3 = true;
			if(!KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.TanThuLenCap5)
				&& HTTP.Instance.UserInfo.Data.Account.Level >= 5)
				switchLevel5 = true;
			if(!KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.TanThuLenCap10)
				&& HTTP.Instance.UserInfo.Data.Account.Level >= 10)
				switchLevel10 = true;
			if(!KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.TanThuLenCap15)
				&& HTTP.Instance.UserInfo.Data.Account.Level >= 15)
				switchLevel15 = true;
		}
		
		m_level3Bt.gameObject.SetActive(switchLevel3);
		m_level5Bt.gameObject.SetActive(switchLevel5);
		m_level10Bt.gameObject.SetActive(switchLevel10);
		m_level15Bt.gameObject.SetActive(switchLevel15);
		
		// hien dau chua nhan + -
		if(KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.TanThuLenCap3))
			m_l3ChuaNhan.gameObject.SetActive(false);
		else
			m_l3ChuaNhan.gameObject.SetActive(true);
		
		if(KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.TanThuLenCap5))
			m_l5ChuaNhan.gameObject.SetActive(false);
		else
			m_l5ChuaNhan.gameObject.SetActive(true);

		if(KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.TanThuLenCap10))
			m_l10ChuaNhan.gameObject.SetActive(false);
		else
			m_l10ChuaNhan.gameObject.SetActive(true);
		
		if(KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.TanThuLenCap15))
			m_l15ChuaNhan.gameObject.SetActive(false);
		else
			m_l15ChuaNhan.gameObject.SetActive(true);
	}

	void SendRequestTanThu(int tanThuFlag)
	{
		HTTPEventTanThuLenCapRequest request = new HTTPEventTanThuLenCapRequest();
		// Callers pass enum values as ints, so the cast back yields a TanThuFlagEnum member.
		request.TanThuFlag = (TanThuFlagEnum)tanThuFlag;
		
		HTTP.Instance.EventTanThuLenCap(request, HTTP.Instance.WaitForEventTanThuLenCap);
	}

	void Level3Click()
	{
		SendRequestTanThu((int)TanThuFlagEnum.TanThuLenCap3);
	}
	
	void Level5Click()
	{
		SendRequestTanThu((int)TanThuFlagEnum.TanThuLenCap5);
	}
	
	void Level10Click()
	{
		SendRequestTanThu((int)TanThuFlagEnum.TanThuLenCap10);
	}
	
	void Level15Click()
	{
		SendRequestTanThu((int)TanThuFlagEnum.TanThuLenCap15);
	}
	
	public void UpdateGUI(TanThuFlagEnum tanThuFlag)
	{
		// A flag outside these four levels changes nothing.
		if(tanThuFlag == TanThuFlagEnum.TanThuLenCap3)
		{
			m_level3Bt.gameObject.SetActive(false);
			m_l3ChuaNhan.gameObject.SetActive(false);
            MessagePopup.Create("Đã nhận quà tân thủ cấp 3");
		}
		else if(tanThuFlag == TanThuFlagEnum.TanThuLenCap5)
		{
			m_level5Bt.gameObject.SetActive(false);
			m_l5ChuaNhan.gameObject.SetActive(false);
            MessagePopup.Create("Đã nhận quà tân thủ cấp 5");
		}
		else if(tanThuFlag == TanThuFlagEnum.TanThuLenCap10)
		{
			m_level10Bt.gameObject.SetActive(false);
			m_l10ChuaNhan.gameObject.SetActive(false);
            MessagePopup.Create("Đã nhận quà tân thủ cấp 10");
		}
		else if(tanThuFlag == TanThuFlagEnum.TanThuLenCap15)
		{
			m_level15Bt.gameObject.SetActive(false);
			m_l15ChuaNhan.gameObject.SetActive(false);
            MessagePopup.Create("Đã nhận quà tân thủ cấp 15");
		}
	}
}
