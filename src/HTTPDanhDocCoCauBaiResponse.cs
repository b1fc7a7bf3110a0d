	
/// <summary>
/// DocCoCauBai fight reply. It holds the refreshed KyNgo110 state, the rewards, the fight result
/// and the error fields. The constructor creates an empty reward list and the field initializer
/// creates an empty KetQuaTranDau, so both start non-null. UpdateKyNgo110Info stays null until
/// assigned.
/// </summary>
public class HTTPDanhDocCoCauBaiResponse
{
	private HTTP_ERROR_CODE errorCode;
	private string errorMsg = string.Empty;
	
	public HTTPKyNgo110Response UpdateKyNgo110Info { get; set; }
	public HTTPDanhSachPhanThuongResponse DanhSachPhanThuong { get; set; }
    private KetQuaTranDau ketQuaTranDau = new KetQuaTranDau();
    public KetQuaTranDau KetQuaTranDau
    {
        get { return ketQuaTranDau; }
        set { ketQuaTranDau = value; }
    }
	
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

    public HTTPDanhDocCoCauBaiResponse()
    {
        this.DanhSachPhanThuong = new HTTPDanhSachPhanThuongResponse();    
    }
}
