/*
 * Shows one martial skill's picture, rank, level, name, description and stat values, with buttons
 * that hand the skill to other forms for swapping, studying or a golden upgrade. CreateByName
 * stores the caller's context on a new instance: owner character, equip slot, skill ID, level and
 * golden tier. SetByItemName then draws the skill and SetBeQuan draws the owner's extra stat. The
 * slot and skill ID choose which button group appears. Each of the three handlers reads the stored
 * context, opens its target form and releases the popup.
 */
using UnityEngine;

public class VoCongPopup : MonoBehaviour 
{
    public static VoCongPopup instance = null;
	
	public UILabel popupLabel;
	public UITexture avatar;
	public UISprite hangSprite;
	
	/// <summary>
	/// congIcon and congLabel form the single stat row; congIcon also takes the coefficient icon
	/// for the two attack kinds.
	/// </summary>
	public UISprite congIcon;
	public UILabel congLabel;

	public UILabel loaiCongKickLabel;

    /// <summary>
    /// The two-row layout used only by support skills that have two attributes.
    /// </summary>
    public UISprite cong1Icon;
    public UILabel cong1Label;
    public UISprite cong2Icon;
    public UILabel cong2Label;

	public UILabel levelLabel;
	public UILabel nameLabel;	
	public UILabel descLabel;
    /// <summary>
    /// Row for the owner's extra stat, filled or hidden by SetBeQuan.
    /// </summary>
    public GameObject beQuanGroup;
	public UISprite chiSoBeQuanIcon;
	public UILabel chiSoBeQuanLabel;
	
	/// <summary>
	/// Button groups chosen in CreateByName. Slot 0 shows buttonType3, as does an unslotted skill
	/// with a positive ID. A positive slot shows buttonType1; any other case shows buttonType2.
	/// </summary>
	public GameObject buttonType1;
	public GameObject buttonType2;
    public GameObject buttonType3;
    public GameObject m_buttonHoangKim;
    /// <summary>
    /// GroupChiSoThuong holds the single stat row and GroupChiSoSTT the two-row layout;
    /// SetByItemName shows exactly one of them.
    /// </summary>
    public GameObject GroupChiSoThuong;
    public GameObject GroupChiSoSTT;

