/// <summary>
/// Two requests: one holding just the account id and token, the other adding a SoLuong count of
/// HacMocLenh to use.
/// </summary>
public class HTTPHacMocNhaiRequest
{
    public HTTPHacMocNhaiRequest()
    {
        
    }
    
    public int Aid { get; set; }
    public string Token { get; set; }
}

public class HTTPDungHacMocLenhRequest
{
    public HTTPDungHacMocLenhRequest()
    {
        
    }
    
    public int Aid { get; set; }
    public string Token { get; set; }
    public int SoLuong { get; set; }
}
