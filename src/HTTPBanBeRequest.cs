/// <summary>
/// Request data with the account id, token and friend id as plain public fields.
/// </summary>
public class HTTPBanBeRequest
{
	public int aid;
	public string token;
	public int friendId;
}
