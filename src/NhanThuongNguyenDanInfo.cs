/// <summary>
/// Holds five data types. NhanThuongTetInfo has an int LinhThuong and a string VatPhamNhiemVu. Two
/// requests carry Aid and Token, and the second also adds VatPhamID. Two responses each carry an
/// error code and message. The first response holds only a NhanThuongTetInfo, the second adds a
/// DSPT list, and both expose these as public fields that start as new instances rather than null.
/// </summary>
public class NhanThuongTetInfo
{
    private int linhThuong;
    private string vatPhamNhiemVu = string.Empty;

    public NhanThuongTetInfo()
    {
    }

    public int LinhThuong
    {
        get
        {
            return linhThuong;
        }
        set
        {
            linhThuong = value;
        }
    }

    public string VatPhamNhiemVu
    {
        get
        {
            return vatPhamNhiemVu;
        }
        set
        {
            vatPhamNhiemVu = value;
        }
    }
}

/// <summary>
/// Request carrying only Aid and Token, over private fields that start at 0 and empty.
/// </summary>
public class HTTPGetNhanThuongTetInfoRequest
{
    private int aid = 0;
    private string token = string.Empty;

    public HTTPGetNhanThuongTetInfoRequest()
    {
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
/// NhanThuongTet is a public field, so a caller can replace it directly, including with null.
/// </summary>
public class HTTPGetNhanThuongTetInfoResponse
{
    private HTTP_ERROR_CODE errorCode;
    private string errorMsg = string.Empty;

    public NhanThuongTetInfo NhanThuongTet = new NhanThuongTetInfo();

    public HTTPGetNhanThuongTetInfoResponse()
    {
    }

    public HTTP_ERROR_CODE ErrorCode
    {
        get
        {
            return errorCode;
        }
        set
        {
            errorCode = value;
        }
    }

    public string ErrorMsg
    {
        get
        {
            return errorMsg;
        }
        set
        {
            errorMsg = value;
        }
    }
}

/// <summary>
/// Request for one item, made of Aid, Token and VatPhamID, which start at 0, empty and 0.
/// </summary>
public class HTTPNhanThuongTetRequest
{
    private int aid = 0;
    private int vatPhamID = 0;
    private string token = string.Empty;

    public HTTPNhanThuongTetRequest()
    {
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

    public int VatPhamID
    {
        get
        {
            return vatPhamID;
        }
        set
        {
            vatPhamID = value;
        }
    }
}

/// <summary>
/// Returns a NhanThuongTetInfo and a DSPT; both start as new, empty instances, so reading them
/// without a set gives defaults rather than null.
/// </summary>
public class HTTPNhanThuongTetResponse
{
    private HTTP_ERROR_CODE errorCode;
    private string errorMsg = string.Empty;

    public NhanThuongTetInfo NhanThuongTet = new NhanThuongTetInfo();
    public HTTPDanhSachPhanThuongResponse DSPT = new HTTPDanhSachPhanThuongResponse();

    public HTTPNhanThuongTetResponse()
    {
    }

    public HTTP_ERROR_CODE ErrorCode
    {
        get
        {
            return errorCode;
        }
        set
        {
            errorCode = value;
        }
    }

    public string ErrorMsg
    {
        get
        {
            return errorMsg;
        }
        set
        {
            errorMsg = value;
        }
    }
}
