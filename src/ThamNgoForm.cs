/*
 * Shows a target item (either a standalone "vocong" record or a character's default one), lets the
 * player pick up to five other items as material, shows the upgrade chance and sends the upgrade
 * request. Set loads the target from HTTP.Instance.UserInfo and the config tables into the m_
 * fields and fills the target panel. UpdateThamNgoVC reads the picker form's listSelected to fill
 * the five material slots and the chance label. OnThamNgoClick sends the request built from those
 * fields. OnThamNgoSuccess compares the level before and after a fresh Set call and switches from
 * the upgrade panel to the result panel. The picker form's listSelected is shared state: this form
 * clears or replaces it, and the Chon* helpers fill it automatically by grade.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThamNgoForm : BaseForm
{
    /// <summary>
    /// Large avatar for the target item; Set fills it from the target's name, level and CapHoangKim
    /// value.
    /// </summary>
    public OtherAvatar targetVoCongAvatar;
    /// <summary>
    /// Five material slots. OnThamNgoClick and UpdateThamNgoVC index 0 to 4 directly, so the
    /// inspector must assign at least five entries.
    /// </summary>
    public OtherAvatar[] thamngoVoCongAvatar;
    public UILabel targetVoCongName;
    public UILabel targetLevelLabel;

    public UISprite targetHangIcon;
    public UISprite targetChiSoIcon;
    public UILabel targetChiSoLabel;

    /// <summary>
    /// Second stat icon and label, filled only when the target is PhuTro and IsSongThuocTinh is
    /// true; they sit inside GroupChiSoSTT.
    /// </summary>
    public UISprite TargetChiSo2Icon;
    public UILabel TargetChiSo2Label;

    public UILabel xacSuatLabel;

    /// <summary>
    /// Set hides this group first and shows it only for PhuTro targets with a second stat.
    /// </summary>
    public GameObject GroupChiSoSTT;
    /// <summary>
    /// The second-stat row of the result panel; OnThamNgoSuccess toggles it from the old item's
    /// IsSongThuocTinh.
    /// </summary>
    public GameObject GroupHoanThanhChiSo2;

    /// <summary>
    /// Set and OnTieptucClick show thamNgoGroup and hide hoanThanhGroup. OnThamNgoSuccess does the
    /// reverse, so exactly one of the two is visible after any of them runs.
    /// </summary>
    public GameObject thamNgoGroup;
    public GameObject hoanThanhGroup;

    /// <summary>
    /// Result panel widgets holding the before and after values. Set copies their icons from the
    /// target icons, so the result rows show the same stat sprite.
    /// </summary>
    public UILabel oldLevelLabel;
    public UILabel newLevelLabel;
    public UILabel oldChiSoLabel;
    public UILabel newChiSoLabel;
    public UISprite oldChiSoIcon;
    public UISprite newChiSoIcon;

    public UILabel oldChiSo2Label;
    public UILabel newChiSo2Label;
    public UISprite oldChiSo2Icon;
    public UISprite newChiSo2Icon;

    public UILabel ketQuaLabel;
    public UIButton thamNgoBtn;

    /// <summary>
    /// At most one of m_TargetVoCong and m_TargetNhanVat is non-null after a successful Set. That
    /// one decides which id OnThamNgoClick sends and where the CapHoangKim value is read in
    /// OnThamNgoSuccess.
    /// </summary>
    private HTTPGetUserInfoResponse.vocong m_TargetVoCong = null;
    public HTTPGetUserInfoResponse.vocong TargetVoCong
    {
        get { return m_TargetVoCong; }
    }
    private HTTPGetUserInfoResponse.nhanvat m_TargetNhanVat = null;
    public HTTPGetUserInfoResponse.nhanvat TargetNhanVat
    {
        get { return m_TargetNhanVat; }
    }
    /// <summary>
    /// Config and level of the current target, written only when Set reaches its config lookup.
    /// UpdateThamNgoVC and OnThamNgoSuccess dereference m_targetCfg, so Set must have succeeded at
    /// least once before they run.
    /// </summary>
    private VoCongCfg m_targetCfg = null;
    private int m_targetLevel = 0;
    /// <summary>
    /// Form that OnBackClick returns to. Defaults to HomeForm until OnActive records a different
    /// previous form.
    /// </summary>
    private FormName formToComeBack = FormName.HomeForm;
	// Use this for initialization
	void Start() 
	{
		
	}
	
	void Awake() 
	{
		
	}
	
	// Update is called once per frame
	void Update() 
	{
		
	}
    /// <summary>
    /// Refreshes the account header and records where the player came from.
    /// </summary>
    public override void OnActive()
    {
        base.OnActive();
        AccountInfoGUI ainfoComp = gameObject.GetComponent<AccountInfoGUI>();
        ainfoComp.SyncWithNetworkData();
        // Returning from the picker form must not overwrite the saved form, or Back would lead to
        // the picker instead of the form that opened this one.
        if (GameManager.Instance.LastForm != FormName.SelectThamNgoVoCongForm)
        {
            formToComeBack = GameManager.Instance.LastForm;
        }
        
    }

    /// <summary>
    /// The selection is cleared on every exit except the trip to the picker. This way picks survive
    /// the round trip but never leak into a later visit.
    /// </summary>
    public override void OnDeactive()
    {
        base.OnDeactive();
        if (GameManager.Instance.nextForm != FormName.SelectThamNgoVoCongForm)
        {
            SelectThamNgoVoCongForm selectForm = (SelectThamNgoVoCongForm)(GameManager.Instance.FormDictionary[FormName.SelectThamNgoVoCongForm]);
            selectForm.listSelected.Clear();
        }   
    }

    void SetData()
    {
        
    }


    /// <summary>
    /// Leaves the result panel and shows the upgrade panel again, using whatever Set and
    /// UpdateThamNgoVC last displayed.
    /// </summary>
    public void OnTieptucClick()
    {
        NGUITools.SetActive(thamNgoGroup.gameObject, true);
        NGUITools.SetActive(hoanThanhGroup.gameObject, false);
    }

    public void OnBackClick()
    {
        GameManager.Instance.ActiveForm = formToComeBack;
    }

    /// <summary>
    /// Called after the upgrade succeeds. It captures the old values, reloads the target through
    /// Set, and shows the old and new values side by side.
    /// </summary>
    public void OnThamNgoSuccess()
    {
        // The coroutine reads m_targetCfg when it starts, before Set below may replace it, so the
        // effect shows the item as it was before the reload.
        StartCoroutine(ThamNgoVisual());
        // The materials are spent, so the selection is emptied before Set. Set then calls
        // UpdateThamNgoVC, which sees an empty list, disables the button and shows the select
        // prompt.
        SelectThamNgoVoCongForm selectForm = (SelectThamNgoVoCongForm)(GameManager.Instance.FormDictionary[FormName.SelectThamNgoVoCongForm]);
        selectForm.listSelected.Clear();

        // Saved before Set overwrites m_targetLevel, because it is the only record of the
        // pre-upgrade level.
        int old_level = m_targetLevel;

        oldLevelLabel.text = old_level.ToString();
        int old_hkcap = 0;
        if (TargetVoCong != null)
        {
            old_hkcap = m_TargetVoCong.CapHoangKim;
        }
        else if (TargetNhanVat != null)
        {
            old_hkcap = m_TargetNhanVat.CapHoangKimVoCong;
        }
        // Built from the values still held in the fields, so the "old" column reflects what was
        // shown before this reload.
        VoCong oldvc = new VoCong(m_targetCfg.CodeName, m_targetLevel, old_hkcap);
        if (oldvc.IsSongThuocTinh())
        {
            GroupHoanThanhChiSo2.SetActive(true);
        }
        else
        {
            GroupHoanThanhChiSo2.SetActive(false);
        }
        float old_chiso = oldvc.ChiSoVoCong();
        float old_chiso2 = oldvc.ChiSoVoCong2();

        // Percent rule for both columns: for these five item kinds, a Cong, Thu, None or NoiLuc
        // stat gets a "%" suffix and every other stat is shown bare; all other kinds are shown
        // bare.
        if (m_targetCfg.LoaiVoCong == LoaiVoCong.PhuTro
        || m_targetCfg.LoaiVoCong == LoaiVoCong.BuaChu
        || m_targetCfg.LoaiVoCong == LoaiVoCong.BiThuat
        || m_targetCfg.LoaiVoCong == LoaiVoCong.GocBuaChu
        || m_targetCfg.LoaiVoCong == LoaiVoCong.GocBiThuat)
        {
            if (m_targetCfg.LoaiPhuTro == ChiSoCoBan.Cong
                || m_targetCfg.LoaiPhuTro == ChiSoCoBan.Thu
                || m_targetCfg.LoaiPhuTro == ChiSoCoBan.None
                || m_targetCfg.LoaiPhuTro == ChiSoCoBan.NoiLuc)
            {
                oldChiSoLabel.text = old_chiso.ToString() + "%";
                oldChiSo2Label.text = old_chiso2.ToString() + "%";
            }
            else
            {
                oldChiSoLabel.text = old_chiso.ToString();
                oldChiSo2Label.text = old_chiso2.ToString();
            }
        }
        else
        {
            oldChiSoLabel.text = old_chiso.ToString();
            oldChiSo2Label.text = old_chiso2.ToString();
        }
        // Re-reads the same target by id from HTTP.Instance.UserInfo. This updates m_targetLevel
        // and may also replace m_targetCfg and the m_Target fields with the values stored there
        // now.
        if (TargetVoCong != null)
        {
            Set(0, m_TargetVoCong.ID);
        }
        else if (TargetNhanVat != null)
        {
            Set(TargetNhanVat.Id, 0);
        }
        newLevelLabel.text = m_targetLevel.ToString();
        // Uses the CapHoangKim value captured before the reload, together with the level Set just
        // read.
        VoCong newvc = new VoCong(m_targetCfg.CodeName, m_targetLevel, old_hkcap);
        float new_chiso = newvc.ChiSoVoCong();
        float new_chiso2 = newvc.ChiSoVoCong2();

        if (m_targetCfg.LoaiVoCong == LoaiVoCong.PhuTro
        || m_targetCfg.LoaiVoCong == LoaiVoCong.BuaChu
        || m_targetCfg.LoaiVoCong == LoaiVoCong.BiThuat
        || m_targetCfg.LoaiVoCong == LoaiVoCong.GocBuaChu
        || m_targetCfg.LoaiVoCong == LoaiVoCong.GocBiThuat)
        {
            if (m_targetCfg.LoaiPhuTro == ChiSoCoBan.Cong
                || m_targetCfg.LoaiPhuTro == ChiSoCoBan.Thu
                || m_targetCfg.LoaiPhuTro == ChiSoCoBan.None
                || m_targetCfg.LoaiPhuTro == ChiSoCoBan.NoiLuc)
            {
                newChiSoLabel.text = new_chiso.ToString() + "%";
                newChiSo2Label.text = new_chiso2.ToString() + "%";
            }
            else
            {
                newChiSoLabel.text = new_chiso.ToString();
                newChiSo2Label.text = new_chiso2.ToString();
            }
        }
        else
        {
            newChiSoLabel.text = new_chiso.ToString();
            newChiSo2Label.text = new_chiso2.ToString();
        }

        // Any positive level gain counts as success. For example old 5 and new 6 gives 1, so the
        // success text is shown; equal levels fall through to the failure text.
        if (m_targetLevel - old_level > 0)
        {
            ketQuaLabel.text = "THÀNH CÔNG !";
            ketQuaLabel.color = new Color(1f, 0.9f, 0f);
        }
        else
        {
            ketQuaLabel.text = "THẤT BẠI !";
            ketQuaLabel.color = new Color(0.07f, 0.14f, 0.44f);
        }
        // Must run after Set, which itself shows thamNgoGroup and hides hoanThanhGroup; doing it
        // earlier would leave the upgrade panel on top.
        NGUITools.SetActive(thamNgoGroup.gameObject, false);
        NGUITools.SetActive(hoanThanhGroup.gameObject, true);
    }

    /// <summary>
    /// Sends the upgrade request. The target id goes in the vocong slot or the character slot and
    /// the other stays 0; the five material ItemIDs are read straight from the slots.
    /// </summary>
    public void OnThamNgoClick()
    {
        int nv_id = 0;
        int vc_id = 0;
        // If Set never found a target, both ids stay 0 and are still sent.
        if (m_TargetVoCong != null)
        {
            vc_id = m_TargetVoCong.ID;
        }
        else if (m_TargetNhanVat != null)
        {
            nv_id = m_TargetNhanVat.Id;
        }
        // WaitForThamNgoVoCong is passed as the response callback; how the reply is handled is
        // decided there, not in this form.
        HTTP.Instance.ThamNgoVoCong(new HTTP.OnRequest(HTTP.Instance.WaitForThamNgoVoCong),
                        nv_id, vc_id,
                        thamngoVoCongAvatar[0].ItemID, thamngoVoCongAvatar[1].ItemID, thamngoVoCongAvatar[2].ItemID, thamngoVoCongAvatar[3].ItemID, thamngoVoCongAvatar[4].ItemID);
    }

    /// <summary>
    /// Opens the picker form. OnActive and OnDeactive skip their bookkeeping for this form, so the
    /// selection and the Back target survive the round trip.
    /// </summary>
    public void OnSelectThamNgoVC()
    {
        GameManager.Instance.ActiveForm = FormName.SelectThamNgoVoCongForm;
    }

    /// <summary>
    /// Rebuilds the five material slots from the picker's listSelected and recomputes the success
    /// chance and button state. It assumes listSelected holds at most five ids, since the slots are
    /// indexed directly.
    /// </summary>
    public void UpdateThamNgoVC()
    {
        SelectThamNgoVoCongForm selectForm = (SelectThamNgoVoCongForm)(GameManager.Instance.FormDictionary[FormName.SelectThamNgoVoCongForm]);
        string[] vc_tens = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
        int[] vc_levels = new int[5];
        for (int i = 0; i < selectForm.listSelected.Count; i++)
        {
            int vc_id = selectForm.listSelected[i];
            // Ids are looked up in the current user data. An id that is no longer there leaves the
            // slot with its previous avatar and passes an empty name and level 0 to the chance
            // calculation.
            HTTPGetUserInfoResponse.vocong vc = HTTP.Instance.UserInfo.Data.VoCong.Find(e => e.ID == vc_id);
            if (vc != null)
            {
                thamngoVoCongAvatar[i].Set(vc.Name, false, vc.Level, 0, -1, -1, vc.ID, 0, 0, 0, vc.CapHoangKim, 0);
                vc_tens[i] = vc.Name;
                vc_levels[i] = vc.Level;
            }
        }
        // Slots past the selection are reset to the plus placeholder, so a shorter selection
        // clears leftovers from a longer one.
        for (int i = selectForm.listSelected.Count; i < 5; i++)
        {
            thamngoVoCongAvatar[i].Set("OtherAvatar_Plus", false, 0, 0, -1, -1, 0, 0, 0, 0, 0, 0);
            vc_tens[i] = string.Empty;
            vc_levels[i] = 0;
        }
        if (selectForm.listSelected.Count > 0)
        {
            // The chance depends on the target's code name and level plus the five material names
            // and levels; unused slots pass an empty name and 0.
            float xacsuat = ConfigManager.instance.otherCfg.GetUpgradeVoCongXacSuat(m_targetCfg.CodeName, m_targetLevel
                                                                                , vc_tens[0], vc_levels[0]
                                                                                , vc_tens[1], vc_levels[1]
                                                                                , vc_tens[2], vc_levels[2]
                                                                                , vc_tens[3], vc_levels[3]
                                                                                , vc_tens[4], vc_levels[4]);
            // -1 from the config is treated as the maximum-level marker: no chance is shown and
            // the button is disabled.
            if (xacsuat == -1)
            {
                xacSuatLabel.text = "MAX cấp độ";
                thamNgoBtn.isEnabled = false;
            }
            else
            {
                // Chances above 1 are rounded up to a whole number, for example 12.3 becomes 13.
                // Values of 1 or less keep their fraction, for example 0.5 stays 0.5.
                if (xacsuat > 1)
                {
                    xacsuat = Mathf.CeilToInt(xacsuat);
                }
                xacSuatLabel.text = string.Format("Tỉ lệ thành công : [FFFFFF]{0}%[-]", xacsuat);
                thamNgoBtn.isEnabled = true;
            }
            
        }
        else
        {
            xacSuatLabel.text = "Mời chọn võ công tiêu hao";
            thamNgoBtn.isEnabled = false;
        }
    }

    /// <summary>
    /// Loads a target and redraws the whole upgrade panel. A positive vo_cong_id takes priority
    /// over nhan_vat_id; if both are 0 or less, vc_ten stays empty and the method returns without
    /// changing anything.
    /// </summary>
    public void Set(int nhan_vat_id, int vo_cong_id)
    {
        string vc_ten = string.Empty;
        int vc_level = 0;
        int vc_hkcap = 0;
        // Every early return below leaves the widgets as they were. A return after the target
        // fields are set but before the config lookup succeeds keeps the old m_targetCfg and
        // m_targetLevel.
        if (vo_cong_id > 0)
        {
            HTTPGetUserInfoResponse.vocong voCong = HTTP.Instance.UserInfo.Data.VoCong.Find(e => e.ID == vo_cong_id);
            if (voCong == null)
            {
                return;
            }
            vc_ten = voCong.Name;
            vc_level = voCong.Level;
            vc_hkcap = voCong.CapHoangKim;
            m_TargetVoCong = voCong;
            m_TargetNhanVat = null;
        }
        else if (nhan_vat_id > 0)
        {
            HTTPGetUserInfoResponse.nhanvat nhanVat = HTTP.Instance.UserInfo.GetNhanVatByID(nhan_vat_id);
            if (nhanVat == null)
            {
                return;
            }
            if (!ConfigManager.instance.nhanVatCfgs.ContainsKey(nhanVat.Name))
            {
                return;//ko tìm thấy nhân vật trong cfg
            }
            NhanVatCfg nvCfg = ConfigManager.instance.nhanVatCfgs[nhanVat.Name];
            vc_ten = nvCfg.VoCongMacDinh;
            vc_level = nhanVat.VoCong1Level;
            vc_hkcap = nhanVat.CapHoangKimVoCong;
            m_TargetNhanVat = nhanVat;
            m_TargetVoCong = null;
        }
        if (vc_ten.Length == 0)
            return;

        if (!ConfigManager.instance.voCongCfgs.ContainsKey(vc_ten))
        {
            return;//ko tìm thấy võ công
        }
        VoCongCfg voCongCfg = ConfigManager.instance.voCongCfgs[vc_ten];
        m_targetCfg = voCongCfg;
        m_targetLevel = vc_level;

        targetVoCongName.text = voCongCfg.TenHienThi;
        targetVoCongAvatar.Set(vc_ten, false, vc_level, -1, -1, -1, -1, 0, 0, 0, vc_hkcap, 0);

        // Any positive CapHoangKim always shows the icon_hang0 sprite; otherwise the sprite number
        // comes from the config's Hang. For example Hang 2 gives "icon_hang2".
        if (vc_hkcap > 0)
        {
            string spriteName = String.Format("icon_hang{0}", 0);
            targetHangIcon.spriteName = spriteName;
        }
        else
        {
            string spriteName = String.Format("icon_hang{0}", voCongCfg.Hang);
            targetHangIcon.spriteName = spriteName;
        }

        targetLevelLabel.text = m_targetLevel.ToString();
        VoCong vcObj = new VoCong(vc_ten, vc_level, vc_hkcap);
        float chi_so = vcObj.ChiSoVoCong();
        float chi_so_2 = vcObj.ChiSoVoCong2();
        // DaThe and DonThe targets share one icon here. PhuTro, BuaChu and BiThuat targets set
        // their icon in the branches below, and any other kind keeps the sprite the icon already
        // had.
        if (voCongCfg.LoaiVoCong == LoaiVoCong.DaThe)
        {
            targetChiSoIcon.spriteName = "icon_heso_vocong";
        }
        else if (voCongCfg.LoaiVoCong == LoaiVoCong.DonThe)
        {
            targetChiSoIcon.spriteName = "icon_heso_vocong";
        }
        else if (voCongCfg.LoaiVoCong == LoaiVoCong.PhuTro)
        {

        }
        // Hidden by default, so a target without a second stat never shows a stale value from the
        // previous target.
        GroupChiSoSTT.SetActive(false);
        // PhuTro targets use the "_plus" icons. Cong, Thu, NoiLuc and Mau are shown with "%", and
        // the other stats as bare numbers. If LoaiPhuTro matches none of the branches, the icon
        // and label keep their previous values.
        if (voCongCfg.LoaiVoCong == LoaiVoCong.PhuTro)
        {
            if (voCongCfg.LoaiPhuTro == ChiSoCoBan.Cong)
            {
                targetChiSoIcon.spriteName = "icon_Cong_plus";
                targetChiSoLabel.text = chi_so.ToString() + "%";
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.Thu)
            {
                targetChiSoIcon.spriteName = "icon_Thu_plus";
                targetChiSoLabel.text = chi_so.ToString() + "%";
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.NoiLuc)
            {
                targetChiSoIcon.spriteName = "icon_NoiLuc_plus";
                targetChiSoLabel.text = chi_so.ToString() + "%";
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.Mau)
            {
                targetChiSoIcon.spriteName = "icon_Mau_plus";
                targetChiSoLabel.text = chi_so.ToString() + "%";
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.BaoKich)
            {
                targetChiSoIcon.spriteName = "icon_BaoKich";
                targetChiSoLabel.text = chi_so.ToString();
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.PhongBao)
            {
                targetChiSoIcon.spriteName = "icon_PhongBao";
                targetChiSoLabel.text = chi_so.ToString();
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.PhanKich)
            {
                targetChiSoIcon.spriteName = "icon_PhanDon";
                targetChiSoLabel.text = chi_so.ToString();
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.PhaPhan)
            {
                targetChiSoIcon.spriteName = "icon_PhaPhan";
                targetChiSoLabel.text = chi_so.ToString();
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.TranhNe)
            {
                targetChiSoIcon.spriteName = "icon_NeTranh";
                targetChiSoLabel.text = chi_so.ToString();
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.ChinhXac)
            {
                targetChiSoIcon.spriteName = "icon_ChinhXac";
                targetChiSoLabel.text = chi_so.ToString();
            }

            // The second stat follows the same icon and suffix table as the first, but keyed on
            // LoaiPhuTro2. Its sprite is then copied to both result-panel icons.
            if (vcObj.IsSongThuocTinh())
            {
                GroupChiSoSTT.SetActive(true);
                if (voCongCfg.LoaiPhuTro2 == ChiSoCoBan.Cong)
                {
                    TargetChiSo2Icon.spriteName = "icon_Cong_plus";
                    TargetChiSo2Label.text = chi_so_2.ToString() + "%";
                }
                else if (voCongCfg.LoaiPhuTro2 == ChiSoCoBan.Thu)
                {
                    TargetChiSo2Icon.spriteName = "icon_Thu_plus";
                    TargetChiSo2Label.text = chi_so_2.ToString() + "%";
                }
                else if (voCongCfg.LoaiPhuTro2 == ChiSoCoBan.NoiLuc)
                {
                    TargetChiSo2Icon.spriteName = "icon_NoiLuc_plus";
                    TargetChiSo2Label.text = chi_so_2.ToString() + "%";
                }
                else if (voCongCfg.LoaiPhuTro2 == ChiSoCoBan.Mau)
                {
                    TargetChiSo2Icon.spriteName = "icon_Mau_plus";
                    TargetChiSo2Label.text = chi_so_2.ToString() + "%";
                }
                else if (voCongCfg.LoaiPhuTro2 == ChiSoCoBan.BaoKich)
                {
                    TargetChiSo2Icon.spriteName = "icon_BaoKich";
                    TargetChiSo2Label.text = chi_so_2.ToString();
                }
                else if (voCongCfg.LoaiPhuTro2 == ChiSoCoBan.PhongBao)
                {
                    TargetChiSo2Icon.spriteName = "icon_PhongBao";
                    TargetChiSo2Label.text = chi_so_2.ToString();
                }
                else if (voCongCfg.LoaiPhuTro2 == ChiSoCoBan.PhanKich)
                {
                    TargetChiSo2Icon.spriteName = "icon_PhanDon";
                    TargetChiSo2Label.text = chi_so_2.ToString();
                }
                else if (voCongCfg.LoaiPhuTro2 == ChiSoCoBan.PhaPhan)
                {
                    TargetChiSo2Icon.spriteName = "icon_PhaPhan";
                    TargetChiSo2Label.text = chi_so_2.ToString();
                }
                else if (voCongCfg.LoaiPhuTro2 == ChiSoCoBan.TranhNe)
                {
                    TargetChiSo2Icon.spriteName = "icon_NeTranh";
                    TargetChiSo2Label.text = chi_so_2.ToString();
                }
                else if (voCongCfg.LoaiPhuTro2 == ChiSoCoBan.ChinhXac)
                {
                    TargetChiSo2Icon.spriteName = "icon_ChinhXac";
                    TargetChiSo2Label.text = chi_so_2.ToString();
                }
                TargetChiSo2Icon.MakePixelPerfect();
                oldChiSo2Icon.spriteName = TargetChiSo2Icon.spriteName;
                newChiSo2Icon.spriteName = TargetChiSo2Icon.spriteName;
                oldChiSo2Icon.MakePixelPerfect();
                newChiSo2Icon.MakePixelPerfect();
            }
            else
            {
                GroupChiSoSTT.SetActive(false);
            }
        }
        else if (voCongCfg.LoaiVoCong == LoaiVoCong.BuaChu || voCongCfg.LoaiVoCong == LoaiVoCong.GocBuaChu)
        {
            if (voCongCfg.LoaiPhuTro == ChiSoCoBan.Cong)
            {
                targetChiSoIcon.spriteName = "icon_Cong";
                targetChiSoLabel.text = "-" + chi_so.ToString() + "%";
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.Thu)
            {
                targetChiSoIcon.spriteName = "icon_Thu";
                targetChiSoLabel.text = "-" + chi_so.ToString() + "%";
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.NoiLuc)
            {
                targetChiSoIcon.spriteName = "icon_NoiLuc";
                targetChiSoLabel.text = "-" + chi_so.ToString() + "%";
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.Mau)
            {
                targetChiSoIcon.spriteName = "icon_Mau";
                targetChiSoLabel.text = "-" + chi_so.ToString() + "%";
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.BaoKich)
            {
                targetChiSoIcon.spriteName = "icon_BaoKich";
                targetChiSoLabel.text = "-" + chi_so.ToString();
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.PhongBao)
            {
                targetChiSoIcon.spriteName = "icon_PhongBao";
                targetChiSoLabel.text = "-" + chi_so.ToString();
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.PhanKich)
            {
                targetChiSoIcon.spriteName = "icon_PhanDon";
                targetChiSoLabel.text = "-" + chi_so.ToString();
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.PhaPhan)
            {
                targetChiSoIcon.spriteName = "icon_PhaPhan";
                targetChiSoLabel.text = "-" + chi_so.ToString();
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.TranhNe)
            {
                targetChiSoIcon.spriteName = "icon_NeTranh";
                targetChiSoLabel.text = "-" + chi_so.ToString();
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.ChinhXac)
            {
                targetChiSoIcon.spriteName = "icon_ChinhXac";
                targetChiSoLabel.text = "-" + chi_so.ToString();
            }
        }
        else if (voCongCfg.LoaiVoCong == LoaiVoCong.BiThuat || voCongCfg.LoaiVoCong == LoaiVoCong.GocBiThuat)
        {
            if (voCongCfg.LoaiPhuTro == ChiSoCoBan.Cong)
            {
                targetChiSoIcon.spriteName = "icon_Cong";
                targetChiSoLabel.text = "+" + chi_so.ToString() + "%";
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.Thu)
            {
                targetChiSoIcon.spriteName = "icon_Thu";
                targetChiSoLabel.text = "+" + chi_so.ToString() + "%";
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.NoiLuc)
            {
                targetChiSoIcon.spriteName = "icon_NoiLuc";
                targetChiSoLabel.text = "+" + chi_so.ToString() + "%";
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.Mau)
            {
                targetChiSoIcon.spriteName = "icon_Mau";
                targetChiSoLabel.text = "+" + chi_so.ToString() + "%";
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.BaoKich)
            {
                targetChiSoIcon.spriteName = "icon_BaoKich";
                targetChiSoLabel.text = "+" + chi_so.ToString();
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.PhongBao)
            {
                targetChiSoIcon.spriteName = "icon_PhongBao";
                targetChiSoLabel.text = "+" + chi_so.ToString();
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.PhanKich)
            {
                targetChiSoIcon.spriteName = "icon_PhanDon";
                targetChiSoLabel.text = "+" + chi_so.ToString();
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.PhaPhan)
            {
                targetChiSoIcon.spriteName = "icon_PhaPhan";
                targetChiSoLabel.text = "+" + chi_so.ToString();
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.TranhNe)
            {
                targetChiSoIcon.spriteName = "icon_NeTranh";
                targetChiSoLabel.text = "+" + chi_so.ToString();
            }
            else if (voCongCfg.LoaiPhuTro == ChiSoCoBan.ChinhXac)
            {
                targetChiSoIcon.spriteName = "icon_ChinhXac";
                targetChiSoLabel.text = "+" + chi_so.ToString();
            }
        }
        else
        {
            // Other kinds get only the bare value; the icon is whatever was set above or left from
            // before.
            targetChiSoLabel.text = chi_so.ToString();
        }
        // The icon is resized to its sprite and then copied to the old and new result icons, so
        // the result panel always shows the sprite chosen here.
        targetChiSoIcon.MakePixelPerfect();
        oldChiSoIcon.spriteName = targetChiSoIcon.spriteName;
        newChiSoIcon.spriteName = targetChiSoIcon.spriteName;
        oldChiSoIcon.MakePixelPerfect();
        newChiSoIcon.MakePixelPerfect();

        NGUITools.SetActive(thamNgoGroup.gameObject, true);
        NGUITools.SetActive(hoanThanhGroup.gameObject, false);

        // Recomputes the chance for the new target using the current selection. This is why
        // OnThamNgoSuccess clears the selection before calling Set.
        UpdateThamNgoVC();
    }

    /// <summary>
    /// Spawns the effect prefab under the popup root, shows the target's large texture in it, and
    /// destroys it after 1.3 seconds. The texture path is built from CodeName; for example "abc"
    /// loads "Textures/VoCongAvatarTo/abc_vo_cong_to".
    /// </summary>
    public IEnumerator ThamNgoVisual() {
        GameObject visual_panel = (GameObject)(MonoBehaviour.Instantiate(Resources.Load("FX/Prefabs/GUI/ThamNgoVoCong")));
        UITexture texture = visual_panel.transform.FindChild("Texture").GetComponent<UITexture>();
        string texture_path = "Textures/VoCongAvatarTo/" + m_targetCfg.CodeName + "_vo_cong_to";
        texture.mainTexture = Resources.Load(texture_path) as Texture;
        // Parenting happens after instantiation, so scale and position are reset afterwards to sit
        // at the root's origin with a z offset of -400.
        visual_panel.transform.parent = GameManager.Instance.popupRoot.transform;
        visual_panel.transform.localScale = new Vector3(1f, 1f, 1f);
        visual_panel.transform.localPosition = new Vector3(0f, 0f, -400f);
        yield return new WaitForSeconds(1.3f);
        MonoBehaviour.Destroy(visual_panel);
    }

    /// <summary>
    /// Fills the selection with up to five items of config Hang 3, then refreshes the slots. If
    /// none qualify, it only shows a popup and leaves the current selection untouched.
    /// </summary>
    void ChonVoCongBinh()
    {
        List<int> listId = new List<int>();
        // Sorts the shared user list in place, and the swapped arguments (y before x) reverse
        // CompareVoCong's order. Other readers of HTTP.Instance.UserInfo.Data.VoCong will see this
        // new order.
        HTTP.Instance.UserInfo.Data.VoCong.Sort((x, y) =>
        {
            return ConfigManager.instance.CompareVoCong(y.Name, y.Level, x.Name, x.Level);
        });

        foreach (HTTPGetUserInfoResponse.vocong e in HTTP.Instance.UserInfo.Data.VoCong)
        {
            if (!ConfigManager.instance.voCongCfgs.ContainsKey(e.Name))
            {
                continue;//ko tìm thấy võ công
            }
            // Items with a positive EquipNhanVatID are skipped, as is the current target itself.
            // This keeps the target from being offered as its own material.
            if (e.EquipNhanVatID > 0)
            {
                continue;
            }
            if (m_TargetVoCong != null)
            {
                if (e.ID == m_TargetVoCong.ID)
                {
                    continue;
                }
            }
            VoCongCfg vcCfg = ConfigManager.instance.voCongCfgs[e.Name];
            if (vcCfg.Hang == 3)//Bính
            {
                listId.Add(e.ID);
                if (listId.Count >= 5)
                {
                    break;
                }
            }
        }
        if (listId.Count > 0)
        {
            SelectThamNgoVoCongForm selectForm = (SelectThamNgoVoCongForm)(GameManager.Instance.FormDictionary[FormName.SelectThamNgoVoCongForm]);
            // Replaces the picker's list object rather than editing it, so the picker and this
            // form now share this new list.
            selectForm.listSelected = listId;
            this.UpdateThamNgoVC();
        }
        else
        {
            MessagePopup.Create("Chưởng môn đã hết võ công Bính cấp");
        }
    }
    /// <summary>
    /// Same selection rule as ChonVoCongBinh, but for config Hang 2.
    /// </summary>
    void ChonVoCongAt()
    {
        List<int> listId = new List<int>();
        HTTP.Instance.UserInfo.Data.VoCong.Sort((x, y) =>
        {
            return ConfigManager.instance.CompareVoCong(y.Name, y.Level, x.Name, x.Level);
        });
        foreach (HTTPGetUserInfoResponse.vocong e in HTTP.Instance.UserInfo.Data.VoCong)
        {
            if (!ConfigManager.instance.voCongCfgs.ContainsKey(e.Name))
            {
                continue;//ko tìm thấy võ công
            }
            if (e.EquipNhanVatID > 0)
            {
                continue;
            }
            if (m_TargetVoCong != null)
            {
                if (e.ID == m_TargetVoCong.ID)
                {
                    continue;
                }
            }
            VoCongCfg vcCfg = ConfigManager.instance.voCongCfgs[e.Name];
            if (vcCfg.Hang == 2)//2:At
            {
                listId.Add(e.ID);
                if (listId.Count >= 5)
                {
                    break;
                }
            }
        }
        if (listId.Count > 0)
        {
            SelectThamNgoVoCongForm selectForm = (SelectThamNgoVoCongForm)(GameManager.Instance.FormDictionary[FormName.SelectThamNgoVoCongForm]);
            selectForm.listSelected = listId;
            this.UpdateThamNgoVC();
        }
        else
        {
            MessagePopup.Create("Chưởng môn đã hết võ công Ất cấp");
        }
    }
    /// <summary>
    /// Same selection rule for config Hang 1. It also skips items with a positive CapHoangKim or a
    /// level above 7.
    /// </summary>
    void ChonVoCongGiap()
    {
        List<int> listId = new List<int>();
        HTTP.Instance.UserInfo.Data.VoCong.Sort((x, y) =>
        {
            return ConfigManager.instance.CompareVoCong(y.Name, y.Level, x.Name, x.Level);
        });
        foreach (HTTPGetUserInfoResponse.vocong e in HTTP.Instance.UserInfo.Data.VoCong)
        {
            if (!ConfigManager.instance.voCongCfgs.ContainsKey(e.Name))
            {
                continue;//ko tìm thấy võ công
            }
            if (e.EquipNhanVatID > 0)
            {
                continue;
            }
            if (e.CapHoangKim > 0)
            {
                continue;
            }
            if (e.Level > 7)
            {
                continue;
            }
            if (m_TargetVoCong != null)
            {
                if (e.ID == m_TargetVoCong.ID)
                {
                    continue;
                }
            }
            VoCongCfg vcCfg = ConfigManager.instance.voCongCfgs[e.Name];
            if (vcCfg.Hang == 1)//Giáp
            {
                listId.Add(e.ID);
                if (listId.Count >= 5)
                {
                    break;
                }
            }
        }
        if (listId.Count > 0)
        {
            SelectThamNgoVoCongForm selectForm = (SelectThamNgoVoCongForm)(GameManager.Instance.FormDictionary[FormName.SelectThamNgoVoCongForm]);
            selectForm.listSelected = listId;
            this.UpdateThamNgoVC();
        }
        else
        {
            MessagePopup.Create("Chưởng môn đã hết võ công Giáp cấp");
        }
    }
}
