/*
 * Drives the pearl-training screen, with a basic tab (0) and an advanced tab (1).
 * SyncWithNetworkData reads the selected pearl and the VP_LongNguyen item from
 * HTTP.Instance.UserInfo.Data and fills the start panel of the current tab. The train handlers
 * check the item count and gold, then send a start request built from the toggle state in m_isX10
 * and m_loaiBoiDuong. SetEndGUICoBan and SetEndGUINangCao take the server's response and show old
 * and new values with coloured deltas. The accept, retry and decline buttons then send follow-up
 * requests or re-sync, so Set or OnActive must run first to give every request a pearl ID.
 */
using UnityEngine;

public class LongChauBoiDuongForm : BaseForm
{
    // Các popup detail chứa thông tin
    // Popup cơ bản
    public GameObject GroupCoBan;
    /// <summary>
    /// Start panel of the basic tab; it is shown by SyncWithNetworkData and hidden by
    /// SetEndGUICoBan.
    /// </summary>
    public GameObject startGroupCoBan;
    // Start info
    public LongChauItem startLongChauItemCoBan;
    /// <summary>
    /// The four basic stats are shown as whole numbers, because the float getters of LongChau are
    /// cast to int.
    /// </summary>
    public UILabel startMau;
    public UILabel startCong;
    public UILabel startThu;
    public UILabel startNoiLuc;
    // Long nguyên - biến đổi
    public UILabel startLongLucCoBan;
    /// <summary>
    /// Holds the VP_LongNguyen count as text; OnBoiDuongCoBanClick parses it back with int.Parse,
    /// so this label must always hold a plain integer.
    /// </summary>
    public UILabel startLongNguyenCoBan;
    // End info
    public GameObject endGroupCoBan;
    public LongChauItem endLongChauItemCoBan;
    /// <summary>
    /// Old values are taken from the pearl data as it stands when the response arrives.
    /// </summary>
    public UILabel endOldMau;
    public UILabel endOldCong;
    public UILabel endOldThu;
    public UILabel endOldNoiLuc;
    /// <summary>
    /// New values start as copies of the old ones; only the stats named by LoaiTru and LoaiCong are
    /// then overwritten.
    /// </summary>
    public UILabel endNewMau;
    public UILabel endNewCong;
    public UILabel endNewThu;
    public UILabel endNewNoiLuc;
    /// <summary>
    /// Cleared on every result, so only the stats that changed show a coloured delta.
    /// </summary>
    public UILabel endChangeMau;
    public UILabel endChangeCong;
    public UILabel endChangeThu;
    public UILabel endChangeNoiLuc;
    // Long nguyên - tiêu tốn
    public UILabel endLongNguyenCoBan;
    /// <summary>
    /// Shows GiaBoiLai from the start response.
    /// </summary>
    public UILabel endBoiLaiCoBan;
    /// <summary>
    /// Shown only when the matching stat equals the basic cap returned for the pearl's Hang.
    /// </summary>
    public UILabel maxMauLabel;
    public UILabel maxCongLabel;
    public UILabel maxThuLabel;
    public UILabel maxNoiLucLabel;

    // Popup nâng cao
    public GameObject GroupNangCao;
    /// <summary>
    /// Start panel of the advanced tab; SetEndGUINangCao swaps it for endGroupNangCao.
    /// </summary>
    public GameObject startGroupNangCao;
    // Start info
    public LongChauItem startLongChauItemNangCao;
    public UILabel startBaoKich;
    public UILabel startPhongBao;
    public UILabel startChinhXac;
    public UILabel startTranhNe;
    public UILabel startPhanKich;
    public UILabel startPhaPhan;
    // Long nguyên - biến đổi
    public UILabel startLongLucNangCao;
    /// <summary>
    /// Parsed back by OnBoiDuongNangCaoClick, just like startLongNguyenCoBan.
    /// </summary>
    public UILabel startLongNguyenNangCao;
    // End info
    public GameObject endGroupNangCao;
    public LongChauItem endLongChauItemNangCao;
    /// <summary>
    /// The old advanced values are the current pearl values, each with a percent suffix.
    /// </summary>
    public UILabel endOldBaoKich;
    public UILabel endOldPhongBao;
    public UILabel endOldChinhXac;
    public UILabel endOldTranhNe;
    public UILabel endOldPhanKich;
    public UILabel endOldPhaPhan;
    /// <summary>
    /// Copies of the old values until the response's changed stats overwrite them.
    /// </summary>
    public UILabel endNewBaoKich;
    public UILabel endNewPhongBao;
    public UILabel endNewChinhXac;
    public UILabel endNewTranhNe;
    public UILabel endNewPhanKich;
    public UILabel endNewPhaPhan;
    /// <summary>
    /// Blanked first, then filled only for the stats the response reduced or raised.
    /// </summary>
    public UILabel endChangeBaoKich;
    public UILabel endChangePhongBao;
    public UILabel endChangeChinhXac;
    public UILabel endChangeTranhNe;
    public UILabel endChangePhanKich;
    public UILabel endChangePhaPhan;
    // Long nguyên - tiêu tốn
    public UILabel endLongNguyenNangCao;
    /// <summary>
    /// Shows the response's GiaBoiLai for the advanced result.
    /// </summary>
    public UILabel endBoiLaiNangCao;

