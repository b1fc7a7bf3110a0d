/*
 * The story campaign. The player steps through the chapters of the config they have opened and
 * the missions of each (stars won, turns used today), fights the chosen mission, sweeps it
 * (quick fight), eats the chapter's chicken to restore stamina, or resets the mission's turns.
 * A fight plays in BattleForm, which comes back here when its result panel closes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class GiangHoForm : BaseForm
{
	public AccountInfoGUI accountInfo;
	public UILabel giangHoLabel;
	public UILabel nhiemVuLabel;

	private int giangHoIdx;
	private int nhiemVuIdx;

	public override void OnActive()
	{
		base.OnActive();
		SyncWithNetworkData();
	}

	public override void OnDeactive()
	{
		base.OnDeactive();
	}

	/// <summary>
	/// Chapters come from the config. The first is always open and each further one opens when
	/// the one before it is completed.
	/// </summary>
	private int GetOpenGiangHoCount()
	{
		int count = 1;
		while (count < ConfigManager.instance.giangHoCfgs.Count)
		{
			HTTPGetUserInfoResponse.giangho prev = HTTP.Instance.UserInfo.GetGiangHoInfo(count - 1);
			if (prev == null || prev.HoanThanh <= 0)
			{
				break;
			}
			count++;
		}
		return count;
	}

	/// <summary>
	/// The missions the player has fought in this chapter, in order; none for a chapter not yet
	/// entered.
	/// </summary>
	private List<HTTPNhiemVuGiangHoRecord> GetNhiemVuList()
	{
		HTTPGetUserInfoResponse.giangho giangho = HTTP.Instance.UserInfo.GetGiangHoInfo(giangHoIdx);
		if (giangho == null || string.IsNullOrEmpty(giangho.Nhiemvu))
		{
			return new List<HTTPNhiemVuGiangHoRecord>();
		}
		return JsonMapper.ToObject<List<HTTPNhiemVuGiangHoRecord>>(giangho.Nhiemvu);
	}

	/// <summary>
	/// The missions fought so far can be chosen again, and so can the next one.
	/// </summary>
	public void SyncWithNetworkData()
	{
		accountInfo.SyncWithNetworkData();

		giangHoIdx = Math.Min(giangHoIdx, GetOpenGiangHoCount() - 1);
		List<HTTPNhiemVuGiangHoRecord> nhiemVus = GetNhiemVuList();
		nhiemVuIdx = Math.Min(nhiemVuIdx, nhiemVus.Count);

		HTTPGetUserInfoResponse.giangho giangho = HTTP.Instance.UserInfo.GetGiangHoInfo(giangHoIdx);
		string tenGiangHo = string.Format("Giang hồ {0}", giangHoIdx + 1);
		if (giangHoIdx < ConfigManager.instance.giangHoCfgs.Count)
		{
			tenGiangHo = ConfigManager.instance.giangHoCfgs[giangHoIdx].TenHienThi;
		}
		giangHoLabel.text = giangho != null && giangho.HoanThanh > 0 ? tenGiangHo + " (đã hoàn thành)" : tenGiangHo;

		if (nhiemVuIdx < nhiemVus.Count)
		{
			HTTPNhiemVuGiangHoRecord nhiemVu = nhiemVus[nhiemVuIdx];
			nhiemVuLabel.text = string.Format("Nhiệm vụ {0} - {1} sao - đã đánh {2} lượt", nhiemVuIdx + 1, nhiemVu.S, nhiemVu.T);
		}
		else
		{
			nhiemVuLabel.text = string.Format("Nhiệm vụ {0} - chưa đánh", nhiemVuIdx + 1);
		}
	}

	public void OnReceiveBattleResult(KetQuaTranDau kq)
	{
		BattleForm battleForm = (BattleForm)Gm.FormDictionary[FormName.BattleForm];
		battleForm.environment = BattleForm.EnvironmentBattle.GiangHo;
		Gm.ActiveForm = FormName.BattleForm;
		battleForm.PlayGame(kq, false);
	}

	private void OnPrevGiangHoClick()
	{
		if (giangHoIdx > 0)
		{
			giangHoIdx--;
			nhiemVuIdx = 0;
			SyncWithNetworkData();
		}
	}

	private void OnNextGiangHoClick()
	{
		if (giangHoIdx < GetOpenGiangHoCount() - 1)
		{
			giangHoIdx++;
			nhiemVuIdx = 0;
			SyncWithNetworkData();
		}
	}

	private void OnPrevNhiemVuClick()
	{
		if (nhiemVuIdx > 0)
		{
			nhiemVuIdx--;
			SyncWithNetworkData();
		}
	}

	private void OnNextNhiemVuClick()
	{
		if (nhiemVuIdx < GetNhiemVuList().Count)
		{
			nhiemVuIdx++;
			SyncWithNetworkData();
		}
	}

	/// <summary>
	/// A fight costs a stamina point; with none left CheckLuotNV offers the chicken instead.
	/// </summary>
	private void OnDanhClick()
	{
		if (HTTP.Instance.UserInfo.CheckLuotNV())
		{
			HTTP.Instance.DanhGiangHo(HTTP.Instance.WaitForDanhGiangHo, (byte)giangHoIdx, (byte)nhiemVuIdx);
		}
	}

	/// <summary>
	/// Sweeping is free once the VIP's wait since the last sweep has passed; before that it costs
	/// gold, which only VIP3 and up may pay.
	/// </summary>
	private void OnDanhNhanhClick()
	{
		int vip = HTTP.Instance.UserInfo.Data.Account.Vip;
		TimeSpan duration = HTTP.Instance.UserInfo.GetServerTimeNow() - HTTP.Instance.UserInfo.Data.GiaTriThoiGian.LastTimeDanhNhanhGH;
		int cost = ConfigManager.GetCostDanhNhanhGiangHo(vip, duration);
		byte giangHo = (byte)giangHoIdx;
		byte nhiemVu = (byte)nhiemVuIdx;
		if (cost <= 0)
		{
			HTTP.Instance.DanhNhanhGiangHo(HTTP.Instance.WaitForDanhNhanhGiangHo, giangHo, nhiemVu);
			return;
		}
		if (vip < ConfigManager.GetVipEnableDanhNhanhGiangHo())
		{
			MessagePopup.Create(string.Format("Chưa hết thời gian chờ đánh nhanh. VIP{0} trở lên có thể dùng vàng để đánh nhanh ngay", ConfigManager.GetVipEnableDanhNhanhGiangHo()));
			return;
		}
		MessageYNPopup.Create(string.Format("Dùng {0} vàng để đánh nhanh ngay?", cost), "Có", "Không", new Action(delegate
		{
			if (HTTP.Instance.UserInfo.CheckVang(cost))
			{
				HTTP.Instance.DanhNhanhGiangHo(HTTP.Instance.WaitForDanhNhanhGiangHo, giangHo, nhiemVu);
			}
		}), null);
	}

	private void OnAnGaClick()
	{
		HTTP.Instance.AnGaGiangHo(HTTP.Instance.WaitAnGaGiangHo, (byte)giangHoIdx);
	}

	/// <summary>
	/// Resetting a mission's turns costs gold and is open from VIP3.
	/// </summary>
	private void OnResetClick()
	{
		if (HTTP.Instance.UserInfo.Data.Account.Vip < ConfigManager.GetVipEnableResetTurnNhiemVuGiangHoByVang())
		{
			MessagePopup.Create(string.Format("VIP{0} trở lên mới có thể reset lượt nhiệm vụ", ConfigManager.GetVipEnableResetTurnNhiemVuGiangHoByVang()));
			return;
		}
		int cost = ConfigManager.GetCostResetTurnNhiemVuGH();
		byte giangHo = (byte)giangHoIdx;
		byte nhiemVu = (byte)nhiemVuIdx;
		MessageYNPopup.Create(string.Format("Dùng {0} vàng để reset lượt nhiệm vụ?", cost), "Có", "Không", new Action(delegate
		{
			if (HTTP.Instance.UserInfo.CheckVang(cost))
			{
				HTTP.Instance.ResetTurnNhiemVuGiangHo(HTTP.Instance.WaitForResetTurnNhiemVuGiangHo, giangHo, nhiemVu);
			}
		}), null);
	}
}
