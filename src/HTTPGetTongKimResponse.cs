/*
 * Data shapes for a TongKim boss mode. BossTongKim holds one side's HP pair. BossTongKim_ joins
 * two such sides, Tong and Kim, with a state, start time, id, winner string and level bounds, and
 * reads its values from ConfigManager when built with a boss id. The request classes carry aid and
 * server, plus an opponent id for a battle. The responses derive from ExDataBase and return boss
 * lists, CuuDichChienTruong rankings, character lists and battle results. CompareIntegersMaxToMin
 * sorts ints from largest to smallest.
 */
using System.Collections.Generic;
using System.Collections;


/// <summary>
/// Holds one side's current Hp and MaxHP as longs. The nested BossTK enum names the side.
/// </summary>
public class BossTongKim
{
    public enum BossTK
    {
        /// <summary>
        /// Numbering starts at 1, so a BossTK field left at its default of 0 matches neither Tong
        /// nor Kim.
        /// </summary>
        Tong = 1,
        Kim = 2
    }
    private long hp;
    private long maxHP;
    

    public BossTongKim()
    {
    }

    public long Hp
    {
        set { this.hp = value; }
        get { return this.hp; }
    }
    public long MaxHP
    {
        set { this.maxHP = value; }
        get { return this.maxHP; }
    }

}

public class BossTongKim_
{
    public enum BossTongKimState
    {
        Live = 1,
        Die = 2
    }
    private BossTongKimState state;
    private string startTime;
    private int bossTKID;
    private BossTongKim tong = new BossTongKim();
    private BossTongKim kim = new BossTongKim();
    /// <summary>
    /// DoiThang holds the winner as text and starts as "0", not as a BossTK value, so it must be
    /// compared as a string.
    /// </summary>
    private string doiThang = "0";//tong or kim
    /// <summary>
    /// The parameterless constructor builds the placeholder used by response fields. It sets the id
    /// and both Hp values to zero, leaves State at 0 (which is neither Live nor Die), and leaves
    /// StartTime null and both MaxHP values at zero.
    /// </summary>
    public BossTongKim_()
    {
        this.bossTKID = 0;
        this.tong.Hp = 0;
        this.kim.Hp = 0;
        
    }
    
    /// <summary>
    /// Builds a live boss from config. Both sides get the same Hp and MaxHP, taken from four
    /// separate calls to ConfigManager.BossTongKimHP(bossid).
    /// </summary>
    public BossTongKim_(int bossid)
    {
        this.state = BossTongKimState.Live;
        this.bossTKID = bossid;
        this.tong.Hp = ConfigManager.BossTongKimHP(bossid);
        this.kim.Hp = ConfigManager.BossTongKimHP(bossid);
        this.tong.MaxHP = ConfigManager.BossTongKimHP(bossid);
        this.kim.MaxHP = ConfigManager.BossTongKimHP(bossid);
        this.startTime = ConfigManager.startTimeTongKim();
        // This reads the BossTKID property, so it depends on bossTKID having been assigned a few
        // lines above; with the order swapped, both level lookups would use 0.
        this.MinLevel = ConfigManager.getBossTongKimMinLevelByID(this.BossTKID);
        this.MaxLevel = ConfigManager.getBossTongKimMaxLevelByID(this.BossTKID);
    }

    public BossTongKimState State
    {
        get { return state; }
        set { state = value; }
    }
    public string StartTime
    {
        get { return startTime; }
        set { startTime = value; }
    }
    public int BossTKID
    {
        get { return bossTKID; }
        set { bossTKID = value; }
    }
    public BossTongKim Tong
    {
        get { return tong; }
        set { tong = value; }
    }
    public BossTongKim Kim
    {
        get { return kim; }
        set { kim = value; }
    }
    public string DoiThang
    {
        get { return doiThang; }
        set { doiThang = value; }
    }

    /// <summary>
    /// Thoi gian ket thuc dang ky
    /// </summary>
    public string DeadLineToJoin { get; set; }

