/// <summary>
/// Request payload of Aid, Token, a LenhBaiID integer and a TenHienThiMoi string. The strings
/// default to empty and the integers to 0.
/// </summary>
public class HTTPSetDisplayNameRequest
{
	private int aid;
	private string token = string.Empty;
	private int lenhBaiID;
	private string tenHienThiMoi = string.Empty;
	
	public HTTPSetDisplayNameRequest ()
	{
	}
	
	public int Aid {get{return aid;} set{aid = value;}}
	public string Token 		{get{return token;} set{token = value;}}
	public int LenhBaiID		{get{return lenhBaiID;} set{lenhBaiID = value;}}
	public string TenHienThiMoi	{get{return tenHienThiMoi;} set{tenHienThiMoi = value;}}
}
