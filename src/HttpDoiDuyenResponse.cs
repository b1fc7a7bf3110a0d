/*
 * Response with ErrorCode, an empty-by-default ErrorMsg and an UpdateUserInfo object created at
 * construction.
 */
using System;

public class HTTPDoiDuyenResponse
{
	public HTTPDoiDuyenResponse()
	{
	}

    private HTTP_ERROR_CODE errorCode;
    public HTTP_ERROR_CODE ErrorCode
    {
        get { return errorCode; }
        set { errorCode = value; }
    }

    private String errorMsg = String.Empty;
    public String ErrorMsg
    {
        get { return errorMsg; }
        set { errorMsg = value; }
    }

    /// <summary>
    /// UpdateUserInfo is a public field rather than a property.
    /// </summary>
    public HTTPGetUserInfoResponse UpdateUserInfo = new HTTPGetUserInfoResponse();
}
