/// <summary>
/// KyNgo110 event state: the reward claim counters, the RuongThachSanh level and exp, the
/// NhatTamNhiDung count, the DocCoCauBai values, TichLuyDocCo, and an error code with a message
/// that starts as an empty string.
/// </summary>
public class HTTPKyNgo110Response
{
	private HTTP_ERROR_CODE errorCode;
	private string errorMsg = string.Empty;
	
	public int ThuongBatQuaiCount { get; set; }
	public int ThuongRuongThachSanhCount { get; set; }
    public int RuongThachSanhLevel { get; set; }
	
	public int NhatTamNhiDungCount { get; set; }

    public int DanhDocCoCauBai { get; set; }

    public int TichLuyDocCo { get; set; }
	
	public int RuongThachSanhExp { get; set; }
	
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
