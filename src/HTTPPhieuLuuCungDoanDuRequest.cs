/// <summary>
/// Request payload of Aid, Token and SoLanLap. Token starts empty rather than null, and SoLanLap
/// starts at 0.
/// </summary>
public class HTTPPhieuLuuCungDoanDuRequest
{
	private int aid;
	private string token = string.Empty;
	private int soLanLap;
	
	public HTTPPhieuLuuCungDoanDuRequest()
	{
	}
	
	public int Aid {get{return aid;} set{aid = value;}}
	public string Token 		{get{return token;} set{token = value;}}
	public int SoLanLap {get{return soLanLap;} set{soLanLap = value;}}
}
