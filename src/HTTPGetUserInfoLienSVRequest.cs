/// <summary>
/// Request body that carries a server number and an account id.
/// </summary>
public class HTTPGetUserInfoLienSVRequest 
{
	private int server;
	public int Server
	{
		get 
		{
			return server;
		}
		set 
		{
			server = value;
		}
	}
	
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
}
