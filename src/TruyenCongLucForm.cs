/*
 * Runs a two-panel screen that transfers one hero's experience and bonuses into a target hero. The
 * start panel shows a preview. Assigning TargetNhanVat fills the target slot. Assigning
 * HisinhNhanVat recomputes the gained experience, new level and bonus figures from whatever
 * consumable startLinhDuocAvatar holds, so the target must be set first and the preview must be
 * reassigned whenever the consumable changes. OnOkClick asks for confirmation and OnConfirmed
 * sends the request. OnTruyenCongSuccess then switches to the end panel, showing old stats
 * captured before the target is re-read from user data and new stats after.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TruyenCongLucForm : BaseForm
{
    public GameObject startGroup;
    public GameObject endGroup;
    public NhanVatAvatar startTargetAvatar;
    public UISprite startTargetHangIcon;
    public UILabel startTargetLevel;
    public GameObject startHiSinhEmpty;
    public GameObject startHiSinhGroup;
    public NhanVatAvatar startHiSinhAvatar;
    public UISprite startHiSinhHangIcon;
    public UILabel startHiSinhLevel;
    public UILabel startExpThuDuoc;
    public UILabel startLevelOld;
    public UILabel startLevelNew;
    public UILabel startBoiDuongDanThuDuoc;
    public UILabel startNhanSamThuDuoc;
    public OtherAvatar startLinhDuocAvatar;
    public NhanVatAvatar endTargetAvatar;
    public UISprite endTargetHangIcon;
    public UILabel endTargetLevel;
    public UILabel endOldTargetLevel;
    public UILabel endNewTargetLevel;
    public UISlider endOldExpBar;
    public UILabel endOldExpLabel;
    public UISlider endNewExpBar;
    public UILabel endNewExpLabel;
    public UILabel endOldMauLabel;
    public UILabel endOldCongLabel;
    public UILabel endOldThuLabel;
    public UILabel endOldNoiLucLabel;
    public UILabel endNewMauLabel;
    public UILabel endNewCongLabel;
    public UILabel endNewThuLabel;
    public UILabel endNewNoiLucLabel;
    public UILabel endBoiDuongDanLabel;
    public UILabel endNhanSamLabel;

    private HTTPGetUserInfoResponse.nhanvat targetNhanVat;
    /// <summary>
    /// Assigning a hero refreshes the start panel's avatar, grade icon and level. The value must
    /// not be null, and its Name must be a key in nhanVatCfgs, or the lookup throws.
    /// </summary>
    public HTTPGetUserInfoResponse.nhanvat TargetNhanVat
    {
        get { return targetNhanVat; }
        set
        {
            targetNhanVat = value;
            startTargetAvatar.Set(targetNhanVat.Name, false, -1, -1, targetNhanVat.CapHoangKimNhanVat);
            NhanVatCfg nhanvat_cfg = ConfigManager.instance.nhanVatCfgs[targetNhanVat.Name];
            // Sprite name is built from the config Hang, so Hang 3 gives "icon_hang3".
            string icon_hang_name = string.Format("icon_hang{0}", nhanvat_cfg.Hang);
            startTargetHangIcon.spriteName = icon_hang_name;
            startTargetLevel.text = targetNhanVat.Level.ToString();
        }
    }

    private HTTPGetUserInfoResponse.nhanvat hisinhNhanVat;
    /// <summary>
    /// Assigning recomputes the whole start-panel preview. Both branches read targetNhanVat, so a
    /// target must already be set. The consumable in startLinhDuocAvatar is read only at the moment
    /// of assignment.
    /// </summary>
    public HTTPGetUserInfoResponse.nhanvat HisinhNhanVat
    {
        get { return hisinhNhanVat; }
        set
        {
            hisinhNhanVat = value;
            // Null empties the sacrificed slot. Old and new level both show the target's current
            // level, and every gain shows zero.
            if (hisinhNhanVat == null)
            {
                NGUITools.SetActive(startHiSinhEmpty.gameObject, true);
                NGUITools.SetActive(startHiSinhGroup.gameObject, false);
                startExpThuDuoc.text = "0";
                startLevelOld.text = targetNhanVat.Level.ToString();
                startLevelNew.text = targetNhanVat.Level.ToString();
                startBoiDuongDanThuDuoc.text = "0";
                startNhanSamThuDuoc.text = "0";
            }
            else
            {
                startHiSinhAvatar.Set(hisinhNhanVat.Name, false, -1, -1, hisinhNhanVat.CapHoangKimNhanVat);
                NhanVatCfg nhanvat_cfg = ConfigManager.instance.nhanVatCfgs[hisinhNhanVat.Name];
                string icon_hang_name = string.Format("icon_hang{0}", nhanvat_cfg.Hang);
                startHiSinhHangIcon.spriteName = icon_hang_name;
                startHiSinhLevel.text = hisinhNhanVat.Level.ToString();
                NGUITools.SetActive(startHiSinhEmpty.gameObject, false);
                NGUITools.SetActive(startHiSinhGroup.gameObject, true);
                // Turns the sacrificed hero's level plus in-level Exp into one total, so amounts
                // from heroes at different levels can be added.
                long exp_thu_duoc = ConfigManager.instance.GetNhanVatTotalExp(hisinhNhanVat.Name, hisinhNhanVat.Level, hisinhNhanVat.Exp);
                // With VP_TruyenCong1 only 80% of the total passes on, truncated: 1000 becomes
                // 800. Every other consumable passes the full amount.
                if (startLinhDuocAvatar.ItemCode == "VP_TruyenCong1")
                {
                    exp_thu_duoc = (long)(exp_thu_duoc * 0.8f);
                }
                startExpThuDuoc.text = exp_thu_duoc.ToString();
                startLevelOld.text = targetNhanVat.Level.ToString();
                // The target's own total plus the gain is converted back into a level. The two out
                // values are not used here.
                long target_new_exp = ConfigManager.instance.GetNhanVatTotalExp(targetNhanVat.Name, targetNhanVat.Level, targetNhanVat.Exp) + exp_thu_duoc;
                long exp_thua = 0;
                long exp_cap_can_dat = 0;
                int target_new_level = ConfigManager.GetLevelNhanVatFromTotalExp(targetNhanVat.Name, target_new_exp, out exp_thua, out exp_cap_can_dat);
                startLevelNew.text = target_new_level.ToString();
                // The shown bonus is the plain sum of the sacrificed hero's four stats, so 10 + 20
                // + 30 + 40 shows 100.
                startBoiDuongDanThuDuoc.text = (hisinhNhanVat.Mau + hisinhNhanVat.Cong + hisinhNhanVat.Thu + hisinhNhanVat.Noicong).ToString();
                // Only VP_TruyenCong4 passes on part of DanDuocTiemLuc, 0.2 × 0.8 of it rounded
                // down: 100 gives 16.
                if (startLinhDuocAvatar.ItemCode == "VP_TruyenCong4")
                {
                    startNhanSamThuDuoc.text = Mathf.Floor(hisinhNhanVat.DanDuocTiemLuc * 0.2f * 0.8f).ToString();
                }
                else
                {
                    startNhanSamThuDuoc.text = "0";
                }
            }
        }
    }

    /// <summary>
    /// Form that Cancel returns to. It stays HomeForm until OnActive records another one.
    /// </summary>
    private FormName formToComeBack = FormName.HomeForm;

    void Start() { }
    void Awake() { }
    void Update() { }

    /// <summary>
    /// Empties the sacrificed slot and shows the start panel, then picks a default consumable.
    /// Because assigning null reads the target's level, TargetNhanVat has to be assigned before
    /// this form is activated.
    /// </summary>
    public override void OnActive()
    {
        base.OnActive();
        HisinhNhanVat = null;
        NGUITools.SetActive(startGroup, true);
        NGUITools.SetActive(endGroup, false);
        SyncWithNetworkData();
        // Returning from SelectIntoDoiHinhForm keeps the earlier return form. Cancel after
        // choosing a hero therefore still goes back to the screen that opened this one.
        if (GameManager.Instance.LastForm != FormName.SelectIntoDoiHinhForm)
        {
            this.formToComeBack = GameManager.Instance.LastForm;
        }
    }

    public override void OnDeactive()
    {
        base.OnDeactive();
    }

    /// <summary>
    /// Refreshes the account header, then preselects the first consumable with a positive quantity,
    /// checking VP_TruyenCong4, then 3, then 2. VP_TruyenCong1 is the fallback whether or not it is
    /// owned, and OnConfirmed refuses to send when it is not.
    /// </summary>
    public void SyncWithNetworkData()
    {
        AccountInfoGUI accountInfoGUI = this.gameObject.GetComponent<AccountInfoGUI>();
        accountInfoGUI.SyncWithNetworkData();
        HTTPGetUserInfoResponse.vatphamtieuthu vp_item = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_TruyenCong4");
        if (vp_item != null && vp_item.Quantity > 0)
        {
            startLinhDuocAvatar.Set(vp_item.Name, false, 0, 0, 0, -1, -1, -1, 0, 0, 0, 0);
        }
        else
        {
            HTTPGetUserInfoResponse.vatphamtieuthu vp_item3 = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_TruyenCong3");
            if (vp_item3 != null && vp_item3.Quantity > 0)
            {
                startLinhDuocAvatar.Set(vp_item3.Name, false, 0, 0, 0, -1, -1, -1, 0, 0, 0, 0);
            }
            else
            {
                HTTPGetUserInfoResponse.vatphamtieuthu vp_item2 = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_TruyenCong2");
                if (vp_item2 != null && vp_item2.Quantity > 0)
                {
                    startLinhDuocAvatar.Set(vp_item2.Name, false, 0, 0, 0, -1, -1, -1, 0, 0, 0, 0);
                }
                else
                {
                    startLinhDuocAvatar.Set("VP_TruyenCong1", false, 0, 0, 0, -1, -1, -1, 0, 0, 0, 0);
                }
            }
        }
    }

    /// <summary>
    /// Looks up the chosen consumable's display name for a yes/no prompt. Only the yes answer
    /// continues, through OnConfirmed.
    /// </summary>
    public void OnOkClick()
    {
        string linh_duoc_name = startLinhDuocAvatar.ItemCode;
        VatPhamTieuThuCfg vatpham_cfg = ConfigManager.instance.vatPhamTieuThuCfgs[linh_duoc_name];
        string message = string.Format("Chưởng môn có chắc chắn muốn dùng [ffee00]{0}[-] để thực hiện truyền công?", vatpham_cfg.TenHienThi);
        MessageYNPopup.Create(message, "Đúng", "Không", OnConfirmed, null);
    }

    /// <summary>
    /// Checks the chosen consumable against current user data again, because it may be the unowned
    /// fallback or may have run out. It then sends target Id, sacrificed Id and item ID, with
    /// WaitForTruyenNoiCongNhanVat as the response handler. A sacrificed hero must be set before
    /// confirming.
    /// </summary>
    public void OnConfirmed()
    {
        string linh_duoc_name = startLinhDuocAvatar.ItemCode;
        HTTPGetUserInfoResponse.vatphamtieuthu vp_item = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == linh_duoc_name);
        if (vp_item == null || vp_item.Quantity <= 0)
        {
            MessagePopup.Create("Không có linh dược");
            return;
        }
        if (hisinhNhanVat == null)
        {
            return;
        }

        HTTP.Instance.TruyenNoiCongNhanVat(new HTTP.OnRequest(HTTP.Instance.WaitForTruyenNoiCongNhanVat),
            targetNhanVat.Id,
            hisinhNhanVat.Id,
            vp_item.ID);
    }

    public void OnCancelClick()
    {
        GameManager.Instance.ActiveForm = this.formToComeBack;
    }

    /// <summary>
    /// Maps 1–4 to VP_TruyenCong1–4, and any other value keeps the current consumable. Reassigning
    /// HisinhNhanVat to itself reruns the setter, so the preview follows the new consumable.
    /// </summary>
    public void SetLinhduoc(int loai)
    {
        if (loai == 1)
        {
            startLinhDuocAvatar.Set("VP_TruyenCong1", false, 0, 0, 0, -1, -1, -1, 0, 0, 0, 0);
        }
        else if (loai == 2)
        {
            startLinhDuocAvatar.Set("VP_TruyenCong2", false, 0, 0, 0, -1, -1, -1, 0, 0, 0, 0);
        }
        else if (loai == 3)
        {
            startLinhDuocAvatar.Set("VP_TruyenCong3", false, 0, 0, 0, -1, -1, -1, 0, 0, 0, 0);
        }
        else if (loai == 4)
        {
            startLinhDuocAvatar.Set("VP_TruyenCong4", false, 0, 0, 0, -1, -1, -1, 0, 0, 0, 0);
        }
        HisinhNhanVat = this.hisinhNhanVat;
    }

    public void OnSelectHiSinh()
    {
        GameManager.Instance.ActiveForm = FormName.SelectIntoDoiHinhForm;
    }

    public void OnChangeLinhDuoc()
    {
        TruyenCongPopup.Create();
    }

    /// <summary>
    /// Starts the effect, then swaps panels. The old-state labels must be filled before
    /// TargetNhanVat is reassigned below, because after that targetNhanVat is the record fetched
    /// again by Id.
    /// </summary>
    public void OnTruyenCongSuccess()
    {
        StartCoroutine(TruyenCongVisual());
        NGUITools.SetActive(startGroup, false);
        NGUITools.SetActive(endGroup, true);
        endTargetAvatar.Set(targetNhanVat.Name, false, -1, -1, targetNhanVat.CapHoangKimNhanVat);
        NhanVatCfg nhanvat_cfg = ConfigManager.instance.nhanVatCfgs[targetNhanVat.Name];
        string icon_hang_name = string.Format("icon_hang{0}", nhanvat_cfg.Hang);
        endTargetHangIcon.spriteName = icon_hang_name;
        endTargetLevel.text = targetNhanVat.Level.ToString();

        endOldTargetLevel.text = targetNhanVat.Level.ToString();
            // Fill ratio of the level bar: Exp 250 of ExpMax 1000 gives 0.25.
            endOldExpBar.sliderValue = (float)targetNhanVat.Exp / (float)targetNhanVat.ExpMax;
        endOldExpLabel.text = string.Format("{0}/{1}", targetNhanVat.Exp, targetNhanVat.ExpMax);
        // Shown stats come from a NhanVat built from name and level, not from the record's own
        // stat fields.
        NhanVat nv = new NhanVat(targetNhanVat.Name, targetNhanVat.Level, 0);
        endOldMauLabel.text = ((int)nv.GetMau()).ToString();
        endOldCongLabel.text = ((int)nv.GetCong()).ToString();
        endOldThuLabel.text = ((int)nv.GetThu()).ToString();
        endOldNoiLucLabel.text = ((int)nv.GetNoiLuc()).ToString();
        endBoiDuongDanLabel.text = (hisinhNhanVat.Mau + hisinhNhanVat.Cong + hisinhNhanVat.Thu + hisinhNhanVat.Noicong).ToString();
        endNhanSamLabel.text = startLinhDuocAvatar.ItemCode == "VP_TruyenCong4" ? Mathf.Floor(hisinhNhanVat.DanDuocTiemLuc * 0.2f * 0.8f).ToString() : "0";
        // Fetching the target again by Id picks up its level and exp from the current user data.
        // Assigning it also refreshes the start panel's target slot.
        HTTPGetUserInfoResponse.nhanvat new_target = HTTP.Instance.UserInfo.GetNhanVatByID(targetNhanVat.Id);
        this.TargetNhanVat = new_target;
        // Cleared only after the bonus labels above have read the sacrificed hero. This also
        // resets the start panel for another transfer.
        this.HisinhNhanVat = null;
        endNewTargetLevel.text = targetNhanVat.Level.ToString();
            endNewExpBar.sliderValue = (float)targetNhanVat.Exp / (float)targetNhanVat.ExpMax;
        endNewExpLabel.text = string.Format("{0}/{1}", targetNhanVat.Exp, targetNhanVat.ExpMax);
        NhanVat new_nv = new NhanVat(targetNhanVat.Name, targetNhanVat.Level, 0);
        endNewMauLabel.text = ((int)new_nv.GetMau()).ToString();
        endNewCongLabel.text = ((int)new_nv.GetCong()).ToString();
        endNewThuLabel.text = ((int)new_nv.GetThu()).ToString();
        endNewNoiLucLabel.text = ((int)new_nv.GetNoiLuc()).ToString();
    }

    /// <summary>
    /// Goes back to the start panel, which OnTruyenCongSuccess has already reset to the updated
    /// target with an empty sacrificed slot.
    /// </summary>
    public void OnBackToStartClick()
    {
        NGUITools.SetActive(startGroup, true);
        NGUITools.SetActive(endGroup, false);
    }

    /// <summary>
    /// Spawns the transfer effect prefab under the popup root at unit scale and z -400, then
    /// destroys it after three seconds. The form keeps running meanwhile.
    /// </summary>
    public IEnumerator TruyenCongVisual()
    {
        GameObject visual_panel = (GameObject)Instantiate(Resources.Load("FX/Prefabs/GUI/TruyenNoiCong"));
        visual_panel.transform.parent = GameManager.Instance.popupRoot.transform;
        visual_panel.transform.localScale = new Vector3(1, 1, 1);
        visual_panel.transform.localPosition = new Vector3(0, 0, -400);
        yield return new WaitForSeconds(3f);
        Destroy(visual_panel);
    }
}
