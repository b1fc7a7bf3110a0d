/*
 * Runs the refine screen for one equipment item: it draws the item's two fashion stat lines with
 * their prices, sends a refine request with the pinned lines and the chosen tier, then shows the
 * rolled result and lets the player accept or reject it. Set and HandleEndEpPham look up the item
 * by ID in the cached user info and redraw through SyncWithNetworkData and SetupGUI. HandleEpPham
 * stores the roll, refreshes the account panel and, through CheatWay, places the reel items and
 * calls AnimFinish, which swaps the action buttons and fills in the new values. Rejecting only
 * redraws the stored item, while accepting sends a second request.
 */
using UnityEngine;
using System.Collections.Generic;

public class EpPhamForm : BaseForm 
{
	const int MAX_HANG = 5;
	const int MAX_LOOP = 4;
	/// <summary>
	/// Height of one reel frame passed to each QuayPhamAnim; an item in the TOP slot sits this far
	/// above the middle.
	/// </summary>
	const float FRAME_SIZE = 60f;

	public List<QuayPhamAnim> m_listAnimItem;

	public OtherAvatar m_trangBiAvatar;
	public UILabel m_levelTrangBiLabel;
	public UISprite m_hangDong1Sprite;
	public UISprite m_loaiChiSoDong1Sprite;
	public UILabel m_chiSoDong1Label;
	public UISprite m_hangDong2Sprite;
	public UISprite m_loaiChiSoDong2Sprite;
	public UILabel m_chiSoDong2Label;
	public UISprite m_newHangDong1Sprite;
	public UISprite m_newLoaiChiSoDong1Sprite;
	public UILabel m_newChiSoDong1Label;
	public UISprite m_newHangDong2Sprite;
	public UISprite m_newLoaiChiSoDong2Sprite;
	public UILabel m_newChiSoDong2Label;

	public UILabel m_coDinh1Value;
	public UILabel m_coDinh2Value;
	public UILabel m_epThuongValue;
	public UILabel m_epCaoCapValue;
	
	public GameObject m_epCaoCapBtn;
	public GameObject m_epThuongBtn;
	public GameObject m_khongNhanBtn;
	public GameObject m_tiepNhanBtn;

	public UICheckbox m_coDinhDong1Cb;
	public UICheckbox m_coDinhDong2Cb;

	/// <summary>
	/// Pin flags for each line, set by the checkbox callbacks and copied into the request.
	/// </summary>
	bool m_coDinhDong1;
	bool m_coDinhDong2;

	bool m_isPlayAnim;
	/// <summary>
	/// AnimFinish compares m_currentAnimFinish against this count to decide when the result is
	/// ready.
	/// </summary>
	int m_numHandleAnim;
	int m_currentAnimFinish;

	HTTPEpPhamGetInfoResponse m_epPhamInfo = new HTTPEpPhamGetInfoResponse();
	HTTPEpPhamResponse m_epPhamResponse = new HTTPEpPhamResponse();

	HTTPGetUserInfoResponse.trangbi m_trangBiData = new HTTPGetUserInfoResponse.trangbi();

	public override void OnActive()
	{
		base.OnActive();
	}
	
	public override void OnDeactive()
	{
		base.OnDeactive();
	}

	public void Set(HTTPEpPhamGetInfoResponse response)
	{
		// The form redraws only when the response's item is in the cached equipment list;
		// otherwise it keeps its previous item and prices.
		HTTPGetUserInfoResponse.trangbi trang_bi_data = HTTP.Instance.UserInfo.Data.TrangBi.Find((HTTPGetUserInfoResponse.trangbi e) =>
			{
				return e.ID == response.TrangBiID;
			});

		if(trang_bi_data != null)
		{
			m_epPhamInfo = response;
			m_trangBiData = trang_bi_data;
			SyncWithNetworkData();
		}
	}

	public void SyncWithNetworkData()
	{
		AccountInfoGUI account_info = gameObject.GetComponent<AccountInfoGUI>();
		account_info.SyncWithNetworkData();

		SetupGUI();
	}

