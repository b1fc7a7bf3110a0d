/// <summary>
/// Request that carries the account id, session token and TanHonID for a single TanHon operation.
/// </summary>
public class HTTPGhepTanHonNhanVatRequest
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
	
	private int tanHonID;
	public int TanHonID
	{
		get 
		{
			return tanHonID;
		}
		set 
		{
			tanHonID = value;
		}
	}
}
