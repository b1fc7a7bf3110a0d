/*
 * Shows one character's BoiDuong stats. A start view lists its current stats and VP_BoiDuongDan
 * stock, and an end view compares old and new stats after the server replies. Set and OnActive
 * load the chosen character from HTTP.Instance.UserInfo, the toggle handlers choose plain or
 * CaoCap and single or x10, and OnBoiDuongClick checks costs before sending the request. SetEndGUI
 * receives the response and applies its plus and minus points. OnTiepNhanClick sends the end
 * request, while OnKhongNhanClick returns to the start view without one.
 */
using UnityEngine;


public class BoiDuongForm : BaseForm
{	
    public GameObject startGroup;
    public NhanVatAvatar startNhanVatAvatar;
    public UISprite startHangIcon;
    public UILabel startLvlLabel;
    public UILabel startMau;
    public UILabel startCong;
    public UILabel startThu;
    public UILabel startNoiLuc;
    public UILabel startTiemLuc;
    public UILabel startBoiDuongDan;

    public GameObject endGroup;
    public NhanVatAvatar endNhanVatAvatar;
    public UISprite endHangIcon;
    public UILabel endLvlLabel;

    public UILabel endOldMau;
    public UILabel endOldCong;
    public UILabel endOldThu;
    public UILabel endOldNoiLuc;

    public UILabel endNewMau;
    public UILabel endNewCong;
    public UILabel endNewThu;
    public UILabel endNewNoiLuc;

    public UILabel endChangeMau;
    public UILabel endChangeCong;
    public UILabel endChangeThu;
    public UILabel endChangeNoiLuc;

    public UILabel endBoiDuongDan;

    /// <summary>
    /// -1 means no character is chosen. Both sync methods then return before touching the character
    /// labels.
    /// </summary>
    private int  nhanVatID = -1;
    /// <summary>
    /// ID of the player's VP_BoiDuongDan item, sent with the request. It keeps its old value when
    /// the player owns none.
    /// </summary>
    private int  boiDuongDanID = -1;

    // x10 checker
    private bool isX10;

    // Cultivation type
    private HTTPStartBoiDuongNVRequest.LoaiBoiDuong loaiBoiDuong;

    
    void Start ()
	{
	
	}
	
	void Awake()
	{
	    
	}
	
	void Update ()
	{
		
	}


	//=================================================================
	public override void OnActive()
	{
		base.OnActive();

        // Each activation resets to the start view, even if the end view was open last time.
        NGUITools.SetActive(startGroup, true);
        NGUITools.SetActive(endGroup, false);
        SyncWithNetworkData();
	}

	/// set nhan vat id
	public void Set(int nhanvat_id)
	{
        nhanVatID = nhanvat_id;
        SyncWithNetworkData();
	}

    // load data from network
	public void SyncWithNetworkData()
	{
		// Without user data nothing is refreshed, not even the account info.
		if(HTTP.Instance.UserInfo.Data == null)
		{
			return;
		}		
		// Account info is refreshed before the character check, so it updates even when no
		// character is chosen.
		AccountInfoGUI accountInfo = gameObject.GetComponent<AccountInfoGUI>();
		accountInfo.SyncWithNetworkData();
		
		if(this.nhanVatID == -1)
		{
			return;
		}
		
		HTTPGetUserInfoResponse.nhanvat jsonNhanVat = HTTP.Instance.UserInfo.Data.NhanVat.Find(e => e.Id == nhanVatID);

		if(jsonNhanVat == null)
		{
			return;
		}

		NhanVatCfg nhanvatConfig = ConfigManager.instance.nhanVatCfgs[jsonNhanVat.Name];

        // left part
        startNhanVatAvatar.Set(jsonNhanVat.Name, false, -1, -1, jsonNhanVat.CapHoangKimNhanVat);
        // Rank icon sprite, for example Hang 3 gives "icon_hang3".
        string iconName = string.Format("icon_hang{0}", nhanvatConfig.Hang);
        startHangIcon.spriteName = iconName;
        startLvlLabel.text = jsonNhanVat.Level.ToString();

		// Stats come from a NhanVat at the character's level plus the server's bonuses. Mau's
		// bonus also adds DanDuocTiemLuc, and the displayed results are truncated to int.
		NhanVat nhanVat = new NhanVat(jsonNhanVat.Name, jsonNhanVat.Level, 0);
		nhanVat.BoTroCong = jsonNhanVat.Cong;
		nhanVat.BoTroMau = jsonNhanVat.Mau + jsonNhanVat.DanDuocTiemLuc;
		nhanVat.BoTroThu = jsonNhanVat.Thu;
		nhanVat.BoTroNoiLuc = jsonNhanVat.Noicong;

        startMau.text = ((int)nhanVat.GetMau()).ToString();
        startCong.text = ((int)nhanVat.GetCong()).ToString();
        startThu.text = ((int)nhanVat.GetThu()).ToString();
        startNoiLuc.text = ((int)nhanVat.GetNoiLuc()).ToString();
        startTiemLuc.text = ConfigManager.GetTiemLucConLai(jsonNhanVat).ToString();


        // bottom container
        HTTPGetUserInfoResponse.vatphamtieuthu jsonBoiDuongDan = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_BoiDuongDan");

		if(jsonBoiDuongDan != null)
		{
			boiDuongDanID = jsonBoiDuongDan.ID;
		}
		
		// The count shows 0 when the player owns no VP_BoiDuongDan.
		int boiDuongdanQuantity = 0;
		if(jsonBoiDuongDan != null)
		{
            boiDuongdanQuantity = jsonBoiDuongDan.Quantity;
		}

        // OnBoiDuongClick parses this label back as the pill count, so it must hold a plain
        // number.
        startBoiDuongDan.text = boiDuongdanQuantity.ToString();
	}

