/// <summary>
/// Four request and response shapes. HTTPStartBoiDuongNVRequest sends Aid, Token, NhanVat, a
/// LoaiBoiDuong, an IsX10 flag and a BoiDuongDanID. HTTPStartBoiDuongNVResponse returns an error
/// code and message, NhanVat, a DiemTru/DiemCong pair tagged with ChiSoCoBan values LoaiTru and
/// LoaiCong, and an HTTPGetUserInfoResponse. HTTPEndBoiDuongNVRequest sends Aid, Token and NhanVat.
/// HTTPBuyVatPhamTieuThuRequest sends an item name and count. All members are plain get/set
/// properties with no validation, and no code here ties the calls together or orders them.
/// </summary>
public class HTTPStartBoiDuongNVRequest
{
    /// <summary>
    /// BoiDuongThuong has value 0, so a new request's Loai is BoiDuongThuong until it is set.
    /// </summary>
    public enum LoaiBoiDuong
    {
        /// <summary>
        /// Loại bồi dưỡng thường mất tiền hoặc vàng
        /// </summary>
        BoiDuongThuong,
        /// <summary>
        /// Loại bồi dưỡng cao cấp mất xu hoặc 1 vật phẩm đánh dấu
        /// </summary>
        BoiDuongCaoCap
    }

    private int aid;
    private int nhanVat;

    private LoaiBoiDuong loai;

    /// <summary>
    /// Starts false, so a request is not the x10 variant unless IsX10 is set.
    /// </summary>
    private bool isX10 = false;

    /// <summary>
    /// id vật phẩm bồi dưỡng đơn
    /// </summary>
    private int boiDuongDanID;

    /// <summary>
    /// Empty rather than null until set.
    /// </summary>
    private string token = string.Empty;

    public HTTPStartBoiDuongNVRequest()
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

    public int NhanVat
    {
        get
        {
            return nhanVat;
        }

        set
        {
            nhanVat = value;
        }
    }

    public LoaiBoiDuong Loai
    {
        get
        {
            return loai;
        }

        set
        {
            loai = value;
        }
    }

    public bool IsX10
    {
        get
        {
            return isX10;
        }

        set
        {
            isX10 = value;
        }
    }

    public int BoiDuongDanID
    {
        get
        {
            return boiDuongDanID;
        }

        set
        {
            boiDuongDanID = value;
        }
    }
}

public class HTTPStartBoiDuongNVResponse
{
    /// <summary>
    /// Reads as the enum's zero value until assigned.
    /// </summary>
    HTTP_ERROR_CODE errorCode;
    private int nhanVat;
    /// <summary>
    /// Both points start at zero; the setters accept any int, including negatives.
    /// </summary>
    private int diemTru;
    private int diemCong;

    private ChiSoCoBan loaiTru;
    private ChiSoCoBan loaiCong;

    /// <summary>
    /// Null until assigned, so readers of UpdateInfo must handle null.
    /// </summary>
    private HTTPGetUserInfoResponse updateInfo;
    private string errorMsg = string.Empty;

    public HTTPStartBoiDuongNVResponse()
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

    public int NhanVat
    {
        get
        {
            return nhanVat;
        }

        set
        {
            nhanVat = value;
        }
    }

    public int DiemTru
    {
        get
        {
            return diemTru;
        }

        set
        {
            diemTru = value;
        }
    }

    public int DiemCong
    {
        get
        {
            return diemCong;
        }

        set
        {
            diemCong = value;
        }
    }

    public ChiSoCoBan LoaiTru
    {
        get
        {
            return loaiTru;
        }

        set
        {
            loaiTru = value;
        }
    }

    public ChiSoCoBan LoaiCong
    {
        get
        {
            return loaiCong;
        }

        set
        {
            loaiCong = value;
        }
    }

    public HTTPGetUserInfoResponse UpdateInfo
    {
        get
        {
            return updateInfo;
        }

        set
        {
            updateInfo = value;
        }
    }
}

/// <summary>
/// Identifies the same NhanVat as the start request but carries no LoaiBoiDuong or item id.
/// </summary>
public class HTTPEndBoiDuongNVRequest
{
    private int aid;
    private int nhanVat;

    private string token = string.Empty;

    public HTTPEndBoiDuongNVRequest()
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

    public int NhanVat
    {
        get
        {
            return nhanVat;
        }

        set
        {
            nhanVat = value;
        }
    }
}

public class HTTPBuyVatPhamTieuThuRequest
{
    private int aid;

    /// <summary>
    /// Starts at zero; the setter accepts any int, so zero or negative counts pass through
    /// unchanged.
    /// </summary>
    private int itemCount;

    private string token = string.Empty;
    /// <summary>
    /// Empty rather than null until set.
    /// </summary>
    private string itemName = string.Empty;

    public HTTPBuyVatPhamTieuThuRequest()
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

    public string ItemName
    {
        get
        {
            return itemName;
        }

        set
        {
            itemName = value;
        }
    }

    public int ItemCount
    {
        get
        {
            return itemCount;
        }

        set
        {
            itemCount = value;
        }
    }
}
