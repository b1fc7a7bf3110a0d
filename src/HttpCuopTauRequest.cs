/*
 * Request payload with UserId, Aid, ServerId and Token, each a plain get/set over a private field.
 */
using System;

public class HTTPCuopTauRequest
{
	public HTTPCuopTauRequest()
	{
	}

    private int userId;
    public int UserId
    {
        get { return userId; }
        set { userId = value; }
    }

    private int aid = 0;
    public int Aid
    {
        get { return aid; }
        set { aid = value; }
    }

    private int serverId;
    public int ServerId
    {
        get { return serverId; }
        set { serverId = value; }
    }

    /// <summary>
    /// Token starts as String.Empty, so it stays non-null until a caller assigns null; the int
    /// fields start at 0.
    /// </summary>
    private String token = String.Empty;
    public String Token
    {
        get { return token; }
        set { token = value; }
    }
}
