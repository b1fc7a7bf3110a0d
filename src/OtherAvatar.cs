/*
 * Renders one item slot in an NGUI grid and opens that item's info popup when the slot is clicked.
 * Set decides the item's kind from the prefix of its code. It then looks up a tier number (hang)
 * in ConfigManager. That kind and tier select the border, background, level, enhance, count and
 * dungluyen sprites. Set also keeps the ids and stats it was given, and OnBtnClick later reads
 * them to raise OnClick or to open the popup that matches the kind. SetActive dims the slot or
 * restores it, and UpdateCount changes the shown count in place. Set has to run before OnBtnClick,
 * or the kind keeps its default of VU_KHI.
 */
using System;
using UnityEngine;

public class OtherAvatar : MonoBehaviour {
    /// <summary>
    /// Only Set assigns this, from the item code's prefix. LINH_TINH is the fallback for any prefix
    /// that does not match.
    /// </summary>
    private enum ITEM_TYPE {
        VU_KHI = 0,
        AO_GIAP = 1,
        TRANG_SUC = 2,
        VO_CONG = 3,
        VAT_PHAM_TIEU_THU = 4,
        LINH_TINH = 5,
        DANH_HIEU = 6,
        THOI_TRANG = 7
    }

    public UISprite border, bkg, avatar, levelBkg, enhanceLevelIcon;
    public UILabel levelLabel;
    public UISprite countBkg;
    public UISprite countBkg2;
    public UILabel countLabel;
    public UILabel nameLabel;

    public UISprite dungluyen1Icon, dungluyen2Icon;
    public UILabel dungluyen1Label, dungluyen2Label;

    /// <summary>
    /// When any handler is subscribed, OnBtnClick raises this event and opens no popup.
    /// </summary>
    public event System.Action<OtherAvatar> OnClick;

    /// <summary>
    /// Created on the first Set call that needs it and only toggled after that, so repeated Set
    /// calls reuse one instance under this transform.
    /// </summary>
    GameObject HoangKimParticle;

    string itemCode = string.Empty;
    public string ItemCode {
        get { return itemCode; }
        set { itemCode = value; }
    }

    ITEM_TYPE type;
    int itemLevel;
    public int ItemLevel {
        get { return itemLevel; }
    }

    int itemEnhanceLevel;
    public int ItemEnhanceLevel {
        get { return itemEnhanceLevel; }
    }

    /// <summary>
    /// These default to -1. Set stores them only so OnBtnClick can pass them to the popups.
    /// </summary>
    private int ownerNhanVatID = -1;
    private int slotVoCongIdx = -1;

    int dungluyen1Level = 0;
    public int DungLuyen1Level {
        get { return dungluyen1Level; }
    }

    int hoangKim = 0;
    public int HoangKim
    {
        get { return hoangKim;}
    }

    int dungluyen2Level = 0;
    public int DungLuyen2Level {
        get { return dungluyen2Level; }
    }

    int itemID = -1;
    public int ItemID {
        get { return itemID; }
    }

    int m_chiSoThoiTrangData = 0;
    public int ChiSoThoiTrangData
    {
        get { return m_chiSoThoiTrangData; }
    }

    bool m_isActive = true;
    public bool IsActive
    {
        get { return m_isActive; }
        set { m_isActive = value; }
    }

    void Start () {


    }
	
	void Update () {
	}

