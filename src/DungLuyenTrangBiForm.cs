/*
 * Drives a Unity NGUI form that shows one equipment item's two special attribute levels, the
 * material and optional assist items a level-up costs, and sends the level-up request. OnActive
 * and the tab handlers call SyncWithNetworkData, which reads the cached user data on HTTP.Instance
 * and stores the material id, assist id and required amount in fields. OnLuyenClick later reads
 * those fields to build the request. The chosen assist count is kept only as the text of
 * HoTroCountLabel, which the plus and minus handlers parse, change and write back before
 * recomputing the displayed success rate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DungLuyenTrangBiForm : BaseForm
{
    /// <summary>
    /// Outcome labels: SyncWithNetworkData hides both, and the result coroutine shows one of them
    /// for a few seconds.
    /// </summary>
    public UILabel ThanhCongLabel;
    public UILabel ThatBaiLabel;
    /// <summary>
    /// Tab captions, filled from the item's name prefix during each sync.
    /// </summary>
    public UILabel ThuocTinh1TabLabel;
    public UILabel ThuocTinh2TabLabel;

    public GameObject TrangBiGroup;
    public OtherAvatar TrangBiAvatar;
    public UISprite ThuocTinhIcon1;
    public UISprite ThuocTinhIcon2;
    /// <summary>
    /// Shared caption, ID text and detail widgets for whichever attribute tab is selected; the "1"
    /// widgets show the current level and the "2" widgets show the next level.
    /// </summary>
    public UILabel ThuocTinhLabel;
    public UILabel ThuocTinh1Lvl;
    public UILabel ThuocTinh2Lvl;
    public UILabel ThuocTinh1HeSo;
    public UILabel ThuocTinh2HeSo;

    public GameObject NguyenLieuGroup;
    public OtherAvatar NguyenLieuAvatar;
    public UILabel TieuTonLabel;
    public UILabel TileThanhcong;

    public GameObject HoTroGroup;
    public OtherAvatar VatPhamHoTroAvatar;
    public UILabel HoTroCountLabel;
    /// <summary>
    /// Shown or hidden by RefeshTileThanhCong so the assist count cannot be raised once the rate
    /// reaches the 1000 ceiling.
    /// </summary>
    public GameObject PlusHoTroBtn;


    /// <summary>
    /// ID of the equipment entry in HTTP.Instance.UserInfo.Data.TrangBi that every lookup in this
    /// form matches against.
    /// </summary>
    int targetTrangBiId;
    /// <summary>
    /// Selected attribute, 1 or 2; SyncWithNetworkData fills the detail widgets only for these two
    /// values.
    /// </summary>
    int targetLoaiThuocTinh = 1;

    /// <summary>
    /// ID of the owned material stack for the selected attribute, or 0 when none is owned;
    /// OnLuyenClick looks the stack up by this id and sends it.
    /// </summary>
    int targetNguyenLieuID = 0;
    /// <summary>
    /// Material amount the next level costs, taken from config during sync and compared against the
    /// owned quantity in OnLuyenClick.
    /// </summary>
    int targetNguyenLieuNeed;

    /// <summary>
    /// ID of the owned assist item stack, used by OnPlusClick to cap the count and sent with the
    /// request.
    /// </summary>
    int targetHoaDiemID;

    /// <summary>
    /// Must be set before the form is activated, because OnActive syncs at once and looks the item
    /// up by this id.
    /// </summary>
    public int TargetTrangBiId
    {
        get { return targetTrangBiId; }
        set { targetTrangBiId = value; }
    }

    public int TargetLoaiThuocTinh
    {
        get { return targetLoaiThuocTinh; }
        set { targetLoaiThuocTinh = value; }
    }

    void Start()
    {

    }

    /// <summary>
    /// Runs before the first sync, so every int.Parse of the label succeeds even if a handler fires
    /// early.
    /// </summary>
    void Awake()
    {
        // The assist count starts at 0, as the prefab's label does.
        HoTroCountLabel.text = "0";
    }

    public override void OnActive()
    {
        base.OnActive();
        // Rebuilds every widget from the cached user data each time the form is shown.
        SyncWithNetworkData();
    }

    public override void OnDeactive()
    {
        base.OnDeactive();
    }

    /// <summary>
    /// Rebuilds the whole form from HTTP.Instance.UserInfo.Data and the config tables. It clears
    /// the result labels, names the tabs by item type, resets the assist count to 0 and shows base
    /// values for the next level. It then finds the owned material and assist stacks and shows or
    /// hides groups by the level cap. It makes no network request, so it shows whatever data was
    /// last stored.
    /// </summary>
    public void SyncWithNetworkData()
    {
        // GetComponent returns null if no AccountInfoGUI sits on this same GameObject, and the
        // next call would then throw.
        AccountInfoGUI accountInfoGUI = gameObject.GetComponent<AccountInfoGUI>();
        accountInfoGUI.SyncWithNetworkData();

        // Find returns the first match or null; null drives the empty-state branch below.
        HTTPGetUserInfoResponse.trangbi targetTrangBi = HTTP.Instance.UserInfo.Data.TrangBi.Find(delegate(HTTPGetUserInfoResponse.trangbi e) { return e.ID == TargetTrangBiId; });

        NGUITools.SetActive(ThanhCongLabel.gameObject, false);
        NGUITools.SetActive(ThatBaiLabel.gameObject, false);

        #region Find the name of thuoctinh tab
        // Only VK_, AG_ and TS_ names set the captions; any other prefix leaves the captions from
        // the previous sync in place.
        if (targetTrangBi != null)
        {
            if (targetTrangBi.Name.StartsWith("VK_"))
            {
                ThuocTinh1TabLabel.text = "Hấp huyết";
                ThuocTinh2TabLabel.text = "Phá chấn";
            }
            else if (targetTrangBi.Name.StartsWith("AG_"))
            {
                ThuocTinh1TabLabel.text = "Cang khí";
                ThuocTinh2TabLabel.text = "Phản chấn";
            }
            else if (targetTrangBi.Name.StartsWith("TS_"))
            {
                ThuocTinh1TabLabel.text = "Khí huyết";
                ThuocTinh2TabLabel.text = "Hộ thể";
            }
        }
        #endregion

        // No matching item: show an empty avatar and hide all three working groups so nothing can
        // be upgraded.
        if (targetTrangBi == null)
        {
            TrangBiAvatar.Set("empty", true, 0, -1, -1, -1, -1, -1, 0, 0, 0 , 0);

            NGUITools.SetActive(TrangBiGroup, false);
            NGUITools.SetActive(NguyenLieuGroup, false);
            NGUITools.SetActive(HoTroGroup, false);
        }
        else
        {
            // The config entry is keyed by the item's name and supplies Hang, which picks the VIP
            // branch of every config lookup below.
            TrangBiCfg targetTrangBiCfg = ConfigManager.instance.trangBiCfgs[targetTrangBi.Name];

            TrangBiAvatar.Set(targetTrangBi.Name, false, targetTrangBi.Level, targetTrangBi.EnhanceLevel, -1, -1, targetTrangBi.ID, 0, targetTrangBi.DungLuyen1Level, targetTrangBi.DungLuyen2Level, targetTrangBi.CapHoangKim, targetTrangBi.ChiSoThoiTrang);

            bool isVipItem = false;

            // Only Hang 1 counts as VIP; every other grade uses the normal tables.
            if (targetTrangBiCfg.Hang == 1)
            {
                isVipItem = true;
            }
            #region Dung Luyen 1
            if (targetLoaiThuocTinh == 1)
            {

                // The next level is capped at 20, so level 19 previews 20, and level 20 previews
                // 20 again and later takes the MAX branch.
                int exLvl = targetTrangBi.DungLuyen1Level;
                int nextLvl = targetTrangBi.DungLuyen1Level + 1;
                if (nextLvl > 20) nextLvl = 20;
                // Resets the count before it is parsed on the rate line, so the shown rate is the
                // base rate with no assist items.
                HoTroCountLabel.text = "0";

                ThuocTinh1Lvl.text = exLvl.ToString();
                ThuocTinh2Lvl.text = nextLvl.ToString();

                // The material cost depends only on the next level and the VIP flag, not on which
                // attribute is chosen.
                targetNguyenLieuNeed = ConfigManager.instance.GetNguyenLieuDungLuyenByLevel(nextLvl, isVipItem);

                TieuTonLabel.text = string.Format("Tiêu tốn : [ffffff]{0}[-]", targetNguyenLieuNeed);

                float tileThanhCong = ConfigManager.instance.GetXacSuatDungLuyenByLevelHaveHoTro(nextLvl, int.Parse(HoTroCountLabel.text), isVipItem);

                // The rate is stored in tenths of a percent: 750 displays as 75% and 1000 as 100%.
                TileThanhcong.text = string.Format("Tỉ lệ thành công : [ffffff]{0}%[-]", tileThanhCong / 10f);

                #region Show hide ho tro nguyen lieu
                // At 1000 or more the base rate is already full, so the assist group is hidden and
                // the count stays 0.
                if (tileThanhCong >= 1000)
                {
                    NGUITools.SetActive(HoTroGroup, false);
                }
                else
                {
                    // find ho tro nguyen lieu
                    HTTPGetUserInfoResponse.vatphamtieuthu vatphamtieuthu = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e) { return e.Name == "VP_DungLuyenHoTro"; });
                    int hotroCount = 0;
                    // If no assist stack is owned, targetHoaDiemID keeps whatever value it held
                    // before this sync.
                    if (vatphamtieuthu != null)
                    {
                        hotroCount = vatphamtieuthu.Quantity;
                        targetHoaDiemID = vatphamtieuthu.ID;
                    }

                    VatPhamHoTroAvatar.Set("VP_DungLuyenHoTro", false, 0, 0, 0, 0, 0, hotroCount, 0, 0 ,0 ,0);
                    HoTroCountLabel.text = "0";

                    NGUITools.SetActive(HoTroGroup, true);
                    NGUITools.SetActive(PlusHoTroBtn, true);
                }
                #endregion

                #region Thuoc tinh 1
                // The name prefix picks the attribute: the caption, icon, coefficient table and
                // the consumable that feeds it, here for attribute 1.
                if (targetTrangBi.Name.StartsWith("VK_"))
                {
                    ThuocTinhLabel.text = "Hấp huyết";

                    ThuocTinhIcon1.spriteName = "dungluyen_haphuyet_to";
                    ThuocTinhIcon2.spriteName = "dungluyen_haphuyet_to";

                    // Coefficients for the current and next level; at level 20 both lines use
                    // level 20 and show the same value.
                    ThuocTinh1HeSo.text = ConfigManager.instance.GetHapHuyetHeSoByLevel(exLvl, isVipItem) + "%";
                    ThuocTinh2HeSo.text = ConfigManager.instance.GetHapHuyetHeSoByLevel(nextLvl, isVipItem) + "%";

                    int nguyenLieuCount = 0;
                    HTTPGetUserInfoResponse.vatphamtieuthu vatphamtieuthu = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e) { return e.Name == "VP_DungLuyenHapHuyet"; });
                    if (vatphamtieuthu != null)
                    {
                        nguyenLieuCount = vatphamtieuthu.Quantity;
                        targetNguyenLieuID = vatphamtieuthu.ID;
                    }
                    else
                    {
                        // Clearing the id when the material is missing keeps OnLuyenClick from
                        // reusing a stack found for another attribute or item.
                        targetNguyenLieuID = 0;
                    }

                    NguyenLieuAvatar.Set("VP_DungLuyenHapHuyet", true, 0, 0, 0, 0, 0, nguyenLieuCount, 0, 0, 0 ,0);
                }
                else if (targetTrangBi.Name.StartsWith("AG_"))
                {
                    ThuocTinhLabel.text = "Cang khí";

                    ThuocTinhIcon1.spriteName = "dungluyen_cangkhi_to";
                    ThuocTinhIcon2.spriteName = "dungluyen_cangkhi_to";

                    ThuocTinh1HeSo.text = ConfigManager.instance.GetCangKhiHeSoByLevel(exLvl, isVipItem) + "%";
                    ThuocTinh2HeSo.text = ConfigManager.instance.GetCangKhiHeSoByLevel(nextLvl, isVipItem) + "%";

                    int nguyenLieuCount = 0;
                    HTTPGetUserInfoResponse.vatphamtieuthu vatphamtieuthu = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e) { return e.Name == "VP_DungLuyenCangKhi"; });
                    if (vatphamtieuthu != null)
                    {
                        nguyenLieuCount = vatphamtieuthu.Quantity;
                        targetNguyenLieuID = vatphamtieuthu.ID;
                    }
                    else
                    {
                        targetNguyenLieuID = 0;
                    }

                    NguyenLieuAvatar.Set("VP_DungLuyenCangKhi", true, 0, 0, 0, 0, 0, nguyenLieuCount, 0, 0, 0, 0);
                }
                else if (targetTrangBi.Name.StartsWith("TS_"))
                {
                    ThuocTinhLabel.text = "Khí huyết";

                    ThuocTinhIcon1.spriteName = "dungluyen_khihuyet_to";
                    ThuocTinhIcon2.spriteName = "dungluyen_khihuyet_to";

                    ThuocTinh1HeSo.text = ConfigManager.instance.GetKhiHuyetHeSoByLevel(exLvl, isVipItem) + "%";
                    ThuocTinh2HeSo.text = ConfigManager.instance.GetKhiHuyetHeSoByLevel(nextLvl, isVipItem) + "%";

                    int nguyenLieuCount = 0;
                    HTTPGetUserInfoResponse.vatphamtieuthu vatphamtieuthu = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e) { return e.Name == "VP_DungLuyenKhiHuyet"; });
                    if (vatphamtieuthu != null)
                    {
                        nguyenLieuCount = vatphamtieuthu.Quantity;
                        targetNguyenLieuID = vatphamtieuthu.ID;
                    }
                    else
                    {
                        targetNguyenLieuID = 0;
                    }

                    NguyenLieuAvatar.Set("VP_DungLuyenKhiHuyet", true, 0, 0, 0, 0, 0, nguyenLieuCount, 0, 0, 0, 0);
                }
                #endregion
            }
            #endregion


            #region Dung Luyen 2
            else if (targetLoaiThuocTinh == 2)
            {
                // Same flow as attribute 1, but it reads DungLuyen2Level and uses the second
                // attribute's tables and consumables.
                int exLvl = targetTrangBi.DungLuyen2Level;
                int nextLvl = targetTrangBi.DungLuyen2Level + 1;
                if (nextLvl > 20) nextLvl = 20;
                HoTroCountLabel.text = "0";

                ThuocTinh1Lvl.text = exLvl.ToString();
                ThuocTinh2Lvl.text = nextLvl.ToString();

                targetNguyenLieuNeed = ConfigManager.instance.GetNguyenLieuDungLuyenByLevel(nextLvl, isVipItem);

                TieuTonLabel.text = string.Format("Tiêu tốn : [ffffff]{0}[-]", targetNguyenLieuNeed);

                // The count was set to "0" just above, so this is the base rate for the next
                // level.
                float tileThanhCong = ConfigManager.instance.GetXacSuatDungLuyenByLevelHaveHoTro(nextLvl, int.Parse(HoTroCountLabel.text), isVipItem);

                TileThanhcong.text = string.Format("Tỉ lệ thành công : [ffffff]{0}%[-]", tileThanhCong / 10f);

                #region Show hide ho tro nguyen lieu
                if (tileThanhCong >= 1000)
                {
                    NGUITools.SetActive(HoTroGroup, false);
                }
                else
                {
                    // find ho tro nguyen lieu
                    HTTPGetUserInfoResponse.vatphamtieuthu vatphamtieuthu = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e) { return e.Name == "VP_DungLuyenHoTro"; });
                    int hotroCount = 0;
                    if (vatphamtieuthu != null)
                    {
                        hotroCount = vatphamtieuthu.Quantity;
                        targetHoaDiemID = vatphamtieuthu.ID;
                    }

                    VatPhamHoTroAvatar.Set("VP_DungLuyenHoTro", false, 0, 0, 0, 0, 0, hotroCount, 0, 0, 0, 0);
                    HoTroCountLabel.text = "0";

                    NGUITools.SetActive(HoTroGroup, true);
                    NGUITools.SetActive(PlusHoTroBtn, true);
                }
                #endregion

                #region Thuoc tinh 2
                // Attribute 2 for each prefix, using its own coefficient getter and material name.
                if (targetTrangBi.Name.StartsWith("VK_"))
                {
                    ThuocTinhLabel.text = "Phá chấn";

                    ThuocTinhIcon1.spriteName = "dungluyen_phachan_to";
                    ThuocTinhIcon2.spriteName = "dungluyen_phachan_to";

                    ThuocTinh1HeSo.text = ConfigManager.instance.GetPhaChanHeSoByLevel(exLvl, isVipItem) + "%";
                    ThuocTinh2HeSo.text = ConfigManager.instance.GetPhaChanHeSoByLevel(nextLvl, isVipItem) + "%";

                    int nguyenLieuCount = 0;
                    HTTPGetUserInfoResponse.vatphamtieuthu vatphamtieuthu = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e) { return e.Name == "VP_DungLuyenPhaChan"; });
                    if (vatphamtieuthu != null)
                    {
                        nguyenLieuCount = vatphamtieuthu.Quantity;
                        targetNguyenLieuID = vatphamtieuthu.ID;
                    }
                    else
                    {
                        targetNguyenLieuID = 0;
                    }

                    NguyenLieuAvatar.Set("VP_DungLuyenPhaChan", true, 0, 0, 0, 0, 0, nguyenLieuCount, 0, 0, 0, 0);
                }
                else if (targetTrangBi.Name.StartsWith("AG_"))
                {
                    ThuocTinhLabel.text = "Phản chấn";

                    ThuocTinhIcon1.spriteName = "dungluyen_phanchan_to";
                    ThuocTinhIcon2.spriteName = "dungluyen_phanchan_to";

                    ThuocTinh1HeSo.text = ConfigManager.instance.GetPhanChanHeSoByLevel(exLvl, isVipItem) + "%";
                    ThuocTinh2HeSo.text = ConfigManager.instance.GetPhanChanHeSoByLevel(nextLvl, isVipItem) + "%";

                    int nguyenLieuCount = 0;
                    HTTPGetUserInfoResponse.vatphamtieuthu vatphamtieuthu = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e) { return e.Name == "VP_DungLuyenPhanChan"; });
                    if (vatphamtieuthu != null)
                    {
                        nguyenLieuCount = vatphamtieuthu.Quantity;
                        targetNguyenLieuID = vatphamtieuthu.ID;
                    }
                    else
                    {
                        targetNguyenLieuID = 0;
                    }

                    NguyenLieuAvatar.Set("VP_DungLuyenPhanChan", true, 0, 0, 0, 0, 0, nguyenLieuCount, 0, 0, 0, 0);
                }
                else if (targetTrangBi.Name.StartsWith("TS_"))
                {
                    ThuocTinhLabel.text = "Hộ thể";

                    ThuocTinhIcon1.spriteName = "dungluyen_hothe_to";
                    ThuocTinhIcon2.spriteName = "dungluyen_hothe_to";

                    ThuocTinh1HeSo.text = ConfigManager.instance.GetHoTheHeSoByLevel(exLvl, isVipItem) + "%";
                    ThuocTinh2HeSo.text = ConfigManager.instance.GetHoTheHeSoByLevel(nextLvl, isVipItem) + "%";

                    int nguyenLieuCount = 0;
                    HTTPGetUserInfoResponse.vatphamtieuthu vatphamtieuthu = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e) { return e.Name == "VP_DungLuyenHoThe"; });
                    if (vatphamtieuthu != null)
                    {
                        nguyenLieuCount = vatphamtieuthu.Quantity;
                        targetNguyenLieuID = vatphamtieuthu.ID;
                    }
                    else
                    {
                        targetNguyenLieuID = 0;
                    }

                    NguyenLieuAvatar.Set("VP_DungLuyenHoThe", true, 0, 0, 0, 0, 0, nguyenLieuCount, 0, 0, 0, 0);
                }
                #endregion
            }

            #endregion

            // Check if can't level up anymore
            if (int.Parse(ThuocTinh1Lvl.text) == 20)
            {
                ThuocTinh2HeSo.text = ThuocTinh2HeSo.text + "[ffff00] ( MAX )[-]";

                NGUITools.SetActive(NguyenLieuGroup, false);
                NGUITools.SetActive(HoTroGroup, false);

                TileThanhcong.text = string.Empty;
            }
            else
            {
                // Below the cap the material group is shown, while the assist group keeps the
                // visibility the rate check above gave it.
                NGUITools.SetActive(NguyenLieuGroup, true);
            }

        }
    }

    /// <summary>
    /// Checks the stored material stack against the cost, then sends the level-up request with the
    /// item, attribute, material, assist stack and assist count. It changes no local data;
    /// OnDungLuyenRequestSuccess takes the outcome flag.
    /// </summary>
    public void OnLuyenClick()
    {
        HTTPGetUserInfoResponse.vatphamtieuthu nguyenlieu = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e) { return e.ID == targetNguyenLieuID; });

        // A missing stack and too small a stack get the same message, and no request is sent.
        if (nguyenlieu == null || nguyenlieu.Quantity < targetNguyenLieuNeed)
        {
            MessagePopup.Create("Không đủ nguyên liệu dung liệu");

            return;
        }

        // The assist count comes from the label, which OnPlusClick keeps within the owned
        // quantity.
        int hoTroCount = int.Parse(HoTroCountLabel.text);

        HTTP.Instance.DungLuyenTrangBi(HTTP.Instance.WaitForDungLuyenTrangBi, TargetTrangBiId, TargetLoaiThuocTinh, targetNguyenLieuID, targetHoaDiemID, hoTroCount);
    }

    public void OnBackClick()
    {
        GameManager.Instance.ActiveForm = FormName.TrangBiForm;
    }

    public void OnSelectTrangBi()
    {
        GameManager.Instance.ActiveForm = FormName.SelectDungLuyenForm;
    }

    /// <summary>
    /// Lowers the assist count by one, never below 0: "0" stays "0" and "3" becomes "2". It then
    /// refreshes the rate.
    /// </summary>
    public void OnSubstractClick()
    {
        int hoTroCount = int.Parse(HoTroCountLabel.text);

        if (hoTroCount <= 0)
        {
            hoTroCount = 0;
        }
        else
        {
            hoTroCount--;
        }

        HoTroCountLabel.text = hoTroCount.ToString();

        RefeshTileThanhCong();
    }

    /// <summary>
    /// Recomputes the success rate for the level in ThuocTinh2Lvl, the next level, using the assist
    /// count from the label. It also hides the plus button once the rate reaches 1000, so the count
    /// cannot rise past a full rate.
    /// </summary>
    public void RefeshTileThanhCong()
    {
        int plusLevel = int.Parse(ThuocTinh2Lvl.text);

        // The item is looked up again by id, and its name's config entry decides the VIP flag, as
        // in SyncWithNetworkData.
        HTTPGetUserInfoResponse.trangbi targetTrangBi = HTTP.Instance.UserInfo.Data.TrangBi.Find(delegate(HTTPGetUserInfoResponse.trangbi e) { return e.ID == TargetTrangBiId; });

        bool isVipItem = false;

        if (ConfigManager.instance.trangBiCfgs[targetTrangBi.Name].Hang == 1)
        {
            isVipItem = true;
        }

        float tileThanhCong = ConfigManager.instance.GetXacSuatDungLuyenByLevelHaveHoTro(plusLevel, int.Parse(HoTroCountLabel.text), isVipItem);

        if (tileThanhCong >= 1000)
        {
            NGUITools.SetActive(PlusHoTroBtn, false);
        }
        else
        {
            NGUITools.SetActive(PlusHoTroBtn, true);
        }

        TileThanhcong.text = string.Format("Tỉ lệ thành công : [ffffff]{0}%[-]", tileThanhCong / 10f);
    }

    /// <summary>
    /// Raises the assist count by one, up to the owned quantity. With 2 owned, "1" becomes "2" and
    /// "2" stays "2". With no stack found the cap is 0, so the label is forced to "0".
    /// </summary>
    public void OnPlusClick()
    {
        HTTPGetUserInfoResponse.vatphamtieuthu vatphamtieuthu = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e) { return e.ID == targetHoaDiemID; });

        int hotroCount = 0;
        if (vatphamtieuthu != null)
        {
            hotroCount = vatphamtieuthu.Quantity;
        }

        int plusCount = int.Parse(HoTroCountLabel.text);

        if (plusCount >= hotroCount)
        {
            plusCount = hotroCount;
        }
        else
        {
            plusCount++;
        }

        HoTroCountLabel.text = plusCount.ToString();

        RefeshTileThanhCong();
    }

    /// <summary>
    /// Puts the count back to 0 and refreshes the rate and the plus button to match.
    /// </summary>
    public void ResetDungluyenHoTro()
    {
        HoTroCountLabel.text = "0";

        RefeshTileThanhCong();
    }

    /// <summary>
    /// Runs the result effect as a coroutine so the waits inside it do not block the frame loop.
    /// </summary>
    public void OnDungLuyenRequestSuccess(bool isLenCap)
    {
        StartCoroutine(DungLuyenRequestSuccessVisual(isLenCap));
    }

    /// <summary>
    /// Plays the result sequence. It shows an effect prefab under the popup root for 1.7 seconds,
    /// destroys it, then shows the success or failure label for 3.5 seconds before hiding both
    /// labels.
    /// </summary>
    public IEnumerator DungLuyenRequestSuccessVisual(bool isLenCap)
    {
        GameObject visual_panel = (GameObject)Instantiate(Resources.Load("FX/Prefabs/GUI/GhepVoCong"));
        visual_panel.transform.parent = GameManager.Instance.popupRoot.transform;
        visual_panel.transform.localScale = new Vector3(1, 1, 1);
        // Setting the parent before the local scale and position makes those values relative to
        // popupRoot; the z of -400 is applied in that parent's space.
        visual_panel.transform.localPosition = new Vector3(0, 0, -400);

        yield return new WaitForSeconds(1.7f);

        Destroy(visual_panel);

        if (isLenCap)
        {
            NGUITools.SetActive(ThanhCongLabel.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(ThatBaiLabel.gameObject, true);
        }

        yield return new WaitForSeconds(3.5f);

        NGUITools.SetActive(ThanhCongLabel.gameObject, false);
        // Both labels are hidden, whichever was shown, so a fresh sync during the wait needs no
        // further cleanup.
        NGUITools.SetActive(ThatBaiLabel.gameObject, false);
    }

    /// <summary>
    /// Toggle callbacks also fire with false for the tab being left; those calls, and a click on
    /// the tab already selected, do nothing.
    /// </summary>
    public void OnSelectThuocTinh1Tab(bool isActive)
    {
        // Ignore
        if (!isActive) return;
        if (targetLoaiThuocTinh == 1) return;

        targetLoaiThuocTinh = 1;

        // The assist count is cleared before the re-sync, which clears it again; without it, an
        // earlier count would carry over to the other attribute.
        HoTroCountLabel.text = "0";

        SyncWithNetworkData();
    }

    public void OnSelectThuocTinh2Tab(bool isActive)
    {
        // Ignore
        if (!isActive) return;
        if (targetLoaiThuocTinh == 2) return;

        targetLoaiThuocTinh = 2;

        HoTroCountLabel.text = "0";

        SyncWithNetworkData();
    }

    /// <summary>
    /// Shows a fixed help text describing the three item types and their two special attributes in
    /// a long OK popup.
    /// </summary>
    public void OnHuongDanClick()
    {
        string content =
            "1.Vũ khí\n" +
            "  - [ffff00]Hấp huyết[-] : phục hồi lại khí huyết theo % tổn thương gây ra cho đối phương ( không áp dụng với đánh chưởng )\n" +
            "  - [ffff00]Phá phấn[-] : kháng lại 'Phản chấn' của địch thủ\n" +
            "  2.Áo giáp\n" +
            "  - [ffff00]Cang khí[-] : tăng cường phòng thủ của đệ tử theo % nội lực\n" +
            "  - [ffff00]Phản chấn[-] : khi bị tổn thương lớn hơn 1, gây sát thương ngược lại đối phương theo % thủ ( không áp dụng cho đánh chưởng )\n" +
            "  3.Trang sức\n" +
            "  - [ffff00]Khí huyết[-] : tăng % máu của đệ tử và chính trang bị đó\n" +
            "  - [ffff00]Hộ thể[-] : có xác suất kích hoạt hộ thể chân khí bảo vệ sinh mạng đệ tử ( 1 đệ tử chỉ được hộ thể tối đa 1 lần 1 trận)";

        LongMessageOKPopup.Create("Các thuộc tính đặc biệt", content);
    }

    public void OnTimNgLieuVanTieu()
    {
        // The cast throws if the dictionary entry is not a LuyenCongForm, and the indexer throws
        // if the key is absent.
        LuyenCongForm luyenCong = (LuyenCongForm)GameManager.Instance.FormDictionary[FormName.LuyenCongForm];

        // The form is activated first, then told to open its page.
        GameManager.Instance.ActiveForm = FormName.LuyenCongForm;
        luyenCong.GoToVanTieuPage();
    }

    public void OnTimNgLieuPhanRa()
    {
        // Switches to the form named PhanRaTrangBiForm.
        GameManager.Instance.ActiveForm = FormName.PhanRaTrangBiForm;
    }
}
