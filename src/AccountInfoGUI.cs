/*
 * Copies the account data from the user-info response cached on HTTP.Instance into NGUI labels, a
 * slider and a sprite, and opens a popup on request. SyncWithNetworkData does nothing until that
 * response's Data is set. It writes each widget only when its field is assigned, so a panel can
 * wire up any subset of them.
 */
using System;
using UnityEngine;

public class AccountInfoGUI : MonoBehaviour {
	public UILabel monPhaiName;
	public UILabel monphaiExp;
	public UILabel monphaiLevel;
	public UISlider monPhaiExpSlider;
	public UILabel vang;
	public UILabel bac;
	public UILabel luotGiangHo;
	public UILabel luotBiKip;
	public UILabel soSlotNhanVat;
	public UISprite vipSprite;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void OnShowMonPhaiInfo()
	{
		ThongTinMonPhaiPopup.Create();
	}
	
	public void SyncWithNetworkData()
	{
		// Returning early leaves every widget showing whatever it held before; nothing is cleared.
		if (HTTP.Instance.UserInfo.Data == null) return;
		HTTPGetUserInfoResponse.account account = HTTP.Instance.UserInfo.Data.Account;
		
		if (monPhaiName)
			monPhaiName.text = account.DisplayName;
		
		HTTPGetUserInfoResponse.giatrithoigian ttt = HTTP.Instance.UserInfo.Data.GiaTriThoiGian;
		if (monphaiExp)
			monphaiExp.text = String.Format("{0}/{1}", account.Exp, account.ExpMax);
		
		if (monPhaiExpSlider)
			monPhaiExpSlider.sliderValue = (float)account.Exp / (float)account.ExpMax;
		
		if (monphaiLevel)
			monphaiLevel.text = account.Level.ToString();
		
		if (vang)
			vang.text = account.Vang.ToString();
		
		if (bac)
			bac.text = account.Bac.ToString();
		
		if (luotGiangHo)
			luotGiangHo.text = String.Format("{0}/{1}", ttt.LuotNV, ttt.LuotNVMax);
		
		if (luotBiKip)
			luotBiKip.text = String.Format("{0}/{1}", ttt.LuotTD, ttt.LuotTDMax);
		
		if (soSlotNhanVat!=null)
		{
			HTTPGetUserInfoResponse.doihinh doiHinh = HTTP.Instance.UserInfo.Data.DoiHinh;
			// The count includes only slots holding a positive id. For example, ids in Slot1,
			// Slot2 and Slot5 show "3/n", where n comes from ConfigManager for the account level.
			int slots = 0;
			if (doiHinh.Slot1>0) slots++;
			if (doiHinh.Slot2>0) slots++;
			if (doiHinh.Slot3>0) slots++;
			if (doiHinh.Slot4>0) slots++;
			if (doiHinh.Slot5>0) slots++;
			if (doiHinh.Slot6>0) slots++;
			if (doiHinh.Slot7>0) slots++;
			if (doiHinh.Slot8>0) slots++;
			soSlotNhanVat.text = String.Format("{0}/{1}", slots, ConfigManager.GetMaxSlotDoiHinh(account.Level));
		}	
		
		if (vipSprite!=null)
		{
			// A Vip of zero or less hides the sprite. Otherwise the value is appended to the
			// sprite name, so Vip 3 selects "icon_vip3".
			if (account.Vip<=0)
			{
				NGUITools.SetActive(vipSprite.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(vipSprite.gameObject, true);
				vipSprite.spriteName = "icon_vip" + account.Vip;
			}
		}
	}
}
