/// <summary>
/// TranAp request for DocCoCauBai: the account id, the token and a TranApKNB integer.
/// </summary>
public class HTTPTranApDocCoCauBaiRequest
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
	
	public int TranApKNB { get; set; }
}
