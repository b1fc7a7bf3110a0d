	
/// <summary>
/// RuongThachSanh claim reply. It holds the granted rewards, the refreshed KyNgo110 state and the
/// error fields. The two object properties stay null until they are assigned.
/// </summary>
public class HTTPNhanThuongRuongThachSanhResponse
{
	private HTTP_ERROR_CODE errorCode;
	private string errorMsg = string.Empty;
	public HTTPDanhSachPhanThuongResponse DanhSachPhanThuong { get; set; }
	public HTTPKyNgo110Response UpdateKyNgo110Info { get; set; }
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
}
