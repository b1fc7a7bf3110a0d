/// <summary>
/// Result of a World Cup bet: refreshed user info, error code and message.
/// </summary>
public class HTTPDatCuocWorldCupResponse
{
    public HTTPDatCuocWorldCupResponse()
    {
    }

    public HTTPGetUserInfoResponse UpdateInfo { get; set; }

    public HTTP_ERROR_CODE ErrorCode { get; set; }

    public string ErrorMsg { get; set; }
}
