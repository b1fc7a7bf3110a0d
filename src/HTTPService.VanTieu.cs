/*
 * Declares plain data holders for the request and response messages of the VanTieu, CuopTieu and
 * WorldCup calls, with no logic beyond get/set properties over private fields. Request types carry
 * the caller's Aid and Token plus the ids of their target, and most response types pair an
 * HTTP_ERROR_CODE and ErrorMsg with the result data. The nested vantieu and cuoptieulog types of
 * HTTPGetVanTieuInfoResponse are reused by the start and finish responses, so those three calls
 * share one row shape. Lists, nested objects and most strings start non-null, so a freshly built
 * object can be read without null checks.
 */
using System;
using System.Collections.Generic;

public class HTTPGetVanTieuInfoResponse
{
	/// <summary>
	/// Starts as string.Empty rather than null, and is kept as text, unlike HoanThanhTime on the
	/// nested rows, which is a DateTime.
	/// </summary>
	private string thoiGian = string.Empty;
	private int maxVanTieu = 0;
	private int soLuotMienPhi = 0;
	private int knb = 0;

	/// <summary>
	/// Both lists are created at construction. The getter hands out this same instance, so items
	/// added through VanTieu or CuopTieuLog land in this object. The setter replaces the reference
	/// without any check and accepts null.
	/// </summary>
	private List<vantieu> vanTieu = new List<vantieu>();
	private List<cuoptieulog> cuopTieuLog = new List<cuoptieulog>();

	public string ThoiGian
	{
		get { return thoiGian; }
		set { thoiGian = value; }
	}
	public int MaxVanTieu
	{
		get { return maxVanTieu; }
		set { maxVanTieu = value; }
	}
	public int SoLuotMienPhi
	{
		get { return soLuotMienPhi; }
		set { soLuotMienPhi = value; }
	}
	public int Knb
	{
		get { return knb; }
		set { knb = value; }
	}

	public List<vantieu> VanTieu
	{
		get { return vanTieu; }
		set { vanTieu = value; }
	}
	public List<cuoptieulog> CuopTieuLog
	{
		get { return cuopTieuLog; }
		set { cuopTieuLog = value; }
	}
	
	/// <summary>
	/// Has no initializer, so until it is set it holds the default of HTTP_ERROR_CODE, which is the
	/// enum value zero.
	/// </summary>
	private HTTP_ERROR_CODE errorCode;
	public HTTP_ERROR_CODE ErrorCode
	{
		get { return errorCode; }
		set { errorCode = value; }
	}
	
	private string errorMsg = string.Empty;
	public string ErrorMsg
	{
		get { return errorMsg; }
		set { errorMsg = value; }
	}
	
	/// <summary>
	/// Its fields have no access modifier and so are private; only the properties expose them. The
	/// Start and Finish responses refer to this type by its qualified name, so a change here
	/// changes their rows too.
	/// </summary>
	public class vantieu
	{
		int id = 0;
		int monPhaiLevel = 0;
		int nguyenLieuCount = 0;
		/// <summary>
		/// When never assigned, this holds default(DateTime), i.e. DateTime.MinValue, so a reader
		/// cannot tell an unset time from a real one without comparing against that value.
		/// </summary>
		DateTime hoanThanhTime;

		public int Id
		{
			get { return id; }
			set { id = value; }
		}
		public int MonPhaiLevel
		{
			get { return monPhaiLevel; }
			set { monPhaiLevel = value; }
		}
		public int NguyenLieuCount
		{
			get { return nguyenLieuCount; }
			set { nguyenLieuCount = value; }
		}
		public DateTime HoanThanhTime
		{
			get { return hoanThanhTime; }
			set { hoanThanhTime = value; }
		}
	}

	/// <summary>
	/// Each row carries its own VanTieuId, ServerId and Aid alongside Id and SoLuong. Nothing in
	/// this class ties VanTieuId to any vantieu entry.
	/// </summary>
	public class cuoptieulog
	{
		
