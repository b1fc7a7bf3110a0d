/*
 * Drives one formation-slot panel built around a BigNhanVatAvatar. Set fills the avatar and power
 * label for a formation index and remembers that index; the click handlers then read the avatar's
 * slots. Each handler branches on readonlyMode: in read-only mode it only opens info popups, and
 * otherwise it opens an equip form or passes the click to the slot. ChangeEquipMode switches
 * between three groups and writes equipModeSprite.spriteName, which OnShowNhanVatPopup later reads
 * back to tell which mode is shown.
 */
using UnityEngine;

public class DanTranItem : MonoBehaviour {

	public BigNhanVatAvatar bigAvatar;
	public GameObject trangbiGroup;
	public GameObject chanKhiGroup;
	public GameObject kinhMachGroup;
	public GameObject NhanVatExpPanel;
	public UISprite equipModeSprite;	
	public UILabel ChienLucLabel;
	/// <summary>
	/// Formation index saved by Set. Every equip and popup path looks the character up by this
	/// value, so it stays 0 until Set runs.
	/// </summary>
	int m_DoiHinhIdx = 0;
	
	/// <summary>
	/// When true, empty slots ignore clicks and filled slots only show info popups, so equipment
	/// cannot change.
	/// </summary>
	public bool readonlyMode;
	HTTPGetUserInfoResponse _userInfo;
	HTTPLienMinh _lienMinhInfo;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	/// <summary>
	/// Chooses where OnChangeEquipMode sends the toggle: to the DoiHinhMonPhaiPopup instance when
	/// true, to DanTranForm when false.
	/// </summary>
	public bool IsDoiHinhPopup = false;
	
	/// <summary>
	/// Both branches store the index and compute the power label the same way; only the avatar fill
	/// method differs by mode. The two info objects are cached so that OnShowNhanVatPopup can reuse
	/// them.
	/// </summary>
	public void Set(HTTPGetUserInfoResponse userInfo, int doiHinhIdx, HTTPLienMinh lienMinhInfo)
	{
		_userInfo = userInfo;
		_lienMinhInfo = lienMinhInfo;
		if(readonlyMode==true)
		{	
			bigAvatar.SetByDoiHinhReadOnlyMode(userInfo, doiHinhIdx, lienMinhInfo);	
			m_DoiHinhIdx = doiHinhIdx;
			ChienLucLabel.text = HTTP.HTTPUserInfo.GetChienLucForDoiHinh(userInfo, doiHinhIdx).ToString();
		}
		else
		{
			bigAvatar.SetByDoiHinh(userInfo, doiHinhIdx, lienMinhInfo);	
			m_DoiHinhIdx = doiHinhIdx;
			ChienLucLabel.text = HTTP.HTTPUserInfo.GetChienLucForDoiHinh(userInfo, doiHinhIdx).ToString();
		}
	}
	/// <summary>
	/// The form's selection fields are set before the null check, and the form becomes active only
	/// after a character is found. The lookup goes through HTTP.Instance.UserInfo, not the userInfo
	/// passed to Set.
	/// </summary>
	void GoToEquipAmKhi()
	{
		AmKhiForm form = (AmKhiForm)GameManager.Instance.FormDictionary[FormName.AmKhiForm];
		form.SelectStyle = AmKhiForm.ESelectStyle.ES_DOI_AM_KHI;
		form.IsSelect = true;
		
		HTTPGetUserInfoResponse.nhanvat nhanvat = HTTP.Instance.UserInfo.GetNhanVatByDoiHinhIdx(m_DoiHinhIdx);
		if(nhanvat==null)
		{
			return;
		}
		form.TargetNhanVatId = nhanvat.Id;
		GameManager.Instance.ActiveForm = FormName.AmKhiForm;
	}
	
	void GoToEquipLongChau()
	{
		LongChauForm form = (LongChauForm)GameManager.Instance.FormDictionary[FormName.LongChauForm];
		form.SelectStyle = LongChauForm.ESelectStyle.ES_DOI_LONG_CHAU;
		form.IsSelect = true;
		
		HTTPGetUserInfoResponse.nhanvat nhanvat = HTTP.Instance.UserInfo.GetNhanVatByDoiHinhIdx(m_DoiHinhIdx);
		if(nhanvat==null)
		{
			return;
		}
		form.TargetNhanVatId = nhanvat.Id;
		GameManager.Instance.ActiveForm = FormName.LongChauForm;
	}
	
