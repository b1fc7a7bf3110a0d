/// <summary>
/// Response to a VatPham use, with an error pair, a nested reward response in DSPT and a MoTa text.
/// Every reference member starts non-null: strings are empty and DSPT is a new object.
/// </summary>
public class HTTPUseVatPhamResponse
{
	private HTTP_ERROR_CODE errorCode;
	private string errorMsg = string.Empty;
	private HTTPDanhSachPhanThuongResponse dspt = new HTTPDanhSachPhanThuongResponse();
	private string moTa = string.Empty;
	
	public HTTPUseVatPhamResponse()
	{
	}
	
	public HTTP_ERROR_CODE ErrorCode { get{return errorCode;} set{ errorCode = value;} }
	public string ErrorMsg { get{return errorMsg;} set{ errorMsg = value;} }
	
	public HTTPDanhSachPhanThuongResponse DSPT { get{return dspt;} set{ dspt = value;} }
	public string MoTa { get {return moTa;} set{ moTa = value; } }
}