    /// <summary>
    /// Each one is shown when its stat is at or above the advanced cap for the pearl's Hang.
    /// </summary>
    public UILabel maxBaoKichLabel;
    public UILabel maxPhongBaoLabel;
    public UILabel maxChinhXacLabel;
    public UILabel maxTranhNeLabel;
    public UILabel maxPhanKichLabel;
    public UILabel maxPhaPhanLabel;



    // Giá trị mặc định
    private int m_longChauID = -1;
    /// <summary>
    /// Taken from the VP_LongNguyen item during sync and sent with start requests. If the item is
    /// absent it keeps its last value, which is -1 until an item has been found.
    /// </summary>
    private int m_longNguyenID = -1;
    /// <summary>
    /// 0 selects the basic panels and 1 the advanced panels; any other value leaves both panels
    /// unchanged during sync.
    /// </summary>
    private int m_tab = 0; // tab nào được mở
    /// <summary>
    /// The x10 toggles set this. It multiplies the basic cost and item need by ten and is also sent
    /// in both kinds of request.
    /// </summary>
    private bool m_isX10 = false; // Bồi dưỡng 10 có được bật hay không
    /// <summary>
    /// Holds the enum's default value until a training toggle fires; EBoiDuongCaoCap is the only
    /// choice that costs gold.
    /// </summary>
    private ELoaiBoiDuong m_loaiBoiDuong;

    void Start ()
    {
    }

    void Awake()
    {
    }

    void Update ()
    {

    }

    public override void OnActive()
    {
        // The base call runs first, then the panels are refreshed from the latest user data every
        // time the form is shown.
        base.OnActive();
        SyncWithNetworkData();
    }

    public void Set(int longChau_id)
    {
        // Stores the pearl ID, which every later lookup and request uses, and refreshes at once.
        m_longChauID = longChau_id;
        SyncWithNetworkData();
    }

