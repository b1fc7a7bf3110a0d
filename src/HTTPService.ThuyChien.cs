/*
 * Data types for the Ban Tau ship-battle mode, passed as requests and replies. Each request
 * carries the caller's Aid and Token, and each reply carries an ErrorCode and ErrorMsg beside its
 * payload. HTTPBanTauInfo is the shared match state: a BanTauState, two doiHinhBanTau formations
 * (NguoiChoi and May) of three Ships each, the turns left, the price of an extra turn, two flags
 * and the day's points. The start request sends three Ships, the fire request sends a position and
 * a ship number, and the fire and auto replies return the updated Info, AI_Vitri or step lists,
 * and rewards.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One ship: three board positions (Vitri1..Vitri3), a float Dame and three nhanVatBanTau objects.
/// </summary>
public class Ship
{
	int vitri1;
	public int Vitri1
	{
		get { return vitri1; }
		set { vitri1 = value; }
	}
	int vitri2;
	public int Vitri2
	{
		get { return vitri2; }
		set { vitri2 = value; }
	}
	int vitri3;
	public int Vitri3
	{
		get { return vitri3; }
		set { vitri3 = value; }
	}
	float dame;
	public float Dame
	{
		get { return dame; }
		set { dame = value; }
	}
	/// <summary>
	/// Created eagerly, so Nv1 on a fresh Ship returns an object rather than null; a setter can
	/// still put null back.
	/// </summary>
	nhanVatBanTau nv1 = new nhanVatBanTau();
	public nhanVatBanTau Nv1
	{
		get { return nv1; }
		set { nv1 = value; }
	}
	nhanVatBanTau nv2 = new nhanVatBanTau();
	public nhanVatBanTau Nv2
	{
		get { return nv2; }
		set { nv2 = value; }
	}
	nhanVatBanTau nv3 = new nhanVatBanTau();
	public nhanVatBanTau Nv3
	{
		get { return nv3; }
		set { nv3 = value; }
	}
}

/// <summary>
/// A formation of three Ships, each created at construction, so Tau1..Tau3 are non-null until a
/// setter replaces them.
/// </summary>
public class doiHinhBanTau
{
	/// <summary>
	/// Static and not readonly, so a change alters the banTauData length only for formations built
	/// afterwards; existing arrays keep their length.
	/// </summary>
	public static int BanTauSize = 30;

	Ship tau1 = new Ship();
	public Ship Tau1
	{
		get { return tau1;}
		set { tau1 = value; }
	}
	Ship tau2 = new Ship();
	public Ship Tau2
	{
		get { return tau2;}
		set { tau2 = value; }
	}
	Ship tau3 = new Ship();
	public Ship Tau3
	{
		get { return tau3;}
		set { tau3 = value; }
	}
	/// <summary>
	/// An array of BanTauSize ints (30 by default), zero-filled at construction.
	/// </summary>
	int[] banTauData = new int[BanTauSize];
}

public class HTTPBanTauInfo
{
	/// <summary>
	/// The explicit numbers pin each state to a fixed integer that does not shift if members are
	/// reordered.
	/// </summary>
	public enum BanTauState
	{
		//Người chơi chưa bắt đầu mở màn chơi
		NOT_STARTED = 0,
		/// <summary>
		/// BUILD_DH (1) sits between NOT_STARTED (0) and STARTED (2).
		/// </summary>
		BUILD_DH =1,
		//Người chơi đã sắp xếp xong và bắt đầu trận đánh
		STARTED = 2,
		//Trận chiến ngày hôm nay đã kết thúc
		FINISH = 3,
		NONE = 4,
	}

	/// <summary>
	/// Without an initializer this starts as NOT_STARTED, the enum's 0 value.
	/// </summary>
	BanTauState state;
	public int Aid { get; set; }

	public BanTauState State
	{
	    get { return state; }
	    set { state = value; }
	}

	/// <summary>
	/// Sets Aid to 0 explicitly, the same as the int default; the overload below stores the given
	/// id instead.
	/// </summary>
	public HTTPBanTauInfo()
	{
		Aid = 0;
	}

	public HTTPBanTauInfo(int id)
	{
		Aid = id;
	}

	/// <summary>
	/// Both formations are built eagerly, so a new info already holds six Ship objects, three per
	/// side.
	/// </summary>
	doiHinhBanTau nguoiChoi = new doiHinhBanTau();

	public doiHinhBanTau NguoiChoi
	{
		get { return nguoiChoi;}
		set { nguoiChoi = value; }
	}
	doiHinhBanTau may = new doiHinhBanTau();

	public doiHinhBanTau May
	{
		get { return may;}
		set { may = value; }
	}
	/// <summary>
	/// Defaults to 1 turn left, and GiaMuaLuotBanTau to 20, until a setter overwrites them.
	/// </summary>
	int soLuotBanTauConLai = 1;
	public int SoLuotBanTauConLai
	{
		get { return soLuotBanTauConLai; }
		set { soLuotBanTauConLai = value; }
	}
	int giaMuaLuotBanTau = 20; 
	public int GiaMuaLuotBanTau
	{
		get { return giaMuaLuotBanTau; }
		set { giaMuaLuotBanTau = value; }
	}

	/// <summary>
	/// Both flags start at 0.
	/// </summary>
	int nguoiChoiFlag = 0;
	public int NguoiChoiFlag
	{
		get { return nguoiChoiFlag; }
		set { nguoiChoiFlag = value; }
	}

	int mayFlag = 0;
	public int MayFlag
	{
		get { return mayFlag; }
		set { mayFlag = value; }
	}

	//Phong tuyen tiep tay for ban tau
	string phongTuyen = string.Empty;
	public string PhongTuyen
	{
		get { return phongTuyen; }
		set { phongTuyen = value; }
	}

	/// <summary>
	/// Starts at 0 and is only changed through the setter.
	/// </summary>
	int diemDatDuocTrongNgay = 0;
	public int DiemDatDuocTrongNgay
	{
		get { return diemDatDuocTrongNgay; }
		set { diemDatDuocTrongNgay = value; }
	}
}

/// <summary>
/// The base request shape: Aid plus a Token that defaults to an empty string, so it is not null
/// unless set to null.
/// </summary>
public class HTTPBanTauRequest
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
}

/// <summary>
/// Info reply: a DanhHieu title, scores before and after (DiemCu, DiemMoi), the match state in
/// Info, and refreshed user data in User_info.
/// </summary>
public class HTTPBanTauInfoResponse
{
	DanhHieuBanTau danhHieu;
	public DanhHieuBanTau DanhHieu
	{
		get { return danhHieu; }
		set { danhHieu = value; }
	}
	int diemCu;
	public int DiemCu
	{
		get { return diemCu; }
		set { diemCu = value; }
	}
	int diemMoi;
	public int DiemMoi
	{
		get { return diemMoi; }
		set { diemMoi = value; }
	}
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

	/// <summary>
	/// Info and User_info are pre-built, so a fresh reply exposes objects rather than null.
	/// </summary>
	HTTPBanTauInfo info = new HTTPBanTauInfo();
	public HTTPBanTauInfo Info
	{
		get { return info; }
		set { info = value; }
	}
	string tenCuDiem = string.Empty;
	public string TenCuDiem
	{
		get { return tenCuDiem; }
		set { tenCuDiem = value; }
	}
	int soTauConLai;
	public int SoTauConLai
	{
		get { return soTauConLai; }
		set { soTauConLai = value; }
	}

	string huongDan = string.Empty;
	public string HuongDan
	{
		get { return huongDan; }
		set { huongDan = value; }
	}
	
	HTTPGetUserInfoResponse user_info = new HTTPGetUserInfoResponse();
	public HTTPGetUserInfoResponse User_info
	{
		get { return user_info; }
		set { user_info = value; }
	}
}

#region BanTauStart
/// <summary>
/// Unlike doiHinhBanTau, Tau1..Tau3 here have no initializer, so each stays null until the caller
/// sets it.
/// </summary>
public class HTTPBanTauStartRequest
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

	Ship tau1;
	public Ship Tau1
	{
		get { return tau1; }
		set { tau1 = value; }
	}

	Ship tau2;
	public Ship Tau2
	{
		get { return tau2; }
		set { tau2 = value; }
	}
	
	Ship tau3;
	public Ship Tau3
	{
		get { return tau3; }
		set { tau3 = value; }
	}
}
#endregion

#region BanTauFire

/// <summary>
/// Vitri and TauNo are plain ints with no range check in this type; any value is sent as set.
/// </summary>
public class HTTPBanTauFireRequest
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

	int vitri;
	public int Vitri
	{
		get { return vitri; }
		set { vitri = value; }
	}

	int tauNo;
	public int TauNo
	{
		get { return tauNo; }
		set { tauNo = value; }
	}
}

/// <summary>
/// Reply to one shot: updated Info, AI_Vitri, the TrangThai outcome, ViTriNguoiChoiBan, TauBan and
/// rewards in DSPT.
/// </summary>
public class HTTPBanTauFireResponse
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

	HTTPBanTauInfo info = new HTTPBanTauInfo();
	public HTTPBanTauInfo Info
	{
		get { return info; }
		set { info = value; }
	}

	int aI_Vitri;
	public int AI_Vitri
	{
		get { return aI_Vitri; }
		set { aI_Vitri = value; }
	}
	/// <summary>
	/// By declaration order thang is 0 and thua is 1, so a fresh reply reads thang until TrangThai
	/// is set.
	/// </summary>
	public enum trangThaiNguoiChoi
	{
		thang,
		thua,
	}
	trangThaiNguoiChoi trangThai;
	public trangThaiNguoiChoi TrangThai {
		get { return trangThai; }
		set { trangThai = value; }
	}
	int viTriNguoiChoiBan;
	public int ViTriNguoiChoiBan
	{
		get { return viTriNguoiChoiBan; }
		set { viTriNguoiChoiBan = value; }
	}

	int tauBan;
	public int TauBan
	{
		get { return tauBan; }
		set { tauBan = value; }
	}

	/// <summary>
	/// Unlike Info, DSPT has no initializer and stays null until set.
	/// </summary>
	public HTTPDanhSachPhanThuongResponse DSPT { set; get; }
}
#endregion
#region GetBXHBanTau
/// <summary>
/// Ranking request carrying a DanhHieuBanTau title with the usual Aid and Token.
/// </summary>
public class HTTPGetBXHBanTauRequest
{
	DanhHieuBanTau danhHieuBanTau;
	public DanhHieuBanTau DanhHieuBanTau
	{
		get { return danhHieuBanTau; }
		set { danhHieuBanTau = value; }
	}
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
}

/// <summary>
/// Ranking reply: a list of nguoichoi rows plus a Mota text.
/// </summary>
public class HTTPGetBXHBanTauResponse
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

	/// <summary>
	/// Created empty, so a reply with no rows yields an empty list rather than null.
	/// </summary>
	List<nguoichoi> nguoiChoi = new List<nguoichoi>();
	public List<nguoichoi> NguoiChoi
	{
		get { return nguoiChoi; }
		set { nguoiChoi = value; }
	}
	string mota = string.Empty;
	public string Mota
	{
		get { return mota; }
		set { mota = value; }
	}
	
	/// <summary>
	/// One ranking row: Aid, Name, Server, and scores before and after.
	/// </summary>
	public class nguoichoi
	{
		int aid;
		public int Aid
		{
			get { return aid; }
			set { aid = value; }
		}
		string name = string.Empty;
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		int server;
		public int Server
		{
			get { return server; }
			set { server = value; }
		}
		int diemCu;
		public int DiemCu
		{
			get { return diemCu; }
			set { diemCu = value; }
		}
		
		int diemMoi;
		public int DiemMoi
		{
			get { return diemMoi; }
			set { diemMoi = value; }
		}
	}
}
#endregion

#region UseBoHuyetDan
/// <summary>
/// Request to use item VatPhamID on character NhanVatID, with a bool Dung10Lan flag.
/// </summary>
public class HTTPUseBoHuyetDanRequest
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

	int vatPhamID;
	public int VatPhamID
	{
		get { return vatPhamID; }
		set { vatPhamID = value; }
	}

	bool dung10Lan;
	public bool Dung10Lan
	{
		get { return dung10Lan; }
		set { dung10Lan = value; }
	}
}

public class HTTPUseBoHuyetDanResponse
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

	/// <summary>
	/// A public field rather than a property, pre-built so it is non-null on a new reply;
	/// TiemLucAdd defaults to 0.
	/// </summary>
	public HTTPGetUserInfoResponse UpdateUserInfo = new HTTPGetUserInfoResponse();
	int tiemLucAdd;
	public int TiemLucAdd
	{
		get { return tiemLucAdd; }
		set { tiemLucAdd = value; }
	}
}
#endregion

#region UseRuongHaiTac
/// <summary>
/// Request to use item VatPhamID, with a bool IsX10 flag that defaults to false.
/// </summary>
public class HTTPUseRuongHaiTacRequest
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

	int vatPhamID;
	public int VatPhamID
	{
		get { return vatPhamID; }
		set { vatPhamID = value; }
	}

	bool isX10;
	public bool IsX10
	{
		get { return isX10; }
		set { isX10 = value; }
	}
}

public class HTTPUseRuongHaiTacResponse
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
	/// <summary>
	/// DSPT is a pre-built public field; IndexPt defaults to 0, so a 0 cannot be told apart from an
	/// unset value.
	/// </summary>
	public HTTPDanhSachPhanThuongResponse DSPT = new HTTPDanhSachPhanThuongResponse();
	int indexPt;
	public int IndexPt
	{
		get { return indexPt; }
		set { indexPt = value; }
	}
}
#endregion

#region GetPTRuongHaiTac
/// <summary>
/// Carries only Aid and Token.
/// </summary>
public class HTTPGetPTRuongHaiTacRequest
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
}

public class HTTPGetPTRuongHaiTacResponse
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

	/// <summary>
	/// Starts empty, so a reply with no rewards gives an empty list rather than null.
	/// </summary>
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> ListPhanThuong = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
}
#endregion
#region auto
/// <summary>
/// One step of an automatic battle: VitriAIBan, ViTriNguoiChoiban, TauBan, Dame and the EAutoAction
/// taken.
/// </summary>
public class AutoBanTauInfo
{
	public int VitriAIBan;
	public int ViTriNguoiChoiban;
	public int TauBan;
	public float Dame;
	public EAutoBanTauAction EAutoAction;

	/// <summary>
	/// Defaults to an empty string rather than null.
	/// </summary>
	public string VPSuDung = string.Empty;
}

public class HTTPAutoBanTauRequest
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
}

/// <summary>
/// Auto reply: IsWin, rewards in DSPT, the steps in ListAutoBanTau, and the final Info. DSPT,
/// ListAutoBanTau and Info start non-null.
/// </summary>
public class HTTPAutoBanTauResponse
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
	/// <summary>
	/// Defaults to false, so a reply that never sets it reads as not won.
	/// </summary>
	public bool IsWin;
	public HTTPDanhSachPhanThuongResponse DSPT = new HTTPDanhSachPhanThuongResponse();

	List<AutoBanTauInfo> listAutoBanTau = new List<AutoBanTauInfo>();
	public List<AutoBanTauInfo> ListAutoBanTau
	{
		get { return listAutoBanTau; }
		set { listAutoBanTau = value; }
	}

	HTTPBanTauInfo info = new HTTPBanTauInfo();
	public HTTPBanTauInfo Info
	{
		get { return info; }
		set { info = value; }
	}
}
#endregion
