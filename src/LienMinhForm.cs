/*
 * Keeps one panel GameObject active at a time through the activeGroup property and routes HTTP
 * results to the panel that shows them. OnActive requests the user's LienMinh data, and
 * OnGetLienMinhUserInfoSuccess runs Reset, which shows mainGroup for non-members or requests the
 * LienMinh's details for members. Each On...Success callback switches to its panel first and then
 * passes the list or info to that panel's child component. Click handlers check level gates before
 * opening a popup or another form through Gm.ActiveForm.
 */
using UnityEngine;
using System.Collections.Generic;

public class LienMinhForm : BaseForm
{
    public Transform lienMinhList;

    /// <summary>
    /// Null means no panel is shown.
    /// </summary>
    private GameObject _activeGroup;

    public GameObject activeGroup {
        get { return _activeGroup; }
        // The old panel is turned off before the new value is stored, so assigning the same group
        // switches it off and back on, and assigning null hides the current panel and leaves none.
        set {
            if (_activeGroup != null) {
                _activeGroup.SetActive(false);
            }

            _activeGroup = value;

            if (_activeGroup != null) {
                _activeGroup.SetActive(true);
            }
        }
    }

    public GameObject mainGroup;
    public GameObject managerGroup;
    public GameObject giaNhapGroup;
    public GameObject danhSachThanhVienGroup;
    public GameObject bangXepHangGroup;
    public GameObject danhSachGiaNhapGroup;
    public GameObject congHienGroup;
    public GameObject quayXoSoGroup;

    /// <summary>
    /// Every UIAnchor under this form is pointed at this widget by SetGameFrame.
    /// </summary>
    UIWidget GameFrame;
    void Awake()
    {
        // The field is only set before Awake if SetGameFrame was called earlier; otherwise a scene
        // object named GameFrame must exist for the lookup to reach GetComponent.
        if (GameFrame == null)
        {
            UIWidget frame = GameObject.Find("GameFrame").GetComponent<UIWidget>();
            SetGameFrame(frame);
        }
        else
        {
            SetGameFrame(GameFrame);
        }
    }

    public override void OnActive ()
    {
        base.OnActive ();

        GetComponent<AccountInfoGUI>().SyncWithNetworkData();

        // Only the "lienminh" part of the user info is requested, and the response goes to
        // WaitForGetLienMinhUserInfo.
        HTTP.Instance.GetUserInfo(HTTP.Instance.WaitForGetLienMinhUserInfo, new string[] { "lienminh" });
    }

    public void OnGetLienMinhUserInfoSuccess()
    {
        Reset();
    }

    public void Reset() 
    {
        // Status 1 is treated as membership here, while LienMinhItem treats Status 0 with a
        // matching LienMinhID as a pending request.
        bool isInLienMinh = HTTP.Instance.UserInfo.GetLienMinhData().Status == 1;
        if (isInLienMinh)
        {
            // Members get no panel change here; the current panel stays until a later callback
            // such as OnGetInfoLienMinhSuccess switches to managerGroup.
            HTTP.Instance.GetInfoLienMinh(HTTP.Instance.WaitForGetInfoLienMinh, HTTP.Instance.UserInfo.GetLienMinhData().LienMinhID);
        }
        else
        {
            activeGroup = mainGroup;
        }
    }

    public void OnCreateLienMinhSuccess(HTTPLienMinh lienminh)
    {
        // A new LienMinh is handled like fetched info, so its creator lands on the manager panel.
        OnGetInfoLienMinhSuccess(lienminh);
    }

    public void OnFindLienMinhSuccess(List<HTTPLienMinh> danhSachLM)
    {
        activeGroup = giaNhapGroup;
        // The panel is activated first because GetComponentInChildren skips inactive objects; if
        // the list's Start has not run yet, SetLienMinhData only stores the data and Start applies
        // it.
        giaNhapGroup.GetComponentInChildren<LienMinhList>().SetLienMinhData(danhSachLM);
    }

    public void OnGetInfoLienMinhSuccess(HTTPLienMinh lienMinhInfo)
    {
        // The guard avoids the setter's off-and-on cycle when the manager panel is already
        // showing.
        if (activeGroup != managerGroup)
        {
            activeGroup = managerGroup;
        }
        // The component is on managerGroup itself, not on a child.
        managerGroup.GetComponent<LienMinhManagerGroup>().SetLienMinhInfo(lienMinhInfo);
    }

    public void OnGetThanhVienLienMinhSuccess(List<HTTPLienMinhAccount> danhsachthanhvien)
    {
        activeGroup = danhSachThanhVienGroup;
        danhSachThanhVienGroup.GetComponentInChildren<LienMinhThanhVienList>().SetThanhVienData(danhsachthanhvien);
    }