    /// <summary>
    /// Rebuilds the start panel of the current tab from cached user data. It also hides both end
    /// panels, so calling it ends any result view.
    /// </summary>
    public void SyncWithNetworkData()
    {
        // Hiển thị các thông tin trong châu bảo lên màn hình
        if (HTTP.Instance.UserInfo.Data == null)
        {
            // Returns before anything else, so the account panel is not refreshed when no user
            // data has arrived.
            return;
        }
        // The AccountInfoGUI component must sit on the same GameObject, or GetComponent returns
        // null and the next line fails.
        AccountInfoGUI asd = gameObject.GetComponent<AccountInfoGUI>();
        asd.SyncWithNetworkData();
        if (m_longChauID == -1)
        {
            // With no pearl chosen, only the account info refreshes and the tab panels keep their
            // current state.
            return;
        }
        HTTPGetUserInfoResponse.longchau LongChau = HTTP.Instance.UserInfo.Data.LongChau.Find(e => e.ID == m_longChauID);
        if (LongChau == null)
        {
            // A pearl ID that no longer exists in the cached list leaves the panels as they are.
            return;
        }
        // The pearl's Name must be a key of DLongChau, or the dictionary indexer throws
        // KeyNotFoundException.
        LongChauCfg.LongChauConfig LongChauCfg = ConfigManager.instance.longChauCfgs.DLongChau[LongChau.Name];

        if (m_tab == 0)
        {
            // All six groups are set each time, so switching tabs or leaving a result view never
            // leaves a stale panel visible.
            NGUITools.SetActive(GroupCoBan, true);
            NGUITools.SetActive(GroupNangCao, false);
            NGUITools.SetActive(startGroupCoBan, true);
            NGUITools.SetActive(endGroupCoBan, false);
            NGUITools.SetActive(startGroupNangCao, false);
            NGUITools.SetActive(endGroupNangCao, false);

            // LoadCục
            startLongChauItemCoBan.Set(LongChau, false);

            // LoadChỉ số cơ bản
            LongChau L = new LongChau(LongChau);
            // The casts truncate toward zero, so for example 152.9 displays as 152.
            startMau.text = ((int)L.GetMau()).ToString();
            startCong.text = ((int)L.GetCong()).ToString();
            startThu.text = ((int)L.GetThu()).ToString();
            startNoiLuc.text = ((int)L.GetNoiLuc()).ToString();
            startLongLucCoBan.text = LongChau.TiemLucHeSo.ToString();
            // Access HTTP.Instance.UserInfo.Data.vatphamtieuthu o đây
            HTTPGetUserInfoResponse.vatphamtieuthu vpLn = 
                HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_LongNguyen");
            // The ID is stored only when the item exists; the count below falls back to 0 for a
            // missing item.
            if (vpLn != null)
            {
                m_longNguyenID = vpLn.ID;
            }
            int num = 0;
            if (vpLn != null)
            {
                num = vpLn.Quantity;
            }
            // This text is the only source of the item count for OnBoiDuongCoBanClick's check.
            startLongNguyenCoBan.text = num.ToString();
        }
        else if (m_tab == 1)
        {
            // This mirrors the basic branch, with the advanced groups turned on instead.
            NGUITools.SetActive(GroupCoBan, false);
            NGUITools.SetActive(GroupNangCao, true);
            NGUITools.SetActive(startGroupCoBan, false);
            NGUITools.SetActive(endGroupCoBan, false);
            NGUITools.SetActive(startGroupNangCao, true);
            NGUITools.SetActive(endGroupNangCao, false);

            // LoadCục
            startLongChauItemNangCao.Set(LongChau, false);

            // LoadChỉ số nâng cao
            LongChau L = new LongChau(LongChau);
            // Each advanced stat is truncated to an int and shown as a percentage.
            startTranhNe.text = ((int)L.GetTranhNe()).ToString() + "%";
            startChinhXac.text = ((int)L.GetChinhXac()).ToString() + "%";
            startBaoKich.text = ((int)L.GetBaoKich()).ToString() + "%";
            startPhongBao.text = ((int)L.GetPhongBao()).ToString() + "%";
            startPhanKich.text = ((int)L.GetPhanKich()).ToString() + "%";
            startPhaPhan.text = ((int)L.GetPhaPhan()).ToString() + "%";
            startLongLucNangCao.text = LongChau.TiemLucPhanTram.ToString() + "%";
            // Access HTTP.Instance.UserInfo.Data.vatphamtieuthu o đây
            HTTPGetUserInfoResponse.vatphamtieuthu vpLn =
                HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_LongNguyen");
            if (vpLn != null)
            {
                m_longNguyenID = vpLn.ID;
            }
            int num = 0;
            if (vpLn != null)
            {
                num = vpLn.Quantity;
            }
            // Feeds the item check in OnBoiDuongNangCaoClick.
            startLongNguyenNangCao.text = num.ToString();
        }


    }

