/*
 * Holds Aid and Token together with a NhanVatId and a VatPhamBeQuanID. Unset, the three ints read
 * 0 and Token reads as an empty string.
 */
using UnityEngine;
using System;

[Serializable]
public class HTTPEventBeQuanRequest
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
	private int nhanVatId;
	public int NhanVatId {
		get{ return this.nhanVatId; }
		set{ this.nhanVatId = value; }
	}
	private int vatPhamBeQuanID;
	public int VatPhamBeQuanID {
		get{ return this.vatPhamBeQuanID; }
		set{ this.vatPhamBeQuanID = value; }
	}
}
