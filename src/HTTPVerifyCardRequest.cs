/// <summary>
/// Card request payload with a publisher id, a token string, the card code, serial and type, and a
/// phone number, plus Aid and Token. None of these strings has a default, so each reads null until
/// set.
/// </summary>
public class HTTPVerifyCardRequest
{		
	/// <summary>
	/// Aid and Token are public fields rather than properties, unlike the other members. Any code
	/// that only picks up properties will not see them.
	/// </summary>
	public int Aid;
	public string Token;
	private string publisherId;
	private string dranetecToken;    
	private string cardCode;
	private string cardSerial;
	private string cardType;
	private string phoneNum;
	
	public HTTPVerifyCardRequest ()
	{
		
	}
	
	public string PublisherId { get{return publisherId;} set{publisherId=value;} }
	public string DranetecToken { get{return dranetecToken;} set{dranetecToken=value;} }
	
	public string CardCode { get{return cardCode;} set{cardCode=value;} }	
	public string CardSerial { get{return cardSerial;} set{cardSerial=value;} }	
	public string CardType { get{return cardType;} set{cardType=value;} }	
	public string PhoneNum { get{return phoneNum;} set{phoneNum=value;} }		
}
