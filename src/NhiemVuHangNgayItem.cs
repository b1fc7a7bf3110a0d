/*
 * One row of the daily task list. Set reads a NhiemVuInfo, picks a title and a description
 * carrying SoLuotMax by LoaiNhiemVu, and shows progress as current / max. For most types current
 * is SoLuot; for ENV_THU_THAP_BI_KIP it is 1 or 0 depending on whether the player holds a matching
 * skill, whose ID Set keeps for the request. HoanThanhBtnClick sends the completion request only
 * when that local check passes, while XongNgayBtnClick sends it with XongNgay set and no check.
 * Both handlers need Set to have run first.
 */
using LitJson;

using UnityEngine;
using System.IO;

public class NhiemVuHangNgayItem : MonoBehaviour
{
	public UILabel m_nhiemVuName;

	public UILabel m_nhiemVuValue;
	public UILabel m_tienDoValue;

	/// <summary>
	/// The task passed to Set; both button handlers read its type and counts.
	/// </summary>
	private NhiemVuInfo m_nhiemVuInfo;
	
	/// <summary>
	/// ID of the skill Set found for a collect task. It is written only when a match is found, so
	/// it stays 0 on a fresh row.
	/// </summary>
	private int m_vatPhamID;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void Set(NhiemVuInfo nhiemVuInfo)
	{
		m_nhiemVuInfo = nhiemVuInfo;
		
		// Stays 0 for a task type the switch has no case for; that row then shows "0 / max" with
		// its labels unchanged.
		int currentValue = 0;
		
		switch (m_nhiemVuInfo.LoaiNhiemVu)
		{
			case ENhiemVuHangNgay.ENV_CAM_DIA:
				m_nhiemVuValue.text = string.Format("Xông phá {0} danh sơn bất kỳ", m_nhiemVuInfo.SoLuotMax);
				m_nhiemVuName.text = "Cấm Địa";
				currentValue = m_nhiemVuInfo.SoLuot;
			break;
			case ENhiemVuHangNgay.ENV_CONG_HIEN_BANG_HOI:
				m_nhiemVuValue.text = string.Format("Cống hiến cho Bang Hội {0} lần", m_nhiemVuInfo.SoLuotMax);
				m_nhiemVuName.text = "Bang Hội";
				currentValue = m_nhiemVuInfo.SoLuot;
			break;
			case ENhiemVuHangNgay.ENV_CUOP_TAU_LANH_HAI:
				m_nhiemVuValue.text = string.Format("Cướp {0} tàu địch", m_nhiemVuInfo.SoLuotMax);
				m_nhiemVuName.text = "Lãnh Hải";
				currentValue = m_nhiemVuInfo.SoLuot;			
				break;
			case ENhiemVuHangNgay.ENV_DONG_NHAN:
				m_nhiemVuValue.text = string.Format("Tấn công Đồng nhân {0} lần", m_nhiemVuInfo.SoLuotMax);
				m_nhiemVuName.text = "Đồng Nhân";
				currentValue = m_nhiemVuInfo.SoLuot;						
				break;
			case ENhiemVuHangNgay.ENV_GIANG_HO:
				m_nhiemVuValue.text = string.Format("Vượt ải giang hồ {0} lần", m_nhiemVuInfo.SoLuotMax);
				m_nhiemVuName.text = "Giang Hồ";
				currentValue = m_nhiemVuInfo.SoLuot;						
				break;
			case ENhiemVuHangNgay.ENV_HUYET_CHIEN:
				m_nhiemVuValue.text = string.Format("Xông phá {0} ải Huyết chiến", m_nhiemVuInfo.SoLuotMax);
				m_nhiemVuName.text = "Huyết Chiến";
				currentValue = m_nhiemVuInfo.SoLuot;						
				break;
			case ENhiemVuHangNgay.ENV_LINH_THUU_CUNG:
				m_nhiemVuValue.text = string.Format("Hoàn thành mê cung {0} lần", m_nhiemVuInfo.SoLuotMax);
				m_nhiemVuName.text = "Linh Thứu Cung";
				currentValue = m_nhiemVuInfo.SoLuot;						
				break;
			case ENhiemVuHangNgay.ENV_LONG_MACH:
				m_nhiemVuValue.text = string.Format("Dò bảo Long mạch {0} lần", m_nhiemVuInfo.SoLuotMax);
				m_nhiemVuName.text = "Long Mạch";
				currentValue = m_nhiemVuInfo.SoLuot;						
				break;
			case ENhiemVuHangNgay.ENV_LUAN_KIEM:
				m_nhiemVuValue.text = string.Format("Đấu {0} trận luận kiếm", m_nhiemVuInfo.SoLuotMax);
				m_nhiemVuName.text = "Luận Kiếm";
				currentValue = m_nhiemVuInfo.SoLuot;						
				break;
			case ENhiemVuHangNgay.ENV_QUAY_TUONG_10:
				m_nhiemVuValue.text = string.Format("Thập dặm tìm kiếm đệ tử {0} lần", m_nhiemVuInfo.SoLuotMax);
				m_nhiemVuName.text = "Chiêu Mộ";
				currentValue = m_nhiemVuInfo.SoLuot;						
				break;
			case ENhiemVuHangNgay.ENV_THU_THAP_BI_KIP:
				// The config is indexed directly, so VatPhamName must be a key in voCongCfgs.
				string vatphamName = ConfigManager.instance.voCongCfgs[m_nhiemVuInfo.VatPhamName].TenHienThi;				
				m_nhiemVuValue.text = string.Format("Thu thập {0} võ công {1} cấp 1", m_nhiemVuInfo.SoLuotMax, vatphamName);
				m_nhiemVuName.text = "Thu Thập Bí Kíp";
				
				// Matches a skill with that name at level 1 that is not equipped (EquipNhanVatID
				// 0). Progress is then 1, whatever SoLuotMax is.
				HTTPGetUserInfoResponse.vocong vc = HTTP.Instance.UserInfo.Data.VoCong.Find(
						delegate(HTTPGetUserInfoResponse.vocong e)
						{
							return (e.Name == m_nhiemVuInfo.VatPhamName && e.Level == 1 && e.EquipNhanVatID == 0);
						});
				
				if (vc != null)
				{
					m_vatPhamID = vc.ID;
					currentValue = 1;
				}
				else
				{
					currentValue = 0;
				}
				break;
			case ENhiemVuHangNgay.ENV_THUY_CHIEN:
				m_nhiemVuValue.text = string.Format("Vượt qua {0} phòng tuyến", m_nhiemVuInfo.SoLuotMax);
				m_nhiemVuName.text = "Thủy Chiến";
				currentValue = m_nhiemVuInfo.SoLuot;						
				break;
			case ENhiemVuHangNgay.ENV_VAN_TIEU:
				m_nhiemVuValue.text = string.Format("Vận {0} tiêu xa về đích", m_nhiemVuInfo.SoLuotMax);
				m_nhiemVuName.text = "Vận Tiêu";
				currentValue = m_nhiemVuInfo.SoLuot;						
				break;
			case ENhiemVuHangNgay.ENV_XONG_PHA_THIEU_LAM:
				m_nhiemVuValue.text = string.Format("Xông phá Thiếu lâm {0} lần", m_nhiemVuInfo.SoLuotMax);
				m_nhiemVuName.text = "Xông Phá Thiếu Lâm";
				currentValue = m_nhiemVuInfo.SoLuot;						
				break;
		}
		
		
		
		// For example, SoLuot 3 with SoLuotMax 5 shows "3 / 5".
		m_tienDoValue.text = string.Format("{0} / {1}", currentValue, m_nhiemVuInfo.SoLuotMax);
	}
	
