/// <summary>
/// Request payload with Aid, Token and ViTriCanDen; Aid and ViTriCanDen start at 0 and Token starts
/// empty.
/// </summary>
public class HTTPMoveMeCungRequest
{
    private int aid = 0;
    private string token = string.Empty;

    public HTTPMoveMeCungRequest()
    {
    }

    public int Aid
    {
        get
        {
            return this.aid;
        }

        set
        {
            this.aid = value;
        }
    }

    public string Token
    {
        get
        {
            return this.token;
        }

        set
        {
            this.token = value;
        }
    }

    public int ViTriCanDen { get; set; }
}
