/*
 * Request with Aid, Token and TrangBiID over private fields.
 */
using System;

public class HTTPEpPhamGetInfoRequest
{
	public HTTPEpPhamGetInfoRequest()
	{
	}

    private int aid = 0;
    public int Aid
    {
        get { return aid; }
        set { aid = value; }
    }

    /// <summary>
    /// Token starts as string.Empty; Aid and TrangBiID are explicitly set to 0, which is the same
    /// as their default.
    /// </summary>
    private String token = string.Empty;
    public String Token
    {
        get { return token; }
        set { token = value; }
    }

    private int trangBiID = 0;
    public int TrangBiID
    {
        get { return trangBiID; }
        set { trangBiID = value; }
    }
}
