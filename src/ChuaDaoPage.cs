/*
 * Runs a Unity page with two views: a gate that lists islands from the DHT info, and an island
 * view for the island in DaoId, which can also show a list of ships. Button handlers check DoBen
 * and other costs locally, then send requests through HTTP.Instance with its WaitFor callbacks.
 * The public Set and Handle methods take server responses, copy their fields into
 * m_daiHaiTrinhInfo and m_myDaoInfo, and call SetGUI to redraw. m_chuaDaoState decides which view
 * SetGUI builds and whether SyncWithNetworkData refreshes. Update counts timers down once per
 * second, but only after the first SetGUI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChuaDaoPage : MonoBehaviour {

	public GameObject m_gateScene;
	public GameObject m_chuaDaoScene;

	public UILabel m_doBen1Label;
	public UILabel m_timeHoi1Label;

	public UILabel m_doBen2Label;
	public UILabel m_timeHoi2Label;

	public UILabel m_tenDaoLabel;
	public UILabel m_tenChuaDaoLabel;

	public UILabel m_daoDescLabel;

	public UILabel m_khaiThacDescLabel;
	public UILabel m_cuopTauDescLabel;

	public UISprite m_daoSprite;

	public UIPanel m_cuopTauPanel;

	public GameObject m_khaiThacGroup;
	public GameObject m_cuopTauGroup;

	public GameObject m_roiDaoButtonObj;
	public GameObject m_quayLaiButtonObj;

	public GameObject m_itemRoot;
	public GameObject m_thuyenChuaDaoItem;

	public GameObject m_topLeft;
	public GameObject m_botRight;

	public GameObject m_knbKhaiThacNhanhGroup;
	public UILabel m_timeKhaiThacFreeLabel;

	public UILabel m_knbKhaiThacNhanhLabel;

	public GameObject m_suaDaoNameBtnObj;
	public GameObject m_suaDaoDescBtnObj;

	public GameObject m_bgGate;

	public UILabel m_thongBaoChuaDaoLabel;

	/// <summary>
	/// Fixed gate slots filled in order from DsDao; slots past the end of DsDao are hidden.
	/// </summary>
	public List<ChuaDaoItem> m_listDao = new List<ChuaDaoItem>();
	/// <summary>
	/// Set by LenDao before the request is sent, so that SetGUI can show the chosen island's sprite
	/// once the response arrives; while it is empty, the island sprite is hidden.
	/// </summary>
	private string m_daoSpriteName = string.Empty;

	private List<ThuyenChuaDaoItem> m_listThuyen = new List<ThuyenChuaDaoItem>();

	private const float THOI_GIAN_UPDATE_REFRESH = 1f;
	/// <summary>
	/// Starts at 0, so the first Update after SetGUI refreshes the labels at once instead of
	/// waiting one second.
	/// </summary>
	private float m_timeUpdateRefresh = 0;

	/// <summary>
	/// Gates Update's countdown, and also limits SetGUI's expired-timer refresh request to the
	/// first call.
	/// </summary>
	private bool m_firstSetupGUI = false;
	private bool m_hasUpdateListThuyen = false;

	/// <summary>
	/// ECD_DHT shows the gate list, ECD_LEN_DAO shows the island with its action groups, and
	/// ECD_CUOP_TAU shows the island with the ship list instead of the actions.
	/// </summary>
	public enum EChuaDaoState {
		ECD_DHT = 0,
		ECD_LEN_DAO,
		ECD_CUOP_TAU,
	}
	private EChuaDaoState m_chuaDaoState = EChuaDaoState.ECD_DHT;

	private HTTPGetDaiHaiTrinhInfoResponse m_daiHaiTrinhInfo = new HTTPGetDaiHaiTrinhInfoResponse ();
	/// <summary>
	/// The entry of DsDao, or the island from a response, whose name, owner and rules the island
	/// view shows.
	/// </summary>
	private HTTPGetDaiHaiTrinhInfoResponse.DaoBanTau m_myDaoInfo = new HTTPGetDaiHaiTrinhInfoResponse.DaoBanTau ();

	private HTTPDanhSachPhanThuongResponse m_dsptCuopTau = new HTTPDanhSachPhanThuongResponse ();

	public ChuaDaoPage () {
	}

	public void OnHoiDayButtonClick () {
		// Uses one item per 20 missing DoBen. With DoBenMax 200 and DoBen 150, 150 < 180 holds, so
		// TauIndex = 50/20 = 2, then capped at the item Quantity. With DoBen 185 or more, the
		// popup shows instead.
		if (m_daiHaiTrinhInfo.DoBen < m_daiHaiTrinhInfo.DoBenMax - 20) {
			HTTPGetUserInfoResponse.vatphamtieuthu vpMoTau = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find (e => e.Name == "VP_HoiDoBen");
			if (vpMoTau != null && vpMoTau.Quantity > 0) {
				HTTPMoVPQuanLuongRequest req = new HTTPMoVPQuanLuongRequest ();
				req.VpId = vpMoTau.ID;
				req.TauIndex = (m_daiHaiTrinhInfo.DoBenMax - m_daiHaiTrinhInfo.DoBen)/20;
				req.TauIndex = req.TauIndex > vpMoTau.Quantity ? vpMoTau.Quantity : req.TauIndex;
				HTTP.Instance.RequestUseVPThuyChien (req, HTTP.Instance.WaitForUseVPThuyChien);
			}
			else {
				MessagePopup.Create ("Chưởng môn không còn Phục khí hoàn");
			}
		} else {
			MessagePopup.Create ("Độ bền không thể vượt quá 200");
		}
	}

	// Use this for initialization
	void Start () {
		UIWidget gameFrame = GameObject.Find("GameFrame").GetComponent<UIWidget>();

		// Scales only the clip width (z) by the frame's x scale over 757. For example, a frame
		// scale of 1136 multiplies the width by about 1.5.
		if (m_cuopTauPanel.clipping == UIDrawCall.Clipping.AlphaClip) {
			Vector4 temp = m_cuopTauPanel.clipRange;
			temp.z = temp.z * gameFrame.transform.localScale.x / 757f;
			m_cuopTauPanel.clipRange = temp;
		}
			
		// Puts the gate background's left edge at minus half the frame's x scale and keeps its y
		// and z.
		m_bgGate.transform.localPosition = new Vector3 (-gameFrame.transform.localScale.x / 2, m_bgGate.transform.localPosition.y, m_bgGate.transform.localPosition.z);
	}
	
	// Update is called once per frame
	void Update () {
		if (m_firstSetupGUI == true) {
			// Throttles the label work to one pass per THOI_GIAN_UPDATE_REFRESH seconds of frame
			// time.
			m_timeUpdateRefresh -= Time.deltaTime;
			if (m_timeUpdateRefresh <= 0) {
				m_timeUpdateRefresh = THOI_GIAN_UPDATE_REFRESH;
				TimeSpan thoiGian = m_daiHaiTrinhInfo.ThoiGianHoi - HTTP.Instance.UserInfo.GetServerTimeNow ();
				if (thoiGian.TotalSeconds > 0) {
					m_timeHoi1Label.text = string.Format ("{0}:{1}:{2}'", thoiGian.Hours.ToString ("00"), thoiGian.Minutes.ToString ("00"), thoiGian.Seconds.ToString ("00"));
					m_timeHoi2Label.text = string.Format ("{0}:{1}:{2}'", thoiGian.Hours.ToString ("00"), thoiGian.Minutes.ToString ("00"), thoiGian.Seconds.ToString ("00"));
				}
				else {
					// Once ThoiGianHoi has passed, this asks for fresh info only while the
					// KyNgoForm page is on EKN_CHUA_DAO. It asks again on each one-second tick for
					// as long as the stored time stays in the past.
					KyNgoForm ky = GameManager.Instance.FormDictionary [FormName.KyNgoForm] as KyNgoForm;
					if (ky != null && ky.GetPageSelected () == KyNgoButton.EKyNgoBtnType.EKN_CHUA_DAO) {
						HTTP.Instance.RequestChuaDaoInfo (HTTP.Instance.WaitForChuaDaoInfo);
					}
				}

				// The quick-mining countdown runs only while its group is visible, and the group
				// hides itself when the free time is reached.
				if (m_knbKhaiThacNhanhGroup.activeInHierarchy == true) {
					thoiGian = m_daiHaiTrinhInfo.ThoiGianKhaiThacFree - HTTP.Instance.UserInfo.GetServerTimeNow ();
					if (thoiGian.TotalSeconds > 0) {
						m_timeKhaiThacFreeLabel.text = string.Format ("{0}:{1}:{2}'", thoiGian.Hours.ToString ("00"), thoiGian.Minutes.ToString ("00"), thoiGian.Seconds.ToString ("00"));
					}
					else {
						m_knbKhaiThacNhanhGroup.SetActive (false);
					}
				}
			}
		}
	}

	public void UpdateDoBen (int doBenMoi) {
		m_daiHaiTrinhInfo.DoBen = doBenMoi;
		m_doBen1Label.text = m_daiHaiTrinhInfo.DoBen + "/" + m_daiHaiTrinhInfo.DoBenMax;
		m_doBen2Label.text = m_daiHaiTrinhInfo.DoBen + "/" + m_daiHaiTrinhInfo.DoBenMax;
	}

	public void SyncWithNetworkData () {
		// Skipped in ECD_CUOP_TAU, so the ship list view is not asked to reload island info.
		if (m_chuaDaoState == EChuaDaoState.ECD_DHT || m_chuaDaoState == EChuaDaoState.ECD_LEN_DAO) {
			HTTP.Instance.RequestChuaDaoInfo (HTTP.Instance.WaitForChuaDaoInfo);
		}
	}

	public void SetDHTInfo (HTTPGetDaiHaiTrinhInfoResponse response) {
		m_daiHaiTrinhInfo = response;
		// A DaoId of 0 means the player is not on an island. Otherwise the matching DsDao entry
		// becomes m_myDaoInfo; if no entry matches, the previous m_myDaoInfo stays.
		if (m_daiHaiTrinhInfo.DaoId == 0) {
			m_chuaDaoState = EChuaDaoState.ECD_DHT;
		} else {
			m_chuaDaoState = EChuaDaoState.ECD_LEN_DAO;

			for (int i = 0; i < m_daiHaiTrinhInfo.DsDao.Count; i++) {
				if (m_daiHaiTrinhInfo.DsDao [i].Id == m_daiHaiTrinhInfo.DaoId) {
					m_myDaoInfo = m_daiHaiTrinhInfo.DsDao [i];
					break;
				}
			}
		}

		SetGUI ();
	}

	public void SetGUI () {
		m_doBen1Label.text = m_daiHaiTrinhInfo.DoBen + "/" + m_daiHaiTrinhInfo.DoBenMax;
		m_doBen2Label.text = m_daiHaiTrinhInfo.DoBen + "/" + m_daiHaiTrinhInfo.DoBenMax;

		TimeSpan thoiGian = m_daiHaiTrinhInfo.ThoiGianHoi - HTTP.Instance.UserInfo.GetServerTimeNow ();
		if (thoiGian.TotalSeconds > 0) {
			m_timeHoi1Label.text = string.Format ("{0}:{1}:{2}'", thoiGian.Hours.ToString ("00"), thoiGian.Minutes.ToString ("00"), thoiGian.Seconds.ToString ("00"));
			m_timeHoi2Label.text = string.Format ("{0}:{1}:{2}'", thoiGian.Hours.ToString ("00"), thoiGian.Minutes.ToString ("00"), thoiGian.Seconds.ToString ("00"));
		}
		else if (m_firstSetupGUI == false){
			KyNgoForm ky = GameManager.Instance.FormDictionary [FormName.KyNgoForm] as KyNgoForm;
			if (ky != null && ky.GetPageSelected () == KyNgoButton.EKyNgoBtnType.EKN_CHUA_DAO) {
				HTTP.Instance.RequestChuaDaoInfo (HTTP.Instance.WaitForChuaDaoInfo);
			}
		}

		// Only ECD_DHT builds the gate. Both ECD_LEN_DAO and ECD_CUOP_TAU build the island view,
		// but the action groups below are set only in ECD_LEN_DAO.
		if (m_chuaDaoState == EChuaDaoState.ECD_DHT) {
			m_gateScene.SetActive (true);
			m_chuaDaoScene.SetActive (false);
			for (int i = 0; i < m_listDao.Count; i++) {
				if (i < m_daiHaiTrinhInfo.DsDao.Count) {
					m_listDao [i].Set (m_daiHaiTrinhInfo.DsDao [i]);
				}
				else {
					m_listDao [i].SetInvisible ();
				}
			}
		} else {
			m_gateScene.SetActive (false);
			m_chuaDaoScene.SetActive (true);

			m_tenDaoLabel.text = m_myDaoInfo.Name;
			if (m_myDaoInfo.Server > 0) {
				m_tenChuaDaoLabel.text = string.Format ("S{0}.{1}", m_myDaoInfo.Server, m_myDaoInfo.DaoChuName);
			}
			else {
				m_tenChuaDaoLabel.text = string.Empty;
			}

			// Ownership needs both the same server and the same account ID. The same test controls
			// the edit buttons, the owner notice text and both Send methods.
			if (m_daiHaiTrinhInfo.Server == m_myDaoInfo.Server && HTTP.Instance.UserInfo.AID == m_myDaoInfo.DaoChuID) {
				m_suaDaoDescBtnObj.SetActive (true);
				m_suaDaoNameBtnObj.SetActive (true);
			}
			else {
				m_suaDaoDescBtnObj.SetActive (false);
				m_suaDaoNameBtnObj.SetActive (false);
			}

			if (m_daoSpriteName != string.Empty) {
				m_daoSprite.gameObject.SetActive (true);
				m_daoSprite.spriteName = m_daoSpriteName;
				m_daoSprite.MakePixelPerfect ();
			}
			else {
				m_daoSprite.gameObject.SetActive (false);
			}
			//chinh hinh dao
			Vector3 temp = new Vector3 ((int)(m_daoSprite.transform.localScale.x * 1.5f), (int)(m_daoSprite.transform.localScale.y * 1.5f), 1);
			// Multiplies the current scale by 1.5 and drops the fraction. For example, x 100
			// becomes 150 and x 101 becomes 151.
			m_daoSprite.transform.localScale = temp;

			m_daoDescLabel.text = m_myDaoInfo.QuyTac;

			if (m_chuaDaoState == EChuaDaoState.ECD_LEN_DAO) {
				m_khaiThacGroup.SetActive (true);
				m_cuopTauGroup.SetActive (true);

				m_roiDaoButtonObj.SetActive (true);
				m_quayLaiButtonObj.SetActive (false);

				m_cuopTauPanel.gameObject.SetActive (false);

				m_khaiThacDescLabel.text = string.Format ("Tốn {0} độ bền/lần", m_daiHaiTrinhInfo.DoBenKhaiThac);
				m_cuopTauDescLabel.text = string.Format ("Tốn {0} độ bền/lần", m_daiHaiTrinhInfo.DoBenCuopTau);

				// A positive time left before ThoiGianKhaiThacFree shows the KNB cost and the
				// countdown for quick mining.
				thoiGian = m_daiHaiTrinhInfo.ThoiGianKhaiThacFree - HTTP.Instance.UserInfo.GetServerTimeNow ();
				if (thoiGian.TotalSeconds > 0) {
					m_knbKhaiThacNhanhGroup.SetActive (true);
					m_knbKhaiThacNhanhLabel.text = m_daiHaiTrinhInfo.KNBKhaiThacNhanh.ToString ();
					m_timeKhaiThacFreeLabel.text = string.Format ("{0}:{1}:{2}'", thoiGian.Hours.ToString ("00"), thoiGian.Minutes.ToString ("00"), thoiGian.Seconds.ToString ("00"));
				}
				else {
					m_knbKhaiThacNhanhGroup.SetActive (false);
				}

				// The notice shows only when the player has an alliance (Status not 0) whose ID
				// matches the island's LienMinhId. The owner gets its own text.
				if (HTTP.Instance.UserInfo.GetLienMinhData ().Status != 0 && HTTP.Instance.UserInfo.GetLienMinhData ().LienMinhID == m_myDaoInfo.LienMinhId) {
					m_thongBaoChuaDaoLabel.gameObject.SetActive (true);	
					if (m_daiHaiTrinhInfo.Server == m_myDaoInfo.Server && HTTP.Instance.UserInfo.AID == m_myDaoInfo.DaoChuID) {
						m_thongBaoChuaDaoLabel.text = "Đảo chủ, tốc độ hồi phục độ bền tăng 100%";
					}
					else {
						m_thongBaoChuaDaoLabel.text = "Cùng liên minh đảo chủ, tốc độ hồi phục độ bền tăng 100%";
					}
				}
				else {
					m_thongBaoChuaDaoLabel.gameObject.SetActive (false);
				}
			}
		}

		m_firstSetupGUI = true;
	}

	public void LenDao (int daoID, string daoSprite) {
		// Checks the cost locally before the request. Failing the check leaves m_daoSpriteName
		// unchanged.
		if (m_daiHaiTrinhInfo.DoBen < m_daiHaiTrinhInfo.DoBenLenDao) {
			MessagePopup.Create ("Chưởng môn không đủ độ bền lên đảo");
			return;
		}

		m_daoSpriteName = daoSprite;
				
		HTTPLenDaoRequest req = new HTTPLenDaoRequest ();
		req.DaoID = daoID;
		HTTP.Instance.RequestLenDao (req, HTTP.Instance.WaitForLenDao);
	}

	public void HandleLenDao (HTTPLenDaoResponse response) {
		// Copies the scalar fields one by one, so DsDao and Server in m_daiHaiTrinhInfo keep their
		// earlier values.
		m_chuaDaoState = EChuaDaoState.ECD_LEN_DAO;

		m_myDaoInfo = response.Dao;

		m_daiHaiTrinhInfo.DaoId = response.DaoId;
		m_daiHaiTrinhInfo.DoBen = response.DoBen;
		m_daiHaiTrinhInfo.DoBenCuopTau = response.DoBenCuopTau;
		m_daiHaiTrinhInfo.DoBenKhaiThac = response.DoBenKhaiThac;
		m_daiHaiTrinhInfo.DoBenLenDao = response.DoBenLenDao;
		m_daiHaiTrinhInfo.DoBenMax = response.DoBenMax;
		m_daiHaiTrinhInfo.KNBKhaiThacNhanh = response.KNBKhaiThacNhanh;
		m_daiHaiTrinhInfo.QuyTac = response.QuyTac;
		m_daiHaiTrinhInfo.ThoiGianHoi = response.ThoiGianHoi;
		m_daiHaiTrinhInfo.ThoiGianKhaiThacFree = response.ThoiGianKhaiThacFree;
	
		SetGUI ();
	}

	private void CuopTauClick () {
		HTTP.Instance.RequestHaiTac (HTTP.Instance.WaitForHaiTac, true);
	}

	public void HandleCuopTauClick (HTTPHaiTacResponse response) {
		m_daiHaiTrinhInfo.DaoId = response.GoiTin.DaoId;
		m_daiHaiTrinhInfo.DoBen = response.GoiTin.DoBen;
		m_daiHaiTrinhInfo.DoBenCuopTau = response.GoiTin.DoBenCuopTau;
		m_daiHaiTrinhInfo.DoBenKhaiThac = response.GoiTin.DoBenKhaiThac;
		m_daiHaiTrinhInfo.DoBenLenDao = response.GoiTin.DoBenLenDao;
		m_daiHaiTrinhInfo.DoBenMax = response.GoiTin.DoBenMax;
		m_daiHaiTrinhInfo.KNBKhaiThacNhanh = response.GoiTin.KNBKhaiThacNhanh;
		m_daiHaiTrinhInfo.QuyTac = response.GoiTin.QuyTac;
		m_daiHaiTrinhInfo.ThoiGianHoi = response.GoiTin.ThoiGianHoi;
		m_daiHaiTrinhInfo.ThoiGianKhaiThacFree = response.GoiTin.ThoiGianKhaiThacFree;
		m_myDaoInfo = response.GoiTin.Dao;

		// SetGUI runs while the state is still the earlier one, so it can turn on the action
		// groups. The lines after it override them for the ship list, and the state switches to
		// ECD_CUOP_TAU last.
		SetGUI ();

		m_khaiThacGroup.SetActive (false);
		m_cuopTauGroup.SetActive (false);

		m_roiDaoButtonObj.SetActive (false);
		m_quayLaiButtonObj.SetActive (true);

		m_cuopTauPanel.gameObject.SetActive (true);
		m_thongBaoChuaDaoLabel.gameObject.SetActive (false);

		// Destroy is deferred to the end of the frame, so old items can still sit under m_itemRoot
		// while new ones are added. m_listThuyen is cleared so that it holds only the new items.
		foreach (Transform obj in m_itemRoot.transform) {
			Destroy (obj.gameObject);
		}
		m_listThuyen.Clear ();
		ThuyenChuaDaoItem thuyenItem;
		Vector3 temp1 = Vector3.zero;
		float temp2 = 0;
		// The same for every ship: the ship count plus one, at least 12. For example, 5 ships give
		// 12, and 20 ships give 21.
		float temp3 = response.DanhSachTau.Count + 1;
		float temp4 = 0;
		temp3 = temp3 < 12 ? 12 : temp3;
		for (int i = 0; i < response.DanhSachTau.Count; i++) {
			thuyenItem = ((GameObject)Instantiate (m_thuyenChuaDaoItem)).GetComponent<ThuyenChuaDaoItem> ();
			thuyenItem.gameObject.transform.parent = m_itemRoot.transform;
			thuyenItem.gameObject.transform.localScale = Vector3.one;
			thuyenItem.gameObject.transform.localRotation = Quaternion.identity;

			temp1.x = m_topLeft.transform.localPosition.x - 120;
			// Ships cycle through three rows: i%3 of 0, 1 and 2 gives y offsets of none, half and
			// all of the topLeft-to-botRight height.
			temp1.y = m_topLeft.transform.localPosition.y - i%3 * (m_topLeft.transform.localPosition.y - m_botRight.transform.localPosition.y)/2f;
			temp1.z = -5;
			// i/3 is already integer division, so this value grows by 3 for each group of three
			// ships, plus up to 0.5 of random jitter. For example, i = 4 gives 3 plus a jitter.
			temp2 = Mathf.Floor (i / 3) * 3 + UnityEngine.Random.Range (0f, 0.5f);
			temp4 = UnityEngine.Random.Range (80f, 120f);
			// Each ship starts 120 left of topLeft and is given an x of botRight plus 100, the
			// delay and the shared count above, and a random value from 80 to 120.
			thuyenItem.Set (temp1, m_botRight.transform.localPosition.x + 100, temp2, temp3, temp4, response.DanhSachTau [i]);
			m_listThuyen.Add (thuyenItem);
		}
			
		m_chuaDaoState = EChuaDaoState.ECD_CUOP_TAU;
	}

	private void KhaiThacClick () {
		if (m_daiHaiTrinhInfo.DoBen < m_daiHaiTrinhInfo.DoBenKhaiThac) {
			MessagePopup.Create ("Chưởng môn không đủ độ bền để khai thác");
			return;
		}
		
		HTTPKhaiThacRequest req = new HTTPKhaiThacRequest ();

		TimeSpan thoiGian = m_daiHaiTrinhInfo.ThoiGianKhaiThacFree - HTTP.Instance.UserInfo.GetServerTimeNow ();
		// A positive time left before the free time means mining now must be the paid quick mode,
		// which needs KNBKhaiThacNhanh gold. Otherwise the normal mode is sent.
		if (thoiGian.TotalSeconds > 0) {
			req.EnumKT = EnumKieuKhacThacBanTau.EKKT_Nhanh;
			if (HTTP.Instance.UserInfo.CheckVang (m_daiHaiTrinhInfo.KNBKhaiThacNhanh) == false) {
				MessagePopup.Create ("Chưởng môn không đủ KNB khai thác nhanh");
				return;
			}
		}
		else {
			req.EnumKT = EnumKieuKhacThacBanTau.EKKT_Thuong;
		}

		HTTP.Instance.RequestKhaiThacChuaDao (req, HTTP.Instance.WaitForKhaiThacChuaDao);
	}

	public void HandleKhaiThacClick (HTTPKhaiThacResponse response) {
		m_daiHaiTrinhInfo.DaoId = response.DaoId;
		m_daiHaiTrinhInfo.DoBen = response.DoBen;
		m_daiHaiTrinhInfo.DoBenCuopTau = response.DoBenCuopTau;
		m_daiHaiTrinhInfo.DoBenKhaiThac = response.DoBenKhaiThac;
		m_daiHaiTrinhInfo.DoBenLenDao = response.DoBenLenDao;
		m_daiHaiTrinhInfo.DoBenMax = response.DoBenMax;
		m_daiHaiTrinhInfo.KNBKhaiThacNhanh = response.KNBKhaiThacNhanh;
		m_daiHaiTrinhInfo.QuyTac = response.QuyTac;
		m_daiHaiTrinhInfo.ThoiGianHoi = response.ThoiGianHoi;
		m_daiHaiTrinhInfo.ThoiGianKhaiThacFree = response.ThoiGianKhaiThacFree;

		m_myDaoInfo = response.Dao;

		SetGUI ();
	}

	private void QuayLaiClick () {
		// Set before the request so that SyncWithNetworkData works again at once. SetDHTInfo later
		// sets the state again from DaoId.
		m_chuaDaoState = EChuaDaoState.ECD_LEN_DAO;

		HTTP.Instance.RequestChuaDaoInfo (HTTP.Instance.WaitForChuaDaoInfo);
	}

	private void RoiDaoClick () {
		HTTP.Instance.RequestRoiDao (HTTP.Instance.WaitForRoiDao);
	}

	private void SuaDaoNameButtonClick () {
		ChatSendPopup.Create (ChatType.DoiTenChuaDao);
	}

	public void SendSuaDaoName (string text) {
		// Only the island owner can send. Name and description share one request type, and the
		// field that is not being changed is sent empty.
		if (m_daiHaiTrinhInfo.Server == m_myDaoInfo.Server && HTTP.Instance.UserInfo.AID == m_myDaoInfo.DaoChuID) {
			HTTPSetDaoNameRequest req = new HTTPSetDaoNameRequest ();
			req.DaoId = m_myDaoInfo.Id;
			req.Name = text;
			req.QuyTac = string.Empty;
			HTTP.Instance.RequestSetDaoName (req, HTTP.Instance.WaitForSetDaoName);
		}
	}

	public void HandleSuaDaoName (HTTPSetDaoNameResponse response) {
		// Updates only m_myDaoInfo, then redraws.
		m_myDaoInfo.LienMinhId = response.LienMinhId;
		m_myDaoInfo.DaoChuID = response.DaoChuID;
		m_myDaoInfo.DaoChuName = response.DaoChuName;
		m_myDaoInfo.Name = response.Name;
		m_myDaoInfo.Server = response.Server;
		m_myDaoInfo.QuyTac = response.QuyTac;
		SetGUI ();
	}

	private void SuaDaoDescButtonClick () {
		ChatSendPopup.Create (ChatType.SuaThongBaoChuaDao);
	}

	public void SendSuaDaoDesc (string text) {
		if (m_daiHaiTrinhInfo.Server == m_myDaoInfo.Server && HTTP.Instance.UserInfo.AID == m_myDaoInfo.DaoChuID) {
			HTTPSetDaoNameRequest req = new HTTPSetDaoNameRequest ();
			req.DaoId = m_myDaoInfo.Id;
			req.Name = string.Empty;
			req.QuyTac = text;
			HTTP.Instance.RequestSetDaoName (req, HTTP.Instance.WaitForSetDaoName);
		}
	}

	public void RequestCuopTau (HTTPHaiTacResponse.danhsach thuyenInfo) {
		// Checks the cost locally. The target is identified by user ID and server from the chosen
		// ship entry.
		if (m_daiHaiTrinhInfo.DoBen < m_daiHaiTrinhInfo.DoBenCuopTau) {
			MessagePopup.Create ("Chưởng môn không đủ độ bền để cướp tàu");
			return;
		}
		HTTPCuopTauRequest req = new HTTPCuopTauRequest ();
		req.UserId = thuyenInfo.Userid;
		req.ServerId = thuyenInfo.Server;
		HTTP.Instance.RequestCuopTau (req, HTTP.Instance.WaitForCuopTau);
	}

	public void HandleCuopTau (HTTPCuopTauResponse response) {
		m_daiHaiTrinhInfo.DoBen = response.DoBen;
		m_daiHaiTrinhInfo.DoBenMax = response.DoBenMax;
		m_doBen1Label.text = m_daiHaiTrinhInfo.DoBen + "/" + m_daiHaiTrinhInfo.DoBenMax;
		m_doBen2Label.text = m_daiHaiTrinhInfo.DoBen + "/" + m_daiHaiTrinhInfo.DoBenMax;
		// Keeps the reward for ShowDSPTCuopTau, which shows it only if it is called after this.
		// The ship list request then passes false, where CuopTauClick passes true.
		m_dsptCuopTau = response.PhanThuong;
		HTTP.Instance.RequestHaiTac (HTTP.Instance.WaitForHaiTac, false);
	}

	public void ShowDSPTCuopTau (bool isWin) {	
		if (isWin) {
			DanhSachPhanThuongPopup.Create ("Phần thưởng hải tặc", "Chúc mừng chưởng môn may mắn nhận được", m_dsptCuopTau);
		}
		else {
			MessagePopup.Create ("Chưởng môn đã bị đánh trọng thương, cần nghỉ ngơi dưỡng sức");
		}
	}

	private void QuyTacBtnClick () {
		// Shows the QuyTac from the last DHT response, or from any response that copied it.
		LongMessageOKPopup.Create ("Quy tắc chúa đảo", m_daiHaiTrinhInfo.QuyTac);
	}

	private void XepHangBtnClick () {
		HTTP.Instance.RequestTopHaiTac (HTTP.Instance.WaitForTopHaiTac);
	}
}
