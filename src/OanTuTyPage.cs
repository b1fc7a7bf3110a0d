/*
 * Runs a rock-paper-scissors event page. It shows one of two scenes depending on the server's
 * event status, lists up to four stake slots gated by the player's VIP level, and counts down to
 * the next slot refresh. SyncWithNetworkData redraws from the last cached response and asks the
 * server for a new one, which then reaches UpdateGUI. A stake click checks that the player owns a
 * matching unequipped level-1 item, stores its ID and type, and opens the choice popup. A choice
 * sends the request, and ShowOanTuTi plays the animation and fills the result popup that
 * AnimFinish later reveals.
 */
using UnityEngine;

public class OanTuTyPage : MonoBehaviour {
	
	public GameObject m_oanTuTyScene;
	public GameObject m_danhCuopScene;
	public GameObject m_xuxiPopup;
	public GameObject m_thuongXuxiPopup;
	public GameObject m_giangHoPopup;
	public OanTuTiAnim m_oanTuTiAnim;
	
	public UILabel m_timeLabel;
	public UILabel m_xuxiLabel;
	public UILabel m_thuongXuxiLabel;
	public OtherAvatar m_datCuocBT;
	public OtherAvatar m_thangCuocBT;
	public OtherAvatar m_datCuocVIP2;
    public OtherAvatar m_thangCuocVIP2;
    public OtherAvatar m_datCuocVIP4;
    public OtherAvatar m_thangCuocVIP4;
    public OtherAvatar m_datCuocFB;
    public OtherAvatar m_thangCuocFB;
	public OtherAvatar m_thuongXuxiAvatar;
	
	public UILabel m_datCuocBTName;
	public UILabel m_thangCuocBTName;
	public UILabel m_datCuocVIP2Name;
    public UILabel m_thangCuocVIP2Name;
    public UILabel m_datCuocVIP4Name;
    public UILabel m_thangCuocVIP4Name;
    public UILabel m_datCuocFBName;
    public UILabel m_thangCuocFBName;
	public UILabel m_thuongXuxiAvatarName;
	
	public GameObject m_thuongXuxiGapDoi;
	public GameObject m_thuongXuxiHoa;
	public GameObject m_thuongXuxiThua;
	
	/// <summary>
	/// Server time at which the stake slots refresh. SetDatCuocGUI sets it to the response's
	/// RefreshTime plus six hours, and Update counts down to it.
	/// </summary>
	private System.DateTime m_nextRefreshTime = new System.DateTime(0);
	private HTTPEventOanTuTiDanhCuopResponse m_danhCuopResponse;
	private HTTPGetEventOanTuTiResponse m_oanTuTiResponse;
	/// <summary>
	/// Item in the chosen slot, kept so ShowOanTuTi can show what was lost.
	/// </summary>
	private HTTPGetEventOanTuTiResponse.vatpham m_vatphamXuxi;
	/// <summary>
	/// Whether the staked item is a skill or equipment. CheckVatPhamDatCuoc sets it, it is sent
	/// with the request, and it picks the config table used for the lost item's name.
	/// </summary>
	private HTTPEventOanTuTiRequest.Loai m_xuxiType;
	
	/// <summary>
	/// Frame time accumulated so the countdown label is rewritten once per whole second rather than
	/// every frame.
	/// </summary>
	private float m_timeUpdateRefresh = 0.0f;
	private int m_slotXuxi = 0;
	private int m_vatPhamID = 0;
	/// <summary>
	/// Numeric value of the player's choice, kept between the request and ShowOanTuTi so the result
	/// can be judged as a win, draw or loss.
	/// </summary>
	private int m_playerXuxi = 0;
	private int m_playerVIP = 0;
	/// <summary>
	/// Set before a request is sent and cleared by UpdateGUI or ShowOanTuTi, so taps made while a
	/// request is pending do nothing.
	/// </summary>
	private bool m_inRequest = false;
	
	void Start()
	{
		m_xuxiLabel.text = Localization.instance.Get("OTTXuxiDesc");
		// Gives the lost-item field a default value before any stake slot is clicked.
		m_vatphamXuxi = new HTTPGetEventOanTuTiResponse.vatpham();
	}
	
