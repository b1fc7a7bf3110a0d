/*
 * Shows one dragon pearl's stats, its Long khí charge countdown and the actions that act on it.
 * Create looks up or receives the pearl data, replaces any existing popup and calls CreateUI.
 * CreateUI toggles the buttons for info-only or full mode, fills the stat labels from a LongChau
 * built on the data, and sets the countdown and slider; only after that does Update start
 * refreshing the countdown once a second. The action handlers hand the pearl ID to another form or
 * send a charge request, and UpdateUI rebuilds the view from the current user data in the same
 * mode.
 */
using UnityEngine;

public class LongChauPopup : MonoBehaviour {
	public static LongChauPopup instance = null;
	public LongChauItem m_longChauItem;
	public GameObject m_doiLongChauBtn;
	public GameObject m_boiDuongBtn;
	public GameObject m_thangHangBtn;
	public GameObject m_thoatBtn;

	public GameObject m_napKhiBtn;
	public GameObject m_dayKhiBtn;
	public GameObject m_longKhiGroup;

	public UILabel m_chiSoCong;
	public UILabel m_chiSoThu;
	public UILabel m_chiSoNoiLuc;
	public UILabel m_chiSoMau;
	public UILabel m_chiSoNeTranh;
	public UILabel m_chiSoChinhXac;
	public UILabel m_chiSoBaoKich;
	public UILabel m_chiSoPhongBao;
	public UILabel m_chiSoPhanDon;
	public UILabel m_chiSoPhaPhan;

	public UILabel m_maxLongKhi;
	public UILabel m_timeRemaining;
	public UILabel m_longKhiLabel;
	public UISlider m_longKhiSlider;
	
	public UILabel m_longLucCoBan;
	public UILabel m_longLucNangCao;
    
	private HTTPGetUserInfoResponse.longchau m_longChauData;

	/// <summary>
	/// Accumulates frame time so the countdown label is recomputed once per second.
	/// </summary>
	private float m_timeUpdateRefresh = 0;

	private bool m_onlyShowInfo = true;
	/// <summary>
	/// Set at the end of CreateUI; Update does nothing before then, because m_longChauData would
	/// still be unset.
	/// </summary>
	private bool m_hasSetupGUI = false;


