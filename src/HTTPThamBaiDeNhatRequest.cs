/*
 * Holds Aid and Token over explicit private fields, and DayInYear as an auto-property that
 * defaults to 0.
 */
using UnityEngine;
using System;

[Serializable]
public class HTTPThamBaiDeNhatRequest
{
	private int aid;
	public int Aid {
		get{ return this.aid; }
		set{ this.aid = value; }
	}
	private string token = string.Empty;

	public string Token {
		get{ return this.token; }
		set{ this.token = value; }
	}

	public int DayInYear { get; set; }
}
