	
/// <summary>
/// Reward-claim request for NhatTamNhiDung, with the account id and a token that starts as an empty
/// string.
/// </summary>
public class HTTPNhanThuongNhatTamNhiDungRequest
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
