public class HTTPCaoNhanTypeAllFinishRequest
{
    private int aid;

    private int caoNhanIdx;

    private string token = string.Empty;

    private int ruouId = -1;

    public HTTPCaoNhanTypeAllFinishRequest()
    {

    }

    public int Aid
    {
        get
        {
            return aid;
        }

        set
        {
            aid = value;
        }
    }

    public string Token
    {
        get
        {
            return token;
        }

        set
        {
            token = value;
        }
    }

    public int CaoNhanIdx
    {
        get
        {
            return caoNhanIdx;
        }

        set
        {
            caoNhanIdx = value;
        }
    }

    /// <summary>
    /// id rượu dùng để đánh quest all(dùng để bơm thẳng kinh nghiệm cho người chơi khi đánh quest all)
    /// </summary>
    public int RuouId
    {
        get
        {
            return ruouId;
        }

        set
        {
            ruouId = value;
        }
    }
}
