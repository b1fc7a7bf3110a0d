/*
 * Defines plain data holders whose names mark them as HTTP requests and responses, together with
 * the records nested inside them; none of them holds logic beyond storing and returning values.
 * Every class whose name ends in Request carries an Aid that starts at 0 and a Token that starts
 * as string.Empty, next to its own ids, strings and flags. Every response class carries an
 * ErrorCode and an ErrorMsg, and most create their nested objects and lists up front, so a fresh
 * instance can be read without null checks. Setters and public fields store whatever they are
 * given, including null, so those non-null defaults hold only until a caller replaces them.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Names one character by NhanVatId and one HuyetDaoEnum value on top of the shared Aid and Token.
/// HuyetDao starts at the enum's zero value, so a caller that never sets it leaves that value in
/// place rather than an empty one. HTTPThaoKimChamRequest has the same four members, and
/// HTTPLapKimChamRequest adds KimChamID to them.
/// </summary>
public class HTTPKhaiThongHuyetDaoRequest
{
    private int aid;
    private HuyetDaoEnum huyetDao;
    private int nhanVatId;
    /// <summary>
    /// Starts as string.Empty, not null, so reading Token on a new instance gives a usable string.
    /// The setter does not check its argument, so assigning null replaces that default.
    /// </summary>
    private string token = string.Empty;

    /// <summary>
    /// Plain pass-through property; like every accessor in this file it has no validation or side
    /// effects, so members can be set and read in any order.
    /// </summary>
    public int Aid
    {
        get
        {
            return this.aid;
        }
        set
        {
            this.aid = value;
        }
    }

    public string Token
    {
        get
        {
            return this.token;
        }
        set
        {
            this.token = value;
        }
    }

    public HuyetDaoEnum HuyetDao
    {
        get
        {
            return this.huyetDao;
        }
        set
        {
            this.huyetDao = value;
        }
    }

    public int NhanVatId
    {
        get
        {
            return this.nhanVatId;
        }
        set
        {
            this.nhanVatId = value;
        }
    }
}

/// <summary>
/// Has the members of HTTPKhaiThongHuyetDaoRequest plus KimChamID, so one instance names a
/// character, a HuyetDaoEnum value and a KimCham id together.
/// </summary>
public class HTTPLapKimChamRequest
{
    private int aid;
    private HuyetDaoEnum huyetDao;
    private int nhanVatId;
    /// <summary>
    /// Starts at 0; nothing in this class rejects 0 or negative ids, so any range check must come
    /// from the code that reads it.
    /// </summary>
    private int kimChamID;
    private string token = string.Empty;

    public int Aid
    {
        get
        {
            return this.aid;
        }
        set
        {
            this.aid = value;
        }
    }

    public string Token
    {
        get
        {
            return this.token;
        }
        set
        {
            this.token = value;
        }
    }

    public HuyetDaoEnum HuyetDao
    {
        get
        {
            return this.huyetDao;
        }
        set
        {
            this.huyetDao = value;
        }
    }

    public int NhanVatId
    {
        get
        {
            return this.nhanVatId;
        }
        set
        {
            this.nhanVatId = value;
        }
    }

    public int KimChamID
    {
        get
        {
            return this.kimChamID;
        }
        set
        {
            this.kimChamID = value;
        }
    }
}

/// <summary>
/// Pairs a KimCham id with a Level. It uses auto-properties instead of the explicit backing fields
/// used elsewhere here, and both values start at 0.
/// </summary>
public class GhepAllKimChamData
{
    public int KimChamID
    {
        get;
        set;
    }

    public int Level
    {
        get;
        set;
    }
}

/// <summary>
/// Carries two KimCham ids next to Aid and Token. The two are kept in the order they were set, and
/// nothing here stops both from holding the same id.
/// </summary>
public class HTTPGhepKimChamRequest
{
    private int aid;
    /// <summary>
    /// Backing field of KimCham1ID; the field name has no 1 in it, so when tracing where the first
    /// id is read, search by the property name.
    /// </summary>
    private int kimChamID;
    private int kimCham2ID;
    private string token = string.Empty;


    public int Aid
    {
        get
        {
            return this.aid;
        }
        set
        {
            this.aid = value;
        }
    }

    public string Token
    {
        get
        {
            return this.token;
        }
        set
        {
            this.token = value;
        }
    }

    public int KimCham1ID
    {
        get
        {
            return this.kimChamID;
        }
        set
        {
            this.kimChamID = value;
        }
    }

    public int KimCham2ID
    {
        get
        {
            return this.kimCham2ID;
        }
        set
        {
            this.kimCham2ID = value;
        }
    }

}
/// <summary>
/// Carries an HTTPGetUserInfoResponse and a KetQuaTranDau together with the ErrorCode and ErrorMsg
/// pair.
/// </summary>
public class HTTPKhaiThongHuyetDaoRespone
{
    /// <summary>
    /// Left at the default of HTTP_ERROR_CODE, the enum's zero value, until a caller assigns it;
    /// ErrorMsg likewise stays empty until set.
    /// </summary>
    private HTTP_ERROR_CODE errorCode;
    /// <summary>
    /// Both nested objects are built whenever this response is constructed, whatever ErrorCode
    /// later holds, so a reader sees empty objects rather than null when nothing filled them.
    /// </summary>
    private HTTPGetUserInfoResponse userInfo = new HTTPGetUserInfoResponse();
    private KetQuaTranDau ketQuaTranDau = new KetQuaTranDau();
    private string errorMsg = string.Empty;

    public HTTPGetUserInfoResponse UserInfo
    {
        get
        {
            return this.userInfo;
        }
        set
        {
            this.userInfo = value;
        }
    }

    public KetQuaTranDau KetQuaTranDau
    {
        get
        {
            return this.ketQuaTranDau;
        }
        set
        {
            this.ketQuaTranDau = value;
        }
    }

    public HTTP_ERROR_CODE ErrorCode
    {
        get
        {
            return this.errorCode;
        }
        set
        {
            this.errorCode = value;
        }
    }

    public string ErrorMsg
    {
        get
        {
            return this.errorMsg;
        }
        set
        {
            this.errorMsg = value;
        }
    }
}

/// <summary>
/// Has exactly the members of HTTPKhaiThongHuyetDaoRequest, but the two are separate types, so a
/// member added to one does not appear in the other.
/// </summary>
public class HTTPThaoKimChamRequest
{
    private int aid;
    private HuyetDaoEnum huyetDao;
    private int nhanVatId;
    private string token = string.Empty;


    public int Aid
    {
        get
        {
            return this.aid;
        }
        set
        {
            this.aid = value;
        }
    }

    public string Token
    {
        get
        {
            return this.token;
        }
        set
        {
            this.token = value;
        }
    }

    public HuyetDaoEnum HuyetDao
    {
        get
        {
            return this.huyetDao;
        }
        set
        {
            this.huyetDao = value;
        }
    }

    public int NhanVatId
    {
        get
        {
            return this.nhanVatId;
        }
        set
        {
            this.nhanVatId = value;
        }
    }
}

/// <summary>
/// Holds two DateTime values and two lists of HTTPDanhSachPhanThuongResponse.PhanThuong records.
/// </summary>
public class HTTPKyNgoDoiVatPham
{
    /// <summary>
    /// An unset DateTime reads as DateTime.MinValue; nothing here checks that ThoiGianBatDau comes
    /// before ThoiGianKetThuc.
    /// </summary>
    private DateTime thoiGianBatDau;
    private DateTime thoiGianKetThuc;
    /// <summary>
    /// Both lists start empty and are distinct list objects, so adding to DanhSachVatPhamDoiThuong
    /// on a fresh instance never changes DanhSachPhanThuong.
    /// </summary>
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> danhSachVatPhamDoiThuong = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> danhSachPhanThuong = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> DanhSachVatPhamDoiThuong
    {
        get
        {
            return this.danhSachVatPhamDoiThuong;
        }
        set
        {
            this.danhSachVatPhamDoiThuong = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> DanhSachPhanThuong
    {
        get
        {
            return this.danhSachPhanThuong;
        }
        set
        {
            this.danhSachPhanThuong = value;
        }
    }


    public DateTime ThoiGianBatDau
    {
        get
        {
            return this.thoiGianBatDau;
        }
        set
        {
            this.thoiGianBatDau = value;
        }
    }

    public DateTime ThoiGianKetThuc
    {
        get
        {
            return this.thoiGianKetThuc;
        }
        set
        {
            this.thoiGianKetThuc = value;
        }
    }
}

/// <summary>
/// Holds four VatPham ids in fixed slots VatPham1ID to VatPham4ID. An unset slot stays 0, and the
/// class keeps no count of how many slots were filled, so a reader cannot tell a deliberate 0 from
/// an unset slot.
/// </summary>
public class HTTPDoiVatPhamRequest
{
    private int aid;
    private int vatPham1ID;
    private int vatPham2ID;
    private int vatPham3ID;
    private int vatPham4ID;
    private string token = string.Empty;


    public int Aid
    {
        get
        {
            return this.aid;
        }
        set
        {
            this.aid = value;
        }
    }

    public string Token
    {
        get
        {
            return this.token;
        }
        set
        {
            this.token = value;
        }
    }

    public int VatPham1ID
    {
        get
        {
            return this.vatPham1ID;
        }
        set
        {
            this.vatPham1ID = value;
        }
    }


    public int VatPham2ID
    {
        get
        {
            return this.vatPham2ID;
        }
        set
        {
            this.vatPham2ID = value;
        }
    }

    public int VatPham3ID
    {
        get
        {
            return this.vatPham3ID;
        }
        set
        {
            this.vatPham3ID = value;
        }
    }

    public int VatPham4ID
    {
        get
        {
            return this.vatPham4ID;
        }
        set
        {
            this.vatPham4ID = value;
        }
    }
}

/// <summary>
/// Widens the shape of HTTPKyNgoDoiVatPham to four numbered groups: for each n from 1 to 4 there is
/// a Ds list, a Pt list and a Max int, all under one start and one end time. The groups are
/// separate fields rather than an array, so a fifth group needs its own field and property.
/// </summary>
public class HTTPKyNgoDoiVatPham2
{
    private DateTime thoiGianBatDau;
    private DateTime thoiGianKetThuc;
    /// <summary>
    /// Each numbered list starts as its own empty list, so adding to Ds1 does not show up in Ds2.
    /// Assigning one list object to two properties through their setters would make them share
    /// entries.
    /// </summary>
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ds1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ds2 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ds3 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ds4 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    /// <summary>
    /// Pt1 to Pt4 mirror Ds1 to Ds4 in element type and in starting empty.
    /// </summary>
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> pt1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> pt2 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> pt3 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> pt4 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    /// <summary>
    /// Max values start at 0; nothing here relates Max1 to the sizes of Ds1 or Pt1, or any MaxN to
    /// its lists.
    /// </summary>
    private int max1;
    private int max2;
    private int max3;
    private int max4;


    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Ds1
    {
        get
        {
            return this.ds1;
        }
        set
        {
            this.ds1 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Ds2
    {
        get
        {
            return this.ds2;
        }
        set
        {
            this.ds2 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Ds3
    {
        get
        {
            return this.ds3;
        }
        set
        {
            this.ds3 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Ds4
    {
        get
        {
            return this.ds4;
        }
        set
        {
            this.ds4 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Pt1
    {
        get
        {
            return this.pt1;
        }
        set
        {
            this.pt1 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Pt2
    {
        get
        {
            return this.pt2;
        }
        set
        {
            this.pt2 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Pt3
    {
        get
        {
            return this.pt3;
        }
        set
        {
            this.pt3 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Pt4
    {
        get
        {
            return this.pt4;
        }
        set
        {
            this.pt4 = value;
        }
    }

    public DateTime ThoiGianBatDau
    {
        get
        {
            return this.thoiGianBatDau;
        }
        set
        {
            this.thoiGianBatDau = value;
        }
    }

    public DateTime ThoiGianKetThuc
    {
        get
        {
            return this.thoiGianKetThuc;
        }
        set
        {
            this.thoiGianKetThuc = value;
        }
    }

    public int Max1
    {
        get
        {
            return this.max1;
        }
        set
        {
            this.max1 = value;
        }
    }

    public int Max2
    {
        get
        {
            return this.max2;
        }
        set
        {
            this.max2 = value;
        }
    }

    public int Max3
    {
        get
        {
            return this.max3;
        }
        set
        {
            this.max3 = value;
        }
    }

    public int Max4
    {
        get
        {
            return this.max4;
        }
        set
        {
            this.max4 = value;
        }
    }
}

/// <summary>
/// Has the four VatPham slots of HTTPDoiVatPhamRequest plus an Index, as a separate type rather
/// than a subclass.
/// </summary>
public class HTTPDoiVatPhamRequest2
{
    private int index = 0;
    private int aid;
    private int vatPham1ID;
    private int vatPham2ID;
    private int vatPham3ID;
    private int vatPham4ID;
    private string token = string.Empty;

    /// <summary>
    /// Starts at 0 and has no range check, so any int, negative or large, is stored as given.
    /// </summary>
    public int Index
    {
        get
        {
            return this.index;
        }
        set
        {
            this.index = value;
        }
    }

    public int Aid
    {
        get
        {
            return this.aid;
        }
        set
        {
            this.aid = value;
        }
    }

    public string Token
    {
        get
        {
            return this.token;
        }
        set
        {
            this.token = value;
        }
    }

    public int VatPham1ID
    {
        get
        {
            return this.vatPham1ID;
        }
        set
        {
            this.vatPham1ID = value;
        }
    }


    public int VatPham2ID
    {
        get
        {
            return this.vatPham2ID;
        }
        set
        {
            this.vatPham2ID = value;
        }
    }

    public int VatPham3ID
    {
        get
        {
            return this.vatPham3ID;
        }
        set
        {
            this.vatPham3ID = value;
        }
    }

    public int VatPham4ID
    {
        get
        {
            return this.vatPham4ID;
        }
        set
        {
            this.vatPham4ID = value;
        }
    }
}
/// <summary>
/// Holds only Aid and Token.
/// </summary>
public class HTTPLatTheBaiRequest
{
    private int aid;
    private string token = string.Empty;


    public int Aid
    {
        get
        {
            return this.aid;
        }
        set
        {
            this.aid = value;
        }
    }

    public string Token
    {
        get
        {
            return this.token;
        }
        set
        {
            this.token = value;
        }
    }
}
/// <summary>
/// Adds a GiftCode string to Aid and Token; it starts empty and is stored exactly as set, with no
/// trimming or change of case.
/// </summary>
public class HTTPKichhoatGiftCode
{
    private int aid;
    private string token = string.Empty;
    private string giftcode = string.Empty;


    public int Aid
    {
        get
        {
            return this.aid;
        }
        set
        {
            this.aid = value;
        }
    }

    public string Token
    {
        get
        {
            return this.token;
        }
        set
        {
            this.token = value;
        }
    }
    public string GiftCode
    {
        get
        {
            return this.giftcode;
        }
        set
        {
            this.giftcode = value;
        }
    }
}
/// <summary>
/// Besides Aid and Token it carries Loai, starting at 1, and Free, starting at true. Code that
/// builds this request must set both when it wants other values, since an untouched instance
/// reports Loai 1 and Free true rather than 0 and false.
/// </summary>
public class HTTPLayNhanVatRequest
{
    private int aid;
    private string token = string.Empty;
    private int loai = 1;
    private bool free = true;

    public int Aid
    {
        get
        {
            return this.aid;
        }
        set
        {
            this.aid = value;
        }
    }

    public string Token
    {
        get
        {
            return this.token;
        }
        set
        {
            this.token = value;
        }
    }

    public int Loai
    {
        get
        {
            return this.loai;
        }
        set
        {
            this.loai = value;
        }
    }

    public bool Free
    {
        get
        {
            return this.free;
        }
        set
        {
            this.free = value;
        }
    }
}

/// <summary>
/// Only ErrorCode and ErrorMsg are properties; GetIdx, UpdateUserInfo and ListEventHon are public
/// fields, so code that reflects over properties alone will not see them.
/// </summary>
public class HTTPLayNhanVatRespone
{
    private HTTP_ERROR_CODE errorCode;
    /// <summary>
    /// Public int field that starts at 0.
    /// </summary>
    public int GetIdx;
    /// <summary>
    /// Unlike ListEventHon, this field has no initializer and starts null, so readers must check it
    /// before use.
    /// </summary>
    public HTTPGetUserInfoResponse UpdateUserInfo;
    private string errorMsg = string.Empty;

    public HTTP_ERROR_CODE ErrorCode
    {
        get
        {
            return this.errorCode;
        }
        set
        {
            this.errorCode = value;
        }
    }

    public string ErrorMsg
    {
        get
        {
            return this.errorMsg;
        }
        set
        {
            this.errorMsg = value;
        }
    }

    /// <summary>
    /// Starts as an empty list, so EventHonItem entries can be added at once without creating the
    /// list first.
    /// </summary>
    public List<EventHonItem> ListEventHon = new List<EventHonItem>();

    /// <summary>
    /// Name and count pair; Name starts empty and Count at 0.
    /// </summary>
    public class EventHonItem
    {
        public string Name = string.Empty;
        public int Count;
    }
}

/// <summary>
/// Its four string fields have no initializer and start null, unlike the other string fields in
/// this file, while VPCan starts as a fresh PhanThuong and DanhSachItem as an empty list.
/// </summary>
public class HTTPLeVat
{
    private string codeName;
    private string iconName;
    private string tenHienThi;
    private string moTa;
    private int tongGiaTri;
    private int giaMua;
    /// <summary>
    /// Reads as DateTime.MinValue until set.
    /// </summary>
    private DateTime thoiGianTonTai;
    private HTTPDanhSachPhanThuongResponse.PhanThuong _VPCan = new HTTPDanhSachPhanThuongResponse.PhanThuong();
    /// <summary>
    /// Public field, not a property, so reflection over properties sees VPCan but not this list.
    /// </summary>
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> DanhSachItem = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();

    public HTTPDanhSachPhanThuongResponse.PhanThuong VPCan
    {
        get
        {
            return this._VPCan;
        }
        set
        {
            this._VPCan = value;
        }
    }
    public string CodeName
    {
        get
        {
            return this.codeName;
        }
        set
        {
            this.codeName = value;
        }
    }

    public string IconName
    {
        get
        {
            return this.iconName;
        }
        set
        {
            this.iconName = value;
        }
    }

    public string TenHienThi
    {
        get
        {
            return this.tenHienThi;
        }
        set
        {
            this.tenHienThi = value;
        }
    }

    public string MoTa
    {
        get
        {
            return this.moTa;
        }
        set
        {
            this.moTa = value;
        }
    }

    public int TongGiaTri
    {
        get
        {
            return this.tongGiaTri;
        }
        set
        {
            this.tongGiaTri = value;
        }
    }

    public int GiaMua
    {
        get
        {
            return this.giaMua;
        }
        set
        {
            this.giaMua = value;
        }
    }

    public DateTime ThoiGianTonTai
    {
        get
        {
            return this.thoiGianTonTai;
        }
        set
        {
            this.thoiGianTonTai = value;
        }
    }
}

/// <summary>
/// Pairs the ErrorCode and ErrorMsg members with one list of HTTPLeVat records.
/// </summary>
public class HTTPGetDanhSachLeVatResponse
{
    private HTTP_ERROR_CODE errorCode;
    private string errorMsg = string.Empty;
    /// <summary>
    /// Has no initializer and is null on a new instance, so a reader must test it before iterating,
    /// even when ErrorCode is still at its default.
    /// </summary>
    public List<HTTPLeVat> ListLeVat;

    public HTTP_ERROR_CODE ErrorCode
    {
        get
        {
            return this.errorCode;
        }
        set
        {
            this.errorCode = value;
        }
    }

    public string ErrorMsg
    {
        get
        {
            return this.errorMsg;
        }
        set
        {
            this.errorMsg = value;
        }
    }
}

/// <summary>
/// Names its target by the LeBaoCodeName string, which starts empty and is stored unchanged.
/// </summary>
public class HTTPBuyLeBaoRequest
{
    private int aid;
    private string token = string.Empty;
    private string leBaoCodeName = string.Empty;


    public int Aid
    {
        get
        {
            return this.aid;
        }
        set
        {
            this.aid = value;
        }
    }

    public string Token
    {
        get
        {
            return this.token;
        }
        set
        {
            this.token = value;
        }
    }

    public string LeBaoCodeName
    {
        get
        {
            return this.leBaoCodeName;
        }
        set
        {
            this.leBaoCodeName = value;
        }
    }
}

/// <summary>
/// Carries both a ThanLongLenhID, starting at 0, and a LeBaoCodeName, starting empty, besides Aid
/// and Token.
/// </summary>
public class HTTPDoiThanLongLenhRequest
{
    private int aid;
    private int thanLongLenhID;
    private string token = string.Empty;
    private string leBaoCodeName = string.Empty;


    public int Aid
    {
        get
        {
            return this.aid;
        }
        set
        {
            this.aid = value;
        }
    }

    public string Token
    {
        get
        {
            return this.token;
        }
        set
        {
            this.token = value;
        }
    }

    public string LeBaoCodeName
    {
        get
        {
            return this.leBaoCodeName;
        }
        set
        {
            this.leBaoCodeName = value;
        }
    }

    public int ThanLongLenhID
    {
        get
        {
            return this.thanLongLenhID;
        }
        set
        {
            this.thanLongLenhID = value;
        }
    }
}
/// <summary>
/// Carries DisplayName and ThongBao strings besides Aid and Token; both start empty and no length
/// or content limit is applied in this class.
/// </summary>
public class HTTPCreateLienMinhRequest
{
    private int aid;
    private string token = string.Empty;
    private string displayName = string.Empty;
    private string thongBao = string.Empty;
    public int Aid
    {
        get
        {
            return this.aid;
        }
        set
        {
            this.aid = value;
        }
    }
    public string Token
    {
        get
        {
            return this.token;
        }
        set
        {
            this.token = value;
        }
    }
    public string DisplayName
    {
        get
        {
            return this.displayName;
        }
        set
        {
            this.displayName = value;
        }
    }
    public string ThongBao
    {
        get
        {
            return this.thongBao;
        }
        set
        {
            this.thongBao = value;
        }
    }
}

/// <summary>
/// Builds three nested objects on construction, one HTTPLienMinh and two HTTPGetUserInfoResponse
/// instances, so none of them reads as null on a fresh response.
/// </summary>
public class HTTPCreateLienMinhRespone
{
    private HTTP_ERROR_CODE errorCode;
    private string errorMsg = string.Empty;
    private HTTPLienMinh lienMinh = new HTTPLienMinh();
    /// <summary>
    /// Typed as HTTPGetUserInfoResponse, the same as Info, not as HTTPLienMinhAccount, so code
    /// filling it must supply that type.
    /// </summary>
    private HTTPGetUserInfoResponse lienMinhAccount = new HTTPGetUserInfoResponse();
    private HTTPGetUserInfoResponse info = new HTTPGetUserInfoResponse();

    public HTTPGetUserInfoResponse LienMinhAccount
    {
        get
        {
            return this.lienMinhAccount;
        }
        set
        {
            this.lienMinhAccount = value;
        }
    }

    public HTTPGetUserInfoResponse Info
    {
        get
        {
            return this.info;
        }
        set
        {
            this.info = value;
        }
    }

    public HTTPLienMinh LienMinh
    {
        get
        {
            return lienMinh;
        }
        set
        {
            this.lienMinh = value;
        }
    }

    public HTTP_ERROR_CODE ErrorCode
    {
        get
        {
            return this.errorCode;
        }
        set
        {
            this.errorCode = value;
        }
    }

    public string ErrorMsg
    {
        get
        {
            return this.errorMsg;
        }
        set
        {
            this.errorMsg = value;
        }
    }
}


/// <summary>
/// Carries a DisplayName string next to Aid and Token; unlike HTTPGetInfoLienMinhRequest it has no
/// numeric Id.
/// </summary>
public class HTTPFindLienMinhRequest
{
    private int aid;
    private string token = string.Empty;
    private string displayName = string.Empty;
    public int Aid
    {
        get
        {
            return this.aid;
        }
        set
        {
            this.aid = value;
        }
    }
    public string Token
    {
        get
        {
            return this.token;
        }
        set
        {
            this.token = value;
        }
    }

    public string DisplayName
    {
        get
        {
            return this.displayName;
        }
        set
        {
            this.displayName = value;
        }
    }
}

/// <summary>
/// Flat record of ints and strings with no derived values: every figure, including the NextLvl
/// counterparts and the Max values, is stored as set rather than computed from Level, so they agree
/// with one another only if whoever fills them keeps them so. Strings start empty and ints start at
/// 0.
/// </summary>
public class HTTPLienMinh
{
    private int id;
    private string displayName = string.Empty;
    private int level;
    private int exp;
    private string thongBao = string.Empty;
    private string lichSu = string.Empty;
    /// <summary>
    /// Held as a single string; this class does not parse or check any structure inside it.
    /// </summary>
    private string hacMocNhaiDoiHinh = string.Empty;
    private int minhChuId;
    private string tenMinhChu = string.Empty;
    /// <summary>
    /// MaxNum and MemberNum are independent ints; nothing here keeps MemberNum at or below MaxNum.
    /// </summary>
    private int maxNum;
    /// <summary>
    /// Paired with exp by name only; no check keeps Exp between 0 and ExpMax.
    /// </summary>
    private int expMax;
    private int memberNum;

    /// <summary>
    /// The four Plus values here and their NextLvl twins below form matching sets of four, Mau,
    /// Cong, Thu and NoiLuc; adding a fifth stat means adding it to both sets and to the two Buff
    /// sets as well.
    /// </summary>
    private int mauPlus;
    private int congPlus;
    private int thuPlus;
    private int noiLucPlus;

    private int mauPlusNextLvl;
    private int congPlusNextLvl;
    private int thuPlusNextLvl;
    private int noiLucPlusNextLvl;

    //Buff
    private int levelBuff;
    /// <summary>
    /// Second exp and max pair for the Buff group, independent of Exp and ExpMax; no check keeps
    /// ExpBuff within ExpBuffMax.
    /// </summary>
    private int expBuff;
    private int expBuffMax;
    private int mauBuffPlus;
    private int congBuffPlus;
    private int thuBuffPlus;
    private int noiLucBuffPlus;

    /// <summary>
    /// Buff NextLvl values, like the main ones, are stored as given and never derived from
    /// LevelBuff.
    /// </summary>
    private int mauBuffPlusNextLvl;
    private int congBuffPlusNextLvl;
    private int thuBuffPlusNextLvl;
    private int noiLucBuffPlusNextLvl;

    public int Id
    {
        get
        {
            return this.id;
        }
        set
        {
            this.id = value;
        }
    }

    public string DisplayName
    {
        get
        {
            return this.displayName;
        }
        set
        {
            this.displayName = value;
        }
    }

    public int Level
    {
        get
        {
            return this.level;
        }
        set
        {
            this.level = value;
        }
    }

    public int Exp
    {
        get
        {
            return this.exp;
        }
        set
        {
            this.exp = value;
        }
    }

    public string ThongBao
    {
        get
        {
            return this.thongBao;
        }
        set
        {
            this.thongBao = value;
        }
    }

    public string LichSu
    {
        get
        {
            return this.lichSu;
        }
        set
        {
            this.lichSu = value;
        }
    }

    public string HacMocNhaiDoiHinh
    {
        get
        {
            return this.hacMocNhaiDoiHinh;
        }
        set
        {
            this.hacMocNhaiDoiHinh = value;
        }
    }

    public int MinhChuId
    {
        get
        {
            return this.minhChuId;
        }
        set
        {
            this.minhChuId = value;
        }
    }

    public string TenMinhChu
    {
        get
        {
            return this.tenMinhChu;
        }
        set
        {
            this.tenMinhChu = value;
        }
    }

    public int MaxNum
    {
        get
        {
            return this.maxNum;
        }
        set
        {
            this.maxNum = value;
        }
    }

    public int ExpMax
    {
        get
        {
            return this.expMax;
        }
        set
        {
            this.expMax = value;
        }
    }

    public int MemberNum
    {
        get
        {
            return this.memberNum;
        }
        set
        {
            this.memberNum = value;
        }
    }

    public int MauPlus
    {
        get
        {
            return this.mauPlus;
        }
        set
        {
            this.mauPlus = value;
        }
    }

    public int CongPlus
    {
        get
        {
            return this.congPlus;
        }
        set
        {
            this.congPlus = value;
        }
    }

    public int ThuPlus
    {
        get
        {
            return this.thuPlus;
        }
        set
        {
            this.thuPlus = value;
        }
    }

    public int NoiLucPlus
    {
        get
        {
            return this.noiLucPlus;
        }
        set
        {
            this.noiLucPlus = value;
        }
    }

    public int MauPlusNextLvl
    {
        get
        {
            return this.mauPlusNextLvl;
        }
        set
        {
            this.mauPlusNextLvl = value;
        }
    }

    public int CongPlusNextLvl
    {
        get
        {
            return this.congPlusNextLvl;
        }
        set
        {
            this.congPlusNextLvl = value;
        }
    }

    public int ThuPlusNextLvl
    {
        get
        {
            return this.thuPlusNextLvl;
        }
        set
        {
            this.thuPlusNextLvl = value;
        }
    }

    public int NoiLucPlusNextLvl
    {
        get
        {
            return this.noiLucPlusNextLvl;
        }
        set
        {
            this.noiLucPlusNextLvl = value;
        }
    }

    public int LevelBuff
    {
        get
        {
            return this.levelBuff;
        }
        set
        {
            this.levelBuff = value;
        }
    }

    public int ExpBuff
    {
        get
        {
            return this.expBuff;
        }
        set
        {
            this.expBuff = value;
        }
    }

    public int ExpBuffMax
    {
        get
        {
            return this.expBuffMax;
        }
        set
        {
            this.expBuffMax = value;
        }
    }

    public int MauBuffPlus
    {
        get
        {
            return this.mauBuffPlus;
        }
        set
        {
            this.mauBuffPlus = value;
        }
    }

    public int CongBuffPlus
    {
        get
        {
            return this.congBuffPlus;
        }
        set
        {
            this.congBuffPlus = value;
        }
    }

    public int ThuBuffPlus
    {
        get
        {
            return this.thuBuffPlus;
        }
        set
        {
            this.thuBuffPlus = value;
        }
    }

    public int NoiLucBuffPlus
    {
        get
        {
            return this.noiLucBuffPlus;
        }
        set
        {
            this.noiLucBuffPlus = value;
        }
    }

    public int MauBuffPlusNextLvl
    {
        get
        {
            return this.mauBuffPlusNextLvl;
        }
        set
        {
            this.mauBuffPlusNextLvl = value;
        }
    }

    public int CongBuffPlusNextLvl
    {
        get
        {
            return this.congBuffPlusNextLvl;
        }
        set
        {
            this.congBuffPlusNextLvl = value;
        }
    }

    public int ThuBuffPlusNextLvl
    {
        get
        {
            return this.thuBuffPlusNextLvl;
        }
        set
        {
            this.thuBuffPlusNextLvl = value;
        }
    }

    public int NoiLucBuffPlusNextLvl
    {
        get
        {
            return this.noiLucBuffPlusNextLvl;
        }
        set
        {
            this.noiLucBuffPlusNextLvl = value;
        }
    }
}

/// <summary>
/// Holds a list of HTTPLienMinh records that starts empty, so a response whose list was never
/// filled and one filled with no entries look the same unless ErrorCode or ErrorMsg differ.
/// </summary>
public class HTTPFindLienMinhResponse
{
    private HTTP_ERROR_CODE errorCode;
    private string errorMsg = string.Empty;
    private List<HTTPLienMinh> danhSachLM = new List<HTTPLienMinh>();

    public List<HTTPLienMinh> DanhSachLM
    {
        get
        {
            return this.danhSachLM;
        }
        set
        {
            this.danhSachLM = value;
        }
    }

    public HTTP_ERROR_CODE ErrorCode
    {
        get
        {
            return this.errorCode;
        }
        set
        {
            this.errorCode = value;
        }
    }

    public string ErrorMsg
    {
        get
        {
            return this.errorMsg;
        }
        set
        {
            this.errorMsg = value;
        }
    }
}

/// <summary>
/// Carries an Id separate from Aid; both start at 0.
/// </summary>
public class HTTPGetInfoLienMinhRequest
{
    private int id;
    private int aid;
    private string token = string.Empty;
    public int Id
    {
        get
        {
            return this.id;
        }
        set
        {
            this.id = value;
        }
    }
    public int Aid
    {
        get
        {
            return this.aid;
        }
        set
        {
            this.aid = value;
        }
    }
    public string Token
    {
        get
        {
            return this.token;
        }
        set
        {
            this.token = value;
        }
    }
}

/// <summary>
/// Holds three ints, Id, Aid and MemberId, all starting at 0; nothing here stops MemberId from
/// equalling Aid.
/// </summary>
public class HTTPDuoiRaKhoiLienMinhRequest
{
    private int id;
    private int aid;
    private int memberId;
    private string token = string.Empty;
    public int Id
    {
        get
        {
            return this.id;
        }
        set
        {
            this.id = value;
        }
    }
    public int Aid
    {
        get
        {
            return this.aid;
        }
        set
        {
            this.aid = value;
        }
    }
    public string Token
    {
        get
        {
            return this.token;
        }
        set
        {
            this.token = value;
        }
    }
    public int MemberId
    {
        get
        {
            return memberId;
        }
        set
        {
            this.memberId = value;
        }
    }
}

/// <summary>
/// Pairs the error members with one HTTPLienMinh.
/// </summary>
public class HTTPGetInfoLienMinhResponse
{
    private HTTP_ERROR_CODE errorCode;
    private string errorMsg = string.Empty;
    /// <summary>
    /// Starts as a blank HTTPLienMinh with zero ints and empty strings, so a reader that finds
    /// nothing filled in sees an Id of 0 rather than null.
    /// </summary>
    private HTTPLienMinh lienMinhInfo = new HTTPLienMinh();

    public HTTP_ERROR_CODE ErrorCode
    {
        get
        {
            return this.errorCode;
        }
        set
        {
            this.errorCode = value;
        }
    }

    public string ErrorMsg
    {
        get
        {
            return this.errorMsg;
        }
        set
        {
            this.errorMsg = value;
        }
    }

    public HTTPLienMinh LienMinhInfo
    {
        get
        {
            return this.lienMinhInfo;
        }
        set
        {
            this.lienMinhInfo = value;
        }
    }
}
/// <summary>
/// Record keyed by Aid and tied to a LienMinhID. Status and HacMocNhaiEnable are plain ints, not
/// enums or bools, so this class does not fix which values they may take; all ints start at 0.
/// </summary>
public class HTTPLienMinhAccount
{
    private int aid;
    private int status;
    private int lienMinhID;

    private int congHien;
    private int congHienFreeCount;
    private int hacMocNhaiEnable;
    private int hacMocLenhUsed;
    private int level;
    private int hangLuanKiem;
    private int xoSoLienMinh;

    /// <summary>
    /// The property is spelled DisPlayName, unlike DisplayName on HTTPLienMinh and the requests, so
    /// code matching members by name must use this exact casing.
    /// </summary>
    private string disPlayName = string.Empty;

    public int Aid
    {
        get
        {
            return this.aid;
        }
        set
        {
            this.aid = value;
        }
    }

    public int LienMinhID
    {
        get
        {
            return this.lienMinhID;
        }
        set
        {
            this.lienMinhID = value;
        }
    }

    public int Status
    {
        get
        {
            return this.status;
        }
        set
        {
            this.status = value;
        }
    }

    public int CongHien
    {
        get
        {
            return this.congHien;
        }
        set
        {
            this.congHien = value;
        }
    }

    public int CongHienFreeCount
    {
        get
        {
            return this.congHienFreeCount;
        }
        set
        {
            this.congHienFreeCount = value;
        }
    }

    public int HacMocNhaiEnable
    {
        get
        {
            return this.hacMocNhaiEnable;
        }
        set
        {
            this.hacMocNhaiEnable = value;
        }
    }

    public int HacMocLenhUsed
    {
        get
        {
            return this.hacMocLenhUsed;
        }
        set
        {
            this.hacMocLenhUsed = value;
        }
    }

    public string DisPlayName
    {
        get
        {
            return this.disPlayName;
        }
        set
        {
            this.disPlayName = value;
        }
    }

    public int Level
    {
        get
        {
            return this.level;
        }
        set
        {
            this.level = value;
        }
    }

    public int HangLuanKiem
    {
        get
        {
            return this.hangLuanKiem;
        }
        set
        {
            this.hangLuanKiem = value;
        }
    }

    public int XoSoLienMinh
    {
        get
        {
            return this.xoSoLienMinh;
        }
        set
        {
            this.xoSoLienMinh = value;
        }
    }
}

/// <summary>
/// Holds two separate lists of the same HTTPLienMinhAccount type, both empty on creation; nothing
/// here stops one account from appearing in both.
/// </summary>
public class HTTPGetThanhVienLienMinhResponse
{
    private HTTP_ERROR_CODE errorCode;
    private List<HTTPLienMinhAccount> danhSachThanhVien = new List<HTTPLienMinhAccount>();
    private List<HTTPLienMinhAccount> danhSachXinGiaNhap = new List<HTTPLienMinhAccount>();
    private string errorMsg = string.Empty;

    public List<HTTPLienMinhAccount> DanhSachThanhVien
    {
        get
        {
            return this.danhSachThanhVien;
        }
        set
        {
            this.danhSachThanhVien = value;
        }
    }

    public List<HTTPLienMinhAccount> DanhSachXinGiaNhap
    {
        get
        {
            return this.danhSachXinGiaNhap;
        }
        set
        {
            this.danhSachXinGiaNhap = value;
        }
    }


    public HTTP_ERROR_CODE ErrorCode
    {
        get
        {
            return this.errorCode;
        }
        set
        {
            this.errorCode = value;
        }
    }

    public string ErrorMsg
    {
        get
        {
            return this.errorMsg;
        }
        set
        {
            this.errorMsg = value;
        }
    }
}

/// <summary>
/// Returns one HTTPLienMinhAccount, created blank with every int at 0 and an empty name.
/// </summary>
public class HTTPXinGiaNhapLienMinhResponse
{
    private HTTP_ERROR_CODE errorCode;
    private HTTPLienMinhAccount lienMinhAccount = new HTTPLienMinhAccount();
    private string errorMsg = string.Empty;

    public HTTPLienMinhAccount LienMinhAccount
    {
        get
        {
            return this.lienMinhAccount;
        }
        set
        {
            this.lienMinhAccount = value;
        }
    }

    public HTTP_ERROR_CODE ErrorCode
    {
        get
        {
            return this.errorCode;
        }
        set
        {
            this.errorCode = value;
        }
    }

    public string ErrorMsg
    {
        get
        {
            return this.errorMsg;
        }
        set
        {
            this.errorMsg = value;
        }
    }
}
/// <summary>
/// Combines a single MemberId with an All flag that starts false, plus Status and LienminhID; this
/// class does not define how All and MemberId interact.
/// </summary>
public class HTTPXacNhanGiaNhapLienMinhRequest
{
    private int aid;
    private int status;
    private int lienminhID;
    private int memberId;
    private bool all;
    private string token = string.Empty;

    public int Aid
    {
        get
        {
            return this.aid;
        }
        set
        {
            this.aid = value;
        }
    }

    public string Token
    {
        get
        {
            return this.token;
        }
        set
        {
            this.token = value;
        }
    }

    public int Status
    {
        get
        {
            return this.status;
        }
        set
        {
            this.status = value;
        }
    }

    /// <summary>
    /// Spelled LienminhID with a lowercase m, unlike LienMinhID on HTTPLienMinhAccount, so
    /// name-based matching must use this casing.
    /// </summary>
    public int LienminhID
    {
        get
        {
            return this.lienminhID;
        }
        set
        {
            this.lienminhID = value;
        }
    }

    public int MemberId
    {
        get
        {
            return this.memberId;
        }
        set
        {
            this.memberId = value;
        }
    }

    public bool All
    {
        get
        {
            return this.all;
        }
        set
        {
            this.all = value;
        }
    }
}

/// <summary>
/// Holds only Aid and Token, with the same defaults as the request classes.
/// </summary>
public class HTTPQuitLienMinh
{
    private int aid;
    private string token = string.Empty;

    public int Aid
    {
        get
        {
            return this.aid;
        }
        set
        {
            this.aid = value;
        }
    }

    public string Token
    {
        get
        {
            return this.token;
        }
        set
        {
            this.token = value;
        }
    }
}

/// <summary>
/// Free starts true, as in HTTPLayNhanVatRequest, so it reads true unless a caller sets it to
/// false.
/// </summary>
public class HTTPCongHienLienMinhRequest
{
    private int aid;
    private bool free = true;
    private string token = string.Empty;

    public int Aid
    {
        get
        {
            return this.aid;
        }
        set
        {
            this.aid = value;
        }
    }

    public bool Free
    {
        get
        {
            return this.free;
        }
        set
        {
            this.free = value;
        }
    }

    public string Token
    {
        get
        {
            return this.token;
        }
        set
        {
            this.token = value;
        }
    }
}
