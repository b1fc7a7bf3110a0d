/// <summary>
/// Carries a player's aid and token for a request, as plain get/set properties; the token starts as
/// an empty string rather than null.
/// </summary>
public class HTTPChatGetLienMinhRequest
{
    private int aid;
    private string token = string.Empty;

    public HTTPChatGetLienMinhRequest()
    {

    }
    #region
    public int Aid
    {
        set { this.aid = value; }
        get { return this.aid; }
    }
    public string Token
    {
        set { this.token = value; }
        get { return this.token; }
    }
    #endregion
}
