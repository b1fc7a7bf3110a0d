/*
 * Reply with the HacMocNhai schedule times, the TranHinh list, the list of registered members and
 * an updated user snapshot, along with an error code and message.
 */
using System;
using System.Collections.Generic;

public class HTTPHacMocNhaiInfoResponse
{
    public HTTPHacMocNhaiInfoResponse()
    {

    }

    private HTTP_ERROR_CODE errorCode;
    private string errorMsg = string.Empty;
    
    public DateTime DeadLineDangKyHacMocNhai { get; set; }
    public DateTime TimeKhaiChienHacMocNhai { get; set; }
    public DateTime TimeBoTranHacMocNhai { get; set; }
    /// <summary>
    /// These auto-properties stay null until they are assigned, so check them before iterating an
    /// error reply.
    /// </summary>
    public List<int> TranHinh { get; set; }
    public List<ThanhVienHacMocNhai> DanhSachDangKy { get; set; }
    public HTTPGetUserInfoResponse UpdateUserInfo { get; set; }
    public HTTP_ERROR_CODE ErrorCode
    {
        get { return errorCode; }
        set { errorCode = value; }
    }

    public string ErrorMsg
    {
        get { return errorMsg; }
        set { errorMsg = value; }
    }
}
