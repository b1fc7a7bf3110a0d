/// <summary>
/// Models one item with a level and two packed secondary stat lines. SetChiSoSongThuocTinh unpacks
/// an int into the two ChiSoSongThuocTinh slots, each holding a grade and a stat kind. The getters
/// look up each line's value in ConfigManager by grade, kind and Level. The base value comes from a
/// config record found by CodeName and kept in _config, loaded either in the constructor or on the
/// first Config() call.
/// </summary>
public class ChanKhi
{
    ChanKhiCfg _config;
    public ChanKhi()
    {
        CodeName = "";
        Level = 0;
        _config = null;

        ChiSoSongThuocTinh1 = new ChiSoSongThuocTinh();
        ChiSoSongThuocTinh2 = new ChiSoSongThuocTinh();
    }

    public ChanKhi(string codeName, int level = 0)
    {
        CodeName = codeName;
        Level = level;
        _config = GetConfig(codeName);
        ChiSoSongThuocTinh1 = new ChiSoSongThuocTinh();
        ChiSoSongThuocTinh2 = new ChiSoSongThuocTinh();
    }
    public string CodeName { get; set; }
    public int Level { get; set; }

    int chiSoSongThuocTinhData;
    public int ChiSoSongThuocTinhData
    {
        get
        {
            return chiSoSongThuocTinhData;
        }
        set
        {
            chiSoSongThuocTinhData = value;
           
        }
    }
    
    
    public ChiSoSongThuocTinh ChiSoSongThuocTinh1 { get; set; }
    public ChiSoSongThuocTinh ChiSoSongThuocTinh2 { get; set; }


    public EHangSongThuocTinh GetHangSongThuocTinh()
    {
        // Takes the lower of the two grades and casts it to the enum, so grades 3 and 5 give 3.
        int songThuocTinhHang = ChiSoSongThuocTinh1.Hang > ChiSoSongThuocTinh2.Hang ? ChiSoSongThuocTinh2.Hang : ChiSoSongThuocTinh1.Hang;
        return (EHangSongThuocTinh)(songThuocTinhHang); 
    }
    public void SetChiSoSongThuocTinh(int data)
    {
        ChiSoSongThuocTinhData = data;
        
        int temp16 = ChiSoSongThuocTinhData >> 16;
        int temp1bit = ChiSoSongThuocTinh.TatBit(ChiSoSongThuocTinhData, 16, 32);
        int temp8 = temp16 >> 8;
        int temp1bit2 = ChiSoSongThuocTinh.TatBit(temp16, 8, 16);
        // A grade of zero or below falls back to 1.
        ChiSoSongThuocTinh1.Hang = temp8 > 0 ? temp8 : 1;
        ChiSoSongThuocTinh1.LoaiChiSo = (ChiSoCoBan)temp1bit2;
        int temp8_11 = temp1bit >> 8;
        int temp1bit_11 = ChiSoSongThuocTinh.TatBit(temp1bit, 8, 16);
        ChiSoSongThuocTinh2.Hang = temp8_11 > 0 ? temp8_11 : 1;
        ChiSoSongThuocTinh2.LoaiChiSo = (ChiSoCoBan)temp1bit_11;

    }
    //chi so song thuoc tinh

    public float GetChiSoSongThuocTinhByChiSoCoBan(ChiSoCoBan chiso)
    {
        // Both lines are checked, so when they share a stat kind their values are added together.
        float chiSoSongThuocTinhCongThem = 0;
        if (ChiSoSongThuocTinh1.LoaiChiSo == chiso)
        {
            chiSoSongThuocTinhCongThem += ConfigManager.instance.GetChiSoChanKhiSongThuocTinh(ChiSoSongThuocTinh1.Hang, ChiSoSongThuocTinh1.LoaiChiSo, Level);
        }
        if (ChiSoSongThuocTinh2.LoaiChiSo == chiso)
        {
            chiSoSongThuocTinhCongThem += ConfigManager.instance.GetChiSoChanKhiSongThuocTinh(ChiSoSongThuocTinh2.Hang, ChiSoSongThuocTinh2.LoaiChiSo, Level);
        }
        return chiSoSongThuocTinhCongThem;
    }
    public float GetChiSoSongThuocTinhDong1()
    {
        return ConfigManager.instance.GetChiSoChanKhiSongThuocTinh(ChiSoSongThuocTinh1.Hang, ChiSoSongThuocTinh1.LoaiChiSo, Level);
    }
    public float GetChiSoSongThuocTinhDong2()
    {
        return ConfigManager.instance.GetChiSoChanKhiSongThuocTinh(ChiSoSongThuocTinh2.Hang, ChiSoSongThuocTinh2.LoaiChiSo, Level);
    }
    
    public ChanKhiCfg Config()
    {
        if (_config == null)
        {
            _config = GetConfig(CodeName);
        }
        return _config;
    }
    /// <summary>
    /// Level 0 or below yields 0. Otherwise the result is CoSo plus one TangTruong for each level
    /// above 1, so Level 4 gives CoSo + 3 × TangTruong. A config must exist for CodeName, because
    /// Config() returns null when it is missing.
    /// </summary>
    public float ChiSo()
    {
        // neu level < 1 thi chua mo khoa
        if (Level < 1)
        {
            return 0;
        }
        // muc level 1 => bat dau tang len 
        return Config().CoSo + Config().TangTruong * (Level - 1);
    }
    public static ChanKhiCfg GetConfig(string name)
    {
        ChanKhiCfg config = null;
        ConfigManager.instance.chanKhiCfgs.TryGetValue(name, out config);
        return config;
    }
   
   
}
