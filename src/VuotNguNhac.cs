/*
 * Request and response pair. The request sends Aid and Token plus NguNhacIndex, FriendID and an
 * IsVuotNhanh flag, which default to 0, empty or false. The response returns an error code and
 * message, a ListKetQua of CapDauTapThe, an NNKiemTranInfo, an NNBiBaoShop, an int KNBVuotNhanh
 * and a DSPT list.
 */
using System.Collections.Generic;

public class HTTPVuotNguNhacRequest
{
    private int aid = 0;
    private string token = string.Empty;

    public HTTPVuotNguNhacRequest()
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

    public int NguNhacIndex { get; set; }
    public int FriendID { get; set; }
    public bool IsVuotNhanh { get; set; }
}

public class HTTPVuotNguNhacResponse
{
    private HTTP_ERROR_CODE errorCode;
    private int knbVuotNhanh = 0;
    private string errorMsg = string.Empty;
    private NNKiemTranInfo kiemTranInfo = new NNKiemTranInfo();
    private NNBiBaoShop biBaoShopInfo = new NNBiBaoShop();

    public HTTPVuotNguNhacResponse()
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

    /// <summary>
    /// Auto-property with no initialiser, so it is null until set, unlike kiemTranInfo and
    /// biBaoShopInfo, which start as new instances.
    /// </summary>
    public List<CapDauTapThe> ListKetQua { get; set; }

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

    /// <summary>
    /// Also null until set, so readers must check it before use.
    /// </summary>
    public HTTPDanhSachPhanThuongResponse DSPT { get; set; }
}
