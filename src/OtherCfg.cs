/*
 * The "other" config text: character exp by level, name parts for generated names, shop prices,
 * Khau Tac texts, the Lien Minh buff cap, upgrade costs for equipment and odds for skill
 * upgrades (Tham Ngo), gold-grade needs for characters, and the hidden weapon (Am Khi) config.
 * Every field starts non-null; IsValid rejects a text that leaves out what the readers index.
 */
using System.Collections.Generic;

public class OtherCfg
{
    public OtherCfg() { }

    /// <summary>
    /// Exp a character needs at each level (index level-1), before its HeSoExp.
    /// </summary>
    public List<float> NhanVatMaxExp = new List<float>();
    public List<string> TenHienThiTienTo = new List<string>();
    public List<string> TenHienThiHauTo = new List<string>();
    public List<string> BotTienTo = new List<string>();
    public int MaxLevelBuffLienMinh;
    public int LayNhanVat1_Gia;
    public int LayNhanVat2_Gia;
    public int LayNhanVat3_Gia;
    public string KhauTac4Desc = string.Empty;
    public string KhauTac6Desc = string.Empty;
    public string KhauTac8Desc = string.Empty;
    /// <summary>
    /// What a character needs for its next gold grade (index: its current grade).
    /// </summary>
    public List<HoangKimNhanVatConfig> ListHoangKimNVCfg = new List<HoangKimNhanVatConfig>();
    public AmKhiConfig AmKhiCfg = new AmKhiConfig();
    /// <summary>
    /// Bac to upgrade an item one level: one list per item grade (index Hang-1), one cost per
    /// level (index level-1). A level past the end of its list is the maximum.
    /// </summary>
    public List<List<int>> UpgradeTrangBiCost = new List<List<int>>();
    /// <summary>
    /// Tham Ngo points a skill of each grade (index Hang-1) gives per level when it is used up.
    /// </summary>
    public List<float> ThamNgoDiemHang = new List<float>();
    /// <summary>
    /// Levels' worth of its own grade's points a skill needs to rise from each level (index
    /// level-1). A level past the end of the list is the maximum.
    /// </summary>
    public List<float> ThamNgoDiemCan = new List<float>();

    public bool IsValid()
    {
        if (NhanVatMaxExp.Count == 0 || TenHienThiTienTo.Count == 0 || TenHienThiHauTo.Count == 0 || BotTienTo.Count == 0)
        {
            return false;
        }
        if (UpgradeTrangBiCost.Count < 4 || ThamNgoDiemHang.Count < 4 || ThamNgoDiemCan.Count == 0)
        {
            return false;
        }
        if (AmKhiCfg == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Bac to upgrade the item from this level to the next, or -1 at the maximum level or for an
    /// unknown item.
    /// </summary>
    public int GetUpgradeTrangBiCost(string name, int level)
    {
        TrangBiCfg cfg = null;
        if (!ConfigManager.instance.trangBiCfgs.TryGetValue(name, out cfg) || cfg.Hang > UpgradeTrangBiCost.Count)
        {
            return -1;
        }
        List<int> costs = UpgradeTrangBiCost[cfg.Hang - 1];
        if (level < 1 || level > costs.Count)
        {
            return -1;
        }
        return costs[level - 1];
    }

    /// <summary>
    /// Chance in percent (0-100) that the target skill rises a level when the five given skills
    /// are used up (an empty name is an empty slot): the points they give over the points the
    /// target needs. -1 at the maximum level.
    /// </summary>
    public float GetUpgradeVoCongXacSuat(string targetName, int targetLevel,
        string name1, int level1, string name2, int level2, string name3, int level3,
        string name4, int level4, string name5, int level5)
    {
        VoCongCfg target = null;
        if (!ConfigManager.instance.voCongCfgs.TryGetValue(targetName, out target) || targetLevel > ThamNgoDiemCan.Count)
        {
            return -1;
        }
        float need = ThamNgoDiemCan[targetLevel - 1] * ThamNgoDiemHang[target.Hang - 1];
        float diem = GetThamNgoDiem(name1, level1) + GetThamNgoDiem(name2, level2) + GetThamNgoDiem(name3, level3)
            + GetThamNgoDiem(name4, level4) + GetThamNgoDiem(name5, level5);
        float xacSuat = diem * 100f / need;
        return xacSuat > 100f ? 100f : xacSuat;
    }

    private float GetThamNgoDiem(string name, int level)
    {
        VoCongCfg cfg = null;
        if (string.IsNullOrEmpty(name) || !ConfigManager.instance.voCongCfgs.TryGetValue(name, out cfg))
        {
            return 0f;
        }
        return ThamNgoDiemHang[cfg.Hang - 1] * level;
    }

    public class HoangKimNhanVatConfig
    {
        public HoangKimNhanVatConfig() { }

        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> ListVatPhamNeed = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    }

    /// <summary>
    /// Login-time settings the login answer carries; the client reads none of them.
    /// </summary>
    public class LoginConfig
    {
        public LoginConfig() { }
    }

    public class AmKhiConfig
    {
        public AmKhiConfig() { }

        public Dictionary<string, AmKhiConfigData> DAmKhi = new Dictionary<string, AmKhiConfigData>();
        /// <summary>
        /// Stats a hidden weapon gains on reaching each grade, keyed by the grade's ItemClass name.
        /// </summary>
        public Dictionary<string, List<ChiSoAmKhi>> TangTruongChiSoAmKhi = new Dictionary<string, List<ChiSoAmKhi>>();
        public NLUpdateAmKhi UpdateAKPhong = new NLUpdateAmKhi();
        public NLUpdateAmKhi UpdateAKLoi = new NLUpdateAmKhi();
        public NLUpdateAmKhi UpdateAKTho = new NLUpdateAmKhi();
        public NLUpdateAmKhi UpdateAKMoc = new NLUpdateAmKhi();
        public NLUpdateAmKhi UpdateAKHoa = new NLUpdateAmKhi();

        public class AmKhiConfigData
        {
            public AmKhiConfigData() { }

            public string CodeName = string.Empty;
            public string TenHienThi = string.Empty;
            /// <summary>
            /// Format text of the special effect; {0} is the effect's value at the weapon's grade.
            /// </summary>
            public string MoTaDacBiet = string.Empty;
            /// <summary>
            /// Base values of the four basic stats.
            /// </summary>
            public float ChiSoCong;
            public float ChiSoThu;
            public float ChiSoNoiLuc;
            public float ChiSoMau;
            /// <summary>
            /// Value of the special effect at each grade (index Hang-1).
            /// </summary>
            public List<float> ChiSoDacBiet = new List<float>();

            public bool IsValid()
            {
                if (CodeName.Length == 0 || TenHienThi.Length == 0 || MoTaDacBiet.Length == 0)
                {
                    return false;
                }
                if (ChiSoCong == 0 || ChiSoDacBiet.Count == 0)
                {
                    return false;
                }
                return true;
            }
        }

        public class ChiSoAmKhi
        {
            public ChiSoAmKhi() { }

            public ChiSoCoBan ChiSoType;
            public float ChiSo;
        }

        /// <summary>
        /// What raising a hidden weapon of one kind a grade takes: stones and gold per current
        /// grade (index Hang-1), and the equipment it can be fed.
        /// </summary>
        public class NLUpdateAmKhi
        {
            public NLUpdateAmKhi() { }

            public List<int> TinhThachNeed = new List<int>();
            public List<int> HoangKimNeed = new List<int>();
            public List<string> ListDoGiap = new List<string>();
        }
    }
}
