/*
 * Request with Aid, Token, a TargetID and a suDungList of int ids.
 */
using System.Collections.Generic;

public class HTTPTangCapChanKhiRequest
{
    private int aid;

    /// <summary>
    /// Starts at zero.
    /// </summary>
    private int targetID;

    /// <summary>
    /// Danh sách chân khí sử dụng
    /// </summary>
    public List<int> suDungList = new List<int>();

    /// <summary>
    /// Empty rather than null until set.
    /// </summary>
    private string token = string.Empty;

    public HTTPTangCapChanKhiRequest()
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

    public int TargetID
    {
        get
        {
            return targetID;
        }

        set
        {
            targetID = value;
        }
    }
}
