/// <summary>
/// Reply giving a LongChauID and refreshed user info, plus an error code and message.
/// </summary>
public class HTTPNapKhiLongChauResponse
{
    public HTTPNapKhiLongChauResponse()
    {
    }

    public int LongChauID { get; set; }

    public HTTPGetUserInfoResponse UserInfo { get; set; }

    public HTTP_ERROR_CODE ErrorCode { get; set; }

    public string ErrorMsg { get; set; }
}
