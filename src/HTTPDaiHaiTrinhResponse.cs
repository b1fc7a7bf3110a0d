/*
 * Request and response carriers for four calls: an info call, a LenDao call, a KhaiThac call and a
 * rename call. The info, LenDao and KhaiThac responses each repeat one block of values: Server,
 * DoBen, DoBenMax, ThoiGianHoi, DaoId, ThoiGianKhaiThacFree, KNBKhaiThacNhanh, the three DoBen
 * costs, QuyTac, and an error code and message. The nested DaoBanTau type describes one entry. The
 * info response holds a list of DaoBanTau, while the LenDao and KhaiThac responses each hold a
 * single one. The rename response copies DaoBanTau's fields directly onto itself. No class here
 * has logic; each only stores what is set on it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Request for the info call; it carries only the player's aid and a token.
/// </summary>
public class HTTPGetDaiHaiTrinhInfoRequest
{
    private int aid;//tai khoan nguoi choi
    private string token = string.Empty;
    public int Aid
    {
        set { this.aid = value; }
        get { return this.aid; }
    }
    public string Token
    {
        set { this.token = value; }
        get { return this.token; }
    }
}

/// <summary>
/// Response of the info call: the shared block of counters plus the full DsDao list.
/// </summary>
public class HTTPGetDaiHaiTrinhInfoResponse
{
    private int server;
    private int doBen;
    private int doBenMax;
    /// <summary>
    /// When never set, ThoiGianHoi stays at DateTime.MinValue, the struct default, which a reader
    /// cannot tell apart from a real value unless it checks for it.
    /// </summary>
    private DateTime thoiGianHoi;
    private HTTP_ERROR_CODE errorCode;

    private int daoId;
    /// <summary>
    /// When never set, this DateTime likewise stays at DateTime.MinValue.
    /// </summary>
    private DateTime thoiGianKhaiThacFree;
    private int knbKhaiThacNhanh;
    private int doBenKhaiThac;
    private int doBenCuopTau;
    private int doBenLenDao;

    //ds dao thanh vien
    private List<DaoBanTau> dsDao = new List<DaoBanTau>();
    /// <summary>
    /// QuyTac here is a response-level string, separate from the QuyTac on each DaoBanTau entry.
    /// </summary>
    private string quyTac = string.Empty;

    private string errorMsg = string.Empty;


    public int Server
    {
        set { this.server = value; }
        get { return this.server; }
    }
    public int DoBen
    {
        set { this.doBen = value; }
        get { return this.doBen; }
    }
    public int DoBenMax
    {
        set { this.doBenMax = value; }
        get { return this.doBenMax; }
    }
    public DateTime ThoiGianHoi
    {
        set { this.thoiGianHoi = value; }
        get { return this.thoiGianHoi; }
    }
    public int DaoId
    {
        set { this.daoId = value; }
        get { return this.daoId; }
    }
    public DateTime ThoiGianKhaiThacFree
    {
        set { this.thoiGianKhaiThacFree = value; }
        get { return this.thoiGianKhaiThacFree; }
    }
    public int KNBKhaiThacNhanh
    {
        set { this.knbKhaiThacNhanh = value; }
        get { return this.knbKhaiThacNhanh; }
    }
    public int DoBenKhaiThac
    {
        set { this.doBenKhaiThac = value; }
        get { return this.doBenKhaiThac; }
    }
    public int DoBenCuopTau
    {
        set { this.doBenCuopTau = value; }
        get { return this.doBenCuopTau; }
    }
    public int DoBenLenDao
    {
        set { this.doBenLenDao = value; }
        get { return this.doBenLenDao; }
    }
    public string QuyTac
    {
        set { this.quyTac = value; }
        get { return this.quyTac; }
    }

    /// <summary>
    /// The list starts empty; the setter stores the given reference without copying, so later
    /// changes by the caller show up here.
    /// </summary>
    public List<DaoBanTau> DsDao
    {
        set { this.dsDao = value; }
        get { return this.dsDao; }
    }
    public HTTP_ERROR_CODE ErrorCode
    {
        set { this.errorCode = value; }
        get { return this.errorCode; }
    }

    /// <summary>
    /// thong bao loi keo tu backend
    /// </summary>
    public string ErrorMsg
    {
        set { this.errorMsg = value; }
        get { return this.errorMsg; }
    }
    
    /// <summary>
    /// Describes one entry: its id, name and server, LienMinhId, DaoChuID with DaoChuName, and its
    /// own QuyTac. A fresh instance has every int at zero and every string empty, and that is what
    /// a LenDao or KhaiThac response exposes as Dao until a real value replaces it.
    /// </summary>
    public class DaoBanTau
    {
        private int id;
        private int server;
        private int lienMinhId;
        private int daoChuID;
        private string name = string.Empty;

        private string daoChuName = string.Empty;
        private string quyTac = string.Empty;

        public DaoBanTau()
        {

        }
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public int Server
        {
            get { return server; }
            set { server = value; }
        }
        public int LienMinhId
        {
            get { return lienMinhId; }
            set { lienMinhId = value; }
        }
        public int DaoChuID
        {
            get { return daoChuID; }
            set { daoChuID = value; }
        }
        public string DaoChuName
        {
            set { this.daoChuName = value; }
            get { return this.daoChuName; }
        }
        public string QuyTac
        {
            set { this.quyTac = value; }
            get { return this.quyTac; }
        }
    }



    

}



/// <summary>
/// LenDao request: the player's aid, a token, the server, and the target DaoID.
/// </summary>
public class HTTPLenDaoRequest
{
    private int aid;//tai khoan nguoi choi
    private int server;

    /// <summary>
    /// This int defaults to zero when the caller never sets it.
    /// </summary>
    private int daoID;
    private string token = string.Empty;

    public int Aid
    {
        set { this.aid = value; }
        get { return this.aid; }
    }
    public string Token
    {
        set { this.token = value; }
        get { return this.token; }
    }
    public int Server
    {
        set { this.server = value; }
        get { return this.server; }
    }
    public int DaoID
    {
        set { this.daoID = value; }
        get { return this.daoID; }
    }
}

/// <summary>
/// LenDao response: the same block of counters as the info response, but with a single Dao in place
/// of the DsDao list.
/// </summary>
public class HTTPLenDaoResponse
{
    private int server;
    private int doBen;
    private int doBenMax;
    private DateTime thoiGianHoi;
    private HTTP_ERROR_CODE errorCode;

    private int daoId;
    private DateTime thoiGianKhaiThacFree;
    private int knbKhaiThacNhanh;
    private int doBenKhaiThac;
    private int doBenCuopTau;
    private int doBenLenDao;

    /// <summary>
    /// This reuses the type nested in the info response, so both calls describe an entry the same
    /// way. It is created up front, so reading Dao.Name on an unfilled response gives an empty
    /// string rather than throwing.
    /// </summary>
    private HTTPGetDaiHaiTrinhInfoResponse.DaoBanTau dao = new HTTPGetDaiHaiTrinhInfoResponse.DaoBanTau();
    private string quyTac = string.Empty;
    private string errorMsg = string.Empty;


    public int Server
    {
        set { this.server = value; }
        get { return this.server; }
    }
    public int DoBen
    {
        set { this.doBen = value; }
        get { return this.doBen; }
    }
    public int DoBenMax
    {
        set { this.doBenMax = value; }
        get { return this.doBenMax; }
    }
    public DateTime ThoiGianHoi
    {
        set { this.thoiGianHoi = value; }
        get { return this.thoiGianHoi; }
    }
    public int DaoId
    {
        set { this.daoId = value; }
        get { return this.daoId; }
    }
    public DateTime ThoiGianKhaiThacFree
    {
        set { this.thoiGianKhaiThacFree = value; }
        get { return this.thoiGianKhaiThacFree; }
    }
    public int KNBKhaiThacNhanh
    {
        set { this.knbKhaiThacNhanh = value; }
        get { return this.knbKhaiThacNhanh; }
    }
    public int DoBenKhaiThac
    {
        set { this.doBenKhaiThac = value; }
        get { return this.doBenKhaiThac; }
    }
    public int DoBenCuopTau
    {
        set { this.doBenCuopTau = value; }
        get { return this.doBenCuopTau; }
    }
    public int DoBenLenDao
    {
        set { this.doBenLenDao = value; }
        get { return this.doBenLenDao; }
    }
    public string QuyTac
    {
        set { this.quyTac = value; }
        get { return this.quyTac; }
    }

    /// <summary>
    /// The setter can replace the pre-built instance with any value, including null.
    /// </summary>
    public HTTPGetDaiHaiTrinhInfoResponse.DaoBanTau Dao
    {
        set { this.dao = value; }
        get { return this.dao; }
    }
    
    public HTTP_ERROR_CODE ErrorCode
    {
        set { this.errorCode = value; }
        get { return this.errorCode; }
    }

    public string ErrorMsg
    {
        set { this.errorMsg = value; }
        get { return this.errorMsg; }
    }
}

/// <summary>
/// KhaiThac request: the player's aid, a token, and EnumKT, which picks the kind through an
/// EnumKieuKhacThacBanTau value.
/// </summary>
public class HTTPKhaiThacRequest
{
    private int aid;//tai khoan nguoi choi

    /// <summary>
    /// When never set, this holds the enum's zero value, whether or not that is a named member.
    /// </summary>
    private EnumKieuKhacThacBanTau enumKT;
    private string token = string.Empty;

    public int Aid
    {
        set { this.aid = value; }
        get { return this.aid; }
    }
    public string Token
    {
        set { this.token = value; }
        get { return this.token; }
    }
    public EnumKieuKhacThacBanTau EnumKT
    {
        set { this.enumKT = value; }
        get { return this.enumKT; }
    }
}

/// <summary>
/// KhaiThac response: the same fields as the LenDao response plus DSPT, which holds an
/// HTTPDanhSachPhanThuongResponse.
/// </summary>
public class HTTPKhaiThacResponse
{
    private int server;
    private int doBen;
    private int doBenMax;
    private DateTime thoiGianHoi;
    private HTTP_ERROR_CODE errorCode;

    private int daoId;
    private DateTime thoiGianKhaiThacFree;
    private int knbKhaiThacNhanh;
    private int doBenKhaiThac;
    private int doBenCuopTau;
    private int doBenLenDao;

    /// <summary>
    /// Dao is pre-created, just as in HTTPLenDaoResponse, so it is not null on a fresh response.
    /// </summary>
    private HTTPGetDaiHaiTrinhInfoResponse.DaoBanTau dao = new HTTPGetDaiHaiTrinhInfoResponse.DaoBanTau();
    private string quyTac = string.Empty;


    /// <summary>
    /// DSPT is also created up front, so callers get an empty HTTPDanhSachPhanThuongResponse rather
    /// than null.
    /// </summary>
    private HTTPDanhSachPhanThuongResponse dspt = new HTTPDanhSachPhanThuongResponse();
    private string errorMsg = string.Empty;


    public int Server
    {
        set { this.server = value; }
        get { return this.server; }
    }
    public int DoBen
    {
        set { this.doBen = value; }
        get { return this.doBen; }
    }
    public int DoBenMax
    {
        set { this.doBenMax = value; }
        get { return this.doBenMax; }
    }
    public DateTime ThoiGianHoi
    {
        set { this.thoiGianHoi = value; }
        get { return this.thoiGianHoi; }
    }
    public int DaoId
    {
        set { this.daoId = value; }
        get { return this.daoId; }
    }
    public DateTime ThoiGianKhaiThacFree
    {
        set { this.thoiGianKhaiThacFree = value; }
        get { return this.thoiGianKhaiThacFree; }
    }
    public int KNBKhaiThacNhanh
    {
        set { this.knbKhaiThacNhanh = value; }
        get { return this.knbKhaiThacNhanh; }
    }
    public int DoBenKhaiThac
    {
        set { this.doBenKhaiThac = value; }
        get { return this.doBenKhaiThac; }
    }
    public int DoBenCuopTau
    {
        set { this.doBenCuopTau = value; }
        get { return this.doBenCuopTau; }
    }
    public int DoBenLenDao
    {
        set { this.doBenLenDao = value; }
        get { return this.doBenLenDao; }
    }
    public string QuyTac
    {
        set { this.quyTac = value; }
        get { return this.quyTac; }
    }
    public HTTPGetDaiHaiTrinhInfoResponse.DaoBanTau Dao
    {
        set { this.dao = value; }
        get { return this.dao; }
    }
    public HTTPDanhSachPhanThuongResponse DSPT
    {
        set { this.dspt = value; }
        get { return this.dspt; }
    }
    public HTTP_ERROR_CODE ErrorCode
    {
        set { this.errorCode = value; }
        get { return this.errorCode; }
    }

    public string ErrorMsg
    {
        set { this.errorMsg = value; }
        get { return this.errorMsg; }
    }
}


/// <summary>
/// Rename request: aid and token, the DaoId to change, and the new Name and QuyTac strings. Both
/// strings start empty, so an unset Name is sent as an empty string.
/// </summary>
public class HTTPSetDaoNameRequest
{
    private int aid;//tai khoan nguoi choi

    private int daoId;
    private string token = string.Empty;
    private string name = string.Empty;
    private string quyTac = string.Empty;

    public int Aid
    {
        set { this.aid = value; }
        get { return this.aid; }
    }
    public string Token
    {
        set { this.token = value; }
        get { return this.token; }
    }
    public int DaoId
    {
        set { this.daoId = value; }
        get { return this.daoId; }
    }
    public string Name
    {
        set { this.name = value; }
        get { return this.name; }
    }
    public string QuyTac
    {
        set { this.quyTac = value; }
        get { return this.quyTac; }
    }
}

/// <summary>
/// Rename response: it holds DaoBanTau's seven fields directly, next to the error code and message,
/// instead of a DaoBanTau object. Code that turns this into a DaoBanTau must therefore copy the
/// fields one by one.
/// </summary>
public class HTTPSetDaoNameResponse
{
    private int id;
    private int server;
    private int lienMinhId;
    private int daoChuID;
    private HTTP_ERROR_CODE errorCode;
    private string name = string.Empty;

    private string daoChuName = string.Empty;
    private string quyTac = string.Empty;

    private string errorMsg = string.Empty;

    public int Id
    {
        get { return id; }
        set { id = value; }
    }
    public string Name
    {
        get { return name; }
        set { name = value; }
    }
    public int Server
    {
        get { return server; }
        set { server = value; }
    }
    public int LienMinhId
    {
        get { return lienMinhId; }
        set { lienMinhId = value; }
    }
    public int DaoChuID
    {
        get { return daoChuID; }
        set { daoChuID = value; }
    }
    public string DaoChuName
    {
        set { this.daoChuName = value; }
        get { return this.daoChuName; }
    }
    public string QuyTac
    {
        set { this.quyTac = value; }
        get { return this.quyTac; }
    }

    public HTTP_ERROR_CODE ErrorCode
    {
        set { this.errorCode = value; }
        get { return this.errorCode; }
    }

    public string ErrorMsg
    {
        set { this.errorMsg = value; }
        get { return this.errorMsg; }
    }
}