	public static void Release() {
		if (instance != null)
        {
			Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	void OnCloseClick() {
		Release();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(m_hasSetupGUI) {
			m_timeUpdateRefresh += Time.deltaTime;
			if(m_timeUpdateRefresh >= 1) {
				// Subtracting instead of zeroing keeps the leftover fraction, so ticks stay one
				// second apart on average.
				m_timeUpdateRefresh -= 1;
				// Each point of LongKhiAn lasts 30 minutes: LongKhiAn 3 gives 5400 seconds, so the
				// charge ends 1.5 hours after ThoiGianAn. The int cast drops any fraction of a
				// second.
				System.TimeSpan plusDate = new System.TimeSpan(0, 0, (int)(m_longChauData.LongKhiAn*30*60) );
				System.DateTime endDate = m_longChauData.ThoiGianAn + plusDate;
				System.TimeSpan remaingnTime = endDate - HTTP.Instance.UserInfo.GetServerTimeNow();
				if(remaingnTime.TotalSeconds > 0) {
					// Days appear only when at least one full day remains.
					if(remaingnTime.Days > 0) {
						m_timeRemaining.text = string.Format("{0}d {1}h {2}' {3}''", remaingnTime.Days, remaingnTime.Hours, remaingnTime.Minutes, remaingnTime.Seconds);
					}
					else {
						m_timeRemaining.text = string.Format("{0}h {1}' {2}''", remaingnTime.Hours, remaingnTime.Minutes, remaingnTime.Seconds);
					}
				}
				else {
					// Once the end time has passed, the label shows zero instead of a negative
					// time.
					m_timeRemaining.text = "0h 0' 0''";
				}
			}
		}
	}
	

	public static void Create(int longChauID, bool onlyShowInfo = true) {
		// Find gives null when no pearl has this ID, and CreateUI then closes the new popup.
		HTTPGetUserInfoResponse.longchau longChauData = HTTP.Instance.UserInfo.Data.LongChau.Find(delegate(HTTPGetUserInfoResponse.longchau e) {
            return e.ID == longChauID;
        });
		
		LongChauPopup.Create(longChauData, onlyShowInfo);
	}

	public static void Create(HTTPGetUserInfoResponse.longchau longChauData, bool onlyShowInfo = true) {	
		Release();
		instance = ((GameObject)(GameObject)Instantiate(Resources.Load("Prefab/GUI/Popup/LongChauPopup"))).GetComponent<LongChauPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1, 1, 1);
		instance.transform.localPosition = new Vector3(0, 0, -80);
		instance.CreateUI(longChauData, onlyShowInfo);
	}

	/// <summary>
	/// Re-reads the pearl from HTTP.Instance.UserInfo so changed data shows, keeping the current
	/// info-only setting.
	/// </summary>
	public void UpdateUI(int longChauID) {
		HTTPGetUserInfoResponse.longchau longChauData = HTTP.Instance.UserInfo.Data.LongChau.Find(delegate(HTTPGetUserInfoResponse.longchau e) {
            return e.ID == longChauID;
        });

		this.CreateUI(longChauData, m_onlyShowInfo);
	}


	public void CreateUI(HTTPGetUserInfoResponse.longchau longChauData, bool onlyShowInfo) {
		// Missing data closes the popup instead of showing empty labels.
		if (longChauData == null) {
            Release();
			return;
		}
		m_longChauData = longChauData;
		m_onlyShowInfo = onlyShowInfo;

		// Info-only mode shows only the exit button; full mode shows the actions and the Long khí
		// group instead.
		if (m_onlyShowInfo) {
            m_doiLongChauBtn.SetActive(false);
            m_boiDuongBtn.SetActive(false);
            m_thangHangBtn.SetActive(false);
            m_thoatBtn.SetActive(true);
            m_napKhiBtn.SetActive(false);
            m_dayKhiBtn.SetActive(false);
            m_longKhiGroup.SetActive(false);
		}
		else {
            m_doiLongChauBtn.SetActive(true);
            m_boiDuongBtn.SetActive(true);
            m_thangHangBtn.SetActive(true);
            m_thoatBtn.SetActive(false);
            m_napKhiBtn.SetActive(true);
            m_dayKhiBtn.SetActive(true);
            m_longKhiGroup.SetActive(true);
		}

		// When opened from LongChauForm, the two charge buttons are shown even in info-only mode.
		if (GameManager.Instance.ActiveForm == FormName.LongChauForm) {
            m_napKhiBtn.SetActive(true);
            m_dayKhiBtn.SetActive(true);
		}
		
		m_longChauItem.Set(m_longChauData, false); 
		LongChau longChau = new LongChau(m_longChauData);
		
		// Stats are truncated to whole numbers; the last six are shown with a percent sign.
		int mau = (int)longChau.GetMau();
		int cong = (int)longChau.GetCong();
		int thu = (int)longChau.GetThu();
		int noiLuc = (int)longChau.GetNoiLuc();
		int neTranh = (int)longChau.GetTranhNe();
		int ChinhXac = (int)longChau.GetChinhXac();
		int baoKich = (int)longChau.GetBaoKich();
		int phongBao = (int)longChau.GetPhongBao();
		int phanDon = (int)longChau.GetPhanKich();
		int phaPhan = (int)longChau.GetPhaPhan();

		m_chiSoCong.text = cong.ToString();
		m_chiSoThu.text = thu.ToString();
		m_chiSoNoiLuc.text = noiLuc.ToString();
		m_chiSoMau.text = mau.ToString();
		m_chiSoNeTranh.text = neTranh.ToString()+"%";
		m_chiSoChinhXac.text = ChinhXac.ToString()+"%";
		m_chiSoBaoKich.text = baoKich.ToString()+"%";
		m_chiSoPhongBao.text = phongBao.ToString()+"%";
		m_chiSoPhanDon.text = phanDon.ToString()+"%";
		m_chiSoPhaPhan.text = phaPhan.ToString()+"%";

		// The Long khí count is the quantity of the VP_LongKhi consumable, or 0 if the player has
		// none.
		if (!m_onlyShowInfo) {
            HTTPGetUserInfoResponse.vatphamtieuthu vatPhamTieuThu = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e) {
                return e.Name == "VP_LongKhi";
            });

            if (vatPhamTieuThu != null) {
                m_longKhiLabel.text = vatPhamTieuThu.Quantity.ToString();
            }
            else {
                m_longKhiLabel.text = "0";
            }
		}

