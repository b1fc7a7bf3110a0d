/*
 * A Unity page where a chosen character uses one of five LoaiTra types to raise UongTraTiemLuc,
 * with a capped number of uses and of free type choices. SyncWithNetworkData stores the character
 * ID. SetupGUI then shows one of three panels, chosen from the account's use count and whether a
 * character is set. Choosing a type, using it and exchanging SoGoiTra each send a request through
 * the HTTP singleton. The matching Update* methods then redraw from the account data after a
 * response. SetupTraPanel is the shared redraw of the type strip and of the free or paid choice
 * labels.
 */
using UnityEngine;
using System.Collections.Generic;

public class UongTraPage : MonoBehaviour
{
	/// <summary>
	/// Free choices per count. From count 6 on, each choice costs count - 6 + 1 Vang, so counts 6,
	/// 7 and 8 cost 1, 2 and 3.
	/// </summary>
	private const int MAX_LUOT_CHON_TRA_MIEN_PHI = 6;
	/// <summary>
	/// Once SoLuotUongTra reaches this, SetupGUI shows m_quanTraPanel instead of the use panel.
	/// </summary>
	private const int MAX_LUOT_UONG_TRA = 5; 

	public GameObject m_chonDeTuPanel;
	public GameObject m_uongTraPanel;
	public GameObject m_quanTraPanel;
	public NhanVatAvatar m_nhanVatAvatar;
	public NhanVatAvatar m_popupAvatar;
	public GameObject m_traPanel;
	public GameObject m_popupPanel;
	public GameObject m_mienPhiGapTra;
	public GameObject m_traPhiGapTra;
	public GameObject m_chonTraButton;
	public GameObject m_daiHongBaoButton;

	public UILabel m_tenTraLabel;
	public UILabel m_tiemLucThemLabel;
	public UILabel m_tiemLucHienTaiLabel;
	public UILabel m_mienPhiGapTraLabel;
	public UILabel m_traPhiGapTraLabel;
	public UILabel m_soLanUongTraLabel;
	public UILabel m_goiTraDatDuocLabel;
	public UILabel m_popupDesc;
	public UILabel m_popupTiemLucLabel;
	public UILabel m_tongGoiTraLabel;
	public UILabel m_goiTraTrongNgayLabel;
	public UILabel m_phaTraDescLabel;
	public UILabel m_phaTraTho1;
	public UILabel m_phaTraTho2;
	public OtherAvatar m_boiNguyenDan1Avatar;
	public OtherAvatar m_boiNguyenDan2Avatar;

	public List<UICheckbox> m_cacLoaiTra;

	private int m_nhanVatID;
	private int m_loaiTraHienTai;
	/// <summary>
	/// Spacing between type icons in m_traPanel; SetupTraPanel slides the strip by this amount per
	/// index step.
	/// </summary>
	private Vector3 KHOANG_TRA = new Vector3(70f, 0f, 0f);
	/// <summary>
	/// Points per type, indexed 0 to 4 by LoaiTra and parallel to m_tenTra. Index 4 is DaiHongBao,
	/// the last one.
	/// </summary>
	private int[] m_diemTra = new int[]	{ 1, 2, 4, 6, 8 };
	private string[] m_tenTra = new string[] { "Hoa Trà", "Mao Phong", "Long Tỉnh", "Bích Loa Xuân", "Đại Hồng Bao" };
	private HTTPGetUserInfoResponse.nhanvat m_nhanVatUongTra = new HTTPGetUserInfoResponse.nhanvat();


