/*
 * Request with Aid, Token, VpId and two indexes, TauIndex and NVIndex, each a get/set over a
 * private field.
 */
using System;

public class HTTPMoVPQuanLuongRequest
{
	public HTTPMoVPQuanLuongRequest()
	{
	}

    private int aid;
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

    private int vpId;
    public int VpId
    {
        get { return vpId; }
        set { vpId = value; }
    }

    /// <summary>
    /// TauIndex and NVIndex start at 0; no bound is checked here, so negative or large values pass
    /// through unchanged.
    /// </summary>
    private int tauIndex = 0;
    public int TauIndex
    {
        get { return tauIndex; }
        set { tauIndex = value; }
    }

    private int nvIndex = 0;

    public int NVIndex
    {
        get { return nvIndex; }
        set { nvIndex = value; }
    }
}