    /// <summary>
    /// Shows the basic training result. The old columns come from the still-unchanged pearl data,
    /// and the new columns apply the response's DiemTru to the LoaiTru stat and its DiemCong to the
    /// LoaiCong stat.
    /// </summary>
    public void SetEndGUICoBan(HTTPStartBoiDuongLCResponse response)
    {


        // The panels are swapped before the ID checks, so the end panel is visible even if a check
        // below returns early.
        NGUITools.SetActive(startGroupCoBan, false);
        NGUITools.SetActive(endGroupCoBan, true);


        AccountInfoGUI asd = gameObject.GetComponent<AccountInfoGUI>();
        asd.SyncWithNetworkData();
        if (m_longChauID == -1)
        {
            return;
        }
        HTTPGetUserInfoResponse.longchau LongChau = HTTP.Instance.UserInfo.Data.LongChau.Find(e => e.ID == m_longChauID);
        if (LongChau == null)
        {
            return;
        }
        LongChauCfg.LongChauConfig LongChauCfg = ConfigManager.instance.longChauCfgs.DLongChau[LongChau.Name];
        endLongChauItemCoBan.Set(LongChau, false);

        // Load chỉ số cơ bản
        LongChau L = new LongChau(LongChau);
        int endMau = (int)L.GetMau();
        int endCong = (int)L.GetCong();
        int endThu = (int)L.GetThu();
        int endNoiLuc = (int)L.GetNoiLuc();
        endOldMau.text = endMau.ToString();
        endOldCong.text = endCong.ToString();
        endOldThu.text = endThu.ToString();
        endOldNoiLuc.text = endNoiLuc.ToString();
        // The cap depends only on the pearl's Hang, and each of the four stats is compared against
        // the same value.
        int val = ConfigManager.instance.LongChauGetMaxTiemLucHeSo(LongChau.Hang);
        // Equality is the test here, so a stat of 121 against a cap of 120 leaves the max label
        // hidden.
        if (endMau == val)
        {
            maxMauLabel.gameObject.SetActive(true);
        }
        else
        {
            maxMauLabel.gameObject.SetActive(false);
        }
        if (endCong == val)
        {
            maxCongLabel.gameObject.SetActive(true);
        }
        else
        {
            maxCongLabel.gameObject.SetActive(false);
        }
        if (endThu == val)
        {
            maxThuLabel.gameObject.SetActive(true);
        }
        else
        {
            maxThuLabel.gameObject.SetActive(false);
        }
        if (endNoiLuc == val)
        {
            maxNoiLucLabel.gameObject.SetActive(true);
        }
        else
        {
            maxNoiLucLabel.gameObject.SetActive(false);
        }

        endNewMau.text = endMau.ToString();
        endNewCong.text = endCong.ToString();
        endNewThu.text = endThu.ToString();
        endNewNoiLuc.text = endNoiLuc.ToString();

        HTTPGetUserInfoResponse.vatphamtieuthu vpLn =
             HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_LongNguyen");
        int num = 0;
        if (vpLn != null)
        {
            num = vpLn.Quantity;
        }
        // The retry price comes from the response and not from local data.
        endBoiLaiCoBan.text = response.GiaBoiLai.ToString();
        endLongNguyenCoBan.text = num.ToString();

        endChangeMau.text = string.Empty;
        endChangeCong.text = string.Empty;
        endChangeThu.text = string.Empty;
        endChangeNoiLuc.text = string.Empty;
        // The reduced stat is applied first. With endMau 120 and DiemTru 5, the new value is 115
        // and the delta shows as NGUI red text "-5".
        if (response.LoaiTru == ChiSoCoBan.Mau)
        {
            endNewMau.text = (endMau - response.DiemTru).ToString();
            endChangeMau.text = string.Format("[FF0000]-{0}[-]",response.DiemTru);
        }
        else if (response.LoaiTru == ChiSoCoBan.Cong)
        {
            endNewCong.text = (endCong - response.DiemTru).ToString();
            endChangeCong.text = string.Format("[FF0000]-{0}[-]", response.DiemTru);
        }
        else if (response.LoaiTru == ChiSoCoBan.Thu)
        {
            endNewThu.text = (endThu - response.DiemTru).ToString();
            endChangeThu.text = string.Format("[FF0000]-{0}[-]", response.DiemTru);
        }
        else if (response.LoaiTru == ChiSoCoBan.NoiLuc)
        {
            endNewNoiLuc.text = (endNoiLuc - response.DiemTru).ToString();
            endChangeNoiLuc.text = string.Format("[FF0000]-{0}[-]", response.DiemTru);
        }
        // The raised stat is applied after the reduced one, so if both name the same stat, the
        // raise overwrites the reduction's value and delta.
        if (response.LoaiCong == ChiSoCoBan.Mau)
        {
            endNewMau.text = (endMau + response.DiemCong).ToString();
            endChangeMau.text = string.Format("[00FF00]+{0}[-]", response.DiemCong);
        }
        else if (response.LoaiCong == ChiSoCoBan.Cong)
        {
            endNewCong.text = (endCong + response.DiemCong).ToString();
            endChangeCong.text = string.Format("[00FF00]+{0}[-]", response.DiemCong);
        }
        else if (response.LoaiCong == ChiSoCoBan.Thu)
        {
            endNewThu.text = (endThu + response.DiemCong).ToString();
            endChangeThu.text = string.Format("[00FF00]+{0}[-]", response.DiemCong);
        }
        else if (response.LoaiCong == ChiSoCoBan.NoiLuc)
        {
            endNewNoiLuc.text = (endNoiLuc + response.DiemCong).ToString();
            endChangeNoiLuc.text = string.Format("[00FF00]+{0}[-]", response.DiemCong);
        }
    }