    // init result
    public void SetEndGUI(HTTPStartBoiDuongNVResponse response)
    {
        NGUITools.SetActive(startGroup, false);
        NGUITools.SetActive(endGroup, true);

        AccountInfoGUI accountInfo = gameObject.GetComponent<AccountInfoGUI>();
        // The stats shown next are read from cached user data, so "old" means whatever that cache
        // held when the response arrived.
        accountInfo.SyncWithNetworkData();

        if (this.nhanVatID == -1)
        {
            return;
        }

        HTTPGetUserInfoResponse.nhanvat jsonNhanVat = HTTP.Instance.UserInfo.Data.NhanVat.Find(e => e.Id == nhanVatID);

        if (jsonNhanVat == null)
        {
            return;
        }

        NhanVatCfg nhanvatConfig = ConfigManager.instance.nhanVatCfgs[jsonNhanVat.Name];

        // left part
        endNhanVatAvatar.Set(jsonNhanVat.Name, false, -1, -1, jsonNhanVat.CapHoangKimNhanVat);
        string iconName = string.Format("icon_hang{0}", nhanvatConfig.Hang);
        endHangIcon.spriteName = iconName;
        endLvlLabel.text = jsonNhanVat.Level.ToString();

        NhanVat nhanVat = new NhanVat(jsonNhanVat.Name, jsonNhanVat.Level, 0);
        nhanVat.BoTroCong = jsonNhanVat.Cong;
        nhanVat.BoTroMau = jsonNhanVat.Mau + jsonNhanVat.DanDuocTiemLuc;
        nhanVat.BoTroThu = jsonNhanVat.Thu;
        nhanVat.BoTroNoiLuc = jsonNhanVat.Noicong;

        int mau = (int)nhanVat.GetMau();
        int cong = (int)nhanVat.GetCong();
        int thu = (int)nhanVat.GetThu();
        int noiLuc = (int)nhanVat.GetNoiLuc();

        endOldMau.text = mau.ToString();
        endOldCong.text = cong.ToString();
        endOldThu.text = thu.ToString();
        endOldNoiLuc.text = noiLuc.ToString();

        // New values start equal to the old ones, and only the stats the response names are
        // changed below.
        endNewMau.text = mau.ToString();
        endNewCong.text = cong.ToString();
        endNewThu.text = thu.ToString();
        endNewNoiLuc.text = noiLuc.ToString();        
        
        // bottom container
        HTTPGetUserInfoResponse.vatphamtieuthu jsonBoiDuongDan = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_BoiDuongDan");
        
        int boiDuongdanQuantity = 0;
        if (jsonBoiDuongDan != null)
        {
            boiDuongdanQuantity = jsonBoiDuongDan.Quantity;
        }

        endBoiDuongDan.text = boiDuongdanQuantity.ToString();

        // Change labels are cleared so that stats left untouched show nothing.
        endChangeMau.text = string.Empty;
        endChangeCong.text = string.Empty;
        endChangeThu.text = string.Empty;
        endChangeNoiLuc.text = string.Empty;


        // For example, with cong 500, LoaiTru Cong and DiemTru 12, the new value is 488 and the
        // change label is "[FF0000]-12[-]", which is NGUI colour markup for red.
        if (response.LoaiTru == ChiSoCoBan.Mau)
        {
            endNewMau.text = (mau- response.DiemTru).ToString();
            endChangeMau.text = string.Format("[FF0000]-{0}[-]", response.DiemTru);
        }
        else if (response.LoaiTru == ChiSoCoBan.Cong)
        {
            endNewCong.text = (cong - response.DiemTru).ToString();
            endChangeCong.text = string.Format("[FF0000]-{0}[-]", response.DiemTru);
        }
        else if (response.LoaiTru == ChiSoCoBan.Thu)
        {
            endNewThu.text = (thu - response.DiemTru).ToString();
            endChangeThu.text = string.Format("[FF0000]-{0}[-]", response.DiemTru);
        }
        else if (response.LoaiTru == ChiSoCoBan.NoiLuc)
        {
            endNewNoiLuc.text = (noiLuc - response.DiemTru).ToString();
            endChangeNoiLuc.text = string.Format("[FF0000]-{0}[-]", response.DiemTru);
        }


        // Applied after the deduction. If LoaiCong names the same stat, both labels are
        // overwritten: mau 1200 with DiemTru 30 and DiemCong 50, both on Mau, shows 1250 and +50.
        if (response.LoaiCong == ChiSoCoBan.Mau)
        {
            endNewMau.text = (mau + response.DiemCong).ToString();
            endChangeMau.text = string.Format("[00FF00]+{0}[-]", response.DiemCong);
        }
        else if (response.LoaiCong == ChiSoCoBan.Cong)
        {
            endNewCong.text = (cong + response.DiemCong).ToString();
            endChangeCong.text = string.Format("[00FF00]+{0}[-]", response.DiemCong);
        }
        else if (response.LoaiCong == ChiSoCoBan.Thu)
        {
            endNewThu.text = (thu + response.DiemCong).ToString();
            endChangeThu.text = string.Format("[00FF00]+{0}[-]", response.DiemCong);
        }
        else if (response.LoaiCong == ChiSoCoBan.NoiLuc)
        {
            endNewNoiLuc.text = (noiLuc + response.DiemCong).ToString();
            endChangeNoiLuc.text = string.Format("[00FF00]+{0}[-]", response.DiemCong);
        }
    }

