/// <summary>
/// Request that applies a ChiSoCoBan attribute change for the account.
/// </summary>
public class HTTPHuyetChienTangThuocTinhRequest
{
	public HTTPHuyetChienTangThuocTinhRequest()
	{
	}
	
	public int Aid { get; set; }
	public string Token { get; set; }
	public ChiSoCoBan ChiSo { get; set; }
}