    /// <summary>
    /// The advanced counterpart of SetEndGUICoBan. It uses the percentage stats, the
    /// TiemLucPhanTram cap and a percent sign in the deltas.
    /// </summary>
    public void SetEndGUINangCao(HTTPStartBoiDuongLCResponse response)
    {


        // The panels are swapped before any early return, just as in the basic version.
        NGUITools.SetActive(startGroupNangCao, false);
        NGUITools.SetActive(endGroupNangCao, true);

        AccountInfoGUI asd = gameObject.GetComponent<AccountInfoGUI>();
        asd.SyncWithNetworkData();
        if (m_longChauID == -1)
        {
            return;
        }
        HTTPGetUserInfoResponse.longchau LongChau = HTTP.Instance.UserInfo.Data.LongChau.Find(e => e.ID == m_longChauID);
        if (LongChau == null)
        {
            return;
        }
        LongChauCfg.LongChauConfig LongChauCfg = ConfigManager.instance.longChauCfgs.DLongChau[LongChau.Name];
        endLongChauItemNangCao.Set(LongChau, false);

        // Load chỉ số nâng cao
        LongChau L = new LongChau(LongChau);
        int endTranhNe = (int)L.GetTranhNe();
        int endChinhXac = (int)L.GetChinhXac();
        int endBaoKich = (int)L.GetBaoKich();
        int endPhongBao = (int)L.GetPhongBao();
        int endPhanKich = (int)L.GetPhanKich();
        int endPhaPhan = (int)L.GetPhaPhan();

        endOldTranhNe.text = endTranhNe.ToString() + "%";
        endOldChinhXac.text = endChinhXac.ToString() + "%";
        endOldBaoKich.text = endBaoKich.ToString() + "%";
        endOldPhongBao.text = endPhongBao.ToString() + "%";
        endOldPhanKich.text = endPhanKich.ToString() + "%";
        endOldPhaPhan.text = endPhaPhan.ToString() + "%";

        // Unlike the basic check, this uses at-or-above, so a value past the cap still shows its
        // max label.
        int val = ConfigManager.instance.LongChauGetMaxTiemLucPhanTram(LongChau.Hang);
        if (endTranhNe >= val)
        {
            maxTranhNeLabel.gameObject.SetActive(true);
        }
        else
        {
            maxTranhNeLabel.gameObject.SetActive(false);
        }
        if (endChinhXac >= val)
        {
            maxChinhXacLabel.gameObject.SetActive(true);
        }
        else
        {
            maxChinhXacLabel.gameObject.SetActive(false);
        }
        if (endBaoKich >= val)
        {
            maxBaoKichLabel.gameObject.SetActive(true);
        }
        else
        {
            maxBaoKichLabel.gameObject.SetActive(false);
        }
        if (endPhongBao >= val)
        {
            maxPhongBaoLabel.gameObject.SetActive(true);
        }
        else
        {
            maxPhongBaoLabel.gameObject.SetActive(false);
        }
        if (endPhanKich >= val)
        {
            maxPhanKichLabel.gameObject.SetActive(true);
        }
        else
        {
            maxPhanKichLabel.gameObject.SetActive(false);
        }
        if (endPhaPhan >= val)
        {
            maxPhaPhanLabel.gameObject.SetActive(true);
        }
        else
        {
            maxPhaPhanLabel.gameObject.SetActive(false);
        }


        endNewTranhNe.text = endTranhNe.ToString() + "%";
        endNewChinhXac.text = endChinhXac.ToString() + "%";
        endNewBaoKich.text = endBaoKich.ToString() + "%";
        endNewPhongBao.text = endPhongBao.ToString() + "%";
        endNewPhanKich.text = endPhanKich.ToString() + "%";
        endNewPhaPhan.text = endPhaPhan.ToString() + "%";

        HTTPGetUserInfoResponse.vatphamtieuthu vpLn =
             HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_LongNguyen");
        int num = 0;
        if (vpLn != null)
        {
            num = vpLn.Quantity;
        }
        endBoiLaiNangCao.text = response.GiaBoiLai.ToString();
        endLongNguyenNangCao.text = num.ToString();

        // Các dòng thay đổi
        endChangeTranhNe.text = string.Empty;
        endChangeChinhXac.text = string.Empty;
        endChangeBaoKich.text = string.Empty;
        endChangePhongBao.text = string.Empty;
        endChangePhanKich.text = string.Empty;
        endChangePhaPhan.text = string.Empty;
        // With endBaoKich 12 and DiemTru 3 on BaoKich, the new value becomes "9%" and the red delta
        // reads "-3%".
        if (response.LoaiTru == ChiSoCoBan.TranhNe)
        {
            endNewTranhNe.text = (endTranhNe - response.DiemTru).ToString() + "%";
            endChangeTranhNe.text = string.Format("[FF0000]-{0}%[-]", response.DiemTru);
        }
        else if (response.LoaiTru == ChiSoCoBan.ChinhXac)
        {
            endNewChinhXac.text = (endChinhXac - response.DiemTru).ToString() + "%";
            endChangeChinhXac.text = string.Format("[FF0000]-{0}%[-]", response.DiemTru);
        }
        else if (response.LoaiTru == ChiSoCoBan.BaoKich)
        {
            endNewBaoKich.text = (endBaoKich - response.DiemTru).ToString() + "%";
            endChangeBaoKich.text = string.Format("[FF0000]-{0}%[-]", response.DiemTru);
        }
        else if (response.LoaiTru == ChiSoCoBan.PhongBao)
        {
            endNewPhongBao.text = (endPhongBao - response.DiemTru).ToString() + "%";
            endChangePhongBao.text = string.Format("[FF0000]-{0}%[-]", response.DiemTru);
        }
        else if (response.LoaiTru == ChiSoCoBan.PhanKich)
        {
            endNewPhanKich.text = (endPhanKich - response.DiemTru).ToString() + "%";
            endChangePhanKich.text = string.Format("[FF0000]-{0}%[-]", response.DiemTru);
        }
        else if (response.LoaiTru == ChiSoCoBan.PhaPhan)
        {
            endNewPhaPhan.text = (endPhaPhan - response.DiemTru).ToString() + "%";
            endChangePhaPhan.text = string.Format("[FF0000]-{0}%[-]", response.DiemTru);
        }
        // The raise runs after the reduction, so if the stat is the same, its value and delta
        // replace the reduction's.
        if (response.LoaiCong == ChiSoCoBan.TranhNe)
        {
            endNewTranhNe.text = (endTranhNe + response.DiemCong).ToString() + "%";
            endChangeTranhNe.text = string.Format("[00FF00]+{0}%[-]", response.DiemCong);
        }
        else if (response.LoaiCong == ChiSoCoBan.ChinhXac)
        {
            endNewChinhXac.text = (endChinhXac + response.DiemCong).ToString() + "%";
            endChangeChinhXac.text = string.Format("[00FF00]+{0}%[-]", response.DiemCong);
        }
        else if (response.LoaiCong == ChiSoCoBan.BaoKich)
        {
            endNewBaoKich.text = (endBaoKich + response.DiemCong).ToString() + "%";
            endChangeBaoKich.text = string.Format("[00FF00]+{0}%[-]", response.DiemCong);
        }
        else if (response.LoaiCong == ChiSoCoBan.PhongBao)
        {
            endNewPhongBao.text = (endPhongBao + response.DiemCong).ToString() + "%";
            endChangePhongBao.text = string.Format("[00FF00]+{0}%[-]", response.DiemCong);
        }
        else if (response.LoaiCong == ChiSoCoBan.PhanKich)
        {
            endNewPhanKich.text = (endPhanKich + response.DiemCong).ToString() + "%";
            endChangePhanKich.text = string.Format("[00FF00]+{0}%[-]", response.DiemCong);
        }
        else if (response.LoaiCong == ChiSoCoBan.PhaPhan)
        {
            endNewPhaPhan.text = (endPhaPhan + response.DiemCong).ToString() + "%";
            endChangePhaPhan.text = string.Format("[00FF00]+{0}%[-]", response.DiemCong);
        }
    }

