/// <summary>
/// Response bundling an error code and message, an NNKiemTranInfo, an NNBiBaoShop, an int
/// KNBVuotNhanh, a HuongDan string and an HTTPGetUserInfoResponse. Each reference starts as a new
/// instance or an empty string, so nothing reads as null until a setter or the public field is
/// given null.
/// </summary>
public class HTTPNguNhacMuaLuotResponse
{
    private HTTP_ERROR_CODE errorCode;
    private int knbVuotNhanh = 0;
    private string errorMsg = string.Empty;
    private NNKiemTranInfo kiemTranInfo = new NNKiemTranInfo();
    private NNBiBaoShop biBaoShopInfo = new NNBiBaoShop();
    private string huongDan = string.Empty;

    /// <summary>
    /// A public field rather than a property, so it is assigned directly with no accessor in
    /// between; it is the one member that HTTPGetNguNhacInfoResponse lacks.
    /// </summary>
    public HTTPGetUserInfoResponse UpdateUserInfo = new HTTPGetUserInfoResponse();

    public HTTPNguNhacMuaLuotResponse()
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

    public NNKiemTranInfo KiemTranInfo
    {
        get
        {
            return kiemTranInfo;
        }
        set
        {
            kiemTranInfo = value;
        }
    }

    public int KNBVuotNhanh
    {
        get
        {
            return knbVuotNhanh;
        }
        set
        {
            knbVuotNhanh = value;
        }
    }

    public NNBiBaoShop BiBaoShopInfo
    {
        get
        {
            return biBaoShopInfo;
        }
        set
        {
            biBaoShopInfo = value;
        }
    }

    public string HuongDan
    {
        get
        {
            return huongDan;
        }
        set
        {
            huongDan = value;
        }
    }
}
