/// <summary>
/// Request and response pair. The request adds BiBaoIndex and VPLenhBaiID to Aid and Token. The
/// response returns an error code and message together with an NNBiBaoShop and a DSPT list.
/// BiBaoShopInfo starts as an empty NNBiBaoShop, while DSPT, an auto-property, starts null.
/// </summary>
public class HTTPMuaBiBaoRequest
{
    private int aid = 0;
    private string token = string.Empty;

    public HTTPMuaBiBaoRequest()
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

    /// <summary>
    /// Both ints default to 0 when not set.
    /// </summary>
    public int BiBaoIndex { get; set; }
    public int VPLenhBaiID { get; set; }
}

public class HTTPMuaBiBaoResponse
{
    private HTTP_ERROR_CODE errorCode;
    private string errorMsg = string.Empty;
    private NNBiBaoShop biBaoShopInfo = new NNBiBaoShop();

    public HTTPMuaBiBaoResponse()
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

    public HTTPDanhSachPhanThuongResponse DSPT { get; set; }
}