		System.TimeSpan plusDate = new System.TimeSpan(0, 0, (int)(m_longChauData.LongKhiAn*30*60) );
		System.DateTime endDate = m_longChauData.ThoiGianAn + plusDate;
		System.TimeSpan remaingnTime = endDate - HTTP.Instance.UserInfo.GetServerTimeNow();
		float currentLongKhi = 0;
		if(remaingnTime.TotalSeconds > 0) {
			if(remaingnTime.Days > 0) {
				m_timeRemaining.text = string.Format("{0}d {1}h {2}' {3}''", remaingnTime.Days, remaingnTime.Hours, remaingnTime.Minutes, remaingnTime.Seconds);
			}
			else {
				m_timeRemaining.text = string.Format("{0}h {1}' {2}''", remaingnTime.Hours, remaingnTime.Minutes, remaingnTime.Seconds);
			}
			// Charge left is counted in 30-minute points, so 45 minutes remaining gives 1.5; with
			// a max of 10 the slider shows 0.15.
			currentLongKhi = (float)remaingnTime.TotalMinutes/30.0f;
		}
		else {
			m_timeRemaining.text = "0h 0' 0''";
		}
		// The maximum depends on the pearl's Hang.
		int maxLongKhi = ConfigManager.instance.LongChauGetMaxDiemLongKhi(m_longChauData.Hang);
		m_maxLongKhi.text = maxLongKhi.ToString();
		m_longKhiSlider.sliderValue = currentLongKhi/maxLongKhi;
	
		// A positive ID shows the pearl's own values; otherwise a range of possible values is
		// shown.
		if(m_longChauData.ID > 0) {
			m_longLucCoBan.text = m_longChauData.TiemLucHeSo.ToString();
			m_longLucNangCao.text = m_longChauData.TiemLucPhanTram.ToString()+"%";
		}
		else {
		
			int minTiemLucHeSo = 0;
			int maxTiemLucHeSo = 0;
			int minTiemLucPhanTram = 0;
			int maxTiemLucPhanTram = 0;

			if (GameManager.Instance.ActiveForm == FormName.LuyenChauForm) {
				ConfigManager.instance.LongChauGetRandomTiemLucHeSo(m_longChauData.Hang, ref minTiemLucHeSo, ref maxTiemLucHeSo);
				ConfigManager.instance.LongChauGetRandomTiemLucPhanTram(m_longChauData.Hang, ref minTiemLucPhanTram, ref maxTiemLucPhanTram);
				// The upper bound of each range is shown minus one, so a config range of 5 to 10
				// reads +5 - 9.
				m_longLucCoBan.text = string.Format("+{0} - {1}", minTiemLucHeSo, maxTiemLucHeSo - 1);
				m_longLucNangCao.text = string.Format("+{0}% - {1}%", minTiemLucPhanTram, maxTiemLucPhanTram - 1);
			}
			else {
				// Adds up the ranges returned over Hang passes and shows the totals without
				// subtracting one; Hang 0 leaves every bound at 0.
				for (int index = 1; index <= m_longChauData.Hang; index++) {
					int minHeSo = 0;
					int maxHeSo = 0;

					ConfigManager.instance.LongChauGetRandomTiemLucHeSo(index, ref minHeSo, ref maxHeSo);
					minTiemLucHeSo += minHeSo;
					maxTiemLucHeSo += maxHeSo;
					ConfigManager.instance.LongChauGetRandomTiemLucPhanTram(index, ref minHeSo, ref maxHeSo);
					minTiemLucPhanTram += minHeSo;
					maxTiemLucPhanTram += maxHeSo;
				}
				
				m_longLucCoBan.text = string.Format("{0} - {1}", minTiemLucHeSo, maxTiemLucHeSo);
				m_longLucNangCao.text = string.Format("{0}% - {1}%", minTiemLucPhanTram, maxTiemLucPhanTram);
			}
		}

