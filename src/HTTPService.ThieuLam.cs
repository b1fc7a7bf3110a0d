/*
 * Request and response shapes for ThieuLam calls. Two request types carry only Aid and Token, and
 * a third adds a chosen SelectNhanVat and SelectSlot. HTTPDoiHinhXongPhaInfo stores one account's
 * DoiHinh list, a RandomSelect list and SoLanChuyen and GiaKNBChuyen counters.
 * HTTPDanhThieuLamResponse bundles an error pair, an updated HTTXongPhaInfoResponse, a reward
 * response and a battle history list.
 */
using System.Collections.Generic;
	
public class HTTPGetInfoThieuLamRequest
{	
	private int aid;
	private string token = string.Empty;
	
	public HTTPGetInfoThieuLamRequest()
	{
	}
	
	public int Aid {get{return aid;} set{aid = value;}}
	public string Token {get{return token;} set{token = value;}}
}


/// <summary>
/// Same fields as HTTPGetInfoThieuLamRequest, but a separate type. Changing one does not change the
/// other.
/// </summary>
public class HTTPStartThieuLamRequest
{
	private int aid;
	private string token = string.Empty;
	
	public HTTPStartThieuLamRequest()
	{
	}
	
	public int Aid {get{return aid;} set{aid = value;}}
	public string Token {get{return token;} set{token = value;}}
}

public class HTTPSelectDoiHinhXongPhaRequest
{	
	private int aid;
	private string token = string.Empty;
	
	public HTTPSelectDoiHinhXongPhaRequest()
	{
	}
	
	public int Aid {get{return aid;} set{aid = value;}}
	public string Token {get{return token;} set{token = value;}}
	
	/// <summary>
	/// Auto-properties without defaults: SelectNhanVat is null and SelectSlot is 0 until set. The
	/// slot's valid range is not checked here.
	/// </summary>
	public string SelectNhanVat { get; set; }
	public int SelectSlot { get; set; }
	
}

public class HTTPDoiHinhXongPhaInfo
{
	private int soLanChuyen = 0;
	private int giaKNBChuyen = 0;
	/// <summary>
	/// Both lists start empty and can hold duplicate strings. Nothing here links an entry in
	/// RandomSelect to one in DoiHinh.
	/// </summary>
	private List<string> doiHinh = new List<string>();
	private List<string> randomSelect = new List<string>();
	
	/// <summary>
	/// The parameterless constructor sets Aid to 0, which equals the default it would have anyway.
	/// Both constructors leave the lists and counters at their initial values.
	/// </summary>
	public HTTPDoiHinhXongPhaInfo ()
	{
		Aid = 0;
	}
	
	public HTTPDoiHinhXongPhaInfo (int aid)
	{
		Aid = aid;
	}
	
	public int Aid { get; set; }
	public List<string> DoiHinh {get{ return doiHinh;} set{ doiHinh = value;}}
	public List<string> RandomSelect {get{ return randomSelect;} set{ randomSelect = value;}}
	public int SoLanChuyen {get { return soLanChuyen; } set{ soLanChuyen = value; }}
	public int GiaKNBChuyen {get { return giaKNBChuyen; } set{ giaKNBChuyen = value; }}
}

public class HTTPDanhThieuLamResponse
{
	private HTTP_ERROR_CODE errorCode;
	
	private string errorMsg = string.Empty;
		
	/// <summary>
	/// This field is public and also exposed through UpdateXongPhaResponse. Both refer to the same
	/// storage, so a write through either one changes what the other returns.
	/// </summary>
	public HTTXongPhaInfoResponse updateXongPhaResponse = new HTTXongPhaInfoResponse();
	private HTTPDanhSachPhanThuongResponse phanThuong = new HTTPDanhSachPhanThuongResponse();
		
	public HTTPDanhThieuLamResponse()
	{
	}	
	
	/// <summary>
	/// BattleHistory has no initializer and reads null until assigned, while updateXongPhaResponse
	/// and phanThuong start as new empty objects.
	/// </summary>
	public List<HTTPHacMocNhaiBattleResponse.HTTPHacMocNhaiBattle> BattleHistory { get; set; }	
	
	public HTTP_ERROR_CODE ErrorCode {get{return errorCode;} set{errorCode = value;}}
	public string ErrorMsg {get{return errorMsg;} set{errorMsg = value;}}
	
	public HTTXongPhaInfoResponse UpdateXongPhaResponse {get{return updateXongPhaResponse;} set{updateXongPhaResponse = value;}}
	public HTTPDanhSachPhanThuongResponse PhanThuong {get{return phanThuong;} set{phanThuong = value;}}
	
}