    /// <summary>
    /// Inactive dims border, bkg, avatar and levelBkg to 0.3 grey and disables every UIButton on
    /// this object. It also disables the BoxCollider except on VoLamPhoForm. Active restores white,
    /// re-enables the buttons and always re-enables the collider. border, bkg and avatar must be
    /// assigned; levelBkg is optional.
    /// </summary>
    public void SetActive(bool isActive)
    {
        IsActive = isActive;

        if (isActive == false)
        {

            // On VoLamPhoForm the collider stays on, so the dimmed slot still catches touches
            // while its buttons are disabled.
            if (GameManager.Instance.ActiveForm != FormName.VoLamPhoForm)
            {
                BoxCollider boxCollider = this.gameObject.GetComponent<BoxCollider>();
                boxCollider.enabled = false;
            }

            UIButton[] buttons = this.gameObject.GetComponents<UIButton>();
            foreach (UIButton button in buttons)
            {
                button.enabled = false;
            }

            Color color = new Color(0.3f, 0.3f, 0.3f);
            border.color = color;
            bkg.color = color;
            avatar.color = color;
            if (levelBkg != null)
            {
                levelBkg.color = color;
            }
        }
        else
        {
            UIButton[] buttons = this.gameObject.GetComponents<UIButton>();
            foreach (UIButton button in buttons)
            {
                button.enabled = true;
            }

            Color color = new Color(1,1,1,1);
            border.color = color;
            bkg.color = color;
            avatar.color = color;
            if (levelBkg != null)
            {
                levelBkg.color = color;
            }

            BoxCollider boxCollider = this.gameObject.GetComponent<BoxCollider>();
            boxCollider.enabled = true;
        }
    }
         
