/*
 * The cross-cluster arena. Its ladder panel (LuanKiemBang) reads the cluster ladder while this
 * form is active; challenging, viewing a line-up and collecting points go through the ladder's
 * rows. The ranking button fetches the cluster's top list and shows it.
 */
using UnityEngine;
using System;
using System.Text;

public class LuanKiemLienCumForm : BaseForm
{
	public AccountInfoGUI accountInfo;
	public LuanKiemBang LuanKiemPanel;
	public GameObject bxhGroup;
	public UILabel bxhLabel;

	public override void OnActive()
	{
		base.OnActive();
		NGUITools.SetActive(bxhGroup, false);
		accountInfo.SyncWithNetworkData();
		LuanKiemPanel.SyncWithNetworkData();
	}

	public override void OnDeactive()
	{
		base.OnDeactive();
	}

	public void RefreshDiemTichLuy(int diemTichLuy, DateTime lastTimeGetDiem)
	{
		LuanKiemPanel.RefreshDiemTichLuy(diemTichLuy);
	}

	public void UpdateBXH()
	{
		HTTPBXHLuanKiemResponse bxh = HTTP.Instance.BXHLuanKiemLienCum;
		StringBuilder sb = new StringBuilder();
		if (!string.IsNullOrEmpty(bxh.ThongBao))
		{
			sb.AppendLine(bxh.ThongBao);
		}
		int rank = 1;
		foreach (HTTPBXHLuanKiemResponse.BXHLuanKiemItem item in bxh.ListBXHItem)
		{
			sb.AppendFormat("{0}. {1} (S{2}) - {3} điểm\n", rank++, item.DisplayName, item.ServerID, item.DiemTichLuy);
		}
		bxhLabel.text = sb.ToString();
		NGUITools.SetActive(bxhGroup, true);
	}

	private void OnXepHangClick()
	{
		HTTP.Instance.GetTopLuanKiemLienCum(HTTP.Instance.WaitForGetTopLuanKiemLienCum);
	}

	private void OnCloseXepHangClick()
	{
		NGUITools.SetActive(bxhGroup, false);
	}
}
