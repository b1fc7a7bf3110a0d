/// <summary>
/// Request payload of Aid, Token, a VatPhamName, a NhanVatID and a Dung10Lan flag. VatPhamName
/// alone has no initializer and is null until set.
/// </summary>
public class HTTPUseVatPhamRequest
{
	private int aid;
	private string token = string.Empty;
	private string vatPhamName;
	private int nhanVatID = 0;
	private bool dung10Lan = false;
	
	public HTTPUseVatPhamRequest()
	{
	}
	
	public int Aid {get{return aid;} set{aid = value;}}
	public string Token 		{get{return token;} set{token = value;}}
	public string VatPhamName {get{return vatPhamName;} set {vatPhamName = value;}}	 
	public int NhanVatID {get{return nhanVatID;} set {nhanVatID = value;}}
	public bool Dung10Lan {get{return dung10Lan;} set {dung10Lan = value;}}
}
