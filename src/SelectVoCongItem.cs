/*
 * Displays one owned skill record as a selectable list row. Set looks up the record's config by
 * name, builds a VoCong to compute its one or two stat values, and picks icons, labels and text
 * formats from the config's category and stat kind. Set also keeps the record in trangBiData. The
 * selection handlers and OnThamNgoClick read trangBiData.ID and write it into forms fetched from
 * GameManager.Instance.FormDictionary, so Set must run first. The background sprite switches
 * between "select_nhanvat" when selected and "select_nhanvat_2" when not.
 */
using UnityEngine;

public class SelectVoCongItem : MonoBehaviour {
	
	public UILabel 				nhanVatName;
	public OtherAvatar			avatar;
	public UISprite				hangIcon;
	public UISprite 			congIcon;
	public UILabel				congLabel;
	public UISprite 			cong2Icon;
	public UILabel				cong2Label;
	public GameObject			GroupChiSoSTT;
	public UILabel				loaiCongKickLabel;
	public UILabel				giaTriLabel;
	public UILabel				warningLabel;
	public UISprite				bkg;
	
	/// <summary>
	/// Record last passed to Set; its ID is what the selection handlers and OnThamNgoClick hand to
	/// other forms.
	/// </summary>
	HTTPGetUserInfoResponse.vocong trangBiData;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	/// <summary>
	/// Checks or unchecks the first UICheckbox under this object. Only selecting also calls
	/// OnSelectTrangBi directly, which makes this row's ID the equip form's active ID; unselecting
	/// only changes the checkbox.
	/// </summary>
	public void SetSelected(bool isSelect)
	{
		if (isSelect)
		{
			UICheckbox chk = GetComponentInChildren<UICheckbox>();
			chk.isChecked = true;
			OnSelectTrangBi(true);
		}
		else
		{
			UICheckbox chk = GetComponentInChildren<UICheckbox>();
			chk.isChecked = false;
		}
	}
	
	/// <summary>
	/// On activation, records this row's ID as the equip form's ActiveTrangBiId. On deactivation,
	/// it resets ActiveTrangBiId to -1 only when the form still points at this row, so another
	/// row's newer selection is left in place.
	/// </summary>
	void OnSelectTrangBi(bool isActive)
	{
		if (isActive)
		{
			EquipVoCongForm trangBiForm = (EquipVoCongForm)GameManager.Instance.FormDictionary[FormName.EquipVoCongForm];
			trangBiForm.ActiveTrangBiId = trangBiData.ID;
			if (bkg) bkg.spriteName = "select_nhanvat";
		}
		else
		{
			if (bkg) bkg.spriteName = "select_nhanvat_2";
			
			EquipVoCongForm trangBiForm = (EquipVoCongForm)GameManager.Instance.FormDictionary[FormName.EquipVoCongForm];
			if (trangBiForm.ActiveTrangBiId == trangBiData.ID)
				trangBiForm.ActiveTrangBiId = -1;
		}
	}

	/// <summary>
	/// Does nothing when no SelectThamNgoVoCongForm is registered, so this row can be used on
	/// screens without that form.
	/// </summary>
	void OnSelectThamNgo(bool isActive)
	{
		if (!GameManager.Instance.FormDictionary.ContainsKey(FormName.SelectThamNgoVoCongForm))
			return;
		
		SelectThamNgoVoCongForm thamNgoForm = (SelectThamNgoVoCongForm)GameManager.Instance.FormDictionary[FormName.SelectThamNgoVoCongForm];
		
		if (isActive)
		{						
			// Caps the shared selection at 5 IDs: a sixth check is undone at once and the list is
			// left unchanged.
			if (thamNgoForm.listSelected.Count >= 5)
			{
				UICheckbox chk = GetComponentInChildren<UICheckbox>();
				chk.isChecked = false;
				return;
			}
			
			thamNgoForm.AddToSelectList(trangBiData.ID);
			if (bkg) bkg.spriteName = "select_nhanvat";
		}
		else
		{
			thamNgoForm.RemoveFromSelectList(trangBiData.ID);			
			if (bkg) bkg.spriteName = "select_nhanvat_2";
		}
	}