	/// <summary>
	/// LoaiSlot tells the equip form which equipment slot to fill for the character at
	/// m_DoiHinhIdx.
	/// </summary>
	void GoToEquipTrangBi(LoaiTrangBi loai)
	{
		EquipTrangBiForm form = (EquipTrangBiForm)GameManager.Instance.FormDictionary[FormName.EquipTrangBiForm];
		form.LoaiSlot = loai;
		
		HTTPGetUserInfoResponse.nhanvat nhanvat = HTTP.Instance.UserInfo.GetNhanVatByDoiHinhIdx(m_DoiHinhIdx);
		if(nhanvat==null)
		{
			return;
		}
		form.TargetNhanVatId = nhanvat.Id;
		GameManager.Instance.ActiveForm = FormName.EquipTrangBiForm;
	}
	
	/// <summary>
	/// The four equipment handlers share one pattern. Item code "empty" opens the equip form, or
	/// does nothing in read-only mode. A filled slot shows a TrangBiPopup in read-only mode and
	/// otherwise passes the click to the slot's own OnBtnClick.
	/// </summary>
	public void OnVuKhiAvatarClick()
	{
		if(bigAvatar.vuKhi.ItemCode=="empty")
		{
			if(readonlyMode==true)
				return;
			
			GoToEquipTrangBi(LoaiTrangBi.VuKhi);
		}
		else
		{
			if(readonlyMode==true)
			{
				TrangBiPopup.CreateByName("Thông tin trang bị", bigAvatar.vuKhi.ItemCode, bigAvatar.vuKhi.ItemLevel, bigAvatar.vuKhi.ItemEnhanceLevel, -1, -1
					, bigAvatar.vuKhi.DungLuyen1Level, bigAvatar.vuKhi.DungLuyen2Level, bigAvatar.vuKhi.HoangKim, 0);
				return;
			}
			bigAvatar.vuKhi.OnBtnClick();
		}
	}
	
	public void OnAoGiapAvatarClick()
	{
		if(bigAvatar.aoGiap.ItemCode=="empty")
		{
			if(readonlyMode==true)
				return;
			GoToEquipTrangBi(LoaiTrangBi.AoGiap);
		}
		else
		{
			if(readonlyMode==true)
			{
				TrangBiPopup.CreateByName("Thông tin trang bị", bigAvatar.aoGiap.ItemCode, bigAvatar.aoGiap.ItemLevel, bigAvatar.aoGiap.ItemEnhanceLevel, -1, -1
					, bigAvatar.aoGiap.DungLuyen1Level, bigAvatar.aoGiap.DungLuyen2Level, bigAvatar.aoGiap.HoangKim, 0);
				return;
			}
			
			bigAvatar.aoGiap.OnBtnClick();
		}
	}
	
	public void OnTrangSucAvatarClick()
	{
		if(bigAvatar.trangSuc.ItemCode=="empty")
		{
			if(readonlyMode==true)
				return;
			GoToEquipTrangBi(LoaiTrangBi.TrangSuc);
		}
		else
		{
			if(readonlyMode==true)
			{
				TrangBiPopup.CreateByName("Thông tin trang bị", bigAvatar.trangSuc.ItemCode, bigAvatar.trangSuc.ItemLevel, bigAvatar.trangSuc.ItemEnhanceLevel, -1, -1
					, bigAvatar.trangSuc.DungLuyen1Level, bigAvatar.trangSuc.DungLuyen2Level, bigAvatar.trangSuc.HoangKim, 0);
				return;
			}
			bigAvatar.trangSuc.OnBtnClick();
		}
	}
	
	public void OnThoiTrangAvatarClick()
	{
		if(bigAvatar.thoiTrang.ItemCode=="empty")
		{
			if(readonlyMode==true)
				return;
			GoToEquipTrangBi(LoaiTrangBi.ThoiTrang);
		}
		else
		{
			if(readonlyMode==true)
			{
				// The fashion slot passes zeros for the three values the other slots take from the
				// avatar, and passes its ChiSoThoiTrangData as the last argument instead of 0.
				TrangBiPopup.CreateByName("Thông tin trang bị", bigAvatar.thoiTrang.ItemCode, bigAvatar.thoiTrang.ItemLevel, bigAvatar.thoiTrang.ItemEnhanceLevel, -1, -1
					, 0, 0, 0, bigAvatar.thoiTrang.ChiSoThoiTrangData);
				return;
			}
			bigAvatar.thoiTrang.OnBtnClick();
		}
	}
	