    #region Các toogle
    /// <summary>
    /// NGUI toggles also report deactivation; ignoring false means only the newly selected toggle
    /// writes the state.
    /// </summary>
    public void OnSelectBoiDuong(bool isActive)
    {
        if (isActive == false)
        {
            return;
        }
        m_isX10 = false;
        m_loaiBoiDuong = ELoaiBoiDuong.EBoiDuongThuong;
    }

    /// <summary>
    /// Same type as the single normal training, but with the x10 flag on.
    /// </summary>
    public void OnSelectBoiDuong10(bool isActive)
    {
        if (isActive == false)
        {
            return;
        }
        m_isX10 = true;
        m_loaiBoiDuong = ELoaiBoiDuong.EBoiDuongThuong;
    }
    /// <summary>
    /// Chooses EBoiDuongCaoCap, the choice that costs gold in both click handlers.
    /// </summary>
    public void OnSelectBoiDuongVang(bool isActive)
    {
        if (isActive == false)
        {
            return;
        }
        m_isX10 = false;
        m_loaiBoiDuong = ELoaiBoiDuong.EBoiDuongCaoCap;
    }

    /// <summary>
    /// Turns on both the paid type and the x10 flag.
    /// </summary>
    public void OnSelectBoiDuongVang10(bool isActive)
    {
        if (isActive == false)
        {
            return;
        }
        m_isX10 = true;
        m_loaiBoiDuong = ELoaiBoiDuong.EBoiDuongCaoCap;
    }
    #endregion