    /// <summary>
    /// Overwrites all shown state on every call, so a reused slot needs every argument again;
    /// omitted optional ones fall back to 0, -1 or false. The kind is set first and hang second
    /// because every later branch reads one or both.
    /// </summary>
    public void Set(string nv_code, bool ignore_border = false, int level = 0, int enhance_level = 0, int owner_NhanVatID = -1, int slot_VoCongIdx = -1, int _itemID = -1, int itemCount = 0, int dungluyen1Lvl = 0, int dungluyen2Lvl = 0, int hoang_kim = 0,int chiSoThoiTrang = 0)
    {
        this.itemID = _itemID;

        itemLevel = level;
        itemEnhanceLevel = enhance_level;
        ownerNhanVatID = owner_NhanVatID;
        slotVoCongIdx = slot_VoCongIdx;
        m_chiSoThoiTrangData = chiSoThoiTrang;

        itemCode = nv_code;
        // The checks are case-sensitive and the first match wins. For example, "VP_HoangKim"
        // becomes VAT_PHAM_TIEU_THU, and "empty" or any unknown code becomes LINH_TINH.
        if (itemCode.StartsWith("VK_")) {
            type = ITEM_TYPE.VU_KHI;
        }
        else if (itemCode.StartsWith("AG_")) {
            type = ITEM_TYPE.AO_GIAP;
        }
        else if (itemCode.StartsWith("TS_")) {
            type = ITEM_TYPE.TRANG_SUC;
        }
        else if (itemCode.StartsWith("TT_"))
        {
            type = ITEM_TYPE.THOI_TRANG;
        }
        else if (itemCode.StartsWith("VC_")) {
            type = ITEM_TYPE.VO_CONG;
        }
        else if (itemCode.StartsWith("VP_")) {
            type = ITEM_TYPE.VAT_PHAM_TIEU_THU;
        }
        else if (ItemCode.StartsWith("DH_")) {
            type = ITEM_TYPE.DANH_HIEU;
        }
        else {
            type = ITEM_TYPE.LINH_TINH;
        }

        // hang stays 0 when ignore_border is true, when the kind has no config table, or when the
        // code has no config entry. Every switch below sends 0 to its default branch.
        int hang = 0;
        
        // Computed for every kind, not only THOI_TRANG, so any item passing chiSoThoiTrang data
        // can meet the EHSTT_HOANG_KIM checks below.
        EHangSongThuocTinh cc			= TrangBi.GetHangThoiTrang(m_chiSoThoiTrangData);

        // The effect appears for hoang_kim > 0, for the exact code "VP_HoangKim" or for
        // EHSTT_HOANG_KIM data, whatever ignore_border is. Otherwise an existing effect is hidden
        // so a reused slot does not keep it.
        if ( hoang_kim > 0 || nv_code == "VP_HoangKim" || cc == EHangSongThuocTinh.EHSTT_HOANG_KIM)
        {
            if (HoangKimParticle == null)
            {
                HoangKimParticle = Instantiate(Resources.Load("FX/Prefabs/GUI/Item_HoangKim")) as GameObject;
                HoangKimParticle.transform.parent = this.transform;
                HoangKimParticle.transform.localPosition = new Vector3(0, 0, -5);
                HoangKimParticle.transform.localScale = Vector3.one;
            }
            else
            {
               NGUITools.SetActive(HoangKimParticle,true);
            }
        }
        else if(HoangKimParticle != null)
        {
            NGUITools.SetActive(HoangKimParticle,false);
        }

        // With ignore_border the border sprite stays as it was. hang stays 0, so the background
        // falls to its tier-4 default and the level badge uses "OtherAvatar_LevelBkg0".
        if (ignore_border == false) {
            if (type == ITEM_TYPE.VU_KHI || type == ITEM_TYPE.AO_GIAP || type == ITEM_TYPE.TRANG_SUC || type == ITEM_TYPE.THOI_TRANG) {
                if (ConfigManager.instance.trangBiCfgs.ContainsKey(itemCode)) {
                    TrangBiCfg cfg = ConfigManager.instance.trangBiCfgs[itemCode];
                    if (type == ITEM_TYPE.THOI_TRANG)
                    {
                        // The tier comes from the enum's integer value. For example, a value of 1
                        // gives hang 4; results outside 1–4 fall to the default frames.
                        hang = (5 - (int)cc);
                    }
                    else
                    {
                        hang = cfg.Hang;
                    }
                    
                    if (nameLabel != null) {
                        nameLabel.text = cfg.TenHienThi;
                    }
                }
            }
            else if (type == ITEM_TYPE.VO_CONG) {
                if (ConfigManager.instance.voCongCfgs.ContainsKey(itemCode)) {
                    VoCongCfg cfg = ConfigManager.instance.voCongCfgs[itemCode];
                    hang = cfg.Hang;
                    if (nameLabel != null) {
                        nameLabel.text = cfg.TenHienThi;
                    }
                }
            }

            // Tiers 1–4 each select their frame_capN_111 sprite; 0 and any other value select
            // frame_nau_111.
            switch (hang) {
                case 1:
                    border.spriteName = "frame_cap1_111";
                    break;

                case 2:
                    border.spriteName = "frame_cap2_111";
                    break;

                case 3:
                    border.spriteName = "frame_cap3_111";
                    break;

                case 4:
                    border.spriteName = "frame_cap4_111";
                    break;

                default:
                    border.spriteName = "frame_nau_111";
                    break;
            }

            // Overrides the tier frame. Unlike the particle check above, the code "VP_HoangKim"
            // alone does not trigger this.
            if (hoang_kim > 0 || cc == EHangSongThuocTinh.EHSTT_HOANG_KIM)
            {
                border.spriteName =  "frame_cap0";
            }

            // Resizes the border to the new sprite's native size.
            border.MakePixelPerfect();
        }

        // bkg is set only for VU_KHI, the AO_GIAP-style kinds and the VAT_PHAM_TIEU_THU/LINH_TINH
        // kinds. DANH_HIEU keeps whatever bkg sprite was there before, and VO_CONG hides bkg
        // below.
        if (type == ITEM_TYPE.VU_KHI) {
            switch (hang) {
                case 1:
                    bkg.spriteName = "OtherAvatar_VuKhi1Frame";
                    break;

                case 2:
                    bkg.spriteName = "OtherAvatar_VuKhi2Frame";
                    break;

                case 3:
                    bkg.spriteName = "OtherAvatar_VuKhi3Frame";
                    break;

                case 4:
                    bkg.spriteName = "OtherAvatar_VuKhi4Frame";
                    break;

                default:
                    bkg.spriteName = "OtherAvatar_VuKhi4Frame";
                    break;
            }
        }
        else if (type == ITEM_TYPE.AO_GIAP || type == ITEM_TYPE.TRANG_SUC || type == ITEM_TYPE.THOI_TRANG) {

            switch (hang) {
                case 1:
                    bkg.spriteName = "OtherAvatar_AoGiap1Frame";
                    break;

                case 2:
                    bkg.spriteName = "OtherAvatar_AoGiap2Frame";
                    break;

                case 3:
                    bkg.spriteName = "OtherAvatar_AoGiap3Frame";
                    break;

                case 4:
                    bkg.spriteName = "OtherAvatar_AoGiap4Frame";
                    break;

                default:
                    bkg.spriteName = "OtherAvatar_AoGiap4Frame";
                    break;
            }

            // EHSTT_HOANG_KIM data replaces the tier frame with the tier-1 frame.
            if (cc == EHangSongThuocTinh.EHSTT_HOANG_KIM)
            {
                bkg.spriteName = "OtherAvatar_AoGiap1Frame";
            }
        }
        else if (type == ITEM_TYPE.VAT_PHAM_TIEU_THU || type == ITEM_TYPE.LINH_TINH) {
            bkg.spriteName = "OtherAvatar_VatPhamTieuThuFrame";
        }

        // The avatar sprite name is the code plus this suffix. For example, "VK_A" becomes
        // "VK_A_trang_bi_nho" and "VC_B" becomes "VC_B_vo_cong_nho"; other kinds get no suffix.
        string suffixName = String.Empty;
        if (type == ITEM_TYPE.VU_KHI || type == ITEM_TYPE.AO_GIAP || type == ITEM_TYPE.TRANG_SUC || type == ITEM_TYPE.THOI_TRANG) {
            suffixName = "_trang_bi_nho";
        }
        // VO_CONG draws from IconAtlas at z -2 with bkg hidden. Every other kind switches back to
        // OtherAtlas at z -5 and shows bkg again, which a reused slot needs.
        if (type == ITEM_TYPE.VO_CONG) {
            suffixName = "_vo_cong_nho";
            avatar.atlas = GameManager.Instance.IconAtlas;
            avatar.transform.localPosition = new Vector3(0, 0, -2);
            bkg.gameObject.SetActive(false);
        }
        else {
            avatar.atlas = GameManager.Instance.OtherAtlas;
            avatar.transform.localPosition = new Vector3(0, 0, -5);
            bkg.gameObject.SetActive(true);
        }

        // "empty" acts as a marker code: it shows the OtherAvatar_Empty sprite and clears the name
        // label.
        if (nv_code == "empty") {
            itemCode = nv_code;
            avatar.spriteName = "OtherAvatar_Empty";
            avatar.MakePixelPerfect();
            if (nameLabel != null) {
                nameLabel.text = string.Empty;
            }
        }
        else {
            avatar.spriteName = nv_code + suffixName;
            avatar.MakePixelPerfect();
        }

        // The badge is hidden for level <= 0, but DANH_HIEU always shows it, even with the text
        // "0". levelBkg and levelLabel are used here without null checks.
        if (level <= 0 && type != ITEM_TYPE.DANH_HIEU) {
            NGUITools.SetActive(levelBkg.gameObject, false);
            NGUITools.SetActive(levelLabel.gameObject, false);
        }
        else {
            NGUITools.SetActive(levelBkg.gameObject, true);
            NGUITools.SetActive(levelLabel.gameObject, true);
            if (type != ITEM_TYPE.DANH_HIEU)
            {
                // The name comes from the tier, so hang 3 gives "OtherAvatar_LevelBkg3". With
                // hoang_kim > 0 this is skipped, and the next check sets the gold badge.
                if (hoang_kim == 0)
                {
                    string spriteName = "OtherAvatar_LevelBkg" + hang.ToString(); 
                    levelBkg.spriteName = spriteName;
                }

                if (hoang_kim > 0 || cc == EHangSongThuocTinh.EHSTT_HOANG_KIM)
                {
                    levelBkg.spriteName = "OtherAvatar_LevelBkg0_Misc";
                }
            }
            else
            {
                levelBkg.spriteName = "OtherAvatar_LevelBkg_Misc";
            }
            levelLabel.text = level.ToString();
        }

        // The icon name is OtherAvatar_EnhanceIcon{hang}_{level}, so hang 2 at level 5 gives
        // "OtherAvatar_EnhanceIcon2_5". VO_CONG at level 1 uses OtherAvatar_KyNgoCoc{hang}_1
        // instead. hoang_kim > 0 forces tier 0 in every branch.
        if (enhance_level <= 0) {
            NGUITools.SetActive(enhanceLevelIcon.gameObject, false);
        }
        else {
            NGUITools.SetActive(enhanceLevelIcon.gameObject, true);
            if (type == ITEM_TYPE.VO_CONG) {
                if (enhance_level == 1) {
                    string spriteName = string.Format("OtherAvatar_KyNgoCoc{0}_1",hang.ToString());
                    if (hoang_kim>0)
                    {
                        spriteName = string.Format("OtherAvatar_EnhanceIcon{0}_{1}",0.ToString(),enhance_level.ToString());
                    }
                    enhanceLevelIcon.spriteName = spriteName;
                }
                else if (enhance_level > 1) {
                    string spriteName = string.Format("OtherAvatar_EnhanceIcon{0}_{1}", hang.ToString(), enhance_level.ToString());
                    if (hoang_kim > 0)
                    {
                        spriteName = string.Format("OtherAvatar_EnhanceIcon{0}_{1}",0.ToString(), enhance_level.ToString());
                    }
                    enhanceLevelIcon.spriteName = spriteName;
                }
            }
            else {
                string spriteName = string.Format("OtherAvatar_EnhanceIcon{0}_{1}", hang.ToString(), enhance_level.ToString());
                if (hoang_kim > 0)
                {
                    spriteName = string.Format("OtherAvatar_EnhanceIcon{0}_{1}",0.ToString(),enhance_level.ToString());
                }
                enhanceLevelIcon.spriteName = spriteName;
            }
        }

        // The badge width grows with the digit count: 1000 and up gives 46/42, 100–999 gives
        // 38/34, and lower counts give 28/24, with heights fixed at 30/26. For example, 250 gives
        // widths 38/34. The badge changes only when all three widgets are assigned.
        if (itemCount > 0) {
            if ((countLabel != null) && (countBkg != null) && (countBkg2 != null)) {
                NGUITools.SetActive(countLabel.gameObject, true);
                NGUITools.SetActive(countBkg.gameObject, true);
                NGUITools.SetActive(countBkg2.gameObject, true);
                if (itemCount >= 1000) {
                    countBkg.transform.localScale = new Vector3(46, 30, 1);
                    countBkg2.transform.localScale = new Vector3(42, 26, 1);
                }
                else if (itemCount >= 100) {
                    countBkg.transform.localScale = new Vector3(38, 30, 1);
                    countBkg2.transform.localScale = new Vector3(34, 26, 1);
                }
                else {
                    countBkg.transform.localScale = new Vector3(28, 30, 1);
                    countBkg2.transform.localScale = new Vector3(24, 26, 1);
                }
                countLabel.text = itemCount.ToString();
            }
        }
        else {
            if ((countLabel != null) && (countBkg != null) && (countBkg2 != null)) {
                NGUITools.SetActive(countLabel.gameObject, false);
                NGUITools.SetActive(countBkg.gameObject, false);
                NGUITools.SetActive(countBkg2.gameObject, false);
            }
        }

        // Stored before the icon checks, so the getters and OnBtnClick see the new values even on
        // slots without dungluyen icons.
        dungluyen1Level = dungluyen1Lvl;
        dungluyen2Level = dungluyen2Lvl;
        hoangKim = hoang_kim;

        if (dungluyen1Icon != null)
        {
            if (dungluyen1Lvl > 0)
            {
                dungluyen1Level = dungluyen1Lvl;

                NGUITools.SetActive(dungluyen1Icon.gameObject, true);

                // Only VU_KHI, AO_GIAP and TRANG_SUC set a sprite here; other kinds show the icon
                // with its previous sprite. The label is pinned at x -45, keeping its y and z.
                if (type == ITEM_TYPE.VU_KHI)
                {
                    dungluyen1Icon.spriteName = "dungluyen_haphuyet_nho";
                }
                else if (type == ITEM_TYPE.AO_GIAP)
                {
                    dungluyen1Icon.spriteName = "dungluyen_cangkhi_nho";
                }
                else if (type == ITEM_TYPE.TRANG_SUC)
                {
                    dungluyen1Icon.spriteName = "dungluyen_khihuyet_nho";
                }

                dungluyen1Label.text = dungluyen1Lvl.ToString();
                dungluyen1Label.gameObject.transform.localPosition = new Vector3(-45, dungluyen1Label.gameObject.transform.localPosition.y, dungluyen1Label.gameObject.transform.localPosition.z);
            }
            else
            {
                dungluyen1Label.text = string.Empty;
                NGUITools.SetActive(dungluyen1Icon.gameObject, false);
            }
        }

        // Unity's bool conversion is false for a null or destroyed object, so this matches the
        // null check used for dungluyen1Icon.
        if(dungluyen2Icon)
        {
            if (dungluyen2Lvl > 0)
            {
                dungluyen2Level = dungluyen2Lvl;
                NGUITools.SetActive(dungluyen2Icon.gameObject, true);
                if (type == ITEM_TYPE.VU_KHI)
                {
                    dungluyen2Icon.spriteName = "dungluyen_phachan_nho";
                }
                else if(type == ITEM_TYPE.AO_GIAP)
                {
                    dungluyen2Icon.spriteName = "dungluyen_phanchan_nho";
                }
                else if (type == ITEM_TYPE.TRANG_SUC)
                {
                    dungluyen2Icon.spriteName = "dungluyen_hothe_nho";
                }

                dungluyen2Label.text = dungluyen2Lvl.ToString();
                dungluyen2Label.gameObject.transform.localPosition = new Vector3(36, dungluyen2Label.gameObject.transform.localPosition.y, dungluyen2Label.gameObject.transform.localPosition.z);
            }
            else
            {
                dungluyen2Label.text = string.Empty;
                NGUITools.SetActive(dungluyen2Icon.gameObject, false);
            }
        }
    }

