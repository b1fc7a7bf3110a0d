using System;
using System.Collections.Generic;

public class HTTPDongNhanResponse
{
    /// <summary>
    /// Khởi tạo HTTPDongNhanResponse
    /// </summary>
    public HTTPDongNhanResponse() { }
    /// <summary>
    /// The level dong nhan
    /// </summary>
    public int LevelDongNhan { get; set; }
    /// <summary>
    /// The mau dong nhan
    /// </summary>
    public long MauDongNhan { get; set; }
    /// <summary>
    /// The mau dong nhan orig
    /// </summary>
    public long MauDongNhanOrig { get; set; }
    
    private List<DongNhanQuanAnhHit> _queueHits = new List<DongNhanQuanAnhHit>();
    /// <summary>
    /// Gets or sets the queue hits
    /// </summary>
    public List<DongNhanQuanAnhHit> QueueHits
    {
        get { return _queueHits; }
        set { _queueHits = value; }
    }
    /// <summary>
    /// top 1 hit
    /// </summary>
    public MonPhaiTop TopHits { get; set; }
    /// <summary>
    /// Thoi gian bat dau dong nhan
    /// </summary>
    public DateTime TimeStartDongNhan { get; set; }
    
    /// <summary>
    /// Dánh sách 10 trưởng phái hit gần nhất
    /// </summary>
    public List<MonPhaiTop> lastTop10 { get; set; }
    /// <summary>
    /// Gets or sets the last battle time
    /// </summary>
    public DateTime LastBattleTime { get { return _lastTime; } set { _lastTime = value; } }
    private DateTime _lastTime = DateTime.MinValue;
    /// <summary>
    /// Server time
    /// </summary>
    public DateTime ServerTime { get; set; }
    /// <summary>
    /// So luot danh da co
    /// </summary>
    public int LuotDanh { get; set; }
    /// <summary>
    /// Tong thuong ton tam thoi
    /// </summary>
    public long TotalThuongTon { get; set; }
    /// <summary>
    /// Gets or sets the cost respawn
    /// </summary>
    public Dictionary<string,int> CostRespawn { get; set; }

    /// <summary>
    /// Gets or sets the duration of the last battle
    /// </summary>
    public int DurationLastBattle { get; set; }

    /// <summary>
    /// Gets or sets the error code.
    /// </summary>
    public HTTP_ERROR_CODE ErrorCode { get; set; }
    /// <summary>
    /// Gets or sets the error MSG
    /// </summary>
    public String ErrorMsg { get; set; }

    public class DongNhanQuanAnhHit
    {
        /// <summary>
        /// The id
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// The aid
        /// </summary>
        public int Aid { get; set; }
        /// <summary>
        /// Gets or sets the name
        /// </summary>
        public String Name { get; set; }
        /// <summary>
        /// Gets or sets the thuong ton
        /// </summary>
        public long ThuongTon { get; set; }
        /// <summary>
        /// Gets or sets the hit count
        /// </summary>
        public int HitCount { get; set; }
        /// <summary>
        /// Gets or sets the total thuong ton
        /// </summary>
        public long TotalThuongTon { get; set; }
        /// <summary>
        /// Gets or sets the leader.
        /// </summary>
        /// <value>The leader.</value>
        public String Leader { get; set; }
    }
    public class MonPhaiTop
    {
        /// <summary>
        /// Gets or sets the aid
        /// </summary>
        public int Aid { get; set; }
        /// <summary>
        /// Gets or sets the name
        /// </summary>
        public String Name { get; set; }
        /// <summary>
        /// Gets or sets the level
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// Gets or sets the hit count
        /// </summary>
        public int HitCount { get; set; }
        /// <summary>
        /// Gets or sets the total thuong ton
        /// </summary>
        public long TotalThuongTon { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is last hit
        /// </summary>
        public bool IsLastHit { get; set; }
    }
}
