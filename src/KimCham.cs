/*
 * Holds a leveled item whose base value comes from a config looked up by CodeName, and derives
 * meridian bonuses from rows of three items. GetKinhMachFromKimCham slides a three-item window
 * over an array and matches each window's config stat kinds against four fixed patterns. For each
 * matched meridian it records the highest level produced by GetKinhMachLevelFromKimChamLevel.
 * GetEffectKinhMachFromLevel turns such a level into a bonus amount, and GetChiSoKinhMach names
 * the stat each meridian affects.
 */
using System.Collections.Generic;

public class KimCham
{
    KimChamCfg _config;
    public KimCham()
    {
        CodeName = "";
        Level = 0;
        _config = null;
    }

    public KimCham(string codeName, int level = 0)
    {
        CodeName = codeName;
        Level = level;
        _config = GetConfig(codeName);
    }
    public string CodeName { get; set; }
    public int Level { get; set; }
    
    public KimChamCfg Config()
    {
        if (_config == null)
        {
            _config = GetConfig(CodeName);
        }
        return _config;
    }
    /// <summary>
    /// Level below 1 gives 0 and Level 1 gives CoSo. Each further level adds TangTruong.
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
    /// <summary>
    /// TryGetValue leaves data null when the name is absent, so callers receive null.
    /// </summary>
    public static KimChamCfg GetConfig(string name)
    {
        KimChamCfg data = null;
        ConfigManager.instance.kimChamCfgs.TryGetValue(name, out data);
        return data;
    }
    /// <summary>
    /// Uses the lowest of the three levels, divided by 3 with integer truncation, plus 1. Levels 5,
    /// 7 and 9 give 5 / 3 + 1 = 2, and any minimum from 0 to 2 gives 1.
    /// </summary>
    public static int GetKinhMachLevelFromKimChamLevel(KimCham kimCham1, KimCham kimCham2, KimCham kimCham3)
    {
        int minLevel = kimCham1.Level < kimCham2.Level ? kimCham1.Level : kimCham2.Level;
        minLevel = kimCham3.Level < minLevel ? kimCham3.Level : minLevel;

        return (minLevel)/3 +1;
    }
    /// <summary>
    /// NhamMach and any unlisted value both map to NoiLuc.
    /// </summary>
    public static ChiSoCoBan GetChiSoKinhMach(KinhMach km)
    {
        switch (km)
        {
            case KinhMach.NhamMach:
                return ChiSoCoBan.NoiLuc;
            case KinhMach.DocMach:
                return ChiSoCoBan.Thu;
            case KinhMach.XungMach:
                return ChiSoCoBan.Mau;
            case KinhMach.AmKieuMach:
                return ChiSoCoBan.Cong;
            default:
                return ChiSoCoBan.NoiLuc;

        }
       
    }
    /// <summary>
    /// Levels 0 to 8 are read from a fixed table and negative levels give 0. From level 9 up, each
    /// level adds 40 over 100, so level 9 gives 140 and level 10 gives 180.
    /// </summary>
    public static float GetEffectKinhMachFromLevel(int levelKinhMach)
    {
        if (levelKinhMach < 0)
        {
            return 0;
        }
        switch (levelKinhMach)
        {
            case 0:
                return 0;
            case 1:
                return 5;
            case 2:
                return 10;
            case 3:
                return 17;
            case 4:
                return 25;
            case 5:
                return 35;
            case 6:
                return 50;
            case 7:
                return 70;
            case 8:
                return 100;
            default:
                float value = 100 + (levelKinhMach - 8) * 40;
                value = value < 0 ? 0 : value;
                return value; 
            // tu cap 9 tro di cong them 40
        }
    }

