/// <summary>
/// Request and response pair keyed by TanThuFlagEnum. The request sends Aid, Token and a TetAmEnum
/// value. The response returns a LoaiQua of the same enum type with a PhanThuong list, an
/// HTTPGetUserInfoResponse, and an error code and message. Every reference field in both classes
/// starts as a new instance or an empty string, so reading before any set gives no nulls. Both enum
/// fields start at the enum's zero value.
/// </summary>
public class HTTPNhanThuongTetAmRequest
{
    private int aid = 0;
    private TanThuFlagEnum tetAmEnum;
    private string token = string.Empty;

    public HTTPNhanThuongTetAmRequest()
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

    public TanThuFlagEnum TetAmEnum
    {
        get
        {
            return tetAmEnum;
        }
        set
        {
            tetAmEnum = value;
        }
    }
}

public class HTTPNhanThuongTetAmResponse
{
    /// <summary>
    /// Same type as the request's TetAmEnum, so the two can be compared directly.
    /// </summary>
    private TanThuFlagEnum loaiQua;
    private HTTP_ERROR_CODE errorCode;
    private HTTPDanhSachPhanThuongResponse phanThuong = new HTTPDanhSachPhanThuongResponse();
    private HTTPGetUserInfoResponse userInfo = new HTTPGetUserInfoResponse();
    private string errorMsg = string.Empty;

    public HTTPNhanThuongTetAmResponse()
    {
    }

    public HTTPDanhSachPhanThuongResponse PhanThuong
    {
        get
        {
            return phanThuong;
        }
        set
        {
            phanThuong = value;
        }
    }

    public TanThuFlagEnum LoaiQua
    {
        get
        {
            return loaiQua;
        }
        set
        {
            loaiQua = value;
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