	/// <summary>
	/// Hidden-weapon and pearl slots count as empty when their data ID is 0 or less, instead of
	/// using the "empty" item-code test.
	/// </summary>
	public void AmKhiItemClick()
	{		
		if(bigAvatar.mAmKhiItem.AmKhiData.ID <= 0)
		{
			if(readonlyMode==true)
				return;
			GoToEquipAmKhi();
		}else
		{
			if(readonlyMode==true)
			{
				AmKhiPopup.Create(bigAvatar.mAmKhiItem.AmKhiData, true);
				return;
			}
			
			this.bigAvatar.mAmKhiItem.ItemClick();
		}
		
	}
	
	public void LongChauItemClick()
	{
		if(bigAvatar.m_longChauItem.LongChauData.ID<=0)
		{
			if(readonlyMode==true)
				return;
			
			GoToEquipLongChau();
		}else
		{
			if(readonlyMode==true)
			{
				LongChauPopup.Create(bigAvatar.m_longChauItem.LongChauData, true);
				return;
			}
			
			this.bigAvatar.m_longChauItem.LongChauItemClick();
		}
	}
	
	/// <summary>
	/// Skill slot 1 has no empty branch. In read-only mode it always opens the skill popup, and
	/// otherwise it always passes the click to skill1.
	/// </summary>
	public void OnVoCong1Click()
	{
		if(readonlyMode==true)
		{
			VoCongPopup.CreateByName("Thông tin võ công", bigAvatar.skill1.ItemCode, bigAvatar.skill1.ItemLevel, -1,-1,-1, bigAvatar.skill1.HoangKim);
		}
		else
		{
			bigAvatar.skill1.OnBtnClick();
		}
	}
	public void OnVoCong2Click()
	{
		if(bigAvatar.skill2.ItemCode=="empty")
		{
			if(readonlyMode==true)
				return;
			
			// GoToEquipVoCong takes a zero-based slot, so the second skill button passes 1, the
			// third 2, and the fourth 3.
			GoToEquipVoCong(1);
		}
		else
		{
			if(readonlyMode==true)
			{
				VoCongPopup.CreateByName("Thông tin võ công", bigAvatar.skill2.ItemCode, bigAvatar.skill2.ItemLevel, -1,-1,-1, bigAvatar.skill2.HoangKim);
				return;
			}
			
			bigAvatar.skill2.OnBtnClick();
		}
	}
	public void OnVoCong3Click()
	{
		if(bigAvatar.skill3.ItemCode=="empty")
		{
			if(readonlyMode==true)
				return;
			GoToEquipVoCong(2);
		}
		else
		{
			if(readonlyMode==true)
			{
				VoCongPopup.CreateByName("Thông tin võ công", bigAvatar.skill3.ItemCode, bigAvatar.skill3.ItemLevel, -1,-1,-1, bigAvatar.skill3.HoangKim);
			return;
			}
			bigAvatar.skill3.OnBtnClick();
		}
	}
	public void OnVoCong4Click() 
	{
		// This level check runs before the read-only check, so the message appears in read-only
		// mode as well whenever KyNgoCocLevel is below 4.
		if (bigAvatar.NhanVatData.KyNgoCocLevel < 4)
		{
				MessagePopup.Create("Cần đệ tử bế quan 4 lần trở lên mới có thể trang bị");
				return;
		}
		
		if(bigAvatar.skill4.ItemCode=="empty")
		{
			if(readonlyMode==true)
				return;
			GoToEquipVoCong(3);
		}
		else
		{
			if(readonlyMode==true)
			{
				VoCongPopup.CreateByName("Thông tin võ công", bigAvatar.skill4.ItemCode, bigAvatar.skill4.ItemLevel, -1,-1,-1, bigAvatar.skill4.HoangKim);
			return;
			}
			bigAvatar.skill4.OnBtnClick();
		}
	}
	
	/// <summary>
	/// Chan khi buttons 1 to 8 map to zero-based slots 0 to 7 and split on readonlyMode.
	/// </summary>
	public void OnChanKhi1Click()
	{
		if(readonlyMode==true)
		{
			OnChanKhiReadOnlyClick(0);
			return;
		}
		
		this.OnChanKhiClick(0);
	}
	