    public void OnXinGiaNhapLienMinhSuccess()
    {   
        // The list is refreshed only while the join panel is visible, so the rows' invited flags
        // and the option label pick up the new request.
        if (activeGroup == giaNhapGroup)
        {
            giaNhapGroup.GetComponentInChildren<LienMinhList>().UpdateLienMinhList();
        }
    }

    public void OnGetBangXepHangLienMinhSuccess(List<HTTPLienMinh> danhSachLM)
    {
        activeGroup = bangXepHangGroup;
        bangXepHangGroup.GetComponentInChildren<XepHangLienMinhList>().SetLienMinhData(danhSachLM);
    }

    public void OnGetDanhSachGiaNhapLienMinhSuccess(List<HTTPLienMinhAccount> danhsachthanhvien)
    {
        activeGroup = danhSachGiaNhapGroup;
        danhSachGiaNhapGroup.GetComponentInChildren<LienMinhGiaNhapList>().SetGiaNhapData(danhsachthanhvien);
    }

    public void OnDuoiRaKhoiLienMinhLienMinhSuccess(List<HTTPLienMinhAccount> danhsachthanhvien)
    {
        // The member list is redrawn only while it is the active panel.
        if (activeGroup == danhSachThanhVienGroup)
        {
            danhSachThanhVienGroup.GetComponentInChildren<LienMinhThanhVienList>().SetThanhVienData(danhsachthanhvien);
        }
    }

    public void OnThoatLienMinhSuccess()
    {
        activeGroup = mainGroup;
    }

    public void OnCongHienLienMinhSuccess()
    {
        // Uses the cached HTTP.Instance.lienMinhInfo, since this callback gets no data.
        managerGroup.GetComponent<LienMinhManagerGroup>().SetLienMinhInfo(HTTP.Instance.lienMinhInfo);
    }

    public void OnQuayXoSoSuccess(KetQuaXoSoLienMinh ketqua, string nguoinhan, HTTPDanhSachPhanThuongResponse phanthuong)
    {
        quayXoSoGroup.GetComponent<QuayXoSoGroup>().OnQuayXoSoSuccess(ketqua, nguoinhan, phanthuong);
    }

    public override void OnDeactive()
    {
        // Sets the manager group's reset flag before the base deactivation runs.
        managerGroup.GetComponent<LienMinhManagerGroup>().reset = true;
        base.OnDeactive();
    }

    // --------------- EVENTS -------------------
    public void OnThanhLapClick()
    {
        // Accounts below level 15 get a message popup and no creation popup.
        if (HTTP.Instance.UserInfo.Data.Account.Level < 15)
        {
            MessagePopup.Create("Môn phải cần đạt cấp độ 15 để tham gia liên minh");
            return;
        }
        TaoLienMinhPopup.Create();
    }

    public void OnThemNguoiClick()
    {
        // Members return here; non-members start a search with an empty name.
        bool isInLienMinh = HTTP.Instance.UserInfo.GetLienMinhData().Status == 1;
        if (isInLienMinh)
        {
            return;
        }

        HTTP.Instance.FindLienMinh(HTTP.Instance.WaitForFindLienMinh, string.Empty);
    }

    public void SetGameFrame(UIWidget gameFrame) 
    {
        GameFrame = gameFrame;
        // Passing true includes anchors in inactive panels, so hidden groups also get the
        // container.
        UIAnchor[] anchors = GetComponentsInChildren<UIAnchor>(true);
        foreach (UIAnchor an in anchors)
        {
            an.widgetContainer = gameFrame;
        }
    }

    public void OnHacMocNhaiClick()
    {
        // Reads the cached lienMinhInfo level; level 2 is needed for this form.
        if (HTTP.Instance.lienMinhInfo.Level < 2)
        {
            MessagePopup.Create("Tính năng Hắc Mộc Nhai được mở khi liên minh lên level 2");
            return;
        }

        Gm.ActiveForm = FormName.HacMocNhaiForm;
    }

    public void OnThieuLamClick()
    {
        // Level 4 is needed for this form.
        if (HTTP.Instance.lienMinhInfo.Level < 4)
        {
            MessagePopup.Create("Tính năng Xông phá thiếu lâm được mở khi liên minh lên level 4");
            return;
        }

        Gm.ActiveForm = FormName.ThieuLamForm;
    }

    public void OnBangChienClick()
    {
        // This form has no level gate.
        Gm.ActiveForm = FormName.BangChienForm;
    }
}
