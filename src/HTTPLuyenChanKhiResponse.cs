/*
 * Response holding an error code and message, an HTTPGetUserInfoResponse, and a KetQua list of
 * HTTPLuyenChanKhiKetQua entries, each pairing a ChanKhiName with a LuyenCanhGioi.
 */
using System.Collections.Generic;

public class HTTPLuyenChanKhiResponse
{
    private HTTP_ERROR_CODE errorCode;

    /// <summary>
    /// Null until assigned, while KetQua below starts as an empty list.
    /// </summary>
    private HTTPGetUserInfoResponse updateInfo;

    private string errorMsg = string.Empty;
    /// <summary>
    /// A public field with no property wrapper, so it can be read, filled or replaced directly.
    /// </summary>
    public List<HTTPLuyenChanKhiKetQua> KetQua = new List<HTTPLuyenChanKhiKetQua>();

    public HTTPLuyenChanKhiResponse()
    {

    }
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

    public HTTPGetUserInfoResponse UpdateInfo
    {
        get
        {
            return updateInfo;
        }

        set
        {
            updateInfo = value;
        }
    }

    public class HTTPLuyenChanKhiKetQua
    {
        public HTTPLuyenChanKhiKetQua()
        {

        }

        public string ChanKhiName
        {
            get; set;
        }

        public int LuyenCanhGioi
        {
            get; set;
        }
    }
}
