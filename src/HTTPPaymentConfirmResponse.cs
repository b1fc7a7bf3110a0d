/// <summary>
/// Payment result with an error pair, ScoinCount and VangCount (both default 0), and a public
/// UpdateInfo field that stays null unless assigned.
/// </summary>
public class HTTPPaymentConfirmResponse
{
	private int scoinCount = 0;
	private int vangCount = 0;
	
	public HTTPGetUserInfoResponse UpdateInfo; 

	public HTTPPaymentConfirmResponse()
	{
	}	
	
	public HTTP_ERROR_CODE ErrorCode { get; set; }
	public string ErrorMsg { get; set; }
	
	public int ScoinCount {get{return scoinCount;} set{scoinCount = value;}}
	public int VangCount{get{return vangCount;} set{vangCount = value;}}
}
