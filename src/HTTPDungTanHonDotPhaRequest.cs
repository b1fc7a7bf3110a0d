/// <summary>
/// Request that carries an account id and token, plus the TanHonID and the NhanVatID of the
/// character it is applied to.
/// </summary>
public class HTTPDungTanHonDotPhaRequest 
{
	private int aid;
	public int Aid
	{
		get 
		{
			return aid;
		}
		set 
		{
			aid = value;
		}
	}
	
	private string token = string.Empty;
	public string Token
	{
		get 
		{
			return token;
		}
		set 
		{
			token = value;
		}
	}
	
	private int tanHonID;
	public int TanHonID
	{
		get 
		{
			return tanHonID;
		}
		set 
		{
			tanHonID = value;
		}
	}
	
	private int nhanVatID;
	public int NhanVatID
	{
		get 
		{
			return nhanVatID;
		}
		set 
		{
			nhanVatID = value;
		}
	}
}