	// Use this for initialization
	void Start()
	{
		m_phaTraDescLabel.text = Localization.instance.Get("KNUongTraPhaTraDesc");
		m_phaTraTho1.text = Localization.instance.Get("KNUongTraTho1");
		m_phaTraTho2.text = Localization.instance.Get("KNUongTraTho2");
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void SyncWithNetworkData(int nhanVatID)
	{
		m_nhanVatID = nhanVatID;
		// An ID of 0 means no character was chosen, and the previous object is kept.
		if (m_nhanVatID != 0)
		{
			m_nhanVatUongTra = HTTP.Instance.UserInfo.Data.NhanVat.Find(e => e.Id == m_nhanVatID);
		}

		SetupGUI();
	}

	private void SetupGUI()
	{
		// Exactly one panel is shown. At the cap it is m_quanTraPanel; below the cap with no
		// character it is m_chonDeTuPanel; otherwise it is m_uongTraPanel.
		if (HTTP.Instance.UserInfo.Data.Account.SoLuotUongTra < MAX_LUOT_UONG_TRA)
		{
			if (m_nhanVatID <= 0)
			{
				// Chon de tu
				m_chonDeTuPanel.SetActive(true);
				m_uongTraPanel.SetActive(false);
				m_quanTraPanel.SetActive(false);
			}
			else
			{
				if (HTTP.Instance.UserInfo.Data.Account.SoLuotUongTra < MAX_LUOT_UONG_TRA)
				{
					// Uong tra
					m_chonDeTuPanel.SetActive(false);
					m_uongTraPanel.SetActive(true);
					m_quanTraPanel.SetActive(false);

					// Updates m_loaiTraHienTai from the account before the labels below use it.
					SetupTraPanel((int)HTTP.Instance.UserInfo.Data.Account.LoaiTra); 

					m_nhanVatUongTra = HTTP.Instance.UserInfo.Data.NhanVat.Find(e => e.Id == m_nhanVatID);
					// Shows current over the maximum for the character's level, e.g. "12/20".
					m_tiemLucHienTaiLabel.text = m_nhanVatUongTra.UongTraTiemLuc.ToString() + "/" + ConfigManager.instance.GetMaxTiemLucTuLuyenByLevel(m_nhanVatUongTra.Level).ToString();
					m_nhanVatAvatar.Set(m_nhanVatUongTra.Name, false, -1, -1, m_nhanVatUongTra.CapHoangKimNhanVat);
					m_popupAvatar.Set(m_nhanVatUongTra.Name, false, -1, -1, m_nhanVatUongTra.CapHoangKimNhanVat);
					// Remaining uses: with 2 used, 5 - 2 shows 3.
					m_soLanUongTraLabel.text = (MAX_LUOT_UONG_TRA - HTTP.Instance.UserInfo.Data.Account.SoLuotUongTra).ToString();
				}
			}
		}
		else
		{
			m_chonDeTuPanel.SetActive(false);
			m_uongTraPanel.SetActive(false);
			m_quanTraPanel.SetActive(true);

			m_tongGoiTraLabel.text = HTTP.Instance.UserInfo.Data.Account.SoGoiTra.ToString();
			m_goiTraTrongNgayLabel.text = HTTP.Instance.UserInfo.Data.Account.SoLuotChonTraMienPhi.ToString();

			m_boiNguyenDan1Avatar.Set("VP_BoiDuongDan", false, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);
			m_boiNguyenDan2Avatar.Set("VP_BoiDuongDan", false, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);
		}
	}

	/// <summary>
	/// Checks locally for at least 5 SoGoiTra before sending Goi1. UpdateDoiTra redraws the total
	/// once the response arrives.
	/// </summary>
	private void Doi5GoiTraClick()
	{
		if (HTTP.Instance.UserInfo.Data.Account.SoGoiTra >= 5)
		{
			HTTPDoiGoiTraLayBoiDuongDanRequest request = new HTTPDoiGoiTraLayBoiDuongDanRequest();
			request.Loai = HTTPDoiGoiTraLayBoiDuongDanRequest.SoGoiTra.Goi1;
			HTTP.Instance.DoiTra(request, HTTP.Instance.WaitForDoiTra); 
		}
		else
		{
			MessagePopup.Create(Localization.instance.Get("KNUongTraThieuGoiTra"));
		}
	}

	/// <summary>
	/// Same flow as the 5-pack, with a 50 threshold and Goi2.
	/// </summary>
	private void Doi50GoiTraClick()
	{
		if (HTTP.Instance.UserInfo.Data.Account.SoGoiTra >= 50)
		{
			HTTPDoiGoiTraLayBoiDuongDanRequest request = new HTTPDoiGoiTraLayBoiDuongDanRequest();
			request.Loai = HTTPDoiGoiTraLayBoiDuongDanRequest.SoGoiTra.Goi2;
			HTTP.Instance.DoiTra(request, HTTP.Instance.WaitForDoiTra);
		}
		else
		{
			MessagePopup.Create(Localization.instance.Get("KNUongTraThieuGoiTra"));
		}
	}

	public void UpdateDoiTra()
	{
		m_tongGoiTraLabel.text = HTTP.Instance.UserInfo.Data.Account.SoGoiTra.ToString();
	}

	/// <summary>
	/// Jumps straight to the last type for 25 Vang, returning if CheckVang fails. SetupTraPanel
	/// also hides this button below 25 Vang.
	/// </summary>
	private void DaiHongBaoClick()
	{
		if (m_loaiTraHienTai != (int)UongTraEnum.DaiHongBao)
		{
			if (!HTTP.Instance.UserInfo.CheckVang(25))
			{
				return;
			}

			HTTPChonTraRequest request = new HTTPChonTraRequest();
			request.LoaiTra = UongTraEnum.DaiHongBao;
			request.DaiHongBao = true;

			HTTP.Instance.ChonTra(request, HTTP.Instance.WaitForChonTra);
		}
		else
		{
			MessagePopup.Create("Đã chọn trà Đại hồng bào");
		}
	}

	private void ChonTraClick()
	{
		// Tu luot chon tra thu 7 tro di ta phai mua tra
		if (HTTP.Instance.UserInfo.Data.Account.SoLuotChonTraMienPhi >= MAX_LUOT_CHON_TRA_MIEN_PHI)
		{
			// Example: a count of 8 gives (8 - 6 + 1) * 1 = 3 Vang. This price check runs before
			// the check for already being at the last type.
			int price = (HTTP.Instance.UserInfo.Data.Account.SoLuotChonTraMienPhi - MAX_LUOT_CHON_TRA_MIEN_PHI + 1) * 1;
			if (!HTTP.Instance.UserInfo.CheckVang(price))
			{
				return;
			}
		}

		if (m_loaiTraHienTai == (int)UongTraEnum.DaiHongBao)
		{
			MessagePopup.Create("Đã chọn đến loại trà tốt nhất");
			return;
		}

		HTTPChonTraRequest request = new HTTPChonTraRequest();
		// Asks for the next type up; the check above keeps this within 0 to 4.
		request.LoaiTra = (UongTraEnum)(m_loaiTraHienTai + 1);
		request.DaiHongBao = false;

		HTTP.Instance.ChonTra(request, HTTP.Instance.WaitForChonTra);
	}

	public void UpdateChonTra()
	{
		SetupTraPanel((int)HTTP.Instance.UserInfo.Data.Account.LoaiTra);
	}

	private void UongTraClick()
	{
		// Blocks a use that would pass the level cap, e.g. 18 current + 4 > 20.
		if (m_nhanVatUongTra.UongTraTiemLuc + m_diemTra[m_loaiTraHienTai] > ConfigManager.instance.GetMaxTiemLucTuLuyenByLevel(m_nhanVatUongTra.Level))
		{
			MessagePopup.Create(Localization.instance.Get("KNUongTraFullTiemLuc"));
			return;
		}

		HTTPDoiDiemTiemLucUongTraRequest request = new HTTPDoiDiemTiemLucUongTraRequest();
		request.NhanVatId = m_nhanVatID;
		HTTP.Instance.UongTra(request, HTTP.Instance.WaitForUongTra);
	}

	/// <summary>
	/// The popup reads m_loaiTraHienTai before SetupTraPanel updates it from the account, so it
	/// shows the points of the type just used.
	/// </summary>
	public void UpdateUongTra()
	{
		NhanVatCfg nhanVatData = ConfigManager.instance.nhanVatCfgs[m_nhanVatUongTra.Name];
		if (nhanVatData == null)
		{
			Debug.Log("ERROR UongTraPage:UpdateUongTra() khong tim duoc cfg NV name = " + m_nhanVatUongTra.Name);
			return;
		}

		m_popupDesc.text = nhanVatData.TenHienThi + " " + Localization.instance.Get("KNUongTraPopupDesc");
		m_popupTiemLucLabel.text = "+" + m_diemTra[m_loaiTraHienTai].ToString();
		m_popupPanel.SetActive(true);

		SetupTraPanel((int)HTTP.Instance.UserInfo.Data.Account.LoaiTra); 
	}

	private void OnClosePopup()
	{
		m_popupPanel.SetActive(false);
		// Rebuilding may switch to m_quanTraPanel once the use count reaches the cap.
		SetupGUI();
	}

	/// <summary>
	/// newIndex must be 0 to 4, and m_cacLoaiTra needs at least five entries.
	/// </summary>
	private void SetupTraPanel(int newIndex)
	{
		m_tenTraLabel.text = m_tenTra[newIndex];
		// The strip moves by (old - new) * 70 on x over 0.5 s from its current position. Going
		// from 1 to 3 shifts it by -140.
		TweenPosition.Begin(m_traPanel, 0.5f, m_traPanel.transform.localPosition + (m_loaiTraHienTai - newIndex) * KHOANG_TRA);
		m_loaiTraHienTai = newIndex;

		m_cacLoaiTra[m_loaiTraHienTai].isChecked = true;

		m_tiemLucThemLabel.text = "+" + m_diemTra[m_loaiTraHienTai].ToString();
		m_goiTraDatDuocLabel.text = HTTP.Instance.UserInfo.Data.Account.SoLuotChonTraMienPhi.ToString();

		if (HTTP.Instance.UserInfo.Data.Account.SoLuotChonTraMienPhi < MAX_LUOT_CHON_TRA_MIEN_PHI)
		{
			m_mienPhiGapTra.SetActive(true);
			m_traPhiGapTra.SetActive(false);
			m_mienPhiGapTraLabel.text = (MAX_LUOT_CHON_TRA_MIEN_PHI - HTTP.Instance.UserInfo.Data.Account.SoLuotChonTraMienPhi).ToString();
		}
		else
		{
			m_mienPhiGapTra.SetActive(false);
			m_traPhiGapTra.SetActive(true);
			int price =  (HTTP.Instance.UserInfo.Data.Account.SoLuotChonTraMienPhi - MAX_LUOT_CHON_TRA_MIEN_PHI + 1) * 1;
			m_traPhiGapTraLabel.text = (price).ToString();
			
			// The paid choice button is hidden when Vang is below the current price.
			if (HTTP.Instance.UserInfo.Data.Account.Vang < price)
			{
				m_chonTraButton.SetActive(false);	
			}
			else
			{
				m_chonTraButton.SetActive(true);
			}
		}

		if (HTTP.Instance.UserInfo.Data.Account.Vang < 25)
		{
			m_daiHongBaoButton.SetActive(false);
		}
		else
		{
			m_daiHongBaoButton.SetActive(true);
		}
	}

	private void ChonDeTuClick()
	{
		// The direct cast throws if the entry is not a KyNgoForm. This page is recorded as the
		// last active page, then the selection form opens.
		KyNgoForm kyngoForm = (KyNgoForm)GameManager.Instance.FormDictionary[FormName.KyNgoForm];
		kyngoForm.LastActivePage = KyNgoButton.EKyNgoBtnType.EKN_UONG_TRA;

		GameManager.Instance.ActiveForm = FormName.SelectIntoDoiHinhForm;
	}

	private void DoiNhanVatClick()
	{
		// Same steps as ChonDeTuClick: this page is recorded as the last active page, then the
		// selection form opens.
		KyNgoForm kyngoForm = (KyNgoForm)GameManager.Instance.FormDictionary[FormName.KyNgoForm];
		kyngoForm.LastActivePage = KyNgoButton.EKyNgoBtnType.EKN_UONG_TRA;

		GameManager.Instance.ActiveForm = FormName.SelectIntoDoiHinhForm;
	}
}