    #region Bồi dưỡng
    /// <summary>
    /// The cost is 0 gold for normal training and 1 for EBoiDuongCaoCap, and 5 items are needed.
    /// With x10 on, a paid run costs 10 gold and needs 50 items.
    /// </summary>
    public void OnBoiDuongCoBanClick()
    {
        int gia = 0;
        if (m_loaiBoiDuong == ELoaiBoiDuong.EBoiDuongCaoCap)
        {
            gia = 1;
        }
        int longNguyenCap = 5;
        if (m_isX10)
        {
            gia *= 10;
            longNguyenCap *= 10;
        }

        // This parses the label that SyncWithNetworkData wrote, so the check sees the count from
        // the last sync and not from a new server read.
        int longNguyenHienCo = int.Parse(startLongNguyenCoBan.text);
        if (longNguyenHienCo < longNguyenCap)
        {
            // If there are too few items, the popup shows and no gold check or request takes
            // place.
            MessagePopup.Create("Không đủ long nguyên");
            return;
        }

        // The request is sent only when CheckVang accepts the gold cost; otherwise the handler
        // does nothing more.
        if (HTTP.Instance.UserInfo.CheckVang(gia))
        {
            HTTPStartBoiDuongLCRequest request = new HTTPStartBoiDuongLCRequest();
            request.ChiSo = EChiSoBoiDuong.EChiSoCoBan;
            request.IsX10 = m_isX10;
            request.Loai = m_loaiBoiDuong;
            request.LongChauID = m_longChauID;
            // The -1 default is sent if no VP_LongNguyen item has ever been found.
            request.LongNguyenID = m_longNguyenID;
            // The reply goes to HTTP.Instance.WaitForStartBoiDuongLC; this form sends nothing more
            // for it.
            HTTP.Instance.RequestStartBoiDuongLC(request, HTTP.Instance.WaitForStartBoiDuongLC);
        }


    }

