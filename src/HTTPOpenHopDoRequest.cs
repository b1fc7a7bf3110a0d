/*
 * Request payload that names an account (Aid), a Token, a HopID, a KeyID and a Dung10Lan flag.
 * Defaults are 0, an empty string and false.
 */
using System.Xml.Serialization;

public class HTTPOpenHopDoRequest
{
	private int aid;
	private int hopID = 0;
	private string token = string.Empty;
	private int keyID = 0;
	private bool dung10Lan = false;
	
	public HTTPOpenHopDoRequest()
	{
	}	
	
	public int	   Aid { get {return aid;} set { aid = value; } }
	public string  Token { get {return token;} set { token = value; } }
	public int     HopID { get {return hopID;} set { hopID = value; } }
	public int 	   KeyID { get {return keyID;} set { keyID = value; } }
	public bool    Dung10Lan { get {return dung10Lan;} set { dung10Lan = value; } }
}
