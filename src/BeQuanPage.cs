/*
 * Shows one character's BeQuan session: the selected character, its default martial skill, a
 * countdown to the session end, and the buttons to start or finish. SyncWithNetworkData or the
 * NhanVatBeQuanID setter picks the character and calls SetupGUI, which sets what is visible.
 * Update runs the countdown while m_isBeQuan is set and switches to the finish button when time
 * runs out. The click handlers check requirements and send the start or finish request, or open
 * the team selection form to choose a character.
 */
using System;
using UnityEngine;

public class BeQuanPage : MonoBehaviour {

	public UIButton m_bequanBt;
	public UIButton m_xuatquanBt;
	public UIPanel m_timePanel;
	public UILabel m_timeLabel;
	public NhanVatAvatar m_nhanVatAvatar;
	public UILabel m_nhanVatName;
	public OtherAvatar m_voCongAvatar;
	public UILabel m_voCongName;
	public GameObject m_thongTin;
	public GameObject m_animBQ;

	private const float DELAY_ANIM = 3.0f;
	/// <summary>
	/// Character record taken from user data by SetupGUI. BeQuanClick reads its levels to check the
	/// start requirements.
	/// </summary>
	private HTTPGetUserInfoResponse.nhanvat m_nhanVatBeQuan = new HTTPGetUserInfoResponse.nhanvat();
	/// <summary>
	/// Selected character ID; 0 or less means none is selected.
	/// </summary>
	private int m_nhanVatBeQuanID;
	/// <summary>
	/// True while a session is stored on the server side; it drives the countdown in Update.
	/// </summary>
	private bool m_isBeQuan;
	// Use this for initialization
	void Start () {
		var labelText = m_thongTin.GetComponentInChildren<UILabel>();
		if (labelText) {
			labelText.text = Localization.instance.Get("KNBeQuanThongTin");
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (m_nhanVatBeQuanID > 0 && m_isBeQuan) {
			System.TimeSpan ts = HTTP.Instance.UserInfo.Data.GiaTriThoiGian.BeQuanTime - HTTP.Instance.UserInfo.GetServerTimeNow();
			// Time is up once every component is zero or negative, which also holds for any end
			// time already in the past.
			if (ts.Days <= 0 && ts.Hours <= 0 && ts.Minutes <= 0 && ts.Seconds <= 0) {
				HetThoiGianBeQuan();
			} else {
				// Hours are shown as total hours, so 1 day 2 h 5 min 3 s shows "26 : 5 : 3".
				// Minutes and seconds are not zero-padded.
				m_timeLabel.text = string.Format("{0} : {1} : {2}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
			}
		}
	}

	/// <summary>
	/// Clearing m_isBeQuan stops the countdown in Update, and only the finish button stays visible.
	/// </summary>
	private void HetThoiGianBeQuan() {
		m_isBeQuan = false;
		m_xuatquanBt.gameObject.SetActive(true);
		m_bequanBt.gameObject.SetActive(false);
		m_timePanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// The ID stored in the user's time data wins when it is nonzero; the argument is used only
	/// when the server holds none.
	/// </summary>
	public void SyncWithNetworkData(int nhanVatBeQuanID) {
		if (HTTP.Instance.UserInfo.Data.GiaTriThoiGian.NhanVatBeQuanID == 0) {
			m_nhanVatBeQuanID = nhanVatBeQuanID;
		} else {
			m_nhanVatBeQuanID = HTTP.Instance.UserInfo.Data.GiaTriThoiGian.NhanVatBeQuanID;
		}
		SetupGUI(m_nhanVatBeQuanID);
	}

	/// <summary>
	/// An ID above 0 shows that character; otherwise the empty state appears with the start button
	/// and info. m_nhanVatBeQuan is updated only after both config lookups succeed, and a failed
	/// lookup returns with the view partly set.
	/// </summary>
	private void SetupGUI(int nhanVatID) {
		if (nhanVatID > 0) {
			m_nhanVatBeQuanID = nhanVatID;
			var nhanVat = HTTP.Instance.UserInfo.Data.NhanVat.Find(e => e.Id == m_nhanVatBeQuanID);
			if (nhanVat != null) {
				var nvCfg = ConfigManager.instance.nhanVatCfgs[nhanVat.Name];
				if (nvCfg == null) {
					Debug.Log("ERROR BeQuanPage:SetupGUI() khong tim duoc cfg NV name = " + nhanVat.Name);
					return;
				}
				m_nhanVatAvatar.Set(nhanVat.Name, false, -1, -1, nhanVat.CapHoangKimNhanVat);
				m_nhanVatAvatar.gameObject.SetActive(true);
				m_nhanVatName.text = nvCfg.TenHienThi;
				m_voCongAvatar.Set(nvCfg.VoCongMacDinh, false, nhanVat.VoCong1Level, 0, -1, -1, -1, -1, 0, 0, 0, nhanVat.CapHoangKimVoCong);
				var vcCfg = ConfigManager.instance.voCongCfgs[nvCfg.VoCongMacDinh];
				if (vcCfg == null) {
					Debug.Log("ERROR BeQuanPage:SetupGUI() khong tim duoc cfg VC name = " + nvCfg.VoCongMacDinh);
					return;
				}
				m_voCongName.text = vcCfg.TenHienThi;
				m_nhanVatBeQuan = nhanVat;
				m_voCongAvatar.gameObject.SetActive(true);
				m_xuatquanBt.gameObject.SetActive(false);
				m_thongTin.SetActive(false);
				// A stored server ID means a session is running. The timer is shown, and the
				// particle effect is reset to time zero, including its children, before it plays.
				if (HTTP.Instance.UserInfo.Data.GiaTriThoiGian.NhanVatBeQuanID > 0) {
					m_isBeQuan = true;
					m_timePanel.gameObject.SetActive(true);
					m_bequanBt.gameObject.SetActive(false);
					m_animBQ.SetActive(true);
					m_animBQ.particleSystem.Simulate(0, true, true);
					m_animBQ.particleSystem.Play();
				} else {
					m_isBeQuan = false;
					m_timePanel.gameObject.SetActive(false);
					m_bequanBt.gameObject.SetActive(true);
					m_animBQ.SetActive(false);
				}
			} else {
				Debug.Log("BeQuanPage: khong tim duoc nhan vat be quan id = " + m_nhanVatBeQuanID);
				m_nhanVatAvatar.gameObject.SetActive(false);
				m_voCongAvatar.gameObject.SetActive(false);
			}
		} else {
			m_nhanVatAvatar.gameObject.SetActive(false);
			m_voCongAvatar.gameObject.SetActive(false);
			m_bequanBt.gameObject.SetActive(true);
			m_xuatquanBt.gameObject.SetActive(false);
			m_thongTin.SetActive(true);
			m_timePanel.gameObject.SetActive(false);
			m_animBQ.SetActive(false);
		}
	}

	private void BeQuanClick() {
		if (m_nhanVatBeQuanID > 0) {
			var quyenTruc = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_BeQuanQuyenTruc");
			if (quyenTruc != null && m_nhanVatBeQuan.KyNgoCocLevel + 1 <= quyenTruc.Quantity) {
				// The item cost equals the next level, doubled once the current level is above 4,
				// and the character needs level nextLevel*40. At current level 2 that is 3 items
				// and level 120; at level 5 it is 12 items and level 240.
				int nextLevel = m_nhanVatBeQuan.KyNgoCocLevel + 1;
				int count = nextLevel;
				if (m_nhanVatBeQuan.KyNgoCocLevel > 4) {
					count *= 2;
				}
				if (quyenTruc.Quantity < count || nextLevel * 40 > m_nhanVatBeQuan.Level) {
					MessagePopup.Create(string.Format(Localization.instance.Get("KNBeQuanYeuCauBQQT"), nextLevel, nextLevel * 40, count));
					return;
				}
				var request = new HTTPEventBeQuanRequest();
				request.NhanVatId = m_nhanVatBeQuanID;
				request.VatPhamBeQuanID = quyenTruc.ID;
				HTTP.Instance.RequestBeQuan(request, HTTP.Instance.WaitForRequestBeQuan);
			} else {
	            MessagePopup.Create(Localization.instance.Get("KNBeQuanMessagePopup2"));
			}
		} else {
			// With no character chosen, the selection form opens only if some character of level
			// 40 or more has config Hang 2 or less. A missing config ends the search early.
			var isLV40 = false;
			foreach( var item in HTTP.Instance.UserInfo.Data.NhanVat ) {
				if (item.Level >= 40) {
					var nvCfg = ConfigManager.instance.nhanVatCfgs[item.Name];
					if (nvCfg == null) {
						Debug.Log("ERROR BeQuanPage:BeQuanClick() khong tim duoc cfg name = " + item.Name);
						return;
					}
					if (nvCfg.Hang <= 2) {
						isLV40 = true;
						break;
					}
				}
			}

			if (isLV40) {
				var kingForm = (KyNgoForm)GameManager.Instance.FormDictionary[ FormName.KyNgoForm ];
				// The page is recorded on KyNgoForm before the active form switches to team
				// selection.
				kingForm.LastActivePage = KyNgoButton.EKyNgoBtnType.EKN_BE_QUAN;
				GameManager.Instance.ActiveForm = FormName.SelectIntoDoiHinhForm;
			} else {
	            MessagePopup.Create(Localization.instance.Get("KNBeQuanMessagePopup"));
			}
		}
	}

	/// <summary>
	/// Sends the finish request for the selected character; nothing happens when none is selected.
	/// </summary>
	private void XuatQuanClick() {
		if (m_nhanVatBeQuanID > 0) {
			HTTPEventBeQuanRequest request = new HTTPEventBeQuanRequest();
			request.NhanVatId = m_nhanVatBeQuanID;
			HTTP.Instance.FinishBeQuan(request, HTTP.Instance.WaitForFinishBeQuan);
		}
	}

	/// <summary>
	/// Setting the ID redraws the page through SetupGUI.
	/// </summary>
	public int NhanVatBeQuanID {
		get { return m_nhanVatBeQuanID; }
		set {
			m_nhanVatBeQuanID = value;
			SetupGUI(m_nhanVatBeQuanID);
		}
	}

	/// <summary>
	/// Changing the character is allowed only while no session is stored on the server.
	/// </summary>
	private void DoiNhanVatClick() {
		if (HTTP.Instance.UserInfo.Data.GiaTriThoiGian.NhanVatBeQuanID <= 0) {
			var kingForm = (KyNgoForm)GameManager.Instance.FormDictionary[ FormName.KyNgoForm ];
			kingForm.LastActivePage = KyNgoButton.EKyNgoBtnType.EKN_BE_QUAN;
			GameManager.Instance.ActiveForm = FormName.SelectIntoDoiHinhForm;
		}
	}
}
