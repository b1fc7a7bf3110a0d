/*
 * Request with Aid and Token over private fields; Token starts as String.Empty and Aid as 0.
 */
using System;

public class HTTPEpDuyenGetInfoRequest
{
	public HTTPEpDuyenGetInfoRequest()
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
}
