/*
 * Computes one piece of equipment's stats from its level, refinement and golden grade, and stores
 * two fashion-stat lines packed into one int. The three-argument constructor looks up the
 * equipment config by codename once and caches it. ChiSoTrangBi and the per-type bonus getters
 * read that cached config. The fashion-stat getters pass each line's grade and type, with Level
 * and CapTinhLuyen, to ConfigManager. GenerateChiSoThoiTrang builds the packed int and
 * SetChiSoThoiTrang unpacks it into ChiSoThoiTrang1 and ChiSoThoiTrang2, which both constructors
 * create.
 */

public class TrangBi
{
    /// <summary>
    /// One fashion-stat line: a grade and the basic stat it raises. A new line starts at grade 1
    /// with ChiSoCoBan.Mau.
    /// </summary>
    public class ChiSoThoiTrang
    {
        ChiSoCoBan _loaichiso;
        int _hang = 1;

        public ChiSoThoiTrang()
        {
            Hang = 1;
            LoaiChiSo = ChiSoCoBan.Mau;
        }
        public ChiSoThoiTrang(int hang, ChiSoCoBan cscb)
        {
            Hang = hang;
            LoaiChiSo = cscb;
        }

        public int Hang
        {
            get { return _hang; }
            set { _hang = value; }
        }

        public ChiSoCoBan LoaiChiSo
        {
            get { return _loaichiso; }
            set { _loaichiso = value; }
        }
    }

    /// <summary>
    /// TrangBi data model
    /// </summary>
    public TrangBi()
    {
        // No config lookup happens here, so the bonus getters and ChiSoTrangBi return 0.
        this.CodeName = string.Empty;
        this.Level = 0;
        this.CapTinhLuyen = 0;
        this.ChiSoThoiTrang1 = new ChiSoThoiTrang();
        this.ChiSoThoiTrang2 = new ChiSoThoiTrang();
    }

    /// <summary>
    /// Khởi tạo model TrangBi
    /// </summary>
    /// <param name="codename">Codename trang bị</param>
    /// <param name="level">level trang bị</param>
    public TrangBi(string codename, int level, int hoang_kim)
    {
        _codename = codename;
        _level = level;
        this.CapHoangKim = hoang_kim;
        // The config is looked up once and cached. It is null when the codename has no entry in
        // trangBiCfgs, and changing CodeName later does not refresh it.
        _config = GetConfig(codename);
        
        this.ChiSoThoiTrang1 = new ChiSoThoiTrang();
        this.ChiSoThoiTrang2 = new ChiSoThoiTrang();
    }

    TrangBiCfg _config = null;

    /// <summary>
    /// Codename trangbi
    /// </summary>
    string _codename;
    public string CodeName
    {
        get { return _codename; }
        set { _codename = value; }
    }

    /// <summary>
    /// LEvel của trang bị
    /// </summary>
    int _level;
    public int Level
    {
        get { return _level; }
        set { _level = value; }
    }

    int _capTinhLuyen;

    /// <summary>
    /// Cap Dung Luyen Dong 1 (Hap Huyet, Cang Khi, Khi Huye)
    /// </summary>
    public int DungLuyen1Level { get; set; }

    /// <summary>
    /// Cap Dung Luyen Dong 2 (Pha Chan, Phan Chan, Ho The)
    /// </summary>
    public int DungLuyen2Level { get; set; }

    int capHoangKim;
    public int CapHoangKim
    {
        get { return capHoangKim; }
        set { capHoangKim = value; }
    }

    public int CapTinhLuyen
    {
        get { return _capTinhLuyen; }
        set { _capTinhLuyen = value; }
    }

    /// <summary>
    /// Raw packed value last passed to SetChiSoThoiTrang. Setting this property directly does not
    /// update the two line objects.
    /// </summary>
    int chiSoThoiTrangData;
    public int ChiSoThoiTrangData
    {
        get { return chiSoThoiTrangData; }
        set { chiSoThoiTrangData = value; }
    }

    public ChiSoThoiTrang ChiSoThoiTrang1 { get; set; }
    public ChiSoThoiTrang ChiSoThoiTrang2 { get; set; }

    /// <summary>
    /// Clears bits from through to - 1 and keeps the rest. For example, TatBit(0x12345678, 16, 32)
    /// gives 0x5678. When from &gt;= to, so comes back unchanged.
    /// </summary>
    public static int TatBit(int so, int from, int to)
    {
        for (int i = from; i < to; i++)
        {
            so = (~(1 << i)) & so;
        }
        return so;
    }

