/*
 * Shows one HTTPGetUserInfoResponse.trangbi record as a selectable row. Set stores the record and
 * its TrangBiCfg, then fills the labels, icons, avatar and the in-use warning, and picks either
 * the normal stat group or the ThoiTrang stat group. SetForTrangBiForm runs Set first, then
 * enables or shows the action buttons from the account's Level and Bac and from the config. The
 * click and selection handlers read the stored record to open forms through
 * GameManager.FormDictionary or to send an HTTP request, so Set must have stored a record before
 * any of them runs.
 */
using UnityEngine;
 
public class SelectTrangBiItem : MonoBehaviour
{
	public UILabel nhanVatName;
	public OtherAvatar avatar;
	public UISprite hangIcon;
	public UISprite chiSoIcon;
	public UILabel chiSoLabel;
	public UILabel giaTriLabel;
	public UILabel warningLabel;

	public UIButton tinhLuyenBtn;
	public UIButton cuongHoaBtn;
	public UIButton dungluyenBtn;
	public UIButton epPhamBtn;

	public UISprite bkg;

	public GameObject m_chiSoThuongGroup;
	public GameObject m_chiSoThoiTrangGroup;
	public DongThoiTrangItem m_dongThoiTrang1Item;
	public DongThoiTrangItem m_dongThoiTrang2Item;

	/// <summary>
	/// Assigned only in Set, after the config check passes. Until then it stays null, and every
	/// handler below dereferences it.
	/// </summary>
	HTTPGetUserInfoResponse.trangbi trangBiData;

	/// <summary>
	/// Config found by the record's Name. SetForTrangBiForm treats null as "hide the button".
	/// </summary>
	private TrangBiCfg m_Cfg;
	
	void Start()
	{
	
	}

	void Update()
	{
	
	}

	void OnCuongHoaClick()
	{
		// Builds the popup from the stored record alone. The fifth argument is fixed at -1.
		TrangBiPopup.CreateByName("Thông tin trang bị", trangBiData.Name, trangBiData.Level, trangBiData.EnhanceLevel, -1, trangBiData.ID, trangBiData.DungLuyen1Level, trangBiData.DungLuyen2Level, trangBiData.CapHoangKim, trangBiData.ChiSoThoiTrang);
	}

	void OnTinhLuyenClick()
	{
		// For "TT_" items a temporary TrangBi is built only to compute the grade. Any grade other
		// than EHSTT_HOANG_KIM shows a message and returns before the form is switched. The cfg
		// lookup is used only for its display name.
		if (trangBiData.Name.StartsWith("TT_"))
		{
			var t = new TrangBi(trangBiData.Name, trangBiData.Level, trangBiData.CapHoangKim);
			t.CapTinhLuyen = trangBiData.EnhanceLevel;
			t.SetChiSoThoiTrang(trangBiData.ChiSoThoiTrang);
			TrangBiCfg cfg = ConfigManager.instance.trangBiCfgs[trangBiData.Name];
			if (t.GetHangThoiTrang() != EHangSongThuocTinh.EHSTT_HOANG_KIM)
			{
				MessagePopup.Create("Chỉ có thể tinh luyện " + cfg.TenHienThi + " hạng Hoàng Kim.");
				return;
			}
		}
		// The form is made active before it is looked up and given the record.
		GameManager.Instance.ActiveForm = FormName.TinhLuyenTrangBiForm;
		TinhLuyenTrangBiForm frm = (TinhLuyenTrangBiForm)GameManager.Instance.FormDictionary[FormName.TinhLuyenTrangBiForm];
		frm.Set(trangBiData);
	}

	void OnDungLuyenClick()
	{
		// Here the target ID is set before the form becomes active, which is the reverse of the
		// TinhLuyen order.
		DungLuyenTrangBiForm frm = (DungLuyenTrangBiForm)GameManager.Instance.FormDictionary[FormName.DungLuyenTrangBiForm];
		frm.TargetTrangBiId = trangBiData.ID;
		GameManager.Instance.ActiveForm = FormName.DungLuyenTrangBiForm;
	}

