/*
 * Holds one call's result: an int count, an embedded HTTPGetUserInfoResponse and the ErrorCode and
 * ErrorMsg pair. GiaTriThoiGian starts as a new empty instance, so it stays non-null until its
 * setter is given null.
 */
using LitJson;
using UnityEngine;

public class HTTPEventAnGaRespone
{
    private int luotGiangHoCount;
    private HTTP_ERROR_CODE errorCode;
    private HTTPGetUserInfoResponse giaTriThoiGian = new HTTPGetUserInfoResponse();
    private string errorMsg = string.Empty;
    public int LuotGiangHoCount
    {
        get { return luotGiangHoCount; }
        set { luotGiangHoCount = value; }
    }
    public HTTPGetUserInfoResponse GiaTriThoiGian
    {
        get { return this.giaTriThoiGian; }
        set { this.giaTriThoiGian = value; }
    }
    public HTTP_ERROR_CODE ErrorCode
    {
        get { return this.errorCode; }
        set { this.errorCode = value; }
    }
    public string ErrorMsg
    {
        get { return this.errorMsg; }
        set { this.errorMsg = value; }
    }
}
