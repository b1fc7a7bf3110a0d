/// <summary>
/// Request payload of Aid, Token, a NhanVatIdx and a ThatTinhSlot. Both indices default to 0 and
/// have no range checks.
/// </summary>
public class HTTPSetThatTinhTranRequest
{
	private int aid;
	private int nhanVatIdx = 0;
	private int thatTinhSlot = 0;
	private string token = string.Empty;
	
	public HTTPSetThatTinhTranRequest()
	{
	}
	
	public int Aid {get{return aid;} set{aid = value;}}
	public string Token 		{get{return token;} set{token = value;}}
	
	public int NhanVatIdx 	{get{return nhanVatIdx;} set{nhanVatIdx = value;}}
	public int ThatTinhSlot {get{return thatTinhSlot;} set{thatTinhSlot = value;}}
}
