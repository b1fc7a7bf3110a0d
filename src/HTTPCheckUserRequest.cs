/// <summary>
/// Carries a user name and a token for a user check; both start as empty strings rather than null.
/// </summary>
public class HTTPCheckUserRequest
{
    private string user = string.Empty;
    private string token = string.Empty;


    public HTTPCheckUserRequest()
    {

    }

    #region
    public string User
    {
        set { this.user = value; }
        get { return this.user; }
    }
    public string Token
    {
        set { this.token = value; }
        get { return this.token; }
    }
    #endregion
}