		int id = 0;
		int aid = 0;
		int serverId = 0;
		int vanTieuId = 0;
		int soLuong = 0;
		string cuopName = string.Empty;

		public int Id
		{
			get { return id; }
			set { id = value; }
		}
		public int Aid
		{
			get { return aid; }
			set { aid = value; }
		}
		public int ServerId
		{
			get { return serverId; }
			set { serverId = value; }
		}
		public int VanTieuId
		{
			get { return vanTieuId; }
			set { vanTieuId = value; }
		}
		public string CuopName
		{
			get { return cuopName; }
			set { cuopName = value; }
		}
		public int SoLuong
		{
			get { return soLuong; }
			set { soLuong = value; }
		}
	}
}

/// <summary>
/// All three ints start at 0 and only Token has an initializer. A request sent without setting
/// VantieuID or ServerId therefore carries 0 for them.
/// </summary>
public class HTTPFinishVanTieuRequest
{
	private int aid;
	private int vantieuID;
	private int serverId;
	private string token = string.Empty;


	public int Aid
	{
		get { return aid; }
		set { aid = value; }
	}
	public int VantieuID
	{
		get { return vantieuID; }
		set { vantieuID = value; }
	}
	public int ServerId
	{
		get { return serverId; }
		set { serverId = value; }
	}
	public string Token
	{
		get { return token; }
		set { token = value; }
	}
}

/// <summary>
/// The two lists use the nested row types of HTTPGetVanTieuInfoResponse. NguyenLieu starts as a new
/// HTTPDanhSachPhanThuongResponse rather than null, so its members can be read on a fresh instance.
/// </summary>
public class HTTPFinishVanTieuResponse
{
	private HTTP_ERROR_CODE errorCode;
	public HTTP_ERROR_CODE ErrorCode
	{
		get { return errorCode; }
		set { errorCode = value; }
	}

	private string errorMsg = string.Empty;
	public string ErrorMsg
	{
		get { return errorMsg; }
		set { errorMsg = value; }
	}
	
	private List<HTTPGetVanTieuInfoResponse.vantieu> vanTieu = new List<HTTPGetVanTieuInfoResponse.vantieu>();
	private List<HTTPGetVanTieuInfoResponse.cuoptieulog> cuopTieuLog = new List<HTTPGetVanTieuInfoResponse.cuoptieulog>();
	private HTTPDanhSachPhanThuongResponse nguyenLieu = new HTTPDanhSachPhanThuongResponse();

	public List<HTTPGetVanTieuInfoResponse.vantieu> VanTieu
	{
		get { return vanTieu; }
		set { vanTieu = value; }
	}
	public List<HTTPGetVanTieuInfoResponse.cuoptieulog> CuopTieuLog
	{
		get { return cuopTieuLog; }
		set { cuopTieuLog = value; }
	}
	
	public HTTPDanhSachPhanThuongResponse NguyenLieu
	{
		get { return nguyenLieu; }
		set { nguyenLieu = value; }
	}
}

/// <summary>
/// Carries only Aid and Token and no entry id, unlike HTTPFinishVanTieuRequest, which names the
/// entry by VantieuID and ServerId.
/// </summary>
public class HTTPStartVanTieuRequest
{
	private int aid;
	private string token = string.Empty;


	public int Aid
	{
		get { return aid; }
		set { aid = value; }
	}
	public string Token
	{
		get { return token; }
		set { token = value; }
	}
}

/// <summary>
/// Besides the shared row lists, this response embeds a whole HTTPGetUserInfoResponse, allocated up
/// front, and its own Knb value.
/// </summary>
public class HTTPStartVanTieuResponse
{
	private int knb = 0;

	private HTTP_ERROR_CODE errorCode;
	private List<HTTPGetVanTieuInfoResponse.vantieu> vanTieu = new List<HTTPGetVanTieuInfoResponse.vantieu>();
	private List<HTTPGetVanTieuInfoResponse.cuoptieulog> cuopTieuLog = new List<HTTPGetVanTieuInfoResponse.cuoptieulog>();
	private HTTPGetUserInfoResponse userInfo = new HTTPGetUserInfoResponse();
	private string errorMsg = string.Empty;

