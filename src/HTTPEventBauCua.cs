/*
 * Plain data holders for a set of requests and responses. The request classes carry Aid and Token
 * plus the caller's choices. The response classes carry ErrorCode and ErrorMsg with counts, a
 * user-info object and reward lists of HTTPDanhSachPhanThuongResponse.PhanThuong. Every list and
 * string member starts non-null, as an empty list or an empty string. Every setter stores the
 * given reference unchanged, so anything a caller assigns is shared rather than copied. Nothing
 * here validates, sorts or derives a value.
 */
using System;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Groups a time window, a count and five tier lists, with no ErrorCode or ErrorMsg. The DateTime
/// fields start at DateTime.MinValue, so an unfilled instance reports a window that begins and ends
/// at that same minimal moment.
/// </summary>
public class HTTPEventBauCua
{
    private DateTime thoiGianBatDau;
    private DateTime thoiGianKetThuc;
    private int soLuotMienPhi;
    /// <summary>
    /// Each Top list starts empty. Its setter stores the caller's list by reference, so if the
    /// caller keeps adding to that list after assigning it, the additions show up here too.
    /// </summary>
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top2 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top3 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top4 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top5 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();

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
    public int SoLuotMienPhi
    {
        get { return this.soLuotMienPhi; }
        set { this.soLuotMienPhi = value; }
    }

