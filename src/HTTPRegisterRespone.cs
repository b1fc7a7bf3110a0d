/// <summary>
/// Registration reply holding just an error code and an error message.
/// </summary>
public class HTTPRegisterRespone
{
    public HTTPRegisterRespone()
    {
    }

    public HTTP_ERROR_CODE ErrorCode { get; set; }

    public string ErrorMsg { get; set; }
}