	// Update is called once per frame
	void Update()
	{
		// The countdown only ticks while the game scene is visible.
		if(m_oanTuTyScene.activeSelf)
		{
			m_timeUpdateRefresh += Time.deltaTime;
			
			if(m_timeUpdateRefresh >= 1.0f)
			{
				// Subtracting one second instead of resetting to zero keeps the leftover time, so
				// the label stays in step across many frames.
				m_timeUpdateRefresh -= 1.0f;
				
				System.TimeSpan time = m_nextRefreshTime - HTTP.Instance.UserInfo.GetServerTimeNow();
				// Only the hours, minutes and seconds parts are printed. For example, a refresh at
				// 18:00:00 read at 15:30:05 prints "2 : 29 : 55".
				m_timeLabel.text = string.Format("{0} : {1} : {2}", time.Hours, time.Minutes, time.Seconds);
			}
		}
	}
	
	void DanhCuopClick()
	{
		HTTP.Instance.GetEventOanTuTiDanhCuop(HTTP.Instance.WaitForGetEventOanTuTiDanhCuop);
	}
	
	public void SyncWithNetworkData()
	{
		// Redraws at once from the previous response so the page is filled while the new request
		// is pending. On the first open nothing is cached yet, so only the request is sent.
		if(m_oanTuTiResponse != null)
			UpdateGUI(m_oanTuTiResponse);
		
		HTTP.Instance.GetEventOanTuTi(HTTP.Instance.WaitForGetEventOanTuTi);
	}
	
	// update GUI after call server
	public void UpdateGUI(HTTPGetEventOanTuTiResponse response)
	{
		// Status zero shows the other scene in place of the game scene.
		if(response.Status == 0)
		{
			m_danhCuopScene.SetActive(true);
			m_oanTuTyScene.SetActive(false);
		}
		else
		{
			m_danhCuopScene.SetActive(false);
			m_oanTuTyScene.SetActive(true);
		}
		
		// Any reply to the event request clears the pending flag and closes every popup and the
		// animation, so the page returns to its idle state.
		m_inRequest = false;
		m_xuxiPopup.SetActive(false);
		m_thuongXuxiPopup.SetActive(false);
		m_giangHoPopup.SetActive(false);
		m_oanTuTiAnim.gameObject.SetActive(false);
		
		SetDatCuocGUI(response);
	}
	
	void SetDatCuocGUI(HTTPGetEventOanTuTiResponse response)
	{
		// The slot refresh time is the server's RefreshTime shifted by six hours.
		m_nextRefreshTime = response.RefreshTime;
		System.TimeSpan time = new System.TimeSpan(6, 0, 0);
		m_nextRefreshTime += time;
		
		m_oanTuTiResponse = response;
		// The VIP level is cached here, and the stake click handlers use this cached value for
		// their gates. Slots above the player's level are not redrawn.
		m_playerVIP = HTTP.Instance.UserInfo.Data.Account.Vip;
		
		// binh thuong
		SetAvatarDatCuoc(m_datCuocBT, m_datCuocBTName, m_thangCuocBT, m_thangCuocBTName, response.VatPham[0]);
		
		// VIP2
		if(m_playerVIP >= 2)
			SetAvatarDatCuoc(m_datCuocVIP2, m_datCuocVIP2Name, m_thangCuocVIP2, m_thangCuocVIP2Name, response.VatPham[1]);
		
		// VIP4
		if(m_playerVIP >= 4)
			SetAvatarDatCuoc(m_datCuocVIP4, m_datCuocVIP4Name, m_thangCuocVIP4, m_thangCuocVIP4Name, response.VatPham[2]);
		
		// VIP6
		if(m_playerVIP >= 6)
			SetAvatarDatCuoc(m_datCuocFB, m_datCuocFBName, m_thangCuocFB, m_thangCuocFBName, response.VatPham[3]);
	}
	
