/// <summary>
/// Request payload holding just an Aid and a Token, both settable.
/// </summary>
public class HTTPNienThuRequest
{
    public HTTPNienThuRequest()
    {

    }

    public int Aid { get; set; }
    public string Token { get; set; }
}