	void OnEpPhamClick()
	{
		// Plain substring test on the server's lock string. When it contains "TrangBi4;", the
		// click does nothing. Otherwise the reply goes to the WaitForEpPhamInfo callback.
		bool isLock = HTTP.Instance.UserInfo.Data.ServerInfo.LockTinhNang.Contains("TrangBi4;");
		if (isLock)
			return;

		HTTPEpPhamGetInfoRequest data = new HTTPEpPhamGetInfoRequest();
		data.TrangBiID = trangBiData.ID;
		HTTP.Instance.RequestEpPhamInfo(data, HTTP.Instance.WaitForEpPhamInfo);
	}
	
	/// <summary>
	/// Changes bkg only when a child UICheckbox exists. It uses the same sprite pair as the
	/// selection handlers: "select_nhanvat" when selected, "select_nhanvat_2" when not.
	/// </summary>
	public void SetSelected(bool isSelect)
	{
		if (isSelect)
		{
			UICheckbox checkBox = GetComponentInChildren<UICheckbox>();
			if (checkBox != null)
			{
				checkBox.isChecked = true;
				if (bkg)
				{
					bkg.spriteName = "select_nhanvat";
				}
			}
		}
		else
		{
			UICheckbox checkBox = GetComponentInChildren<UICheckbox>();
			if (checkBox != null)
			{
				checkBox.isChecked = false;
				if (bkg)
				{
					bkg.spriteName = "select_nhanvat_2";
				}
			}
		}
	}

	/// <summary>
	/// Selecting stores this row's ID in EquipTrangBiForm.ActiveTrangBiId. Deselecting resets it to
	/// -1 only if it still holds this row's ID, so a deselect from one row cannot wipe another
	/// row's newer selection.
	/// </summary>
	void OnSelectTrangBi(bool isActive)
	{
		if (isActive)
		{
			EquipTrangBiForm frm = (EquipTrangBiForm)GameManager.Instance.FormDictionary[FormName.EquipTrangBiForm];
			frm.ActiveTrangBiId = trangBiData.ID;
			if (bkg)
			{
				bkg.spriteName = "select_nhanvat";
			}

			if (TutorialPopup.instance != null)
				TutorialPopup.instance.ShowNextTutorial();
		}
		else
		{
			if (bkg)
			{
				bkg.spriteName = "select_nhanvat_2";
			}
			EquipTrangBiForm frm = (EquipTrangBiForm)GameManager.Instance.FormDictionary[FormName.EquipTrangBiForm];
			if (frm.ActiveTrangBiId == trangBiData.ID)
			{
				frm.ActiveTrangBiId = -1;
			}
		}
	}

	/// <summary>
	/// Acts only while BanTrangBiForm or PhanRaTrangBiForm is the active form. Under any other form
	/// the call is ignored and bkg is left unchanged.
	/// </summary>
	public void OnSelectBan(bool isActive)
	{
		if (GameManager.Instance.ActiveForm == FormName.BanTrangBiForm)
		{
			if (isActive)
			{
				BanTrangBiForm frm = (BanTrangBiForm)GameManager.Instance.FormDictionary[FormName.BanTrangBiForm];
				 
				// The same GetBacBanTrangBi value is computed on add and on remove, so the form
				// receives matching amounts for one item.
				int bac = ConfigManager.instance.GetBacBanTrangBi(trangBiData.Name, trangBiData.Level);
				frm.AddToList(trangBiData.ID, bac);
				if (bkg)
				{
					bkg.spriteName = "select_nhanvat";
				}
			}
			else
			{
				BanTrangBiForm frm = (BanTrangBiForm)GameManager.Instance.FormDictionary[FormName.BanTrangBiForm];
				 
				int bac = ConfigManager.instance.GetBacBanTrangBi(trangBiData.Name, trangBiData.Level);
				frm.RemoveFromList(trangBiData.ID, bac);
				if (bkg)
				{
					bkg.spriteName = "select_nhanvat_2";
				}
			}
		}
		else if (GameManager.Instance.ActiveForm == FormName.PhanRaTrangBiForm)
		{
			if (isActive)
			{
				PhanRaTrangBiForm frm = (PhanRaTrangBiForm)GameManager.Instance.FormDictionary[FormName.PhanRaTrangBiForm];
				 
			 
				frm.AddToList(trangBiData.ID);
				if (bkg)
				{
					bkg.spriteName = "select_nhanvat";
				}
			}
			else
			{
				PhanRaTrangBiForm frm = (PhanRaTrangBiForm)GameManager.Instance.FormDictionary[FormName.PhanRaTrangBiForm];
				 
			 
				frm.RemoveFromList(trangBiData.ID);
				if (bkg)
				{
					bkg.spriteName = "select_nhanvat_2";
				}
			}
		}
	}