	/// <summary>
	/// Fills one slot: the stake avatar and name come from the item, and the reward avatar and
	/// amount come from Bac or Vang.
	/// </summary>
	void SetAvatarDatCuoc(OtherAvatar datCuocAvatar, UILabel datCuocName, OtherAvatar thangCuocAvatar, UILabel thangCuocName, HTTPGetEventOanTuTiResponse.vatpham vatpham)
	{
		// set langpe trang bi default
		datCuocAvatar.Set(vatpham.VatPhamName, false, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);
		
		// A name containing "VC_" is looked up in the skill config and any other name in the
		// equipment config. A missing key leaves the label's previous text.
		if(vatpham.VatPhamName.Contains("VC_"))
		{
			if(ConfigManager.instance.voCongCfgs.ContainsKey(vatpham.VatPhamName))
				datCuocName.text = ConfigManager.instance.voCongCfgs[vatpham.VatPhamName].TenHienThi;
		}
		else
		{
			if(ConfigManager.instance.trangBiCfgs.ContainsKey(vatpham.VatPhamName))
				datCuocName.text = ConfigManager.instance.trangBiCfgs[vatpham.VatPhamName].TenHienThi;
		}
		
		string avatarName;
		// Bac is checked before Vang, so a slot with both shows only Bac. The icon tier grows with
		// the amount; for example, 250000 Bac gives tier 2, and 45 Vang also gives tier 2.
		if(vatpham.Bac > 0)
		{
			if(vatpham.Bac >= 500000)
				avatarName = "OtherAvatar_Bac_3";
			else if(vatpham.Bac >= 100000)
				avatarName = "OtherAvatar_Bac_2";
			else
				avatarName = "OtherAvatar_Bac_1";
			
			thangCuocName.text = vatpham.Bac.ToString() + " Bạc";
		}
		else if(vatpham.Vang > 0)
		{
			if(vatpham.Vang >= 50)
				avatarName = "OtherAvatar_Vang_3";
			else if(vatpham.Vang >= 40)
				avatarName = "OtherAvatar_Vang_2";
			else
				avatarName = "OtherAvatar_Vang_1";
			
			thangCuocName.text = vatpham.Vang.ToString() + " KNB";
		}
		else
			avatarName = string.Empty;
		
		// When neither amount is positive, the reward avatar gets an empty name and the amount
		// label keeps its old text.
		thangCuocAvatar.Set(avatarName, true, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);
	}
	
	// update GUI after call server
	public void UpdateDanhCuop(HTTPEventOanTuTiDanhCuopResponse response)
	{
		// Only stored here. ShowPhanThuongDanhCuop reads its reward list later, so this must run
		// before that method.
		m_danhCuopResponse = response;
	}
	
	public void ShowPhanThuongDanhCuop()
	{
		DanhSachPhanThuongPopup.Create(Localization.instance.Get("OTTDanhCuopLabel"), 
			Localization.instance.Get("OTTDanhCuopDesc"), 
			m_danhCuopResponse.PhanThuong);
		
		// After the reward list popup is created, the page switches to the game scene.
		m_danhCuopScene.SetActive(false);
		m_oanTuTyScene.SetActive(true);
	}
	
	// Xuxi
	void CheckVatPhamDatCuoc(int slot)
	{
		// Stored before the ownership check, so it changes even when the player owns no matching
		// item.
		m_vatphamXuxi = m_oanTuTiResponse.VatPham[slot];
		if(m_oanTuTiResponse.VatPham[slot].VatPhamName.Contains("VC_"))
		{
			// Only a level-1 copy that is not equipped on a character (EquipNhanVatID zero) can be
			// staked. List.Find returns the first such copy.
			HTTPGetUserInfoResponse.vocong vocong = HTTP.Instance.UserInfo.Data.VoCong.Find(e => e.Name == m_oanTuTiResponse.VatPham[slot].VatPhamName && e.Level == 1 && e.EquipNhanVatID == 0);
			
			if(vocong != null)
			{
				m_xuxiPopup.SetActive(true);
				m_vatPhamID = vocong.ID;
				m_xuxiType = HTTPEventOanTuTiRequest.Loai.VoCong;
			}
			else
			{
				// With no eligible item, the other popup opens and no ID or type is stored, so the
				// values from the previous check remain.
				m_giangHoPopup.SetActive(true);
			}
		}
		else
		{
			HTTPGetUserInfoResponse.trangbi trangbi = HTTP.Instance.UserInfo.Data.TrangBi.Find(e => e.Name == m_oanTuTiResponse.VatPham[slot].VatPhamName && e.Level == 1 && e.EquipNhanVatID == 0);
			
			if(trangbi != null)
			{
				m_xuxiPopup.SetActive(true);
				m_vatPhamID = trangbi.ID;
				m_xuxiType = HTTPEventOanTuTiRequest.Loai.TrangBi;
			}
			else
			{
				m_giangHoPopup.SetActive(true);
			}
		}
	}
	
