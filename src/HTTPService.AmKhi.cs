/*
 * Request and response shapes for calls on one item identified by AmKhiID: starting and ending a
 * BoiDuong step, linking a NhanVatID to it, ThangKhi with material ids, and LuyenKhi. Every
 * request here carries Aid and Token, and Token starts as an empty string rather than null. The
 * two responses carry an error code and message next to their results, plus a
 * HTTPGetUserInfoResponse snapshot of user state. All members are plain get/set pass-throughs with
 * no validation, so any range rules must be kept by the caller or the server.
 */
using UnityEngine;
using System.Collections.Generic;

public class HTTPStartBoiDuongAKRequest
{
	int aid;
	public int Aid
	{
		get { return aid; }
		set { aid = value; }
	}

	string token = string.Empty;
	public string Token
	{
		get { return token; }
		set { token = value; }
	}

	int amKhiID;
	public int AmKhiID
	{
		get { return amKhiID; }
		set { amKhiID = value; }
	}

	/// <summary>
	/// Defaults to the ELoaiBoiDuong value 0 when not set.
	/// </summary>
	ELoaiBoiDuong loai;
	public ELoaiBoiDuong Loai
	{
		get { return loai; }
		set { loai = value; }
	}

	bool isX10;
	public bool IsX10
	{
		get { return isX10; }
		set { isX10 = value; }
	}

	/// <summary>
	/// Stays 0 unless the caller sets it, including when IsX10 is false.
	/// </summary>
	int tinhThachID;
	public int TinhThachID
	{
		get { return tinhThachID; }
		set { tinhThachID = value; }
	}
}

public class HTTPStartBoiDuongAKResponse
{
	HTTP_ERROR_CODE errorCode;
	public HTTP_ERROR_CODE ErrorCode
	{
		get { return errorCode; }
		set { errorCode = value; }
	}

	string errorMsg = string.Empty;
	public string ErrorMsg
	{
		get { return errorMsg; }
		set { errorMsg = value; }
	}
	int amKhiID;
	public int AmKhiID
	{
		get { return amKhiID; }
		set { amKhiID = value; }
	}

	/// <summary>
	/// The result comes as two pairs: an amount with a ChiSoCoBan kind for Tru (DiemTru, LoaiTru)
	/// and for Cong (DiemCong, LoaiCong).
	/// </summary>
	int diemTru;
	public int DiemTru
	{
		get { return diemTru; }
		set { diemTru = value; }
	}

	int diemCong;
	public int DiemCong
	{
		get { return diemCong; }
		set { diemCong = value; }
	}

	ChiSoCoBan loaiTru;
	public ChiSoCoBan LoaiTru
	{
		get { return loaiTru; }
		set { loaiTru = value; }
	}

	ChiSoCoBan loaiCong;
	public ChiSoCoBan LoaiCong
	{
		get { return loaiCong; }
		set { loaiCong = value; }
	}

	/// <summary>
	/// Has no initializer, so it is null until assigned. This differs from UpdateUserInfo in
	/// HTTPLuyenKhiResponse, which is created up front, so readers must check it for null.
	/// </summary>
	HTTPGetUserInfoResponse updateInfo;
	public HTTPGetUserInfoResponse UpdateInfo
	{
		get { return updateInfo; }
		set { updateInfo = value; }
	}
}

/// <summary>
/// Beyond the credentials, it needs only the item id.
/// </summary>
public class HTTPEndBoiDuongAKRequest
{
	int aid;
	public int Aid
	{
		get { return aid; }
		set { aid = value; }
	}
	
	string token = string.Empty;
	public string Token
	{
		get { return token; }
		set { token = value; }
	}

	int amKhiID;
	public int AmKhiID
	{
		get { return amKhiID; }
		set { amKhiID = value; }
	}
}

public class HTTPEquipAmKhiRequest
{
	int aid;
	public int Aid
	{
		get { return aid; }
		set { aid = value; }
	}
	
	string token = string.Empty;
	public string Token
	{
		get { return token; }
		set { token = value; }
	}

	int nhanVatID;
	public int NhanVatID
	{
		get { return nhanVatID; }
		set { nhanVatID = value; }
	}

	int amKhiID;
	public int AmKhiID
	{
		get { return amKhiID; }
		set { amKhiID = value; }
	}
}
public class HTTPThangKhiRequest
{
	int aid;
	public int Aid
	{
		get { return aid; }
		set { aid = value; }
	}

	string token = string.Empty;
	public string Token
	{
		get { return token; }
		set { token = value; }
	}
	
	int amKhiID;
	public int AmKhiID
	{
		get { return amKhiID; }
		set { amKhiID = value; }
	}

	/// <summary>
	/// Starts as an empty list, so callers can Add ids directly; assigning through the setter
	/// replaces the list, and that includes null.
	/// </summary>
	List<int> nguyenLieuID = new List<int>();
	public List<int> NguyenLieuID
	{
		get { return nguyenLieuID; }
		set { nguyenLieuID = value; }
	}

	/// <summary>
	/// These two ints are separate from the material list, and both default to 0.
	/// </summary>
	int vpTinhThachID;
	public int VPTinhThachID
	{
		get { return vpTinhThachID; }
		set { vpTinhThachID = value; }
	}

	int vpHoangKimTP;
	public int VPHoangKimTP
	{
		get { return vpHoangKimTP; }
		set { vpHoangKimTP = value; }
	}
}
public class HTTPLuyenKhiRequest
{
	int aid;
	public int Aid
	{
		get { return aid; }
		set { aid = value; }
	}

	string token = string.Empty;
	public string Token
	{
		get { return token; }
		set { token = value; }
	}
	
	int amKhiID;
	public int AmKhiID
	{
		get { return amKhiID; }
		set { amKhiID = value; }
	}

	int vatPhamID;
	public int VatPhamID
	{
		get { return vatPhamID; }
		set { vatPhamID = value; }
	}

	/// <summary>
	/// A single flag, false by default.
	/// </summary>
	bool dung10Lan;
	public bool Dung10Lan
	{
		get { return dung10Lan; }
		set { dung10Lan = value; }
	}
}

public class HTTPLuyenKhiResponse
{
	HTTP_ERROR_CODE errorCode;
	public HTTP_ERROR_CODE ErrorCode
	{
		get { return errorCode; }
		set { errorCode = value; }
	}

	string errorMsg = string.Empty;
	public string ErrorMsg
	{
		get { return errorMsg; }
		set { errorMsg = value; }
	}
	
	int amKhiID;
	public int AmKhiID
	{
		get { return amKhiID; }
		set { amKhiID = value; }
	}

	int tiemLucAdd;
	public int TiemLucAdd
	{
		get { return tiemLucAdd; }
		set { tiemLucAdd = value; }
	}
	/// <summary>
	/// This is a public field rather than a property. It is created eagerly, so it is non-null
	/// until reassigned.
	/// </summary>
	public HTTPGetUserInfoResponse UpdateUserInfo = new HTTPGetUserInfoResponse();
}
