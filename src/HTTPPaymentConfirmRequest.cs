/// <summary>
/// Request payload of Aid, Token and OrderID. Both strings are null until set, unlike the request
/// types that default Token to empty.
/// </summary>
public class HTTPPaymentConfirmRequest
{
	private string orderID;
	
	public HTTPPaymentConfirmRequest()
	{
	}
	
	public int Aid { get; set; }
	public string Token { get; set; }
	public string OrderID {get{return orderID;} set{ orderID = value; } }
}
