/// <summary>
/// Request and response shapes for two calls. The first request sends Aid, Token and VatPhamID, and
/// its response returns an error code, a message and an HTTPGetUserInfoResponse. The second sends
/// only Aid and Token and also gets back a KetQuaTranDau. Strings start empty and nested objects
/// start as new instances, so a freshly built object has no null members.
/// </summary>
public class HTTPBatMonMoKhoaRequest
{
    private int aid;
    private int vatPhamID;
    private string token = string.Empty;
    public HTTPBatMonMoKhoaRequest()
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


public class HTTPBatMonMoKhoaResponse
{
    /// <summary>
    /// Left at the enum's zero value until a setter assigns it.
    /// </summary>
    HTTP_ERROR_CODE errorCode;
    private string errorMsg = string.Empty;
    /// <summary>
    /// A public field rather than a property, created up front so a new response never holds null
    /// here until someone assigns it.
    /// </summary>
    public HTTPGetUserInfoResponse UpdateUserInfo = new HTTPGetUserInfoResponse();
    public HTTPBatMonMoKhoaResponse()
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
/// Carries only Aid and Token; unlike HTTPBatMonMoKhoaRequest it has no item id.
/// </summary>
public class HTTPBatMonTamMaRequest
{
    private int aid;
    private string token = string.Empty;

    public HTTPBatMonTamMaRequest()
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
/// Like HTTPBatMonMoKhoaResponse, but it also returns a KetQuaTranDau.
/// </summary>
public class HTTPBatMonTamMaResponse
{
    HTTP_ERROR_CODE errorCode;
    private string errorMsg = string.Empty;
    /// <summary>
    /// Created with the object so KetQuaTranDau reads non-null on a new response; the setter can
    /// still replace it with null.
    /// </summary>
    private KetQuaTranDau ketQuaTranDau = new KetQuaTranDau();
    public HTTPGetUserInfoResponse UpdateUserInfo = new HTTPGetUserInfoResponse();

    public HTTPBatMonTamMaResponse()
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
    public KetQuaTranDau KetQuaTranDau
    {
        get
        {
            return ketQuaTranDau;
        }
        set
        {
            ketQuaTranDau = value;
        }
    }

}
