/// <summary>
/// Request payload of Aid, Token and HopID. Token defaults to empty and the integers to 0.
/// </summary>
public class HTTPUseCustomItem
{
	private int aid;
	private string token = string.Empty;
	private int hopID;
	
	public HTTPUseCustomItem()
	{
	}
	
	public int Aid {get{return aid;} set{aid = value;}}
	public string Token 		{get{return token;} set{token = value;}}
	public int HopID {get{return hopID;} set{hopID = value;}}
}
