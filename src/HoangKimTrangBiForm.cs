/*
 * Runs the screen that upgrades either one equipment item or one martial skill to gold tier (hoang
 * kim) using the consumable named "VP_HoangKim". SetTrangBiData or SetVoCongData chooses the mode
 * and the target before activation; OnActive then calls SyncWithNetworkData. That method fills two
 * avatars and stat labels comparing the current tier with tier 1, shows the needed and owned
 * counts of the consumable, and picks icons from config types. OnOkClick checks that at least one
 * consumable is owned and sends the upgrade request for the current mode.
 */
using UnityEngine;

public class HoangKimTrangBiForm : BaseForm
{
    public OtherAvatar trangBiAvatar1;
    public OtherAvatar trangBiAvatar2;
    public UISprite phamChatIcon;
    public UISprite chisoIcon1;
    public UISprite chisoIcon2;
    public UILabel chisoLabel1;
    public UILabel chisoLabel2;
    public UISprite OldChiSo2Icon;
    public UISprite NewChiSo2Icon;
    public UILabel OldChiSo2Label;
    public UILabel NewChiSo2Label;
    /// <summary>
    /// Second stat row, shown only for support skills that have two attributes; it is hidden in
    /// equipment mode.
    /// </summary>
    public GameObject GroupChiSoSTT;
    /// <summary>
    /// StartGroup is shown in equipment mode when no item is chosen yet; EndGroup holds the
    /// before/after comparison.
    /// </summary>
    public GameObject StartGroup;
    public GameObject EndGroup;
    /// <summary>
    /// Displays the gold-tier consumable next to the needed and owned counts.
    /// </summary>
    public OtherAvatar hoangKimVpAvatar;
    public UILabel CanSuDungLabel;
    public UILabel DangCoLabel;
    public UILabel m_descFormLabel;
    public UILabel m_descDuyenLabel;
    public UILabel m_tabLabel;

    /// <summary>
    /// Selects which of m_trangBiData or m_voCongData is meaningful; the setters clear the other
    /// one so only one target is held at a time.
    /// </summary>
    private EUpgradeHoangKim m_hoangKimState;
    private HTTPGetUserInfoResponse.trangbi m_trangBiData;
    private HTTPGetUserInfoResponse.vocong m_voCongData;
    /// <summary>
    /// Character that owns the skill; it is sent only with skill upgrades and is 0 in equipment
    /// mode.
    /// </summary>
    private int m_targetNVID;

    void Start () 
    {
	}

    void Awake()
    {
    }
	
	// Update is called once per frame
	void Update () 
    {
	}

    /// <summary>
    /// Each activation rebuilds the view from the mode and data set beforehand.
    /// </summary>
    public override void OnActive()
    {
        base.OnActive();
        SyncWithNetworkData();
    }

    /// <summary>
    /// Only the equipment target is cleared, so a reopened equipment view starts at StartGroup,
    /// while a skill target and the mode survive.
    /// </summary>
    public override void OnDeactive()
    {
        base.OnDeactive();
        m_trangBiData = null;
    }

    /// <summary>
    /// Looks up the consumable by name in the player's inventory; it checks only that the quantity
    /// is above zero, not that it reaches the amount GetHoangKimNeed shows.
    /// </summary>
    private void OnOkClick()
    {
        HTTPGetUserInfoResponse.vatphamtieuthu vp =
            HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => { return e.Name == "VP_HoangKim"; });
        if (vp == null || vp.Quantity <= 0)
        {
            MessagePopup.Create("Không có vật phẩm hoàng kim");
            return;
        }

        HTTPHoangKimTrangBiRequest req = new HTTPHoangKimTrangBiRequest();
        // The request carries the equipment ID in equipment mode, or the skill ID plus its owner
        // character ID in skill mode; ModeUpgrade tells the two apart.
        if (m_hoangKimState == EUpgradeHoangKim.EUHK_TRANG_BI)
        {
            req.VatPhamId = m_trangBiData.ID;
        }
        else
        {
            req.VatPhamId = m_voCongData.ID;
            req.NhanVatId = m_targetNVID;
        }
        req.ModeUpgrade = m_hoangKimState;
        // The inventory ID of the consumable stack is sent as well as the target, so the server
        // knows which stack to spend.
        req.HoangKimVatPhamID = vp.ID;

