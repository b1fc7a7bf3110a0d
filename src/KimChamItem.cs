/*
 * Renders one needle item from server data and its config. Set must run first, because it stores
 * the data that every click handler reads. The select handlers sync SelectKimChamPopup and write
 * the chosen ID into EquipKimChamForm. OnCuongHoaClick finds which of the eight needle fields on
 * the equipped character holds this item and opens KimChamPopup for that slot.
 */
using UnityEngine;

public class KimChamItem : MonoBehaviour {
public UILabel kimChamName;
	public KimChamAvatar avatar;
	public UISprite bkg;
	public UISprite chiSoIcon;
	public UILabel chiSoLabel;
	public UILabel warningLabel;
	public UILabel levelLabel;
	public UILabel CountLabel;
	public UIButton rutChamBtn;
	public UILabel DescLabel;
	
	HTTPGetUserInfoResponse.kimcham kimchamData;
	
	KimChamCfg m_Cfg;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// A level of 0 makes the popup filter by type alone; otherwise it filters by type and level.
	/// It then marks this item as the form's selection.
	/// </summary>
	public void OnSelect()
	{
		if(kimchamData.Level==0)
		{
			if(SelectKimChamPopup.instance!=null)
				SelectKimChamPopup.instance.SetLoai(kimchamData.Name);
		}
		else
		{
			if(SelectKimChamPopup.instance!=null)
				SelectKimChamPopup.instance.SetLevel(kimchamData.Name, kimchamData.Level);
		}
		
		OnSelectKimCham(true);
	}

	void OnCuongHoaClick()
	{
		if(kimchamData.EquipNhanVatID>0)
		{
			HTTPGetUserInfoResponse.nhanvat nhanvat = HTTP.Instance.UserInfo.Data.NhanVat.Find(e=>e.Id==kimchamData.EquipNhanVatID);
			if(nhanvat!=null)
			{
				// Checks all eight needle fields in order, so a later match overwrites an earlier
				// one. The slot stays -1 when no field matches.
				int slot = -1;
				if(nhanvat.KimCham1ID==kimchamData.Id)
				{
					slot = 0;
				}
				
				if(nhanvat.KimCham2ID==kimchamData.Id)
				{
					slot = 1;
				}
				
				if(nhanvat.KimCham3ID==kimchamData.Id)
				{
					slot = 2;
				}
							
				if(nhanvat.KimCham4ID==kimchamData.Id)
				{
					slot = 3;
				}
				
				if(nhanvat.KimCham5ID==kimchamData.Id)
				{
					slot = 4;
				}
				
				if(nhanvat.KimCham6ID==kimchamData.Id)
				{
					slot = 5;
				}
				
				if(nhanvat.KimCham7ID==kimchamData.Id)
				{
					slot = 6;
				}
				
				if(nhanvat.KimCham8ID==kimchamData.Id)
				{
					slot = 7;
				}			
				KimChamPopup.Create(kimchamData.Name, kimchamData.Level, kimchamData.Id, nhanvat.Id, slot);
			}else
			{
				// An equipped ID with no matching character is sent as -1 for both the character
				// and the slot.
				KimChamPopup.Create(kimchamData.Name, kimchamData.Level, kimchamData.Id, -1,-1);
			}
		}
		else
		{
			KimChamPopup.Create(kimchamData.Name, kimchamData.Level, kimchamData.Id, kimchamData.EquipNhanVatID,-1);
		}
	}
	
	/// <summary>
	/// Changes only the checkbox and background. Unlike OnSelectKimCham, it does not write the
	/// selection into EquipKimChamForm.
	/// </summary>
	public void SetSelected(bool isSelect)
	{
		if(isSelect)
		{
			UICheckbox ratioButton = this.GetComponentInChildren<UICheckbox>();
			if(ratioButton!=null)
				ratioButton.isChecked = true;
			if(bkg)
				bkg.spriteName = "select_nhanvat";
		}
		else
		{
			UICheckbox ratioButton = this.GetComponentInChildren<UICheckbox>();
			if(ratioButton!=null)
				ratioButton.isChecked = false;
			if(bkg)
				bkg.spriteName = "select_nhanvat_2";
		}
	}
	
	public void OnSelectKimCham(bool isActive)
	{
		if(isActive)
		{
			EquipKimChamForm form = (EquipKimChamForm)GameManager.Instance.FormDictionary[FormName.EquipKimChamForm];
			form.SelectedKimChamID = kimchamData.Id;
			if(bkg)
				bkg.spriteName = "select_nhanvat";
			
		}
		else
		{
			if(bkg)
				bkg.spriteName = "select_nhanvat_2";
		}
	}
	
