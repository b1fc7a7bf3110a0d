/// <summary>
/// Two request shapes, each with Aid and a Token that starts empty. The start request adds IsFree,
/// which defaults to false, and neither class does more than store its values.
/// </summary>
public class HTTPStartMeCungRequest
{
    private int aid;
    private string token = string.Empty;

    public HTTPStartMeCungRequest()
    {
    }

    public int Aid
    {
        get { return aid; }
        set { aid = value; }
    }

    public string Token
    {
        get { return token; }
        set { token = value; }
    }
    public bool IsFree { get; set; }
}

public class HTTPGetMeCungRequest
{
    private int aid;
    private string token = string.Empty;

    public HTTPGetMeCungRequest()
    {
    }

    public int Aid
    {
        get { return aid; }
        set { aid = value; }
    }

    public string Token
    {
        get { return token; }
        set { token = value; }
    }
}