	public void OnChanKhi2Click()
	{
		if(readonlyMode==true)
		{
			OnChanKhiReadOnlyClick(1);
			return;
		}
		this.OnChanKhiClick(1);
	}
	
	public void OnChanKhi3Click()
	{
		if(readonlyMode==true)
		{
			OnChanKhiReadOnlyClick(2);
			return;
		}
		
		this.OnChanKhiClick(2);
	}
	
	public void OnChanKhi4Click()
	{
		if(readonlyMode==true)
		{
			OnChanKhiReadOnlyClick(3);
			return;
		}
		
		this.OnChanKhiClick(3);
	}
	
	public void OnChanKhi5Click()
	{
		if(readonlyMode==true)
		{
			OnChanKhiReadOnlyClick(4);
			return;
		}
		
		this.OnChanKhiClick(4);
	}
	
	public void OnChanKhi6Click()
	{
		if(readonlyMode==true)
		{
			OnChanKhiReadOnlyClick(5);
			return;
		}
		
		this.OnChanKhiClick(5);
	}
	
	public void OnChanKhi7Click()
	{
		if(readonlyMode==true)
		{
			OnChanKhiReadOnlyClick(6);
			return;
		}
		
		this.OnChanKhiClick(6);
	}
	
	public void OnChanKhi8Click()
	{
		if(readonlyMode==true)
		{
			OnChanKhiReadOnlyClick(7);
			return;
		}
		
		this.OnChanKhiClick(7);
	}
	
	public void OnChanKhiClick(int slot)
	{
		// Editable chan khi click. It first gates on the character's level, then shows the
		// equipped item or opens EquipChanKhiForm for the empty slot.
		HTTPGetUserInfoResponse.nhanvat nhanvat = HTTP.Instance.UserInfo.GetNhanVatByDoiHinhIdx(m_DoiHinhIdx);
		if(nhanvat==null)
		{
			return;
		}
		int reqLevel = ConfigManager.instance.GetNhanVatLevelUnlockChanKhiSlot(slot);
		if(nhanvat.Level < reqLevel)
		{
			// The level shown can be lower than the config requirement: above 50, it drops in
			// steps of 15 until one more step would reach the character's level. Example: required
			// 95, character level 60 gives 95, 80, 65; 65-15=50 ≤ 60, so it shows 65. A level-30
			// character reaches 50, where the loop stops.
			int realLevel = reqLevel;
			while(realLevel > 50)
			{
				if(realLevel - 15 <= nhanvat.Level)
				{
					break;
				}
				else
				{
					realLevel -= 15;
				}
			}
			MessagePopup.Create(string.Format("Đệ tử cần đạt cấp độ {0}", realLevel));
		}
		else
		{
			// Arrays with fewer than 6 entries make the click do nothing at all.
			if(bigAvatar.chanKhiObj.Length >=6)
			{
				if(bigAvatar.chanKhiObj[slot].ChanKhiData!=null)
				{
					// Editable popup gets the real slot index and false; the read-only variant
					// below passes -1 and true.
					ChanKhiPopup.Create("Thông tin Chân khí", bigAvatar.chanKhiObj[slot].ChanKhiData, slot, false);
				}
				else
				{
					EquipChanKhiForm form = (EquipChanKhiForm)GameManager.Instance.FormDictionary[FormName.EquipChanKhiForm];
					form.TargetNhanVatId = nhanvat.Id;
					form.ChanKhiSlot = slot;
					
					GameManager.Instance.ActiveForm = FormName.EquipChanKhiForm;
				}
			}
		}
	}
	
	
	public void OnChanKhiReadOnlyClick(int slot)
	{
		// Indexes chanKhiObj without the length guard used in OnChanKhiClick, and does nothing
		// when the slot holds no data.
		if(bigAvatar.chanKhiObj[slot].ChanKhiData!=null)
		{
			ChanKhiPopup.Create("Thông tin Chân khí", bigAvatar.chanKhiObj[slot].ChanKhiData, -1, true);
		}
	}
	
