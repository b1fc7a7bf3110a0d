/*
 * Loads the game's JSON configuration into one shared ConfigManager and answers balance questions
 * from it and from hard-coded tables: costs, limits, rewards, ranks, titles and stat values, keyed
 * by level, VIP tier, rank or count. ReadAllCfg deserializes each category with LitJson into
 * dictionaries keyed by code name or into lists, copies each dictionary key into the entry's
 * CodeName, and for most categories logs entries that fail validation. Members that read the
 * loaded data need ReadAllCfg to have run first, including static helpers that reach it through
 * instance; trangBiCfgs and otherCfg are null until then. A few lookups read coefficient arrays
 * from HTTP.Instance instead. The static constructor fills two threshold tables and the timing
 * constants.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Instance members work on the loaded configuration. Static members are fixed formulas or tables,
/// except those that go through instance and so share the same loaded state.
/// </summary>
public class ConfigManager : object
{
    /// <summary>
    /// Singleton storage. It stays null until instance is first read or assigned.
    /// </summary>
    private static ConfigManager _instance;
    public ConfigManager()
    {
    }

    /// <summary>
    /// Runs once, before the type is first used. It is the only place the readonly tables and
    /// TimeSpan constants below get their values, and the lookups that use them assume both tables
    /// are filled.
    /// </summary>
    static ConfigManager()
    {
        // Builds diemMap for GetDiemThuong. Each key is a rank bound, and its value is the points
        // for ranks just above it: rank 1 matches key 0 and gets 0x348 = 840, rank 11 matches key
        // 10 and gets 0x14f = 335, and ranks above 25960 get 0. Keys are added in ascending order
        // because GetDiemThuong takes the last entry whose key is below the rank.
        Dictionary<int, int> dictionary = new Dictionary<int, int>();
        dictionary.Add(0, 0x348);
        dictionary.Add(1, 0x2e4);
        dictionary.Add(2, 0x29e);
        dictionary.Add(3, 0x262);
        dictionary.Add(4, 0x230);
        dictionary.Add(5, 0x208);
        dictionary.Add(6, 480);
        dictionary.Add(7, 0x1b8);
        dictionary.Add(8, 400);
        dictionary.Add(9, 0x16d);
        dictionary.Add(10, 0x14f);
        dictionary.Add(15, 310);
        dictionary.Add(0x14, 0x122);
        dictionary.Add(0x19, 0x113);
        dictionary.Add(30, 260);
        dictionary.Add(40, 0xf5);
        dictionary.Add(50, 240);
        dictionary.Add(60, 0xeb);
        dictionary.Add(80, 230);
        dictionary.Add(100, 0xe1);
        dictionary.Add(130, 220);
        dictionary.Add(160, 0xd7);
        dictionary.Add(190, 210);
        dictionary.Add(230, 0xcd);
        dictionary.Add(270, 200);
        dictionary.Add(310, 0xc3);
        dictionary.Add(0x163, 190);
        dictionary.Add(400, 0xb9);
        dictionary.Add(0x1bd, 180);
        dictionary.Add(490, 170);
        dictionary.Add(540, 0xa4);
        dictionary.Add(610, 0xa1);
        dictionary.Add(680, 0x9e);
        dictionary.Add(750, 0x9b);
        dictionary.Add(820, 0x98);
        dictionary.Add(890, 150);
        dictionary.Add(960, 0x94);
        dictionary.Add(1060, 146);
        dictionary.Add(1160, 144);
        dictionary.Add(1260, 142);
        dictionary.Add(1360, 140);
        dictionary.Add(1460, 138);
        dictionary.Add(1560, 136);
        dictionary.Add(1760, 134);
        dictionary.Add(1960, 132);
        dictionary.Add(2160, 130);
        dictionary.Add(2360, 128);
        dictionary.Add(2560, 126);
        dictionary.Add(2760, 124);
        dictionary.Add(2960, 122);
        dictionary.Add(3160, 120);
        dictionary.Add(3360, 118);
        dictionary.Add(3560, 116);
        dictionary.Add(3760, 114);
        dictionary.Add(3960, 112);
        dictionary.Add(4160, 110);
        dictionary.Add(4360, 108);
        dictionary.Add(4560, 106);
        dictionary.Add(4760, 104);
        dictionary.Add(4960, 102);
        dictionary.Add(5460, 100);
        dictionary.Add(5960, 98);
        dictionary.Add(6460, 96);
        dictionary.Add(6960, 94);
        dictionary.Add(7460, 92);
        dictionary.Add(7960, 90);
        dictionary.Add(8460, 88);
        dictionary.Add(8960, 86);
        dictionary.Add(9460, 84);
        dictionary.Add(9960, 82);
        dictionary.Add(10960, 80);
        dictionary.Add(11960, 78);
        dictionary.Add(12960, 76);
        dictionary.Add(13960, 74);
        dictionary.Add(14960, 72);
        dictionary.Add(15960, 70);
        dictionary.Add(16960, 68);
        dictionary.Add(17960, 66);
        dictionary.Add(18960, 64);
        dictionary.Add(19960, 62);
        dictionary.Add(20960, 60);
        dictionary.Add(21960, 58);
        dictionary.Add(22960, 56);
        dictionary.Add(23960, 54);
        dictionary.Add(24960, 52);
        dictionary.Add(25960, 0);
        // Stores the first table before the same local is pointed at a new dictionary for the star
        // table.
        diemMap = dictionary;

        TimeToUpdateDiemTichLuy = TimeSpan.FromHours(6.0);
        DiemTichLuyInterval = TimeSpan.FromMinutes(10.0);
        GioiHanThoiGianGuiTinNhan = TimeSpan.FromSeconds(20.0);
        // Builds the star table for GetChiSoTangThuocTinhFromSao. Keys step by 2 up to 20, by 3 up
        // to 50, by 4 up to 90 and by 5 up to 290. Values rise by exactly 1 per key, from 1 at 2
        // stars to 70 at 290.
        dictionary = new Dictionary<int, int>();
        dictionary.Add(2, 1);
        dictionary.Add(4, 2);
        dictionary.Add(6, 3);
        dictionary.Add(8, 4);
        dictionary.Add(10, 5);
        dictionary.Add(12, 6);
        dictionary.Add(14, 7);
        dictionary.Add(0x10, 8);
        dictionary.Add(0x12, 9);
        dictionary.Add(20, 10);
        dictionary.Add(0x17, 11);
        dictionary.Add(0x1a, 12);
        dictionary.Add(0x1d, 13);
        dictionary.Add(0x20, 14);
        dictionary.Add(0x23, 15);
        dictionary.Add(0x26, 0x10);
        dictionary.Add(0x29, 0x11);
        dictionary.Add(0x2c, 0x12);
        dictionary.Add(0x2f, 0x13);
        dictionary.Add(50, 20);
        dictionary.Add(0x36, 0x15);
        dictionary.Add(0x3a, 0x16);
        dictionary.Add(0x3e, 0x17);
        dictionary.Add(0x42, 0x18);
        dictionary.Add(70, 0x19);
        dictionary.Add(0x4a, 0x1a);
        dictionary.Add(0x4e, 0x1b);
        dictionary.Add(0x52, 0x1c);
        dictionary.Add(0x56, 0x1d);
        dictionary.Add(90, 30);
        dictionary.Add(0x5f, 0x1f);
        dictionary.Add(100, 0x20);
        dictionary.Add(0x69, 0x21);
        dictionary.Add(110, 0x22);
        dictionary.Add(0x73, 0x23);
        dictionary.Add(120, 0x24);
        dictionary.Add(0x7d, 0x25);
        dictionary.Add(130, 0x26);
        dictionary.Add(0x87, 0x27);
        dictionary.Add(140, 40);
        dictionary.Add(0x91, 0x29);
        dictionary.Add(150, 0x2a);
        dictionary.Add(0x9b, 0x2b);
        dictionary.Add(160, 0x2c);
        dictionary.Add(0xa5, 0x2d);
        dictionary.Add(170, 0x2e);
        dictionary.Add(0xaf, 0x2f);
        dictionary.Add(180, 0x30);
        dictionary.Add(0xb9, 0x31);
        dictionary.Add(190, 50);
        dictionary.Add(0xc3, 0x33);
        dictionary.Add(200, 0x34);
        dictionary.Add(0xcd, 0x35);
        dictionary.Add(210, 0x36);
        dictionary.Add(0xd7, 0x37);
        dictionary.Add(220, 0x38);
        dictionary.Add(0xe1, 0x39);
        dictionary.Add(230, 0x3a);
        dictionary.Add(0xeb, 0x3b);
        dictionary.Add(240, 60);
        dictionary.Add(0xf5, 0x3d);
        dictionary.Add(250, 0x3e);
        dictionary.Add(0xff, 0x3f);
        dictionary.Add(260, 0x40);
        dictionary.Add(0x109, 0x41);
        dictionary.Add(270, 0x42);
        dictionary.Add(0x113, 0x43);
        dictionary.Add(280, 0x44);
        dictionary.Add(0x11d, 0x45);
        dictionary.Add(290, 70);
        diemTangThuocTinh = dictionary;

        TimeOpenDongNhan = TimeSpan.FromHours(12.5);
        TimeBetweenDongNhanBattle = TimeSpan.FromSeconds(50.0);
        TimeOpenNienThu = TimeSpan.FromHours(12.5);
        TimeBetweenNienThuBattle = TimeSpan.FromSeconds(50.0);
        TimeBetweenMiniBossBattle = TimeSpan.FromSeconds(20.0);
    }

    /// <summary>
    /// Returns 5000 (0x1388) whatever bossid is passed.
    /// </summary>
    public static int BossTongKimHP(int bossid)
    {
        return 0x1388;
    }

    public static int getLuotTongKimTrongNgay()
    {
        return 1;
    }

    /// <summary>
    /// Keeps the calendar date and Kind of dateTime and replaces the time of day with
    /// hours:minutes:00.000. The DateTime constructor throws ArgumentOutOfRangeException when hours
    /// is outside 0–23 or minutes is outside 0–59.
    /// </summary>
    public static DateTime ChangeTime(DateTime dateTime, int hours, int minutes)
    {
        return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, hours, minutes, 0, 0, dateTime.Kind);
    }

    /// <summary>
    /// Returns, as text, the next start among four daily slots (12:00, 15:00, 18:00 and 21:30) by
    /// the local clock, rolling to 12:00 the next day after 21:29. For example, at 14:59 the result
    /// is 15:00 today, at 15:00 it is 18:00, and at 21:45 it is noon tomorrow. A slot counts as
    /// passed from its own start, so at exactly 12:00 the answer is 15:00.
    /// </summary>
    public static string startTimeTongKim()
    {
        DateTime dateTime;
        int hour = System.DateTime.Now.Hour;
        int minute = System.DateTime.Now.Minute;
        if (hour < 12)
        {
            dateTime = ChangeTime(System.DateTime.Now, 12, 0);
        }
        else if (hour < 15)
        {
            dateTime = ChangeTime(System.DateTime.Now, 15, 0);
        }
        else if (hour < 0x12)
        {
            dateTime = ChangeTime(System.DateTime.Now, 0x12, 0);
        }
        else if (((hour >= 0x12) && (hour < 0x15)) || ((hour == 0x15) && (minute < 30)))
        {
            dateTime = ChangeTime(System.DateTime.Now, 0x15, 30);
        }
        else
        {
            // AddDays runs before ChangeTime, so month and year boundaries roll over correctly.
            dateTime = ChangeTime(System.DateTime.Now.AddDays(1.0), 12, 0);
        }
        // Uses the parameterless DateTime.ToString, so the text follows the current culture's date
        // and time pattern.
        return dateTime.ToString();
    }

    /// <summary>
    /// Upper level bound per boss id: 1 gives 40, 2 gives 55 (0x37), and any other id, including 0
    /// or negatives, gives 200. The 40 and 55 match the cut-offs getBossTongKimByLevel uses.
    /// </summary>
    public static int getBossTongKimMaxLevelByID(int id)
    {
        int num = 0;
        if (id == 1)
        {
            num = 40;
        }
        else if (id == 2)
        {
            num = 0x37;
        }
        else
        {
            num = 200;
        }
        return num;
    }

    /// <summary>
    /// Lower level bound per boss id: 1 gives 28 (0x1c), 2 gives 41 (0x29), and any other id gives
    /// 56 (0x38). With the upper bounds this makes contiguous bands: 28–40, 41–55 and 56–200.
    /// </summary>
    public static int getBossTongKimMinLevelByID(int id)
    {
        int num = 0;
        if (id == 1)
        {
            num = 0x1c;
        }
        else if (id == 2)
        {
            num = 0x29;
        }
        else
        {
            num = 0x38;
        }
        return num;
    }

    /// <summary>
    /// Maps a level to a boss id: up to 40 gives 1, 41–55 (0x37) gives 2, and anything higher gives
    /// 3. The first test has no lower limit, so negative levels also give 1.
    /// </summary>
    public static int getBossTongKimByLevel(int level)
    {
        if (level <= 40)
        {
            return 1;
        }
        if (level <= 0x37)
        {
            return 2;
        }
        return 3;
    }

    /// <summary>
    /// Returns 2 when tong is larger and 1 when kim is larger. Only a tie is random. A new Random
    /// is created on each call.
    /// </summary>
    public static int TongKimAutoBalance(int tong, int kim)
    {
        System.Random random = new System.Random();
        if (tong > kim)
        {
            return 2;
        }
        if (kim > tong)
        {
            return 1;
        }
        // Random.Next excludes its upper bound, so a tie yields 1 or 2 only.
        return random.Next(1, 3);
    }

    /// <summary>
    /// Lazily created singleton. The getter builds an empty ConfigManager when the field is null,
    /// so a read never returns null, but that object has no configuration until ReadAllCfg is
    /// called on it. The setter swaps the shared object, and every static helper that goes through
    /// instance then sees the replacement.
    /// </summary>
    public static ConfigManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ConfigManager();
            }
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    /// <summary>
    /// Combined damage for three participants: 15000 plus one tenth of the sum of their Cong and
    /// Noi values. For example, Cong 1000 and Noi 500 on each gives a sum of 4500, so the result is
    /// 15000 + 450 = 15450. Dividing by 10f keeps fractions.
    /// </summary>
    public float TinhDamageBanTau(nhanVatBanTau nv1, nhanVatBanTau nv2, nhanVatBanTau nv3)
    {
        float num = 15000f + ((((nv1.Cong + nv2.Cong) + nv3.Cong) + nv1.Noi) + nv2.Noi + nv3.Noi) / 10f;
        return num;
    }

    /// <summary>
    /// Health for one participant: its Mau plus a flat 30000.
    /// </summary>
    public float TinhMauBanTau(nhanVatBanTau nv1)
    {
        float num = 30000f + nv1.Mau;
        return num;
    }

    /// <summary>
    /// Counts how many whole recovery ticks have passed since date and puts the leftover minutes in
    /// phutDu. A tick is 16 minutes when trenDao is false, 8 when only trenDao is true, and 4 when
    /// both flags are true. For example, with 16-minute ticks and date 20 minutes ago, the shift
    /// below makes the elapsed time 36 minutes, giving 2 ticks with phutDu 4.
    /// </summary>
    public static int HoiDoBen(DateTime date, bool chuaDao, bool trenDao, out int phutDu)
    {
        int num = 0x10;
        if (chuaDao && trenDao)
        {
            num = 4;
        }
        else if (!chuaDao && trenDao)
        {
            num = 8;
        }
        // Moves date back by one tick, so the moment date arrives, one tick already counts.
        date = date.AddMinutes((double)-num);
        TimeSpan span = System.DateTime.Now - date;
        // TotalMinutes is truncated toward zero. If date is far enough in the future, num2 is
        // negative and phutDu is negative too, because a C# remainder takes the sign of the
        // dividend.
        int num2 = (int)span.TotalMinutes;
        int num3 = num2 / num;
        phutDu = num2 % num;
        // Only the tick count is clamped at zero; phutDu keeps its computed value.
        num3 = (num3 < 0) ? 0 : num3;
        return num3;
    }

    /// <summary>
    /// Sort comparer that returns -1 to put the first character ahead. Order is higher capHoangKim
    /// first, then lower Hang from nhanVatCfgs, then higher level, then code name. For example,
    /// equal capHoangKim and Hang with levels 30 and 25 returns -1, so the level-30 entry sorts
    /// first. If either name is missing from nhanVatCfgs, the result is -1 without comparing
    /// anything else.
    /// </summary>
    public int CompareNhanVat(string codeName1, int level1, int capHoangKim1, string codeName2, int level2, int capHoangKim2)
    {
        if (!this.nhanVatCfgs.ContainsKey(codeName1) || !this.nhanVatCfgs.ContainsKey(codeName2))
        {
            return -1;
        }
        if (capHoangKim1 > capHoangKim2)
        {
            return -1;
        }
        if (capHoangKim1 < capHoangKim2)
        {
            return 1;
        }
        if (this.nhanVatCfgs[codeName1].Hang < this.nhanVatCfgs[codeName2].Hang)
        {
            return -1;
        }
        if (this.nhanVatCfgs[codeName1].Hang > this.nhanVatCfgs[codeName2].Hang)
        {
            return 1;
        }
        if (level1 > level2)
        {
            return -1;
        }
        if (level1 < level2)
        {
            return 1;
        }
        // string.CompareTo compares by culture, so the final order of otherwise equal entries can
        // depend on the current culture.
        return codeName1.CompareTo(codeName2);
    }

    /// <summary>
    /// Orders equipment the way CompareNhanVat orders characters, with Hang taken from trangBiCfgs
    /// and HoangKim1/HoangKim2 as the first key.
    /// </summary>
    public int CompareTrangBi(string codeName1, int level1, int HoangKim1, string codeName2, int level2, int HoangKim2)
    {
        if (!this.trangBiCfgs.ContainsKey(codeName1) || !this.trangBiCfgs.ContainsKey(codeName2))
        {
            return -1;
        }
        if (HoangKim1 > HoangKim2)
        {
            return -1;
        }
        if (HoangKim1 < HoangKim2)
        {
            return 1;
        }
        if (this.trangBiCfgs[codeName1].Hang < this.trangBiCfgs[codeName2].Hang)
        {
            return -1;
        }
        if (this.trangBiCfgs[codeName1].Hang > this.trangBiCfgs[codeName2].Hang)
        {
            return 1;
        }
        if (level1 > level2)
        {
            return -1;
        }
        if (level1 < level2)
        {
            return 1;
        }
        return codeName1.CompareTo(codeName2);
    }

    /// <summary>
    /// Orders martial arts by Hang from voCongCfgs (lower first), then higher level, then name.
    /// There is no gold-tier key here.
    /// </summary>
    public int CompareVoCong(string codeName1, int level1, string codeName2, int level2)
    {
        if (!this.voCongCfgs.ContainsKey(codeName1) || !this.voCongCfgs.ContainsKey(codeName2))
        {
            return -1;
        }
        if (this.voCongCfgs[codeName1].Hang < this.voCongCfgs[codeName2].Hang)
        {
            return -1;
        }
        if (this.voCongCfgs[codeName1].Hang > this.voCongCfgs[codeName2].Hang)
        {
            return 1;
        }
        if (level1 > level2)
        {
            return -1;
        }
        if (level1 < level2)
        {
            return 1;
        }
        return codeName1.CompareTo(codeName2);
    }

    /// <summary>
    /// Same three-key order as CompareVoCong, using Hang from chanKhiCfgs. CodeName is not used,
    /// only the keys passed in.
    /// </summary>
    public int CompareChanKhi(string codeName1, int level1, string codeName2, int level2)
    {
        if (!this.chanKhiCfgs.ContainsKey(codeName1) || !this.chanKhiCfgs.ContainsKey(codeName2))
        {
            return -1;
        }
        if (this.chanKhiCfgs[codeName1].Hang < this.chanKhiCfgs[codeName2].Hang)
        {
            return -1;
        }
        if (this.chanKhiCfgs[codeName1].Hang > this.chanKhiCfgs[codeName2].Hang)
        {
            return 1;
        }
        if (level1 > level2)
        {
            return -1;
        }
        if (level1 < level2)
        {
            return 1;
        }
        return codeName1.CompareTo(codeName2);
    }

    /// <summary>
    /// Needs no configuration (higher level first, then name), so it works before ReadAllCfg.
    /// </summary>
    public int CompareKimCham(string codeName1, int level1, string codeName2, int level2)
    {
        if (level1 > level2)
        {
            return -1;
        }
        if (level1 < level2)
        {
            return 1;
        }
        return codeName1.CompareTo(codeName2);
    }

    /// <summary>
    /// Compares the hang values passed in directly, higher first. This is the opposite of the
    /// config-based comparers, where a lower Hang sorts first.
    /// </summary>
    public int CompareLongChau(string codeName1, int hang1, string codeName2, int hang2)
    {
        if (hang1 > hang2)
        {
            return -1;
        }
        if (hang1 < hang2)
        {
            return 1;
        }
        return codeName1.CompareTo(codeName2);
    }

    /// <summary>
    /// Loads every configuration category from JSON text and fills TextFilter. Each Read call
    /// replaces its field with a newly deserialized object, so calling this again reloads those
    /// categories, but TextFilter is only ever appended to and would collect the same lines twice.
    /// isInited is set before any parsing, so it is already true if a read throws partway through.
    /// </summary>
    public void ReadAllCfg(string trangBiTxt, string voCongTxt, string nhanVatTxt, string giangHoTxt, string otherTxt, string chanKhiTxt, string vatPhamTieuThuTxt, string huyetChienTxt, string goiVatPhamTxt, string danhSonTamBaoTxt, string kimChamTxt, string longChauTxt, string textfilter)
    {
        this.isInited = true;
        // The reads run in this fixed order and none of them reads another category's field. An
        // exception in one, such as a LitJson parse error, stops every later category from
        // loading.
        this.ReadTrangbiCfg(trangBiTxt);
        this.ReadVoCongCfg(voCongTxt);
        this.ReadNhanVatCfg(nhanVatTxt);
        this.ReadGiangHoCfg(giangHoTxt);
        this.ReadOtherCfg(otherTxt);
        this.ReadChanKhiCfg(chanKhiTxt);
        this.ReadVatPhamTieuThuCfg(vatPhamTieuThuTxt);
        this.ReadHuyetChienCfg(huyetChienTxt);
        this.ReadGoiVatPham(goiVatPhamTxt);
        this.ReadDanhSonTamBaoCfg(danhSonTamBaoTxt);
        this.ReadKimChamCfg(kimChamTxt);
        this.ReadLongChauCfg(longChauTxt);
        // Splits only on CRLF. Text with bare LF line ends becomes one long entry, empty lines
        // become empty entries, and a trailing CRLF adds a final empty string.
        string[] strArray = textfilter.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        for (int i = 0; i < strArray.Length; i++)
        {
            this.TextFilter.Add(strArray[i]);
        }
    }

    /// <summary>
    /// Deserializes the LongChau config, whose DLongChau dictionary stores each name only as its
    /// key. Each key is copied into CodeName. Entries that fail IsValid are logged with a warning
    /// and kept.
    /// </summary>
    private void ReadLongChauCfg(string txt)
    {
        this.longChauCfgs = LitJson.JsonMapper.ToObject<LongChauCfg>(txt);
        foreach (KeyValuePair<string, LongChauCfg.LongChauConfig> current in this.longChauCfgs.DLongChau)
        {
            current.Value.CodeName = current.Key;
            if (!current.Value.IsValid())
            {
                EGDebug.LogWarning("Read LongChauCfg: long chau " + current.Key + " nhap loi~");
            }
        }
    }

    /// <summary>
    /// Same key-to-CodeName pass, for kimChamCfgs. Entries that fail IsValid remain in the
    /// dictionary and can still be looked up.
    /// </summary>
    private void ReadKimChamCfg(string txt)
    {
        this.kimChamCfgs = LitJson.JsonMapper.ToObject<Dictionary<string, KimChamCfg>>(txt);
        foreach (KeyValuePair<string, KimChamCfg> current in this.kimChamCfgs)
        {
            current.Value.CodeName = current.Key;
            if (!current.Value.IsValid())
            {
                EGDebug.LogWarning("ReadKimChamCfg: kim cham " + current.Key + " nhap loi~");
            }
        }
    }

    /// <summary>
    /// Loads a JSON array. A null result is logged as an error and leaves danhSonTamBaoCfgs null
    /// instead of the empty list it started as. This loader calls IsValid on each entry and logs
    /// nothing itself.
    /// </summary>
    private void ReadDanhSonTamBaoCfg(string txt)
    {
        this.danhSonTamBaoCfgs = LitJson.JsonMapper.ToObject<List<DanhSonTamBaoCfg>>(txt);
        if (this.danhSonTamBaoCfgs == null)
        {
            EGDebug.LogError("Danh Son Tam Bao nhap loi");
        }
        else
        {
            foreach (DanhSonTamBaoCfg cfg in this.danhSonTamBaoCfgs)
            {
                cfg.IsValid();
            }
        }
    }

    /// <summary>
    /// Fills vatPhamTieuThuCfgs the same way: each key becomes the entry's CodeName, and failures
    /// are only warned about.
    /// </summary>
    private void ReadVatPhamTieuThuCfg(string txt)
    {
        this.vatPhamTieuThuCfgs = LitJson.JsonMapper.ToObject<Dictionary<string, VatPhamTieuThuCfg>>(txt);
        foreach (KeyValuePair<string, VatPhamTieuThuCfg> current in this.vatPhamTieuThuCfgs)
        {
            current.Value.CodeName = current.Key;
            if (!current.Value.IsValid())
            {
                EGDebug.LogWarning("ReadVatPhamTieuThuCfg: vat pham " + current.Key + " nhap loi~");
            }
        }
    }

    /// <summary>
    /// Single-object config. If IsValid fails, the loader logs an error rather than a warning and
    /// still keeps the object.
    /// </summary>
    private void ReadHuyetChienCfg(string txt)
    {
        this.huyetChienCfg = LitJson.JsonMapper.ToObject<HuyetChienCfg>(txt);
        if (!this.huyetChienCfg.IsValid())
        {
            EGDebug.LogError("HuyetChienCfg: L?i nh?p li?u");
        }
    }

    /// <summary>
    /// Sets CodeName on each chan khi before CompareChanKhi, GetChanKhiGiaTri or
    /// GetChanKhiGiaTriNeed can look entries up by the same key.
    /// </summary>
    private void ReadChanKhiCfg(string txt)
    {
        this.chanKhiCfgs = LitJson.JsonMapper.ToObject<Dictionary<string, ChanKhiCfg>>(txt);
        foreach (KeyValuePair<string, ChanKhiCfg> current in this.chanKhiCfgs)
        {
            current.Value.CodeName = current.Key;
            if (!current.Value.IsValid())
            {
                EGDebug.LogWarning("ReadChanKhiCfg: chan khi " + current.Key + " nhap loi~");
            }
        }
    }

    /// <summary>
    /// Loads otherCfg and names each AmKhi entry after its dictionary key. Each entry is validated
    /// first, then the whole object.
    /// </summary>
    private void ReadOtherCfg(string txt)
    {
        this.otherCfg = LitJson.JsonMapper.ToObject<OtherCfg>(txt);
        foreach (KeyValuePair<string, OtherCfg.AmKhiConfig.AmKhiConfigData> current in this.otherCfg.AmKhiCfg.DAmKhi)
        {
            current.Value.CodeName = current.Key;
            if (!current.Value.IsValid())
            {
                EGDebug.LogWarning("Read AmKhiCfg: long chau " + current.Key + " nhap loi~");
            }
        }
        if (!this.otherCfg.IsValid())
        {
            EGDebug.LogWarning("ReadOtherCfg: nhap loi~");
        }
    }

    /// <summary>
    /// Loads goiVatPhamCfgs as a list of HTTPLeVat with no validity check.
    /// </summary>
    private void ReadGoiVatPham(string txt)
    {
        this.goiVatPhamCfgs = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<HTTPLeVat>>(txt);
    }

    /// <summary>
    /// List entries have no key, so warnings identify each entry by its TenHienThi.
    /// </summary>
    private void ReadGiangHoCfg(string txt)
    {
        this.giangHoCfgs = LitJson.JsonMapper.ToObject<System.Collections.Generic.List<GiangHoCfg>>(txt);
        foreach (GiangHoCfg cfg in this.giangHoCfgs)
        {
            if (!cfg.IsValid())
            {
                EGDebug.LogWarning("ReadGiangHoCfg: giang ho " + cfg.TenHienThi + " nhap loi~");
            }
        }
    }

    /// <summary>
    /// GetLevelNhanVatFromTotalExp, GetNhanVatTotalExp, GetBuffThieuLam and the comparers look
    /// characters up by these same keys.
    /// </summary>
    private void ReadNhanVatCfg(string txt)
    {
        this.nhanVatCfgs = LitJson.JsonMapper.ToObject<Dictionary<string, NhanVatCfg>>(txt);
        foreach (KeyValuePair<string, NhanVatCfg> current in this.nhanVatCfgs)
        {
            current.Value.CodeName = current.Key;
            if (!current.Value.IsValid())
            {
                EGDebug.LogWarning("ReadNhanVatCfg: nv " + current.Key + " nhap loi~");
            }
        }
    }

    /// <summary>
    /// Fills voCongCfgs, used by CompareVoCong, GetHoangKimNeed and GetDiemChienLucVoCong.
    /// </summary>
    private void ReadVoCongCfg(string txt)
    {
        this.voCongCfgs = LitJson.JsonMapper.ToObject<Dictionary<string, VoCongCfg>>(txt);
        foreach (KeyValuePair<string, VoCongCfg> current in this.voCongCfgs)
        {
            current.Value.CodeName = current.Key;
            if (!current.Value.IsValid())
            {
                EGDebug.LogWarning("ReadVoCongCfg: trang bi " + current.Key + " nhap loi~");
            }
        }
    }

    /// <summary>
    /// Fills trangBiCfgs, which has no initializer. Until this runs, GetHoangKimNeed,
    /// GetBacBanTrangBi, CompareTrangBi and GetDiemChienLucTrangBi throw NullReferenceException.
    /// </summary>
    private void ReadTrangbiCfg(string txt)
    {
        this.trangBiCfgs = LitJson.JsonMapper.ToObject<Dictionary<string, TrangBiCfg>>(txt);
        foreach (KeyValuePair<string, TrangBiCfg> current in this.trangBiCfgs)
        {
            current.Value.CodeName = current.Key;
            if (!current.Value.IsValid())
            {
                EGDebug.LogWarning("ReadTrangbiCfg: trang bi " + current.Key + " nhap loi~");
            }
        }
    }

    private bool isInited;
    /// <summary>
    /// Null until ReadAllCfg. GetRandomTenHienThi, GetRandomBotName, GetNhanVatTotalExp,
    /// GetBacBanTrangBi, GetLienMinhChiSoBuff and AmKhiGetListNguyenLieu all dereference it.
    /// </summary>
    public OtherCfg otherCfg;
    public HuyetChienCfg huyetChienCfg;
    public Dictionary<string, TrangBiCfg> trangBiCfgs;
    /// <summary>
    /// Initialized empty, so ContainsKey checks made before ReadAllCfg report a missing name
    /// instead of throwing. ReadAllCfg replaces each one with the deserialized object.
    /// </summary>
    public Dictionary<string, VoCongCfg> voCongCfgs = new Dictionary<string, VoCongCfg>();
    public Dictionary<string, NhanVatCfg> nhanVatCfgs = new Dictionary<string, NhanVatCfg>();
    public Dictionary<string, ChanKhiCfg> chanKhiCfgs = new Dictionary<string, ChanKhiCfg>();
    public LongChauCfg longChauCfgs = new LongChauCfg();
    public Dictionary<string, VatPhamTieuThuCfg> vatPhamTieuThuCfgs = new Dictionary<string, VatPhamTieuThuCfg>();
    public Dictionary<string, KimChamCfg> kimChamCfgs = new Dictionary<string, KimChamCfg>();
    public List<GiangHoCfg> giangHoCfgs = new List<GiangHoCfg>();
    public List<DanhSonTamBaoCfg> danhSonTamBaoCfgs = new List<DanhSonTamBaoCfg>();
    public List<HTTPLeVat> goiVatPhamCfgs = new List<HTTPLeVat>();
    /// <summary>
    /// Filled only by ReadAllCfg appending one entry per CRLF-separated line.
    /// </summary>
    public List<string> TextFilter = new List<string>();
    /// <summary>
    /// 51 thresholds, at indexes 0 to 50, read by GetDanhHieuDongNhanDieuKien. Entry n is the count
    /// at which GetDanhHieuDongNhanLevel reaches level n + 1. That method repeats these numbers as
    /// literals, so both must change together.
    /// </summary>
    public int[] DanhHieuDongNhanDieuKien = new int[] {
        10, 20, 30, 50, 70, 100, 130, 160, 200, 240, 280, 330, 380, 440, 500, 600,
        700, 850, 1000, 1200, 1500, 2000, 2500, 3500, 5000, 7000, 9000, 11000, 13000, 15000, 17000, 19000, 21000, 23000, 25000, 27000, 29000,
        31000, 33000, 35000, 37000, 39000, 41000, 43000, 45000, 47000, 49000, 51000, 53000, 55000, 57000
     };
    /// <summary>
    /// 48 thresholds ending at 6800, at indexes 0 to 47, with the same index-to-level relation.
    /// GetDanhHieuTanChuongLevel repeats them as literals.
    /// </summary>
    public int[] DanhHieuTanChuongDieuKien = new int[] {
        10, 20, 40, 60, 80, 100, 150, 200, 250, 300, 350, 400, 450, 500, 600, 700,
        800, 900, 1000, 1200, 1400, 1600, 1800, 2000, 2200, 2400, 2600, 2800, 3000, 3200, 3400, 3600, 3800, 4000, 4200,
        4400, 4600, 4800, 5000, 5200, 5400, 5600, 5800, 6000, 6200, 6400, 6600, 6800
     };
    /// <summary>
    /// These are compile-time constants, so their values are copied into every assembly that reads
    /// them, and a change takes effect there only after that assembly is rebuilt.
    /// </summary>
    public const int UnlockLuanKiemLevel = 5;
    public const int UnlockLuanKiemLienCumLevel = 30;
    public const int MaxLengthMailContent = 180;
    public const int MaxLengthMailNameSender = 30;
    public const int UnlockHuyetChienLevel = 11;
    public const int MaxLuotHuyetChien = 3;
    public const int UnlockDongNhanLevel = 13;
    public const int AmmountBuffAttackDongNhan = 20;
    public const int UnlockNienThuLevel = 13;
    public const int AmmountBuffAttackNienThu = 20;
    public const int UnlockHacMocNhaiLevel = 2;
    public const int LevelLienMinhUnLockHoangBang = 3;
    private static readonly Dictionary<int, int> diemMap;
    public static readonly TimeSpan TimeToUpdateDiemTichLuy;
    public static readonly TimeSpan DiemTichLuyInterval;
    public static readonly TimeSpan GioiHanThoiGianGuiTinNhan;
    private static readonly Dictionary<int, int> diemTangThuocTinh;
    public static readonly TimeSpan TimeOpenDongNhan;
    public static readonly TimeSpan TimeBetweenDongNhanBattle;
    public static readonly TimeSpan TimeOpenNienThu;
    public static readonly TimeSpan TimeBetweenNienThuBattle;
    public static readonly TimeSpan TimeBetweenMiniBossBattle;

    /// <summary>
    /// Team slots by level: 2 at level 1 or below, 3 for 2–3, 4 for 4–10, 5 for 11–15, 6 for 16–20,
    /// 7 for 21–25, and 8 above 25 (0x19).
    /// </summary>
    public static int GetMaxSlotDoiHinh(int level)
    {
        if (level > 0x19)
        {
            return 8;
        }
        if (level > 20)
        {
            return 7;
        }
        if (level > 15)
        {
            return 6;
        }
        if (level > 10)
        {
            return 5;
        }
        if (level > 3)
        {
            return 4;
        }
        if (level > 1)
        {
            return 3;
        }
        return 2;
    }

    /// <summary>
    /// Value of a refining item by its tier digit; the VK, AG and TS variants of a tier share one
    /// value. Tier 0 gives 2, and tiers 1 to 8 give 5 doubled once per tier: 5, 10, 20, up to 640.
    /// Any other code, including a tier-9 name, gives 0.
    /// </summary>
    public static int GetTinhLuyenChiSoFrom(string code)
    {
        if (((code == "VP_TinhLuyen_VK_0") || (code == "VP_TinhLuyen_AG_0")) || (code == "VP_TinhLuyen_TS_0"))
        {
            return 2;
        }
        if (((code == "VP_TinhLuyen_VK_1") || (code == "VP_TinhLuyen_AG_1")) || (code == "VP_TinhLuyen_TS_1"))
        {
            return 5;
        }
        if (((code == "VP_TinhLuyen_VK_2") || (code == "VP_TinhLuyen_AG_2")) || (code == "VP_TinhLuyen_TS_2"))
        {
            return 10;
        }
        if (((code == "VP_TinhLuyen_VK_3") || (code == "VP_TinhLuyen_AG_3")) || (code == "VP_TinhLuyen_TS_3"))
        {
            return 20;
        }
        if (((code == "VP_TinhLuyen_VK_4") || (code == "VP_TinhLuyen_AG_4")) || (code == "VP_TinhLuyen_TS_4"))
        {
            return 40;
        }
        if (((code == "VP_TinhLuyen_VK_5") || (code == "VP_TinhLuyen_AG_5")) || (code == "VP_TinhLuyen_TS_5"))
        {
            return 80;
        }
        if (((code == "VP_TinhLuyen_VK_6") || (code == "VP_TinhLuyen_AG_6")) || (code == "VP_TinhLuyen_TS_6"))
        {
            return 160;
        }
        if (((code == "VP_TinhLuyen_VK_7") || (code == "VP_TinhLuyen_AG_7")) || (code == "VP_TinhLuyen_TS_7"))
        {
            return 320;
        }
        if (((code == "VP_TinhLuyen_VK_8") || (code == "VP_TinhLuyen_AG_8")) || (code == "VP_TinhLuyen_TS_8"))
        {
            return 640;
        }
        return 0;
    }

    /// <summary>
    /// Refining points needed for the next step: 10 × 4^currEnhanceLevel for levels 0–9, multiplied
    /// by 1.5 for hang 1 or by 1 for hang 2. For example, level 3 is 640, so hang 1 needs 960. Any
    /// other hang, or a level outside 0–9, returns -1.
    /// </summary>
    public static int GetTinhLuyenChiSoNeed(int currEnhanceLevel, int hang)
    {
        float num = 1f;
        if (hang == 1)
        {
            num = 1.5f;
        }
        else if (hang == 2)
        {
            num = 1f;
        }
        else
        {
            return -1;
        }
        int num2 = -1;
        switch (currEnhanceLevel)
        {
            case 0:
                num2 = 10;
                break;

            case 1:
                num2 = 40;
                break;

            case 2:
                num2 = 160;
                break;

            case 3:
                num2 = 640;
                break;

            case 4:
                num2 = 2560;
                break;

            case 5:
                num2 = 0x2800;
                break;

            case 6:
                num2 = 0xa000;
                break;

            case 7:
                num2 = 0x28000;
                break;

            case 8:
                num2 = 0xa0000;
                break;

            case 9:
                num2 = 0x280000;
                break;

            default:
                return -1;
        }
        // Computed in float and truncated. The largest case, 2,621,440 × 1.5 = 3,932,160, is well
        // inside int.
        return (int) ((num2 * num));
    }

    /// <summary>
    /// Base factor by index (0.5, 0.6, 0.7, 0.8 for 0–3, and 1.0 for 4 or any other value), scaled
    /// by 0.67 and then reduced by 0.2 per purchase. For example, index 2 with one purchase gives
    /// about 0.7 × 0.67 − 0.2 = 0.269. Nothing clamps the result, so index 0 with two purchases
    /// gives about −0.065.
    /// </summary>
    public static float GetChiSoSucManhNguNhac(int nguNhacIndex, int soLuotMua)
    {
        float num = 1f;
        switch (nguNhacIndex)
        {
            case 0:
                num = 0.5f;
                break;

            case 1:
                num = 0.6f;
                break;

            case 2:
                num = 0.7f;
                break;

            case 3:
                num = 0.8f;
                break;

            case 4:
                num = 1f;
                break;

            default:
                num = 1f;
                break;
        }
        float num2 = 0.67f;
        num = (num * num2);
        return (num - (soLuotMua * 0.2f));
    }

    /// <summary>
    /// Integer buff per title, from 20 for DaiDoDoc down to 5 for ThuyThu. Default and unlisted
    /// values give 0. GetDanhHieuBanTauBuff returns the same figures as floats.
    /// </summary>
    public static int GetChiSoBuffBanTau(DanhHieuBanTau enumBT)
    {
        int num = 0;
        switch (enumBT)
        {
            case DanhHieuBanTau.Default:
                num = 0;
                break;

            case DanhHieuBanTau.DaiDoDoc:
                num = 20;
                break;

            case DanhHieuBanTau.DoDoc:
                num = 0x12;
                break;

            case DanhHieuBanTau.PhoDoDoc:
                num = 0x10;
                break;

            case DanhHieuBanTau.ChuanDoDoc:
                num = 0xe;
                break;

            case DanhHieuBanTau.HamTruong:
                num = 12;
                break;

            case DanhHieuBanTau.ThuyenTruong:
                num = 10;
                break;

            case DanhHieuBanTau.ThuyenPho:
                num = 8;
                break;

            case DanhHieuBanTau.HoaTieu:
                num = 7;
                break;

            case DanhHieuBanTau.ThuyThuTinhAnh:
                num = 6;
                break;

            case DanhHieuBanTau.ThuyThu:
                num = 5;
                break;
        }
        return num;
    }

    /// <summary>
    /// Title for a rank: 1 gives DaiDoDoc, then the bands 2–5, 6–25, 26–125, 126–250, 251–500,
    /// 501–750, 751–1000 and 1001–1500 give the following titles in order, and anything above 1500
    /// gives ThuyThu. A rank of 0 or below passes the ≤5 test and gives DoDoc.
    /// </summary>
    public static DanhHieuBanTau GetDanhHieuBanTauByViTri(int index)
    {
        if (index == 1)
        {
            return DanhHieuBanTau.DaiDoDoc;
        }
        if (index <= 5)
        {
            return DanhHieuBanTau.DoDoc;
        }
        if (index <= 0x19)
        {
            return DanhHieuBanTau.PhoDoDoc;
        }
        if (index <= 0x7d)
        {
            return DanhHieuBanTau.ChuanDoDoc;
        }
        if (index <= 250)
        {
            return DanhHieuBanTau.HamTruong;
        }
        if (index <= 500)
        {
            return DanhHieuBanTau.ThuyenTruong;
        }
        if (index <= 750)
        {
            return DanhHieuBanTau.ThuyenPho;
        }
        if (index <= 0x3e8)
        {
            return DanhHieuBanTau.HoaTieu;
        }
        if (index <= 0x5dc)
        {
            return DanhHieuBanTau.ThuyThuTinhAnh;
        }
        return DanhHieuBanTau.ThuyThu;
    }

    /// <summary>
    /// Inverse of GetNhanVatTotalExp. It walks otherCfg.NhanVatMaxExp, scaling each level's
    /// requirement by the character's HeSoExp, until the running total exceeds totalExp. It returns
    /// the level, with newExp as progress within that level and newExpMax as that level's
    /// requirement. An unknown name returns -1 with both outputs 0. It goes through instance, and
    /// NhanVatMaxExp needs an entry for every level the total can reach.
    /// </summary>
    public static int GetLevelNhanVatFromTotalExp(string nvCodeName, long totalExp, out long newExp, out long newExpMax)
    {
        NhanVatCfg cfg = null;
        if (instance.nhanVatCfgs.TryGetValue(nvCodeName, out cfg))
        {
            long num = 0L;
            long num2 = 0L;
            int index = 0;
            // Example with requirements 100 and 200, HeSoExp 1 and totalExp 250: after one pass
            // num is 100 and index is 1; after the second, num is 300 and index is 2, which
            // exceeds 250 and stops. The loop always runs once, so totalExp 0 gives level 1.
            for (index = 0; num <= totalExp; index++)
            {
                float num4 = instance.otherCfg.NhanVatMaxExp[index];
                num2 = (long) (num4 * cfg.HeSoExp);
                num += num2;
            }
            newExpMax = num2;
            // num2 is the last requirement added, so totalExp + num2 − num is the experience past
            // the start of that level: 250 + 200 − 300 = 150 in the example above.
            newExp = (totalExp + num2) - num;
            return index;
        }
        newExp = 0L;
        newExpMax = 0L;
        return -1;
    }

    public static int GetCostResetTurnNhiemVuGH()
    {
        return 5;
    }

    public static int GetVipEnableResetTurnNhiemVuGiangHoByVang()
    {
        return 3;
    }

    public static int GetVipEnableDanhNhanhGiangHo()
    {
        return 3;
    }

    /// <summary>
    /// Gold to skip the rest of the wait. The VIP wait is cut into five equal parts, and the cost
    /// is the remaining minutes divided by the part length, plus one. For example, at VIP 3 the
    /// wait is 40 minutes and a part is 8; after 10 minutes, 30 remain, so the cost is 30 / 8 + 1 =
    /// 4. The cost is 0 once duration reaches the wait.
    /// </summary>
    public static int GetCostDanhNhanhGiangHo(int vip, TimeSpan duration)
    {
        TimeSpan span = GetTimeWaitForResetLuotDanhNhanhByVip(vip);
        if (duration >= span)
        {
            return 0;
        }
        // Below VIP 3 the wait is a day (1440 minutes), so a part is 288 minutes. At duration 0
        // every tier costs 5 + 1 = 6.
        int num = ((int) span.TotalMinutes) / 5;
        int num2 = (int) (span - duration).TotalMinutes;
        return ((num2 / num) + 1);
    }

    /// <summary>
    /// Wait by VIP: a day below 3, 40 minutes for 3–5, 20 for 6–8, 10 for 9–11, 5 for 12, and zero
    /// from 13 up, which makes GetCostDanhNhanhGiangHo return 0. VIPs below 3 return before the
    /// array is indexed.
    /// </summary>
    public static TimeSpan GetTimeWaitForResetLuotDanhNhanhByVip(int vip)
    {
        int[] numArray = new int[] { 0, 0, 0, 40, 40, 40, 20, 20, 20, 10, 10, 10, 5, 0 };
        if (vip < 3)
        {
            return TimeSpan.FromDays(1.0);
        }
        if (vip > 13)
        {
            return TimeSpan.FromMinutes((double) numArray[13]);
        }
        return TimeSpan.FromMinutes((double) numArray[vip]);
    }

    public static int GetMaxLuotDanhNhanhGiangHo()
    {
        return 10;
    }

    /// <summary>
    /// Points for a final rank, increased by heso. The base is the value of the last diemMap entry
    /// whose key is below thuHang, in the order the static constructor added them. For example,
    /// rank 12 with heso 0.5 picks key 10 (335) and returns 335 + (int)167.5 = 502. Ranks below 1
    /// return 0 before the lookup; rank 1 matches key 0 and gets 840.
    /// </summary>
    public static int GetDiemThuong(int thuHang, float heso)
    {
        if (thuHang < 1)
        {
            return 0;
        }
        // Last with a predicate throws InvalidOperationException when nothing matches. Any thuHang
        // of 1 or more matches key 0.
        int num = Enumerable.Last<KeyValuePair<int, int>>(diemMap, e => e.Key < thuHang).Value;
        // The heso part is truncated on its own before being added, so heso −1 gives 0 and larger
        // negatives give a negative total.
        return (num + ((int) (num * heso)));
    }

    /// <summary>
    /// Fixed reward figures by bracket, from 100 for the widest bracket up to 800 for first place.
    /// None of them reads any state.
    /// </summary>
    public static int GetLuanKiemRewardTop1000()
    {
        return 100;
    }

    public static int GetLuanKiemRewardTop500()
    {
        return 200;
    }

    public static int GetLuanKiemRewardTop200()
    {
        return 300;
    }

    public static int GetLuanKiemRewardTop100()
    {
        return 400;
    }

    public static int GetLuanKiemRewardTop50()
    {
        return 500;
    }

    public static int GetLuanKiemRewardTop10()
    {
        return 600;
    }

    public static int GetLuanKiemRewardTop1()
    {
        return 800;
    }

    /// <summary>
    /// Attempts by VIP: 6 up to VIP 2 (negatives included), then VIP + 4 from VIP 3 to 12 (7 to
    /// 16), and 17 from VIP 13 up.
    /// </summary>
    public static int GetLuotLuanKiemByVip(int vip)
    {
        if (vip <= 2)
        {
            return 6;
        }
        if (vip == 3)
        {
            return 7;
        }
        if (vip == 4)
        {
            return 8;
        }
        if (vip == 5)
        {
            return 9;
        }
        if (vip == 6)
        {
            return 10;
        }
        if (vip == 7)
        {
            return 11;
        }
        if (vip == 8)
        {
            return 12;
        }
        if (vip == 9)
        {
            return 13;
        }
        if (vip == 10)
        {
            return 14;
        }
        if (vip == 11)
        {
            return 15;
        }
        if (vip == 12)
        {
            return 0x10;
        }
        if (vip >= 13)
        {
            return 0x11;
        }
        return 6;
    }

    /// <summary>
    /// Limit by VIP: 30 up to VIP 1, 40 at VIP 2, then 40 + 5 × VIP from VIP 3 (55) to VIP 13
    /// (105), and 105 above that.
    /// </summary>
    public static int GetMaxBangHuuByVip(int vip)
    {
        if (vip <= 1)
        {
            return 30;
        }
        if (vip == 2)
        {
            return 40;
        }
        if (vip == 3)
        {
            return 0x37;
        }
        if (vip == 4)
        {
            return 60;
        }
        if (vip == 5)
        {
            return 0x41;
        }
        if (vip == 6)
        {
            return 70;
        }
        if (vip == 7)
        {
            return 0x4b;
        }
        if (vip == 8)
        {
            return 80;
        }
        if (vip == 9)
        {
            return 0x55;
        }
        if (vip == 10)
        {
            return 90;
        }
        if (vip == 11)
        {
            return 0x5f;
        }
        if (vip == 12)
        {
            return 100;
        }
        if (vip == 13)
        {
            return 0x69;
        }
        return 0x69;
    }

    /// <summary>
    /// Limit by VIP: 10 up to VIP 2, then 5 × VIP from VIP 3 (15) to VIP 13 (65), and 65 beyond.
    /// </summary>
    public static int GetMaxChuYByVip(int vip)
    {
        if (vip <= 2)
        {
            return 10;
        }
        if (vip == 3)
        {
            return 15;
        }
        if (vip == 4)
        {
            return 20;
        }
        if (vip == 5)
        {
            return 25;
        }
        if (vip == 6)
        {
            return 30;
        }
        if (vip == 7)
        {
            return 0x23;
        }
        if (vip == 8)
        {
            return 40;
        }
        if (vip == 9)
        {
            return 0x2d;
        }
        if (vip == 10)
        {
            return 50;
        }
        if (vip == 11)
        {
            return 0x37;
        }
        if (vip == 12)
        {
            return 60;
        }
        if (vip == 13)
        {
            return 0x41;
        }
        return 0x41;
    }

    /// <summary>
    /// For a ladder rank, returns the best rank that may be challenged. The outputs give the
    /// allowed gap between candidate ranks (min_step to max_step) and how many candidates to offer
    /// above and below. Bands widen as ranks grow: ranks 11–12 allow steps of 1, 51–100 steps of
    /// 2–4, and above 5000 steps of 80–200.
    /// </summary>
    public static int GetMaxHangKhieuChien(int thuHang, out int min_step, out int max_step, out int num_above, out int num_under)
    {
        // At rank 10 or better, the result is thuHang − 1 with no candidates above, so rank 1
        // returns 0. From rank 11 on, every band returns thuHang − num_above × max_step; for
        // example, rank 80 gives 80 − 4 × 4 = 64.
        if (thuHang <= 10)
        {
            min_step = 1;
            max_step = 1;
            num_above = 0;
            num_under = 5;
            return (thuHang - 1);
        }
        if (thuHang <= 12)
        {
            min_step = 1;
            max_step = 1;
            num_above = 2;
            num_under = 5;
            return (thuHang - 2);
        }
        if (thuHang <= 14)
        {
            min_step = 1;
            max_step = 2;
            num_above = 2;
            num_under = 5;
            return (thuHang - 4);
        }
        if (thuHang <= 0x10)
        {
            min_step = 1;
            max_step = 2;
            num_above = 2;
            num_under = 5;
            return (thuHang - 4);
        }
        if (thuHang <= 20)
        {
            min_step = 1;
            max_step = 2;
            num_above = 3;
            num_under = 5;
            return (thuHang - 6);
        }
        if (thuHang <= 50)
        {
            min_step = 1;
            max_step = 3;
            num_above = 3;
            num_under = 5;
            return (thuHang - (num_above * max_step));
        }
        if (thuHang <= 100)
        {
            min_step = 2;
            max_step = 4;
            num_above = 4;
            num_under = 5;
            return (thuHang - (num_above * max_step));
        }
        if (thuHang <= 200)
        {
            min_step = 2;
            max_step = 6;
            num_above = 5;
            num_under = 5;
            return (thuHang - (num_above * max_step));
        }
        if (thuHang <= 500)
        {
            min_step = 6;
            max_step = 12;
            num_above = 5;
            num_under = 5;
            return (thuHang - (num_above * max_step));
        }
        if (thuHang <= 0x3e8)
        {
            min_step = 12;
            max_step = 20;
            num_above = 6;
            num_under = 5;
            return (thuHang - (num_above * max_step));
        }
        if (thuHang <= 0x7d0)
        {
            min_step = 0x10;
            max_step = 40;
            num_above = 6;
            num_under = 5;
            return (thuHang - (num_above * max_step));
        }
        if (thuHang <= 0x1388)
        {
            min_step = 40;
            max_step = 0x64;
            num_above = 6;
            num_under = 5;
            return (thuHang - (num_above * max_step));
        }
        min_step = 80;
        max_step = 200;
        num_above = 6;
        num_under = 5;
        return (thuHang - (num_above * max_step));
    }

    /// <summary>
    /// Rewards by star count. At 5 or more: 1 ruong. At 15 or more: 2 ruong and 1 khoa. At 30 or
    /// more: 2 and 2. At 45 (0x2d) or more: also 5 vang. Below 5 all three are 0, and every path
    /// sets all three outputs.
    /// </summary>
    public static void GetPhanThuongHuyetChien(int sao, out int ruong, out int khoa, out int vang)
    {
        if (sao >= 0x2d)
        {
            ruong = 2;
            khoa = 2;
            vang = 5;
        }
        else if (sao >= 30)
        {
            ruong = 2;
            khoa = 2;
            vang = 0;
        }
        else if (sao >= 15)
        {
            ruong = 2;
            khoa = 1;
            vang = 0;
        }
        else if (sao >= 5)
        {
            ruong = 1;
            khoa = 0;
            vang = 0;
        }
        else
        {
            ruong = 0;
            khoa = 0;
            vang = 0;
        }
    }

    /// <summary>
    /// Star multiplier for opponent class 1–3: 3, 2 and 1 respectively. Any other class gives 0.
    /// </summary>
    public static int GetBoiSoSaoFromOpponentClass(int OpCls)
    {
        if ((OpCls > 3) || (OpCls < 1))
        {
            return 0;
        }
        return (4 - OpCls);
    }

    /// <summary>
    /// Bonus for a star count, from the last diemTangThuocTinh entry whose key is at most sao. For
    /// example, sao 21 picks key 20 and returns 10, and sao 290 returns 70. Below 2 stars the
    /// result is 0.
    /// </summary>
    public static int GetChiSoTangThuocTinhFromSao(int sao)
    {
        if (sao < 2)
        {
            return 0;
        }
        if (sao > 290)
        {
            // Past 290 the bonus is 70 + (sao − 290) / 5 + 1 with integer division: sao 291 gives
            // 71 and sao 300 gives 73.
            return (diemTangThuocTinh[290] + (((sao - 290) / 5) + 1));
        }
        // sao is at least 2 here and the smallest key is 2, so Last always finds a match.
        return Enumerable.Last<KeyValuePair<int, int>>(diemTangThuocTinh, delegate (KeyValuePair<int, int> e)
        {
            return e.Key <= sao;
        }).Value;
    }

    /// <summary>
    /// Each of these three returns its fixed number both as the result and through sao: 3, 15 and
    /// 30.
    /// </summary>
    public static int GetChiSoTangThuocTinh1(out int sao)
    {
        sao = 3;
        return 3;
    }

    public static int GetChiSoTangThuocTinh2(out int sao)
    {
        sao = 15;
        return 15;
    }

    public static int GetChiSoTangThuocTinh3(out int sao)
    {
        sao = 30;
        return 30;
    }

    /// <summary>
    /// This conversion and the next are exact inverses with an offset of 9.
    /// </summary>
    public static int GetDanhSonIndexFromGiangHoIndex(int giangHoIndex)
    {
        return (giangHoIndex - 9);
    }

    public static int GetGiangHoIdxFromDanhSonIdx(int danhSonIdx)
    {
        return (danhSonIdx + 9);
    }

    /// <summary>
    /// Two points per HacMocLenh, with no cap.
    /// </summary>
    public static int GetBuffPropPerHacMocLenh(int hacMocLenh)
    {
        return (hacMocLenh * 2);
    }

    /// <summary>
    /// Stat for a ThatTinh step, cycling Cong, NoiLuc, Thu, Mau every four steps: 1, 5 and 9 give
    /// Cong; 2, 6 and 10 give NoiLuc. Values outside 1–10, including 0, give NoiLuc.
    /// </summary>
    public static ChiSoCoBan GetDiemCongThatTinh(int thatTinh)
    {
        switch (thatTinh)
        {
            case 1:
                return ChiSoCoBan.Cong;

            case 2:
                return ChiSoCoBan.NoiLuc;

            case 3:
                return ChiSoCoBan.Thu;

            case 4:
                return ChiSoCoBan.Mau;

            case 5:
                return ChiSoCoBan.Cong;

            case 6:
                return ChiSoCoBan.NoiLuc;

            case 7:
                return ChiSoCoBan.Thu;

            case 8:
                return ChiSoCoBan.Mau;

            case 9:
                return ChiSoCoBan.Cong;

            case 10:
                return ChiSoCoBan.NoiLuc;
        }
        return ChiSoCoBan.NoiLuc;
    }

    /// <summary>
    /// A base by hang (30 for hang 1, 15 for hang 2, 5 for hangs 3 and 4, 30 for any other) plus 15
    /// per tanhon_Lvl. For example, hang 2 at level 3 needs 15 + 45 = 60.
    /// </summary>
    public static int GetTanHonNeed(int hang, int tanhon_Lvl)
    {
        int num = 30;
        switch (hang)
        {
            case 1:
                num = 30;
                break;

            case 2:
                num = 15;
                break;

            case 3:
                num = 5;
                break;

            case 4:
                num = 5;
                break;
        }
        return (num + (tanhon_Lvl * 15));
    }

    /// <summary>
    /// Stat per KhauQuyet level: 3 for Cong, 2 for Thu, 6 for Mau and 8 for NoiLuc. Any other stat
    /// type gives 0.
    /// </summary>
    public static int GetKhauQuyetChiSo(ChiSoCoBan loai, int lvl)
    {
        switch (loai)
        {
            case ChiSoCoBan.Cong:
                return (lvl * 3);

            case ChiSoCoBan.Thu:
                return (lvl * 2);

            case ChiSoCoBan.Mau:
                return (lvl * 6);

            case ChiSoCoBan.NoiLuc:
                return (lvl * 8);
        }
        return 0;
    }

    public static int GetKhauQuyetExp(int lvl)
    {
        return (lvl * 4);
    }

    /// <summary>
    /// Experience given as material. With isHon: 4, 3, 2, 1 for hang 1–4. Without: 72, 27, 6, 1. A
    /// hang outside 1–4 gives 0 in both cases.
    /// </summary>
    public static int GetKhauQuyetExpFrom(int hang, bool isHon)
    {
        if (isHon)
        {
            switch (hang)
            {
                case 1:
                    return 4;

                case 2:
                    return 3;

                case 3:
                    return 2;

                case 4:
                    return 1;
            }
        }
        else
        {
            switch (hang)
            {
                case 1:
                    return 0x48;

                case 2:
                    return 0x1b;

                case 3:
                    return 6;

                case 4:
                    return 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Total potential: 12 per character level, plus UongTraTiemLuc, plus 75 (0x4b) per
    /// ThemHonTiemLucLevel. For example, level 50 with 30 and 2 gives 600 + 30 + 150 = 780.
    /// </summary>
    public static int GetTotalTiemLuc(HTTPGetUserInfoResponse.nhanvat nv)
    {
        return ((((nv.Level * 12) + nv.UongTraTiemLuc) + (nv.ThemHonTiemLucLevel * 0x4b)));
    }

    /// <summary>
    /// Unspent potential: the total minus the points in Cong, Thu, Mau and Noicong. It is not
    /// clamped, so allocating more than the total gives a negative number.
    /// </summary>
    public static int GetTiemLucConLai(HTTPGetUserInfoResponse.nhanvat nv)
    {
        int totalTiemLuc = GetTotalTiemLuc(nv);
        return (totalTiemLuc - ((((nv.Cong + nv.Thu) + nv.Mau) + nv.Noicong)));
    }

    public static TimeSpan GetTimeRemoveMail()
    {
        return new TimeSpan(7, 0, 0, 0);
    }

    /// <summary>
    /// Duration by canhGioi: 2, 6, 12, 18 and 24 hours for 0–4. Any other value, negatives
    /// included, gets 24 hours.
    /// </summary>
    public static TimeSpan GetTimeLuyenKhi(int canhGioi)
    {
        switch (canhGioi)
        {
            case 0:
                return new TimeSpan(2, 0, 0);

            case 1:
                return new TimeSpan(6, 0, 0);

            case 2:
                return new TimeSpan(12, 0, 0);

            case 3:
                return new TimeSpan(0x12, 0, 0);

            case 4:
                return new TimeSpan(0x18, 0, 0);
        }
        return new TimeSpan(0x18, 0, 0);
    }

    /// <summary>
    /// Silver by canhGioi: 8000, 20000, 30000, 40000 and 60000 for 0–4, and 60000 otherwise.
    /// </summary>
    public static int GetBacLuyenKhi(int canhGioi)
    {
        switch (canhGioi)
        {
            case 0:
                return 0x1f40;

            case 1:
                return 20000;

            case 2:
                return 30000;

            case 3:
                return 40000;

            case 4:
                return 60000;
        }
        return 60000;
    }

    public static int GetVangLuyenKhi()
    {
        return 100;
    }

    /// <summary>
    /// Total experience earned: current_exp plus the scaled requirement of each completed level,
    /// using NhanVatMaxExp entries 0 to level − 2 times HeSoExp. For example, with requirements 100
    /// and 200 and HeSoExp 1, level 2 with 150 gives 250, which GetLevelNhanVatFromTotalExp turns
    /// back into level 2 and 150. Unknown names give 0, and level 1 or below gives current_exp
    /// unchanged.
    /// </summary>
    public long GetNhanVatTotalExp(string name, int level, long current_exp)
    {
        if (!this.nhanVatCfgs.ContainsKey(name))
        {
            return 0L;
        }
        long num = current_exp;
        for (int i = 1; i < level; i++)
        {
            float num3 = this.otherCfg.NhanVatMaxExp[i - 1];
            float heSoExp = this.nhanVatCfgs[name].HeSoExp;
            // Each level's amount is truncated to long separately, the same way
            // GetLevelNhanVatFromTotalExp does it, so the two agree.
            num += (long) (num3 * heSoExp);
        }
        return num;
    }

    /// <summary>
    /// Adds a fixed amount by the chan khi's Hang to exp: 120, 90, 60, 30 for 1–4 and 0 for any
    /// other. An unknown name returns exp unchanged.
    /// </summary>
    public int GetChanKhiGiaTri(string name, int exp)
    {
        if (!this.chanKhiCfgs.ContainsKey(name))
        {
            return exp;
        }
        int num = 0;
        switch (this.chanKhiCfgs[name].Hang)
        {
            case 1:
                num = 120;
                break;

            case 2:
                num = 90;
                break;

            case 3:
                num = 60;
                break;

            case 4:
                num = 30;
                break;
        }
        return (num + exp);
    }

    /// <summary>
    /// Value needed at a level: a base that doubles with each level. Hang 1 bases are 2400 (0x960)
    /// for CK_SongThuocTinh, 1920 (0x780) for the four named ones and 960 for the rest; hangs 2, 3
    /// and 4 use 480, 240 and 120, and any other hang keeps 120. For example, hang 2 at level 4
    /// needs 480 × 2³ = 3840. Unknown names, or levels of 0 or below, return 100,000,000.
    /// </summary>
    public int GetChanKhiGiaTriNeed(string name, int level)
    {
        if (!this.chanKhiCfgs.ContainsKey(name) || (level <= 0))
        {
            return 100000000;
        }
        int num = 120;
        switch (this.chanKhiCfgs[name].Hang)
        {
            case 1:
                if (name == "CK_SongThuocTinh")
                {
                    num = 0x960;
                }
                else if ((((name == "CK_HuyThien") || (name == "CK_TeThien")) || (name == "CK_HoThien")) || (name == "CK_VanThien"))
                {
                    num = 0x780;
                }
                else
                {
                    num = 960;
                }
                break;

            case 2:
                num = 480;
                break;

            case 3:
                num = 240;
                break;

            case 4:
                num = 120;
                break;
        }
        // 2400 × 2^20 already exceeds int.MaxValue, so levels for the largest base must stay below
        // 21 for the cast to hold the value.
        int num2 = (int) (num * Math.Pow(2.0, (double) (level - 1)));
        return num2;
    }

    public int GetMonPhaiLevelUnlockLuyenKhi()
    {
        return 0x13;
    }

    /// <summary>
    /// Character level that opens a slot: 50 + 15 × slot, so slot 0 opens at 50 and slot 2 at 80.
    /// </summary>
    public int GetNhanVatLevelUnlockChanKhiSlot(int slot)
    {
        return (50 + (15 * slot));
    }

    /// <summary>
    /// Amount needed. trangBiCfgs is checked first, so a name present in both dictionaries uses the
    /// equipment figures. Equipment: TrangSuc needs 110 at hang 1 and 100 otherwise; other kinds
    /// need 100 and 85. Vo cong: DaThe needs 80/70, KiemPhap 100/90, and PhuTro 240/220 when CoSo2
    /// or TangTruong2 is above 0 and 120/110 otherwise; the first figure is for hang 1. Other kinds
    /// and unknown names get 999999 (0xf423f).
    /// </summary>
    public int GetHoangKimNeed(string name)
    {
        if (this.trangBiCfgs.ContainsKey(name))
        {
            TrangBiCfg cfg = this.trangBiCfgs[name];
            if (cfg.Loai == LoaiTrangBi.TrangSuc)
            {
                if (cfg.Hang == 1)
                {
                    return 0x6e;
                }
                return 100;
            }
            if (cfg.Hang == 1)
            {
                return 100;
            }
            return 0x55;
        }
        if (this.voCongCfgs.ContainsKey(name))
        {
            VoCongCfg cfg2 = this.voCongCfgs[name];
            if (cfg2.LoaiVoCong == LoaiVoCong.DaThe)
            {
                if (cfg2.Hang == 1)
                {
                    return 80;
                }
                return 70;
            }
            if (cfg2.LoaiVoCong == LoaiVoCong.KiemPhap)
            {
                if (cfg2.Hang == 1)
                {
                    return 100;
                }
                return 90;
            }
            if (cfg2.LoaiVoCong == LoaiVoCong.PhuTro)
            {
                if ((cfg2.CoSo2 > 0f) || (cfg2.TangTruong2 > 0f))
                {
                    if (cfg2.Hang == 1)
                    {
                        return 240;
                    }
                    return 220;
                }
                if (cfg2.Hang == 1)
                {
                    return 120;
                }
                return 110;
            }
            return 0xf423f;
        }
        return 0xf423f;
    }

    /// <summary>
    /// Builds a name from the otherCfg prefix and suffix lists. num modulo the suffix count picks
    /// the suffix, and num divided by that count, modulo the prefix count, picks the prefix. For
    /// example, with 3 prefixes and 4 suffixes, num 9 gives suffix 1 and prefix (9 / 4) % 3 = 2.
    /// Both lists must be non-empty because their counts are divisors.
    /// </summary>
    public string GetRandomTenHienThi(int num)
    {
        int num2 = this.otherCfg.TenHienThiTienTo.Count;
        int num3 = this.otherCfg.TenHienThiHauTo.Count;
        int index = (num / num3) % num2;
        int num5 = num % num3;
        if ((index >= num2) || (num5 >= num3))
        {
            return string.Empty;
        }
        return ((this.otherCfg.TenHienThiTienTo[index] + " ") + this.otherCfg.TenHienThiHauTo[num5]);
    }

    /// <summary>
    /// Puts a bot prefix, chosen by num modulo BotTienTo.Count, before the display name built from
    /// the same num. BotTienTo must not be empty.
    /// </summary>
    public string GetRandomBotName(int num)
    {
        int count = this.otherCfg.BotTienTo.Count;
        int index = num % count;
        return (this.otherCfg.BotTienTo[index] + " " + this.GetRandomTenHienThi(num));
    }

    /// <summary>
    /// Factor from a 31-entry table. Level 1 reads the first entry (25) and level 31 the last
    /// (24000). Level 0 or below returns 1, and levels above 31 stay at 24000.
    /// </summary>
    public int GetHeSoBacDenLong(int level)
    {
        int[] numArray = new int[] { 
            25, 28, 30, 33, 35, 55, 70, 85, 100, 115, 198, 227, 257, 287, 317, 415, 
            610, 806, 998, 1195, 1660, 2230, 2800, 3370, 3940, 6780, 9792, 12806, 15821, 17433, 24000
         };
        if ((level - 1) < 0)
        {
            return 1;
        }
        if ((level - 1) >= numArray.Length)
        {
            return numArray[numArray.Length - 1];
        }
        return numArray[level - 1];
    }

    /// <summary>
    /// Silver reward: 10 × (level + 4)³. Level 1 gives 1250 and level 6 gives 10000.
    /// </summary>
    public int GetBacThuongLenLevel(int level)
    {
        int num = level + 4;
        return (((num * num) * num) * 10);
    }

    public int GetVangThuongLenLevel(int level)
    {
        return 10;
    }

    /// <summary>
    /// Sell price: a base by Hang (8000 for 4, 40000 for 3, 200000 for 2, 0 for any other), plus
    /// otherCfg's upgrade cost for level − 1 when level is above 2. Unknown names give 0.
    /// </summary>
    public int GetBacBanTrangBi(string name, int level)
    {
        if (!this.trangBiCfgs.ContainsKey(name))
        {
            return 0;
        }
        TrangBiCfg cfg = this.trangBiCfgs[name];
        int num = 0;
        switch (cfg.Hang)
        {
            case 4:
                num = 0x1f40;
                break;

            case 3:
                num = 0x9c40;
                break;

            case 2:
                num = 200000;
                break;
        }
        int num2 = 0;
        if (level > 2)
        {
            num2 = this.otherCfg.GetUpgradeTrangBiCost(name, level - 1);
        }
        int num3 = num + num2;
        return num3;
    }

    /// <summary>
    /// Count needed to reach level + 1. Inside the array it is a table read; beyond it, each extra
    /// level adds 2000 after 57000. For example, level 50 gives 57000 and level 51 gives 59000, the
    /// count at which GetDanhHieuDongNhanLevel reaches 52. A negative level indexes the array and
    /// throws.
    /// </summary>
    public int GetDanhHieuDongNhanDieuKien(int level)
    {
        if (level < this.DanhHieuDongNhanDieuKien.Length)
        {
            return this.DanhHieuDongNhanDieuKien[level];
        }
        int num = (((level - this.DanhHieuDongNhanDieuKien.Length) + 1) * 0x7d0) + 57000;
        return num;
    }

    /// <summary>
    /// Title level for a count, using the DanhHieuDongNhanDieuKien thresholds as literals. Level n
    /// is reached once soLan reaches entry n − 1, so 10–19 gives 1 and 1500–1999 gives 21. Counts
    /// below 10, negatives included, give 0.
    /// </summary>
    public int GetDanhHieuDongNhanLevel(int soLan)
    {
        if (soLan < 10)
        {
            return 0;
        }
        if (soLan < 20)
        {
            return 1;
        }
        if (soLan < 30)
        {
            return 2;
        }
        if (soLan < 50)
        {
            return 3;
        }
        if (soLan < 70)
        {
            return 4;
        }
        if (soLan < 100)
        {
            return 5;
        }
        if (soLan < 130)
        {
            return 6;
        }
        if (soLan < 160)
        {
            return 7;
        }
        if (soLan < 200)
        {
            return 8;
        }
        if (soLan < 240)
        {
            return 9;
        }
        if (soLan < 280)
        {
            return 10;
        }
        if (soLan < 330)
        {
            return 11;
        }
        if (soLan < 380)
        {
            return 12;
        }
        if (soLan < 440)
        {
            return 13;
        }
        if (soLan < 500)
        {
            return 14;
        }
        if (soLan < 600)
        {
            return 15;
        }
        if (soLan < 700)
        {
            return 0x10;
        }
        if (soLan < 850)
        {
            return 0x11;
        }
        if (soLan < 0x3e8)
        {
            return 0x12;
        }
        if (soLan < 0x4b0)
        {
            return 0x13;
        }
        if (soLan < 0x5dc)
        {
            return 20;
        }
        if (soLan < 0x7d0)
        {
            return 0x15;
        }
        if (soLan < 2500)
        {
            return 22;
        }
        if (soLan < 3500)
        {
            return 23;
        }
        if (soLan < 5000)
        {
            return 24;
        }
        if (soLan < 7000)
        {
            return 25;
        }
        if (soLan < 9000)
        {
            return 26;
        }
        if (soLan < 11000)
        {
            return 27;
        }
        if (soLan < 13000)
        {
            return 28;
        }
        if (soLan < 15000)
        {
            return 29;
        }
        if (soLan < 17000)
        {
            return 30;
        }
        if (soLan < 19000)
        {
            return 31;
        }
        if (soLan < 21000)
        {
            return 32;
        }
        if (soLan < 23000)
        {
            return 33;
        }
        if (soLan < 25000)
        {
            return 34;
        }
        if (soLan < 27000)
        {
            return 35;
        }
        if (soLan < 29000)
        {
            return 36;
        }
        if (soLan < 31000)
        {
            return 37;
        }
        if (soLan < 33000)
        {
            return 38;
        }
        if (soLan < 35000)
        {
            return 39;
        }
        if (soLan < 37000)
        {
            return 40;
        }
        if (soLan < 39000)
        {
            return 41;
        }
        if (soLan < 41000)
        {
            return 42;
        }
        if (soLan < 43000)
        {
            return 43;
        }
        if (soLan < 45000)
        {
            return 44;
        }
        if (soLan < 47000)
        {
            return 45;
        }
        if (soLan < 49000)
        {
            return 46;
        }
        if (soLan < 51000)
        {
            return 47;
        }
        if (soLan < 53000)
        {
            return 48;
        }
        if (soLan < 55000)
        {
            return 49;
        }
        if (soLan < 57000)
        {
            return 50;
        }
        // Beyond 57000 each further 2000 adds a level: 57000 gives 51, and 60999 gives 52.
        int num = ((int) Math.Floor((soLan - 57000.0) / 2000.0)) + 51;
        return num;
    }

    /// <summary>
    /// TanChuong version: a table read for 0–47, then 200 more per level after 6800, so level 48
    /// needs 7000. A negative level throws, as in the DongNhan version.
    /// </summary>
    public int GetDanhHieuTanChuongDieuKien(int level)
    {
        if (level < this.DanhHieuTanChuongDieuKien.Length)
        {
            return this.DanhHieuTanChuongDieuKien[level];
        }
        int num = (((level - this.DanhHieuTanChuongDieuKien.Length) + 1) * 200) + 6800;
        return num;
    }

    /// <summary>
    /// Maps TanChuong counts to levels the same way: 10–19 gives 1, 900–999 gives 18, 1000–1199
    /// gives 19, and 6600–6799 gives 47.
    /// </summary>
    public int GetDanhHieuTanChuongLevel(int soLan)
    {
        if (soLan < 10)
        {
            return 0;
        }
        if (soLan < 20)
        {
            return 1;
        }
        if (soLan < 40)
        {
            return 2;
        }
        if (soLan < 60)
        {
            return 3;
        }
        if (soLan < 80)
        {
            return 4;
        }
        if (soLan < 100)
        {
            return 5;
        }
        if (soLan < 150)
        {
            return 6;
        }
        if (soLan < 200)
        {
            return 7;
        }
        if (soLan < 250)
        {
            return 8;
        }
        if (soLan < 300)
        {
            return 9;
        }
        if (soLan < 350)
        {
            return 10;
        }
        if (soLan < 400)
        {
            return 11;
        }
        if (soLan < 450)
        {
            return 12;
        }
        if (soLan < 500)
        {
            return 13;
        }
        if (soLan < 600)
        {
            return 14;
        }
        if (soLan < 700)
        {
            return 15;
        }
        if (soLan < 800)
        {
            return 0x10;
        }
        if (soLan < 900)
        {
            return 0x11;
        }
        if (soLan < 0x3e8)
        {
            return 0x12;
        }
        if (soLan < 0x4b0)
        {
            return 0x13;
        }
        if (soLan < 0x578)
        {
            return 20;
        }
        if (soLan < 0x640)
        {
            return 0x15;
        }
        if (soLan < 0x708)
        {
            return 0x16;
        }
        if (soLan < 0x7d0)
        {
            return 0x17;
        }
        if (soLan < 0x898)
        {
            return 0x18;
        }
        if (soLan < 0x960)
        {
            return 0x19;
        }
        if (soLan < 0xa28)
        {
            return 0x1a;
        }
        if (soLan < 0xaf0)
        {
            return 0x1b;
        }
        if (soLan < 0xbb8)
        {
            return 0x1c;
        }
        if (soLan < 0xc80)
        {
            return 0x1d;
        }
        if (soLan < 0xd48)
        {
            return 30;
        }
        if (soLan < 0xe10)
        {
            return 0x1f;
        }
        if (soLan < 0xed8)
        {
            return 0x20;
        }
        if (soLan < 0xfa0)
        {
            return 0x21;
        }
        if (soLan < 0x1068)
        {
            return 0x22;
        }
        if (soLan < 0x1130)
        {
            return 0x23;
        }
        if (soLan < 0x11f8)
        {
            return 0x24;
        }
        if (soLan < 0x12c0)
        {
            return 0x25;
        }
        if (soLan < 0x1388)
        {
            return 0x26;
        }
        if (soLan < 0x1450)
        {
            return 0x27;
        }
        if (soLan < 0x1518)
        {
            return 40;
        }
        if (soLan < 0x15e0)
        {
            return 0x29;
        }
        if (soLan < 0x16a8)
        {
            return 0x2a;
        }
        if (soLan < 6000)
        {
            return 43;
        }
        if (soLan < 6200)
        {
            return 44;
        }
        if (soLan < 6400)
        {
            return 45;
        }
        if (soLan < 6600)
        {
            return 46;
        }
        if (soLan < 6800)
        {
            return 47;
        }
        // Beyond 6800 every 200 adds a level: 6800 gives 48 and 7000 gives 49, matching
        // GetDanhHieuTanChuongDieuKien(48).
        int num = ((int) Math.Floor((soLan - 6800.0) / 200.0)) + 48;
        return num;
    }

    /// <summary>
    /// Title level from a ladder rank; the level falls as the rank number grows. Ranks 1–46 give
    /// 100 − hang (99 down to 54), 47–48 give 53, and 49–52 give 52. After that come slower bands
    /// using integer division: rank 53 gives 40 + 47 / 4 = 51, rank 101 gives 20 + 399 / 20 = 39,
    /// and rank 1001 gives 2 + 7999 / 1000 = 9. Ranks 9001–9900 give 1, anything beyond gives 0,
    /// and a rank of 0 or below gives 100 or more.
    /// </summary>
    public int GetDanhHieuLuanKiemLevel(int hang)
    {
        if (hang <= 0x2e)
        {
            return (100 - hang);
        }
        if (hang <= 0x30)
        {
            return 0x35;
        }
        if (hang <= 0x34)
        {
            return 0x34;
        }
        if (hang <= 100)
        {
            return (40 + ((100 - hang) / 4));
        }
        if (hang <= 500)
        {
            return (20 + ((500 - hang) / 20));
        }
        if (hang <= 0x3e8)
        {
            return (10 + ((0x3e8 - hang) / 0x32));
        }
        if (hang <= 0x2328)
        {
            return (2 + ((0x2328 - hang) / 0x3e8));
        }
        if (hang <= 0x26ac)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Total from seven title levels. The GiangHoHaoKiet value is raised by the QuyTanThanPhan
    /// value taken as a percentage, and the other five are added flat. For example, GiangHoHaoKiet
    /// 3 (40) with QuyTanThanPhan 4 (20%) gives 40 × 120 / 100 = 48, and DucHuyetPhanChien 2 adds
    /// 20, for 68. The percentage step uses integer division and truncates.
    /// </summary>
    public int GetDanhHieuTotalKhiThe(HTTPGetUserInfoResponse.danhhieu dh)
    {
        int num = this.GetDanhHieuKhiThe(DanhHieu.GiangHoHaoKiet, dh.GiangHoHaoKiet);
        int num2 = this.GetDanhHieuKhiThe(DanhHieu.QuyTanThanPhan, dh.QuyTanThanPhan);
        int num3 = this.GetDanhHieuKhiThe(DanhHieu.DucHuyetPhanChien, dh.DucHuyetPhanChien);
        int num4 = this.GetDanhHieuKhiThe(DanhHieu.DungSiXungTran, dh.DungSiXungTran);
        int num5 = this.GetDanhHieuKhiThe(DanhHieu.KyKiemThienHa, dh.KyKiemThienHa);
        int num6 = this.GetDanhHieuKhiThe(DanhHieu.TamLongThamNguyet, dh.TamLongThamNguyet);
        int num7 = this.GetDanhHieuKhiThe(DanhHieu.TuyTamVoHoc, dh.TuyTamVoHoc);
        int num8 = (((num * (100 + num2)) / 100) + num3) + num4 + num5 + num6 + num7;
        return num8;
    }

    /// <summary>
    /// Value for one title level: GiangHoHaoKiet is 0 at level 0 and 10 + 10 × level otherwise,
    /// QuyTanThanPhan is 5 × level, the other five listed titles are 10 × level, and any other
    /// title is 0.
    /// </summary>
    public int GetDanhHieuKhiThe(DanhHieu e, int lvl)
    {
        if (e == DanhHieu.GiangHoHaoKiet)
        {
            if (lvl == 0)
            {
                return 0;
            }
            return (10 + (lvl * 10));
        }
        if (e == DanhHieu.QuyTanThanPhan)
        {
            return (5 * lvl);
        }
        if (e == DanhHieu.KyKiemThienHa)
        {
            return (lvl * 10);
        }
        if (e == DanhHieu.DucHuyetPhanChien)
        {
            return (lvl * 10);
        }
        if (e == DanhHieu.DungSiXungTran)
        {
            return (lvl * 10);
        }
        if (e == DanhHieu.TuyTamVoHoc)
        {
            return (lvl * 10);
        }
        if (e == DanhHieu.TamLongThamNguyet)
        {
            return (lvl * 10);
        }
        return 0;
    }

    /// <summary>
    /// Experience by level in linear bands: 650 below 15, then 650 + 65 per level from 15, 1300 +
    /// 130 per level from 25, 2600 + 260 per level from 35, and 8000 + 600 per level from 40. For
    /// example, level 30 gives 1300 + 650 = 1950. Each band starts where the one before would reach
    /// at 25 and 35, but at 40 the value jumps from 3640 to 8000.
    /// </summary>
    public int GetCaoNhanExp(int level)
    {
        if (level < 15)
        {
            return 650;
        }
        if (level < 0x19)
        {
            return (650 + ((level - 15) * 0x41));
        }
        if (level < 0x23)
        {
            return (0x514 + ((level - 0x19) * 130));
        }
        if (level < 40)
        {
            return (0xa28 + ((level - 0x23) * 0x104));
        }
        return (0x1f40 + ((level - 40) * 600));
    }

    /// <summary>
    /// Returns a constant JSON document. BiBaoShop is an array whose entries pair an item (Name,
    /// Count, Level, Loai) with a DiemVD price and, in eight of the ten entries, a KNB price. It is
    /// followed by five item lists, PTNguNhac1 to PTNguNhac5.
    /// </summary>
    public static string GetBiBaoShop()
    {
        return "{\"BiBaoShop\":[{\"BiBao\":{\"Name\":\"VP_TinhThachHanThiet\",\"Count\":2,\"Level\":1,\"Loai\":4},\"DiemVD\":1,\"KNB\":0},{\"BiBao\":{\"Name\":\"VP_TinhThachHanThiet\",\"Count\":20,\"Level\":1,\"Loai\":4},\"DiemVD\":10,\"KNB\":0},{\"BiBao\":{\"Name\":\"VP_ThienThach\",\"Count\":1,\"Level\":1,\"Loai\":4},\"DiemVD\":2},{\"BiBao\":{\"Name\":\"VP_ThienThach\",\"Count\":10,\"Level\":1,\"Loai\":4},\"DiemVD\":20},{\"BiBao\":{\"Name\":\"VP_BaoRuong\",\"Count\":1,\"Level\":1,\"Loai\":4},\"DiemVD\":150,\"KNB\":3000},{\"BiBao\":{\"Name\":\"AK_Phong\",\"Count\":1,\"Level\":1,\"Loai\":10},\"DiemVD\":200,\"KNB\":200},{\"BiBao\":{\"Name\":\"AK_Loi\",\"Count\":1,\"Level\":1,\"Loai\":10},\"DiemVD\":200,\"KNB\":200},{\"BiBao\":{\"Name\":\"AK_Tho\",\"Count\":1,\"Level\":1,\"Loai\":10},\"DiemVD\":200,\"KNB\":200},{\"BiBao\":{\"Name\":\"AK_Hoa\",\"Count\":1,\"Level\":1,\"Loai\":10},\"DiemVD\":200,\"KNB\":200},{\"BiBao\":{\"Name\":\"AK_Moc\",\"Count\":1,\"Level\":1,\"Loai\":10},\"DiemVD\":200,\"KNB\":200}],\"PTNguNhac1\":[{\"Name\":\"VP_BoiDuongDan\",\"Count\":100,\"Level\":1,\"Loai\":4},{\"Name\":\"VP_TruTacBaoRuong\",\"Count\":2,\"Level\":1,\"Loai\":4},{\"Name\":\"VP_TinhThachHanThiet\",\"Count\":10,\"Level\":1,\"Loai\":4},{\"Name\":\"VP_BoHuyetDan\",\"Count\":5,\"Level\":1,\"Loai\":4},{\"Name\":\"VP_LenhBaiVinhDu\",\"Count\":2,\"Level\":1,\"Loai\":4}],\"PTNguNhac2\":[{\"Name\":\"VP_BoiDuongDan\",\"Count\":200,\"Level\":1,\"Loai\":4},{\"Name\":\"VP_TruTacBaoRuong\",\"Count\":3,\"Level\":1,\"Loai\":4},{\"Name\":\"VP_TinhThachHanThiet\",\"Count\":20,\"Level\":1,\"Loai\":4},{\"Name\":\"VP_BoHuyetDan\",\"Count\":6,\"Level\":1,\"Loai\":4},{\"Name\":\"VP_LenhBaiVinhDu\",\"Count\":3,\"Level\":1,\"Loai\":4}],\"PTNguNhac3\":[{\"Name\":\"VP_BoiDuongDan\",\"Count\":200,\"Level\":1,\"Loai\":4},{\"Name\":\"VP_TruTacBaoRuong\",\"Count\":5,\"Level\":1,\"Loai\":4},{\"Name\":\"VP_TinhThachHanThiet\",\"Count\":30,\"Level\":1,\"Loai\":4},{\"Name\":\"VP_BoHuyetDan\",\"Count\":7,\"Level\":1,\"Loai\":4},{\"Name\":\"VP_LenhBaiVinhDu\",\"Count\":4,\"Level\":1,\"Loai\":4}],\"PTNguNhac4\":[{\"Name\":\"VP_BoiDuongDan\",\"Count\":300,\"Level\":1,\"Loai\":4},{\"Name\":\"VP_TruTacBaoRuong\",\"Count\":7,\"Level\":1,\"Loai\":4},{\"Name\":\"VP_TinhThachHanThiet\",\"Count\":40,\"Level\":1,\"Loai\":4},{\"Name\":\"VP_BoHuyetDan\",\"Count\":8,\"Level\":1,\"Loai\":4},{\"Name\":\"VP_LenhBaiVinhDu\",\"Count\":5,\"Level\":1,\"Loai\":4}],\"PTNguNhac5\":[{\"Name\":\"VP_BoiDuongDan\",\"Count\":500,\"Level\":1,\"Loai\":4},{\"Name\":\"VP_TruTacBaoRuong\",\"Count\":10,\"Level\":1,\"Loai\":4},{\"Name\":\"VP_TinhThachHanThiet\",\"Count\":50,\"Level\":1,\"Loai\":4},{\"Name\":\"VP_BoHuyetDan\",\"Count\":10,\"Level\":1,\"Loai\":4},{\"Name\":\"VP_LenhBaiVinhDu\",\"Count\":6,\"Level\":1,\"Loai\":4}]}";
    }

    /// <summary>
    /// Count by VIP: 1 up to VIP 2, VIP − 1 from 3 to 8, then 9, 11 and 13 for VIP 9–11, and 16 for
    /// VIP 12–15. Negative VIPs and anything above 15 return 1.
    /// </summary>
    public int GetHuaNguyenByVip(int vip)
    {
        if (vip < 0)
        {
            return 1;
        }
        switch (vip)
        {
            case 0:
            case 1:
            case 2:
                return 1;

            case 3:
                return 2;

            case 4:
                return 3;

            case 5:
                return 4;

            case 6:
                return 5;

            case 7:
                return 6;

            case 8:
                return 7;

            case 9:
                return 9;

            case 10:
                return 11;

            case 11:
                return 13;

            case 12:
                return 0x10;

            case 13:
                return 0x10;

            case 14:
                return 0x10;

            case 15:
                return 0x10;
        }
        return 1;
    }

    /// <summary>
    /// Always returns a new reward of 5 VANG; codeName is not read.
    /// </summary>
    public HTTPDanhSachPhanThuongResponse.PhanThuong GetOanTutiPhanThuong(string codeName)
    {
        return new HTTPDanhSachPhanThuongResponse.PhanThuong { 
            Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VANG,
            Count = 5
        };
    }

    /// <summary>
    /// Limit by VIP: 2 below 5, 6 for 5–6, 21 for 7–8, and 46 from 9 up.
    /// </summary>
    public int GetMaxHoiPhucBangVang(int vip)
    {
        if (vip >= 9)
        {
            return 0x2e;
        }
        if (vip >= 7)
        {
            return 0x15;
        }
        if (vip >= 5)
        {
            return 6;
        }
        return 2;
    }

    /// <summary>
    /// Price for the next use: 10 plus 5 per earlier use, capped at 50, which is reached at soLan
    /// 8.
    /// </summary>
    public int GetVangNeedToHoiPhuc(int soLan)
    {
        int num = 10 + (soLan * 5);
        return num > 50 ? 50 : num;
    }

    /// <summary>
    /// Power score for equipment: a base by Hang (800, 300, 100, and 0 for any other) plus 0.8 of
    /// the stat value. The stat comes from a TrangBi built with the given level, hoang_kim and
    /// refining level. A positive chiSoThoiTrang replaces it with the sum of the two ThoiTrang stat
    /// lines. For example, hang 2 with stat 1000 gives 300 + 800 = 1100. The name must be in
    /// trangBiCfgs, because the dictionary indexer throws KeyNotFoundException otherwise.
    /// </summary>
    public int GetDiemChienLucTrangBi(string name, int level, int tinh_luyen, int hoang_kim, int chiSoThoiTrang = 0)
    {
        int num = 0;
        TrangBiCfg cfg = instance.trangBiCfgs[name];
        TrangBi info = new TrangBi(name, level, hoang_kim) {
             CapTinhLuyen = tinh_luyen
        };
        // Truncated to int before being stored as float, so fractional stat never reaches the
        // score.
        float chiSoTrangBi = (int) info.ChiSoTrangBi();
        if (chiSoThoiTrang > 0)
        {
            info.SetChiSoThoiTrang(chiSoThoiTrang);
            // In this case the score uses only the two ThoiTrang lines, not the base stat computed
            // above.
            chiSoTrangBi = (int) (info.GetChiSoThoiTrangDong1() + info.GetChiSoThoiTrangDong2());
        }
        int num3 = 0;
        switch (cfg.Hang)
        {
            case 1:
                num3 = 800;
                break;

            case 2:
                num3 = 300;
                break;

            case 3:
                num3 = 100;
                break;
        }
        return (num = num3 + ((int) (chiSoTrangBi * 0.8f)));
    }

    /// <summary>
    /// Power score for a martial art: a per-level base by Hang (664, 376, 192, and 32 for any
    /// other) times level, plus the art's stat at that level, CoSo + TangTruong × level, weighted
    /// 160 for PhuTro, 20 for KiemPhap and 40 for other kinds. For example, hang 2 KiemPhap at
    /// level 10 with CoSo 5 and TangTruong 1 gives 3760 + 15 × 20 = 4060. Unknown names throw
    /// KeyNotFoundException.
    /// </summary>
    public int GetDiemChienLucVoCong(string name, int level)
    {
        int num = 0;
        VoCongCfg cfg = instance.voCongCfgs[name];
        int num2 = 40;
        if (cfg.LoaiVoCong == LoaiVoCong.PhuTro)
        {
            num2 = 160;
        }
        else if (cfg.LoaiVoCong == LoaiVoCong.KiemPhap)
        {
            num2 = 20;
        }
        int num3 = 0;
        switch (cfg.Hang)
        {
            case 1:
                num3 = 664;
                break;

            case 2:
                num3 = 0x178;
                break;

            case 3:
                num3 = 0xc0;
                break;

            default:
                num3 = 32;
                break;
        }
        float num4 = (float) (cfg.CoSo + (cfg.TangTruong * level));
        return (num = (int) ((num3 * level) + (num4 * num2)));
    }

    /// <summary>
    /// Fixed rules text in Vietnamese. Its 16-, 8- and 4-minute recovery figures are the three tick
    /// lengths HoiDoBen uses, so the text and that method must be changed together.
    /// </summary>
    public string GetQuyTacLanhHai()
    {
        return "- Để tham gia hoạt động Lãnh hải, các chưởng môn cần có điểm độ bền.\n- Điểm độ bền tự hồi theo thời gian: ngoài đảo 16 phút, trên đảo 8 phút. Tối đa hồi 200 độ bền.\n- Lên đảo cần 10 độ bền, chưởng môn có điểm chiến tích Thủy chiến cao nhất sẽ được phong làm Đảo chủ. Đảo chủ có quyền đặt tên, viết thông báo cho toàn đảo. Thuyền của liên minh đảo chủ sẽ có vương miện màu vàng. Tốc độ hồi độ bền của toàn bộ liên minh đảo chủ được tăng 100% ( 4 phút/1 độ bền )\n- Sau khi lên đảo, chưởng môn có thể tham gia Khai thác (20 độ bền/lần) hoặc Cướp tàu (10 độ bền/lần) để lấy được Quân lương (chứa rất nhiều vật phẩm có giá trị).\n- Mỗi lượt khai thác cách nhau 4 tiếng. Có thể dùng KNB để khai thác ngay.\n- Thuyền bị cướp nếu bảo vệ thành công mất 2 độ bền, thua mất 5 độ bền. Nếu độ bền dưới 0 sẽ tự động bị đẩy khỏi đảo.\n- Chưởng môn cướp tàu sẽ bị ghi cừu địch với toàn bộ liên minh thuyền bị cướp.";
    }

    /// <summary>
    /// Builds a new ten-entry list on each call, so a caller can change it without affecting later
    /// results. The VANG entry is the only one without a Name.
    /// </summary>
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> GetListPhanThuongQuanLuong()
    {
        List<HTTPDanhSachPhanThuongResponse.PhanThuong> list = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        HTTPDanhSachPhanThuongResponse.PhanThuong item = new HTTPDanhSachPhanThuongResponse.PhanThuong();
        item.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
        item.Name = "VP_HoangKim";
        item.Count = 1;
        list.Add(item);
        HTTPDanhSachPhanThuongResponse.PhanThuong thuong2 = new HTTPDanhSachPhanThuongResponse.PhanThuong();
        thuong2.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
        thuong2.Name = "VP_HoiDoBen";
        thuong2.Count = 1;
        list.Add(thuong2);
        HTTPDanhSachPhanThuongResponse.PhanThuong thuong3 = new HTTPDanhSachPhanThuongResponse.PhanThuong();
        thuong3.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
        thuong3.Name = "VP_BoHuyetDan";
        thuong3.Count = 2;
        list.Add(thuong3);
        HTTPDanhSachPhanThuongResponse.PhanThuong thuong4 = new HTTPDanhSachPhanThuongResponse.PhanThuong();
        thuong4.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VANG;
        thuong4.Count = 20;
        list.Add(thuong4);
        HTTPDanhSachPhanThuongResponse.PhanThuong thuong5 = new HTTPDanhSachPhanThuongResponse.PhanThuong();
        thuong5.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
        thuong5.Name = "VP_BoiDuongDan";
        thuong5.Count = 50;
        list.Add(thuong5);
        HTTPDanhSachPhanThuongResponse.PhanThuong thuong6 = new HTTPDanhSachPhanThuongResponse.PhanThuong();
        thuong6.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
        thuong6.Name = "VP_ThuyChien_HoiMauOne";
        thuong6.Count = 10;
        list.Add(thuong6);
        HTTPDanhSachPhanThuongResponse.PhanThuong thuong7 = new HTTPDanhSachPhanThuongResponse.PhanThuong();
        thuong7.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
        thuong7.Name = "VP_ThuyChien_HoiMauAll";
        thuong7.Count = 6;
        list.Add(thuong7);
        HTTPDanhSachPhanThuongResponse.PhanThuong thuong8 = new HTTPDanhSachPhanThuongResponse.PhanThuong();
        thuong8.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
        thuong8.Name = "VP_ThuyChien_TangHoaLuc";
        thuong8.Count = 3;
        list.Add(thuong8);
        HTTPDanhSachPhanThuongResponse.PhanThuong thuong9 = new HTTPDanhSachPhanThuongResponse.PhanThuong();
        thuong9.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
        thuong9.Name = "VP_ThuyChien_HoaMu";
        thuong9.Count = 3;
        list.Add(thuong9);
        HTTPDanhSachPhanThuongResponse.PhanThuong thuong10 = new HTTPDanhSachPhanThuongResponse.PhanThuong();
        thuong10.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
        thuong10.Name = "VP_ThuyChien_DoTham";
        thuong10.Count = 3;
        list.Add(thuong10);
        return list;
    }

    /// <summary>
    /// Power score for a character: a base by Hang (1000, 200, 50, and 10 for any other) raised by
    /// 10% per bequan, plus 0.33 of the sum of the four stats from a NhanVat built with the given
    /// level, bequan and bonus stats. For example, hang 2 with bequan 3 gives 200 × 1.3 = 260, and
    /// a stat sum of 3000 adds 990, for 1250. Unknown names throw KeyNotFoundException.
    /// </summary>
    public int GetDiemChienLucNhanVat(string name, int level, int cong, int thu, int mau, int noiLuc, int bequan)
    {
        int num = 0;
        NhanVatCfg cfg = instance.nhanVatCfgs[name];
        int num2 = 0;
        switch (cfg.Hang)
        {
            case 1:
                num2 = 0x3e8;
                break;

            case 2:
                num2 = 200;
                break;

            case 3:
                num2 = 50;
                break;

            default:
                num2 = 10;
                break;
        }
        NhanVat info = new NhanVat(name, level, bequan) {
            BoTroCong = cong,
            BoTroMau = mau,
            BoTroThu = thu,
            BoTroNoiLuc = noiLuc
        };
        float num3 = ((info.GetCong() + info.GetThu()) + info.GetMau()) + info.GetNoiLuc();
        // The base part and the stat part are each truncated before they are added.
        return (num = ((int) (num2 * (1f + (bequan * 0.1f)))) + ((int) (num3 * 0.33f)));
    }

    /// <summary>
    /// Sort priority for consumables; CompareVatPhamTieuThu puts higher values first. Unlisted
    /// codes get 0 and sort after every listed one. Some codes share a value, such as
    /// VP_ThienThach, VP_RuongMayMan and VP_BoHuyetDan at 105, and those fall back to name order.
    /// </summary>
    public int GetDiemUuTienVatPhamTieuThu(string code)
    {
        if (code == "VP_BaoRuong")
        {
            return 0x6b;
        }
        if (code == "VP_BitTat")
        {
            return 0x6a;
        }
        if (code == "VP_ThienThach")
        {
            return 0x69;
        }
        if (code == "VP_TinhThachHanThiet")
        {
            return 0x68;
        }
        if ((code == "VP_RuongMayMan") || (code == "VP_BoHuyetDan"))
        {
            return 0x69;
        }
        if (code == "VP_RuongHaiTac")
        {
            return 0x68;
        }
        if (code == "VP_HopBaoThieuLam")
        {
            return 0x67;
        }
        if (code == "VP_TruTacBaoRuong")
        {
            return 0x66;
        }
        if (code == "VP_HacMocRuong")
        {
            return 0x65;
        }
        if (code == "VP_HopVang")
        {
            return 100;
        }
        if (code == "VP_HopVang_Key")
        {
            return 0x63;
        }
        if (code == "VP_HopBac")
        {
            return 0x62;
        }
        if (code == "VP_HopBac_Key")
        {
            return 0x61;
        }
        if (code == "VP_HopSat")
        {
            return 0x60;
        }
        if (code == "VP_HopSat_Key")
        {
            return 0x5f;
        }
        if (code == "VP_HopGo")
        {
            return 0x5e;
        }
        if (code == "VP_HopGo_Key")
        {
            return 0x5d;
        }
        if (code == "VP_HoiDoBen")
        {
            return 0x5c;
        }
        if (code == "VP_TienDan")
        {
            return 0x5b;
        }
        if (code == "VP_TanDan")
        {
            return 90;
        }
        if (code == "VP_ThanDan")
        {
            return 0x59;
        }
        return 0;
    }

    /// <summary>
    /// Higher priority sorts first. Equal priorities fall back to the culture-sensitive
    /// string.CompareTo.
    /// </summary>
    public int CompareVatPhamTieuThu(string codeName1, string codeName2)
    {
        int num = this.GetDiemUuTienVatPhamTieuThu(codeName1);
        int num2 = this.GetDiemUuTienVatPhamTieuThu(codeName2);
        if (num > num2)
        {
            return -1;
        }
        if (num < num2)
        {
            return 1;
        }
        return codeName1.CompareTo(codeName2);
    }

    /// <summary>
    /// Minimum stat for LoaiDuyen 1–4 given EpDuyenCount. All four types share the count cut-offs
    /// 3, 6, 10, 14, 19, 25, 32, 40, 49, 59, 74, 94, 119, 129 and 139, and differ only in the value
    /// for each band. For example, type 2 with a count of 20 falls in 19–24 and gives 12. Unknown
    /// types return 5.
    /// </summary>
    public int GetMinChiSoEpDuyen(int LoaiDuyen, int EpDuyenCount)
    {
        if (LoaiDuyen == 1)
        {
            if (EpDuyenCount < 3)
            {
                return 5;
            }
            if (EpDuyenCount < 6)
            {
                return 6;
            }
            if (EpDuyenCount < 10)
            {
                return 7;
            }
            if (EpDuyenCount < 14)
            {
                return 8;
            }
            if (EpDuyenCount < 0x13)
            {
                return 9;
            }
            if (EpDuyenCount < 0x19)
            {
                return 10;
            }
            if (EpDuyenCount < 0x20)
            {
                return 11;
            }
            if (EpDuyenCount < 40)
            {
                return 12;
            }
            if (EpDuyenCount < 0x31)
            {
                return 13;
            }
            if (EpDuyenCount < 0x3b)
            {
                return 14;
            }
            if (EpDuyenCount < 0x4a)
            {
                return 15;
            }
            if (EpDuyenCount < 0x5e)
            {
                return 0x10;
            }
            if (EpDuyenCount < 119)
            {
                return 0x11;
            }
            if (EpDuyenCount < 129)
            {
                return 0x12;
            }
            if (EpDuyenCount < 139)
            {
                return 0x13;
            }
            if (EpDuyenCount >= 139)
            {
                return 20;
            }
            return 5;
        }
        if (LoaiDuyen == 2)
        {
            if (EpDuyenCount < 3)
            {
                return 6;
            }
            if (EpDuyenCount < 6)
            {
                return 7;
            }
            if (EpDuyenCount < 10)
            {
                return 8;
            }
            if (EpDuyenCount < 14)
            {
                return 9;
            }
            if (EpDuyenCount < 0x13)
            {
                return 10;
            }
            if (EpDuyenCount < 0x19)
            {
                return 12;
            }
            if (EpDuyenCount < 0x20)
            {
                return 13;
            }
            if (EpDuyenCount < 40)
            {
                return 14;
            }
            if (EpDuyenCount < 0x31)
            {
                return 15;
            }
            if (EpDuyenCount < 0x3b)
            {
                return 0x10;
            }
            if (EpDuyenCount < 0x4a)
            {
                return 0x11;
            }
            if (EpDuyenCount < 0x5e)
            {
                return 0x13;
            }
            if (EpDuyenCount < 119)
            {
                return 20;
            }
            if (EpDuyenCount < 129)
            {
                return 0x16;
            }
            if (EpDuyenCount < 139)
            {
                return 0x17;
            }
            if (EpDuyenCount >= 139)
            {
                return 0x18;
            }
            return 5;
        }
        if (LoaiDuyen == 3)
        {
            if (EpDuyenCount < 3)
            {
                return 7;
            }
            if (EpDuyenCount < 6)
            {
                return 8;
            }
            if (EpDuyenCount < 10)
            {
                return 10;
            }
            if (EpDuyenCount < 14)
            {
                return 11;
            }
            if (EpDuyenCount < 0x13)
            {
                return 12;
            }
            if (EpDuyenCount < 0x19)
            {
                return 13;
            }
            if (EpDuyenCount < 0x20)
            {
                return 15;
            }
            if (EpDuyenCount < 40)
            {
                return 0x10;
            }
            if (EpDuyenCount < 0x31)
            {
                return 0x11;
            }
            if (EpDuyenCount < 0x3b)
            {
                return 0x12;
            }
            if (EpDuyenCount < 0x4a)
            {
                return 0x13;
            }
            if (EpDuyenCount < 0x5e)
            {
                return 0x15;
            }
            if (EpDuyenCount < 119)
            {
                return 0x17;
            }
            if (EpDuyenCount < 129)
            {
                return 0x19;
            }
            if (EpDuyenCount < 139)
            {
                return 0x1b;
            }
            if (EpDuyenCount >= 139)
            {
                return 0x1c;
            }
            return 5;
        }
        if (LoaiDuyen == 4)
        {
            if (EpDuyenCount < 3)
            {
                return 8;
            }
            if (EpDuyenCount < 6)
            {
                return 10;
            }
            if (EpDuyenCount < 10)
            {
                return 11;
            }
            if (EpDuyenCount < 14)
            {
                return 12;
            }
            if (EpDuyenCount < 0x13)
            {
                return 13;
            }
            if (EpDuyenCount < 0x19)
            {
                return 14;
            }
            if (EpDuyenCount < 0x20)
            {
                return 15;
            }
            if (EpDuyenCount < 40)
            {
                return 0x11;
            }
            if (EpDuyenCount < 0x31)
            {
                return 0x12;
            }
            if (EpDuyenCount < 0x3b)
            {
                return 0x13;
            }
            if (EpDuyenCount < 0x4a)
            {
                return 0x14;
            }
            if (EpDuyenCount < 0x5e)
            {
                return 0x16;
            }
            if (EpDuyenCount < 119)
            {
                return 0x18;
            }
            if (EpDuyenCount < 129)
            {
                return 0x1a;
            }
            if (EpDuyenCount < 139)
            {
                return 0x1c;
            }
            if (EpDuyenCount >= 139)
            {
                return 30;
            }
            return 5;
        }
        return 5;
    }

    /// <summary>
    /// Maximum by type: 20, 25, 30 and 35 for types 1–4, and 32 for any other. At a count of 139 or
    /// more, GetMinChiSoEpDuyen gives 20, 24, 28 and 30, so only type 1's minimum reaches its
    /// maximum.
    /// </summary>
    public int GetMaxChiSoEpDuyen(int LoaiDuyen)
    {
        switch (LoaiDuyen)
        {
            case 1:
                return 20;

            case 2:
                return 0x19;

            case 3:
                return 30;

            case 4:
                return 0x23;
        }
        return 0x20;
    }

    /// <summary>
    /// Total gold needed for each VIP level 0–15, from 0 up to 950,000; for example, 2000 (0x7d0)
    /// for VIP 5 and 300,000 (0x493e0) for VIP 13. Any other VIP returns −1, which callers must
    /// treat as no such level.
    /// </summary>
    public long GetSoVangNapLenVip(int vip)
    {
        switch (vip)
        {
            case 0:
                return 0L;

            case 1:
                return 10L;

            case 2:
                return 50L;

            case 3:
                return 150L;

            case 4:
                return 700L;

            case 5:
                return 0x7d0L;

            case 6:
                return 0xfa0L;

            case 7:
                return 0x2328L;

            case 8:
                return 0x4650L;

            case 9:
                return 0x80d0L;

            case 10:
                return 0xe290L;

            case 11:
                return 0x17e40L;

            case 12:
                return 0x29810L;

            case 13:
                return 0x493e0L;

            case 14:
                return 550000L;

            case 15:
                return 950000L;
        }
        return -1L;
    }

    /// <summary>
    /// Experience by level: 100 × level for levels 1–20. Any other level, 0 included, returns
    /// 100,000,000 (0x5f5e100).
    /// </summary>
    public int GetRuongThachSanhExp(int level)
    {
        switch (level)
        {
            case 1:
                return 100;

            case 2:
                return 200;

            case 3:
                return 300;

            case 4:
                return 400;

            case 5:
                return 500;

            case 6:
                return 600;

            case 7:
                return 700;

            case 8:
                return 800;

            case 9:
                return 900;

            case 10:
                return 0x3e8;

            case 11:
                return 0x44c;

            case 12:
                return 0x4b0;

            case 13:
                return 0x514;

            case 14:
                return 0x578;

            case 15:
                return 0x5dc;

            case 16:
                return 0x640;

            case 0x11:
                return 0x6a4;

            case 0x12:
                return 0x708;

            case 0x13:
                return 0x76c;

            case 20:
                return 0x7d0;
        }
        return 0x5f5e100;
    }

    /// <summary>
    /// Points needed per level: a table up to level 30 (22000), then 250 more per level, so level
    /// 32 needs 22500. Levels 0 and 1 need nothing, and negative levels return 1,000,000 (0xf4240).
    /// </summary>
    public int GetTichLuyDocCoNeed(int level)
    {
        if (level < 0)
        {
            return 0xf4240;
        }
        switch (level)
        {
            case 0:
                return 0;

            case 1:
                return 0;

            case 2:
                return 20;

            case 3:
                return 20;

            case 4:
                return 20;

            case 5:
                return 80;

            case 6:
                return 80;

            case 7:
                return 80;

            case 8:
                return 200;

            case 9:
                return 200;

            case 10:
                return 400;

            case 11:
                return 400;

            case 12:
                return 800;

            case 13:
                return 0x4b0;

            case 14:
                return 0x4b0;

            case 15:
                return 0x6a4;

            case 0x10:
                return 0x898;

            case 0x11:
                return 0xaf0;

            case 0x12:
                return 0xdac;

            case 0x13:
                return 4300;

            case 20:
                return 5100;

            case 0x15:
                return 6000;

            case 0x16:
                return 7000;

            case 0x17:
                return 8300;

            case 0x18:
                return 9800;

            case 0x19:
                return 11400;

            case 0x1a:
                return 13000;

            case 0x1b:
                return 15000;

            case 0x1c:
                return 17200;

            case 0x1d:
                return 19400;

            case 30:
                return 22000;
        }
        return (22000 + ((level - 30) * 250));
    }

    /// <summary>
    /// Same shape for VoDanh: a table up to level 30 (0x7530 = 30000), then 300 more per level.
    /// Levels 0–13 match GetTichLuyLanhHuyetNeed and GetTichLuyVoTieuBao exactly.
    /// </summary>
    public int GetTichLuyVoDanhNeed(int level)
    {
        if (level < 0)
        {
            return 0xf4240;
        }
        switch (level)
        {
            case 0:
                return 0;

            case 1:
                return 20;

            case 2:
                return 40;

            case 3:
                return 70;

            case 4:
                return 120;

            case 5:
                return 180;

            case 6:
                return 260;

            case 7:
                return 400;

            case 8:
                return 600;

            case 9:
                return 1100;

            case 10:
                return 1800;

            case 11:
                return 2600;

            case 12:
                return 0xd48;

            case 13:
                return 0x1068;

            case 14:
                return 0x1450;

            case 15:
                return 0x1770;

            case 0x10:
                return 0x1b58;

            case 0x11:
                return 0x1f40;

            case 0x12:
                return 0x2328;

            case 0x13:
                return 0x2710;

            case 20:
                return 0x2af8;

            case 0x15:
                return 12000;

            case 0x16:
                return 13500;

            case 0x17:
                return 0x3a98;

            case 0x18:
                return 16500;

            case 0x19:
                return 18000;

            case 0x1a:
                return 20000;

            case 0x1b:
                return 22000;

            case 0x1c:
                return 24000;

            case 0x1d:
                return 27000;

            case 30:
                return 0x7530;
        }
        return (0x7530 + ((level - 30) * 300));
    }

    /// <summary>
    /// LanhHuyet table: it shares levels 0–13 with VoDanh, then grows to 35000 at level 30 and adds
    /// 300 per level after that.
    /// </summary>
    public int GetTichLuyLanhHuyetNeed(int level)
    {
        if (level < 0)
        {
            return 0xf4240;
        }
        switch (level)
        {
            case 0:
                return 0;

            case 1:
                return 20;

            case 2:
                return 40;

            case 3:
                return 70;

            case 4:
                return 120;

            case 5:
                return 180;

            case 6:
                return 260;

            case 7:
                return 400;

            case 8:
                return 600;

            case 9:
                return 1100;

            case 10:
                return 1800;

            case 11:
                return 2600;

            case 12:
                return 0xd48;

            case 13:
                return 0x1068;

            case 14:
                return 0x13EC;

            case 15:
                return 0x1770;

            case 0x10:
                return 0x1b58;

            case 0x11:
                return 8100;

            case 0x12:
                return 9300;

            case 0x13:
                return 10500;

            case 20:
                return 0x2cec;

            case 0x15:
                return 0x32c8;

            case 0x16:
                return 0x38a4;

            case 0x17:
                return 0x3e80;

            case 0x18:
                return 18000;

            case 0x19:
                return 0x4e20;

            case 0x1a:
                return 0x57e4;

            case 0x1b:
                return 0x61a8;

            case 0x1c:
                return 28000;

            case 0x1d:
                return 31500;

            case 30:
                return 35000;
        }
        return (35000 + ((level - 30) * 300));
    }

    /// <summary>
    /// VoTieuBao table: it shares levels 0–13 with VoDanh, reaches 26000 (0x6590) at level 30 and
    /// adds 300 per level after that.
    /// </summary>
    public int GetTichLuyVoTieuBao(int level)
    {
        if (level < 0)
        {
            return 0xf4240;
        }
        switch (level)
        {
            case 0:
                return 0;

            case 1:
                return 20;

            case 2:
                return 40;

            case 3:
                return 70;

            case 4:
                return 120;

            case 5:
                return 180;

            case 6:
                return 260;

            case 7:
                return 400;

            case 8:
                return 600;

            case 9:
                return 1100;

            case 10:
                return 1800;

            case 11:
                return 2600;

            case 12:
                return 0xd48;

            case 13:
                return 0x1068;

            case 14:
                return 0x1388;

            case 15:
                return 0x16a8;

            case 0x10:
                return 0x19c8;

            case 0x11:
                return 0x1ce8;

            case 0x12:
                return 0x2008;

            case 0x13:
                return 0x2328;

            case 20:
                return 0x2710;

            case 0x15:
                return 0x2AF8;

            case 0x16:
                return 0x2EE0;

            case 0x17:
                return 0x32c8;

            case 0x18:
                return 0x36B0;

            case 0x19:
                return 15500;

            case 0x1a:
                return 0x4268;

            case 0x1b:
                return 0x4A38;

            case 0x1c:
                return 21000;

            case 0x1d:
                return 0x59D8;

            case 30:
                return 0x6590;
        }
        return 0x6590 + ((level - 30) * 300);
    }

    /// <summary>
    /// Formation level and cost for accumulated points, in 18 bands. Up to 20 gives level 1 costing
    /// 20, and up to 200 gives level 2 costing 40. The cost then rises by 20 per level to 200 at
    /// level 10 (up to 6400), by 50 per level to 400 at level 14 (up to 18000), and is 500 from
    /// level 15 on. For example, 1000 points fall in the 801–1300 band: level 4 at cost 80.
    /// </summary>
    public void GetTranApLevelAndCost(int tichluydocco, out int tran_ap_lvl, out int tran_ap_cost)
    {
        // These starting values are always overwritten, because the bands cover every int;
        // negative totals get level 1.
        tran_ap_lvl = 0;
        tran_ap_cost = 0x2710;
        if (tichluydocco <= 20)
        {
            tran_ap_lvl = 1;
            tran_ap_cost = 20;
        }
        else if (tichluydocco <= 200)
        {
            tran_ap_lvl = 2;
            tran_ap_cost = 40;
        }
        else if (tichluydocco <= 800)
        {
            tran_ap_lvl = 3;
            tran_ap_cost = 60;
        }
        else if (tichluydocco <= 0x514)
        {
            tran_ap_lvl = 4;
            tran_ap_cost = 80;
        }
        else if (tichluydocco <= 0x7d0)
        {
            tran_ap_lvl = 5;
            tran_ap_cost = 100;
        }
        else if (tichluydocco <= 0x9c4)
        {
            tran_ap_lvl = 6;
            tran_ap_cost = 120;
        }
        else if (tichluydocco <= 0xc80)
        {
            tran_ap_lvl = 7;
            tran_ap_cost = 140;
        }
        else if (tichluydocco <= 0xfa0)
        {
            tran_ap_lvl = 8;
            tran_ap_cost = 160;
        }
        else if (tichluydocco <= 0x1388)
        {
            tran_ap_lvl = 9;
            tran_ap_cost = 180;
        }
        else if (tichluydocco <= 0x1900)
        {
            tran_ap_lvl = 10;
            tran_ap_cost = 200;
        }
        else if (tichluydocco <= 0x1f40)
        {
            tran_ap_lvl = 11;
            tran_ap_cost = 250;
        }
        else if (tichluydocco <= 0x2af8)
        {
            tran_ap_lvl = 12;
            tran_ap_cost = 300;
        }
        else if (tichluydocco <= 0x36B0)
        {
            tran_ap_lvl = 13;
            tran_ap_cost = 350;
        }
        else if (tichluydocco <= 18000)
        {
            tran_ap_lvl = 14;
            tran_ap_cost = 400;
        }
        else if (tichluydocco <= 22000)
        {
            tran_ap_lvl = 15;
            tran_ap_cost = 500;
        }
        else if (tichluydocco <= 0x6590)
        {
            tran_ap_lvl = 0x10;
            tran_ap_cost = 500;
        }
        else if (tichluydocco <= 0x7530)
        {
            tran_ap_lvl = 0x11;
            tran_ap_cost = 500;
        }
        else
        {
            tran_ap_lvl = 0x12;
            tran_ap_cost = 500;
        }
    }

    public int GetDanhDocCoCost()
    {
        return 0x14;
    }

    /// <summary>
    /// Buff per stat for a LienMinh level, capped at otherCfg.MaxLevelBuffLienMinh. Each stat gains
    /// 2 every four levels, staggered so Mau first rises at level 2, NoiCong at 3, Thu at 4 and
    /// Cong at 5. For example, level 6 gives Mau 4 and 2 for each of the others, and level 9 gives
    /// 4 for all four. A level of 0 or below leaves every output 0.
    /// </summary>
    public void GetLienMinhChiSoBuff(int level, out int mau, out int cong, out int thu, out int noicong)
    {
        mau = 0;
        cong = 0;
        thu = 0;
        noicong = 0;
        int maxLevelBuffLienMinh = instance.otherCfg.MaxLevelBuffLienMinh;
        // The cap is read through instance, so the loaded otherCfg is needed even though this is
        // an instance method.
        level = (level <= maxLevelBuffLienMinh) ? level : maxLevelBuffLienMinh;
        if (level > 0)
        {
            mau = ((level + 2) / 4) * 2;
            noicong = ((level + 1) / 4) * 2;
            thu = (level / 4) * 2;
            cong = ((level - 1) / 4) * 2;
        }
    }

    /// <summary>
    /// Same staggered steps as GetLienMinhChiSoBuff, but each step is worth 30 for mau and noicong
    /// and 10 for thu and cong, with no level cap. For example, level 6 gives mau 60, noicong 30,
    /// thu 10 and cong 10.
    /// </summary>
    public void GetLienMinhChiSo(int level, out int mau, out int cong, out int thu, out int noicong)
    {
        mau = 0;
        cong = 0;
        thu = 0;
        noicong = 0;
        if (level > 0)
        {
            mau = ((level + 2) / 4) * 30;
            noicong = ((level + 1) / 4) * 30;
            thu = (level / 4) * 10;
            cong = ((level - 1) / 4) * 10;
        }
    }

    /// <summary>
    /// Returns the KinhMach ViTri list for a character. Returns null when the name is unknown or
    /// the character has no KinhMach config, so callers must handle null.
    /// </summary>
    public List<string> GetViTriKinhMach(string nhanVatName)
    {
        if (!instance.nhanVatCfgs.ContainsKey(nhanVatName))
        {
            return null;
        }
        NhanVatCfg cfg = instance.nhanVatCfgs[nhanVatName];
        if (cfg.KinhMach == null)
        {
            return null;
        }
        return cfg.KinhMach.ViTri;
    }

    /// <summary>
    /// Required level: 80 plus 10 per huyet, so huyet 2 needs 100.
    /// </summary>
    public int GetLevelNeedForHuyenDao(int huyet)
    {
        return (80 + (10 * huyet));
    }

    /// <summary>
    /// Silver cost: 80000 × 2^(level − 1), capped at 2,000,000,000 (0x77359400), then divided by 4.
    /// Level 1 costs 20000 and level 3 costs 80000. The cap first applies at level 16, fixing the
    /// cost at 500,000,000. Level 0 gives 10000.
    /// </summary>
    public long GetBacNeedToRutCham(int level)
    {
        long num = (long) (80000.0 * Math.Pow(2.0, (double) (level - 1)));
        num = (num > 0x77359400L) ? 0x77359400L : num;
        return (num / 4L);
    }

    /// <summary>
    /// Coefficient for levels 0–20 from the server data in HTTP.Instance; isGiapCap selects the
    /// Giap array. Other levels give 0. The user info must be loaded, and each array needs 21
    /// entries. The five methods below follow the same pattern with their own pair of arrays.
    /// </summary>
    public float GetHapHuyetHeSoByLevel(int level, bool isGiapCap)
    {
        if ((level >= 0) && (level <= 20))
        {
            if (isGiapCap)
            {
                return HTTP.Instance.UserInfo.Data.ServerInfo.HapHuyetGiapHeSo[level];
            }
            return HTTP.Instance.UserInfo.Data.ServerInfo.HapHuyetHeSo[level];
        }
        return 0f;
    }

    public float GetPhaChanHeSoByLevel(int level, bool isGiapCap)
    {
        if ((level >= 0) && (level <= 20))
        {
            if (isGiapCap)
            {
                return HTTP.Instance.UserInfo.Data.ServerInfo.PhaChanGiapHeSo[level];
            }
            return HTTP.Instance.UserInfo.Data.ServerInfo.PhaChanHeSo[level];
        }
        return 0f;
    }

    public float GetCangKhiHeSoByLevel(int level, bool isGiapCap)
    {
        if ((level >= 0) && (level <= 20))
        {
            if (isGiapCap)
            {
                return HTTP.Instance.UserInfo.Data.ServerInfo.CangKhiGiapHeSo[level];
            }
            return HTTP.Instance.UserInfo.Data.ServerInfo.CangKhiHeSo[level];
        }
        return 0f;
    }

    public float GetPhanChanHeSoByLevel(int level, bool isGiapCap)
    {
        if ((level >= 0) && (level <= 20))
        {
            if (isGiapCap)
            {
                return HTTP.Instance.UserInfo.Data.ServerInfo.PhanChanGiapHeSo[level];
            }
            return HTTP.Instance.UserInfo.Data.ServerInfo.PhanChanHeSo[level];
        }
        return 0f;
    }

    public float GetKhiHuyetHeSoByLevel(int level, bool isGiapCap)
    {
        if ((level >= 0) && (level <= 20))
        {
            if (isGiapCap)
            {
                return HTTP.Instance.UserInfo.Data.ServerInfo.KhiHuyetGiapHeSo[level];
            }
            return HTTP.Instance.UserInfo.Data.ServerInfo.KhiHuyetHeSo[level];
        }
        return 0f;
    }

    public float GetHoTheHeSoByLevel(int level, bool isGiapCap)
    {
        if ((level >= 0) && (level <= 20))
        {
            if (isGiapCap)
            {
                return HTTP.Instance.UserInfo.Data.ServerInfo.HoTheGiapHeSo[level];
            }
            return HTTP.Instance.UserInfo.Data.ServerInfo.HoTheHeSo[level];
        }
        return 0f;
    }

    /// <summary>
    /// Price by run count: 0 below 4, 25 for 4–6, 35 for 7–9, 50 for 10–12, and 70 beyond.
    /// </summary>
    public int GetKnbStartVanTieu(int soLuot)
    {
        if (soLuot < 4)
        {
            return 0;
        }
        if (soLuot <= 6)
        {
            return 0x19;
        }
        if (soLuot <= 9)
        {
            return 0x23;
        }
        if (soLuot <= 0xc)
        {
            return 50;
        }
        return 70;
    }

    /// <summary>
    /// Concurrent limit by VIP: 2 below 4, 3 for 4–7, 5 for 8–11, 6 for 12–13, and 7 from 14.
    /// </summary>
    public int GetVanTieuCungLuc(int vip)
    {
        if (vip < 4)
        {
            return 2;
        }
        if (vip < 8)
        {
            return 3;
        }
        if (vip < 12)
        {
            return 5;
        }
        if (vip < 14)
        {
            return 6;
        }
        return 7;
    }

    public int GetMaxVanTieu()
    {
        return 0x19;
    }

    public int GetLevelUnlockCuuThienHuyenNgoc()
    {
        return 0x1a;
    }

    /// <summary>
    /// Daily limit by VIP, with the easy share in numEasy: 10 and 7 from VIP 7, 8 and 6 for VIP
    /// 5–6, 6 and 4 for VIP 2–4, and 0 for both below VIP 2.
    /// </summary>
    public int GetMaxPerDayCuuThienHuyenNgoc(int vip, out int numEasy)
    {
        int num = 0;
        numEasy = 0;
        if (vip >= 7)
        {
            numEasy = 7;
            return 10;
        }
        if (vip >= 5)
        {
            numEasy = 6;
            return 8;
        }
        if (vip >= 2)
        {
            numEasy = 4;
            return 6;
        }
        return num;
    }

    public int GetMaxLuotCoThuongFlappyDieu()
    {
        return 70;
    }

    public int GetMaxPerDayFlappyDieu()
    {
        return 20;
    }

    /// <summary>
    /// Price by count: 2, 5 and 7 for 1–3, and 10 for 4 or any other value, including 0 and
    /// negatives.
    /// </summary>
    public static int GetKNBKhaiThacNhanh(int count)
    {
        switch (count)
        {
            case 1:
                return 2;

            case 2:
                return 5;

            case 3:
                return 7;

            case 4:
                return 10;

            default:
                return 10;
        }
    }

    /// <summary>
    /// Price by attempt: free up to 5, then 2, 3 and 5 for each following block of five, and 8
    /// above 20.
    /// </summary>
    public int GetKNBCuopTieu(int luot)
    {
        int num = 0;
        if (luot <= 5)
        {
            num = 0;
        }
        else if (luot <= 10)
        {
            num = 2;
        }
        else if (luot <= 15)
        {
            num = 3;
        }
        else if (luot <= 20)
        {
            num = 5;
        }
        else
        {
            num = 8;
        }
        return num;
    }

    /// <summary>
    /// Material needed for refining levels 1–20. The isGiap table rises from 10 to 1200 (0x4b0),
    /// and any other level returns 999999. Without isGiap, the method takes the isGiap figure times
    /// the float 0.9f, rounded down.
    /// </summary>
    public int GetNguyenLieuDungLuyenByLevel(int lvl, bool isGiap)
    {
        if (isGiap)
        {
            switch (lvl)
            {
                case 1:
                    return 10;

                case 2:
                    return 15;

                case 3:
                    return 20;

                case 4:
                    return 25;

                case 5:
                    return 30;

                case 6:
                    return 40;

                case 7:
                    return 50;

                case 8:
                    return 60;

                case 9:
                    return 70;

                case 10:
                    return 90;

                case 11:
                    return 120;

                case 12:
                    return 160;

                case 13:
                    return 210;

                case 14:
                    return 270;

                case 15:
                    return 350;

                case 0x10:
                    return 500;

                case 0x11:
                    return 650;

                case 0x12:
                    return 800;

                case 0x13:
                    return 0x3e8;

                case 20:
                    return 0x4b0;
            }
            return 999999;
        }
        // The inner call passes isGiap true, so the recursion goes only one level deep.
        int num = (int) Math.Floor((double) (GetNguyenLieuDungLuyenByLevel(lvl, true) * 0.9f));
        return num;
    }

    /// <summary>
    /// Success chance as a fraction: certain for levels 1–6, then falling from 0.9 at level 7 to
    /// 0.01 at level 20. Any other level gives 0.
    /// </summary>
    public float GetXacSuatDungLuyenByLevel(int lvl)
    {
        switch (lvl)
        {
            case 1:
                return 1f;

            case 2:
                return 1f;

            case 3:
                return 1f;

            case 4:
                return 1f;

            case 5:
                return 1f;

            case 6:
                return 1f;

            case 7:
                return 0.9f;

            case 8:
                return 0.85f;

            case 9:
                return 0.8f;

            case 10:
                return 0.7f;

            case 11:
                return 0.6f;

            case 12:
                return 0.5f;

            case 13:
                return 0.35f;

            case 14:
                return 0.25f;

            case 15:
                return 0.18f;

            case 0x10:
                return 0.1f;

            case 0x11:
                return 0.06f;

            case 0x12:
                return 0.04f;

            case 0x13:
                return 0.02f;

            case 20:
                return 0.01f;
        }
        return 0f;
    }

    /// <summary>
    /// Success chance in thousandths. With no helpers it is the table chance × 1000, rounded. With
    /// helpers, num3 is the material divided by the chance, rounded down, and the result is
    /// (material + 30 per helper) / num3 × 1000, capped at 1000. For example, isGiap level 12 uses
    /// 160 material at 0.5, so num3 is 320; two helpers give 220 / 320 × 1000 = 687.5, which
    /// Math.Round rounds to the even value 688.
    /// </summary>
    public int GetXacSuatDungLuyenByLevelHaveHoTro(int lvl, int hotro_count, bool isGiap)
    {
        float num = GetNguyenLieuDungLuyenByLevel(lvl, isGiap);
        float xacSuatDungLuyenByLevel = this.GetXacSuatDungLuyenByLevel(lvl);
        if (hotro_count > 0)
        {
            double num3 = Math.Floor((double) (num / xacSuatDungLuyenByLevel));
            double num4 = num + (hotro_count * 30);
            int num5 = (int) Math.Round(num4 / num3 * 1000.0);
            if (num5 > 0x3e8)
            {
                num5 = 0x3e8;
            }
            return num5;
        }
        int num6 = (int) Math.Round((double) (xacSuatDungLuyenByLevel * 1000f));
        return num6;
    }

    /// <summary>
    /// Collects the TenHienThi of every active duyen phan entry in a team. Every member is created
    /// first, because ActiveDuyenPhan is given the whole team; then each member's DuyenPhan entries
    /// are checked in index order. A name can appear more than once. A team name missing from
    /// nhanVatCfgs throws KeyNotFoundException.
    /// </summary>
    public List<string> GetBuffThieuLam(List<string> doihinh)
    {
        List<string> names = new List<string>();
        List<NhanVat> nhanVats = new List<NhanVat>();
        for (int i = 0; i < doihinh.Count; i++)
        {
            // Every member is built at level 100 with 0 as the third argument, whatever the real
            // values are.
            NhanVat item = new NhanVat(doihinh[i], 100, 0);
            nhanVats.Add(item);
        }
        for (int j = 0; j < doihinh.Count; j++)
        {
            NhanVatCfg cfg = instance.nhanVatCfgs[doihinh[j]];
            int index = 0;
            NhanVat info = nhanVats[j];
            foreach (NhanVatCfg.NhanVatDuyenPhanCfg nvdpc in cfg.DuyenPhan)
            {
                int num3;
                if ((num3 = info.ActiveDuyenPhan(index, nhanVats)) > 0)
                {
                    names.Add(nvdpc.TenHienThi);
                }
                index++;
            }
        }
        return names;
    }

    /// <summary>
    /// Price by count: 1 below 4, 3 for 4–6, 5 for 7–9, and 10 from 10.
    /// </summary>
    public int getKnbGiuongHanNgoc(int luotKnb)
    {
        if (luotKnb < 4)
        {
            return 1;
        }
        if (luotKnb < 7)
        {
            return 3;
        }
        if (luotKnb < 10)
        {
            return 5;
        }
        return 10;
    }

    public int GetTTTNeedCuongHoa()
    {
        return 1;
    }

    /// <summary>
    /// Bonus fraction by level: 0.1, 0.18, 0.24, 0.3 and 0.35 for levels 1–5. Any other level falls
    /// back to 0.1.
    /// </summary>
    public float GetChiSoCuongHoaTTTByLevel(int level)
    {
        switch (level)
        {
            case 1:
                return 0.1f;

            case 2:
                return 0.18f;

            case 3:
                return 0.24f;

            case 4:
                return 0.3f;

            case 5:
                return 0.35f;
        }
        return 0.1f;
    }

    /// <summary>
    /// Bonus from a set of LongChau of the types KIM, MOC, THUY, HOA and THO. It is 35 when every
    /// type has one above Hang 4, 27 when every type has at least one of Hang 4 or above but not
    /// all have one above 4, and 20 otherwise. For example, five Hang 5 of different types give 35;
    /// swapping one for Hang 4 gives 27; dropping the THO one gives 20. listLC itself must not be
    /// null.
    /// </summary>
    public static float GetChiSoBonusThienLongTran(LongChau[] listLC)
    {
        bool flag = false;
        bool flag2 = false;
        bool flag3 = false;
        bool flag4 = false;
        bool flag5 = false;
        bool flag6 = false;
        bool flag7 = false;
        bool flag8 = false;
        bool flag9 = false;
        bool flag10 = false;
        // Null slots and entries below Hang 4 are skipped. For each type, one flag records a Hang
        // 4 entry and a second flag records any entry above Hang 4.
        foreach (LongChau chau in listLC)
        {
            if ((chau != null) && (chau.Hang >= 4))
            {
                if (chau.LongChauType == LongChau.ELongChauType.ELC_KIM)
                {
                    if (chau.Hang == 4)
                    {
                        flag = true;
                    }
                    else
                    {
                        flag6 = true;
                    }
                }
                else if (chau.LongChauType == LongChau.ELongChauType.ELC_MOC)
                {
                    if (chau.Hang == 4)
                    {
                        flag2 = true;
                    }
                    else
                    {
                        flag7 = true;
                    }
                }
                else if (chau.LongChauType == LongChau.ELongChauType.ELC_THUY)
                {
                    if (chau.Hang == 4)
                    {
                        flag3 = true;
                    }
                    else
                    {
                        flag8 = true;
                    }
                }
                else if (chau.LongChauType == LongChau.ELongChauType.ELC_HOA)
                {
                    if (chau.Hang == 4)
                    {
                        flag4 = true;
                    }
                    else
                    {
                        flag9 = true;
                    }
                }
                else if (chau.LongChauType == LongChau.ELongChauType.ELC_THO)
                {
                    if (chau.Hang == 4)
                    {
                        flag5 = true;
                    }
                    else
                    {
                        flag10 = true;
                    }
                }
            }
        }
        float num = 20f;
        // Checked first: every one of the five types has an entry above Hang 4.
        if ((((flag6 && flag7) && (flag8 && flag9)) && (flag10)))
        {
            num = 35f;
        }
        else if ((((!flag && !flag6) || (!flag2 && !flag7)) || ((!flag3 && !flag8) || (!flag4 && !flag9))) || ((!flag5 && !flag10)))
        {
            // At least one type has no entry of Hang 4 or above.
            num = 20f;
        }
        else
        {
            // Every type has an entry of Hang 4 or above, but not every type has one above 4.
            num = 27f;
        }
        return num;
    }

    /// <summary>
    /// Cap of 4 per level, and 0 for level 0 or below.
    /// </summary>
    public int GetMaxTiemLucTuLuyenByLevel(int level)
    {
        if (level > 0)
        {
            return (level * 4);
        }
        return 0;
    }

    /// <summary>
    /// Wraps the BatMonGetName text in square brackets; an unlisted value produces a pair of empty
    /// brackets.
    /// </summary>
    public string GetDanhHieuBatMonFormat(EBatMon danhHieu)
    {
        string str = string.Format("[{0}]", BatMonGetName(danhHieu));
        return str;
    }

    /// <summary>
    /// Bracketed display title. Default and unlisted values give an empty string with no brackets,
    /// unlike GetDanhHieuBatMonFormat.
    /// </summary>
    public string GetDanhHieuBanTauFormat(DanhHieuBanTau danhHieu)
    {
        string str = string.Empty;
        switch (danhHieu)
        {
            case DanhHieuBanTau.DaiDoDoc:
                str = "[Đại đô đốc]";
                break;

            case DanhHieuBanTau.DoDoc:
                str = "[Đô đốc]";
                break;

            case DanhHieuBanTau.PhoDoDoc:
                str = "[Phó đô đốc]";
                break;

            case DanhHieuBanTau.ChuanDoDoc:
                str = "[Chuẩn đô đốc]";
                break;

            case DanhHieuBanTau.HamTruong:
                str = "[Hạm trưởng]";
                break;

            case DanhHieuBanTau.ThuyenTruong:
                str = "[Thuyền trưởng]";
                break;

            case DanhHieuBanTau.ThuyenPho:
                str = "[Thuyền phó]";
                break;

            case DanhHieuBanTau.HoaTieu:
                str = "[Hoa tiêu]";
                break;

            case DanhHieuBanTau.ThuyThuTinhAnh:
                str = "[Thủy thủ tinh anh]";
                break;

            case DanhHieuBanTau.ThuyThu:
                str = "[Thủy thủ]";
                break;
        }
        return str;
    }

    /// <summary>
    /// Float version of the GetChiSoBuffBanTau figures; Default gives 0.
    /// </summary>
    public float GetDanhHieuBanTauBuff(DanhHieuBanTau danhHieu)
    {
        float num = 0f;
        switch (danhHieu)
        {
            case DanhHieuBanTau.DaiDoDoc:
                num = 20f;
                break;

            case DanhHieuBanTau.DoDoc:
                num = 18f;
                break;

            case DanhHieuBanTau.PhoDoDoc:
                num = 16f;
                break;

            case DanhHieuBanTau.ChuanDoDoc:
                num = 14f;
                break;

            case DanhHieuBanTau.HamTruong:
                num = 12f;
                break;

            case DanhHieuBanTau.ThuyenTruong:
                num = 10f;
                break;

            case DanhHieuBanTau.ThuyenPho:
                num = 8f;
                break;

            case DanhHieuBanTau.HoaTieu:
                num = 7f;
                break;

            case DanhHieuBanTau.ThuyThuTinhAnh:
                num = 6f;
                break;

            case DanhHieuBanTau.ThuyThu:
                num = 5f;
                break;
        }
        return num;
    }

    /// <summary>
    /// Returns 2, 4, 6 and 8 for the four listed titles, and 0 for any other value.
    /// </summary>
    public static float GetDanhHieuNordaRiaBuff(EDanhHieuNordaRia danhHieu)
    {
        float num = 0f;
        switch (danhHieu)
        {
            case EDanhHieuNordaRia.EGV_Bac:
                num = 2f;
                break;

            case EDanhHieuNordaRia.EGV_Vang:
                num = 4f;
                break;

            case EDanhHieuNordaRia.EGV_BachKim:
                num = 6f;
                break;

            case EDanhHieuNordaRia.EGV_KimCuong:
                num = 8f;
                break;
        }
        return num;
    }

    /// <summary>
    /// Same rank bands as GetDanhHieuBanTauByViTri up to 1500, but 1501–2000 gives ThuyThu and
    /// anything beyond 2000 gives Default. Rank 0 or below still gives DoDoc.
    /// </summary>
    public DanhHieuBanTau GetDanhHieuBanTauByXepHang(int xepHang)
    {
        DanhHieuBanTau default2 = DanhHieuBanTau.Default;
        if (xepHang == 1)
        {
            return DanhHieuBanTau.DaiDoDoc;
        }
        if (xepHang <= 5)
        {
            return DanhHieuBanTau.DoDoc;
        }
        if (xepHang <= 0x19)
        {
            return DanhHieuBanTau.PhoDoDoc;
        }
        if (xepHang <= 0x7d)
        {
            return DanhHieuBanTau.ChuanDoDoc;
        }
        if (xepHang <= 250)
        {
            return DanhHieuBanTau.HamTruong;
        }
        if (xepHang <= 500)
        {
            return DanhHieuBanTau.ThuyenTruong;
        }
        if (xepHang <= 750)
        {
            return DanhHieuBanTau.ThuyenPho;
        }
        if (xepHang <= 0x3e8)
        {
            return DanhHieuBanTau.HoaTieu;
        }
        if (xepHang <= 0x5dc)
        {
            return DanhHieuBanTau.ThuyThuTinhAnh;
        }
        if (xepHang <= 0x7d0)
        {
            return DanhHieuBanTau.ThuyThu;
        }
        return default2;
    }

    /// <summary>
    /// ThoiTrang stat: base + (growth + per-refine × capTinhLuyen) × (level − 1), with the three
    /// numbers chosen by hang 1–5 and stat. For example, hang 3 Cong at level 10 with capTinhLuyen
    /// 5 gives 91 + (5.1 + 1.5) × 9, about 150.4. Level 1 returns only the base, and any other hang
    /// or stat gives 0.
    /// </summary>
    public float GetChiSoThoiTrang(int hang, ChiSoCoBan chiso, int level, int capTinhLuyen)
    {
        float num = 0f;
        float num2 = 0f;
        float num3 = 0f;
        if (hang == 1)
        {
            if (chiso == ChiSoCoBan.Cong)
            {
                num = 22f;
                num2 = 1.9f;
                num3 = 0.1f;
            }
            else if (chiso == ChiSoCoBan.Thu)
            {
                num = 13f;
                num2 = 1.1f;
                num3 = 0.1f;
            }
            else if (chiso == ChiSoCoBan.NoiLuc)
            {
                num = 30f;
                num2 = 2.3f;
                num3 = 0.1f;
            }
            else if (chiso == ChiSoCoBan.Mau)
            {
                num = 63f;
                num2 = 4.2f;
                num3 = 0.1f;
            }
        }
        else if (hang == 2)
        {
            if (chiso == ChiSoCoBan.Cong)
            {
                num = 46f;
                num2 = 3.1f;
                num3 = 0.1f;
            }
            else if (chiso == ChiSoCoBan.Thu)
            {
                num = 29f;
                num2 = 2.1f;
                num3 = 0.1f;
            }
            else if (chiso == ChiSoCoBan.NoiLuc)
            {
                num = 62f;
                num2 = 4.2f;
                num3 = 0.1f;
            }
            else if (chiso == ChiSoCoBan.Mau)
            {
                num = 125f;
                num2 = 7.8f;
                num3 = 0.1f;
            }
        }
        else if (hang == 3)
        {
            if (chiso == ChiSoCoBan.Cong)
            {
                num = 91f;
                num2 = 5.1f;
                num3 = 0.3f;
            }
            else if (chiso == ChiSoCoBan.Thu)
            {
                num = 57f;
                num2 = 3.6f;
                num3 = 0.2f;
            }
            else if (chiso == ChiSoCoBan.NoiLuc)
            {
                num = 124f;
                num2 = 6.9f;
                num3 = 0.4f;
            }
            else if (chiso == ChiSoCoBan.Mau)
            {
                num = 200f;
                num2 = 12.5f;
                num3 = 0.7f;
            }
        }
        else if (hang == 4)
        {
            if (chiso == ChiSoCoBan.Cong)
            {
                num = 159f;
                num2 = 7.6f;
                num3 = 0.6f;
            }
            else if (chiso == ChiSoCoBan.Thu)
            {
                num = 100f;
                num2 = 5.6f;
                num3 = 0.4f;
            }
            else if (chiso == ChiSoCoBan.NoiLuc)
            {
                num = 216f;
                num2 = 10.3f;
                num3 = 0.8f;
            }
            else if (chiso == ChiSoCoBan.Mau)
            {
                num = 311f;
                num2 = 18.3f;
                num3 = 1.4f;
            }
        }
        else if (hang == 5)
        {
            if (chiso == ChiSoCoBan.Cong)
            {
                num = 320f;
                num2 = 15.2f;
                num3 = 1.2f;
            }
            else if (chiso == ChiSoCoBan.Thu)
            {
                num = 200f;
                num2 = 11.2f;
                num3 = 0.8f;
            }
            else if (chiso == ChiSoCoBan.NoiLuc)
            {
                num = 432f;
                num2 = 20.6f;
                num3 = 1.6f;
            }
            else if (chiso == ChiSoCoBan.Mau)
            {
                num = 622f;
                num2 = 36.6f;
                num3 = 2.8f;
            }
        }
        return (num + ((num2 + (num3 * capTinhLuyen)) * (level - 1)));
    }

    /// <summary>
    /// SongThuocTinh stat: the base and the per-level growth are equal, so the result is that
    /// number × level. For example, hang 4 Mau at level 3 gives 200 × 3 = 600. Any other hang or
    /// stat gives 0.
    /// </summary>
    public float GetChiSoChanKhiSongThuocTinh(int hang, ChiSoCoBan chiso, int level)
    {
        float num = 0f;
        float num2 = 0f;
        if (hang == 1)
        {
            if (chiso == ChiSoCoBan.Cong)
            {
                num = num2 = 15f;
            }
            else if (chiso == ChiSoCoBan.Thu)
            {
                num = num2 = 10f;
            }
            else if (chiso == ChiSoCoBan.NoiLuc)
            {
                num = num2 = 15f;
            }
            else if (chiso == ChiSoCoBan.Mau)
            {
                num = num2 = 20f;
            }
            else if (chiso == ChiSoCoBan.BaoKich)
            {
                num = num2 = 2.5f;
            }
            else if (chiso == ChiSoCoBan.ChinhXac)
            {
                num = num2 = 3f;
            }
            else if (chiso == ChiSoCoBan.PhanKich)
            {
                num = num2 = 3f;
            }
            else if (chiso == ChiSoCoBan.PhaPhan)
            {
                num = num2 = 3f;
            }
            else if (chiso == ChiSoCoBan.PhongBao)
            {
                num = num2 = 2.5f;
            }
            else if (chiso == ChiSoCoBan.TranhNe)
            {
                num = num2 = 1.5f;
            }
        }
        else if (hang == 2)
        {
            if (chiso == ChiSoCoBan.Cong)
            {
                num = num2 = 25f;
            }
            else if (chiso == ChiSoCoBan.Thu)
            {
                num = num2 = 20f;
            }
            else if (chiso == ChiSoCoBan.NoiLuc)
            {
                num = num2 = 25f;
            }
            else if (chiso == ChiSoCoBan.Mau)
            {
                num = num2 = 20f;
            }
            else if (chiso == ChiSoCoBan.BaoKich)
            {
                num = num2 = 5f;
            }
            else if (chiso == ChiSoCoBan.ChinhXac)
            {
                num = num2 = 6f;
            }
            else if (chiso == ChiSoCoBan.PhanKich)
            {
                num = num2 = 6f;
            }
            else if (chiso == ChiSoCoBan.PhaPhan)
            {
                num = num2 = 7f;
            }
            else if (chiso == ChiSoCoBan.PhongBao)
            {
                num = num2 = 5f;
            }
            else if (chiso == ChiSoCoBan.TranhNe)
            {
                num = num2 = 5f;
            }
        }
        else if (hang == 3)
        {
            if (chiso == ChiSoCoBan.Cong)
            {
                num = num2 = 35f;
            }
            else if (chiso == ChiSoCoBan.Thu)
            {
                num = num2 = 30f;
            }
            else if (chiso == ChiSoCoBan.NoiLuc)
            {
                num = num2 = 35f;
            }
            else if (chiso == ChiSoCoBan.Mau)
            {
                num = num2 = 75f;
            }
            else if (chiso == ChiSoCoBan.BaoKich)
            {
                num = num2 = 10f;
            }
            else if (chiso == ChiSoCoBan.ChinhXac)
            {
                num = num2 = 12f;
            }
            else if (chiso == ChiSoCoBan.PhanKich)
            {
                num = num2 = 10f;
            }
            else if (chiso == ChiSoCoBan.PhaPhan)
            {
                num = num2 = 12f;
            }
            else if (chiso == ChiSoCoBan.PhongBao)
            {
                num = num2 = 12f;
            }
            else if (chiso == ChiSoCoBan.TranhNe)
            {
                num = num2 = 10f;
            }
        }
        else if (hang == 4)
        {
            if (chiso == ChiSoCoBan.Cong)
            {
                num = num2 = 110f;
            }
            else if (chiso == ChiSoCoBan.Thu)
            {
                num = num2 = 90f;
            }
            else if (chiso == ChiSoCoBan.NoiLuc)
            {
                num = num2 = 100f;
            }
            else if (chiso == ChiSoCoBan.Mau)
            {
                num = num2 = 200f;
            }
            else if (chiso == ChiSoCoBan.BaoKich)
            {
                num = num2 = 30f;
            }
            else if (chiso == ChiSoCoBan.ChinhXac)
            {
                num = num2 = 36f;
            }
            else if (chiso == ChiSoCoBan.PhanKich)
            {
                num = num2 = 30f;
            }
            else if (chiso == ChiSoCoBan.PhaPhan)
            {
                num = num2 = 36f;
            }
            else if (chiso == ChiSoCoBan.PhongBao)
            {
                num = num2 = 36f;
            }
            else if (chiso == ChiSoCoBan.TranhNe)
            {
                num = num2 = 30f;
            }
        }
        else if (hang == 5)
        {
            if (chiso == ChiSoCoBan.Cong)
            {
                num = num2 = 220f;
            }
            else if (chiso == ChiSoCoBan.Thu)
            {
                num = num2 = 180f;
            }
            else if (chiso == ChiSoCoBan.NoiLuc)
            {
                num = num2 = 200f;
            }
            else if (chiso == ChiSoCoBan.Mau)
            {
                num = num2 = 400f;
            }
            else if (chiso == ChiSoCoBan.BaoKich)
            {
                num = num2 = 90f;
            }
            else if (chiso == ChiSoCoBan.ChinhXac)
            {
                num = num2 = 100f;
            }
            else if (chiso == ChiSoCoBan.PhanKich)
            {
                num = num2 = 90f;
            }
            else if (chiso == ChiSoCoBan.PhaPhan)
            {
                num = num2 = 100f;
            }
            else if (chiso == ChiSoCoBan.PhongBao)
            {
                num = num2 = 100f;
            }
            else if (chiso == ChiSoCoBan.TranhNe)
            {
                num = num2 = 90f;
            }
        }
        return (num + (num2 * (level - 1)));
    }

    /// <summary>
    /// Writes bounds for hang 1–5 into min and max: 1100–1201, 3000–3201, 4200–4601, 8500–9001 and
    /// 11000–12001. For any other hang, both ref arguments keep the values the caller passed in.
    /// </summary>
    public void LongChauGetRandomTiemLucHeSo(int hang, ref int min, ref int max)
    {
        if (hang == 1)
        {
            min = 0x44c;
            max = 1201;
        }
        else if (hang == 2)
        {
            min = 0xbb8;
            max = 3201;
        }
        else if (hang == 3)
        {
            min = 0x1068;
            max = 4601;
        }
        else if (hang == 4)
        {
            min = 0x2134;
            max = 9001;
        }
        else if (hang == 5)
        {
            min = 0x2af8;
            max = 12001;
        }
    }

    /// <summary>
    /// Percentage bounds for hang 1–5: 16–20, 17–21, 17–21, 54–60 and 75–80. Other hangs leave min
    /// and max unchanged.
    /// </summary>
    public void LongChauGetRandomTiemLucPhanTram(int hang, ref int min, ref int max)
    {
        if (hang == 1)
        {
            min = 0x10;
            max = 20;
        }
        else if (hang == 2)
        {
            min = 0x11;
            max = 0x15;
        }
        else if (hang == 3)
        {
            min = 0x11;
            max = 0x15;
        }
        else if (hang == 4)
        {
            min = 0x36;
            max = 60;
        }
        else if (hang == 5)
        {
            min = 0x4b;
            max = 80;
        }
    }

    /// <summary>
    /// Cap by hang: 500, 1500, 3000, 6000 and 1,000,000 for hang 1–5. Any other hang gets 500.
    /// </summary>
    public int LongChauGetMaxTiemLucHeSo(int hang)
    {
        int num = 500;
        if (hang == 1)
        {
            num = 500;
        }
        else if (hang == 2)
        {
            num = 0x5dc;
        }
        else if (hang == 3)
        {
            num = 0xbb8;
        }
        else if (hang == 4)
        {
            num = 0x1770;
        }
        else if (hang == 5)
        {
            num = 1000000;
        }
        return num;
    }

    /// <summary>
    /// Percentage cap by hang: 5, 10, 15, 30 and 50. Any other hang gets 5.
    /// </summary>
    public int LongChauGetMaxTiemLucPhanTram(int hang)
    {
        int num = 5;
        if (hang == 1)
        {
            num = 5;
        }
        else if (hang == 2)
        {
            num = 10;
        }
        else if (hang == 3)
        {
            num = 15;
        }
        else if (hang == 4)
        {
            num = 30;
        }
        else if (hang == 5)
        {
            num = 50;
        }
        return num;
    }

    /// <summary>
    /// Maximum by hang: 25, 30, 35, 40 and 50. Any other hang gets 25.
    /// </summary>
    public int LongChauGetMaxDiemLongKhi(int hang)
    {
        int num = 0x19;
        switch (hang)
        {
            case 1:
                num = 0x19;
                break;

            case 2:
                num = 30;
                break;

            case 3:
                num = 0x23;
                break;

            case 4:
                num = 40;
                break;

            case 5:
                num = 50;
                break;

            default:
                num = 0x19;
                break;
        }
        return num;
    }

    /// <summary>
    /// Material list from longChauCfgs by name. Any name other than the four tested, not just
    /// LC_Tho, gets UpdateHK_Tho.
    /// </summary>
    public List<string> LongChauGetListNguyenLieu(string name)
    {
        List<string> updateHK_Tho;
        if (name == "LC_Kim")
        {
            updateHK_Tho = this.longChauCfgs.UpdateHK_Kim;
        }
        else if (name == "LC_Moc")
        {
            updateHK_Tho = this.longChauCfgs.UpdateHK_Moc;
        }
        else if (name == "LC_Thuy")
        {
            updateHK_Tho = this.longChauCfgs.UpdateHK_Thuy;
        }
        else if (name == "LC_Hoa")
        {
            updateHK_Tho = this.longChauCfgs.UpdateHK_Hoa;
        }
        else
        {
            updateHK_Tho = this.longChauCfgs.UpdateHK_Tho;
        }
        return updateHK_Tho;
    }

    /// <summary>
    /// Material set from otherCfg.AmKhiCfg by name. Any name other than the four tested, AK_Hoa
    /// included, gets UpdateAKHoa. otherCfg must be loaded.
    /// </summary>
    public OtherCfg.AmKhiConfig.NLUpdateAmKhi AmKhiGetListNguyenLieu(string name)
    {
        OtherCfg.AmKhiConfig.NLUpdateAmKhi updateAKHoa;
        if (name == "AK_Phong")
        {
            updateAKHoa = this.otherCfg.AmKhiCfg.UpdateAKPhong;
        }
        else if (name == "AK_Loi")
        {
            updateAKHoa = this.otherCfg.AmKhiCfg.UpdateAKLoi;
        }
        else if (name == "AK_Tho")
        {
            updateAKHoa = this.otherCfg.AmKhiCfg.UpdateAKTho;
        }
        else if (name == "AK_Moc")
        {
            updateAKHoa = this.otherCfg.AmKhiCfg.UpdateAKMoc;
        }
        else
        {
            updateAKHoa = this.otherCfg.AmKhiCfg.UpdateAKHoa;
        }
        return updateAKHoa;
    }

    /// <summary>
    /// New list of three VP_ThiepNgayCuaCha rewards with counts 20, 18 and 16, in list order.
    /// </summary>
    public static List<HTTPDanhSachPhanThuongResponse.PhanThuong> GetPhanThuongTop3SpecialEvent()
    {
        List<HTTPDanhSachPhanThuongResponse.PhanThuong> list = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        HTTPDanhSachPhanThuongResponse.PhanThuong item = new HTTPDanhSachPhanThuongResponse.PhanThuong();
        item.Name = "VP_ThiepNgayCuaCha";
        item.Count = 20;
        item.Level = 1;
        item.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
        list.Add(item);
        HTTPDanhSachPhanThuongResponse.PhanThuong thuong2 = new HTTPDanhSachPhanThuongResponse.PhanThuong();
        thuong2.Name = "VP_ThiepNgayCuaCha";
        thuong2.Count = 0x12;
        thuong2.Level = 1;
        thuong2.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
        list.Add(thuong2);
        HTTPDanhSachPhanThuongResponse.PhanThuong thuong3 = new HTTPDanhSachPhanThuongResponse.PhanThuong();
        thuong3.Name = "VP_ThiepNgayCuaCha";
        thuong3.Count = 0x10;
        thuong3.Level = 1;
        thuong3.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
        list.Add(thuong3);
        return list;
    }

    /// <summary>
    /// Ten entries: 90, 84 and 78, followed by seven from the loop below.
    /// </summary>
    public static List<HTTPDanhSachPhanThuongResponse.PhanThuong> GetPhanThuongTop10SpecialEvent()
    {
        List<HTTPDanhSachPhanThuongResponse.PhanThuong> list = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        HTTPDanhSachPhanThuongResponse.PhanThuong item = new HTTPDanhSachPhanThuongResponse.PhanThuong();
        item.Name = "VP_ThiepNgayCuaCha";
        item.Count = 90;
        item.Level = 1;
        item.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
        list.Add(item);
        HTTPDanhSachPhanThuongResponse.PhanThuong thuong2 = new HTTPDanhSachPhanThuongResponse.PhanThuong();
        thuong2.Name = "VP_ThiepNgayCuaCha";
        thuong2.Count = 0x54;
        thuong2.Level = 1;
        thuong2.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
        list.Add(thuong2);
        HTTPDanhSachPhanThuongResponse.PhanThuong thuong3 = new HTTPDanhSachPhanThuongResponse.PhanThuong();
        thuong3.Name = "VP_ThiepNgayCuaCha";
        thuong3.Count = 0x4e;
        thuong3.Level = 1;
        thuong3.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
        list.Add(thuong3);
        // For i from 0 to 6, the count is 72 − 2i: 72, 70, …, 60.
        for (int i = 0; i < 7; i++)
        {
            HTTPDanhSachPhanThuongResponse.PhanThuong thuong4 = new HTTPDanhSachPhanThuongResponse.PhanThuong();
            thuong4.Name = "VP_ThiepNgayCuaCha";
            thuong4.Count = 0x48 - (i * 2);
            thuong4.Level = 1;
            thuong4.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
            list.Add(thuong4);
        }
        return list;
    }

    /// <summary>
    /// Twenty entries: the same ten as GetPhanThuongTop10SpecialEvent, then ten of 30 added by two
    /// loops of five.
    /// </summary>
    public static List<HTTPDanhSachPhanThuongResponse.PhanThuong> GetPhanThuongTop20SpecialEvent()
    {
        List<HTTPDanhSachPhanThuongResponse.PhanThuong> list = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        HTTPDanhSachPhanThuongResponse.PhanThuong item = new HTTPDanhSachPhanThuongResponse.PhanThuong();
        item.Name = "VP_ThiepNgayCuaCha";
        item.Count = 90;
        item.Level = 1;
        item.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
        list.Add(item);
        HTTPDanhSachPhanThuongResponse.PhanThuong thuong2 = new HTTPDanhSachPhanThuongResponse.PhanThuong();
        thuong2.Name = "VP_ThiepNgayCuaCha";
        thuong2.Count = 0x54;
        thuong2.Level = 1;
        thuong2.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
        list.Add(thuong2);
        HTTPDanhSachPhanThuongResponse.PhanThuong thuong3 = new HTTPDanhSachPhanThuongResponse.PhanThuong();
        thuong3.Name = "VP_ThiepNgayCuaCha";
        thuong3.Count = 0x4e;
        thuong3.Level = 1;
        thuong3.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
        list.Add(thuong3);
        for (int i = 0; i < 7; i++)
        {
            HTTPDanhSachPhanThuongResponse.PhanThuong thuong4 = new HTTPDanhSachPhanThuongResponse.PhanThuong();
            thuong4.Name = "VP_ThiepNgayCuaCha";
            thuong4.Count = 0x48 - (i * 2);
            thuong4.Level = 1;
            thuong4.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
            list.Add(thuong4);
        }
        for (int j = 0; j < 5; j++)
        {
            HTTPDanhSachPhanThuongResponse.PhanThuong thuong5 = new HTTPDanhSachPhanThuongResponse.PhanThuong();
            thuong5.Name = "VP_ThiepNgayCuaCha";
            thuong5.Count = 30;
            thuong5.Level = 1;
            thuong5.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
            list.Add(thuong5);
        }
        for (int k = 0; k < 5; k++)
        {
            HTTPDanhSachPhanThuongResponse.PhanThuong thuong6 = new HTTPDanhSachPhanThuongResponse.PhanThuong();
            thuong6.Name = "VP_ThiepNgayCuaCha";
            thuong6.Count = 30;
            thuong6.Level = 1;
            thuong6.Loai = HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU;
            list.Add(thuong6);
        }
        return list;
    }

    /// <summary>
    /// Display text for an EBatMon value; unlisted values give an empty string.
    /// </summary>
    public static string BatMonGetName(EBatMon bmType)
    {
        string empty = string.Empty;
        switch (bmType)
        {
            case EBatMon.BM_KhaiMon:
                empty = "Khai";
                break;

            case EBatMon.BM_HuuMon:
                empty = "Hưu";
                break;

            case EBatMon.BM_SinhMon:
                empty = "Sinh";
                break;

            case EBatMon.BM_ThuongMon:
                empty = "Thương";
                break;

            case EBatMon.BM_DoMon:
                empty = "Đỗ";
                break;

            case EBatMon.BM_CanhMon:
                empty = "Canh";
                break;

            case EBatMon.BM_KinhMon:
                empty = "Kinh";
                break;

            case EBatMon.BM_TuMon:
                empty = "Tử";
                break;

            default:
                empty = string.Empty;
                break;
        }
        return empty;
    }

    /// <summary>
    /// Adds 5 per step for each step from 1 up to the integer value of bmType, capped at 8; the
    /// steps cycle Mau, Cong, NoiLuc, Thu. For example, a value of 6 gives Mau 10 (steps 1 and 5),
    /// Cong 10 (steps 2 and 6), NoiLuc 5 and Thu 5. Values of 0 or below give 0, and any stat
    /// outside these four always gives 0.
    /// </summary>
    public static float BatMonGetChiSo(ChiSoCoBan chiSo, EBatMon bmType)
    {
        float num = 0f;
        for (int i = 1; i < 9; i++)
        {
            if (i <= ((int) bmType))
            {
                switch (i)
                {
                    case 1:
                        if (chiSo == ChiSoCoBan.Mau)
                        {
                            num += 5f;
                        }
                        break;

                    case 2:
                        if (chiSo == ChiSoCoBan.Cong)
                        {
                            num += 5f;
                        }
                        break;

                    case 3:
                        if (chiSo == ChiSoCoBan.NoiLuc)
                        {
                            num += 5f;
                        }
                        break;

                    case 4:
                        if (chiSo == ChiSoCoBan.Thu)
                        {
                            num += 5f;
                        }
                        break;

                    case 5:
                        if (chiSo == ChiSoCoBan.Mau)
                        {
                            num += 5f;
                        }
                        break;

                    case 6:
                        if (chiSo == ChiSoCoBan.Cong)
                        {
                            num += 5f;
                        }
                        break;

                    case 7:
                        if (chiSo == ChiSoCoBan.NoiLuc)
                        {
                            num += 5f;
                        }
                        break;

                    case 8:
                        if (chiSo == ChiSoCoBan.Thu)
                        {
                            num += 5f;
                        }
                        break;
                }
            }
        }
        return num;
    }

    /// <summary>
    /// Similarity score from 0 to 100. Equal strings give 100, and otherwise an empty side gives 0.
    /// Each character of the shorter string is searched for in the longer one from the current
    /// position onward. The number of hits is divided by the integer average of the two lengths.
    /// For example, abc and abd match a and b and miss c, giving 2 / 3 × 100, about 66.7.
    /// </summary>
    public static double StringCompare(string a, string b)
    {
        // Also true when both are null, which returns 100 before any Length is read.
        if (a == b)
        {
            return 100.0;
        }
        if ((a.Length == 0) || (b.Length == 0))
        {
            return 0.0;
        }
        string str = string.Empty;
        string str2 = string.Empty;
        if (a.Length > b.Length)
        {
            str = b;
            str2 = a;
        }
        else
        {
            str = a;
            str2 = b;
        }
        int num = 0;
        int startIndex = 0;
        int index = 0;
        while (index < str.Length)
        {
            char ch = str[index];
            int num5 = startIndex;
            bool flag = false;
            while (startIndex < str2.Length)
            {
                // The position is not moved past a hit, so the next character's search starts on
                // the matched character, and a repeated character can match the same spot again.
                if (ch == str2[startIndex])
                {
                    num++;
                    flag = true;
                    break;
                }
                startIndex++;
            }
            if (!flag)
            {
                // A miss restores startIndex, so one unmatched character does not use up the rest
                // of the longer string.
                startIndex = num5;
            }
            index++;
        }
        // The hit count is at most the shorter length, which is at most the integer average of
        // both lengths, so the score stays within 0–100.
        return ((num / (float) ((a.Length + b.Length) / 2)) * 100f);
    }

    /// <summary>
    /// Silver to upgrade a chan khi. Before scaling, the cost is 1,000,000 doubled per level for
    /// levels 1–10, 1e9 plus 2e9 per level above 11 for levels 11–20, 1e11 above 20, and 1e9 below
    /// 1. It is then scaled by the GetChanKhiGiaTriNeed base for the Hang divided by 2400. For
    /// example, CK_SongThuocTinh at hang 1 has ratio 1, so level 3 costs 4,000,000 and level 12
    /// costs 3,000,000,000. A Hang outside 1–4 gives ratio 0 and cost 0.
    /// </summary>
    public static long GetBacNeedUpgradeChanKhi(string name, int hang, int level)
    {
        double num = 0.0;
        if (level < 1)
        {
            num = 1E+09;
        }
        else if (level <= 10)
        {
            num = 1000000f * ((float) Math.Pow(2.0, (double) (level - 1)));
        }
        else if (level <= 20)
        {
            num = 1000000000f + (2000000000f*(level - 11));
        }
        else
        {
            num = 1E+11;
        }
        float num2 = 0f;
        switch (hang)
        {
            case 1:
                if (name == "CK_SongThuocTinh")
                {
                    num2 = 2400f;
                }
                else if ((((name == "CK_HuyThien") || (name == "CK_TeThien")) || (name == "CK_HoThien")) || (name == "CK_VanThien"))
                {
                    num2 = 1920f;
                }
                else
                {
                    num2 = 960f;
                }
                break;

            case 2:
                num2 = 480f;
                break;

            case 3:
                num2 = 240f;
                break;

            case 4:
                num2 = 120f;
                break;
        }
        // The ratio is a float division, and Convert.ToInt64 rounds the double to the nearest
        // whole number instead of truncating it.
        double num3 = num2 / 2400f;
        num *= num3;
        return Convert.ToInt64(num);
    }

    /// <summary>
    /// Buff percentage: 90 × quanLenh / 720 rounded down, with quanLenh capped at 720, so one point
    /// per 8. For example, 100 gives 12, and 720 or more gives 90. Negative input is not clamped
    /// and gives a negative result.
    /// </summary>
    public static float BangChienGetTyLeBuff(int quanLenh)
    {
        float num = 0f;
        float num2 = 90f;
        int num3 = 720;
        quanLenh = (quanLenh <= num3) ? quanLenh : num3;
        num = (num2 * quanLenh) / ((float) num3);
        return (float) Math.Floor((double) num);
    }

    /// <summary>
    /// Debuff version: 60 × phaQuanLenh / 360 rounded down, capped at 360, so one point per 6. For
    /// example, 100 gives 16, and 360 or more gives 60.
    /// </summary>
    public static float BangChienGetTyLeDebuff(int phaQuanLenh)
    {
        float num = 0f;
        float num2 = 60f;
        int num3 = 360;
        phaQuanLenh = (phaQuanLenh <= num3) ? phaQuanLenh : num3;
        num = (num2 * phaQuanLenh) / ((float) num3);
        return (float) Math.Floor((double) num);
    }

    /// <summary>
    /// Gold for climbing the ladder: the rounded difference between 0.00012 × (5000 − rank)² at the
    /// new rank and at the old rank, with a new rank of 1 scored as rank 0. For example, going from
    /// 100 to 50 gives about 2940.3 − 2881.2, which rounds to 59, and going from 2 to 1 gives 3000
    /// − 2997.6, which rounds to 2. Among ranks up to 5000, moving to a worse rank returns a
    /// negative number.
    /// </summary>
    public static int KNBLeoTopLuanKiem(int hangCu, int hangMoi)
    {
        hangMoi = (hangMoi != 1) ? hangMoi : 0;
        float num = (0.00012f * (0x1388 - hangCu)) * (0x1388 - hangCu);
        float num2 = (0.00012f * (0x1388 - hangMoi)) * (0x1388 - hangMoi);
        return (int) Math.Round((double) (num2 - num));
    }
}
