/// <summary>
/// Carries the orb stat result: error code, message and ChanKhiID behind properties. UpdateUserInfo
/// is a public field that starts as a new HTTPGetUserInfoResponse, so it is not null unless
/// reassigned.
/// </summary>
public class HTTPOrbEpChiSoResponse
{
    private HTTP_ERROR_CODE errorCode; //ma de bao loi
    private int chanKhiID;
    private string errorMsg = string.Empty; // message bao loi

    public HTTPGetUserInfoResponse UpdateUserInfo = new HTTPGetUserInfoResponse();

    public HTTPOrbEpChiSoResponse()
    {

    }

    #region Chi so orb
    public HTTP_ERROR_CODE ErrorCode
    {
        set { this.errorCode = value; }
        get { return this.errorCode; }
    }

    public string ErrorMsg
    {
        set { this.errorMsg = value; }
        get { return this.errorMsg; }
    }
    public int ChanKhiID
    {
        set { this.chanKhiID = value; }
        get { return this.chanKhiID; }
    }
    #endregion
}
