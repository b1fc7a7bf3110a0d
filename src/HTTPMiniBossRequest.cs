/// <summary>
/// Request payload holding only an Aid and a Token, both settable.
/// </summary>
public class HTTPMiniBossRequest
{
    public HTTPMiniBossRequest()
    {
    }

    public int Aid { get; set; }
    public string Token { get; set; }
}
