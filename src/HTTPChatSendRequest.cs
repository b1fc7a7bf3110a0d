/// <summary>
/// Carries one outgoing chat message: the sender's aid, vp_id and serverId, the display name, the
/// content and a token. The strings start empty and the ints start at zero, so any field that is
/// never set goes out with that default.
/// </summary>
public class HTTPChatSendRequest
{
    private int aid;
    private int vp_id;
    private int serverId;
    private string displayName = string.Empty;//Xung hieu thi vp cua ng choi
    private string content = string.Empty;
    private string token = string.Empty;

    public HTTPChatSendRequest()
    {

    }
    #region
    public int Aid
    {
        set { this.aid = value; }
        get { return this.aid; }
    }
    public string DisplayName
    {
        set { this.displayName = value; }
        get { return this.displayName; }
    }
    public string Content
    {
        set { this.content = value; }
        get { return this.content; }
    }
    public int Vp_id
    {
        set { this.vp_id = value; }
        get { return this.vp_id; }
    }
    public string Token
    {
        set { this.token = value; }
        get { return this.token; }
    }
    public int ServerId
    {
        set { this.serverId = value; }
        get { return this.serverId; }
    }
    #endregion
}