        HTTP.Instance.HoangKimTrangBi(req, HTTP.Instance.WaitForHoangKimTrangBi);
    }

    /// <summary>
    /// Returns to whichever form was active before this one, as tracked by GameManager.
    /// </summary>
    public void OnBackClick()
    {
        GameManager.Instance.ActiveForm = GameManager.Instance.LastForm;
    }

    /// <summary>
    /// Switches to equipment mode and clears any skill target; call it before activating the form.
    /// </summary>
    public void SetTrangBiData(HTTPGetUserInfoResponse.trangbi tb)
    {
        m_voCongData = null;
        m_targetNVID = 0;
        m_trangBiData = tb;
        m_hoangKimState = EUpgradeHoangKim.EUHK_TRANG_BI;
    }

    /// <summary>
    /// Switches to skill mode; nvID identifies the character the skill belongs to and is passed
    /// through to the request.
    /// </summary>
    public void SetVoCongData(HTTPGetUserInfoResponse.vocong vc, int nvID)
    {
        m_trangBiData = null;
        m_voCongData = vc;
        m_targetNVID = nvID;
        m_hoangKimState = EUpgradeHoangKim.EUHK_VO_CONG;
    }

    /// <summary>
    /// Returns to equipment mode with no target, so the next sync shows StartGroup.
    /// </summary>
    public void ResetData()
    {
        m_trangBiData = null;
        m_voCongData = null;
        m_targetNVID = 0;
        m_hoangKimState = EUpgradeHoangKim.EUHK_TRANG_BI;
    }

    /// <summary>
    /// Opens the equipment picker; the chosen item presumably comes back through SetTrangBiData
    /// before this form is reactivated.
    /// </summary>
    public void OnChangeClick()
    {
        GameManager.Instance.ActiveForm = FormName.EquipTrangBiForm; 
    }

    /// <summary>
    /// Refreshes the account header, then builds the view for the current mode; in skill mode,
    /// invalid targets show a message and leave for HomeForm.
    /// </summary>
    public void SyncWithNetworkData()
    {
        AccountInfoGUI ai = gameObject.GetComponent<AccountInfoGUI>();
        ai.SyncWithNetworkData();

        if (m_hoangKimState == EUpgradeHoangKim.EUHK_TRANG_BI)
        {
            m_descFormLabel.text = Localization.instance.Get("HKFDescTBLabel");
            m_tabLabel.text = Localization.instance.Get("HKFTabTBLabel");

            // Equipment has a single stat, so the second stat row is always hidden in this mode.
            GroupChiSoSTT.SetActive(false);
            // No equipment chosen: only the start group is shown and nothing else is filled.
            if (m_trangBiData == null)
            {
                NGUITools.SetActive(StartGroup, true);
                NGUITools.SetActive(EndGroup, false);
            }
            else
            {
                NGUITools.SetActive(StartGroup, false);
                NGUITools.SetActive(EndGroup, true);

                // Left avatar shows the item at its current CapHoangKim; every other argument is
                // taken unchanged from the item.
                trangBiAvatar1.Set(m_trangBiData.Name, false,
                    m_trangBiData.Level, m_trangBiData.EnhanceLevel, -1, -1,
                    m_trangBiData.ID, -1, m_trangBiData.DungLuyen1Level, m_trangBiData.DungLuyen2Level, m_trangBiData.CapHoangKim,
                    m_trangBiData.ChiSoThoiTrang);

                // Right avatar is the same item with the gold tier forced to 1, the tier this
                // upgrade produces.
                trangBiAvatar2.Set(m_trangBiData.Name, false,
                    m_trangBiData.Level, m_trangBiData.EnhanceLevel, -1, -1,
                    m_trangBiData.ID, -1, m_trangBiData.DungLuyen1Level, m_trangBiData.DungLuyen2Level, 1,
                    m_trangBiData.ChiSoThoiTrang);


                hoangKimVpAvatar.Set("VP_HoangKim", false);

                // Label reads as the consumable's display name, " x ", and the amount needed for
                // this item, for example "Name x 3".
                CanSuDungLabel.text =
                    string.Format("{0} x {1}",
                    ConfigManager.instance.vatPhamTieuThuCfgs["VP_HoangKim"].TenHienThi,
                    ConfigManager.instance.GetHoangKimNeed(m_trangBiData.Name));

                // A missing consumable entry is shown as owning 0 rather than hiding the label.
                HTTPGetUserInfoResponse.vatphamtieuthu vp =
                    HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => { return e.Name == "VP_HoangKim"; });
                int dangCo = 0;
                if (vp != null)
                {
                    dangCo = vp.Quantity;
                }
                DangCoLabel.text = string.Format("Đang có : {0}", dangCo);

                // The config is indexed by the item's Name; the rank icon and the stat icon type
                // both come from it.
                TrangBiCfg tbcfg = ConfigManager.instance.trangBiCfgs[m_trangBiData.Name];

                // A non-gold item shows its config rank icon, such as icon_hang4 for Hang 4; once
                // gold tier is reached icon_hang0 is used instead.
                if (m_trangBiData.CapHoangKim == 0)
                {
                    string phamChatSpriteName = string.Format("icon_hang{0}", tbcfg.Hang);
                    phamChatIcon.spriteName = phamChatSpriteName;
                }
                else
                {
                    string phamChatSpriteName = string.Format("icon_hang{0}", 0);
                    phamChatIcon.spriteName = phamChatSpriteName;
                }

                // Two TrangBi models that differ only in gold tier (current vs 1) with the same
                // enhance level, so the label pair shows only the gold-tier gain.
                TrangBi tb1 = new TrangBi(m_trangBiData.Name, m_trangBiData.Level, m_trangBiData.CapHoangKim);
                tb1.CapTinhLuyen = m_trangBiData.EnhanceLevel;

                TrangBi tb2 = new TrangBi(m_trangBiData.Name, m_trangBiData.Level, 1);
                tb2.CapTinhLuyen = m_trangBiData.EnhanceLevel;

                // Stat values are truncated to int for display.
                int chiso1 = (int)tb1.ChiSoTrangBi();
                int chiso2 = (int)tb2.ChiSoTrangBi();

                // Weapons show attack, armor shows defense and jewelry shows health; the icon is
                // the same on both sides because the stat type doesn't change.
                switch (tbcfg.Loai)
                {
                    case LoaiTrangBi.VuKhi:
                        {
                            chisoIcon1.spriteName = "icon_Cong_plus";
                            chisoIcon2.spriteName = "icon_Cong_plus";
                        }
                        break;
                    case LoaiTrangBi.AoGiap:
                        {
                            chisoIcon1.spriteName = "icon_Thu_plus";
                            chisoIcon2.spriteName = "icon_Thu_plus";
                        }
                        break;
                    case LoaiTrangBi.TrangSuc:
                        {
                            chisoIcon1.spriteName = "icon_Mau_plus";
                            chisoIcon2.spriteName = "icon_Mau_plus";
                        }
                        break;
                }

                chisoLabel1.text = chiso1.ToString();
                chisoLabel2.text = chiso2.ToString();

                // Text about the effect on bonds differs by mode; this is the equipment version.
                m_descDuyenLabel.text = Localization.instance.Get("HKFDuyenTBLabel");
            }
        }
        else if (m_hoangKimState == EUpgradeHoangKim.EUHK_VO_CONG)
        {
            // Skill mode uses its own description and tab texts; the StartGroup path is not used
            // here.
            m_descFormLabel.text = Localization.instance.Get("HKFDescVCLabel");
            m_tabLabel.text = Localization.instance.Get("HKFTabVCLabel");

            // A skill upgrade cannot start without a target, so the form shows an error and
            // redirects to HomeForm.
            if (m_voCongData == null)
            {
                MessagePopup.Create("Sai dữ liệu võ công");
                GameManager.Instance.ActiveForm = FormName.HomeForm;
            }
            else
            {
                // Skills already at gold tier are refused here with the same message and redirect.
                if (m_voCongData.CapHoangKim > 0)
                {
                    MessagePopup.Create("Sai dữ liệu võ công");
                    GameManager.Instance.ActiveForm = FormName.HomeForm;
                }
                else
                {
                    // The config looked up by skill Name decides both eligibility and which stats
                    // are shown.
                    VoCongCfg cfg = ConfigManager.instance.voCongCfgs[m_voCongData.Name];
                    // These four skill types cannot be upgraded; the message names the skill by
                    // its config display name.
                    if (cfg.LoaiVoCong == LoaiVoCong.BiThuat || cfg.LoaiVoCong == LoaiVoCong.BuaChu ||
                        cfg.LoaiVoCong == LoaiVoCong.GocBuaChu || cfg.LoaiVoCong == LoaiVoCong.GocBiThuat )
                    {
                        MessagePopup.Create("Không thể nâng cấp " + cfg.TenHienThi + " lên Hoàng kim");
                        GameManager.Instance.ActiveForm = FormName.HomeForm;
                    }
                    else
                    {
                        // Only valid skills reach this point, so the comparison view is shown
                        // directly.
                        NGUITools.SetActive(StartGroup, false);
                        NGUITools.SetActive(EndGroup, true);

                        // Skills have no enhance, refine or item-instance values here, so those
                        // avatar arguments are zeros and -1s; only Level and gold tier vary.
                        trangBiAvatar1.Set(m_voCongData.Name, false, m_voCongData.Level, 0,
                            -1, -1, -1, -1, 0, 0, m_voCongData.CapHoangKim);

                        // Preview of the same skill at gold tier 1.
                        trangBiAvatar2.Set(m_voCongData.Name, false, m_voCongData.Level, 0,
                            -1, -1, -1, -1, 0, 0, 1);

                        hoangKimVpAvatar.Set("VP_HoangKim", false);

                        // The needed amount comes from the same GetHoangKimNeed lookup as
                        // equipment, keyed by the skill's Name.
                        CanSuDungLabel.text =
                            string.Format("{0} x {1}",
                            ConfigManager.instance.vatPhamTieuThuCfgs["VP_HoangKim"].TenHienThi,
                            ConfigManager.instance.GetHoangKimNeed(m_voCongData.Name));

                        HTTPGetUserInfoResponse.vatphamtieuthu vp =
                            HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => { return e.Name == "VP_HoangKim"; });
                        int dangCo = 0;
                        if (vp != null)
                        {
                            dangCo = vp.Quantity;
                        }
                        DangCoLabel.text = string.Format("Đang có : {0}", dangCo);

                        // CapHoangKim is 0 on this path because tier > 0 was rejected above, so
                        // the config rank icon is the one shown.
                        if (m_voCongData.CapHoangKim == 0)
                        {
                            string hangSpriteName = string.Format("icon_hang{0}", cfg.Hang);
                            phamChatIcon.spriteName = hangSpriteName;
                        }
                        else
                        {
                            string hangSpriteName = string.Format("icon_hang{0}", 0);
                            phamChatIcon.spriteName = hangSpriteName;
                        }

                        // Current and upgraded skill models share Name and Level and differ only
                        // in gold tier.
                        VoCong vc1 = new VoCong(m_voCongData.Name, m_voCongData.Level, m_voCongData.CapHoangKim);

                        VoCong vc2 = new VoCong(m_voCongData.Name, m_voCongData.Level, 1);

                        // The primary skill value at each tier is truncated to int for the labels.
                        int chiso1 = (int)vc1.ChiSoVoCong();
                        int chiso2 = (int)vc2.ChiSoVoCong();

                        // Both of these types show a single coefficient value without a percent
                        // sign, and the second row is hidden.
                        if (cfg.LoaiVoCong == LoaiVoCong.DaThe || cfg.LoaiVoCong == LoaiVoCong.DonThe)
                        {
                            GroupChiSoSTT.SetActive(false);
                            chisoIcon1.spriteName = "icon_heso_vocong";
                            chisoIcon2.spriteName = "icon_heso_vocong";

                            chisoLabel1.text = chiso1.ToString();
                            chisoLabel2.text = chiso2.ToString();
                        }
                        else if (cfg.LoaiVoCong == LoaiVoCong.PhuTro)
                        {
                            // A support skill with two attributes also fills the second row from
                            // its second stat type, LoaiPhuTro2.
                            if (vc1.IsSongThuocTinh())
                            {
                                GroupChiSoSTT.SetActive(true);
                                // The second attribute value is computed by ChiSoVoCong2 at the
                                // old and new tier.
                                int chiso21 = (int)vc1.ChiSoVoCong2();
                                int chiso22 = (int)vc2.ChiSoVoCong2();

                                switch (cfg.LoaiPhuTro2)
                                {
                                    case ChiSoCoBan.Cong:
                                        {
                                            OldChiSo2Icon.spriteName = "icon_Cong_plus";
                                            NewChiSo2Icon.spriteName = "icon_Cong_plus";

                                            // Base stats (attack, defense, internal power, health)
                                            // are shown with a percent sign.
                                            OldChiSo2Label.text = chiso21.ToString() + "%";
                                            NewChiSo2Label.text = chiso22.ToString() + "%";
                                        }
                                        break;
                                    case ChiSoCoBan.Thu:
                                        {
                                            OldChiSo2Icon.spriteName = "icon_Thu_plus";
                                            NewChiSo2Icon.spriteName = "icon_Thu_plus";

                                            OldChiSo2Label.text = chiso21.ToString() + "%";
                                            NewChiSo2Label.text = chiso22.ToString() + "%";
                                        }
                                        break;
                                    case ChiSoCoBan.NoiLuc:
                                        {
                                            OldChiSo2Icon.spriteName = "icon_NoiLuc_plus";
                                            NewChiSo2Icon.spriteName = "icon_NoiLuc_plus";

                                            OldChiSo2Label.text = chiso21.ToString() + "%";
                                            NewChiSo2Label.text = chiso22.ToString() + "%";
                                        }
                                        break;
                                    case ChiSoCoBan.Mau:
                                        {
                                            OldChiSo2Icon.spriteName = "icon_Mau_plus";
                                            NewChiSo2Icon.spriteName = "icon_Mau_plus";

                                            OldChiSo2Label.text = chiso21.ToString() + "%";
                                            NewChiSo2Label.text = chiso22.ToString() + "%";
                                        }
                                        break;
                                    // Secondary stats such as crit are shown as plain numbers
                                    // without a percent sign.
                                    case ChiSoCoBan.BaoKich:
                                        {
                                            OldChiSo2Icon.spriteName = "icon_BaoKich";
                                            NewChiSo2Icon.spriteName = "icon_BaoKich";

                                            OldChiSo2Label.text = chiso21.ToString();
                                            NewChiSo2Label.text = chiso22.ToString();
                                        }
                                        break;
                                    case ChiSoCoBan.PhongBao:
                                        {
                                            OldChiSo2Icon.spriteName = "icon_PhongBao";
                                            NewChiSo2Icon.spriteName = "icon_PhongBao";

                                            OldChiSo2Label.text = chiso21.ToString();
                                            NewChiSo2Label.text = chiso22.ToString();
                                        }
                                        break;
                                    case ChiSoCoBan.ChinhXac:
                                        {
                                            OldChiSo2Icon.spriteName = "icon_ChinhXac";
                                            NewChiSo2Icon.spriteName = "icon_ChinhXac";

                                            OldChiSo2Label.text = chiso21.ToString();
                                            NewChiSo2Label.text = chiso22.ToString();
                                        }
                                        break;
                                    case ChiSoCoBan.TranhNe:
                                        {
                                            OldChiSo2Icon.spriteName = "icon_NeTranh";
                                            NewChiSo2Icon.spriteName = "icon_NeTranh";

                                            OldChiSo2Label.text = chiso21.ToString();
                                            NewChiSo2Label.text = chiso22.ToString();
                                        }
                                        break;
                                    case ChiSoCoBan.PhanKich:
                                        {
                                            OldChiSo2Icon.spriteName = "icon_PhanDon";
                                            NewChiSo2Icon.spriteName = "icon_PhanDon";

                                            OldChiSo2Label.text = chiso21.ToString();
                                            NewChiSo2Label.text = chiso22.ToString();
                                        }
                                        break;
                                    case ChiSoCoBan.PhaPhan:
                                        {
                                            OldChiSo2Icon.spriteName = "icon_PhaPhan";
                                            NewChiSo2Icon.spriteName = "icon_PhaPhan";

                                            OldChiSo2Label.text = chiso21.ToString();
                                            NewChiSo2Label.text = chiso22.ToString();
                                        }
                                        break;
                                }
                                // After the sprite is swapped, NGUI resizes the widget to the new
                                // sprite's native pixel size, since the icons can differ in size.
                                OldChiSo2Icon.MakePixelPerfect();
                                NewChiSo2Icon.MakePixelPerfect();
                            }
                            else
                            {
                                // Single-attribute support skills hide the second row.
                                GroupChiSoSTT.SetActive(false);
                            }

                            // The main row of a support skill takes its icon and format from
                            // LoaiPhuTro, with the same percent rule as the second row.
                            switch (cfg.LoaiPhuTro)
                            {
                                case ChiSoCoBan.Cong:
                                    {
                                        chisoIcon1.spriteName = "icon_Cong_plus";
                                        chisoIcon2.spriteName = "icon_Cong_plus";

                                        // Percent is appended only for the four base stats; for
                                        // example, 12 is shown as "12%".
                                        chisoLabel1.text = chiso1.ToString() + "%";
                                        chisoLabel2.text = chiso2.ToString() + "%";
                                    }
                                    break;
                                case ChiSoCoBan.Thu:
                                    {
                                        chisoIcon1.spriteName = "icon_Thu_plus";
                                        chisoIcon2.spriteName = "icon_Thu_plus";

                                        chisoLabel1.text = chiso1.ToString() + "%";
                                        chisoLabel2.text = chiso2.ToString() + "%";
                                    }
                                    break;
                                case ChiSoCoBan.NoiLuc:
                                    {
                                        chisoIcon1.spriteName = "icon_NoiLuc_plus";
                                        chisoIcon2.spriteName = "icon_NoiLuc_plus";

                                        chisoLabel1.text = chiso1.ToString() + "%";
                                        chisoLabel2.text = chiso2.ToString() + "%";
                                    }
                                    break;
                                case ChiSoCoBan.Mau:
                                    {
                                        chisoIcon1.spriteName = "icon_Mau_plus";
                                        chisoIcon2.spriteName = "icon_Mau_plus";

                                        chisoLabel1.text = chiso1.ToString() + "%";
                                        chisoLabel2.text = chiso2.ToString() + "%";
                                    }
                                    break;
                                // From here on, secondary stats use plain numbers with their own
                                // icons.
                                case ChiSoCoBan.BaoKich:
                                    {
                                        chisoIcon1.spriteName = "icon_BaoKich";
                                        chisoIcon2.spriteName = "icon_BaoKich";

                                        chisoLabel1.text = chiso1.ToString();
                                        chisoLabel2.text = chiso2.ToString();
                                    }
                                    break;
                                case ChiSoCoBan.PhongBao:
                                    {
                                        chisoIcon1.spriteName = "icon_PhongBao";
                                        chisoIcon2.spriteName = "icon_PhongBao";

                                        chisoLabel1.text = chiso1.ToString();
                                        chisoLabel2.text = chiso2.ToString();
                                    }
                                    break;
                                case ChiSoCoBan.ChinhXac:
                                    {
                                        chisoIcon1.spriteName = "icon_ChinhXac";
                                        chisoIcon2.spriteName = "icon_ChinhXac";

                                        chisoLabel1.text = chiso1.ToString();
                                        chisoLabel2.text = chiso2.ToString();
                                    }
                                    break;
                                case ChiSoCoBan.TranhNe:
                                    {
                                        chisoIcon1.spriteName = "icon_NeTranh";
                                        chisoIcon2.spriteName = "icon_NeTranh";

                                        chisoLabel1.text = chiso1.ToString();
                                        chisoLabel2.text = chiso2.ToString();
                                    }
                                    break;
                                case ChiSoCoBan.PhanKich:
                                    {
                                        chisoIcon1.spriteName = "icon_PhanDon";
                                        chisoIcon2.spriteName = "icon_PhanDon";

                                        chisoLabel1.text = chiso1.ToString();
                                        chisoLabel2.text = chiso2.ToString();
                                    }
                                    break;
                                case ChiSoCoBan.PhaPhan:
                                    {
                                        chisoIcon1.spriteName = "icon_PhaPhan";
                                        chisoIcon2.spriteName = "icon_PhaPhan";

                                        chisoLabel1.text = chiso1.ToString();
                                        chisoLabel2.text = chiso2.ToString();
                                    }
                                    break;
                            }
                        }
                        // The main stat icons are resized to their sprites' native size after the
                        // type-specific sprite change.
                        chisoIcon1.MakePixelPerfect();
                        chisoIcon2.MakePixelPerfect();
                        // Skill-mode bond text; it is set last, once the stat view is complete.
                        m_descDuyenLabel.text = Localization.instance.Get("HKFDuyenVCLabel");
                    }
                }
            }
        }
    }
}