	void SetupGUI()
	{
		// Restores the pre-roll state: refine buttons shown, accept and reject hidden.
		m_epCaoCapBtn.SetActive(true);
		m_epThuongBtn.SetActive(true);
		m_khongNhanBtn.SetActive(false);
		m_tiepNhanBtn.SetActive(false);
		
		m_coDinhDong1Cb.enabled = true;
		m_coDinhDong2Cb.enabled = true;
		
		m_isPlayAnim = false;

		m_trangBiAvatar.Set(m_trangBiData.Name, false, m_trangBiData.Level, m_trangBiData.EnhanceLevel, -1, -1, -1, 0, 0, 0, 0, m_trangBiData.ChiSoThoiTrang);
		
		m_levelTrangBiLabel.text = m_trangBiData.Level.ToString();

		// A TrangBi built from the cached data supplies the stat entries and the computed values
		// shown for each line.
		TrangBi trang_bi = new TrangBi(m_trangBiData.Name, m_trangBiData.Level, m_trangBiData.CapHoangKim);
		trang_bi.SetChiSoThoiTrang(m_trangBiData.ChiSoThoiTrang);

		m_hangDong1Sprite.spriteName = GetIconSpriteName(ELoaiAnimEpPham.ELA_HANG, trang_bi.ChiSoThoiTrang1);
		m_loaiChiSoDong1Sprite.spriteName = GetIconSpriteName(ELoaiAnimEpPham.ELA_LOAI_CHI_SO, trang_bi.ChiSoThoiTrang1);
		m_chiSoDong1Label.text = ((int)trang_bi.GetChiSoThoiTrangDong1()).ToString();

		m_hangDong2Sprite.spriteName = GetIconSpriteName(ELoaiAnimEpPham.ELA_HANG, trang_bi.ChiSoThoiTrang2);
		m_loaiChiSoDong2Sprite.spriteName = GetIconSpriteName(ELoaiAnimEpPham.ELA_LOAI_CHI_SO, trang_bi.ChiSoThoiTrang2);
		m_chiSoDong2Label.text = ((int)trang_bi.GetChiSoThoiTrangDong2()).ToString();
		
		EPosState pos_state = EPosState.EPS_MID;
		TrangBi.ChiSoThoiTrang chisothoitrang = trang_bi.ChiSoThoiTrang1;
		for(int i = 0; i < m_listAnimItem.Count; ++i)
		{
			if(i % 2 == 0)
			{
				pos_state = EPosState.EPS_MID;
			}
			else
			{
				pos_state = EPosState.EPS_TOP;
			}

			if(i == m_listAnimItem.Count / 2)
			{
				chisothoitrang = trang_bi.ChiSoThoiTrang2;
			}

			m_listAnimItem[i].Set(pos_state, FRAME_SIZE, GetIconSpriteName(m_listAnimItem[i].m_loaiAnim, chisothoitrang));
		}

		// The "new" labels show the current values until a roll replaces them in AnimFinish.
		m_newChiSoDong1Label.text = ((int)trang_bi.GetChiSoThoiTrangDong1()).ToString();
		m_newChiSoDong2Label.text = ((int)trang_bi.GetChiSoThoiTrangDong2()).ToString();

		m_coDinh1Value.text = m_epPhamInfo.GiaCoDinh.ToString();
		m_coDinh2Value.text = m_epPhamInfo.GiaCoDinh.ToString();
		m_epThuongValue.text = m_epPhamInfo.GiaBacEpThuong.ToString();
		m_epCaoCapValue.text = m_epPhamInfo.GiaKNBEpCaoCap.ToString();	
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void CoDinhDong1Active(bool isActive)
	{
		if(isActive && m_coDinhDong2)
		{
			m_coDinhDong2Cb.isChecked = false;
		}
		m_coDinhDong1 = isActive;
	}

	void CoDinhDong2Active(bool isActive)
	{
		if(isActive && m_coDinhDong1)
		{
			m_coDinhDong1Cb.isChecked = false;
		}
		m_coDinhDong2 = isActive;
	}

	void RequestEpPham(bool isCaoCap)
	{
		if(m_isPlayAnim)
		{
			return;
		}
		// Gold cost is GiaCoDinh for each pinned line plus GiaKNBEpCaoCap for the premium tier;
		// the normal tier is paid in silver and checked against GiaBacEpThuong. Example: one
		// pinned line at 10 with premium at 50 needs 60 gold.
		if(m_coDinhDong1 && m_coDinhDong2)
		{
			MessagePopup.Create("Không thể ép phẩm khi cố định cả 2 dòng");
			return;
		}
		int vang = 0;
		if(m_coDinhDong1)
		{
			vang += m_epPhamInfo.GiaCoDinh;
		}

		if(m_coDinhDong2)
		{
			vang += m_epPhamInfo.GiaCoDinh;
		}

		if(isCaoCap)
		{
			vang += m_epPhamInfo.GiaKNBEpCaoCap;
		}
		else
		{
			int epthuong = m_epPhamInfo.GiaBacEpThuong;
			if(HTTP.Instance.UserInfo.Data.Account.Bac < epthuong)
			{
				MessagePopup.Create("Chưởng môn không đủ bạc ép phẩm");
				return;
			}
		}

		// The gold check is skipped when nothing costs gold, so a normal refine with no pins only
		// needs silver.
		if(vang > 0 && !HTTP.Instance.UserInfo.CheckVang(vang))
		{
			return;
		}

		HTTPEpPhamRequest request = new HTTPEpPhamRequest();
		request.CoDinhDong1 = m_coDinhDong1;
		request.CoDinhDong2 = m_coDinhDong2;
		request.EpCaoCap = isCaoCap;
		request.TrangBiID = m_trangBiData.ID;
		HTTP.Instance.RequestStartEpPham(request, HTTP.Instance.WaitForStartEpPham);
	}

	void OnEpCaoCapClick()
	{
		RequestEpPham(true);
	}

	/// <summary>
	/// Rank icon is 5 minus Hang, as in DongThoiTrangItem; stat types other than the four basic
	/// ones give an empty name.
	/// </summary>
	string GetIconSpriteName(ELoaiAnimEpPham loaiAnim, TrangBi.ChiSoThoiTrang chiSoThoiTrang)
	{
		string sprite_name = string.Empty;
		if(loaiAnim == ELoaiAnimEpPham.ELA_HANG)
		{
			sprite_name = "icon_hang" + (MAX_HANG - chiSoThoiTrang.Hang).ToString();
		}
		else if(loaiAnim == ELoaiAnimEpPham.ELA_LOAI_CHI_SO)
		{
			if(chiSoThoiTrang.LoaiChiSo == ChiSoCoBan.Cong)
			{
				sprite_name = "icon_Cong_plus";
			}
			else if(chiSoThoiTrang.LoaiChiSo == ChiSoCoBan.NoiLuc)
			{
				sprite_name = "icon_NoiLuc_plus";
			}
			else if(chiSoThoiTrang.LoaiChiSo == ChiSoCoBan.Thu)
			{
				sprite_name = "icon_Thu_plus";
			}
			else if(chiSoThoiTrang.LoaiChiSo == ChiSoCoBan.Mau)
			{
				sprite_name = "icon_Mau_plus";
			}
		}
		return sprite_name;
	}

	public void HandleEpPham(HTTPEpPhamResponse response)
	{
		// Takes the item again from the cached user info by its ID, so AnimFinish uses its current
		// Level and EnhanceLevel; if it is missing, the response is not stored.
		m_trangBiData = HTTP.Instance.UserInfo.Data.TrangBi.Find((HTTPGetUserInfoResponse.trangbi e) =>
			{
				return e.ID == m_trangBiData.ID;
			});
		if(m_trangBiData == null)
		{
			Debug.Log("error: HandleEpPham: khong lay dc trang bi data");
			return;
		}

		m_epPhamResponse = response;
		AccountInfoGUI account_info = gameObject.GetComponent<AccountInfoGUI>();
		account_info.SyncWithNetworkData();
		CheatWay();
	}	

	/// <summary>
	/// Lays out the reel items with the rolled stats, using the same index pattern as SetupGUI.
	/// </summary>
	void CheatWay()
	{
		EPosState pos_state = EPosState.EPS_MID;
		TrangBi.ChiSoThoiTrang chisothoitrang = m_epPhamResponse.ChiSoThoiTrang1;
		for(int i = 0; i < m_listAnimItem.Count; ++i)
		{
			if(i % 2 == 0)
			{
				pos_state = EPosState.EPS_MID;
			}
			else
			{
				pos_state = EPosState.EPS_TOP;
			}

			if(i == m_listAnimItem.Count / 2)
			{
				chisothoitrang = m_epPhamResponse.ChiSoThoiTrang2;
			}

			m_listAnimItem[i].Set(pos_state, FRAME_SIZE, GetIconSpriteName(m_listAnimItem[i].m_loaiAnim, chisothoitrang));
		}	

		// Sets the counter one below the target so that the single AnimFinish call below reaches
		// it and shows the result at once.
		m_currentAnimFinish = m_numHandleAnim - 1;
		AnimFinish();		
	}

	void OnEpThuongClick()
	{
		RequestEpPham(false);
	}

	void KhongNhanButtonClick()
	{
		// Redraws from the stored item data, dropping the shown roll without sending a request.
		SetupGUI();
	}

	void TiepNhanButtonClick()
	{
		HTTPChapNhanEpPhamRequest request = new HTTPChapNhanEpPhamRequest();
		request.TrangBiID = m_trangBiData.ID;
		HTTP.Instance.RequestEndEpPham(request, HTTP.Instance.WaitForEndEpPham);
	}

	public void HandleEndEpPham(HTTPChapNhanEpPhamResponse response)
	{
		HTTPGetUserInfoResponse.trangbi trang_bi_data = HTTP.Instance.UserInfo.Data.TrangBi.Find((HTTPGetUserInfoResponse.trangbi e) =>
			{
				return e.ID == response.TrangBiID;
			});
		if(trang_bi_data != null)
		{
			m_trangBiData = trang_bi_data;
			SyncWithNetworkData();
		}
	}

	void HuongDanClick()
	{
		LongMessageOKPopup.Create("Hướng dẫn ép phẩm", m_epPhamInfo.HuongDan);
	}

	void QuayLaiClick()
	{
		GameManager.Instance.ActiveForm = FormName.TrangBiForm;
	}

	/// <summary>
	/// Called once per finished reel; only the call that brings the counter to m_numHandleAnim
	/// switches to the accept and reject buttons.
	/// </summary>
	public void AnimFinish()
	{
		m_currentAnimFinish++;
		if(m_currentAnimFinish == m_numHandleAnim)
		{
			m_epCaoCapBtn.SetActive(false);
			m_epThuongBtn.SetActive(false);
			m_khongNhanBtn.SetActive(true);
			m_tiepNhanBtn.SetActive(true);

			// New values come from ConfigManager, using the rolled rank and type with the item's
			// level and enhance level.
			m_newChiSoDong1Label.text = ((int)ConfigManager.instance.GetChiSoThoiTrang(m_epPhamResponse.ChiSoThoiTrang1.Hang, m_epPhamResponse.ChiSoThoiTrang1.LoaiChiSo, m_trangBiData.Level, m_trangBiData.EnhanceLevel)).ToString();
			m_newChiSoDong2Label.text = ((int)ConfigManager.instance.GetChiSoThoiTrang(m_epPhamResponse.ChiSoThoiTrang2.Hang, m_epPhamResponse.ChiSoThoiTrang2.LoaiChiSo, m_trangBiData.Level, m_trangBiData.EnhanceLevel)).ToString();
			m_isPlayAnim = false;
		}
	}
}
