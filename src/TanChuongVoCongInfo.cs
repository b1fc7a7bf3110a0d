/*
 * Shows one item's piece count against the total required by its VoCongCfg. It switches between a
 * button that fetches opponents and a button that combines pieces. SetInfo must run first because
 * it stores _codeName, which SetSoLuong and both click handlers read. Clicking the avatar opens a
 * popup with the counts passed to SetInfo.
 */
using UnityEngine;

public class TanChuongVoCongInfo : MonoBehaviour 
{
	public OtherAvatar AvatarObject;
	public UILabel NameLabel;
	public UILabel SoLuongLabel;
	public GameObject DoatBtn;
	public GameObject GhepTanChuongBtn;

	string _codeName;
	int _soVoCong;
	int _soTanChuong;
	public void SetInfo(string codeName, int soLuongTanChuong, int soLuongVoCong = 0)
	{
		VoCongCfg voCongCfg = null;
		if(!ConfigManager.instance.voCongCfgs.TryGetValue(codeName, out voCongCfg))
		{
			EGDebug.LogWarning("Khong co bi kip kieu "+codeName);
			// For an unknown code name nothing is stored, so the fields keep their earlier values.
			return;
		}
		_soTanChuong = soLuongTanChuong;
		_soVoCong = soLuongVoCong;

		//Set Avatar
		if(AvatarObject!=null)
		{
			// A count of zero or less is passed on as -1.
			AvatarObject.Set(codeName,false, -1, -1, -1, -1, -1, soLuongVoCong<=0?-1:soLuongVoCong, 0, 0, 0, 0);	
			AvatarObject.OnClick += OnTanChuongAvatarClick;
		}

		//Set Name
		if(NameLabel!= null)
		{
			NameLabel.text = voCongCfg.TenHienThi;
		}

		// This must be set before SetSoLuong below, which looks the config up by _codeName.
		_codeName = codeName;

		//SetSoLuong
		SetSoLuong(soLuongTanChuong);
	}

	void OnTanChuongAvatarClick(OtherAvatar avatar)
	{
		TanChuongInfoPopup.CreateByName(_codeName, _soVoCong, _soTanChuong);
	}

	public void SetSoLuong(int soLuongTanChuong)
	{
		VoCongCfg voCongCfg = null;
		if(!ConfigManager.instance.voCongCfgs.TryGetValue(_codeName, out voCongCfg))
		{
			EGDebug.LogWarning("Khong co bi kip "+_codeName);
			return;
		}

		//Check Ghep Tan Chuong
		if(soLuongTanChuong < voCongCfg.SoTanChuong)
		{
			if(DoatBtn != null) DoatBtn.SetActive(true);
			if(GhepTanChuongBtn != null) GhepTanChuongBtn.SetActive(false);
		}
		else
		{
			if(DoatBtn != null) DoatBtn.SetActive(false);
			if(GhepTanChuongBtn != null) GhepTanChuongBtn.SetActive(true);
		}
		
		//Set SoLuong = 2/3-4 
		if(SoLuongLabel!=null)
		{
			SoLuongLabel.text = string.Format("{0}/{1}", soLuongTanChuong, voCongCfg.SoTanChuong);
		}
	}

	void OnDoatBtnClick()
	{
		// Sends the same opponent request as the form's new-request button, keyed by this item's
		// code name.
		HTTP.Instance.GetDoiThuTanChuong(HTTP.Instance.WaitForDoiThuTanChuong, _codeName);
	}

	void GhepTanChuongBtnClick()
	{
		HTTP.Instance.GhepTanChuong(HTTP.Instance.WaitForGhepTanChuong, _codeName);
	}
}