    /// <summary>
    /// A level of 0 is sent to the popups as 1. DANH_HIEU and LINH_TINH open no popup when no
    /// handler is subscribed.
    /// </summary>
    public void OnBtnClick() {
        if (OnClick != null)
        {
            OnClick(this);
        }
        else
        {
            int level = itemLevel;
            if (level == 0)
                level = 1;
            if (type == ITEM_TYPE.VO_CONG)
            {
                VoCongPopup.CreateByName("Thông tin võ công", ItemCode.ToString(), level, ownerNhanVatID, slotVoCongIdx, itemID, HoangKim);
            }
            else if (type == ITEM_TYPE.VU_KHI || type == ITEM_TYPE.AO_GIAP || type == ITEM_TYPE.TRANG_SUC || type == ITEM_TYPE.THOI_TRANG)
            {
                TrangBiPopup.CreateByName("Thông tin trang bị", ItemCode.ToString(), level, itemEnhanceLevel, ownerNhanVatID, itemID, DungLuyen1Level, DungLuyen2Level, HoangKim, ChiSoThoiTrangData);
            }
            else if (type == ITEM_TYPE.VAT_PHAM_TIEU_THU)
            {
                VatPhamTieuThuPopup.CreateByName("Thông tin vật phẩm", ItemCode.ToString());
            }
        }
    }

    /// <summary>
    /// Parses the shown count and adds the delta, so "5" with add -2 becomes "3". It runs only when
    /// the label is active and not empty, and a parse failure leaves the text unchanged. The badge
    /// is not resized.
    /// </summary>
    public void UpdateCount(int add) {
        try {
          if ((countLabel!=null)&&(countLabel.gameObject.activeInHierarchy)&&(countLabel.text.Length>0))
                {
            int count = int.Parse(countLabel.text);
            count+=add;
            countLabel.text = count.ToString();
                }
        }
        catch (Exception) {
        }
    }
}
