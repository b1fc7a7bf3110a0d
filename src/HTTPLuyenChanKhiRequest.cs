/// <summary>
/// Request choosing one LuyenChanKhiType along with Aid and Token.
/// </summary>
public class HTTPLuyenChanKhiRequest
{
    /// <summary>
    /// Members take the values 0 to 3 in declared order, so a new request's LuyenType is NormalFree
    /// until it is set.
    /// </summary>
    public enum LuyenChanKhiType
    {
        NormalFree,
        Normal,
        Normal10x,
        Caocap
    }
    private int aid;
    private LuyenChanKhiType luyenType;
    private string token = string.Empty;

    public HTTPLuyenChanKhiRequest()
    {

    }

    public LuyenChanKhiType LuyenType
    {
        get
        {
            return luyenType;
        }

        set
        {
            luyenType = value;
        }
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