	public void SetForTrangBiForm(HTTPGetUserInfoResponse.trangbi nv)
	{
		Set(nv);
		avatar.Set(nv.Name, false, nv.Level, nv.EnhanceLevel, -1, -1, nv.ID, -1, nv.DungLuyen1Level, nv.DungLuyen2Level, nv.CapHoangKim, nv.ChiSoThoiTrang);

		// The button is disabled when cost is -1, when cost exceeds Bac, or when item Level is at
		// least account Level × 3. For example, at account level 10, items of level 30 or higher
		// are disabled.
		int cost = ConfigManager.instance.otherCfg.GetUpgradeTrangBiCost(nv.Name, nv.Level);

		if (cost == -1 || cost > HTTP.Instance.UserInfo.Data.Account.Bac || nv.Level >= HTTP.Instance.UserInfo.Data.Account.Level * 3)
		{
			// The isEnabled guards recolor the child buttons only when the state actually flips.
			if (cuongHoaBtn.isEnabled)
			{
				cuongHoaBtn.isEnabled = false;
				UIButton[] buttons = cuongHoaBtn.GetComponentsInChildren<UIButton>();
				for (int i = 0; i < buttons.Length; i++)
					buttons[i].UpdateColor(false, true);
			}
		}
		else
		{
			if (!cuongHoaBtn.isEnabled)
			{
				cuongHoaBtn.isEnabled = true;
				UIButton[] buttons = cuongHoaBtn.GetComponentsInChildren<UIButton>();
				for (int i = 0; i < buttons.Length; i++)
					buttons[i].UpdateColor(true, true);
			}
		}

		// Shown only when a config exists, Hang is 2 or less, and the account level is at least
		// 18.
		if (m_Cfg == null || m_Cfg.Hang > 2 || HTTP.Instance.UserInfo.Data.Account.Level < 18)
		{ 
			NGUITools.SetActive(tinhLuyenBtn.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(tinhLuyenBtn.gameObject, true);
		} 

		// For "TT_" items the button stays active but is colored by grade. The real block on
		// non-HOANG_KIM grades is in OnTinhLuyenClick.
		if (nv.Name.StartsWith("TT_"))
		{
			var t = new TrangBi(nv.Name, nv.Level, nv.CapHoangKim);
			t.CapTinhLuyen = nv.EnhanceLevel;
			t.SetChiSoThoiTrang(nv.ChiSoThoiTrang);
			TrangBiCfg cfg = ConfigManager.instance.trangBiCfgs[nv.Name];
			if (t.GetHangThoiTrang() != EHangSongThuocTinh.EHSTT_HOANG_KIM)
			{
				UIButton[] buttons = tinhLuyenBtn.GetComponentsInChildren<UIButton>();
				for (int i = 0; i < buttons.Length; i++)
					buttons[i].UpdateColor(false, true);
			}
			else
			{
				UIButton[] buttons = tinhLuyenBtn.GetComponentsInChildren<UIButton>();
				for (int i = 0; i < buttons.Length; i++)
					buttons[i].UpdateColor(true, true);
			}
		}

		// DungLuyen needs account level 30 and a non-"TT_" CodeName. EpPham, below, needs a "TT_"
		// CodeName. With a config present, at most one of the two is ever shown.
		if (m_Cfg == null || HTTP.Instance.UserInfo.Data.Account.Level < 30 || m_Cfg.CodeName.StartsWith("TT_"))
		{
			NGUITools.SetActive(dungluyenBtn.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(dungluyenBtn.gameObject, true);
		}

		if (m_Cfg == null || m_Cfg.CodeName.StartsWith("TT_") == false)
		{
			NGUITools.SetActive(epPhamBtn.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(epPhamBtn.gameObject, true);	
		}

		if (giaTriLabel != null)
		giaTriLabel.text = ConfigManager.instance.GetDiemChienLucTrangBi(nv.Name, nv.Level, nv.EnhanceLevel, 0, nv.ChiSoThoiTrang).ToString();
	}

	/// <summary>
	/// Returns early, changing nothing, when Name is missing from trangBiCfgs. The previous record
	/// and config (or null) are then kept.
	/// </summary>
	public void Set(HTTPGetUserInfoResponse.trangbi nv, bool isRatioButton = true)
	{
		if (ConfigManager.instance.trangBiCfgs.ContainsKey(nv.Name) == false)
		{
			return;
		}
		trangBiData = nv;
		TrangBiCfg cfg = ConfigManager.instance.trangBiCfgs[nv.Name];
		m_Cfg = cfg;
		nhanVatName.text = cfg.TenHienThi;
		
		// The avatar gets -1 in place of the ID here. SetForTrangBiForm repeats this call with
		// nv.ID.
		avatar.Set(nv.Name, false, nv.Level, nv.EnhanceLevel, -1, -1, -1, -1, nv.DungLuyen1Level, nv.DungLuyen2Level, nv.CapHoangKim, nv.ChiSoThoiTrang);

		// A nonzero CapHoangKim forces "icon_hang0". Otherwise the sprite follows Hang, e.g. Hang
		// 3 gives "icon_hang3".
		if (nv.CapHoangKim == 0)
		{
				string spriteName = string.Format("icon_hang{0}", cfg.Hang);
				hangIcon.spriteName = spriteName;
		}
		else
		{
			string spriteName = string.Format("icon_hang{0}", 0);
			hangIcon.spriteName = spriteName;
		}

		// The stat value includes CapTinhLuyen and is truncated to int. A Loai outside the three
		// cases leaves chiSoIcon's previous sprite.
		TrangBi tb = new TrangBi(nv.Name, nv.Level, nv.CapHoangKim);
		tb.CapTinhLuyen = nv.EnhanceLevel;
		int value = (int)tb.ChiSoTrangBi();
		switch (cfg.Loai)
		{
			case LoaiTrangBi.VuKhi:
				chiSoIcon.spriteName = "icon_Cong_plus";
				break;
			case LoaiTrangBi.AoGiap:
				chiSoIcon.spriteName = "icon_Thu_plus";
				break;
			case LoaiTrangBi.TrangSuc:
				chiSoIcon.spriteName = "icon_Mau_plus";
				break;
		}
		chiSoLabel.text = value.ToString();
		if (isRatioButton)
		{
			UICheckbox checkBox = GetComponentInChildren<UICheckbox>();
			if (checkBox != null)
			{
				// Parenting the checkbox's radio root to the row's parent makes sibling rows one
				// exclusive group.
				checkBox.radioButtonRoot = transform.parent;
			}
		}
		// EquipNhanVatID > 0 marks the item as in use. The holder's display name is prefixed when
		// it is found, else only the suffix is shown.
		if (nv.EquipNhanVatID > 0)
		{
			string warning = " đang sử dụng";
			HTTPGetUserInfoResponse.nhanvat info = HTTP.Instance.UserInfo.GetNhanVatByID(nv.EquipNhanVatID);
			if (info != null && ConfigManager.instance.nhanVatCfgs.ContainsKey(info.Name))
			{
				warning = ConfigManager.instance.nhanVatCfgs[info.Name].TenHienThi + warning;
			}
			if (warningLabel != null)
				warningLabel.text = warning;
		}
		else
		{
			if (warningLabel != null)
				warningLabel.text = string.Empty;
		}

		if (giaTriLabel != null)
		giaTriLabel.text = ConfigManager.instance.GetDiemChienLucTrangBi(nv.Name, nv.Level, nv.EnhanceLevel, 0, nv.ChiSoThoiTrang).ToString();

		// chi so thoi trang
		if (m_Cfg.Loai == LoaiTrangBi.ThoiTrang)
		{
			m_chiSoThoiTrangGroup.SetActive(true);
			m_chiSoThuongGroup.SetActive(false);
			// The ChiSoThoiTrang data is applied to tb only in this branch, before both stat lines
			// are read from it.
			tb.SetChiSoThoiTrang(nv.ChiSoThoiTrang);
			m_dongThoiTrang1Item.Set(tb.ChiSoThoiTrang1, (int)tb.GetChiSoThoiTrangDong1());
			m_dongThoiTrang2Item.Set(tb.ChiSoThoiTrang2, (int)tb.GetChiSoThoiTrangDong2());
		}
		else
		{
			m_chiSoThoiTrangGroup.SetActive(false);
			m_chiSoThuongGroup.SetActive(true);
		}
	}

	/// <summary>
	/// Returns null if Set never stored a record.
	/// </summary>
	public HTTPGetUserInfoResponse.trangbi GetTrangBiData()
	{
		return trangBiData;
	}
}
