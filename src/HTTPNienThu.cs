/*
 * State of a NienThu encounter and the result of one attack on it. HTTPNienThuResponse keeps a
 * level and four current long values, each paired with an Orig counterpart. It also holds a queue
 * of per-hit records, one top entry, a last-ten list, timing fields, a respawn cost map and an
 * error pair. HTTPDanhNienThuResponse wraps one HTTPNienThuResponse together with a replay list, a
 * reward response, a LastThuongTon value and its own error pair.
 */
using System;
using System.Collections.Generic;

public class HTTPNienThuResponse
{
	/// <summary>
	/// One queued hit record that keeps the value of a single hit (ThuongTon) apart from the
	/// running sum (TotalThuongTon) and the count (HitCount).
	/// </summary>
	public class NienThuQuanAnhHit
	{
		public NienThuQuanAnhHit()
		{
		}

		public int Id { get; set; }
		public int Aid { get; set; }
		public string Name { get; set; }
		public int ThuongTon { get; set; }
		public int HitCount { get; set; }
		public int TotalThuongTon { get; set; }
	}
	
	/// <summary>
	/// Ranking entry. NienThuLastHit has no initializer, so it stays null until assigned, even when
	/// IsLastHit is true.
	/// </summary>
	public class MonPhaiTop
	{
		public MonPhaiTop()
		{
		}
		
		public int Aid { get; set; }
		public string Name { get; set; }
		public int Level { get; set; }
		public int HitCount { get; set; }
		public int TotalThuongTon { get; set; }
		public bool IsLastHit { get; set; }		
		public List<ENienThuType> NienThuLastHit {get; set;}
	}
	
	public HTTPNienThuResponse()
	{
	}	
	
	/// <summary>
	/// Only _queueHits and _lastTime have initializers: an empty list and DateTime.MinValue. The
	/// other reference properties, TopHits, lastTop10 and CostRespawn, read null until set.
	/// </summary>
	private List<NienThuQuanAnhHit> _queueHits = new List<NienThuQuanAnhHit>();
	/// <summary>
	/// DateTime.MinValue works as the "no battle yet" value returned by LastBattleTime, because a
	/// DateTime cannot be null.
	/// </summary>
	private DateTime _lastTime = DateTime.MinValue;
	
	public int LevelNienThu { get; set; }
	public long MauLong { get; set; }
	public long MauLan { get; set; }
	public long MauQuy { get; set; }
	public long MauPhung { get; set; }
	
	/// <summary>
	/// Each Orig value pairs with the current value of the same suffix above. Nothing here keeps
	/// the current value at or below its Orig value.
	/// </summary>
	public long MauOrigLong { get; set; }
	public long MauOrigLan { get; set; }
	public long MauOrigQuy { get; set; }
	public long MauOrigPhung { get; set; }
	
	public List<NienThuQuanAnhHit> QueueHits { get {return this._queueHits;} set{ _queueHits = value;} }
	public MonPhaiTop TopHits { get; set; }
	
	public DateTime TimeStartNienThu { get; set; }
	
	public List<MonPhaiTop> lastTop10 { get; set; }
	
	public DateTime LastBattleTime { get { return _lastTime;} set{ _lastTime = value;} }
	
	public DateTime ServerTime { get; set; }
	public int LuotDanh { get; set; }
	
	public int TotalThuongTon { get; set; }
	
	public Dictionary<string,int> CostRespawn { get;set;}
	
	public int DurationLastBattle { get; set; }
	
	public HTTP_ERROR_CODE ErrorCode { get; set; }
	public string ErrorMsg { get; set; }
}

/// <summary>
/// Combined result of one attack. None of its reference properties has an initializer, so
/// NienThuResponse, BattleReplay and PhanThuong are null until the producer assigns them.
/// </summary>
public class HTTPDanhNienThuResponse
{
	public HTTPDanhNienThuResponse()
	{
	}
	
	public HTTPNienThuResponse NienThuResponse { get; set; }	
	public List<KetQuaTranDau> BattleReplay { get; set; }
	public HTTPDanhSachPhanThuongResponse PhanThuong { get; set; }	
	public int LastThuongTon { get; set; }
	
	public HTTP_ERROR_CODE ErrorCode { get; set; }
	public string ErrorMsg { get; set; }
}
