/*
 * Runs the refine screen for one orb: it shows the orb's two stat lines, lets the player pick a
 * target stat type for each line with four checkboxes per line, and sends that pair with the orb's
 * ID. Set and HandleEpPham look up the orb by ID in the cached user info and redraw through
 * SyncWithNetworkData and SetupGUI. Each checkbox callback records its stat type only when turned
 * on, so the last box switched on in a line decides what is sent.
 */
using UnityEngine;

public class OrbEpPhamForm : BaseForm 
{
	const int MAX_HANG = 5;

	public ChanKhiItem m_chanKhiAvatar;
	public UILabel m_levelChanKhiLabel;
	public UISprite m_hangDong1Sprite;
	public UISprite m_loaiChiSoDong1Sprite;
	public UILabel m_chiSoDong1Label;
	public UISprite m_hangDong2Sprite;
	public UISprite m_loaiChiSoDong2Sprite;
	public UILabel m_chiSoDong2Label;

	public UICheckbox m_mauDong1CB;
	public UICheckbox m_congDong1CB;
	public UICheckbox m_noiDong1CB;
	public UICheckbox m_thuDong1CB;

	public UICheckbox m_mauDong2CB;
	public UICheckbox m_congDong2CB;
	public UICheckbox m_noiDong2CB;
	public UICheckbox m_thuDong2CB;

	/// <summary>
	/// Chosen stat types for each line; they hold the enum's default until a Select handler sets
	/// them.
	/// </summary>
	ChiSoCoBan m_chiSoEpDong1;
	ChiSoCoBan m_chiSoEpDong2;

	HTTPOrbEpChiSoResponse m_epPhamResponse = new HTTPOrbEpChiSoResponse();

	HTTPGetUserInfoResponse.orb m_chanKhiData = new HTTPGetUserInfoResponse.orb();

	public override void OnActive()
	{
		base.OnActive();
	}
	
	public override void OnDeactive()
	{
		base.OnDeactive();
	}

	public void Set(int chanKhiID)
	{
		// The form redraws only when the ID is in the cached orb list; an unknown ID leaves it
		// unchanged.
		HTTPGetUserInfoResponse.orb chan_khi_data = HTTP.Instance.UserInfo.Data.Orb.Find((HTTPGetUserInfoResponse.orb e) =>
			{
				return e.ID == chanKhiID;
			});
		
		if(chan_khi_data != null)
		{
			m_chanKhiData = chan_khi_data;
			SyncWithNetworkData();
		}
	}

	/// <summary>
	/// Refreshes the account panel on the same GameObject before redrawing the orb.
	/// </summary>
	public void SyncWithNetworkData()
	{
		AccountInfoGUI account_info = gameObject.GetComponent<AccountInfoGUI>();
		account_info.SyncWithNetworkData();
		
		SetupGUI();
	}

