	
/// <summary>
/// HuyetChien reward-claim reply: the refreshed HuyetChien state, updated user info and the error
/// fields.
/// </summary>
public class HTTPNhanThuongHuyetChienResponse
{
	public HTTPNhanThuongHuyetChienResponse()
	{
	}
	
	public HTTPGetHuyetChienInfoResponse HuyetChienInfo { get; set; }
	
	public HTTPGetUserInfoResponse UpdateUserInfo { get; set; }
	public HTTP_ERROR_CODE ErrorCode { get; set; }
	public string ErrorMsg { get; set; }
}
