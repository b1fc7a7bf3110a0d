/*
 * Holds six int counters (Count, TodayCount, TrangSucCount, ThatTinhCount, GetRewardCount, Max)
 * together with an error code and message. Count, TodayCount and Max repeat the fields of
 * HTTPEventDapDauRespone.dapdau at top level, and the other three counters are extra.
 */
using UnityEngine;
using System;

[Serializable]
public class HTTPGetEventDapDauRespone
{
	private int count;
	public int Count {
		get{ return this.count; }
		set{ this.count = value; }
	}
	private int todayCount;
	public int TodayCount {
		get{ return this.todayCount; }
		set{ this.todayCount = value; }
	}
	private int trangSucCount;
	public int TrangSucCount {
		get{ return this.trangSucCount; }
		set{ this.trangSucCount = value; }
	}
	private int thatTinhCount;
	public int ThatTinhCount {
		get{ return this.thatTinhCount; }
		set{ this.thatTinhCount = value; }
	}
	private int getRewardCount;
	public int GetRewardCount {
		get{ return this.getRewardCount; }
		set{ this.getRewardCount = value; }
	}
	/// <summary>
	/// Max starts at 3, the same as dapdau.Max, while every other counter here starts at 0.
	/// </summary>
	private int max = 3;
	public int Max {
		get{ return this.max; }
		set{ this.max = value; }
	}
	private HTTP_ERROR_CODE errorCode;
	public HTTP_ERROR_CODE ErrorCode {
		get{ return this.errorCode; }
		set{ this.errorCode = value; }
	}
	private string errorMsg = string.Empty;
	public string ErrorMsg {
		get{ return this.errorMsg; }
		set{ this.errorMsg = value; }
	}
}