    public static Dictionary<KinhMach, int> GetKinhMachFromKimCham(KimCham[] kimChamList)
    {

        // All four keys start at 0, so every meridian appears in the result and TryGetValue below
        // always finds a current value.
        Dictionary<KinhMach, int> dictionaryKinhMach = new Dictionary<KinhMach, int>() { { KinhMach.NhamMach, 0 }, { KinhMach.XungMach, 0 }, { KinhMach.DocMach, 0 }, { KinhMach.AmKieuMach, 0 } };


        // Each window is the consecutive entries i, i+1 and i+2, so the order of the array
        // matters. Arrays shorter than three run no window and return all zeros.
        for (int i = 0; i < kimChamList.Length - 2; i++)
        {
            // A window with an empty slot, or with a slot whose config is missing, is skipped
            // without ending the scan.
            if (kimChamList[i] == null || kimChamList[i + 1] == null || kimChamList[i + 2] == null)
            {
                continue;
            }
            KimChamCfg configKC1 = kimChamList[i].Config();
            KimChamCfg configKC2 = kimChamList[i + 1].Config();
            KimChamCfg configKC3 = kimChamList[i + 2].Config();
            if (configKC1 == null || configKC2 == null || configKC3 == null)
            {
                continue;
            }

            //nham mach
            if (configKC1.LoaiChiSo == ChiSoCoBan.Cong && configKC2.LoaiChiSo == ChiSoCoBan.PhanKich && configKC3.LoaiChiSo == ChiSoCoBan.PhongBao)
            {
                // The four patterns differ in their first or second kind, so a window matches at
                // most one of them, and each meridian keeps its best level across windows. For
                // example, Cong at level 4, PhanKich at level 6 and PhongBao at level 7 give
                // NhamMach 4 / 3 + 1 = 2.
                int currentMaxLevel = 0;
                dictionaryKinhMach.TryGetValue(KinhMach.NhamMach, out currentMaxLevel);
                int levelKinhMach = GetKinhMachLevelFromKimChamLevel(kimChamList[i], kimChamList[i + 1], kimChamList[i + 2]);
                // check voi level kim cham de gan kinh mach
                if (currentMaxLevel < levelKinhMach)
                {
                    dictionaryKinhMach[KinhMach.NhamMach] = levelKinhMach;
                }
            }
            // doc mach
            if (configKC1.LoaiChiSo == ChiSoCoBan.Cong && configKC2.LoaiChiSo == ChiSoCoBan.PhaPhan && configKC3.LoaiChiSo == ChiSoCoBan.ChinhXac)
            {
                int currentMaxLevel = 0;
                dictionaryKinhMach.TryGetValue(KinhMach.DocMach, out currentMaxLevel);
                int levelKinhMach = GetKinhMachLevelFromKimChamLevel(kimChamList[i], kimChamList[i + 1], kimChamList[i + 2]);
                // check voi level kim cham de gan kinh mach
                if (currentMaxLevel < levelKinhMach)
                {
                    dictionaryKinhMach[KinhMach.DocMach] = levelKinhMach;
                }
            }
            // xung mach
            if (configKC1.LoaiChiSo == ChiSoCoBan.Thu && configKC2.LoaiChiSo == ChiSoCoBan.BaoKich && configKC3.LoaiChiSo == ChiSoCoBan.TranhNe)
            {
                int currentMaxLevel = 0;
                dictionaryKinhMach.TryGetValue(KinhMach.XungMach, out currentMaxLevel);
                int levelKinhMach = GetKinhMachLevelFromKimChamLevel(kimChamList[i], kimChamList[i + 1], kimChamList[i + 2]);
                // check voi level kim cham de gan kinh mach
                if (currentMaxLevel < levelKinhMach)
                {
                    dictionaryKinhMach[KinhMach.XungMach] = levelKinhMach;
                }
            }
            // am kieu mach
            if (configKC1.LoaiChiSo == ChiSoCoBan.NoiLuc && configKC2.LoaiChiSo == ChiSoCoBan.ChinhXac && configKC3.LoaiChiSo == ChiSoCoBan.PhaPhan)
            {
                int currentMaxLevel = 0;
                dictionaryKinhMach.TryGetValue(KinhMach.AmKieuMach, out currentMaxLevel);
                int levelKinhMach = GetKinhMachLevelFromKimChamLevel(kimChamList[i], kimChamList[i + 1], kimChamList[i + 2]);
                // check voi level kim cham de gan kinh mach
                if (currentMaxLevel < levelKinhMach)
                {
                    dictionaryKinhMach[KinhMach.AmKieuMach] = levelKinhMach;
                }
            }
        }
        // The values are meridian levels, not bonuses; pass them to GetEffectKinhMachFromLevel to
        // get amounts.
        return dictionaryKinhMach;
    }
   
}
