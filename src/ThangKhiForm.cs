/*
 * Shows one item from the player's AmKhi list next to a preview of it one Hang higher, along with
 * the two material counts that step needs and the ingredients it calls for, then sends the upgrade
 * request. Set picks the item by ID and clears any chosen ingredients. SyncWithNetworkData, run
 * from OnActive, fills the widgets from the cached user data. For Hang 1 to 3 the player picks two
 * ingredient items on AmKhiForm, and SetAmKhiNguyenLieu stores each pick in the slot chosen
 * beforehand; at Hang 4 the ingredients are taken from unequipped gear named in config.
 * OnThangKhiBtnClick checks the materials again before sending.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThangKhiForm : BaseForm
{
	/// <summary>
	/// Gear IDs used as Hang 4 ingredients, one per entry of the config's ListDoGiap in the same
	/// order, with 0 where the player owns no matching piece; SyncWithNetworkData rebuilds it and
	/// the request sends it.
	/// </summary>
	private List<int> m_listTrangBiNL = new List<int>();
	
	public AmKhiItem AKItemCu;
	public AmKhiItem AKItemMoi;
	public AmKhiItem AKItemNguyenLieu1;
	public AmKhiItem AKItemNguyenLieu2;
	
	/// <summary>
	/// Indexed in step with ListDoGiap, so it needs at least as many entries as that config list.
	/// </summary>
	public List<OtherAvatar> ListNguyenLieuDacBiet;
	
	public UILabel TinhThachNeedLabel;
	public UILabel TinhThachHaveLabel;
	public UILabel HoangKimNeedLabel;
	public UILabel HoangKimHaveLabel;
	
	public static string VPTinhThachName = "VP_TinhThachHanThiet";
	public static string VPHoangKimName = "VP_HoangKim";
	
	public GameObject NguyenLieuGroup;
	public GameObject NguyenLieuThuongGroup;
	public GameObject NguyenLieuDacBietGroup;
	
	private HTTPGetUserInfoResponse.amkhi mAmKhiData;
	public HTTPGetUserInfoResponse.amkhi AmKhiData
	{
		get { return mAmKhiData; } 
	}

	private int mAmKhiNL1ID;
	private int mAmKhiNL2ID;
	
	public int AmKhiNL1ID
	{
		get { return mAmKhiNL1ID; } 
	}
	
	public int AmKhiNL2ID
	{
		get { return mAmKhiNL2ID; } 
	}
	
	/// <summary>
	/// Which ingredient slot, 1 or 2, the next pick fills; SelectAmKhiNguyenLieu sets it before
	/// opening AmKhiForm.
	/// </summary>
	private int m_longChauNguyenLieuSet;

	/// <summary>
	/// Needed amounts come from config arrays indexed by Hang - 1, so an item at Hang 2 reads index
	/// 1; a material the player doesn't own counts as 0. Checks run in order (TinhThach, HoangKim,
	/// Hang, ingredients), and the first failure shows a popup and stops.
	/// </summary>
	void OnThangKhiBtnClick()
	{
		OtherCfg.AmKhiConfig.NLUpdateAmKhi nlcfg = ConfigManager.instance.AmKhiGetListNguyenLieu(mAmKhiData.Name);
		int TinhThachNeed = nlcfg.TinhThachNeed[mAmKhiData.Hang-1];
		int HoangKimNeed = nlcfg.HoangKimNeed[mAmKhiData.Hang-1];

		int TinhThachNum = 0;
		int HoangKimNum = 0;
		HTTPGetUserInfoResponse.vatphamtieuthu vptinhthach = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == VPTinhThachName);
		if (vptinhthach!=null)
		{
			TinhThachNum = vptinhthach.Quantity;
		}
		HTTPGetUserInfoResponse.vatphamtieuthu vphoangkim = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == VPHoangKimName);
		if (vphoangkim!=null)
		{
			HoangKimNum = vphoangkim.Quantity;
		}
		if (TinhThachNeed>TinhThachNum)
		{
			VatPhamTieuThuCfg vptt = ConfigManager.instance.vatPhamTieuThuCfgs[VPTinhThachName];
			MessagePopup.Create("Chưởng môn không đủ " + vptt.TenHienThi);
			return;
		}
		if (HoangKimNeed > HoangKimNum)
		{
			VatPhamTieuThuCfg vptt = ConfigManager.instance.vatPhamTieuThuCfgs[VPHoangKimName];
			MessagePopup.Create("Chưởng môn không đủ " + vptt.TenHienThi);
			return;
		}
		if (mAmKhiData.Hang <=0)
		{
			MessagePopup.Create("Chưa chọn ám khí luyện");
			return;
		}
		if (mAmKhiData.Hang < 4)
		{
			
			// ID 0 marks a placeholder slot that SyncWithNetworkData fills when nothing has been
			// picked yet.
			if (AKItemNguyenLieu1.AmKhiData.ID ==0 || AKItemNguyenLieu2.AmKhiData.ID==0)
			{
				MessagePopup.Create("Chưa chọn ám khí nguyên liệu");
				return;
			}
			HTTPThangKhiRequest requestData = new HTTPThangKhiRequest();
			requestData.AmKhiID = mAmKhiData.ID;
			requestData.VPTinhThachID = vptinhthach != null ? vptinhthach.ID : 0;
			requestData.VPHoangKimTP = vphoangkim != null ? vphoangkim.ID : 0;
			requestData.NguyenLieuID.Add(AKItemNguyenLieu1.AmKhiData.ID);
			requestData.NguyenLieuID.Add(AKItemNguyenLieu2.AmKhiData.ID);
			
			HTTP.Instance.RequestThangKhi(requestData, HTTP.Instance.WaitForThangKhi);
		}
		else if (mAmKhiData.Hang == 4)
		{
			// All six pieces must be present; if one of six configured pieces is missing, the list
			// holds a 0 and the request is refused.
			if (m_listTrangBiNL.Count < 6 || m_listTrangBiNL.Contains(0)==true)
			{
				MessagePopup.Create("Chưởng môn không đủ nguyên liệu thăng khí");
				return;
			}
			HTTPThangKhiRequest requestData = new HTTPThangKhiRequest();
			requestData.AmKhiID = mAmKhiData.ID;
			requestData.VPTinhThachID = vptinhthach.ID;
			requestData.VPHoangKimTP = vphoangkim.ID;
			// The request is given this form's own list object rather than a new one.
			requestData.NguyenLieuID = m_listTrangBiNL;
			HTTP.Instance.RequestThangKhi(requestData, HTTP.Instance.WaitForThangKhi);
		}
		else
		{
			MessagePopup.Create("Ám khí đã luyện lên cấp tối đa");
		}
	}

	void OnBackClick()
	{
		GameManager.Instance.ActiveForm = GameManager.Instance.LastForm;
	}
	
	/// <summary>
	/// Looks the item up by ID in the cached user data; if it isn't found, mAmKhiData becomes null
	/// and SyncWithNetworkData hides the upgrade panels. Both ingredient slots and the Hang 4 list
	/// are cleared, so choices never carry over to another item; widgets are not redrawn here.
	/// </summary>
	public void Set(int amKhiID)
	{	
		mAmKhiData = HTTP.Instance.UserInfo.Data.AmKhi.Find(e=>e.ID == amKhiID);
		
		if (mAmKhiData!=null)
		{
			if (mAmKhiData.Hang >= 5)
			{
				MessagePopup.Create("Ám khí đã luyện lên cấp tối đa");
			}
		}
		
		AKItemNguyenLieu1.Clear();
		AKItemNguyenLieu2.Clear();
		
		m_listTrangBiNL.Clear();
		
		mAmKhiNL1ID = 0;
		mAmKhiNL2ID = 0;
	}
	
	/// <summary>
	/// Fills the slot remembered in m_longChauNguyenLieuSet; any other value, such as 0 before a
	/// slot was clicked, ignores the pick.
	/// </summary>
	public void SetAmKhiNguyenLieu(HTTPGetUserInfoResponse.amkhi akData)
	{
		if (m_longChauNguyenLieuSet == 1)
		{
			AKItemNguyenLieu1.Set(akData);
			mAmKhiNL1ID = akData.ID;
		}
		else if (m_longChauNguyenLieuSet == 2)
		{
			AKItemNguyenLieu2.Set(akData);
			mAmKhiNL2ID = akData.ID;
		}
		
	}
	
	/// <summary>
	/// Opens AmKhiForm in selection mode with ES_NONE, so any item can be chosen as the one to
	/// upgrade.
	/// </summary>
	void SelectAmKhiLuyen(AmKhiItem lcItem)
	{
		AmKhiForm akForm = GameManager.Instance.FormDictionary[FormName.AmKhiForm] as AmKhiForm;
		if (akForm)
		{
			akForm.SelectStyle = AmKhiForm.ESelectStyle.ES_NONE;
			akForm.IsSelect = true;
			
			GameManager.Instance.ActiveForm = FormName.AmKhiForm;
		}
	}
	
	/// <summary>
	/// Remembers the clicked slot, then opens AmKhiForm filtered with ES_THEO_HANG and HangSelect
	/// set to the current item's Hang.
	/// </summary>
	void SelectAmKhiNguyenLieu(AmKhiItem lcItem)
	{
		if (lcItem == AKItemNguyenLieu1)
		{
			m_longChauNguyenLieuSet = 1;
		}
		else
		{
			m_longChauNguyenLieuSet = 2;
		}
		AmKhiForm akForm = GameManager.Instance.FormDictionary[FormName.AmKhiForm] as AmKhiForm;
		if (akForm)
		{
			akForm.SelectStyle = AmKhiForm.ESelectStyle.ES_THEO_HANG;
			akForm.IsSelect = true;
			akForm.HangSelect = mAmKhiData.Hang;
			GameManager.Instance.ActiveForm = FormName.AmKhiForm;
		}
	}
	
	/// <summary>
	/// Re-reads the item by its ID from current user data, which also clears the ingredient picks;
	/// it does not redraw the widgets itself.
	/// </summary>
	public void UpdateGUI(bool showPopup=false)
	{
		if (mAmKhiData != null)
		{
			Set(mAmKhiData.ID);
			if (showPopup)
			{
				AmKhiPopup.Create(mAmKhiData.ID, true);
			}
		}
	}
	
	/// <summary>
	/// Ascending order for List.Sort: levels 3 and 7 give -1, so the lower level sorts first.
	/// </summary>
	public int CompareTrangBiByLevel(int levelTB1, int levelTB2)
	{
		if (levelTB1>levelTB2)
		{
			return 1;
		}
		
		if (levelTB1<levelTB2)
		{
			return -1;
		}
		return 0;
	}
	
	public void SyncWithNetworkData()
	{
		AccountInfoGUI account_gui = gameObject.GetComponent<AccountInfoGUI>();
		account_gui.SyncWithNetworkData();
		
		if (mAmKhiData == null)
		{
			NguyenLieuGroup.SetActive(false);
			AKItemMoi.gameObject.SetActive(false);
			return;
		}
		
		AKItemCu.Set(mAmKhiData);
		AKItemCu.OnClick -= SelectAmKhiLuyen;
		AKItemCu.OnClick += SelectAmKhiLuyen;
		
		// Hang outside 1 to 4 has no next step to preview, so the materials and preview are
		// hidden.
		if (mAmKhiData.Hang >= 5 || mAmKhiData.Hang<=0)
		{
			NguyenLieuGroup.SetActive(false);
			AKItemMoi.gameObject.SetActive(false);
			return;
		}
		
			
		NguyenLieuGroup.SetActive(true);
		AKItemMoi.gameObject.SetActive(true);
		
		// Preview copy raised one Hang, with ID 0 so it is not treated as an owned item.
		HTTPGetUserInfoResponse.amkhi ak = new HTTPGetUserInfoResponse.amkhi(mAmKhiData);
		ak.Hang = mAmKhiData.Hang + 1;
		ak.ID = 0;
		AKItemMoi.Set(ak);
		
		OtherCfg.AmKhiConfig.NLUpdateAmKhi nlCfg = ConfigManager.instance.AmKhiGetListNguyenLieu(mAmKhiData.Name);
		int TinhThachNeed = nlCfg.TinhThachNeed[mAmKhiData.Hang-1];
		int HoangKimNeed = nlCfg.HoangKimNeed[mAmKhiData.Hang-1];
		
		int TinhThachNum = 0;
		int HoangKimNum = 0;
		HTTPGetUserInfoResponse.vatphamtieuthu vptinhthach = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == VPTinhThachName);
		if (vptinhthach!=null)
		{
			TinhThachNum = vptinhthach.Quantity;
		}
		HTTPGetUserInfoResponse.vatphamtieuthu vphoangkim = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == VPHoangKimName);
		if (vphoangkim!=null)
		{
			HoangKimNum = vphoangkim.Quantity;
		}
		
		TinhThachHaveLabel.text = TinhThachNum.ToString();
		TinhThachNeedLabel.text = "x " + TinhThachNeed.ToString();
		
		HoangKimHaveLabel.text = HoangKimNum.ToString();
		HoangKimNeedLabel.text = "x "  + HoangKimNeed.ToString();
		
		if (mAmKhiData.Hang<4)
		{
			NguyenLieuThuongGroup.SetActive(true);
			NguyenLieuDacBietGroup.SetActive(false);
			
			// An empty slot gets a placeholder with ID 0 at the current Hang to show what is
			// required; a picked item (nonzero ID) is kept.
			if (AKItemNguyenLieu1.AmKhiData.ID == 0)
			{
				HTTPGetUserInfoResponse.amkhi ak2 = new HTTPGetUserInfoResponse.amkhi();
				ak2.Hang = mAmKhiData.Hang;
				AKItemNguyenLieu1.Set(ak2);
			}
			if (AKItemNguyenLieu2.AmKhiData.ID == 0)
			{
				HTTPGetUserInfoResponse.amkhi ak2 = new HTTPGetUserInfoResponse.amkhi();
				ak2.Hang = mAmKhiData.Hang;
				AKItemNguyenLieu2.Set(ak2);
			}
				
			AKItemNguyenLieu1.OnClick -= SelectAmKhiNguyenLieu;
			AKItemNguyenLieu2.OnClick -= SelectAmKhiNguyenLieu;
			AKItemNguyenLieu1.OnClick += SelectAmKhiNguyenLieu;
			AKItemNguyenLieu2.OnClick += SelectAmKhiNguyenLieu;
		}
		else
		{
			
			NguyenLieuThuongGroup.SetActive(false);
			NguyenLieuDacBietGroup.SetActive(true);
			
			// Rebuilt on every sync so positions always match ListDoGiap.
			m_listTrangBiNL.Clear();
			
			for (int i=0; i<nlCfg.ListDoGiap.Count; ++i)
			{
				// Candidates share the configured name, are not equipped (EquipNhanVatID 0) and
				// have CapHoangKim of 0 or less.
				List<HTTPGetUserInfoResponse.trangbi> trabgbiListBanNgua = HTTP.Instance.UserInfo.Data.TrangBi.FindAll(e => e.Name == nlCfg.ListDoGiap[i] && e.EquipNhanVatID == 0 && e.CapHoangKim<=0);
				if (trabgbiListBanNgua!=null && trabgbiListBanNgua.Count>0)
				{
					// After the ascending sort, index 0 is the lowest level: levels 5, 2 and 9
					// pick the level 2 piece.
					trabgbiListBanNgua.Sort((x, y) => CompareTrangBiByLevel(x.Level,y.Level));
					m_listTrangBiNL.Add(trabgbiListBanNgua[0].ID);
					ListNguyenLieuDacBiet[i].Set(trabgbiListBanNgua[0].Name, false, trabgbiListBanNgua[0].Level, trabgbiListBanNgua[0].EnhanceLevel, -1, -1, trabgbiListBanNgua[0].ID, -1, trabgbiListBanNgua[0].DungLuyen1Level, trabgbiListBanNgua[0].DungLuyen2Level, trabgbiListBanNgua[0].CapHoangKim, 0);
					ListNguyenLieuDacBiet[i].SetActive(true);
				}
				else
				{
					// The 0 keeps the indexes aligned and makes OnThangKhiBtnClick refuse the
					// upgrade.
					m_listTrangBiNL.Add(0);
					ListNguyenLieuDacBiet[i].Set(nlCfg.ListDoGiap[i], false, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);
					ListNguyenLieuDacBiet[i].SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Re-syncs every time the form is shown, so counts follow the latest user data.
	/// </summary>
	public override void OnActive()
	{
		base.OnActive();
		SyncWithNetworkData();
	}
	
	// Use this for initialization
	void Start ()
	{}
	
	// Update is called once per frame
	void Update () {
	
	}
}
