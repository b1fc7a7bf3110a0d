/*
 * Request with Aid, Token, NhanVatID, VPEpDuyenID and DuyenName, each a get/set over a private
 * field.
 */
using System;

public class HTTPEpDuyenRequest
{
	public HTTPEpDuyenRequest()
	{
	}

    private int aid = 0;
    public int Aid
    {
        get { return aid; }
        set { aid = value; }
    }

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

    /// <summary>
    /// VPEpDuyenID, like NhanVatID, has no initializer and starts at 0; neither is checked here.
    /// </summary>
    private int vpEpDuyenID;
    public int VPEpDuyenID
    {
        get { return vpEpDuyenID; }
        set { vpEpDuyenID = value; }
    }

    /// <summary>
    /// DuyenName and Token start as String.Empty.
    /// </summary>
    private String duyenName = String.Empty;
    public String DuyenName
    {
        get { return duyenName; }
        set { duyenName = value; }
    }
}