    /// <summary>
    /// The getter returns the stored list itself, not a copy, so calling Add or Clear on the result
    /// edits this object's tier. Top2 through Top5 behave the same way.
    /// </summary>
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top1
    {
        get
        {
            return top1;
        }

        set
        {
            top1 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top2
    {
        get
        {
            return top2;
        }

        set
        {
            top2 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top3
    {
        get
        {
            return top3;
        }

        set
        {
            top3 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top4
    {
        get
        {
            return top4;
        }

        set
        {
            top4 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top5
    {
        get
        {
            return top5;
        }

        set
        {
            top5 = value;
        }
    }
}

/// <summary>
/// Carries three EBauCua values and three ints numbered 1 to 3, plus the Aid and Token. Nothing in
/// the class links Cua1 to Bac1 beyond the shared number, so the positions stay aligned only if the
/// caller fills them that way.
/// </summary>
public class HTTPChoiBauCuaRequest
{
    private EBauCua cua1;
    private EBauCua cua2;
    private EBauCua cua3;
    /// <summary>
    /// None of the three ints has a range or sign check here. A zero or negative value is stored
    /// exactly as given.
    /// </summary>
    private int bac1;
    private int bac2;
    private int bac3;
    private int aid;
    /// <summary>
    /// Defaults to an empty string, so a request built without a token carries empty text rather
    /// than null.
    /// </summary>
    private string token = string.Empty;

    public EBauCua Cua1
    {
        get
        {
            return cua1;
        }

        set
        {
            cua1 = value;
        }
    }

    public EBauCua Cua2
    {
        get
        {
            return cua2;
        }

        set
        {
            cua2 = value;
        }
    }

    public EBauCua Cua3
    {
        get
        {
            return cua3;
        }

        set
        {
            cua3 = value;
        }
    }

    public int Bac1
    {
        get
        {
            return bac1;
        }

        set
        {
            bac1 = value;
        }
    }

    public int Bac2
    {
        get
        {
            return bac2;
        }

        set
        {
            bac2 = value;
        }
    }

    public int Bac3
    {
        get
        {
            return bac3;
        }

        set
        {
            bac3 = value;
        }
    }

    public int Aid
    {
        get
        {
            return aid;
        }

        set
        {
            aid = value;
        }
    }

    public string Token
    {
        get
        {
            return token;
        }

        set
        {
            token = value;
        }
    }
}
/// <summary>
/// Returns three EBauCua values next to two ints, a long and an embedded user-info object.
/// BacThangBauCua is a long while BacThang is an int. Copying the long into an int needs an
/// explicit cast, and any value above int.MaxValue (2,147,483,647) wraps when cast unchecked, e.g.
/// 2,147,483,648 becomes -2,147,483,648.
/// </summary>
public class HTTPChoiBauCuaResponse
{
    private EBauCua cua1;
    private EBauCua cua2;
    private EBauCua cua3;
    private int bacThang;
    private int luotChoiBauCua;
    private long bacThangBauCua;
    private HTTP_ERROR_CODE errorCode;
    /// <summary>
    /// Allocated on construction like the other embedded user-info members, so UserInfo reads as an
    /// empty object rather than null until it is replaced.
    /// </summary>
    private HTTPGetUserInfoResponse userInfo = new HTTPGetUserInfoResponse();
    private string errorMsg = string.Empty;

    public EBauCua Cua1
    {
        get
        {
            return cua1;
        }

        set
        {
            cua1 = value;
        }
    }
    public EBauCua Cua2
    {
        get
        {
            return cua2;
        }

        set
        {
            cua2 = value;
        }
    }
    public EBauCua Cua3
    {
        get
        {
            return cua3;
        }

        set
        {
            cua3 = value;
        }
    }
    public int BacThang
    {
        get
        {
            return bacThang;
        }

        set
        {
            bacThang = value;
        }
    }
    public int LuotChoiBauCua
    {
        get
        {
            return luotChoiBauCua;
        }

        set
        {
            luotChoiBauCua = value;
        }
    }
    /// <summary>
    /// This long matches the BacThangBauCua type in HTTPGetInfoBauCuaResponse and in the nested
    /// nguoichoi class, so values pass between them without a cast.
    /// </summary>
    public long BacThangBauCua
    {
        get
        {
            return bacThangBauCua;
        }

        set
        {
            bacThangBauCua = value;
        }
    }
    public HTTPGetUserInfoResponse UserInfo
    {
        get
        {
            return userInfo;
        }

        set
        {
            userInfo = value;
        }
    }
    public HTTP_ERROR_CODE ErrorCode
    {
        get { return this.errorCode; }
        set { this.errorCode = value; }
    }
    public string ErrorMsg
    {
        get { return this.errorMsg; }
        set { this.errorMsg = value; }
    }
}
/// <summary>
/// Holds only Aid and Token. HTTPGetCuoiVuongNguYenInfo below has the same two members and the same
/// defaults.
/// </summary>
public class HTTPGetInfoBauCuaRequest
{
    private int aid;
    private string token = string.Empty;
    public int Aid {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public string Token  {
        get { return this.token; }
        set { this.token = value; }
    }
}
/// <summary>
/// Shares the five Top lists with HTTPEventBauCua but has no time window; it carries
/// BacThangBauCua, SoLuotBauCua and LuotMienPhi instead. LuotMienPhi here and SoLuotMienPhi there
/// belong to unrelated classes with no shared base, so moving data between the two types is done
/// member by member.
/// </summary>
public class HTTPGetInfoBauCuaResponse
{
    private HTTP_ERROR_CODE    errorCode;
    private long bacThangBauCua;
    private int soLuotBauCua;
    private int luotMienPhi;
    private string errorMsg = string.Empty;
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top2 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top3 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top4 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top5 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();

    public HTTP_ERROR_CODE ErrorCode
    {
        get { return this.errorCode; }
        set { this.errorCode = value; }
    }
    public string ErrorMsg
    {
        get { return this.errorMsg; }
        set { this.errorMsg = value; }
    }
    public long BacThangBauCua
    {
        get { return bacThangBauCua; }
        set { bacThangBauCua = value; }
    }
    public int SoLuotBauCua
    {
        get { return soLuotBauCua; }
        set { soLuotBauCua = value; }
    }
    public int LuotMienPhi
    {
        get { return this.luotMienPhi; }
        set { this.luotMienPhi = value; }
    }

    /// <summary>
    /// As in HTTPEventBauCua, each Top getter returns the live list. The two classes hold separate
    /// list instances unless a caller assigns the same list to both.
    /// </summary>
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top1
    {
        get
        {
            return top1;
        }

        set
        {
            top1 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top2
    {
        get
        {
            return top2;
        }

        set
        {
            top2 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top3
    {
        get
        {
            return top3;
        }

        set
        {
            top3 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top4
    {
        get
        {
            return top4;
        }

        set
        {
            top4 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top5
    {
        get
        {
            return top5;
        }

        set
        {
            top5 = value;
        }
    }
}

/// <summary>
/// Holds a list of nested nguoichoi entries, each a display name with a long BacThangBauCua. The
/// list keeps whatever order it was filled in, as nothing here sorts it.
/// </summary>
public class HTTPGetTopBauCuaResponse
{
    private HTTP_ERROR_CODE errorCode;
    private string errorMsg = string.Empty;
    /// <summary>
    /// Starts empty, so an error response with no entries still yields a list whose Count is 0
    /// rather than a null.
    /// </summary>
    private List<nguoichoi> nguoiChoi = new List<nguoichoi>();

    public HTTP_ERROR_CODE ErrorCode
    {
        get { return this.errorCode; }
        set { this.errorCode = value; }
    }
    public string ErrorMsg
    {
        get { return this.errorMsg; }
        set { this.errorMsg = value; }
    }
    public List<nguoichoi> NguoiChoi
    {
        get { return nguoiChoi; }
        set { nguoiChoi = value; }
    }

    /// <summary>
    /// Nested inside the response, so outside code refers to it as
    /// HTTPGetTopBauCuaResponse.nguoichoi.
    /// </summary>
    public class nguoichoi
    {
        private long bacThangBauCua;
        /// <summary>
        /// Starts as an empty string, so an entry without a name shows as blank text, not null.
        /// </summary>
        private string displayName = string.Empty;

        public string DisplayName
        {
            get
            {
                return displayName;
            }

            set
            {
                displayName = value;
            }
        }
        public long BacThangBauCua
        {
            get
            {
                return bacThangBauCua;
            }

            set
            {
                bacThangBauCua = value;
            }
        }
    }

}

/// <summary>
/// Same shape as HTTPGetInfoBauCuaRequest: an Aid and a Token, and nothing else.
/// </summary>
public class HTTPGetCuoiVuongNguYenInfo
{
    private int aid;
    private string token = string.Empty;

    public int Aid {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public string Token {
        get { return this.token; }
        set { this.token = value; }
    }
}

/// <summary>
/// Holds three HoaTra ints and three QuyTacNgay strings indexed 1 to 3, plus reward lists keyed by
/// rank and index. Index 1 has ten ranks, index 2 has five and index 3 has three, for eighteen
/// lists in total.
/// </summary>
public class HTTPGetCuoiVuongNguYenResponse
{
    private HTTP_ERROR_CODE errorCode;
    private int hoaTra1;
    private int hoaTra2;
    private int hoaTra3;
    private string errorMsg = string.Empty;
    
    /// <summary>
    /// All three strings start empty, so an unfilled index reads as blank text rather than null.
    /// </summary>
    private string quyTacNgay1 = string.Empty;
    private string quyTacNgay2 = string.Empty;
    private string quyTacNgay3 = string.Empty;
    /// <summary>
    /// Every rank list starts empty. A rank that receives nothing keeps its empty list, so readers
    /// can iterate all eighteen lists without null checks.
    /// </summary>
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop1Ngay1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop2Ngay1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop3Ngay1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop4Ngay1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop5Ngay1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop6Ngay1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop7Ngay1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop8Ngay1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop9Ngay1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop10Ngay1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop1Ngay2 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop2Ngay2 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop3Ngay2 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop4Ngay2 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop5Ngay2 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop1Ngay3 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop2Ngay3 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop3Ngay3 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();

    public HTTP_ERROR_CODE ErrorCode
    {
        get { return this.errorCode; }
        set { this.errorCode = value; }
    }
    public string ErrorMsg
    {
        get { return this.errorMsg; }
        set { this.errorMsg = value; }
    }
    /// <summary>
    /// The three HoaTra ints default to 0 and carry no range check.
    /// </summary>
    public int HoaTra1
    {
        get { return hoaTra1; }
        set { hoaTra1 = value; }
    }
    public int HoaTra2
    {
        get { return hoaTra2; }
        set { hoaTra2 = value; }
    }
    public int HoaTra3
    {
        get { return hoaTra3; }
        set { hoaTra3 = value; }
    }

    public string QuyTacNgay1
    {
        get
        {
            return quyTacNgay1;
        }

        set
        {
            quyTacNgay1 = value;
        }
    }

    public string QuyTacNgay2
    {
        get
        {
            return quyTacNgay2;
        }

        set
        {
            quyTacNgay2 = value;
        }
    }

    public string QuyTacNgay3
    {
        get
        {
            return quyTacNgay3;
        }

        set
        {
            quyTacNgay3 = value;
        }
    }

    /// <summary>
    /// Each PtTop getter returns the stored list itself, and each setter keeps the caller's list by
    /// reference, as in the Top properties above.
    /// </summary>
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop1Ngay1
    {
        get
        {
            return ptTop1Ngay1;
        }

        set
        {
            ptTop1Ngay1 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop2Ngay1
    {
        get
        {
            return ptTop2Ngay1;
        }

        set
        {
            ptTop2Ngay1 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop3Ngay1
    {
        get
        {
            return ptTop3Ngay1;
        }

        set
        {
            ptTop3Ngay1 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop4Ngay1
    {
        get
        {
            return ptTop4Ngay1;
        }

        set
        {
            ptTop4Ngay1 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop5Ngay1
    {
        get
        {
            return ptTop5Ngay1;
        }

        set
        {
            ptTop5Ngay1 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop6Ngay1
    {
        get
        {
            return ptTop6Ngay1;
        }

        set
        {
            ptTop6Ngay1 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop7Ngay1
    {
        get
        {
            return ptTop7Ngay1;
        }

        set
        {
            ptTop7Ngay1 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop8Ngay1
    {
        get
        {
            return ptTop8Ngay1;
        }

        set
        {
            ptTop8Ngay1 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop9Ngay1
    {
        get
        {
            return ptTop9Ngay1;
        }

        set
        {
            ptTop9Ngay1 = value;
        }
    }

    /// <summary>
    /// PtTop10Ngay1 is the highest rank any index has. Only index 1 reaches it.
    /// </summary>
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop10Ngay1
    {
        get
        {
            return ptTop10Ngay1;
        }

        set
        {
            ptTop10Ngay1 = value;
        }
    }

    /// <summary>
    /// Index 2 stops at rank 5, with no PtTop6Ngay2 through PtTop10Ngay2. Code that walks ranks 1
    /// to 10 for every index has to stop at 5 here and at 3 for index 3.
    /// </summary>
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop1Ngay2
    {
        get
        {
            return ptTop1Ngay2;
        }

        set
        {
            ptTop1Ngay2 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop2Ngay2
    {
        get
        {
            return ptTop2Ngay2;
        }

        set
        {
            ptTop2Ngay2 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop3Ngay2
    {
        get
        {
            return ptTop3Ngay2;
        }

        set
        {
            ptTop3Ngay2 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop4Ngay2
    {
        get
        {
            return ptTop4Ngay2;
        }

        set
        {
            ptTop4Ngay2 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop5Ngay2
    {
        get
        {
            return ptTop5Ngay2;
        }

        set
        {
            ptTop5Ngay2 = value;
        }
    }

    /// <summary>
    /// Index 3 has only ranks 1 to 3, the fewest of the three indexes.
    /// </summary>
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop1Ngay3
    {
        get
        {
            return ptTop1Ngay3;
        }

        set
        {
            ptTop1Ngay3 = value;
        }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop2Ngay3
    {
        get
        {
            return ptTop2Ngay3;
        }

        set
        {
            ptTop2Ngay3 = value;
        }
    }

    /// <summary>
    /// The last of the eighteen rank lists. Like the others it is non-null unless its setter is
    /// given null.
    /// </summary>
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop3Ngay3
    {
        get
        {
            return ptTop3Ngay3;
        }

        set
        {
            ptTop3Ngay3 = value;
        }
    }
}
