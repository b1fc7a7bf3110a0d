	
/// <summary>
/// TranAp reply. It holds the error code and message, the refreshed KyNgo110 state and updated user
/// info.
/// </summary>
public class HTTPTranApDocCoCauBaiResponse
{
	private HTTP_ERROR_CODE errorCode;
	private string errorMsg = string.Empty;
	public HTTP_ERROR_CODE ErrorCode
	{
		get 
		{
			return errorCode;
		}
		set 
		{
			errorCode = value;
		}
	}
	
	public string ErrorMsg
	{
		get 
		{
			return errorMsg;
		}
		set 
		{
			errorMsg = value;
		}
	}
	
	public HTTPKyNgo110Response UpdateKyNgo110Info { get; set; }
	public HTTPGetUserInfoResponse UpdateUserInfo { get; set; }
}
