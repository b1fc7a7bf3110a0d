/*
 * Holds Aid, Token, a SourceNhanVatId and a BaoDiepId over private fields.
 */
using UnityEngine;
using System;

[Serializable]
public class HTTPEventHuaNguyenRequest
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

	private int sourceNhanVatId;

	public int SourceNhanVatId {
		get{ return this.sourceNhanVatId; }
		set{ this.sourceNhanVatId = value; }
	}
	/// <summary>
	/// BaoDiepId starts at -1 instead of 0, so an instance built without setting it carries -1.
	/// </summary>
	private int baoDiepId = -1;

	public int BaoDiepId {
		get{ return this.baoDiepId; }
		set{ this.baoDiepId = value; }
	}
}
