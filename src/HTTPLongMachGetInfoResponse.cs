/// <summary>
/// Reply wrapping one HTTPLongMachInfo object with an error code and message.
/// </summary>
public class HTTPLongMachGetInfoResponse
{
    public HTTPLongMachGetInfoResponse()
    {
    }

    public HTTPLongMachInfo LongMachInfo { get; set; }

    public HTTP_ERROR_CODE ErrorCode { get; set; }

    public string ErrorMsg { get; set; }
}
