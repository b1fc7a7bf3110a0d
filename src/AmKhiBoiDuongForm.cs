/*
 * Screen for upgrading one equipment item by spending a stone and possibly gold. Set or showing
 * the screen fills the start view with the item's four stats and the stone count. The option
 * handlers choose normal or premium and single or tenfold use, and OnBoiDuongClick checks the
 * costs and sends the start request. SetEndGUI then shows old stats, new stats and the change.
 * Accepting sends the end request; declining only redraws the start view.
 */
using UnityEngine;
using static OtherCfg;

public class AmKhiBoiDuongForm : BaseForm
{
	#region

	public GameObject StartGroupCoBan;
	public AmKhiItem StartAKItem;
	public UILabel StartMau;
	public UILabel StartCong;
	public UILabel StartThu;
	public UILabel StartNoiLuc;
	public UILabel StartinhThachLabel;

	public GameObject EndGroupCoBan;
	public AmKhiItem EndAKItem;
	public UILabel EndOldMau;
	public UILabel EndOldCong;
	public UILabel EndOldThu;
	public UILabel EndOldNoiLuc;
	public UILabel EndNewMau;
	public UILabel EndNewCong;
	public UILabel EndNewThu;
	public UILabel EndNewNoiLuc;
	public UILabel EndChangeMau;
	public UILabel EndChangeCong;
	public UILabel EndChangeThu;
	public UILabel EndChangeNoiLuc;
	public UILabel EndTinhThachLabel;

	#endregion

	#region event handler
	public void OnTiepNhanCoBanClick()
	{
		HTTPEndBoiDuongAKRequest request = new HTTPEndBoiDuongAKRequest();
		request.AmKhiID = mAmKhiID;
		
		HTTP.Instance.RequestEndBoiDuongAK(request, HTTP.Instance.WaitForEndBoiDuongAK);
	}

	public void OnKhongNhanClick()
	{
		// Declining sends no request; it only rebuilds the start view from the current user data.
		SyncWithNetworkData();
	}
	
	public void OnBackClick()
	{
		GameManager.Instance.ActiveForm = GameManager.Instance.LastForm;
	}
	
	public void OnSelectBoiDuongVang(bool isActive)
	{
		// Only the call for the option being switched on changes the choice, so a switch-off call
		// for the previous option cannot overwrite it.
		if(!isActive)
		{
			return;
		}
		m_isX10 = false;
		m_loaiBoiDuong = ELoaiBoiDuong.EBoiDuongCaoCap;
	}

	public void OnSelectBoiDuongVang10(bool isActive)
	{
		if(!isActive)
		{
			return;
		}
		m_isX10 = true;
		m_loaiBoiDuong = ELoaiBoiDuong.EBoiDuongCaoCap;
	}

	public void OnSelectBoiDuong(bool isActive)
	{
		if(!isActive)
		{
			return;
		}
		m_isX10 = false;
		m_loaiBoiDuong = ELoaiBoiDuong.EBoiDuongThuong;
	}
	
	public void OnSelectBoiDuong10(bool isActive)
	{
		if(!isActive)
		{
			return;
		}
		m_isX10 = true;
		m_loaiBoiDuong = ELoaiBoiDuong.EBoiDuongThuong;
	}
	