    /// <summary>
    /// Lv toi thieu boss
    /// </summary>
    public int MinLevel { get; set; }

    /// <summary>
    /// Lv toi da boss
    /// </summary>
    public int MaxLevel { get; set; }
    
}

public class HTTPGetTongKimRequest
{
    private int aid;
    private int server;

    public int Aid
    {
        set { this.aid = value; }
        get { return this.aid; }
    }
    public int Server
    {
        set { this.server = value; }
        get { return this.server; }
    }
}

/// <summary>
/// Start request: the player's aid and server.
/// </summary>
public class HTTPStartTongKimRequest
{
    private int aid;
    private int server;

    public int Aid
    {
        set { this.aid = value; }
        get { return this.aid; }
    }
    public int Server
    {
        set { this.server = value; }
        get { return this.server; }
    }
}
/// <summary>
/// Start response: whether the player joined, the boss state, the ranking entries, the character
/// list, the player's Phe, and ChienTichNguoiChoi.
/// </summary>
public class HTTPStartTongKimResponse : ExDataBase
{
    private bool isJoin;
    /// <summary>
    /// Boss is created up front with the parameterless constructor, so it reads as id 0 with zero
    /// Hp until it is replaced.
    /// </summary>
    private BossTongKim_ boss = new BossTongKim_();
    private List<CuuDichChienTruong> listCuu = new List<CuuDichChienTruong>();
    private List<nhanVatBanTau> listNV = new List<nhanVatBanTau>();
    /// <summary>
    /// When unset, Phe is 0, which is neither Tong nor Kim.
    /// </summary>
    private BossTongKim.BossTK phe;
    private int chienTichNguoiChoi;

    public BossTongKim_ Boss
    {
        set { this.boss = value; }
        get { return this.boss; }
    }
    public bool IsJoin
    {
        set { this.isJoin = value; }
        get { return this.isJoin; }
    }
    public List<CuuDichChienTruong> ListCuu
    {
        set { this.listCuu = value; }
        get { return this.listCuu; }
    }
    public List<nhanVatBanTau> ListNV
    {
        set { this.listNV = value; }
        get { return this.listNV; }
    }
    public BossTongKim.BossTK Phe
    {
        set { this.phe = value; }
        get { return this.phe; }
    }
    public int ChienTichNguoiChoi
    {
        set { this.chienTichNguoiChoi = value; }
        get { return this.chienTichNguoiChoi; }
    }
}

/// <summary>
/// Orders ints from largest to smallest: Compare(5, 3) returns 3 - 5 = -2, so 5 sorts before 3.
/// </summary>
public class CompareIntegersMaxToMin : IComparer<int>
{
    public int Compare(int i1, int i2)
    {
        //sort input integer value max - min;
        return i2 - i1;
    }
}
/// <summary>
/// Holds one ranking entry: a string id, a representative name with an int NvDaiDienHK, a display
/// name, and an int DiemChienTruong score.
/// </summary>
public class CuuDichChienTruong
{
    private string cuuDichID = string.Empty;
    private string nvDaiDien = string.Empty;
    private int nvDaiDienHK;
    private string cuuName = string.Empty;
    private int diemChienTruong;

    public string CuuDichID
    {
        set { this.cuuDichID = value; }
        get { return this.cuuDichID; }
    }
    public string NvDaiDien
    {
        set { this.nvDaiDien = value; }
        get { return this.nvDaiDien; }
    }
    public int NvDaiDienHK
    {
        set { this.nvDaiDienHK = value; }
        get { return this.nvDaiDienHK; }
    }
    public string CuuName
    {
        set { this.cuuName = value; }
        get { return this.cuuName; }
    }
    public int DiemChienTruong
    {
        set { this.diemChienTruong = value; }
        get { return this.diemChienTruong; }
    }
}