    /// <summary>
    /// Reads the lower of the two grades straight from a packed value, counting a zero value or a
    /// zero grade as grade 1. For 0x02030401 the grades decode to 2 and 4, so the result is grade
    /// 2.
    /// </summary>
    public static EHangSongThuocTinh GetHangThoiTrang(int chiSoThoiTrangData)
    {
        int hang = 1;
        if (chiSoThoiTrangData == 0) return (EHangSongThuocTinh)hang;

        int chiSoTrangBi1 = chiSoThoiTrangData >> 16;
        int chiSoTrangBi2 = TatBit(chiSoThoiTrangData, 16, 32);

        int hangThoiTrang1 = chiSoTrangBi1 >> 8;
        int loaiChiSo1 = TatBit(chiSoTrangBi1, 8, 16);

        int hangThoiTrang2 = chiSoTrangBi2 >> 8;
        int loaiChiSo2 = TatBit(chiSoTrangBi2, 8, 16);

        hangThoiTrang1 = hangThoiTrang1 > 0 ? hangThoiTrang1 : 1;
        hangThoiTrang2 = hangThoiTrang2 > 0 ? hangThoiTrang2 : 1;
        hang = hangThoiTrang1 > hangThoiTrang2 ? hangThoiTrang2 : hangThoiTrang1;

        return (EHangSongThuocTinh)hang;
    }

    public EHangSongThuocTinh GetHangThoiTrang()
    {
        int hang = 1;
        hang = ChiSoThoiTrang1.Hang > ChiSoThoiTrang2.Hang ? ChiSoThoiTrang2.Hang : ChiSoThoiTrang1.Hang;

        return (EHangSongThuocTinh)hang;
    }

    public static int GenerateChiSoThoiTrang(ChiSoThoiTrang chiSott1, ChiSoThoiTrang chiSott2)
    {
        int chiso = 0;

        int tang2 = (chiSott1.Hang) << 24;
        int tang1 = (int)chiSott1.LoaiChiSo << 16;
        int tang = (tang2 | tang1);

        int tang4 = (chiSott2.Hang) << 8;
        int tang3 = (int)chiSott2.LoaiChiSo;
        int tang5 = (tang4 | tang3);

        chiso = (tang | tang5);

        return chiso;
    }

    /// <summary>
    /// Inverse of GenerateChiSoThoiTrang. It overwrites both lines' grade and type, storing a
    /// decoded grade of 0 as 1, so unpacking 0 gives two grade-1 lines of type 0.
    /// </summary>
    public void SetChiSoThoiTrang(int data)
    {
        this.ChiSoThoiTrangData = data;
        int chiSoTrangBi1 = ChiSoThoiTrangData >> 16;
        int chiSoTrangBi2 = TatBit(ChiSoThoiTrangData, 16, 32);

        int hangThoiTrang1 = chiSoTrangBi1 >> 8;
        int loaiChiSo1 = TatBit(chiSoTrangBi1, 8, 16);

        int hangThoiTrang2 = chiSoTrangBi2 >> 8;
        int loaiChiSo2 = TatBit(chiSoTrangBi2, 8, 16);

        this.ChiSoThoiTrang1.Hang = hangThoiTrang1 > 0 ? hangThoiTrang1 : 1;
        this.ChiSoThoiTrang1.LoaiChiSo = (ChiSoCoBan)loaiChiSo1;

        this.ChiSoThoiTrang2.Hang = hangThoiTrang2 > 0 ? hangThoiTrang2 : 1;
        this.ChiSoThoiTrang2.LoaiChiSo = (ChiSoCoBan)loaiChiSo2;
    }

    /// <summary>
    /// Two lines of the same type both add to the sum, and a type found on neither line gives 0.
    /// </summary>
    public float GetChiSoThoiTrangByChiSoCoBan(ChiSoCoBan chiso)
    {
        float value = 0;
        if (this.ChiSoThoiTrang1.LoaiChiSo == chiso)
        {
            value += ConfigManager.instance.GetChiSoThoiTrang(ChiSoThoiTrang1.Hang, ChiSoThoiTrang1.LoaiChiSo, this.Level, this.CapTinhLuyen);
        }

        if (this.ChiSoThoiTrang2.LoaiChiSo == chiso)
        {
            value += ConfigManager.instance.GetChiSoThoiTrang(ChiSoThoiTrang2.Hang, ChiSoThoiTrang2.LoaiChiSo, this.Level, this.CapTinhLuyen);
        }

        return value;
    }

    public float GetChiSoThoiTrangDong1()
    {
        return ConfigManager.instance.GetChiSoThoiTrang(ChiSoThoiTrang1.Hang, ChiSoThoiTrang1.LoaiChiSo, this.Level, this.CapTinhLuyen);
    }

    public float GetChiSoThoiTrangDong2()
    {
        return ConfigManager.instance.GetChiSoThoiTrang(ChiSoThoiTrang2.Hang, ChiSoThoiTrang2.LoaiChiSo, this.Level, this.CapTinhLuyen);
    }