	public int Knb
	{
		get { return knb; }
		set { knb = value; }
	}

	public List<HTTPGetVanTieuInfoResponse.vantieu> VanTieu
	{
		get { return vanTieu; }
		set { vanTieu = value; }
	}
	public List<HTTPGetVanTieuInfoResponse.cuoptieulog> CuopTieuLog
	{
		get { return cuopTieuLog; }
		set { cuopTieuLog = value; }
	}
	
	public HTTPGetUserInfoResponse UserInfo
	{
		get { return userInfo; }
		set { userInfo = value; }
	}
	public HTTP_ERROR_CODE ErrorCode
	{
		get { return errorCode; }
		set { errorCode = value; }
	}
	public string ErrorMsg
	{
		get { return errorMsg; }
		set { errorMsg = value; }
	}
}


public class HTTPGetListTieuDeCuopRequest
{
	private int aid;
	private string token = string.Empty;


	public int Aid
	{
		get { return aid; }
		set { aid = value; }
	}
	public string Token
	{
		get { return token; }
		set { token = value; }
	}
}

/// <summary>
/// Knb, SoLuotMienPhi and MaxCuopTieu start at 0 and ThoiGian starts empty, so a response whose
/// values were never filled reads as zero counts rather than as missing.
/// </summary>
public class HTTPGetListTieuDeCuopResponse
{
	private HTTP_ERROR_CODE errorCode;
	public HTTP_ERROR_CODE ErrorCode
	{
		get { return errorCode; }
		set { errorCode = value; }
	}

	private int knb = 0;
	private int soLuotMienPhi = 0;
	private int maxCuopTieu = 0;
	private string thoiGian = string.Empty;

	private List<danhsach> danhSach = new List<danhsach>();


	private string errorMsg = string.Empty;
	public string ErrorMsg
	{
		get { return errorMsg; }
		set { errorMsg = value; }
	}

	public string ThoiGian
	{
		get { return thoiGian; }
		set { thoiGian = value; }
	}
	public int Knb
	{
		get { return knb; }
		set { knb = value; }
	}

	public List<danhsach> DanhSach
	{
		get { return danhSach; }
		set { danhSach = value; }
	}
	public int SoLuotMienPhi
	{
		get { return soLuotMienPhi; }
		set { soLuotMienPhi = value; }
	}

	public int MaxCuopTieu
	{
		get { return maxCuopTieu; }
		set { maxCuopTieu = value; }
	}

	/// <summary>
	/// Holds both BotId and Userid plus Serverid; the class itself does not say which of them is
	/// filled for a given entry.
	/// </summary>
	public class danhsach
	{
		int vanTieuId = 0;
		int botId = 0;
		int userid = 0;
		int serverid = 0;
		int level = 0;

		public int VanTieuId
		{
			get { return vanTieuId; }
			set { vanTieuId = value; }
		}
		public int BotId
		{
			get { return botId; }
			set { botId = value; }
		}
		public int Userid
		{
			get { return userid; }
			set { userid = value; }
		}
		public int Serverid
		{
			get { return serverid; }
			set { serverid = value; }
		}
		public int Level
		{
			get { return level; }
			set { level = value; }
		}

	}
}

/// <summary>
/// BotId and VanTieuId match fields of HTTPGetListTieuDeCuopResponse.danhsach, so values from a
/// list entry can be copied into this request field by field, together with ServerId.
/// </summary>
public class HTTPCuopTieuRequest
{
	private int botId;
	private int vanTieuId;
	private int aid;
	private int serverId;
	private string token = string.Empty;


