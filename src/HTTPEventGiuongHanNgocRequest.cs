/*
 * Request and response for the GiuongHanNgoc event. The request names the account, the token, the
 * character and one of three HanNgocEnum modes. The response returns an error code and message,
 * the HanNgoc counters and time, and a full user-info snapshot. The caller can refresh its player
 * state from that snapshot after the call. Its counter fields match HTTPHanNgocGetInfoRespone, so
 * one display path can serve both replies.
 */
using System;

public class HTTPEventGiuongHanNgocRequest
{
    /// <summary>
    /// The members get the implicit values 0, 1 and 2 in declaration order. Reordering or inserting
    /// members changes those numbers for any code that stores or sends them as integers.
    /// </summary>
    public enum HanNgocEnum
    {
        luyenFree,
        luyenNgay,
        luyenCaoCap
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
	
	private int nhanVatID;
	public int NhanVatID
	{
		get 
		{
			return nhanVatID;
		}
		set 
		{
			nhanVatID = value;
		}
	}

    /// <summary>
    /// This defaults to luyenFree, value 0, so a request built without setting a mode asks for that
    /// mode.
    /// </summary>
    private HanNgocEnum hanNgocType = HanNgocEnum.luyenFree;
    public HanNgocEnum HanNgocType
    {
        get
        {
            return hanNgocType;
        }
        set
        {
            hanNgocType = value;
        }
    }
}

public class HTTPEventGiuongHanNgocResponse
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
    /// DateTime.MinValue marks a time that has not been filled in yet. Callers can compare against
    /// it instead of checking for null, since DateTime is a value type.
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

    /// <summary>
    /// This starts as a new empty instance rather than null, so readers can reach its members
    /// without a null check unless it is replaced with null.
    /// </summary>
    private HTTPGetUserInfoResponse userInfo = new HTTPGetUserInfoResponse();
    public HTTPGetUserInfoResponse UserInfo
    {
        get
        {
            return userInfo;
        }
        set
        {
            userInfo = value;
        }
    }
}
