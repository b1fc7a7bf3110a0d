/// <summary>
/// Request payload of Aid, Token and NhanVatCode. Both strings default to empty rather than null.
/// </summary>
public class HTTPSelectStartNVRequest
{
	private int aid;
	private string token = string.Empty;
	private string nhanVatCode = string.Empty;
	
	public HTTPSelectStartNVRequest ()
	{
	}
	
	public int Aid {get{return aid;} set{aid = value;}}
	public string Token 		{get{return token;} set{token = value;}}
	public string NhanVatCode		{get{return nhanVatCode;} set{nhanVatCode = value;}}
}
