/// <summary>
/// DocCoCauBai fight request: the account id, the token and an IsFree flag.
/// </summary>
public class HTTPDanhDocCoCauBaiRequest
{
	private int aid;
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
	
	private string token = string.Empty;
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

    public bool IsFree { get; set; }
}