		// Set last so Update reads the countdown data only after it is in place.
		m_hasSetupGUI = true;
	}

	/// <summary>
	/// Passes the pearl ID to LongChauBoiDuongForm before making it the active form, then closes
	/// the popup.
	/// </summary>
	void BoiDuongBtnClick() {
		LongChauBoiDuongForm boiDuongForm = (LongChauBoiDuongForm)GameManager.Instance.FormDictionary[FormName.LongChauBoiDuongForm];
		boiDuongForm.Set(m_longChauData.ID);
		GameManager.Instance.ActiveForm = FormName.LongChauBoiDuongForm;
		Release();
	}

	/// <summary>
	/// Same hand-off as BoiDuongBtnClick, but to LuyenChauForm.
	/// </summary>
	void LuyenChauBtnClick() {
		LuyenChauForm luyenChauForm = (LuyenChauForm)GameManager.Instance.FormDictionary[FormName.LuyenChauForm];
		luyenChauForm.Set(m_longChauData.ID);
		GameManager.Instance.ActiveForm = FormName.LuyenChauForm;
		Release();
	}

	/// <summary>
	/// Opens LongChauForm in swap mode, aimed at where this pearl sits: its ThienLongTran slot
	/// index when it is in one, otherwise the character wearing it.
	/// </summary>
	void DoiLongChauBtnClick() {
		LongChauForm longChauForm = (LongChauForm)GameManager.Instance.FormDictionary[FormName.LongChauForm];
		longChauForm.SelectStyle = LongChauForm.ESelectStyle.ES_DOI_LONG_CHAU;
		longChauForm.IsSelect = true;
		if (HTTP.Instance.UserInfo.IsLCInThienLongTran(m_longChauData.ID) >= 0) {
			longChauForm.TargetSlotIndex = HTTP.Instance.UserInfo.IsLCInThienLongTran(m_longChauData.ID);
		}
		else if (m_longChauData.EquipNhanVatID > 0) {
			longChauForm.TargetNhanVatId = m_longChauData.EquipNhanVatID;
		} else {
			// If the pearl is neither in a slot nor equipped, this popup stays open and the form
			// is not activated, although its select style and IsSelect are already set.
			return;
		}
		GameManager.Instance.ActiveForm = FormName.LongChauForm;
		Release();
	}

	/// <summary>
	/// Sends a charge request of the given type for this pearl only when the player holds at least
	/// one VP_LongKhi, with the reply going to HTTP.Instance.WaitForNapKhiLongChau; otherwise a
	/// message popup is shown.
	/// </summary>
	private void NapKhiLongChau(ELoaiBoiDuong loaiNap) {
		HTTPGetUserInfoResponse.vatphamtieuthu vatPhamTieuThu = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e) {
            return e.Name == "VP_LongKhi";
        });
		
        if (vatPhamTieuThu != null) {
			if (vatPhamTieuThu.Quantity > 0) {
				HTTPNapKhiLongChauRequest request = new HTTPNapKhiLongChauRequest();
				request.LoaiNap = loaiNap;
				request.VatPhamID = vatPhamTieuThu.ID;
				request.LongChauID = m_longChauData.ID;
				
				HTTP.Instance.RequestNapKhiLongChau(request, HTTP.Instance.WaitForNapKhiLongChau);
			}
			else {
				MessagePopup.Create("Chưởng môn đã hết Long khí");
			}
		}
		else {
			MessagePopup.Create("Chưởng môn đã hết Long khí");
		}
	}

	/// <summary>
	/// The two charge buttons differ only in the ELoaiBoiDuong they send.
	/// </summary>
	void NapKhiBtnClick() {
		NapKhiLongChau(ELoaiBoiDuong.EBoiDuongThuong);
	}

	void DayKhiBtnClick() {
		NapKhiLongChau(ELoaiBoiDuong.EBoiDuongCaoCap);
	}
}