	public void Set(HTTPGetUserInfoResponse.kimcham kc, bool isRatioButton=true)
	{
		// Returns before storing anything when the config is missing, so kimchamData keeps its
		// previous value, or null, and the click handlers then read that.
		if(ConfigManager.instance.kimChamCfgs.ContainsKey(kc.Name)==false)
			return;
		this.kimchamData = kc;
		
		KimChamCfg cfg = ConfigManager.instance.kimChamCfgs[kc.Name];
		m_Cfg = cfg;
		
		kimChamName.text = cfg.TenHienThi;
		avatar.Set(kc.Name, kc.Level, kc.EquipNhanVatID, kc.Id, -1, false);
		string prefix = string.Empty;
		if(rutChamBtn!=null)
		{
			if(kc.EquipNhanVatID>0)
			{
				NGUITools.SetActive(rutChamBtn.gameObject,true);
			}
			else
			{
				NGUITools.SetActive(rutChamBtn.gameObject,false);
			}
		}
		if(DescLabel!=null)
		{
			DescLabel.text = cfg.MoTa;
		}
		
		if(levelLabel!=null)
			levelLabel.text = kc.Level.ToString();
		
		//Set icon
		if(chiSoIcon!=null)
		{
			
			// Only the six secondary stats add a "+" before the number; the four base stats show
			// the number alone. Any other value keeps the previous sprite name.
			switch(m_Cfg.LoaiChiSo)
			{
			case ChiSoCoBan.Cong:
				chiSoIcon.spriteName = "icon_Cong_plus";
				break;
			case ChiSoCoBan.Mau:
				chiSoIcon.spriteName = "icon_Mau_plus";
				break;
			case ChiSoCoBan.NoiLuc:
				chiSoIcon.spriteName = "icon_NoiLuc_plus";
				break;
			case ChiSoCoBan.Thu:
				chiSoIcon.spriteName = "icon_Thu_plus";
				break;
			case ChiSoCoBan.BaoKich:
				chiSoIcon.spriteName = "icon_BaoKich";
				prefix = "+";
				break;
			case ChiSoCoBan.PhongBao:
				chiSoIcon.spriteName = "icon_PhongBao";
				prefix = "+";
				break;
			case ChiSoCoBan.PhanKich:
				chiSoIcon.spriteName = "icon_PhanDon";
				prefix = "+";
				break;
			case ChiSoCoBan.PhaPhan:
				chiSoIcon.spriteName = "icon_PhaPhan";
				prefix = "+";
				break;
			case ChiSoCoBan.TranhNe:
				chiSoIcon.spriteName = "icon_NeTranh";
				prefix = "+";
				break;
			case ChiSoCoBan.ChinhXac:
				chiSoIcon.spriteName = "icon_ChinhXac";
				prefix = "+";
				break;
			}
			chiSoIcon.MakePixelPerfect();
		}
		
		KimCham kimcham = new KimCham(kc.Name, kc.Level);
		// The stat value is cast to int, so any fractional part is dropped before display.
		int point = (int)kimcham.ChiSo();
		if(chiSoLabel!=null)
			chiSoLabel.text = prefix + point.ToString();
		
		if(isRatioButton==true)
		{
			// Uses a child checkbox or one on this object. Setting the parent as the radio root
			// groups this item with its siblings.
			UICheckbox ratioButton = this.GetComponentInChildren<UICheckbox>();
			if(ratioButton==null)
			{
				ratioButton = this.GetComponent<UICheckbox>();
			}
			if(ratioButton!=null)
			{
				ratioButton.radioButtonRoot = this.transform.parent;
			}
		}
		
		//Hien tai so luong
		if(CountLabel!=null)
		{
			int _count=0;
			// Counts unequipped items with the same name. A positive level also requires the same
			// level, while level 0 counts every level. Example: unequipped items at levels 1, 1
			// and 2 give a count of 2 for level 1 and 3 for level 0.
			foreach(HTTPGetUserInfoResponse.kimcham kimcham_item in HTTP.Instance.UserInfo.Data.KimCham)
			{
				if(kimcham_item.Name==kc.Name && kimcham_item.EquipNhanVatID<=0)
				{
					if(kc.Level>0)
					{
						if(kc.Level==kimcham_item.Level)
							_count++;
					}
					else
					{
						_count++;
					}
				}
			}
			CountLabel.text = "Đang có : "+_count.ToString();
		}
				
		
		//Gatting truong thai khim cham
		if(kc.EquipNhanVatID>0)
		{
			string MES_EQUIPPED = " đang sử dụng";
			// The character's display name is put first only when the character and its config
			// both exist; otherwise the label shows the suffix alone.
			HTTPGetUserInfoResponse.nhanvat nv = HTTP.Instance.UserInfo.GetNhanVatByID(kc.EquipNhanVatID);
			if(nv!=null&&ConfigManager.instance.nhanVatCfgs.ContainsKey(nv.Name))
			{

				MES_EQUIPPED = ConfigManager.instance.nhanVatCfgs[nv.Name].TenHienThi + MES_EQUIPPED;
			}
			if(warningLabel!=null)
				warningLabel.text = MES_EQUIPPED;
		}
		else
		{
			if(warningLabel!=null)
				warningLabel.text = string.Empty;
		}
	}
}
