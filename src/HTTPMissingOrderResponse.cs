/// <summary>
/// Response payload with two strings, status and msg, held in auto-properties without defaults, so
/// both read null until assigned.
/// </summary>
public class HTTPMissingOrderResponse
{
	public HTTPMissingOrderResponse()
	{
	}
	
	public string status { get; set; }
	public string msg { get; set; }	
}
