/// <summary>
/// Request that carries the account id and token for HuyetChien calls.
/// </summary>
public class HTTPHuyetChienRequest
{
	public HTTPHuyetChienRequest()
	{
	}
	
	public int AId { get; set; }
	public string Token { get; set; }
}