/// <summary>
/// Returns the CuuDichChienTruong entries in a list that starts empty.
/// </summary>
public class HTTPGetListCuuDichTongKimResponse : ExDataBase
{
    private List<CuuDichChienTruong> listCuuDich = new List<CuuDichChienTruong>();

    public List<CuuDichChienTruong> ListCuuDich
    {
        set { this.listCuuDich = value; }
        get { return this.listCuuDich; }
    }
}
/// <summary>
/// Overview response: a HuongDan text and the list of BossTongKim_ entries.
/// </summary>
public class HTTPGetTongKimResponse : ExDataBase
{
    private string huongDan = string.Empty;
    private List<BossTongKim_> listBoss = new List<BossTongKim_>();

    public string HuongDan
    {
        set { this.huongDan = value; }
        get { return this.huongDan; }
    }

    public List<BossTongKim_> ListBoss
    {
        set { this.listBoss = value; }
        get { return this.listBoss; }
    }
}

public class HTTPGetTopTongKimRequest
{
    private int aid;
    private int server;

    public int Aid
    {
        set { this.aid = value; }
        get { return this.aid; }
    }
    public int Server
    {
        set { this.server = value; }
        get { return this.server; }
    }
}
/// <summary>
/// Ranking response with separate lists for the Tong and Kim sides, both starting empty.
/// </summary>
public class HTTPGetTopTongKimResponse : ExDataBase
{
    List<CuuDichChienTruong> topTong = new List<CuuDichChienTruong>();
    List<CuuDichChienTruong> topKim = new List<CuuDichChienTruong>();

    public List<CuuDichChienTruong> TopTong
    {
        set { this.topTong = value; }
        get { return this.topTong; }
    }
    public List<CuuDichChienTruong> TopKim
    {
        set { this.topKim = value; }
        get { return this.topKim; }
    }
}

/// <summary>
/// Battle request: aid, server, and the opponent's id as a string, which starts empty.
/// </summary>
public class HTTPChienDauTongKimRequest
{
    private int aid;
    private int server;
    private string doiThuID = string.Empty;

    public int Aid
    {
        set { this.aid = value; }
        get { return this.aid; }
    }
    public int Server
    {
        set { this.server = value; }
        get { return this.server; }
    }
    public string DoiThuID
    {
        set { this.doiThuID = value; }
        get { return this.doiThuID; }
    }
}
/// <summary>
/// Battle result: the KetQuaTranDau outcome, updated rankings, the boss, the character list,
/// NextTimeBattle, and the player's ChienTichNguoiChoi.
/// </summary>
public class HTTPChienDauTongKimResponse : ExDataBase
{
    private int nextTimeBattle;
    private KetQuaTranDau ketQuaTranDau = new KetQuaTranDau();
    private List<CuuDichChienTruong> listCuu = new List<CuuDichChienTruong>();
    /// <summary>
    /// Like the start response, this begins as a placeholder boss with zero Hp until it is
    /// replaced.
    /// </summary>
    private BossTongKim_ boss = new BossTongKim_();
    private List<nhanVatBanTau> listNV = new List<nhanVatBanTau>();
    private int chienTichNguoiChoi;

    public KetQuaTranDau KetQuaTranDau
    {
        set { this.ketQuaTranDau = value; }
        get { return this.ketQuaTranDau; }
    }
    public List<CuuDichChienTruong> ListCuu
    {
        set { this.listCuu = value; }
        get { return this.listCuu; }
    }

    public BossTongKim_ Boss
    {
        set { this.boss = value; }
        get { return this.boss; }
    }
    public List<nhanVatBanTau> ListNV
    {
        set { this.listNV = value; }
        get { return this.listNV; }
    }
    public int NextTimeBattle
    {
        get { return nextTimeBattle; }
        set { nextTimeBattle = value; }
    }

    public int ChienTichNguoiChoi
    {
        set { this.chienTichNguoiChoi = value; }
        get { return this.chienTichNguoiChoi; }
    }
}
