using System;

/// <summary>
/// Request with the same four members as HTTPChanNhanEpDuyenRequest: Aid, Token, NhanVatID and
/// DuyenName, each a get/set over a private field.
/// </summary>
public class HTTPDoiDuyenRequest
{
	public HTTPDoiDuyenRequest()
	{
	}

    private int aid = 0;
    public int Aid
    {
        get { return aid; }
        set { aid = value; }
    }

    /// <summary>
    /// Token and DuyenName default to String.Empty, not null.
    /// </summary>
    private String token = String.Empty;
    public String Token
    {
        get { return token; }
        set { token = value; }
    }

    private int nhanVatID;
    public int NhanVatID
    {
        get { return nhanVatID; }
        set { nhanVatID = value; }
    }

    private String duyenName = String.Empty;
    public String DuyenName
    {
        get { return duyenName; }
        set { duyenName = value; }
    }
}