	public int BotId
	{
		get { return botId; }
		set { botId = value; }
	}
	public int VanTieuId
	{
		get { return vanTieuId; }
		set { vanTieuId = value; }
	}
	public int Aid
	{
		get { return aid; }
		set { aid = value; }
	}
	public int ServerId
	{
		get { return serverId; }
		set { serverId = value; }
	}
	public string Token
	{
		get { return token; }
		set { token = value; }
	}
}

/// <summary>
/// All three nested objects are constructed with the response, so chained reads such as
/// KetQuaTranDau members do not hit null on a fresh instance.
/// </summary>
public class HTTPCuopTieuResponse
{
	private int knb = 0;

	private HTTP_ERROR_CODE errorCode;
	private string errorMsg = string.Empty;

	private HTTPDanhSachPhanThuongResponse phanThuong = new HTTPDanhSachPhanThuongResponse();
	private HTTPGetUserInfoResponse userInfo = new HTTPGetUserInfoResponse();
	private KetQuaTranDau ketQuaTranDau = new KetQuaTranDau();

	public int Knb
	{
		get { return knb; }
		set { knb = value; }
	}
	public HTTP_ERROR_CODE ErrorCode
	{
		get { return errorCode; }
		set { errorCode = value; }
	}
	public string ErrorMsg
	{
		get { return errorMsg; }
		set { errorMsg = value; }
	}

	public HTTPDanhSachPhanThuongResponse PhanThuong
	{
		get { return phanThuong; }
		set { phanThuong = value; }
	}
	public HTTPGetUserInfoResponse UserInfo
	{
		get { return userInfo; }
		set { userInfo = value; }
	}
	public KetQuaTranDau KetQuaTranDau
	{
		get { return ketQuaTranDau; }
		set { ketQuaTranDau = value; }
	}
}
/// <summary>
/// Unlike most strings in this file, tenDoi1 and tenDoi2 have no initializer and start as null. The
/// float fields start at 0.
/// </summary>
public class CapDauWorldCup
{
	int id;
	
	DateTime thoiGian;
	/// <summary>
	/// A plain int that starts at 0; the class puts no range or meaning on it.
	/// </summary>
	int result;
	string tenDoi1;
	string tenDoi2;

	/// <summary>
	/// Three independent floats with no check that they are positive or related to one another.
	/// </summary>
	float tiLe1Thang;
	float tiLe2Thang;
	float tiLeHoa;


	public int Id
	{
		get { return id; }
		set { id = value; }
	}
	public DateTime ThoiGian
	{
		get { return thoiGian; }
		set { thoiGian = value; }
	}
	public int Result
	{
		get { return result; }
		set { result = value; }
	}
	public string TenDoi1
	{
		get { return tenDoi1; }
		set { tenDoi1 = value; }
	}
	public string TenDoi2
	{
		get { return tenDoi2; }
		set { tenDoi2 = value; }
	}
	public float TiLe1Thang
	{
		get { return tiLe1Thang; }
		set { tiLe1Thang = value; }
	}
	public float TiLe2Thang
	{
		get { return tiLe2Thang; }
		set { tiLe2Thang = value; }
	}
	public float TiLeHoa
	{
		get { return tiLeHoa; }
		set { tiLeHoa = value; }
	}
}

/// <summary>
/// Every field starts at -1 rather than 0, so an unset field stays distinguishable from a real 0.
/// For example, DatCua 0 is the first code listed on the request's datCua comment, while an unset
/// DatCua reads -1.
/// </summary>
public class DatCuocWorldCup
{
	int id = -1;
	int aid = -1;
	int capDau = -1;
	int datCua = -1;
	int datCuoc = -1;

	public int Id
	{
		get { return id; }
		set { id = value; }
	}
	public int Aid
	{
		get { return aid; }
		set { aid = value; }
	}
	public int CapDau
	{
		get { return capDau; }
		set { capDau = value; }
	}
	public int DatCua
	{
		get { return datCua; }
		set { datCua = value; }
	}
	public int DatCuoc
	{
		get { return datCuoc; }
		set { datCuoc = value; }
	}
}