	/// <summary>
	/// Returns without changing any field or label when the skill name has no config entry, so the
	/// row keeps whatever it showed before.
	/// </summary>
	public void Set(HTTPGetUserInfoResponse.vocong nv, bool isRatioBut)
	{
		if (!ConfigManager.instance.voCongCfgs.ContainsKey (nv.Name))
			return;
		trangBiData = nv;
		VoCongCfg cfg = ConfigManager.instance.voCongCfgs [nv.Name];
		nhanVatName.text = cfg.TenHienThi;
	 	avatar.Set(nv.Name, false,nv.Level, 0, -1,-1,-1,-1,0,0,nv.CapHoangKim,0);
		
		// A record with CapHoangKim above 0 always gets "icon_hang0" whatever the config rank;
		// otherwise the rank is used, e.g. Hang 3 gives "icon_hang3".
		if (nv.CapHoangKim > 0) {
			string hangName = string.Format ("icon_hang{0}", 0);
			hangIcon.spriteName = hangName;
		} else {
		    string hangName = string.Format ("icon_hang{0}", cfg.Hang);
		    hangIcon.spriteName = hangName;
		}
		
		VoCong trangBi = new VoCong(nv.Name, nv.Level, nv.CapHoangKim);
		float congValue = trangBi.ChiSoVoCong ();
		float cong2Value = trangBi.ChiSoVoCong2 ();
 
		// Sets the attack-type caption. Only DaThe and DonThe set congIcon here; the other
		// categories get their icon from the blocks below or keep the prefab's sprite.
		switch(cfg.LoaiVoCong)
		{
		case LoaiVoCong.DaThe:
			congIcon.spriteName = "icon_heso_vocong";
			loaiCongKickLabel.text = "Quần thể công kích";
			break;
		case LoaiVoCong.DonThe:
			congIcon.spriteName = "icon_heso_vocong";
			loaiCongKickLabel.text = "Đơn thể công kích";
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
		
		// The support branch shows positive stats. Cong, Thu, NoiLuc and Mau get a "%" suffix,
		// e.g. 12.5 shows as "12.5%", while the rating stats show the bare number.
		if (cfg.LoaiVoCong == LoaiVoCong.PhuTro)
		{
			// The second stat group is shown only for dual-attribute skills, and it uses
			// LoaiPhuTro2 with cong2Value.
			if (trangBi.IsSongThuocTinh())
			{
				GroupChiSoSTT.SetActive(true);
				switch (cfg.LoaiPhuTro2)
				{
				case ChiSoCoBan.Cong:
					cong2Icon.spriteName = "icon_Cong_plus";
					cong2Label.text = cong2Value.ToString() + "%";
				break;
				case ChiSoCoBan.Thu:
					cong2Icon.spriteName = "icon_Thu_plus";
					cong2Label.text = cong2Value.ToString() + "%";
				break;
				case ChiSoCoBan.NoiLuc:
					cong2Icon.spriteName = "icon_NoiLuc_plus";
					cong2Label.text = cong2Value.ToString() + "%";
				break;
				case ChiSoCoBan.Mau:
					cong2Icon.spriteName = "icon_Mau_plus";
					cong2Label.text = cong2Value.ToString() + "%";
				break;
				case ChiSoCoBan.BaoKich:
					cong2Icon.spriteName = "icon_BaoKich";
					cong2Label.text = cong2Value.ToString();
				break;
				case ChiSoCoBan.PhongBao:
					cong2Icon.spriteName = "icon_PhongBao";
					cong2Label.text = cong2Value.ToString();
				break;
				case ChiSoCoBan.PhanKich:
					cong2Icon.spriteName = "icon_PhanDon";
					cong2Label.text = cong2Value.ToString();
				break;
				case ChiSoCoBan.PhaPhan:
					cong2Icon.spriteName ="icon_PhaPhan";
					cong2Label.text = cong2Value.ToString();
				break;
				case ChiSoCoBan.TranhNe:
					cong2Icon.spriteName = "icon_NeTranh";
					cong2Label.text = cong2Value.ToString();
				break;
				case ChiSoCoBan.ChinhXac:
					cong2Icon.spriteName = "icon_ChinhXac";
					cong2Label.text = cong2Value.ToString();
				break;
				}
				cong2Icon.MakePixelPerfect();
			}
			else
			{
				GroupChiSoSTT.SetActive(false);
			}
			switch (cfg.LoaiPhuTro)
			{
			case ChiSoCoBan.Cong:
				congIcon.spriteName = "icon_Cong_plus";
				congLabel.text = congValue.ToString() + "%";
			break;
			case ChiSoCoBan.Thu:
				congIcon.spriteName = "icon_Thu_plus";
				congLabel.text = congValue.ToString() + "%";
			break;
			case ChiSoCoBan.NoiLuc:
				congIcon.spriteName = "icon_NoiLuc_plus";
				congLabel.text = congValue.ToString() + "%";
			break;
			case ChiSoCoBan.Mau:
				congIcon.spriteName = "icon_Mau_plus";
				congLabel.text = congValue.ToString() + "%";
			break;
			case ChiSoCoBan.BaoKich:
				congIcon.spriteName = "icon_BaoKich";
				congLabel.text = congValue.ToString();
			break;
			case ChiSoCoBan.PhongBao:
				congIcon.spriteName = "icon_PhongBao";
				congLabel.text = congValue.ToString();
			break;
			case ChiSoCoBan.PhanKich:
				congIcon.spriteName = "icon_PhanDon";
				congLabel.text = congValue.ToString();
			break;
			case ChiSoCoBan.PhaPhan:
				congIcon.spriteName = "icon_PhaPhan";
				congLabel.text = congValue.ToString();
			break;
			case ChiSoCoBan.TranhNe:
				congIcon.spriteName = "icon_NeTranh";
				congLabel.text = congValue.ToString();
			break;
			case ChiSoCoBan.ChinhXac:
				congIcon.spriteName = "icon_ChinhXac";
				congLabel.text = congValue.ToString();
			break;
			}
		}
		else if (cfg.LoaiVoCong == LoaiVoCong.BuaChu)
		{
			GroupChiSoSTT.SetActive(false);
			switch (cfg.LoaiPhuTro)
			{
			case ChiSoCoBan.Cong:
				congIcon.spriteName = "icon_Cong";
				congLabel.text = "-" + congValue.ToString() + "%";
			break;
			case ChiSoCoBan.Thu:
				congIcon.spriteName = "icon_Thu";
				congLabel.text = "-" + congValue.ToString() + "%";
			break;
			case ChiSoCoBan.NoiLuc:
				congIcon.spriteName = "icon_NoiLuc";
				congLabel.text = "-" + congValue.ToString() + "%";
			break;
			case ChiSoCoBan.Mau:
				congIcon.spriteName = "icon_Mau";
				congLabel.text = "-" + congValue.ToString() + "%";
			break;
			case ChiSoCoBan.BaoKich:
				congIcon.spriteName = "icon_BaoKich";
				congLabel.text = "-" + congValue.ToString();
			break;
			case ChiSoCoBan.PhongBao:
				congIcon.spriteName = "icon_PhongBao";
				congLabel.text = "-" + congValue.ToString();
			break;
			case ChiSoCoBan.PhanKich:
				congIcon.spriteName = "icon_PhanDon";
				congLabel.text = "-" + congValue.ToString();
			break;
			case ChiSoCoBan.PhaPhan:
				congIcon.spriteName = "icon_PhaPhan";
				congLabel.text = "-" + congValue.ToString();
			break;
			case ChiSoCoBan.TranhNe:
				congIcon.spriteName = "icon_NeTranh";
				congLabel.text = "-" + congValue.ToString();
			break;
			case ChiSoCoBan.ChinhXac:
				congIcon.spriteName = "icon_ChinhXac";
				congLabel.text = "-" + congValue.ToString();
			break;
			}
		}
		else
		{
			// Attack and other categories show only the raw first value, with no sign or suffix.
			GroupChiSoSTT.SetActive(false);
			congLabel.text = congValue.ToString();
		}
		congIcon.MakePixelPerfect();
		
		// Giving every row's checkbox the same parent as radioButtonRoot makes NGUI treat sibling
		// rows as one radio group, so only one can stay checked.
		if (isRatioBut)
		{
			UICheckbox chk = GetComponentInChildren<UICheckbox>();
			if (chk != null)
			{
				chk.radioButtonRoot = transform.parent;
			}
		}
		// When a character equips the skill, the warning shows that character's display name
		// before the fixed suffix. If the character or its config cannot be found, only the suffix
		// is shown.
		if (nv.EquipNhanVatID > 0)
		{
			string nvName = " đang sử dụng";
			HTTPGetUserInfoResponse.nhanvat nhanvat = HTTP.Instance.UserInfo.GetNhanVatByID(nv.EquipNhanVatID);
			if (nhanvat != null && ConfigManager.instance.nhanVatCfgs.ContainsKey(nhanvat.Name))
			{
				nvName  = ConfigManager.instance.nhanVatCfgs[nhanvat.Name].TenHienThi + nvName;
			}
			warningLabel.text = nvName;
		}
		else
		{
			warningLabel.text = string.Empty;
		}
		// The score label is optional; rows without it skip the config lookup.
		if (giaTriLabel != null)
		{
			giaTriLabel.text = ConfigManager.instance.GetDiemChienLucVoCong(nv.Name,nv.Level).ToString();
		}
	}
	
	/// <summary>
	/// Switches the active form before filling it, then calls Set with 0 and this row's ID.
	/// </summary>
	public void OnThamNgoClick()
	{
		GameManager.Instance.ActiveForm = FormName.ThamNgoForm;
		ThamNgoForm form = (ThamNgoForm)GameManager.Instance.FormDictionary[FormName.ThamNgoForm];
		form.Set(0,trangBiData.ID);
	}
}
