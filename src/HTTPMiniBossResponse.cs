/*
 * Carries a snapshot made of current and original MauBoss values, a queue of MiniBossHit entries,
 * three single MonPhaiTop slots plus a lastTop10 list, several DateTime values, counts, and an
 * error code and message. Only QueueHits and NextBattleTime have backing fields with starting
 * values, an empty list and DateTime.MinValue; the other reference members start null.
 */
using System;
using System.Collections.Generic;

public class HTTPMiniBossResponse
{
    public HTTPMiniBossResponse()
    {
    }

    public long MauBoss { get; set; }
    public long MauBossOrig { get; set; }
    private List<MiniBossHit> _queueHits = new List<MiniBossHit>();
    public List<MiniBossHit> QueueHits { get { return _queueHits; } set { _queueHits = value; } }
    public MonPhaiTop TopHits1 { get; set; }
    public MonPhaiTop TopHits2 { get; set; }
    public MonPhaiTop TopHits3 { get; set; }
    public List<MonPhaiTop> lastTop10 { get; set; }
    #region public DateTime NextBattleTime
    /// <summary>
    /// DateTime.MinValue is the same value as default(DateTime), so an unset NextBattleTime and an
    /// unset auto-property DateTime compare equal.
    /// </summary>
    private DateTime _nextTime = DateTime.MinValue;
    public DateTime NextBattleTime
    {
        get { return _nextTime; }
        set { _nextTime = value; }
    }
    #endregion
    public DateTime LastMiniBoss { get; set; }
    public string BossName { get; set; }
    public DateTime ServerTime { get; set; }
    public int HitCount { get; set; }
    public long TotalThuongTon { get; set; }
    public HTTP_ERROR_CODE ErrorCode { get; set; }
    public string ErrorMsg { get; set; }


    public class MiniBossHit
    {
        public MiniBossHit()
        {

        }
        public int Id { get; set; }
        public int Aid { get; set; }
        public string Name { get; set; }
        public long ThuongTon { get; set; }
        public int HitCount { get; set; }
        public long TotalThuongTon { get; set; }
    }
    /// <summary>
    /// Per-player record used for the three TopHits slots and for lastTop10; IsLastHit and
    /// IsPhatHien are false unless set.
    /// </summary>
    public class MonPhaiTop
    {
        public MonPhaiTop()
        {

        }
        public int Aid { get; set; }
        public string Name { get; set; }
        public int Level { get; set; }
        public long TotalThuongTon { get; set; }
        public int HitCount { get; set; }
        public bool IsLastHit { get; set; }
        public bool IsPhatHien { get; set; }
    }
}