	public void HoanThanhBtnClick()
	{
		// A collect task is ready once Set has found a skill ID above 0. Any other type is ready
		// once SoLuot reaches SoLuotMax: 5 of 5 sends the request, while 4 of 5 shows a message.
		if ((m_nhiemVuInfo.LoaiNhiemVu == ENhiemVuHangNgay.ENV_THU_THAP_BI_KIP && m_vatPhamID > 0)
				|| (m_nhiemVuInfo.LoaiNhiemVu != ENhiemVuHangNgay.ENV_THU_THAP_BI_KIP && m_nhiemVuInfo.SoLuot >= m_nhiemVuInfo.SoLuotMax))
		{
			HTTPNhiemVuHangNgayRequest httpNhiemVu = new HTTPNhiemVuHangNgayRequest();
			httpNhiemVu.LoaiNhiemVu = m_nhiemVuInfo.LoaiNhiemVu;
			httpNhiemVu.VatPhamID = m_vatPhamID;
			httpNhiemVu.XongNgay = false;
			HTTP.Instance.RequestHoanThanhNhiemVu(httpNhiemVu, HTTP.Instance.WaitForHoanThanhNhiemVu);
		}
		else
		{
			MessagePopup.Create("Chưởng môn chưa hoàn thành nhiệm vụ");
		}
	}
	
	/// <summary>
	/// Sends the same request with XongNgay true and no local progress check; VatPhamID is whatever
	/// Set stored, or 0 if nothing was found.
	/// </summary>
	public void XongNgayBtnClick()
	{
		HTTPNhiemVuHangNgayRequest httpNhiemVu = new HTTPNhiemVuHangNgayRequest();
		httpNhiemVu.LoaiNhiemVu = m_nhiemVuInfo.LoaiNhiemVu;
		httpNhiemVu.VatPhamID = m_vatPhamID;
		httpNhiemVu.XongNgay = true;
		HTTP.Instance.RequestHoanThanhNhiemVu(httpNhiemVu, HTTP.Instance.WaitForHoanThanhNhiemVu);
	}
}
