/// <summary>
/// HuyetChien state reply: profile, Top position, reward list, error code and message.
/// </summary>
public class HTTPGetHuyetChienInfoResponse
{
	public HTTPGetHuyetChienInfoResponse()
	{
	}
	
	public HuyetChienProfile Profile { get; set; }
	public int Top { get; set; }
    public HTTPDanhSachPhanThuongResponse PhanThuong { get; set;}
	public HTTP_ERROR_CODE ErrorCode { get; set; }
	public string ErrorMsg { get; set; }
}