	void OnGiangHo()
	{
		// Switches the active form; this is reached from the popup shown when no eligible item is
		// owned.
		HTTP.Instance.GameMg.ActiveForm = FormName.GiangHoForm;
	}
	
	void DatCuocBTClick()
	{
		m_slotXuxi = 0;
		CheckVatPhamDatCuoc(m_slotXuxi);
	}
	
	void DatCuocVIP2Click()
	{
		// These are the same VIP thresholds that SetDatCuocGUI uses, so only filled slots can be
		// staked. Slot numbers match the VatPham indexes.
		if(m_playerVIP >= 2)
		{
			m_slotXuxi = 1;
			CheckVatPhamDatCuoc(m_slotXuxi);
		}
	}
	
	void DatCuocVIP4Click()
	{
		if(m_playerVIP >= 4)
		{
			m_slotXuxi = 2;
			CheckVatPhamDatCuoc(m_slotXuxi);
		}
	}
	
	void DatCuocFBClick()
	{
		if(m_playerVIP >= 6)
		{
			m_slotXuxi = 3;
			CheckVatPhamDatCuoc(m_slotXuxi);
		}
	}
	
	void RequestEventOanTuTi(HTTPEventOanTuTiRequest.GiaTriXuXi giaTriXuXi)
	{
		HTTPEventOanTuTiRequest request = new HTTPEventOanTuTiRequest();
		// Uses the ID, slot and type stored by the last CheckVatPhamDatCuoc.
		request.VatPhamID = m_vatPhamID;
		request.VatPhamSlot = m_slotXuxi;
		request.XuxiGiaTri = giaTriXuXi;
		request.XuXiType = m_xuxiType;

		// The request enum's number is kept, and ShowOanTuTi casts it to the response enum. Both
		// enums must therefore number the three choices the same way.
		m_playerXuxi = (int)request.XuxiGiaTri;
		
		HTTP.Instance.RequestEventOanTuTi(request, HTTP.Instance.WaitForRequestEventOanTuTi);
	}
	
	void XuXiKeoClick()
	{
		if(!m_inRequest)
		{
			m_inRequest = true;
			RequestEventOanTuTi(HTTPEventOanTuTiRequest.GiaTriXuXi.KEO);
		}
	}
	
	void XuXiBuaClick()
	{
		if(!m_inRequest)
		{
			m_inRequest = true;
			RequestEventOanTuTi(HTTPEventOanTuTiRequest.GiaTriXuXi.BUA);
		}
	}
	
	void XuXiBaoClick()
	{
		if(!m_inRequest)
		{
			m_inRequest = true;
			RequestEventOanTuTi(HTTPEventOanTuTiRequest.GiaTriXuXi.BAO);
		}
	}
	
	void OnCloseThuongXuxi()
	{
		m_thuongXuxiPopup.SetActive(false);
	}
	
	void OnCloseXuxi()
	{
		m_xuxiPopup.SetActive(false);
	}
	
	void OnCloseGiangHo()
	{
		m_giangHoPopup.SetActive(false);
	}
	
