/*
 * Drives the guild event screen by showing one of four phases, picked by comparing server time
 * against three times from HTTP.Instance.HacMocNhaiInfoResponse. The phases are registration or
 * token use, waiting for the line-up deadline, waiting for battle, and battle. OnActive requests
 * the event info, and SyncWithNetworkData later reads that response together with UserInfo to fill
 * the labels and the join log and to choose the phase. The token buttons only change a local
 * pending count (HacMocLenh); nothing is sent until ConfirmHacMocLenhBtnClick passes that count to
 * the server.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HacMocNhaiForm : BaseForm
{
    public GameObject ghiDanhGrp;

    public GameObject btnHacMocLenhGrp;

    public GameObject BattleGrp;

    public GameObject ConfirmHacMocLenhBtn;

    public GameObject CancelHacMocLenhBtn;

    public GameObject BoTranBtn;

    public GameObject CongBtn;

    public UILabel CongGiaTangLbl;

    public UILabel HacMocLenhLbl;

    public UILabel KhaiChienTimeLbl;

    public UILabel DeadLineBoTranLbl;

    public GameObject LogThanhVienGrp;

    public UILabel LogThanhVien1NameLbl;

    public UILabel LogThanhVien2NameLbl;

    public UILabel LogThanhVien3NameLbl;

    public UILabel LogThanhVien1TimeLbl;

    public UILabel LogThanhVien2TimeLbl;

    public UILabel LogThanhVien3TimeLbl;

    public UILabel GhiDanhTimeLbl;

    private bool buffCong;

    /// <summary>
    /// Daily used count cached from LienMinh.HacMocLenhUsed at each sync; the click handlers and
    /// Show methods read the live value from UserInfo instead.
    /// </summary>
    private int hacMocLenhUsed;

    /// <summary>
    /// Tokens still usable today: the smaller of the daily allowance left and the stock held, never
    /// below zero. Only SyncWithNetworkData sets it.
    /// </summary>
    private int hacMocLenhRemain;

    /// <summary>
    /// Tokens added with the plus button but not yet sent. Labels subtract it from hacMocLenhRemain
    /// and add it to the used count for the buff percent. It returns to zero on cancel and when the
    /// form deactivates.
    /// </summary>
    public int HacMocLenh { get; set; }

    public UIWidget GameFrame;
    /// <summary>
    /// With no frame assigned in the inspector, a scene object named "GameFrame" must exist,
    /// because its UIWidget is fetched directly from the Find result.
    /// </summary>
    private void Awake()
    {
        if (this.GameFrame == null)
        {
            UIWidget value = GameObject.Find("GameFrame").GetComponent<UIWidget>();
            this.SetGameFrame(value);
        }
        else
        {
            this.SetGameFrame(this.GameFrame);
        }
    }
    private void Start()
    {
    }

    public void SetGameFrame(UIWidget gameFrame)
    {
        this.GameFrame = gameFrame;
        // Passing true includes inactive children, so anchors inside groups that are hidden at
        // this moment also follow the frame once those groups are shown.
        UIAnchor[] componentsInChildren = base.GetComponentsInChildren<UIAnchor>(true);
        UIAnchor[] array = componentsInChildren;
        for (int i = 0; i < array.Length; i++)
        {
            UIAnchor uIAnchor = array[i];
            uIAnchor.widgetContainer = gameFrame;
        }
    }

    public override void OnActive()
    {
        base.OnActive();
        // SyncWithNetworkData reads HTTP.Instance.HacMocNhaiInfoResponse, so it should run only
        // after this request has filled that response.
        HTTP.Instance.GetHacMocNhaiInfo(new HTTP.OnRequest(HTTP.Instance.WaitForGetHacMocNhaiInfo));
    }

    public override void OnDeactive()
    {
        // Drops unconfirmed tokens so that reopening the screen starts from the server's used
        // count.
        HacMocLenh = 0;
        base.OnDeactive();
    }

    /// <summary>
    /// Fills up to three log rows, with list index 0 going to row 1. Each time reads as "N giờ M
    /// phút trước", "N giờ trước", "M phút trước" or "Vừa xong".
    /// </summary>
    private void SetLog(List<ThanhVienHacMocNhai> thanhVien, DateTime serverNow)
    {
        // Clear every row first, so a list with fewer than three entries leaves the unused rows
        // blank instead of showing stale names.
        LogThanhVien1NameLbl.text = string.Empty;
        LogThanhVien2NameLbl.text = string.Empty;
        LogThanhVien3NameLbl.text = string.Empty;
        LogThanhVien1TimeLbl.text = string.Empty;
        LogThanhVien2TimeLbl.text = string.Empty;
        LogThanhVien3TimeLbl.text = string.Empty;
        if (thanhVien.Count > 2)
        {
            LogThanhVien3NameLbl.text = thanhVien[2].Name;
            // Only the Hours and Minutes components are used, so whole days are dropped: 1 day 2 h
            // 5 min ago shows as 2 h 5 min. A span under one minute, or a negative one, gives "Vừa
            // xong". For example, 1 h 0 min ago gives the hours-only text.
            TimeSpan timeSpan = serverNow - thanhVien[2].ThoiGianThamGia;
            string text = string.Empty;
            if (timeSpan.Hours > 0)
            {
                if (timeSpan.Minutes > 0)
                {
                    text = string.Format("{0} giờ {1} phút trước", timeSpan.Hours, timeSpan.Minutes);
                }
                else
                {
                    text = string.Format("{0} giờ trước", timeSpan.Hours);
                }
            }
            else if (timeSpan.Minutes > 0)
            {
                text = string.Format("{0} phút trước", timeSpan.Minutes);
            }
            else
            {
                text = string.Format("Vừa xong", new object[0]);
            }
            LogThanhVien3TimeLbl.text = text;
        }
        if (thanhVien.Count > 1)
        {
            LogThanhVien2NameLbl.text = thanhVien[1].Name;
            TimeSpan timeSpan2 = serverNow - thanhVien[1].ThoiGianThamGia;
            string text2 = string.Empty;
            if (timeSpan2.Hours > 0)
            {
                if (timeSpan2.Minutes > 0)
                {
                    text2 = string.Format("{0} giờ {1} phút trước", timeSpan2.Hours, timeSpan2.Minutes);
                }
                else
                {
                    text2 = string.Format("{0} giờ trước", timeSpan2.Hours);
                }
            }
            else if (timeSpan2.Minutes > 0)
            {
                text2 = string.Format("{0} phút trước", timeSpan2.Minutes);
            }
            else
            {
                text2 = string.Format("Vừa xong", new object[0]);
            }
            LogThanhVien2TimeLbl.text = text2;
        }
        if (thanhVien.Count > 0)
        {
            LogThanhVien1NameLbl.text = thanhVien[0].Name;
            TimeSpan timeSpan3 = serverNow - thanhVien[0].ThoiGianThamGia;
            string text3 = string.Empty;
            if (timeSpan3.Hours > 0)
            {
                if (timeSpan3.Minutes > 0)
                {
                    text3 = string.Format("{0} giờ {1} phút trước", timeSpan3.Hours, timeSpan3.Minutes);
                }
                else
                {
                    text3 = string.Format("{0} giờ trước", timeSpan3.Hours);
                }
            }
            else if (timeSpan3.Minutes > 0)
            {
                text3 = string.Format("{0} phút trước", timeSpan3.Minutes);
            }
            else
            {
                text3 = string.Format("Vừa xong", new object[0]);
            }
            LogThanhVien1TimeLbl.text = text3;
        }
    }

    /// <summary>
    /// Rebuilds the whole screen from the latest response and user data. The HTTP.Instance response
    /// and UserInfo must already be populated.
    /// </summary>
    public void SyncWithNetworkData()
    {
        // The two waiting phases disable the button's collider and grey it out, so it is
        // re-enabled here before a phase is chosen again.
        CongBtn.SetActive(true);
        CongBtn.GetComponent<BoxCollider>().enabled = true;
        CongBtn.GetComponent<UIButton>().UpdateColor(true, true);
        DateTime serverTimeNow = HTTP.Instance.UserInfo.GetServerTimeNow();
        DateTime deadLineDangKyHacMocNhai = HTTP.Instance.HacMocNhaiInfoResponse.DeadLineDangKyHacMocNhai;
        DateTime timeBoTranHacMocNhai = HTTP.Instance.HacMocNhaiInfoResponse.TimeBoTranHacMocNhai;
        DateTime timeKhaiChienHacMocNhai = HTTP.Instance.HacMocNhaiInfoResponse.TimeKhaiChienHacMocNhai;
        // Only hour and minute are shown, zero-padded: 9:05 shows as 09:05. The date part is
        // ignored.
        GhiDanhTimeLbl.text = string.Format("Ghi danh trước {0:00}:{1:00}", deadLineDangKyHacMocNhai.Hour, deadLineDangKyHacMocNhai.Minute);
        KhaiChienTimeLbl.text = string.Format("{0:00}:{1:00} Khai Chiến", timeKhaiChienHacMocNhai.Hour, timeKhaiChienHacMocNhai.Minute);
        DeadLineBoTranLbl.text = string.Format("{0:00}:{1:00} Bố Trận Kết Thúc", timeBoTranHacMocNhai.Hour, timeBoTranHacMocNhai.Minute);
        hacMocLenhUsed = HTTP.Instance.UserInfo.Data.LienMinh.HacMocLenhUsed;
        // Stock of the "VP_HacMocLenh" consumable; it stays 0 when the item is not in the list.
        int num = 0;
        for (int i = 0; i < HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Count; i++)
        {
            HTTPGetUserInfoResponse.vatphamtieuthu vatphamtieuthu = HTTP.Instance.UserInfo.Data.VatPhamTieuThu[i];
            if (vatphamtieuthu.Name == "VP_HacMocLenh")
            {
                num = vatphamtieuthu.Quantity;
                break;
            }
        }
        SetLog(HTTP.Instance.HacMocNhaiInfoResponse.DanhSachDangKy, serverTimeNow);
        // The daily cap is 20. For example, with 15 used and 8 held: min(5, 8) = 5. With 22 used:
        // min(-2, 8) = -2, which is clamped to 0.
        hacMocLenhRemain = Mathf.Min(20 - hacMocLenhUsed, num);
        if (hacMocLenhRemain < 0)
        {
            hacMocLenhRemain = 0;
        }
        // The checks run in order, so the times are expected to go deadline < line-up end < battle
        // start. For example, with the three times at 20:00, 20:30 and 21:00 and the clock at
        // 20:45, the first two checks fail and the wait-for-battle view is shown. Before the
        // deadline, a member with HacMocNhaiEnable above zero gets token use, and everyone else
        // gets registration.
        if (serverTimeNow < deadLineDangKyHacMocNhai)
        {
            if (HTTP.Instance.UserInfo.Data.LienMinh.HacMocNhaiEnable > 0)
            {
                ShowHacMocLenhGUI();
            }
            else
            {
                ShowDangKyGUI();
            }
        }
        else if (serverTimeNow < timeBoTranHacMocNhai)
        {
            ShowWaitForBoTranGUI();
        }
        else if (serverTimeNow < timeKhaiChienHacMocNhai)
        {
            ShowWaitForKhaiChienGUI();
        }
        else
        {
            ShowBattleGUI();
        }
    }

    public void ShowDangKyGUI()
    {
        ghiDanhGrp.SetActive(true);
        btnHacMocLenhGrp.SetActive(false);
        DeadLineBoTranLbl.gameObject.SetActive(false);
        KhaiChienTimeLbl.gameObject.SetActive(false);
        BoTranBtn.SetActive(false);
        BattleGrp.SetActive(false);
        LogThanhVienGrp.SetActive(true);
    }

    public void ShowHacMocLenhGUI()
    {
        ghiDanhGrp.SetActive(false);
        btnHacMocLenhGrp.SetActive(true);
        BattleGrp.SetActive(false);
        DeadLineBoTranLbl.gameObject.SetActive(false);
        KhaiChienTimeLbl.gameObject.SetActive(true);
        LogThanhVienGrp.SetActive(true);
        ConfirmHacMocLenhBtn.SetActive(false);
        CancelHacMocLenhBtn.SetActive(false);
        CongBtn.SetActive(true);
        // The buff percent counts tokens already used today plus the pending ones. The remaining
        // label shows hacMocLenhRemain minus pending.
        int buffPerPercent = HacMocLenh + HTTP.Instance.UserInfo.Data.LienMinh.HacMocLenhUsed;
        CongGiaTangLbl.text = string.Format("{0} %", ConfigManager.GetBuffPropPerHacMocLenh(buffPerPercent));
        HacMocLenhLbl.text = (hacMocLenhRemain - HacMocLenh).ToString();
        BoTranBtn.SetActive(false);
    }

    public void ShowWaitForBoTranGUI()
    {
        ghiDanhGrp.SetActive(false);
        btnHacMocLenhGrp.SetActive(true);
        DeadLineBoTranLbl.gameObject.SetActive(true);
        KhaiChienTimeLbl.gameObject.SetActive(false);
        BattleGrp.SetActive(false);
        LogThanhVienGrp.SetActive(true);
        ConfirmHacMocLenhBtn.SetActive(false);
        CancelHacMocLenhBtn.SetActive(false);
        CongBtn.SetActive(true);
        // The token button stays visible but can't be pressed, and shows the disabled colour once
        // line-up has started.
        CongBtn.GetComponent<BoxCollider>().enabled = false;
        CongBtn.GetComponent<UIButton>().UpdateColor(false, true);
        int buffPerPercent = HacMocLenh + HTTP.Instance.UserInfo.Data.LienMinh.HacMocLenhUsed;
        CongGiaTangLbl.text = string.Format("{0} %", ConfigManager.GetBuffPropPerHacMocLenh(buffPerPercent));
        HacMocLenhLbl.text = (hacMocLenhRemain - HacMocLenh).ToString();
        BoTranBtn.SetActive(true);
    }

    public void ShowWaitForKhaiChienGUI()
    {
        ghiDanhGrp.SetActive(false);
        btnHacMocLenhGrp.SetActive(true);
        DeadLineBoTranLbl.gameObject.SetActive(false);
        KhaiChienTimeLbl.gameObject.SetActive(true);
        BattleGrp.SetActive(false);
        LogThanhVienGrp.SetActive(false);
        ConfirmHacMocLenhBtn.SetActive(false);
        CancelHacMocLenhBtn.SetActive(false);
        CongBtn.SetActive(true);
        CongBtn.GetComponent<BoxCollider>().enabled = false;
        CongBtn.GetComponent<UIButton>().UpdateColor(false, true);
        int buffPerPercent = HacMocLenh + HTTP.Instance.UserInfo.Data.LienMinh.HacMocLenhUsed;
        CongGiaTangLbl.text = string.Format("{0} %", ConfigManager.GetBuffPropPerHacMocLenh(buffPerPercent));
        HacMocLenhLbl.text = (hacMocLenhRemain - HacMocLenh).ToString();
        BoTranBtn.SetActive(true);
    }

    /// <summary>
    /// Leaves CongBtn and BoTranBtn as they were when this ran.
    /// </summary>
    public void ShowBattleGUI()
    {
        ghiDanhGrp.SetActive(false);
        btnHacMocLenhGrp.SetActive(false);
        BattleGrp.SetActive(true);
        DeadLineBoTranLbl.gameObject.SetActive(false);
        KhaiChienTimeLbl.gameObject.SetActive(false);
        LogThanhVienGrp.SetActive(false);
        ConfirmHacMocLenhBtn.SetActive(false);
        CancelHacMocLenhBtn.SetActive(false);
    }

    public void OnBoTranBtnClick()
    {
        Gm.ActiveForm = FormName.HacMocNhaiXepTranForm;
    }

    private void OnKetQuaBtnClick()
    {
        HTTP.Instance.GetHacMocNhaiKetQua(new HTTP.OnRequest(HTTP.Instance.WaitForGetHacMocNhaiKetQua));
    }

    public void OnBattleBtnClick()
    {
        HTTP.Instance.GetHacMocNhaiBattle(new HTTP.OnRequest(HTTP.Instance.WaitForGetHacMocNhaiBattle));
    }

    public void OnDangKyBtnClick()
    {
        HTTP.Instance.DangKyHacMocNhai(new HTTP.OnRequest(HTTP.Instance.WaitForDangKyHacMocNhai));
    }

    /// <summary>
    /// Adds one pending token locally after three checks, and shows Confirm and Cancel. The daily
    /// cap is tested against the live used count from UserInfo.
    /// </summary>
    public void BuffCongBtnClick()
    {
        int hacMocLenhUsed = HTTP.Instance.UserInfo.Data.LienMinh.HacMocLenhUsed;
        // For example, with 18 used and 2 pending, 18 + 2 = 20 reaches the cap, so nothing is
        // added.
        if (HacMocLenh + hacMocLenhUsed >= 20)
        {
            MessagePopup.Create("Chỉ được dùng tối đa 20 Hắc Mộc Lệnh trong ngày.");
            return;
        }
        // Pending may not exceed what is usable. For example, with hacMocLenhRemain = 3 and 3
        // pending, a further click is refused.
        if (hacMocLenhRemain <= HacMocLenh)
        {
            MessagePopup.Create("Không đủ Hắc Mộc Lệnh. Hãy đi Giang Hồ để săn tìm Hắc Mộc Lệnh!");
            return;
        }
        if (hacMocLenhRemain <= 0)
        {
            MessagePopup.Create("Không đủ Hắc Mộc Lệnh. Hãy đi Giang Hồ để săn tìm Hắc Mộc Lệnh!");
            return;
        }
        // This only changes local state; ConfirmHacMocLenhBtnClick sends the count.
        HacMocLenh++;
        int buffPerPercent = HacMocLenh + hacMocLenhUsed;
        CongGiaTangLbl.text = string.Format("{0} %", ConfigManager.GetBuffPropPerHacMocLenh(buffPerPercent));
        HacMocLenhLbl.text = (hacMocLenhRemain - HacMocLenh).ToString();
        ConfirmHacMocLenhBtn.SetActive(true);
        CancelHacMocLenhBtn.SetActive(true);
    }

    public void CancelHacMocLenhBtnClick()
    {
        // Discards the pending tokens and redraws the labels from the used count alone.
        HacMocLenh = 0;
        int buffPerPercent = HacMocLenh + HTTP.Instance.UserInfo.Data.LienMinh.HacMocLenhUsed;
        CongGiaTangLbl.text = string.Format("{0} %", ConfigManager.GetBuffPropPerHacMocLenh(buffPerPercent));
        HacMocLenhLbl.text = (hacMocLenhRemain - HacMocLenh).ToString();
        ConfirmHacMocLenhBtn.SetActive(false);
        CancelHacMocLenhBtn.SetActive(false);
    }

    public void ConfirmHacMocLenhBtnClick()
    {
        // Sends the pending count as it stands. The local pending value is not reset here.
        HTTP.Instance.SuDungHacMocLenh(new HTTP.OnRequest(HTTP.Instance.WaitForSuDungHacMocLenh), HacMocLenh);
    }

    public void OnBackBtnClick()
    {
        Gm.ActiveForm = FormName.LienMinhForm;
    }
}