    /// <summary>
    /// Tinh chi so trang bi theo level, tinh luyen va hoang kim
    /// </summary>
    /// <returns></returns>
    public float ChiSoTrangBi()
    {
        // Below level 1, without a config, and for fashion items, the stat is 0.
        if (Level < 1 || _config == null)
            return 0;

        if (_config.Loai == LoaiTrangBi.ThoiTrang)
        {
            return 0;
        }

        // Growth per level is the config growth plus refinement growth times CapTinhLuyen. Any
        // golden grade above 0 adds one flat bonus to both base and growth, sized by equipment
        // type.
        float tt1 = _config.TangTruong + _config.TinhLuyenTangTruong * this.CapTinhLuyen;
        float c = (float)(_config.CoSo);

        if (this.capHoangKim > 0)
        {
            if (_config.Loai == LoaiTrangBi.VuKhi)
            {
                c += 160;
                tt1 += 7.5f;
            }
            else if (_config.Loai == LoaiTrangBi.AoGiap)
            {
                c += 100;
                tt1 += 5.5f;
            }
            else if (_config.Loai == LoaiTrangBi.TrangSuc)
            {
                c += 300;
                tt1 += 18;
            }
        }

        // Level 1 yields only the base. Example: a golden weapon with CoSo 100, TangTruong 10,
        // TinhLuyenTangTruong 2 and CapTinhLuyen 3, at level 5, has growth 10 + 6 + 7.5 = 23.5 and
        // base 260, so the result is 260 + 23.5 * 4 = 354.
        float result = c + tt1 * (_level - 1);
        return result;
    }

    /// <summary>
    /// Tang phep Hap Huyet (Tiep Tu) cho nhom Vu Khi
    /// TinhLuyenDung = 1
    /// </summary>
    /// <returns></returns>
    public float GetHapHuyet()
    {
        // Each bonus getter covers one equipment type and returns 0 for other types or a missing
        // config. First-line bonuses use DungLuyen1Level and second-line bonuses use
        // DungLuyen2Level, and all of them pass whether config Hang equals 1.
        TrangBiCfg config = this.Config();
        if (config != null && config.Loai == LoaiTrangBi.VuKhi)
        {
            return ConfigManager.instance.GetHapHuyetHeSoByLevel(DungLuyen1Level, config.Hang == 1);
        }

        return 0;
    }

    /// <summary>
    /// Tang phep Pha Chan (Bao Kich) cho Nhom Vu Khi
    /// TinhLuyenDung = 2;
    /// </summary>
    /// <returns></returns>
    public float GetPhaChan()
    {
        TrangBiCfg config = this.Config();
        if (config != null && config.Loai == LoaiTrangBi.VuKhi)
        {
            return ConfigManager.instance.GetPhaChanHeSoByLevel(DungLuyen2Level, config.Hang == 1);
        }

        return 0;
    }


    /// <summary>
    /// Tang Cang Khi cho nhom Ao Giap
    /// TinhLuyenDung 1
    /// </summary>
    /// <returns></returns>
    public float GetCangKhi()
    {
        TrangBiCfg config = this.Config();
        if (config != null && config.Loai == LoaiTrangBi.AoGiap)
        {
            return ConfigManager.instance.GetCangKhiHeSoByLevel(DungLuyen1Level, config.Hang == 1);
        }
        return 0;
    }

    /// <summary>
    /// Tang Phan Chan cho nhom Ao Giap
    /// TinhLuyenDung 2
    /// </summary>
    /// <returns></returns>
    public float GetPhanChan()
    {
        TrangBiCfg config = this.Config();
        if (config != null && config.Loai == LoaiTrangBi.AoGiap)
        {
            return ConfigManager.instance.GetPhanChanHeSoByLevel(DungLuyen2Level, config.Hang == 1);
        }
        return 0;
    }

    /// <summary>
    /// Tang Khi Huyet cho Nhom Trang Suc
    /// TinhLuyenDung 1
    /// </summary>
    /// <returns></returns>
    public float GetKhiHuyet()
    {
        TrangBiCfg config = this.Config();
        if (config != null && config.Loai == LoaiTrangBi.TrangSuc)
        {
            return ConfigManager.instance.GetKhiHuyetHeSoByLevel(DungLuyen1Level, config.Hang == 1);
        }
        return 0;
    }

    /// <summary>
    /// Tang HoThe cho Nhom Trang Suc
    /// TinhLuyenDung 2
    /// </summary>
    /// <returns></returns>
    public float GetHoThe()
    {
        TrangBiCfg config = this.Config();
        if (config != null && config.Loai == LoaiTrangBi.TrangSuc)
        {
            return ConfigManager.instance.GetHoTheHeSoByLevel(DungLuyen2Level, config.Hang == 1);
        }
        return 0;
    }

    /// <summary>
    /// Returns the config cached by the constructor without another lookup.
    /// </summary>
    public TrangBiCfg Config()
    {
        return _config;
    }

    static TrangBiCfg GetConfig(string name)
    {
        TrangBiCfg retConfig = null;
        if (ConfigManager.instance.trangBiCfgs.TryGetValue(name, out retConfig))
        {
            return retConfig;
        }
        return null;
    }
}
