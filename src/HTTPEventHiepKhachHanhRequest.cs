/*
 * Holds Aid and Token plus a HiepKhachHanhFlag typed as TanThuFlagEnum. Left unset, the flag holds
 * that enum's zero value.
 */
using UnityEngine;
using System;

[Serializable]
public class HTTPEventHiepKhachHanhRequest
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

    private TanThuFlagEnum hiepKhachHanhFlag;
	public TanThuFlagEnum HiepKhachHanhFlag {
		get{ return this.hiepKhachHanhFlag; }
		set{ this.hiepKhachHanhFlag = value; }
	}
}
