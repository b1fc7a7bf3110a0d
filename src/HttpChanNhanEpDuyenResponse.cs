/*
 * Response payload pairing ErrorCode and ErrorMsg with a NhanVatDuyenPhanCfg and an
 * HTTPGetUserInfoResponse. Both objects are created when the response is constructed, so neither
 * starts null.
 */
using System;

public class HTTPChanNhanEpDuyenResponse
{
	public HTTPChanNhanEpDuyenResponse()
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

    private NhanVatCfg.NhanVatDuyenPhanCfg duyenPhanCfgMoi = new NhanVatCfg.NhanVatDuyenPhanCfg();
    public NhanVatCfg.NhanVatDuyenPhanCfg DuyenPhanCfgMoi
    {
        get { return duyenPhanCfgMoi; }
        set { duyenPhanCfgMoi = value; }
    }

    /// <summary>
    /// UpdateUserInfo is a public field rather than a property, unlike the other members here.
    /// </summary>
    public HTTPGetUserInfoResponse UpdateUserInfo = new HTTPGetUserInfoResponse();
}
