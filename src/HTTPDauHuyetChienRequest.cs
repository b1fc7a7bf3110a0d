/// <summary>
/// Fight request with the DanhNhanh flag value and the opponent class.
/// </summary>
public class HTTPDauHuyetChienRequest
{
	public HTTPDauHuyetChienRequest()
	{
	}
	
	public int Aid { get; set; }
	public string Token { get; set; }
	public int DanhNhanh { get; set; }
	public int OpponentClass { get; set; }
}
