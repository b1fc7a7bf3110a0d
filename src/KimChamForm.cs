/*
 * Needle fusing. The player picks a kind and level of needle (SelectKimChamPopup); fusing takes
 * two needles of that kind and level that are not placed on a hero. "Fuse all" lets the server
 * fuse every pair there is.
 */
using UnityEngine;
using System.Collections.Generic;

public class KimChamForm : BaseForm
{
	public AccountInfoGUI accountInfo;
	public UILabel kimChamLabel;
	public UILabel countLabel;

	private string selectedName = string.Empty;
	private int selectedLevel;

	public override void OnActive()
	{
		base.OnActive();
		SyncWithNetworkData();
	}

	public override void OnDeactive()
	{
		base.OnDeactive();
	}

	public void SyncWithNetworkData()
	{
		accountInfo.SyncWithNetworkData();

		KimChamCfg cfg;
		if (!ConfigManager.instance.kimChamCfgs.TryGetValue(selectedName, out cfg))
		{
			kimChamLabel.text = "Chọn kim châm để luyện";
			countLabel.text = string.Empty;
			return;
		}
		kimChamLabel.text = string.Format("{0} cấp {1}", cfg.TenHienThi, selectedLevel);
		countLabel.text = "Đang có : " + GetFreeKimCham().Count;
	}

	public void SetKimCham(string name, int level)
	{
		selectedName = name;
		selectedLevel = level;
		SyncWithNetworkData();
	}

	private List<HTTPGetUserInfoResponse.kimcham> GetFreeKimCham()
	{
		return HTTP.Instance.UserInfo.Data.KimCham.FindAll(e => e.Name == selectedName && e.Level == selectedLevel && e.EquipNhanVatID <= 0);
	}

	private void OnChonKimChamClick()
	{
		SelectKimChamPopup.Create();
	}

	private void OnLuyenClick()
	{
		List<HTTPGetUserInfoResponse.kimcham> free = GetFreeKimCham();
		if (free.Count < 2)
		{
			MessagePopup.Create("Cần 2 kim châm cùng loại và cùng cấp để luyện");
			return;
		}
		HTTP.Instance.GhepKimCham(HTTP.Instance.WaitForGhepKimCham, free[0].Id, free[1].Id);
	}

	private void OnLuyenTatCaClick()
	{
		HTTP.Instance.GhepAllKimCham(HTTP.Instance.WaitForGhepAllKimCham);
	}
}