	void SetupGUI()
	{
		m_chanKhiAvatar.Set(m_chanKhiData, false);

		m_levelChanKhiLabel.text = m_chanKhiData.Level.ToString();

		// A ChanKhi built from the cached data supplies the stat entries and the computed values
		// for both lines.
		ChanKhi chan_khi = new ChanKhi(m_chanKhiData.Name, m_chanKhiData.Level);
		chan_khi.SetChiSoSongThuocTinh(m_chanKhiData.ChiSoSongThuocTinh);

		m_hangDong1Sprite.spriteName = GetIconSpriteName(ELoaiAnimEpPham.ELA_HANG, chan_khi.ChiSoSongThuocTinh1);
		m_loaiChiSoDong1Sprite.spriteName = GetIconSpriteName(ELoaiAnimEpPham.ELA_LOAI_CHI_SO, chan_khi.ChiSoSongThuocTinh1);
		m_chiSoDong1Label.text = ((int)chan_khi.GetChiSoSongThuocTinhDong1()).ToString();
		
		m_hangDong2Sprite.spriteName = GetIconSpriteName(ELoaiAnimEpPham.ELA_HANG, chan_khi.ChiSoSongThuocTinh2);
		m_loaiChiSoDong2Sprite.spriteName = GetIconSpriteName(ELoaiAnimEpPham.ELA_LOAI_CHI_SO, chan_khi.ChiSoSongThuocTinh2);
		m_chiSoDong2Label.text = ((int)chan_khi.GetChiSoSongThuocTinhDong2()).ToString();
		
		// Ticks the checkbox that matches each line's current stat type; a type outside the four
		// basic ones ticks none.
		if(chan_khi.ChiSoSongThuocTinh1.LoaiChiSo == ChiSoCoBan.Mau)
		{
			m_mauDong1CB.isChecked = true;
		}
		else if(chan_khi.ChiSoSongThuocTinh1.LoaiChiSo == ChiSoCoBan.Cong)
		{
			m_congDong1CB.isChecked = true;
		}
		else if(chan_khi.ChiSoSongThuocTinh1.LoaiChiSo == ChiSoCoBan.NoiLuc)
		{
			m_noiDong1CB.isChecked = true;
		}
		else if(chan_khi.ChiSoSongThuocTinh1.LoaiChiSo == ChiSoCoBan.Thu)
		{
			m_thuDong1CB.isChecked = true;
		}

		if(chan_khi.ChiSoSongThuocTinh2.LoaiChiSo == ChiSoCoBan.Mau)
		{
			m_mauDong2CB.isChecked = true;
		}
		else if(chan_khi.ChiSoSongThuocTinh2.LoaiChiSo == ChiSoCoBan.Cong)
		{
			m_congDong2CB.isChecked = true;
		}
		else if(chan_khi.ChiSoSongThuocTinh2.LoaiChiSo == ChiSoCoBan.NoiLuc)
		{
			m_noiDong2CB.isChecked = true;
		}
		else if(chan_khi.ChiSoSongThuocTinh2.LoaiChiSo == ChiSoCoBan.Thu)
		{
			m_thuDong2CB.isChecked = true;
		}

	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// The call for a box turning off is ignored, so unchecking a box never clears the stored
	/// choice.
	/// </summary>
	void SelectMauDong1Click(bool isActive)
	{
		if(isActive)
		{
			m_chiSoEpDong1  = ChiSoCoBan.Mau;
		}
	}

	void SelectCongDong1Click(bool isActive)
	{
		if(isActive)
		{
			m_chiSoEpDong1  = ChiSoCoBan.Cong;
		}
	}

	void SelectNoiDong1Click(bool isActive)
	{
		if(isActive)
		{
			m_chiSoEpDong1  = ChiSoCoBan.NoiLuc;
		}
	}

	void SelectThuDong1Click(bool isActive)
	{
		if(isActive)
		{
			m_chiSoEpDong1  = ChiSoCoBan.Thu;
		}
	}
	
	void SelectMauDong2Click(bool isActive)
	{
		if(isActive)
		{
			m_chiSoEpDong2 = ChiSoCoBan.Mau;
		}
	}
	
	void SelectCongDong2Click(bool isActive)
	{
		if(isActive)
		{
			m_chiSoEpDong2  = ChiSoCoBan.Cong;
		}
	}

	void SelectNoiDong2Click(bool isActive)
	{
		if(isActive)
		{
			m_chiSoEpDong2 = ChiSoCoBan.NoiLuc;
		}
	}
	
	void SelectThuDong2Click(bool isActive)
	{
		if(isActive)
		{
			m_chiSoEpDong2 = ChiSoCoBan.Thu;
		}
	}

	void RequestEpPham()
	{
		// The two lines must target different stat types; Mau on both, for example, is refused
		// with a popup.
		if(m_chiSoEpDong1 == m_chiSoEpDong2)
		{
			MessagePopup.Create("Không thể ép 2 chỉ số giống nhau");
			return;
		}

		// Silver is checked against this fixed amount; no gold is checked on this screen.
		int vang = 1000000;
		if(HTTP.Instance.UserInfo.Data.Account.Bac < vang)
		{
			MessagePopup.Create("Chưởng môn không đủ bạc ép phẩm");
			return;
		}
		
		HTTPOrbEpChiSoRequest request = new HTTPOrbEpChiSoRequest();
		request.ChiSoDong1 = m_chiSoEpDong1;
		request.ChiSoDong2 = m_chiSoEpDong2;
		request.ChanKhiID = m_chanKhiData.ID;
		// The reply is passed to HTTP.Instance.WaitForOrbEpPham.
		HTTP.Instance.RequestOrbEpPham(request, HTTP.Instance.WaitForOrbEpPham);
	}

	/// <summary>
	/// Redraws from the cached orb that matches the response's ID.
	/// </summary>
	public void HandleEpPham(HTTPOrbEpChiSoResponse response)
	{
		HTTPGetUserInfoResponse.orb chan_khi_data = HTTP.Instance.UserInfo.Data.Orb.Find((HTTPGetUserInfoResponse.orb e) =>
			{
				return e.ID == response.ChanKhiID;
			});
		
		if(chan_khi_data != null)
		{
			m_chanKhiData = chan_khi_data;
			SyncWithNetworkData();
		}
	}

	/// <summary>
	/// Rank icon is 5 minus Hang, so Hang 3 gives "icon_hang2"; for the stat type only the four
	/// basic kinds produce a name.
	/// </summary>
	string GetIconSpriteName(ELoaiAnimEpPham loaiAnim, ChiSoSongThuocTinh chiSoSongThuocTinh)
	{
		string sprite_name = string.Empty;
		if(loaiAnim == ELoaiAnimEpPham.ELA_HANG)
		{
			sprite_name = "icon_hang" + (MAX_HANG - chiSoSongThuocTinh.Hang).ToString();
		}
		else if(loaiAnim == ELoaiAnimEpPham.ELA_LOAI_CHI_SO)
		{
			if(chiSoSongThuocTinh.LoaiChiSo == ChiSoCoBan.Cong)
			{
				sprite_name = "icon_Cong_plus";
			}
			else if(chiSoSongThuocTinh.LoaiChiSo == ChiSoCoBan.NoiLuc)
			{
				sprite_name = "icon_NoiLuc_plus";
			}
			else if(chiSoSongThuocTinh.LoaiChiSo == ChiSoCoBan.Thu)
			{
				sprite_name = "icon_Thu_plus";
			}
			else if(chiSoSongThuocTinh.LoaiChiSo == ChiSoCoBan.Mau)
			{
				sprite_name = "icon_Mau_plus";
			}
		}
		return sprite_name;
	}

	void QuayLaiClick()
	{
		GameManager.Instance.ActiveForm = FormName.ChanKhiForm;	
	}
}
