/// <summary>
/// Request carrying Aid, Token, a ChanKhiName string and a ChanNguyenID. Each value sits behind a
/// plain get/set property with no checks; the strings start empty rather than null and the ints
/// start at zero.
/// </summary>
public class HTTPDoiChanNguyenRequest
{
    private int aid;

    /// <summary>
    /// Chân khí xác thực cần chuyển đổi    
    /// </summary>
    private string chanKhiName = string.Empty;

    /// <summary>
    /// Chân khí xác thực chọn chuyển đổi
    /// </summary>
    private int chanNguyenID;

    /// <summary>
    /// Empty rather than null until set.
    /// </summary>
    private string token = string.Empty;

    public HTTPDoiChanNguyenRequest()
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

    public string ChanKhiName
    {
        get
        {
            return chanKhiName;
        }

        set
        {
            chanKhiName = value;
        }
    }

    public int ChanNguyenID
    {
        get
        {
            return chanNguyenID;
        }

        set
        {
            chanNguyenID = value;
        }
    }
}
