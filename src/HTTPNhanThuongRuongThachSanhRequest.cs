	
/// <summary>
/// Reward-claim request for RuongThachSanh, with the account id and a token that starts as an empty
/// string.
/// </summary>
public class HTTPNhanThuongRuongThachSanhRequest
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
