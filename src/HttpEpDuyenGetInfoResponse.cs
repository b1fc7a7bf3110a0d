/*
 * Response with ErrorCode, ErrorMsg, two int values and a HuongDanEpDuyen text, each a get/set
 * over a private field.
 */
using System;

public class HTTPEpDuyenGetInfoResponse
{
	public HTTPEpDuyenGetInfoResponse()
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
    /// GiaDoiDuyen and GiaEpDuyen start at 0, so a response built without setting them reports 0
    /// for both.
    /// </summary>
    private int giaDoiDuyen = 0;
    public int GiaDoiDuyen
    {
        get { return giaDoiDuyen; }
        set { giaDoiDuyen = value; }
    }

    private int giaEpDuyen = 0;
    public int GiaEpDuyen
    {
        get { return giaEpDuyen; }
        set { giaEpDuyen = value; }
    }

    /// <summary>
    /// HuongDanEpDuyen, like ErrorMsg, starts as String.Empty rather than null.
    /// </summary>
    private String huongDanEpDuyen = String.Empty;
    public String HuongDanEpDuyen
    {
        get { return huongDanEpDuyen; }
        set { huongDanEpDuyen = value; }
    }
}
