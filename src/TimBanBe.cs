/*
 * Holds a keyword search request (Aid, Token, KeyWord) and its response, which lists matches as
 * BanBeInfo entries with Id, Name and Level plus an error code and message.
 */
using System.Collections.Generic;

public class HTTPTimBanBeRequest
{
	private int _Aid;
	public int Aid
	{ 
		get { return _Aid; } 
		set { _Aid = value; }
	}

	string token;
	public string Token 
	{ 
		get { return token; } 
		set { token = value; }
	}

	string keyword;
	public string KeyWord
	{ 
		get { return keyword; } 
		set { keyword = value; }
	}
}

public class HTTPTimBanBeResponse
{
	/// <summary>
	/// Starts empty, so a response with no matches gives an empty list rather than null, unless the
	/// setter assigns null.
	/// </summary>
	List<BanBeInfo> _banList = new List<BanBeInfo>();
	public List<BanBeInfo> ListBanBe
	{ 
		get { return _banList; } 
		set { _banList = value; }
	}

	public HTTP_ERROR_CODE ErrorCode { get; set;}
	public string ErrorMsg { get; set;}
	
	public class BanBeInfo
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public int Level { get; set; }
	}
}