    /// <summary>
    /// The advanced cost is fixed at 10 gold for EBoiDuongCaoCap and 0 otherwise, and 50 items are
    /// always needed. Neither value is scaled by m_isX10, although the flag is still put in the
    /// request.
    /// </summary>
    public void OnBoiDuongNangCaoClick()
    {
        // Loại bồi dưỡng thường: 0/ bồi dưỡng cao cáo : 10 vàng
        int gia = 0;
        if (m_loaiBoiDuong == ELoaiBoiDuong.EBoiDuongCaoCap)
        {
            gia = 10;
        }

        int longNguyenCap = 50;

        // This reads the advanced tab's label, which holds the count only after a sync with m_tab
        // set to 1.
        int longNguyenHienCo = int.Parse(startLongNguyenNangCao.text);
        if (longNguyenHienCo < longNguyenCap)
        {
            MessagePopup.Create("Không đủ long nguyên");
            return;
        }

        if (HTTP.Instance.UserInfo.CheckVang(gia))
        {
            HTTPStartBoiDuongLCRequest request = new HTTPStartBoiDuongLCRequest();
            request.ChiSo = EChiSoBoiDuong.EChiSoNangCao;
            request.IsX10 = m_isX10;
            request.Loai = m_loaiBoiDuong;
            request.LongChauID = m_longChauID;
            request.LongNguyenID = m_longNguyenID;
            // The same start endpoint and callback as the basic path; only ChiSo differs.
            HTTP.Instance.RequestStartBoiDuongLC(request, HTTP.Instance.WaitForStartBoiDuongLC);
        }


    }

    #endregion

    public void OnBackClick()
    {
        // Returns to whichever form GameManager last recorded.
        GameManager.Instance.ActiveForm = GameManager.Instance.LastForm;
    }

    /// <summary>
    /// Sends a retry request for the advanced result; it carries only the stat group and the pearl
    /// ID.
    /// </summary>
    public void OnBoiLaiNangCaoClick()
    {
        HTTPDoiBoiDuongLCRequest request = new HTTPDoiBoiDuongLCRequest();
        request.ChiSo = EChiSoBoiDuong.EChiSoNangCao;
        request.LongChauID = m_longChauID;
        HTTP.Instance.RequestDoiBoiDuongLC(request, HTTP.Instance.WaitForDoiBoiDuongLC);
    }

    /// <summary>
    /// The basic-stat retry; its reply goes to WaitForDoiBoiDuongLC.
    /// </summary>
    public void OnBoiLaiCoBanClick()
    {

        HTTPDoiBoiDuongLCRequest request = new HTTPDoiBoiDuongLCRequest();
        request.ChiSo = EChiSoBoiDuong.EChiSoCoBan;
        request.LongChauID = m_longChauID;
        HTTP.Instance.RequestDoiBoiDuongLC(request, HTTP.Instance.WaitForDoiBoiDuongLC);
    }

    /// <summary>
    /// Accepts the advanced result through the end endpoint; ChiSo tells the server which result is
    /// kept.
    /// </summary>
    public void OnTiepNhanNangCaoClick()
    {
        HTTPEndBoiDuongLCRequest request = new HTTPEndBoiDuongLCRequest();
        request.ChiSo = EChiSoBoiDuong.EChiSoNangCao;
        request.LongChauID = m_longChauID;
        HTTP.Instance.RequestEndBoiDuongLC(request, HTTP.Instance.WaitForEndBoiDuongLC);
    }

    /// <summary>
    /// Accepts the basic result for the current pearl.
    /// </summary>
    public void OnTiepNhanCoBanClick()
    {
        HTTPEndBoiDuongLCRequest request = new HTTPEndBoiDuongLCRequest();
        request.ChiSo = EChiSoBoiDuong.EChiSoCoBan;
        request.LongChauID = m_longChauID;
        HTTP.Instance.RequestEndBoiDuongLC(request, HTTP.Instance.WaitForEndBoiDuongLC);
    }

    /// <summary>
    /// Declining sends no request; it only re-syncs, which hides the end panels and shows the
    /// current tab's start panel.
    /// </summary>
    public void OnKhongNhanClick()
    {
        SyncWithNetworkData();
    }

    /// <summary>
    /// Tab handler for the basic tab; like the toggles, it acts only on activation and then
    /// rebuilds the panels.
    /// </summary>
    private void BoiCoBanBtnClick(bool isActive)
    {
        if (isActive)
        {
            m_tab = 0;
            SyncWithNetworkData();
        }
    }

    /// <summary>
    /// Switches to the advanced panels; the item count label is refilled by the sync.
    /// </summary>
    private void BoiNangCaoBtnClick(bool isActive)
    {
        if (isActive)
        {
            m_tab = 1;
            SyncWithNetworkData();
        }
    }

    private void BoiLaiBtnClick()
    {
    }

    /// <summary>
    /// Only the base behaviour runs; the pearl ID, tab and toggle state stay set for the next
    /// activation.
    /// </summary>
    public override void OnDeactive()
    {
        base.OnDeactive();
    }
}