    /// <summary>
    /// Golden tier passed by the caller. 0 means none; any positive value hides the golden upgrade
    /// button and switches to the rank-0 icon.
    /// </summary>
    int m_capHoangKim;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	/// <summary>
	/// Destroys the popup and clears instance. Each handler calls this last, after opening its
	/// target form.
	/// </summary>
	public static void Release()
	{
		if(instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
	}

    /// <summary>
    /// Level and code name are stored only to build the record that OnHoangKimVoCong passes on.
    /// </summary>
    int m_level;

	private void OnCloseClick()
	{
		Release();
	}
	
	public static void CreateByName(string popupLabel,string codeName, int lvl, int owner_NhanVatID, int slot_VoCongIdx, int _voCongID = -1, int capHoangKim = 0)
	{
		// An unknown code name opens nothing and leaves any existing popup in place, because
		// Release comes after this check.
		if (!ConfigManager.instance.voCongCfgs.ContainsKey(codeName))
		{
			return;
		}
		Release();
		instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/VoCongPopup"))).GetComponent<VoCongPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1, 1, 1);
		instance.transform.localPosition = new Vector3(0, 0, -150);
		
        // Order matters here. m_capHoangKim must be set before SetByItemName reads it, and
        // ownerNhanVatID and slotVoCongIdx before SetBeQuan, which checks slotVoCongIdx.
        instance.voCongID = _voCongID;
        
		instance.popupLabel.text = popupLabel;
        instance.m_capHoangKim = capHoangKim;

        instance.m_level = lvl;
        instance.m_codeName = codeName;

        instance.SetByItemName(codeName,lvl);
		instance.ownerNhanVatID = owner_NhanVatID;
		instance.slotVoCongIdx = slot_VoCongIdx;
        instance.SetBeQuan(owner_NhanVatID);
        // Slot 0 shows buttonType3, the same group as an unslotted skill with a positive ID
        // further down.
        if (slot_VoCongIdx == 0)
        {
            NGUITools.SetActive(instance.buttonType1.gameObject, false);
            NGUITools.SetActive(instance.buttonType2.gameObject, false);
            NGUITools.SetActive(instance.buttonType3.gameObject, true);
        }
        else if(slot_VoCongIdx > 0)
        {
            NGUITools.SetActive(instance.buttonType1.gameObject, true);
            NGUITools.SetActive(instance.buttonType2.gameObject, false);
            NGUITools.SetActive(instance.buttonType3.gameObject, false);
        }
        else
        {
            if (_voCongID > 0)
            {
                NGUITools.SetActive(instance.buttonType1.gameObject, false);
                NGUITools.SetActive(instance.buttonType2.gameObject, false);
                NGUITools.SetActive(instance.buttonType3.gameObject, true);
            }
            else
            {
                // With no slot and no skill ID, buttonType2 shows and the golden button is hidden
                // even if SetByItemName turned it on.
                NGUITools.SetActive(instance.buttonType1.gameObject, false);
                NGUITools.SetActive(instance.buttonType2.gameObject, true);
                NGUITools.SetActive(instance.buttonType3.gameObject, false);

                NGUITools.SetActive(instance.m_buttonHoangKim.gameObject, false);
            }
        }
	}
	
	/// <summary>
	/// A default of -1 means no owner, no slot or no skill, and the handlers check these values
	/// before acting.
	/// </summary>
	private int ownerNhanVatID = -1;
	private int slotVoCongIdx = -1;
    private int voCongID = -1;
    private string m_codeName = string.Empty;

	private void SetBeQuan(int owner_NhanVatID)
	{
		// The extra stat row appears only for a positive owner ID viewed in slot 0, when that
		// character exists and its KyNgoCocLevel is above 0.
		if (owner_NhanVatID <= 0 || slotVoCongIdx != 0)
		{
			NGUITools.SetActive(beQuanGroup, false);
			return;
		}

		HTTPGetUserInfoResponse.nhanvat nv = HTTP.Instance.UserInfo.GetNhanVatByID(owner_NhanVatID);
		if (nv == null)
		{
			NGUITools.SetActive(beQuanGroup, false);
			return;	
		}
		
		NhanVatCfg cfg = ConfigManager.instance.nhanVatCfgs[nv.Name];
		// The value is computed before the level check below, but it is displayed only when the
		// row is shown.
		float chiSoXuatThan = NhanVat.GetChiSoXuatThan(cfg, nv.KyNgoCocLevel);

		if (nv.KyNgoCocLevel <= 0)
		{
			NGUITools.SetActive(beQuanGroup, false);
			return;
		}

		NGUITools.SetActive(beQuanGroup, true);
		// Attack, defense, inner power and blood show as percentages, e.g. 5 gives "5%"; the other
		// stats show the bare number. A kind that is not listed keeps the prefab's icon and text.
		switch (cfg.LoaiXuatThan)
		{
		case ChiSoCoBan.Cong:
			chiSoBeQuanIcon.spriteName = "icon_Cong_plus";
			chiSoBeQuanLabel.text = chiSoXuatThan.ToString() + "%";
			break;
		case ChiSoCoBan.Thu:
			chiSoBeQuanIcon.spriteName = "icon_Thu_plus";
			chiSoBeQuanLabel.text = chiSoXuatThan.ToString() + "%";
			break;
		case ChiSoCoBan.NoiLuc:
			chiSoBeQuanIcon.spriteName = "icon_NoiLuc_plus";
			chiSoBeQuanLabel.text = chiSoXuatThan.ToString() + "%";
			break;
		case ChiSoCoBan.Mau:
			chiSoBeQuanIcon.spriteName = "icon_Mau_plus";
			chiSoBeQuanLabel.text = chiSoXuatThan.ToString() + "%";
			break;
		case ChiSoCoBan.BaoKich:
			chiSoBeQuanIcon.spriteName = "icon_BaoKich";
			chiSoBeQuanLabel.text = chiSoXuatThan.ToString();
			break;		
		case ChiSoCoBan.PhongBao:
			chiSoBeQuanIcon.spriteName = "icon_PhongBao";
			chiSoBeQuanLabel.text = chiSoXuatThan.ToString();
			break;								
		case ChiSoCoBan.PhanKich:
			chiSoBeQuanIcon.spriteName = "icon_PhanDon";
			chiSoBeQuanLabel.text = chiSoXuatThan.ToString();
			break;	
		case ChiSoCoBan.PhaPhan:
			chiSoBeQuanIcon.spriteName = "icon_PhaPhan";
			chiSoBeQuanLabel.text = chiSoXuatThan.ToString();
			break;	
		case ChiSoCoBan.TranhNe:
			chiSoBeQuanIcon.spriteName = "icon_NeTranh";
			chiSoBeQuanLabel.text = chiSoXuatThan.ToString();
			break;							
		case ChiSoCoBan.ChinhXac:
			chiSoBeQuanIcon.spriteName = "icon_ChinhXac";
			chiSoBeQuanLabel.text = chiSoXuatThan.ToString();
			break;				
		}
	}
	
	/// <summary>
	/// CreateByName has already checked that the code name is in voCongCfgs, so the indexer lookup
	/// below finds its config.
	/// </summary>
	private void SetByItemName(string codeName, int lvl)
	{        
        VoLamPhoForm.SetVoLamPhoStatus(codeName, 1);
		VoCongCfg cfg = ConfigManager.instance.voCongCfgs[codeName];
        // The golden upgrade is offered only when the skill is none of the four boost and curse
        // kinds and is not already golden.
        if (cfg.LoaiVoCong == LoaiVoCong.BiThuat || cfg.LoaiVoCong == LoaiVoCong.BuaChu || cfg.LoaiVoCong == LoaiVoCong.GocBiThuat || cfg.LoaiVoCong == LoaiVoCong.GocBuaChu || m_capHoangKim > 0)
        {
            m_buttonHoangKim.gameObject.SetActive(false);
        }
        else
        {
            m_buttonHoangKim.gameObject.SetActive(true);
        }
		// The picture path is "Textures/VoCongAvatarTo/" followed by the code name and
		// "_vo_cong_to". If nothing loads, the as-cast yields null and the texture is cleared.
		string avatarCodeName = "Textures/VoCongAvatarTo/" + cfg.CodeName + "_vo_cong_to";
		avatar.mainTexture = Resources.Load(avatarCodeName) as Texture;

        // The rank icon name comes from the config rank, e.g. Hang 3 gives "icon_hang3"; golden
        // skills always get "icon_hang0".
        if (m_capHoangKim == 0)
        {
            string iconName = string.Format("icon_hang{0}", cfg.Hang);
            hangSprite.spriteName = iconName;
        }
        else
        {
            string iconName = string.Format("icon_hang{0}", 0);
            hangSprite.spriteName = iconName;
        }

        // Both stat values come from a VoCong built with the popup's own level and golden tier, so
        // they match what the caller passed.
        VoCong vc = new VoCong(codeName, lvl, m_capHoangKim);
        float chiSoVoCong = vc.ChiSoVoCong();
        float chiSoVoCong2 = vc.ChiSoVoCong2();
		
        // Only the two attack kinds set congIcon here. Other kinds set it in the branches below or
        // keep the prefab sprite, and a support skill clears the kind label.
        switch(cfg.LoaiVoCong)
        {
            case LoaiVoCong.DaThe:
	            congIcon.spriteName = "icon_heso_vocong"; 
	            loaiCongKickLabel.text = "Quần thể công kích";
				break;
            case LoaiVoCong.DonThe:
	            congIcon.spriteName = "icon_heso_vocong";
	            loaiCongKickLabel.text="Đơn thể công kích";
				break;
			case LoaiVoCong.PhuTro:
	            loaiCongKickLabel.text = string.Empty;
				break;
			case LoaiVoCong.BuaChu:
	            loaiCongKickLabel.text = "Suy yếu";
				break;						
			case LoaiVoCong.BiThuat:
				loaiCongKickLabel.text = "Tăng cường";
				break;
			case LoaiVoCong.GocBuaChu:
				loaiCongKickLabel.text = "Suy yếu gốc";
				break;			
			case LoaiVoCong.GocBiThuat:
				loaiCongKickLabel.text = "Tăng cường gốc";
				break;
		}

        if(cfg.LoaiVoCong == LoaiVoCong.PhuTro)
        {    
            // Support skills with two attributes use the two-row group. The first row pairs
            // LoaiPhuTro with ChiSoVoCong, the second LoaiPhuTro2 with ChiSoVoCong2.
            if (vc.IsSongThuocTinh())
            {
                GroupChiSoThuong.SetActive(false);
                GroupChiSoSTT.SetActive(true);


                switch (cfg.LoaiPhuTro)
                {
                    case ChiSoCoBan.Cong:
                        cong1Icon.spriteName = "icon_Cong_plus";
                        cong1Label.text = chiSoVoCong.ToString() + "%";
                        break;
                    case ChiSoCoBan.Thu:
                        cong1Icon.spriteName = "icon_Thu_plus";
                        cong1Label.text = chiSoVoCong.ToString() + "%";
                        break;
                    case ChiSoCoBan.NoiLuc:
                        cong1Icon.spriteName = "icon_NoiLuc_plus";
                        cong1Label.text = chiSoVoCong.ToString() + "%";
                        break;
                    case ChiSoCoBan.Mau:
                        cong1Icon.spriteName = "icon_Mau_plus";
                        cong1Label.text = chiSoVoCong.ToString() + "%";
                        break;
                    case ChiSoCoBan.BaoKich:
                        cong1Icon.spriteName = "icon_BaoKich";
                        cong1Label.text = chiSoVoCong.ToString();
                        break;
                    case ChiSoCoBan.PhongBao:
                        cong1Icon.spriteName = "icon_PhongBao";
                        cong1Label.text = chiSoVoCong.ToString();
                        break;
                    case ChiSoCoBan.PhanKich:
                        cong1Icon.spriteName = "icon_PhanDon";
                        cong1Label.text = chiSoVoCong.ToString();
                        break;
                    case ChiSoCoBan.PhaPhan:
                        cong1Icon.spriteName = "icon_PhaPhan";
                        cong1Label.text = chiSoVoCong.ToString();
                        break;
                    case ChiSoCoBan.TranhNe:
                        cong1Icon.spriteName = "icon_NeTranh";
                        cong1Label.text = chiSoVoCong.ToString();
                        break;
                    case ChiSoCoBan.ChinhXac:
                        cong1Icon.spriteName = "icon_ChinhXac";
                        cong1Label.text = chiSoVoCong.ToString();
                        break;
                }
                // The second row uses the same mapping as the first, e.g. LoaiPhuTro2 Thu with 8
                // gives "icon_Thu_plus" and "8%".
                switch (cfg.LoaiPhuTro2)
                {
                    case ChiSoCoBan.Cong:
                        cong2Icon.spriteName = "icon_Cong_plus";
                        cong2Label.text = chiSoVoCong2.ToString() + "%";
                        break;
                    case ChiSoCoBan.Thu:
                        cong2Icon.spriteName = "icon_Thu_plus";
                        cong2Label.text = chiSoVoCong2.ToString() + "%";
                        break;
                    case ChiSoCoBan.NoiLuc:
                        cong2Icon.spriteName = "icon_NoiLuc_plus";
                        cong2Label.text = chiSoVoCong2.ToString() + "%";
                        break;
                    case ChiSoCoBan.Mau:
                        cong2Icon.spriteName = "icon_Mau_plus";
                        cong2Label.text = chiSoVoCong2.ToString() + "%";
                        break;
                    case ChiSoCoBan.BaoKich:
                        cong2Icon.spriteName = "icon_BaoKich";
                        cong2Label.text = chiSoVoCong2.ToString();
                        break;
                    case ChiSoCoBan.PhongBao:
                        cong2Icon.spriteName = "icon_PhongBao";
                        cong2Label.text = chiSoVoCong2.ToString();
                        break;
                    case ChiSoCoBan.PhanKich:
                        cong2Icon.spriteName = "icon_PhanDon";
                        cong2Label.text = chiSoVoCong2.ToString();
                        break;
                    case ChiSoCoBan.PhaPhan:
                        cong2Icon.spriteName = "icon_PhaPhan";
                        cong2Label.text = chiSoVoCong2.ToString();
                        break;
                    case ChiSoCoBan.TranhNe:
                        cong2Icon.spriteName = "icon_NeTranh";
                        cong2Label.text = chiSoVoCong2.ToString();
                        break;
                    case ChiSoCoBan.ChinhXac:
                        cong2Icon.spriteName = "icon_ChinhXac";
                        cong2Label.text = chiSoVoCong2.ToString();
                        break;
                }
            }
            else
            {
                // Single-attribute support skills use the plain row with the "_plus" icons. For
                // example, Mau with 12.5 gives "12.5%", where the current culture uses a dot for
                // decimals.
                GroupChiSoThuong.SetActive(true);
                GroupChiSoSTT.SetActive(false);

                switch (cfg.LoaiPhuTro)
                {
                    case ChiSoCoBan.Cong:
                        congIcon.spriteName = "icon_Cong_plus";
                        congLabel.text = chiSoVoCong.ToString() + "%";
                        break;
                    case ChiSoCoBan.Thu:
                        congIcon.spriteName = "icon_Thu_plus";
                        congLabel.text = chiSoVoCong.ToString() + "%";
                        break;
                    case ChiSoCoBan.NoiLuc:
                        congIcon.spriteName = "icon_NoiLuc_plus";
                        congLabel.text = chiSoVoCong.ToString() + "%";
                        break;
                    case ChiSoCoBan.Mau:
                        congIcon.spriteName = "icon_Mau_plus";
                        congLabel.text = chiSoVoCong.ToString() + "%";
                        break;
                    case ChiSoCoBan.BaoKich:
                        congIcon.spriteName = "icon_BaoKich";
                        congLabel.text = chiSoVoCong.ToString();
                        break;
                    case ChiSoCoBan.PhongBao:
                        congIcon.spriteName = "icon_PhongBao";
                        congLabel.text = chiSoVoCong.ToString();
                        break;
                    case ChiSoCoBan.PhanKich:
                        congIcon.spriteName = "icon_PhanDon";
                        congLabel.text = chiSoVoCong.ToString();
                        break;
                    case ChiSoCoBan.PhaPhan:
                        congIcon.spriteName = "icon_PhaPhan";
                        congLabel.text = chiSoVoCong.ToString();
                        break;
                    case ChiSoCoBan.TranhNe:
                        congIcon.spriteName = "icon_NeTranh";
                        congLabel.text = chiSoVoCong.ToString();
                        break;
                    case ChiSoCoBan.ChinhXac:
                        congIcon.spriteName = "icon_ChinhXac";
                        congLabel.text = chiSoVoCong.ToString();
                        break;
                }
            }
        }
        else if(cfg.LoaiVoCong == LoaiVoCong.BuaChu || cfg.LoaiVoCong == LoaiVoCong.GocBuaChu)
        {
            // Curse kinds show the plain icons with a leading minus, e.g. Cong with 10 gives
            // "-10%" and BaoKich with 10 gives "-10".
            GroupChiSoThuong.SetActive(true);
            GroupChiSoSTT.SetActive(false);


            switch (cfg.LoaiPhuTro)
            {
                case ChiSoCoBan.Cong:
                    congIcon.spriteName = "icon_Cong";
                    congLabel.text = "-" + chiSoVoCong.ToString() + "%";
                    break;
                case ChiSoCoBan.Thu:
                    congIcon.spriteName = "icon_Thu";
                    congLabel.text = "-" + chiSoVoCong.ToString() + "%";
                    break;
                case ChiSoCoBan.NoiLuc:
                    congIcon.spriteName = "icon_NoiLuc";
                    congLabel.text = "-" + chiSoVoCong.ToString() + "%";
                    break;
                case ChiSoCoBan.Mau:
                    congIcon.spriteName = "icon_Mau";
                    congLabel.text = "-" + chiSoVoCong.ToString() + "%";
                    break;
                case ChiSoCoBan.BaoKich:
                    congIcon.spriteName = "icon_BaoKich";
                    congLabel.text = "-" + chiSoVoCong.ToString();
                    break;
                case ChiSoCoBan.PhongBao:
                    congIcon.spriteName = "icon_PhongBao";
                    congLabel.text = "-" + chiSoVoCong.ToString();
                    break;
                case ChiSoCoBan.PhanKich:
                    congIcon.spriteName = "icon_PhanDon";
                    congLabel.text = "-" + chiSoVoCong.ToString();
                    break;
                case ChiSoCoBan.PhaPhan:
                    congIcon.spriteName = "icon_PhaPhan";
                    congLabel.text = "-" + chiSoVoCong.ToString();
                    break;
                case ChiSoCoBan.TranhNe:
                    congIcon.spriteName = "icon_NeTranh";
                    congLabel.text = "-" + chiSoVoCong.ToString();
                    break;
                case ChiSoCoBan.ChinhXac:
                    congIcon.spriteName = "icon_ChinhXac";
                    congLabel.text = "-" + chiSoVoCong.ToString();
                    break;
            }
        }
        else if (cfg.LoaiVoCong == LoaiVoCong.BiThuat || cfg.LoaiVoCong == LoaiVoCong.GocBiThuat)
        {
            // Boost kinds mirror the curse branch with a leading plus, e.g. NoiLuc with 6 gives
            // "+6%".
            GroupChiSoThuong.SetActive(true);
            GroupChiSoSTT.SetActive(false);

            switch (cfg.LoaiPhuTro)
            {
                case ChiSoCoBan.Cong:
                    congIcon.spriteName = "icon_Cong";
                    congLabel.text = "+" + chiSoVoCong.ToString() + "%";
                    break;
                case ChiSoCoBan.Thu:
                    congIcon.spriteName = "icon_Thu";
                    congLabel.text = "+" + chiSoVoCong.ToString() + "%";
                    break;
                case ChiSoCoBan.NoiLuc:
                    congIcon.spriteName = "icon_NoiLuc";
                    congLabel.text = "+" + chiSoVoCong.ToString() + "%";
                    break;
                case ChiSoCoBan.Mau:
                    congIcon.spriteName = "icon_Mau";
                    congLabel.text = "+" + chiSoVoCong.ToString() + "%";
                    break;
                case ChiSoCoBan.BaoKich:
                    congIcon.spriteName = "icon_BaoKich";
                    congLabel.text = "+" + chiSoVoCong.ToString();
                    break;
                case ChiSoCoBan.PhongBao:
                    congIcon.spriteName = "icon_PhongBao";
                    congLabel.text = "+" + chiSoVoCong.ToString();
                    break;
                case ChiSoCoBan.PhanKich:
                    congIcon.spriteName = "icon_PhanDon";
                    congLabel.text = "+" + chiSoVoCong.ToString();
                    break;
                case ChiSoCoBan.PhaPhan:
                    congIcon.spriteName = "icon_PhaPhan";
                    congLabel.text = "+" + chiSoVoCong.ToString();
                    break;
                case ChiSoCoBan.TranhNe:
                    congIcon.spriteName = "icon_NeTranh";
                    congLabel.text = "+" + chiSoVoCong.ToString();
                    break;
                case ChiSoCoBan.ChinhXac:
                    congIcon.spriteName = "icon_ChinhXac";
                    congLabel.text = "+" + chiSoVoCong.ToString();
                    break;
            }
        }
        else
        {
            // Attack skills show the bare value beside the coefficient icon set by the kind switch
            // above.
            GroupChiSoThuong.SetActive(true);
            GroupChiSoSTT.SetActive(false);
            congLabel.text = chiSoVoCong.ToString();
        }
		// This runs for every kind and resizes whatever sprite congIcon ends up with to its native
		// pixel size.
		congIcon.MakePixelPerfect();
		
		levelLabel.text = lvl.ToString();
		string name = cfg.TenHienThi;
		// Spaces become line breaks, so each word of the skill name sits on its own line.
		name = name.Replace(" ", "\n");
		nameLabel.text = name;
		descLabel.text = cfg.MoTa;
	}
	
	public void OnThayVoCong()
	{
		// Swapping needs a positive owner and a slot index of 0 or more. The equip form receives
		// both before it becomes the active form.
		if (ownerNhanVatID <= 0 || slotVoCongIdx < 0)
		{
			return;
		}
		
		EquipVoCongForm equipVoCongForm = (EquipVoCongForm)GameManager.Instance.FormDictionary[FormName.EquipVoCongForm];
		equipVoCongForm.TargetNhanVatId = ownerNhanVatID;
		equipVoCongForm.SlotVoCong = slotVoCongIdx;
		
		GameManager.Instance.ActiveForm = FormName.EquipVoCongForm;
		
		Release();
	}	

	public void OnThamNgo()
	{
		// Returns only when both the owner and the skill ID are non-positive, so either one alone
		// is enough to open the study form.
		if (ownerNhanVatID <= 0 && voCongID <= 0)
		{
			return;
		}
		
        GameManager.Instance.ActiveForm = FormName.ThamNgoForm;
        ThamNgoForm thamNgoForm = (ThamNgoForm)GameManager.Instance.FormDictionary[FormName.ThamNgoForm];
		// The form is activated first and then given the owner and skill ID; either may still be
		// -1.
		thamNgoForm.Set(ownerNhanVatID, voCongID);
		
		// Any open character popup is closed along with this one.
		if (NhanVatPopup.instance != null)
		{
			NhanVatPopup.Release();
		}	
		
		Release();
	}

    public void OnHoangKimVoCong()
    {
        if (ownerNhanVatID <= 0 && voCongID <= 0)
        {
            return;
        }

		// The record carries the stored code name, level and skill ID; the ID is -1 when the
		// caller gave none.
		HTTPGetUserInfoResponse.vocong vcData = new HTTPGetUserInfoResponse.vocong();
		vcData.Name = m_codeName;
		vcData.Level = m_level;
		vcData.ID = voCongID;

        HoangKimTrangBiForm hkForm = (HoangKimTrangBiForm)GameManager.Instance.FormDictionary[FormName.HoangKimTrangBiForm];
		// Data is handed to the form before the form is made active, the reverse of the order used
		// in OnThamNgo.
		hkForm.SetVoCongData(vcData, ownerNhanVatID);

        GameManager.Instance.ActiveForm = FormName.HoangKimTrangBiForm;

        if (NhanVatPopup.instance != null)
        {
            NhanVatPopup.Release();
        }

        Release();
    }
}
