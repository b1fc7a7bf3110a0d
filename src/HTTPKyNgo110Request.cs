/// <summary>
/// Request that carries the account id and token for the KyNgo110 event.
/// </summary>
public class HTTPKyNgo110Request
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
}
