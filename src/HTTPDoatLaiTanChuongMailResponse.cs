/// <summary>
/// Reply holding a MailID alongside an error code and an error message.
/// </summary>
public class HTTPDoatLaiTanChuongMailResponse
{
    public HTTPDoatLaiTanChuongMailResponse()
    {
    }

    public int MailID { get; set; }

    public HTTP_ERROR_CODE ErrorCode { get; set; }

    public string ErrorMsg { get; set; }
}