    public void OnSelectBoiDuong(bool isActive)
    {
        // A toggle group also reports false for the option turned off. Only the newly active
        // option sets isX10 and loaiBoiDuong.
        if (!isActive)
        {
            return;
        }

        this.isX10 = false;
        this.loaiBoiDuong = HTTPStartBoiDuongNVRequest.LoaiBoiDuong.BoiDuongThuong;
    }

    public void OnSelectBoiDuong10(bool isActive)
    {
        if (!isActive)
        {
            return;
        }

        this.isX10 = true;
        this.loaiBoiDuong = HTTPStartBoiDuongNVRequest.LoaiBoiDuong.BoiDuongThuong;
    }

    public void OnSelectBoiDuongVang(bool isActive)
    {
        if (!isActive)
        {
            return;
        }

        this.isX10 = false;
        this.loaiBoiDuong = HTTPStartBoiDuongNVRequest.LoaiBoiDuong.BoiDuongCaoCap;
    }

    public void OnSelectBoiDuongVang10(bool isActive)
    {
        if (!isActive)
        {
            return;
        }

        this.isX10 = true;
        this.loaiBoiDuong = HTTPStartBoiDuongNVRequest.LoaiBoiDuong.BoiDuongCaoCap;
    }

    public void OnBoiDuongClick()
    {
        // Costs: plain is 0 vang and 5 pills, and CaoCap is 1 vang and 5 pills. x10 multiplies
        // vang by 5 and pills by 10, so CaoCap x10 needs 5 vang and 50 pills.
        int vang = 0;
        if (loaiBoiDuong == HTTPStartBoiDuongNVRequest.LoaiBoiDuong.BoiDuongCaoCap)
        {
            vang = 1;
        }

        int thucan = 5;
        if (isX10)
        {
            vang *= 5;
            thucan *= 10;
        }

        // The pill count is read from the start view label that SyncWithNetworkData fills, not
        // from user data.
        int thucanHaveInt = int.Parse(this.startBoiDuongDan.text);

        if (thucanHaveInt < thucan)
        {
            MessagePopup.Create("Không đủ bồi dưỡng đan");
            return;
        }

        // The request is sent only when CheckVang(vang) returns true, and its reply goes to
        // WaitForStartBoiDuongNhanVat.
        if (HTTP.Instance.UserInfo.CheckVang(vang))
        {
            HTTP.Instance.StartBoiDuongNhanVat(HTTP.Instance.WaitForStartBoiDuongNhanVat, nhanVatID,
                this.boiDuongDanID, this.isX10, this.loaiBoiDuong);
        }
    }

    public void OnBackClick()
	{	
		GameManager.Instance.ActiveForm = FormName.NhanVatForm;
	}

    public void OnTiepNhanClick()
    {
        // Sends only the character id, with the reply handled by WaitForEndBoiDuongNhanVat.
        HTTP.Instance.EndBoiDuongNhanVat(HTTP.Instance.WaitForEndBoiDuongNhanVat, nhanVatID);        
    }

    public void OnKhongNhanClick()
    {
        // Returns to the start view and reloads its labels without sending any request.
        NGUITools.SetActive(startGroup, true);
        NGUITools.SetActive(endGroup, false);
        SyncWithNetworkData();
        
    }

	public override void OnDeactive()
	{
		base.OnDeactive();		   		
	}
}