	public void ShowOanTuTi(HTTPGetEventOanTuTiResponse response)
	{
		m_xuxiPopup.SetActive(false);
		m_oanTuTiAnim.gameObject.SetActive(true);
		// The animation receives both choices. When it ends, AnimFinish hides it and shows the
		// result popup that is filled in below.
		m_oanTuTiAnim.PlayAnimXuXi((HTTPGetEventOanTuTiResponse.GiaTriXuXi)m_playerXuxi, response.XuxiGiaTri);
		
		// logic thuong xuxi
		if((m_playerXuxi == 1 && response.XuxiGiaTri == HTTPGetEventOanTuTiResponse.GiaTriXuXi.KEO) ||
			(m_playerXuxi == 0 && response.XuxiGiaTri == HTTPGetEventOanTuTiResponse.GiaTriXuXi.BAO) ||
			(m_playerXuxi == 2 && (int)response.XuxiGiaTri == 0))
		{
			// xuxi thua
			m_thuongXuxiAvatar.Set(m_vatphamXuxi.VatPhamName, false, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);
			// On a loss, the popup shows the staked item, and its name comes from the table that
			// matches m_xuxiType.
			m_thuongXuxiLabel.text = Localization.instance.Get("OTTThuongXuxiThuaDesc");
			m_thuongXuxiGapDoi.SetActive(false);
			m_thuongXuxiHoa.SetActive(false);
			m_thuongXuxiThua.SetActive(true);
			
			if(m_xuxiType == HTTPEventOanTuTiRequest.Loai.VoCong)
			{
				if(ConfigManager.instance.voCongCfgs.ContainsKey(m_vatphamXuxi.VatPhamName))
					m_thuongXuxiAvatarName.text = ConfigManager.instance.voCongCfgs[m_vatphamXuxi.VatPhamName].TenHienThi;
			}
			else if(m_xuxiType == HTTPEventOanTuTiRequest.Loai.TrangBi)
			{
				if(ConfigManager.instance.trangBiCfgs.ContainsKey(m_vatphamXuxi.VatPhamName))
					m_thuongXuxiAvatarName.text = ConfigManager.instance.trangBiCfgs[m_vatphamXuxi.VatPhamName].TenHienThi;
			}
		}
		else
		{
			// xuxi hoa/thang
			if(m_playerXuxi == (int)response.XuxiGiaTri)
			{
				m_thuongXuxiLabel.text = Localization.instance.Get("OTTThuongXuxiHoaDesc");
				m_thuongXuxiGapDoi.SetActive(false);
				m_thuongXuxiHoa.SetActive(true);
				m_thuongXuxiThua.SetActive(false);
			}
			else
			{
				m_thuongXuxiLabel.text = Localization.instance.Get("OTTThuongXuxiThangDesc");
				m_thuongXuxiGapDoi.SetActive(true);
				m_thuongXuxiHoa.SetActive(false);
				m_thuongXuxiThua.SetActive(false);
			}
			
			
			// On a draw or win, the reward comes from this response and uses the same Bac-first
			// tiers as the slot rewards. If both amounts are zero, the avatar and name are left as
			// before.
			string avatarName;
			if(response.Bac > 0)
			{
				if(response.Bac >= 500000)
					avatarName = "OtherAvatar_Bac_3";
				else if(response.Bac >= 100000)
					avatarName = "OtherAvatar_Bac_2";
				else
					avatarName = "OtherAvatar_Bac_1";
				
				m_thuongXuxiAvatarName.text = response.Bac.ToString() + " Bạc";
				m_thuongXuxiAvatar.Set(avatarName, true, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);
			}
			else if(response.Vang > 0)
			{
				if(response.Vang >= 50)
					avatarName = "OtherAvatar_Vang_3";
				else if(response.Vang >= 40)
					avatarName = "OtherAvatar_Vang_2";
				else
					avatarName = "OtherAvatar_Vang_1";
				
				m_thuongXuxiAvatarName.text = response.Vang.ToString() + " KNB";
				m_thuongXuxiAvatar.Set(avatarName, true, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);
			}
		}
		
		// The result response also carries the next slots and refresh time, so the slots are
		// redrawn and the pending flag is cleared here instead of in UpdateGUI.
		SetDatCuocGUI(response);
		m_inRequest = false;
	}
	
	void AnimFinish()
	{
		// The result popup appears only after the animation is done.
		m_oanTuTiAnim.gameObject.SetActive(false);
		m_thuongXuxiPopup.SetActive(true);
	}
}
