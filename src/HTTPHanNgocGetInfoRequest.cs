/*
 * Request and response for reading the current HanNgoc state of an account. The request holds only
 * the account id and token. The response holds the error code and message, the two HanNgoc
 * counters, HanNgocKnb and HanNgocTime. It has the same fields as HTTPEventGiuongHanNgocResponse
 * except that it has no UserInfo.
 */
using System;

public class HTTPHanNgocGetInfoRequest
{
	private int aid;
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
	
	private string token = string.Empty;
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

/// <summary>
/// The reply starts with errorMsg set to an empty string, zero counters and an unset time.
/// </summary>
public class HTTPHanNgocGetInfoRespone
{
	private HTTP_ERROR_CODE errorCode;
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
	
	private string errorMsg = string.Empty;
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

    private int hanNgocCount;
    public int HanNgocCount
    {
        get
        {
            return hanNgocCount;
        }
        set
        {
            hanNgocCount = value;
        }
    }

    private int hanNgocVangCount;
    public int HanNgocVangCount
    {
        get
        {
            return hanNgocVangCount;
        }
        set
        {
            hanNgocVangCount = value;
        }
    }

    private int hanNgocKnb;
    public int HanNgocKnb
    {
        get
        {
            return hanNgocKnb;
        }
        set
        {
            hanNgocKnb = value;
        }
    }

    /// <summary>
    /// This stays at DateTime.MinValue until the reply sets it, which separates "no time received"
    /// from a real time.
    /// </summary>
    private DateTime hanNgocTime = DateTime.MinValue;
    public DateTime HanNgocTime
    {
        get
        {
            return hanNgocTime;
        }
        set
        {
            hanNgocTime = value;
        }
    }
}
