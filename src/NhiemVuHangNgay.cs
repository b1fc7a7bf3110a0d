/// <summary>
/// Holds three data types. NhiemVuInfo's constructor sets SoLuot and SoLuotMax to 0, VatPhamName to
/// empty and LoaiNhiemVu to ENV_GIANG_HO. A request carries Aid, Token, XongNgay, LoaiNhiemVu and
/// VatPhamID. A response holds an error code, a message and a DSPT list. Only NhiemVuInfo sets its
/// values in a constructor; the request and response use field initialisers.
/// </summary>
public class NhiemVuInfo
{
    public NhiemVuInfo()
    {
        this.SoLuot = 0;
        this.SoLuotMax = 0;
        this.VatPhamName = string.Empty;
        // A new instance holds ENV_GIANG_HO no matter which ENhiemVuHangNgay member has the value
        // 0.
        this.LoaiNhiemVu = ENhiemVuHangNgay.ENV_GIANG_HO;
    }

    public int SoLuot { get; set; }

    public int SoLuotMax { get; set; }

    public string VatPhamName { get; set; }

    public ENhiemVuHangNgay LoaiNhiemVu { get; set; }
}

public class HTTPNhiemVuHangNgayRequest
{
    private int aid = 0;
    /// <summary>
    /// xongNgay defaults to false, and loaiNhiemVu defaults to the enum's zero value, not to
    /// ENV_GIANG_HO.
    /// </summary>
    private bool xongNgay;
    private ENhiemVuHangNgay loaiNhiemVu;
    private int vatPhamID;
    private string token = string.Empty;

    public HTTPNhiemVuHangNgayRequest()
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

    public bool XongNgay
    {
        get
        {
            return xongNgay;
        }
        set
        {
            xongNgay = value;
        }
    }

    public ENhiemVuHangNgay LoaiNhiemVu
    {
        get
        {
            return loaiNhiemVu;
        }
        set
        {
            loaiNhiemVu = value;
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

public class HTTPNhiemVuHangNgayResponse
{
    private HTTP_ERROR_CODE errorCode;
    private string errorMsg = string.Empty;
    /// <summary>
    /// Starts as a new instance, so DSPT reads non-null until a setter assigns null.
    /// </summary>
    private HTTPDanhSachPhanThuongResponse dspt = new HTTPDanhSachPhanThuongResponse();

    public HTTPNhiemVuHangNgayResponse()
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

    public HTTPDanhSachPhanThuongResponse DSPT
    {
        get
        {
            return dspt;
        }
        set
        {
            dspt = value;
        }
    }
}
