/*
 * Types for a highlight query. HTTPHighLightUnit pairs an Index with a Msg.
 * HTTPSystemHighLightRequest sends Aid, Token and Msg. HTTPSystemHighLightRespone returns a list
 * of units with an error pair.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Index starts at 0 and Msg at empty string, so a default unit has a valid but empty message.
/// </summary>
public class HTTPHighLightUnit
{
	private int index = 0;
	private string msg = string.Empty;
	
	public HTTPHighLightUnit()
	{
	}

	public int Index {get{return index;} set{index = value;} }
	public string Msg {get{return msg;} set{msg = value;} }
}

public class HTTPSystemHighLightRequest
{
	private int aid;
	private string msg = string.Empty;
	private string token = string.Empty;
	
	public HTTPSystemHighLightRequest()
	{
	}

	public string Msg {get{return msg;} set{msg = value;} }
	public int Aid 		{get{return aid;} set{aid = value;}}
	public string Token {get{return token;} set{token = value;}}	
}


public class HTTPSystemHighLightRespone
{
	private HTTP_ERROR_CODE errorCode;
	
	/// <summary>
	/// Starts as an empty list, so a response with no highlights has zero entries rather than null.
	/// Entries keep the order in which they were added.
	/// </summary>
	private List<HTTPHighLightUnit> highLightQuery = new List<HTTPHighLightUnit>();
	
	private string errorMsg = string.Empty;
	
	public HTTPSystemHighLightRespone()
	{
	}
	
	public List<HTTPHighLightUnit> HighLightQuery {get{return highLightQuery;} set {highLightQuery = value;}}
	public HTTP_ERROR_CODE ErrorCode { get{return errorCode;} set{ errorCode = value;} }
	
	public string ErrorMsg { get{return errorMsg;} set{ errorMsg = value;} }	
}