	public void OnBoiDuongClick()
	{
		// Premium costs 1 gold and normal costs none, each costs 5 stones, and tenfold multiplies
		// both, so premium tenfold needs 10 gold and 50 stones.
		int tempV = 0;
		if(m_loaiBoiDuong == ELoaiBoiDuong.EBoiDuongCaoCap)
		{
			tempV = 1;
		}
		
		int tempTT = 5;
		if(m_isX10)
		{
			tempV *= 10;
			tempTT *= 10;
		}
		
		// The stone count is read back from the start view's label, which SyncWithNetworkData
		// filled; int.Parse throws on non-numeric text.
		int tempcurTT = int.Parse(StartinhThachLabel.text);
		
		if(tempcurTT < tempTT)
		{
			VatPhamTieuThuCfg vatPhamCfg = ConfigManager.instance.vatPhamTieuThuCfgs["VP_TinhThachHanThiet"];
			// The stone's display name comes from the consumables config, under the same key used
			// to find the stone in the user data.
			MessagePopup.Create("Không đủ " + vatPhamCfg.TenHienThi);
			return;
		}
		
		
		// The request is sent only when CheckVang accepts the gold amount; otherwise the click
		// does nothing more.
		if(HTTP.Instance.UserInfo.CheckVang(tempV))
		{
			HTTPStartBoiDuongAKRequest request = new HTTPStartBoiDuongAKRequest();
			request.IsX10 = m_isX10;
			request.Loai = m_loaiBoiDuong;
			request.AmKhiID = mAmKhiID;
			request.TinhThachID = mTinhThachID;
			
			HTTP.Instance.RequestStartBoiDuongAK(request, HTTP.Instance.WaitForStartBoiDuongAK);
		}
	}
	#endregion

#region Private methods
	
