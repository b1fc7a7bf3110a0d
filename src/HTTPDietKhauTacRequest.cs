/// <summary>
/// Attack request naming a KhauTacCode and a DungVang value.
/// </summary>
public class HTTPDietKhauTacRequest
{
	public HTTPDietKhauTacRequest()
	{
	}
	
	public int Aid { get; set; }
	public string Token { get; set; }
	public int KhauTacCode { get; set; }
    public int DungVang { get; set; }
}
