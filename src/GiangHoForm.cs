/*
 * The story campaign. The player steps through the chapters they have opened and the missions
 * of each (stars won, turns used today), fights the chosen mission, sweeps it (quick fight),
 * eats the chapter's chicken to restore stamina, or resets the mission's turns. A fight plays in
 * BattleForm, which comes back here when its result panel closes.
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

	private int giangHoPos;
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

	private List<HTTPGetUserInfoResponse.giangho> GetGiangHoList()
	{
		List<HTTPGetUserInfoResponse.giangho> list = new List<HTTPGetUserInfoResponse.giangho>(HTTP.Instance.UserInfo.Data.GiangHo);
		list.Sort((x, y) => x.GiangHoIndx.CompareTo(y.GiangHoIndx));
		return list;
	}

	private HTTPGetUserInfoResponse.giangho CurrentGiangHo()
	{
		List<HTTPGetUserInfoResponse.giangho> list = GetGiangHoList();
		return list.Count > 0 ? list[giangHoPos] : null;
	}

	private List<HTTPNhiemVuGiangHoRecord> GetNhiemVuList(HTTPGetUserInfoResponse.giangho giangho)
	{
		if (string.IsNullOrEmpty(giangho.Nhiemvu))
		{
			return new List<HTTPNhiemVuGiangHoRecord>();
		}
		return JsonMapper.ToObject<List<HTTPNhiemVuGiangHoRecord>>(giangho.Nhiemvu);
	}

	public void SyncWithNetworkData()
	{
		accountInfo.SyncWithNetworkData();

		List<HTTPGetUserInfoResponse.giangho> list = GetGiangHoList();
		if (list.Count == 0)
		{
			giangHoLabel.text = string.Empty;
			nhiemVuLabel.text = string.Empty;
			return;
		}
		giangHoPos = Math.Min(giangHoPos, list.Count - 1);
		HTTPGetUserInfoResponse.giangho giangho = list[giangHoPos];
		List<HTTPNhiemVuGiangHoRecord> nhiemVus = GetNhiemVuList(giangho);
		nhiemVuIdx = Math.Max(Math.Min(nhiemVuIdx, nhiemVus.Count - 1), 0);

		string tenGiangHo = string.Format("Giang hồ {0}", giangho.GiangHoIndx + 1);
		if (giangho.GiangHoIndx < ConfigManager.instance.giangHoCfgs.Count)
		{
			tenGiangHo = ConfigManager.instance.giangHoCfgs[giangho.GiangHoIndx].TenHienThi;
		}
		giangHoLabel.text = giangho.HoanThanh > 0 ? tenGiangHo + " (đã hoàn thành)" : tenGiangHo;

		if (nhiemVus.Count == 0)
		{
			nhiemVuLabel.text = string.Empty;
			return;
		}
		HTTPNhiemVuGiangHoRecord nhiemVu = nhiemVus[nhiemVuIdx];
		nhiemVuLabel.text = string.Format("Nhiệm vụ {0}/{1} - {2} sao - đã đánh {3} lượt", nhiemVuIdx + 1, nhiemVus.Count, nhiemVu.S, nhiemVu.T);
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
		if (giangHoPos > 0)
		{
			giangHoPos--;
			nhiemVuIdx = 0;
			SyncWithNetworkData();
		}
	}

	private void OnNextGiangHoClick()
	{
		if (giangHoPos < GetGiangHoList().Count - 1)
		{
			giangHoPos++;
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
		HTTPGetUserInfoResponse.giangho giangho = CurrentGiangHo();
		if (giangho != null && nhiemVuIdx < GetNhiemVuList(giangho).Count - 1)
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
		HTTPGetUserInfoResponse.giangho giangho = CurrentGiangHo();
		if (giangho == null)
		{
			return;
		}
		if (HTTP.Instance.UserInfo.CheckLuotNV())
		{
			HTTP.Instance.DanhGiangHo(HTTP.Instance.WaitForDanhGiangHo, (byte)giangho.GiangHoIndx, (byte)nhiemVuIdx);
		}
	}

	/// <summary>
	/// Sweeping is free once the VIP's wait since the last sweep has passed; before that it costs
	/// gold, which only VIP3 and up may pay.
	/// </summary>
	private void OnDanhNhanhClick()
	{
		HTTPGetUserInfoResponse.giangho giangho = CurrentGiangHo();
		if (giangho == null)
		{
			return;
		}
		int vip = HTTP.Instance.UserInfo.Data.Account.Vip;
		TimeSpan duration = HTTP.Instance.UserInfo.GetServerTimeNow() - HTTP.Instance.UserInfo.Data.GiaTriThoiGian.LastTimeDanhNhanhGH;
		int cost = ConfigManager.GetCostDanhNhanhGiangHo(vip, duration);
		byte giangHoIdx = (byte)giangho.GiangHoIndx;
		byte nhiemVu = (byte)nhiemVuIdx;
		if (cost <= 0)
		{
			HTTP.Instance.DanhNhanhGiangHo(HTTP.Instance.WaitForDanhNhanhGiangHo, giangHoIdx, nhiemVu);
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
				HTTP.Instance.DanhNhanhGiangHo(HTTP.Instance.WaitForDanhNhanhGiangHo, giangHoIdx, nhiemVu);
			}
		}), null);
	}

	private void OnAnGaClick()
	{
		HTTPGetUserInfoResponse.giangho giangho = CurrentGiangHo();
		if (giangho != null)
		{
			HTTP.Instance.AnGaGiangHo(HTTP.Instance.WaitAnGaGiangHo, (byte)giangho.GiangHoIndx);
		}
	}

	/// <summary>
	/// Resetting a mission's turns costs gold and is open from VIP3.
	/// </summary>
	private void OnResetClick()
	{
		HTTPGetUserInfoResponse.giangho giangho = CurrentGiangHo();
		if (giangho == null)
		{
			return;
		}
		if (HTTP.Instance.UserInfo.Data.Account.Vip < ConfigManager.GetVipEnableResetTurnNhiemVuGiangHoByVang())
		{
			MessagePopup.Create(string.Format("VIP{0} trở lên mới có thể reset lượt nhiệm vụ", ConfigManager.GetVipEnableResetTurnNhiemVuGiangHoByVang()));
			return;
		}
		int cost = ConfigManager.GetCostResetTurnNhiemVuGH();
		byte giangHoIdx = (byte)giangho.GiangHoIndx;
		byte nhiemVu = (byte)nhiemVuIdx;
		MessageYNPopup.Create(string.Format("Dùng {0} vàng để reset lượt nhiệm vụ?", cost), "Có", "Không", new Action(delegate
		{
			if (HTTP.Instance.UserInfo.CheckVang(cost))
			{
				HTTP.Instance.ResetTurnNhiemVuGiangHo(HTTP.Instance.WaitForResetTurnNhiemVuGiangHo, giangHoIdx, nhiemVu);
			}
		}), null);
	}
}