	public void SetEndGUI(HTTPStartBoiDuongAKResponse response)
	{
		NGUITools.SetActive(StartGroupCoBan, false);
		NGUITools.SetActive(EndGroupCoBan, true);
		
		AccountInfoGUI accoutInfoGUI = this.gameObject.GetComponent<AccountInfoGUI>(); 
		// Account info is refreshed before the item checks, so it updates even when no item is set
		// or found.
		accoutInfoGUI.SyncWithNetworkData();
		
		if(mAmKhiID == -1)
		{
			return;
		}
		
		HTTPGetUserInfoResponse.amkhi a = HTTP.Instance.UserInfo.Data.AmKhi.Find(e => e.ID == mAmKhiID);
		if(a == null)
		{
			return;
		}
		
		AmKhiConfig.AmKhiConfigData cfgData = ConfigManager.instance.otherCfg.AmKhiCfg.DAmKhi[a.Name];
		EndAKItem.Set(a);

		AmKhi amKhi = new AmKhi(a);

		// The old and new columns both start from the item's stats in the current user data; only
		// the stats the response names get a new value.
		int startMau = (int) amKhi.GetMau();
		int startCong =(int) amKhi.GetCong();
		int startThu = (int)amKhi.GetThu();
		int startNoiLuc = (int)amKhi.GetNoiLuc();
		EndOldMau.text = startMau.ToString();
		EndOldCong.text = startCong.ToString();
		EndOldThu.text = startThu.ToString();
		EndOldNoiLuc.text = startNoiLuc.ToString();
		
		EndNewMau.text = startMau.ToString();
		EndNewCong.text = startCong.ToString();
		EndNewThu.text = startThu.ToString();
		EndNewNoiLuc.text = startNoiLuc.ToString();
		
		HTTPGetUserInfoResponse.vatphamtieuthu vp = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_TinhThachHanThiet");
		int countTinhThach = 0;
		if(vp != null)
		{
			countTinhThach = vp.Quantity;
		}
		EndTinhThachLabel.text = countTinhThach.ToString();
		
		
		// Change texts are cleared first, so stats the response does not touch show no change.
		EndChangeMau.text = string.Empty;
		EndChangeCong.text = string.Empty;
		EndChangeThu.text = string.Empty;
		EndChangeNoiLuc.text = string.Empty;
		
		// For example, take Mau at 100, LoaiTru Thu with DiemTru 3, and LoaiCong Mau with DiemCong
		// 5. Mau then shows 105 with a green +5, and Thu shows its old value less 3 with a red -3.
		if(response.LoaiTru == ChiSoCoBan.Mau)
		{
			EndNewMau.text = (startMau - response.DiemTru).ToString();
			EndChangeMau.text = string.Format("[FF0000]-{0}[-]", response.DiemTru);
		}
		else if(response.LoaiTru == ChiSoCoBan.Cong)
		{
			EndNewCong.text = (startCong - response.DiemTru).ToString();
			EndChangeCong.text = string.Format("[FF0000]-{0}[-]", response.DiemTru);
		}
		else if(response.LoaiTru == ChiSoCoBan.Thu)
		{
			EndNewThu.text = (startThu - response.DiemTru).ToString();
			EndChangeThu.text = string.Format("[FF0000]-{0}[-]", response.DiemTru);
		}
		else if(response.LoaiTru == ChiSoCoBan.NoiLuc)
		{
			EndNewNoiLuc.text = (startNoiLuc - response.DiemTru).ToString();
			EndChangeNoiLuc.text = string.Format("[FF0000]-{0}[-]", response.DiemTru);
		}
		
		
		if(response.LoaiCong == ChiSoCoBan.Mau)
		{
			EndNewMau.text = (startMau + response.DiemCong).ToString();
			EndChangeMau.text = string.Format("[00FF00]+{0}[-]", response.DiemCong);
		}
		else if(response.LoaiCong == ChiSoCoBan.Cong)
		{
			EndNewCong.text = (startCong + response.DiemCong).ToString();
			EndChangeCong.text = string.Format("[00FF00]+{0}[-]", response.DiemCong);
		}
		else if(response.LoaiCong == ChiSoCoBan.Thu)
		{
			EndNewThu.text = (startThu + response.DiemCong).ToString();
			EndChangeThu.text = string.Format("[00FF00]+{0}[-]", response.DiemCong);
		}
		else if(response.LoaiCong == ChiSoCoBan.NoiLuc)
		{
			EndNewNoiLuc.text = (startNoiLuc + response.DiemCong).ToString();
			EndChangeNoiLuc.text = string.Format("[00FF00]+{0}[-]", response.DiemCong);
		}
	}
	
#endregion
	
#region Public methods
	public void SyncWithNetworkData()
	{
		// Nothing is redrawn before user data has arrived.
		if(HTTP.Instance.UserInfo.Data == null)
		{
			return;
		}
		
		AccountInfoGUI accoutInfoGUI = this.gameObject.GetComponent<AccountInfoGUI>(); 
		accoutInfoGUI.SyncWithNetworkData();
		
		// A value of -1 means no item has been chosen through Set.
		if(mAmKhiID == -1)
		{
			return;
		}
		
		HTTPGetUserInfoResponse.amkhi a = HTTP.Instance.UserInfo.Data.AmKhi.Find(e => e.ID == mAmKhiID);
		if(a == null)
		{
			return;
		}
		
		AmKhiConfig.AmKhiConfigData cfgData = ConfigManager.instance.otherCfg.AmKhiCfg.DAmKhi[a.Name];
		NGUITools.SetActive(StartGroupCoBan, true);
		NGUITools.SetActive(EndGroupCoBan, false);
		
		StartAKItem.Set(a);
		
		AmKhi amKhi = new AmKhi(a);

		StartMau.text = ((int)amKhi.GetMau()).ToString();
		StartCong.text = ((int)amKhi.GetCong()).ToString();
		StartThu.text = ((int)amKhi.GetThu()).ToString();
		StartNoiLuc.text = ((int)amKhi.GetNoiLuc()).ToString();
		
		HTTPGetUserInfoResponse.vatphamtieuthu vp = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_TinhThachHanThiet");
		if(vp != null)
		{
			// The stone's ID is kept for the start request. If the stone is absent, the previous
			// ID or -1 stays and the count shows 0.
			mTinhThachID = vp.ID;
		}
		int countTinhThach = 0;
		if(vp != null)
		{
			countTinhThach = vp.Quantity;
		}
		StartinhThachLabel.text = countTinhThach.ToString();
	}
	
	public void Set(int amKhiID)
	{
		// The ID is stored before syncing because SyncWithNetworkData looks the item up by it.
		mAmKhiID = amKhiID;
		SyncWithNetworkData();
	}
	
	public override void OnActive()
	{
		base.OnActive ();
		// The screen redraws from current user data each time it is shown, after the base class
		// activates it.
		SyncWithNetworkData ();
	}

	private int mAmKhiID = -1;
	private int mTinhThachID = -1;

	private bool m_isX10;
	private ELoaiBoiDuong m_loaiBoiDuong;
#endregion
#region Unity event
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
#endregion
}
