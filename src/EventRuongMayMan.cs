/*
 * Holds plain data for event settings and for request and response pairs; no type here has
 * behaviour beyond storing values. Requests carry an Aid and a Token, often with one extra id, and
 * most responses pair a payload with ErrorCode and ErrorMsg. Reward lists reuse
 * HTTPDanhSachPhanThuongResponse.PhanThuong, and several responses embed an
 * HTTPGetUserInfoResponse. Most lists, nested objects and hand-written strings start as new or
 * empty instances, so they are non-null until a setter replaces them. The auto-property classes,
 * ExDataBase and MocTieuVang.PhanThuong have no initializers and start null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Two time bounds and two reward tables, both lists starting empty; nothing here checks that
/// ThoiGianBatDau precedes ThoiGianKetThuc or that the TyLe values add up to any total.
/// </summary>
public class EventRuongMayMan
{
    public DateTime ThoiGianBatDau;
    public DateTime ThoiGianKetThuc;
    public  List<PTThuong> listPTThuong=new List<PTThuong>();
    public List<PTDacBiet> listPTDacBiet=new List<PTDacBiet>();
    /// <summary>
    /// Each entry creates its own PhanThuong, so editing one entry's reward leaves the others
    /// unchanged unless the field is reassigned to a shared object.
    /// </summary>
    public class PTThuong
    {
        public   HTTPDanhSachPhanThuongResponse.PhanThuong PhanThuong = new HTTPDanhSachPhanThuongResponse.PhanThuong();
        public float TyLe { get; set; }
    }
    /// <summary>
    /// Same shape as PTThuong plus MocRa, but the two types share no base class, so code walking
    /// both lists has to handle each type separately.
    /// </summary>
    public class PTDacBiet
    {
        public    HTTPDanhSachPhanThuongResponse.PhanThuong PhanThuong = new HTTPDanhSachPhanThuongResponse.PhanThuong();
        public float TyLe { get; set; }
        /// <summary>
        /// Khi có số lần bị rớt ra lại mòi sẽ rớt thêm
        /// </summary>
        public int MocRa { get; set; }
    }
    

}
/// <summary>
/// Token starts as an empty string rather than null, so a request built without setting it still
/// carries a string value.
/// </summary>
public class HTTPRuongMayManGetInfoRequest
{
    private int aid;
    public int Aid { get { return aid; } set { aid = value; } }
    private string token=string.Empty;
    public string Token { get { return token; } set { token = value; } }
	
}
public class HTTPRuongMayManGetInforResponse
{
    private HTTP_ERROR_CODE errorCode;
    public HTTP_ERROR_CODE ErrorCode { get { return errorCode; } set { errorCode = value; } }
    /// <summary>
    /// listPt is a public field, not a property like the rest of this class, and starts as an empty
    /// list.
    /// </summary>
    public  List<HTTPDanhSachPhanThuongResponse.PhanThuong>listPt=new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private string errorMsg = string.Empty;
    public string ErrorMsg { get { return errorMsg; } set { errorMsg = value; } }
}
public class HTTPUseRuongMayManRequest
{
    private int aid;
    public int Aid { get { return aid; } set { aid = value; } }
    private string token=string.Empty;
    public string Token { get { return token; } set { token = value; } }
    private int vatPhamID;
    public int VatPhamID { get { return vatPhamID; } set { vatPhamID = value; } }
}
public class HTTPUseRuongMayManResponse
{
    private HTTP_ERROR_CODE errorCode;
    public HTTP_ERROR_CODE ErrorCode { get { return errorCode; } set { errorCode = value; } }
    private string errorMsg=string.Empty;
    public string ErrorMsg { get { return errorMsg; } set { errorMsg = value; } }
    /// <summary>
    /// indexPt is a plain int defaulting to 0, so an unset value reads the same as a real index of
    /// 0.
    /// </summary>
    private int indexPt;
    /// <summary>
    /// Vị trí VP trúng thưởng
    /// </summary>
    public int IndexPt { get { return indexPt; } set { indexPt = value; } }
    /// <summary>
    /// DSPT is created with the response, so it is non-null until something assigns null to it.
    /// </summary>
    public HTTPDanhSachPhanThuongResponse DSPT = new HTTPDanhSachPhanThuongResponse();
}
public class HTTPEventTanThuLenCapRequest
{
    private int aid;
    public int Aid { get { return aid; } set { aid = value; } }

    /// <summary>
    /// Until set, tanThuFlag holds the zero value of TanThuFlagEnum.
    /// </summary>
    private TanThuFlagEnum tanThuFlag;
    public TanThuFlagEnum TanThuFlag { get { return tanThuFlag; } set { tanThuFlag = value; } }
    
    private string token=string.Empty;
    public string Token { get { return token; } set { token = value; } }
}
public class HTTPEventTanThuLenCapRespone
{
    /// <summary>
    /// loaiQua uses the same enum type as the request's TanThuFlag, so the two can be compared
    /// directly.
    /// </summary>
    private TanThuFlagEnum loaiQua;
    public TanThuFlagEnum LoaiQua { get { return loaiQua; } set { loaiQua = value; } }
    private HTTP_ERROR_CODE errorCode;
    public HTTP_ERROR_CODE ErrorCode { get { return errorCode; } set { errorCode = value; } }
    private string errorMsg=string.Empty;
    public string ErrorMsg { get { return errorMsg; } set { errorMsg = value; } }
    /// <summary>
    /// userInfo is created with the response and never starts null.
    /// </summary>
    private HTTPGetUserInfoResponse userInfo=new HTTPGetUserInfoResponse();
    public HTTPGetUserInfoResponse UserInfo { get { return userInfo; } set { userInfo = value; } }
}
public class HTTPEventTieuVang
{
    /// <summary>
    /// Unset start and end times hold DateTime.MinValue, the default for DateTime.
    /// </summary>
    private System.DateTime thoiGianBatDau;
    public System.DateTime ThoiGianBatDau { get { return thoiGianBatDau; } set { thoiGianBatDau = value; } }
    private System.DateTime thoiGianKetThuc;
    public System.DateTime ThoiGianKetThuc { get { return thoiGianKetThuc; } set { thoiGianKetThuc = value; } }
    /// <summary>
    /// The MocTieuVang property has the same name as its element class; C# resolves each use by
    /// context.
    /// </summary>
    private List<MocTieuVang> mocTieuVang=new List<MocTieuVang>();
    public List<MocTieuVang> MocTieuVang { get { return mocTieuVang; } set { mocTieuVang = value; } }
}
public class MocTieuVang
{
    private int giaTri;
    public int GiaTri { get { return giaTri; } set { giaTri = value; } }
    public string IconDaiDien;
    /// <summary>
    /// This list has no initializer, so PhanThuong is null until assigned and callers must check
    /// before iterating.
    /// </summary>
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> phanThuong;
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PhanThuong { get { return phanThuong; } set { phanThuong = value; } }
}
public class HTTPEventHoanTraXu
{
    private System.DateTime thoiGianBatDau;
    public System.DateTime ThoiGianBatDau { get { return thoiGianBatDau; } set { thoiGianBatDau = value; } }
    private System.DateTime thoiGianKetThuc;
    public System.DateTime ThoiGianKetThuc { get { return thoiGianKetThuc; } set { thoiGianKetThuc = value; } }
    /// <summary>
    /// An unbounded int; no range is enforced on it here.
    /// </summary>
    private int tiLeHoanTra;
    public int TiLeHoanTra { get { return tiLeHoanTra; } set { tiLeHoanTra = value; } }
}

public class HTTPLayDanhSachUongRuouRequest
{
    private int aid;
    public int Aid { get { return aid; } set { aid = value; } }
    private string token=string.Empty;
    public string Token { get { return token; } set { token = value; } }
    private int lienMinhID;
    /// <summary>
    /// Con số hiển thị theo thanh cấp độ nhưng lưu trong bảng ID_Guild
    /// </summary>
    public int LienMinhID { get { return lienMinhID; } set { lienMinhID = value; } }
}
public class HTTPLayDanhSachUongRuouResponse
{
    private HTTP_ERROR_CODE errorCode;
    public HTTP_ERROR_CODE ErrorCode { get { return errorCode; } set { errorCode = value; } }
    /// <summary>
    /// listAccount starts empty, and the setter accepts any list, null included.
    /// </summary>
    private List<AccountUongRuou> listAccount = new List<AccountUongRuou>();
    public List<AccountUongRuou> ListAccount { get { return listAccount; } set { listAccount = value; } }
    private string errorMsg=string.Empty;
    public string ErrorMsg { get { return errorMsg; } set { errorMsg = value; } }
    /// <summary>
    /// UpdateUserInfo is a public field created with the response, not a property.
    /// </summary>
    public HTTPGetUserInfoResponse UpdateUserInfo = new HTTPGetUserInfoResponse();

}
public class AccountUongRuou
{
    private int aid;
    public int Aid { get { return aid; } set { aid = value; } }
    /// <summary>
    /// Both counters are ints that default to 0 and carry no lower or upper bound here.
    /// </summary>
    private int moiRuouCount;
    /// <summary>
    /// Số ly rượu Mời của account đã gửi
    /// </summary>
    /// <value>The moi ruou count.</value>
    public int MoiRuouCount { get { return moiRuouCount; } set { moiRuouCount = value; } }
    private int nhanRuouCount;
    /// <summary>
    /// Số lu rượu Nhận của account đã nhận
    /// </summary>
    /// <value>The nhan ruou count.</value>
    public int NhanRuouCount { get { return nhanRuouCount; } set { nhanRuouCount = value; } }
    private string displayName=string.Empty;
    public string DisplayName { get { return displayName; } set { displayName = value; } }
    private int level;
    public int Level { get { return level; } set { level = value; } }
}
public class HTTPEventMoiRuou
{
    private System.DateTime thoiGianBatDau;
    public System.DateTime ThoiGianBatDau { get { return thoiGianBatDau; } set { thoiGianBatDau = value; } }
    /// <summary>
    /// Both values are DateTime and default to DateTime.MinValue when unset.
    /// </summary>
    private System.DateTime thoiGianTonTai;
    public System.DateTime ThoiGianTonTai { get { return thoiGianTonTai; } set { thoiGianTonTai = value; } }
}
public class HTTPMoiUongRuouRequest
{
    private int aid;
    public int Aid { get { return aid; } set { aid = value; } }
    private string token=string.Empty;
    public string Token { get { return token; } set { token = value; } }
    private int friendId;
    public int FriendId { get { return friendId; } set { friendId = value; } }
    /// <summary>
    /// The invite request carries the sender in Aid and Token, plus FriendId and RuouTrangNguyenID
    /// as two separate ids.
    /// </summary>
    private int ruouTrangNguyenID;
    public int RuouTrangNguyenID { get { return ruouTrangNguyenID; } set { ruouTrangNguyenID = value; } }
}
public class HTTPFlappyDieuRequest
{
    /// <summary>
    /// Auto-properties with no initializers: Token is null, not empty, until set, unlike the
    /// hand-written request classes above.
    /// </summary>
    public int Aid { get; set; }
    public string Token { get; set; }
}
public class HTTPFlappyDieuEndRequest
{
    public int Aid { get; set; }
    public string Token { get; set; }
    /// <summary>
    /// FlappyId is a string here and in HTTPFlappyDieuStartResponse, so the value from that
    /// response can be copied across unchanged.
    /// </summary>
    public string FlappyId { get; set; }
    public int Score { get; set; }
    public string SyncKey { get; set; }
}
public class HTTPFlappyDieuStartResponse
{
    public string FlappyId { get; set; }
    public int LuotFlappy { get; set; }
    public int Step { get; set; }
    /// <summary>
    /// SpaceList is null until assigned, so code reading it has to check before indexing.
    /// </summary>
    public List<int> SpaceList { get; set; }

    /// <summary>
    /// Named updateUserInfo in lower case, while HTTPLayDanhSachUongRuouResponse names the same
    /// kind of value UpdateUserInfo; code must use the name each class declares.
    /// </summary>
    public HTTPGetUserInfoResponse updateUserInfo { get; set; }
    public HTTP_ERROR_CODE ErrorCode { get; set; }
    public string ErrorMsg { get; set; }
}
public class HTTPFlappyDieuResponse
{
    public int HighScore { get; set; }
    public int LuotFlappy { get; set; }
    public int MaxLuotChoi { get; set; }
    public int MaxLuotCoThuong { get; set; }
    public string Message1 { get; set; }
    public string Message2 { get; set; }
    /// <summary>
    /// PhanThuong holds a whole HTTPDanhSachPhanThuongResponse, not the nested PhanThuong element
    /// type, and is null by default.
    /// </summary>
    public HTTPDanhSachPhanThuongResponse PhanThuong { get; set; }
    public HTTP_ERROR_CODE ErrorCode { get; set; }
    public string ErrorMsg { get; set; }

}
public class HTTPFlappyDieuTopResponse
{
    public class MonPhaiTop
    {
        public string Name { get; set; }
        public int Score { get; set; }
    }
    /// <summary>
    /// topList is null until assigned; each MonPhaiTop entry pairs a Name with an int Score.
    /// </summary>
    public List<MonPhaiTop> topList { get; set; }
    public string Message { get; set; }
    public HTTP_ERROR_CODE ErrorCode { get; set; }
    public string ErrorMsg { get; set; }
}

public class HTTPGetEventOanTuTiResponse
{
    private GiaTriXuXi xuxiGiaTri;
    /// <summary>
    /// Giá trị xúc xắc
    /// </summary>
    public GiaTriXuXi XuxiGiaTri { get { return xuxiGiaTri; } set { xuxiGiaTri = value; } }
    private HTTPGetUserInfoResponse userInfo=new HTTPGetUserInfoResponse();
    public HTTPGetUserInfoResponse UserInfo { get { return userInfo; } set { userInfo = value; } }
    private int status;
    /// <summary>
    /// Kết quả thắng thua
    /// </summary>
    public int Status { get { return status; } set { status = value; } }
    private HTTP_ERROR_CODE errorCode;
    public HTTP_ERROR_CODE ErrorCode { get { return errorCode; } set { errorCode = value; } }
    /// <summary>
    /// The property comes before its backing field, which C# allows; refreshTime is filled with
    /// DateTime.Now, the local clock, when the response is constructed.
    /// </summary>
    public System.DateTime RefreshTime { get { return refreshTime; } set { refreshTime = value; } }
    private System.DateTime refreshTime=DateTime.Now;
    private List<vatpham> vatPham=new List<vatpham>();
    public List<vatpham> VatPham { get { return vatPham; } set { vatPham = value; } }
    /// <summary>
    /// Explicit int values 0 to 2; since default(GiaTriXuXi) is BUA, an unset XuxiGiaTri reads as
    /// BUA.
    /// </summary>
    public enum GiaTriXuXi : int
    {
        BUA = 0,
        BAO = 1,
        KEO = 2
    }
    /// <summary>
    /// The nested type name is lower case and is used as written in the VatPham list type.
    /// </summary>
    public class vatpham
    {
        private string vatPhamName = string.Empty;
        public string VatPhamName { get { return vatPhamName; } set { vatPhamName = value; } }
        private int bac;
        public int Bac { get { return bac; } set { bac = value; } }
        private int vang;
        public int Vang { get { return vang; } set { vang = value; } }
    }
    private string errorMsg=string.Empty;
    public string ErrorMsg { get { return errorMsg; } set { errorMsg = value; } }
    /// <summary>
    /// These top-level Bac and Vang are separate from the Bac and Vang held by each vatpham entry.
    /// </summary>
    private int bac;
    public int Bac { get { return bac; } set { bac = value; } }
    private int vang;
    public int Vang { get { return vang; } set { vang = value; } }
}
/// <summary>
/// Unlike the hand-written classes, ErrorMsg here is an auto-property that starts null, and
/// ErrorCode starts at the zero value of HTTP_ERROR_CODE.
/// </summary>
public class ExDataBase
{
    public ExDataBase()
    {
    }
    public string ErrorMsg { get; set; }
    public HTTP_ERROR_CODE ErrorCode { get; set; }
}



public class HTTPGetUserInfoRequest
{
    private int aid;
    public int Aid { get { return aid; } set { aid = value; } }
    private string token=string.Empty;
    public string Token { get { return token; } set { token = value; } }
    /// <summary>
    /// The getter returns this same list instance, so calling Add on Property changes the request
    /// directly, and the setter accepts null.
    /// </summary>
    private List<property> pro=new List<property>();
    /// <summary>
    /// Nếu list này rỗng sẽ trả về all property ngược lại nếu có chứa tên thì sẽ chỉ trả về thông tin tương ứng
    /// </summary>
    public List<property> Property { get { return pro; } set { pro = value; } }

    /// <summary>
    /// A wrapper holding one Name string that starts empty.
    /// </summary>
    public class property
    {
        private string name=string.Empty;
        public string Name { get { return name; } set { name = value; } }
    }
}