/// <summary>
/// Same Aid plus Token shape as the other read requests in this file, with no extra filter fields.
/// </summary>
public class HTTPGetWorldCupInfoRequest
{
	private int aid;
	private string token = string.Empty;


	public int Aid
	{
		get { return aid; }
		set { aid = value; }
	}
	public string Token
	{
		get { return token; }
		set { token = value; }
	}
}

/// <summary>
/// Returns matches and bets as two separate lists. DatCuocWorldCup.CapDau holds an int id, and no
/// lookup from it into DanhSachCapDau is built here.
/// </summary>
public class HTTPGetWorldCupInfoResponse
{
	private HTTP_ERROR_CODE errorCode;
	private string errorMsg = string.Empty;

	private List<CapDauWorldCup> danhSachCapDau = new List<CapDauWorldCup>();
	private List<DatCuocWorldCup> danhSachDatCuoc = new List<DatCuocWorldCup>();

	public HTTP_ERROR_CODE ErrorCode
	{
		get { return errorCode; }
		set { errorCode = value; }
	}
	public string ErrorMsg
	{
		get { return errorMsg; }
		set { errorMsg = value; }
	}

	public List<CapDauWorldCup> DanhSachCapDau
	{
		get { return danhSachCapDau; }
		set { danhSachCapDau = value; }
	}
	public List<DatCuocWorldCup> DanhSachDatCuoc
	{
		get { return danhSachDatCuoc; }
		set { danhSachDatCuoc = value; }
	}
}

/// <summary>
/// Unlike DatCuocWorldCup, these ints start at 0. A request built without setting DatCua therefore
/// sends code 0 rather than an unset marker.
/// </summary>
public class HTTPDatCuocWorldCupRequest
{
	private int aid;
	private int capDauId;
	private int datCua;//0 đội 1, 1 đội 2, 2 hòa
	/// <summary>
	/// No range check happens in this class; WorldCupEvent carries MinDatCuoc and MaxDatCuoc, but
	/// nothing here consults them.
	/// </summary>
	private int giaTriDat;

	private string token = string.Empty;


	public int Aid
	{
		get { return aid; }
		set { aid = value; }
	}
	public string Token
	{
		get { return token; }
		set { token = value; }
	}

	public int CapDauId
	{
		get { return capDauId; }
		set { capDauId = value; }
	}
	public int DatCua
	{
		get { return datCua; }
		set { datCua = value; }
	}
	public int GiaTriDat
	{
		get { return giaTriDat; }
		set { giaTriDat = value; }
	}
}

/// <summary>
/// Groups a start and end time, the bet bounds, a QuyTac text and the match list. It does not check
/// that start precedes end or that MinDatCuoc is at most MaxDatCuoc.
/// </summary>
public class WorldCupEvent
{
	DateTime thoiGianBatDau;
	DateTime thoiGianKetThuc;
	int maxDatCuoc;
	int minDatCuoc;
	/// <summary>
	/// QuyTac and the match list start non-null, while both DateTime fields start at
	/// DateTime.MinValue and both bounds start at 0 until assigned.
	/// </summary>
	string quyTac = string.Empty;
	List<CapDauWorldCup> danhSachCapDau = new List<CapDauWorldCup>();

	public DateTime ThoiGianBatDau
	{
		get { return thoiGianBatDau; }
		set { thoiGianBatDau = value; }
	}
	public DateTime ThoiGianKetThuc
	{
		get { return thoiGianKetThuc; }
		set { thoiGianKetThuc = value; }
	}
	public int MaxDatCuoc
	{
		get { return maxDatCuoc; }
		set { maxDatCuoc = value; }
	}
	public int MinDatCuoc
	{
		get { return minDatCuoc; }
		set { minDatCuoc = value; }
	}
	public string QuyTac
	{
		get { return quyTac; }
		set { quyTac = value; }
	}
	public List<CapDauWorldCup> DanhSachCapDau
	{
		get { return danhSachCapDau; }
		set { danhSachCapDau = value; }
	}

}
