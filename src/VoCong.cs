/*
 * Validates a battle-mode config and computes a martial art's two stat lines from level and golden
 * grade. HuyetChienCfg.IsValid checks, in order, that every NPC team member has a character
 * config, that each level entry is positive, and that each CuaAi entry fits within the highest
 * level. The first failure returns false. VoCong looks up its config by codename at construction
 * and derives each stat from base, growth and a golden bonus by type.
 */
using System.Collections.Generic;

public class HuyetChienCfg
{
    public HuyetChienCfg() { }

    public List<NPCTeam> NPCTeams { get; set; }

    public List<LevelHuyetChien> Level { get; set; }
    public List<CuaAiHuyetChien> CuaAi { get; set; }

    public float HesoNPCHang2_Kho { get; set; }
    public float HesoNPCHang2_BinhThuong { get; set; }
    public float HesoNPCHang2_De { get; set; }

    public bool IsValid()
    {
        // A missing codename is logged with its 1-based team number before false is returned,
        // while the other checks fail without logging.
        for (int i=0; i< NPCTeams.Count; i++)
        {
            foreach (string codename in NPCTeams[i].DoiHinh)
            {
                if (!ConfigManager.instance.nhanVatCfgs.ContainsKey(codename))
                {
                    EGDebug.LogWarning(string.Format("Khong co config cho nhan vat {0} trong NPCTeam {1}", codename, i+1));
                    return false;
                }
            }
        }

        // Level entries must be scanned before CuaAi because maxLevel comes from them. With no
        // level entries maxLevel stays 0, so any CuaAi entry fails.
        int maxLevel = 0;
        foreach (LevelHuyetChien LevelHC in Level)
        {
            if (LevelHC.Level <= 0 || LevelHC.NPC5 <= 0 || LevelHC.NPC6 <= 0 || LevelHC.NPC7 <= 0 || LevelHC.NPC8 <= 0)
                return false;
            if (maxLevel < LevelHC.Level)
                maxLevel = LevelHC.Level;
        }

        foreach (CuaAiHuyetChien cah in CuaAi)
        {
            if (cah.Level <= 0 || cah.Level > maxLevel)
                return false;
            if (cah.Bac <= 0)
                return false;
            // Both grades must lie in 1 to 4 inclusive.
            if (cah.HangKhoa < 1 || cah.HangKhoa > 4)
                return false;
            if (cah.HangRuong < 1 || cah.HangRuong > 4)
                return false;
        }

        return true;
    }


    public class NPCTeam
    {
        public NPCTeam() { }

        public List<string> DoiHinh { get; set; }

        public float BonusMau { get; set; }
        public float BonusCong { get; set; }
        public float BonusThu { get; set; }
        public float BonusNoiLuc { get; set; }
    }

    public class LevelHuyetChien
    {
        public LevelHuyetChien() { }
        public int Level { get; set; }
        public int NPC5 { get; set; }
        public int NPC6 { get; set; }
        public int NPC7 { get; set; }
        public int NPC8 { get; set; }
    }

    public class CuaAiHuyetChien
    {
        public CuaAiHuyetChien() { }
        public int Level { get; set; }
        public int Bac { get; set; }
        public int HangRuong { get; set; }
        public int HangKhoa { get; set; }
    }
}

public class VoCong
{
    private VoCongCfg _config;

    /// <summary>
    /// LEvel of the VoCong
    /// </summary>
    public int Level { get; set; }
    public string CodeName { get; set; }
    public int CapHoangKim { get; set; }

    public VoCong()
    {
        this.CodeName = string.Empty;
        this.Level = 0;
        _config = null;
    }

    /// <summary>
    /// Khởi tạo model VoCong
    /// </summary>
    /// <param name="codename">Ma codename vo cong</param>
    /// <param name="level">level vo cong</param>
    public VoCong(string codename, int level, int hoangKim)
    {
        this.CodeName = codename;
        this.Level = level;
        this.CapHoangKim = hoangKim;
        _config = GetConfig(codename);
    }

    /// <summary>
    /// A second stat line exists when either its base or its growth is nonzero.
    /// </summary>
    public bool IsSongThuocTinh()
    {
        if (_config.CoSo2 == 0 && _config.TangTruong2 == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Tinh Chi So Vo Cong theo Level
    /// </summary>
    /// <returns></returns>
    public float ChiSoVoCong()
    {
        float result = 0;
        if (this.Level < 1)
            return 0;
        // Reads _config directly, so it needs a config found at construction or through Config().
        // Example: CoSo 50, TangTruong 5 and Level 3 give 50 + 5 * 2 = 60.
        result = _config.CoSo + _config.TangTruong * (Level - 1);

        // Any golden grade above 0 applies one bonus by type. DaThe doubles the value, so 60
        // becomes 120, Cong adds 100 and PhuTro adds 20.
        if (this.CapHoangKim > 0)
        {
            if (_config.LoaiVoCong == LoaiVoCong.DaThe)
            {
                result *= 2;
            }
            else if (_config.LoaiVoCong == LoaiVoCong.Cong)
            {
                result += 100;
            }
            else if (_config.LoaiVoCong == LoaiVoCong.PhuTro)
            {
                result += 20;
            }
        }

        return result;
    }

    /// <summary>
    /// Same formula and golden bonus as ChiSoVoCong, using CoSo2 and TangTruong2.
    /// </summary>
    public float ChiSoVoCong2()
    {
        float result = 0;
        if (this.Level < 1)
            return 0;
        result = _config.CoSo2 + _config.TangTruong2 * (Level - 1);

        if (this.CapHoangKim > 0)
        {
            if (_config.LoaiVoCong == LoaiVoCong.DaThe)
            {
                result *= 2;
            }
            else if (_config.LoaiVoCong == LoaiVoCong.Cong)
            {
                result += 100;
            }
            else if (_config.LoaiVoCong == LoaiVoCong.PhuTro)
            {
                result += 20;
            }
        }

        return result;
    }

    /// <summary>
    /// Lay Config VoCong
    /// </summary>
    /// <returns></returns>
    public VoCongCfg Config()
    {
        // Retries the lookup while the cached config is null, so a CodeName set after default
        // construction takes effect here.
        if (this._config == null)
        {
            _config = GetConfig(this.CodeName);
        }
        return _config;
    }

    static VoCongCfg GetConfig(string name)
    {
        VoCongCfg retConfig = null;
        if (ConfigManager.instance.voCongCfgs.TryGetValue(name, out retConfig))
        {
            return retConfig;
        }
        return null;
    }
}
