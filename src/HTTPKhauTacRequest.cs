/// <summary>
/// Request that carries the account id and token for KhauTac status.
/// </summary>
public class HTTPKhauTacRequest
{
	public HTTPKhauTacRequest()
	{
	}
	
	public int Aid { get; set; }
	public string Token { get; set; }
}