	void GoToEquipVoCong(int slot)
	{
		EquipVoCongForm form = (EquipVoCongForm)GameManager.Instance.FormDictionary[FormName.EquipVoCongForm];
		
		HTTPGetUserInfoResponse.nhanvat nhanvat = HTTP.Instance.UserInfo.GetNhanVatByDoiHinhIdx(m_DoiHinhIdx);
		if(nhanvat==null)
		{
			return;
		}
		form.TargetNhanVatId = nhanvat.Id;
		
		form.SlotVoCong = slot;
		
		GameManager.Instance.ActiveForm = FormName.EquipVoCongForm;
	}	
	
	/// <summary>
	/// Exactly one of the three groups is active after each call. Any mode other than TRANGBI or
	/// KinhMach falls to the final branch, which shows the chan khi group. The sprite name written
	/// here is the only mode state that OnShowNhanVatPopup sees.
	/// </summary>
	public void ChangeEquipMode(DanTranEquipMode mode)
	{
		if(mode==DanTranEquipMode.TRANGBI)
		{
			NGUITools.SetActive(trangbiGroup, true);
			NGUITools.SetActive(chanKhiGroup, false);
			NGUITools.SetActive(kinhMachGroup, false);
			equipModeSprite.spriteName = "dan_tran (24)";
			
			//restore
			if(bigAvatar.duyenPhanRoot!=null)
			{
				// Returns each duyenPhanRoot child to unit scale at the origin, then repositions
				// the grid so the layout is rebuilt from a clean state.
				foreach(Transform child in bigAvatar.duyenPhanRoot.transform)
				{
					child.localScale = Vector3.one;
					child.localPosition = Vector3.zero;	
				}
				
				EGGUIGrid grid = bigAvatar.duyenPhanRoot.GetComponent<EGGUIGrid>();
				grid.Reposition();
			}	
			NGUITools.SetActive(bigAvatar.nhanVatLabel.gameObject, true);
			NGUITools.SetActive(this.NhanVatExpPanel, true);
		}else if(mode==DanTranEquipMode.KinhMach)
		{
			NGUITools.SetActive(trangbiGroup, false);
			NGUITools.SetActive(chanKhiGroup, false);
			NGUITools.SetActive(kinhMachGroup, true);
			// Gives the KinhMach group the current character's name before the group is shown.
			kinhMachGroup.GetComponent<KinhMachGroup>().nhanVat = bigAvatar.NhanVatData.Name;
			equipModeSprite.spriteName = "dan_tran (23)";	
			NGUITools.SetActive(bigAvatar.nhanVatLabel.gameObject, false);
			NGUITools.SetActive(this.NhanVatExpPanel, false);
		}
		else
		{
			NGUITools.SetActive(trangbiGroup, false);
			NGUITools.SetActive(chanKhiGroup, true);
			NGUITools.SetActive(kinhMachGroup, false);
			equipModeSprite.spriteName = "kinhmach";
			NGUITools.SetActive(bigAvatar.nhanVatLabel.gameObject, true);
			NGUITools.SetActive(this.NhanVatExpPanel, true);
		}
	}
	
	public void OnChangeEquipMode()
	{
		if(IsDoiHinhPopup==true)
		{
			if(DoiHinhMonPhaiPopup.instance!=null)
				DoiHinhMonPhaiPopup.instance.OnChangeEquipMode();
		}
		else
		{
			DanTranForm form = (DanTranForm)GameManager.Instance.FormDictionary[FormName.DanTranForm];
			form.OnChangeEquipMode();
		}
	}
	
	public void OnShowNhanVatPopup()
	{
		// Fills in missing info from the HTTP singleton, so the popup still works when Set was
		// never called or was passed nulls.
		if(this._userInfo==null)
			_userInfo = HTTP.Instance.UserInfo.Data;
		
		if(this._lienMinhInfo==null)
			_lienMinhInfo = HTTP.Instance.lienMinhInfo;
			
		if(readonlyMode==true)
		{
			NhanVatPopup.CreateReadOnlyByDoiHinhIdx(_userInfo, this.m_DoiHinhIdx, _lienMinhInfo);
		}
		else
		{
			// The editable popup gets true only while the KinhMach mode sprite is showing.
			if(equipModeSprite.spriteName=="dan_tran (23)")
				NhanVatPopup.CreateByDoiHinhIdx(_userInfo, this.m_DoiHinhIdx, true, _lienMinhInfo);
			else
				NhanVatPopup.CreateByDoiHinhIdx(_userInfo, this.m_DoiHinhIdx, false, _lienMinhInfo);
		}
	}
	
}
