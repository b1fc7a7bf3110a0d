/*
 * Represents a pearl of one of five element types. Its stats are a config base plus per-instance
 * bonus values, and it also has a special effect and a timed activation. The response-data
 * constructor copies the bonuses, grade and timing, and maps CodeName to LongChauType. The stat
 * getters add each bonus to the config entry that Config() fetches lazily, and CheckActive
 * compares the activation end with the local clock.
 */
using System;

public class LongChau
{
    LongChauCfg.LongChauConfig _config;
    public LongChau()
    {
        CodeName = "";
        _config = null;
    }
    public LongChau(string codeName, int hang = 0)
    {
        CodeName = codeName;
        Hang = hang;
        _config = GetConfig(codeName);
    }

    /// <summary>
    /// Does not fetch the config; Config() loads it on first use.
    /// </summary>
    public LongChau(HTTPGetUserInfoResponse.longchau longChauData)
    {
        CodeName = longChauData.Name;
        Hang = longChauData.Hang;
        BoTroCong = longChauData.BoTroCong;
        BoTroMau = longChauData.BoTroMau;
        BoTroThu = longChauData.BoTroThu;
        BoTroNoiLuc = longChauData.BoTroNoiLuc;
        BoTroBaoKich = longChauData.BoTroBaoKich;
        BoTroPhongBao = longChauData.BoTroPhongBao;
        BoTroChinhXac = longChauData.BoTroChinhXac;
        BoTroTranhNe = longChauData.BoTroTranhNe;
        BoTroPhanKich = longChauData.BoTroPhanKich;
        BoTroPhaPhan = longChauData.BoTroPhaPhan;

        // Any other name leaves LongChauType at the enum default, ELC_KIM, because the field
        // starts at 0. The other constructors never set it, so there it also stays ELC_KIM.
        if (CodeName == "LC_Kim")
        {
            LongChauType = ELongChauType.ELC_KIM;
        }
        else if (CodeName == "LC_Moc")
        {
            LongChauType = ELongChauType.ELC_MOC;
        }
        else if (CodeName == "LC_Thuy")
        {
            LongChauType = ELongChauType.ELC_THUY;
        }
        else if (CodeName == "LC_Hoa")
        {
            LongChauType = ELongChauType.ELC_HOA;
        }
        else if (CodeName == "LC_Tho")
        {
            LongChauType = ELongChauType.ELC_THO;
        }

        LongKhiAn = longChauData.LongKhiAn;
        ThoiGianAn = longChauData.ThoiGianAn;
    }
    public string CodeName { get; set; }
    public int Hang { get; set; }
    public float BoTroThu { get; set; }
    public float BoTroCong { get; set; }
    public float BoTroMau { get; set; }
    public float BoTroNoiLuc { get; set; }
    public float BoTroBaoKich { get; set; }
    public float BoTroPhongBao { get; set; }
    public float BoTroChinhXac { get; set; }
    public float BoTroTranhNe { get; set; }
    public float BoTroPhanKich { get; set; }
    public float BoTroPhaPhan { get; set; }
    public float LongKhiAn { get; set; }
    public DateTime ThoiGianAn { get; set; }

    /// <summary>
    /// The two enums are paired by position: effect ordinals 0 to 4 correspond to pearl types
    /// ELC_KIM to ELC_THO, which GetChiSoEffects relies on.
    /// </summary>
    public LongChau.ELongChauType LongChauType;
    public enum ELongChauType
    {
        ELC_KIM,
        ELC_MOC,
        ELC_THUY,
        ELC_HOA,
        ELC_THO,
        ELC_NONE,
    }
    public enum EEffectLongChau
    {
        EELC_BAOKICHLUOTDAU,
        EELC_GIAMSATTHUONG1CHUONG,
        EELC_NETRANH,
        EELC_RACHUONGLUOTDAU,
        EELC_HOTHEHOIMAU,
    }

    /// <summary>
    /// Each unit of LongKhiAn adds 30 minutes after ThoiGianAn, with the seconds truncated to int:
    /// LongKhiAn 2 gives 3600 seconds and 0.5 gives 900. The pearl is active only while that end
    /// time lies after the local DateTime.Now.
    /// </summary>
    public bool CheckActive()
    {
        bool active = false;
        TimeSpan timeSpanCD = new TimeSpan(0, 0, (int)((LongKhiAn) * 30 * 60));
        DateTime timeStopCD = ThoiGianAn + timeSpanCD;
        if ((timeStopCD - System.DateTime.Now).TotalSeconds > 0)
        {
            active = true;
        }
        return active;
    }

    public LongChauCfg.LongChauConfig Config()
    {
        if (_config == null)
        {
            _config = GetConfig(CodeName);
        }
        return _config;
    }
    /// <summary>
    /// Stat kinds outside the ten handled cases return 0.
    /// </summary>
    public float GetChiSoCoBan(ChiSoCoBan chiso)
    {
        float value = 0;
        switch (chiso)
        {
            case ChiSoCoBan.Cong:
                value = GetCong();
                break;
            case ChiSoCoBan.Thu:
                value = GetThu();
                break;
            case ChiSoCoBan.Mau:
                value = GetMau();
                break;
            case ChiSoCoBan.NoiLuc:
                value = GetNoiLuc();
                break;
            case ChiSoCoBan.BaoKich:
                value = GetBaoKich();
                break;
            case ChiSoCoBan.PhongBao:
                value = GetPhongBao();
                break;
            case ChiSoCoBan.ChinhXac:
                value = GetChinhXac();
                break;
            case ChiSoCoBan.TranhNe:
                value = GetTranhNe();
                break;
            case ChiSoCoBan.PhanKich:
                value = GetPhanKich();
                break;
            case ChiSoCoBan.PhaPhan:
                value = GetPhaPhan();
                break;
            default:
                break;
        }
        return value;
    }

    /// <summary>
    /// Applies only when the effect's ordinal equals this pearl's type, so EELC_NETRANH matches
    /// ELC_THUY. The value is ChiSoDacBiet indexed by grade minus one, so Hang 1 reads entry 0 and
    /// Hang must not exceed the table's length. A missing config or a Hang of 0 gives 0.
    /// </summary>
    public float GetChiSoEffects(EEffectLongChau effect)
    {
        float value = 0;
        if (Config() != null && Hang > 0 && (ELongChauType)effect == LongChauType)
        {
            value = _config.ChiSoDacBiet[Hang - 1];
        }
        return value; ;
    }
    /// <summary>
    /// Each getter adds the instance bonus to the config base and needs Config() to return a
    /// non-null config.
    /// </summary>
    public float GetCong()
    {
        return Config().ChiSoCong + BoTroCong;
    }
    public float GetThu()
    {
        return Config().ChiSoThu + BoTroThu;
    }
    public float GetMau()
    {
        return Config().ChiSoMau + BoTroMau;
    }
    public float GetNoiLuc()
    {
        return Config().ChiSoNoiLuc + BoTroNoiLuc;
    }
    public float GetBaoKich()
    {
        return Config().ChiSoBaoKich + BoTroBaoKich;
    }
    public float GetPhongBao()
    {
        return Config().ChiSoPhongBao + BoTroPhongBao;
    }
    public float GetChinhXac()
    {
        return Config().ChiSoChinhXac + BoTroChinhXac;
    }
    public float GetTranhNe()
    {
        return Config().ChiSoTranhNe + BoTroTranhNe;
    }
    public float GetPhanKich()
    {
        return Config().ChiSoPhanKich + BoTroPhanKich;
    }
    public float GetPhaPhan()
    {
        return Config().ChiSoPhaPhan + BoTroPhaPhan;
    }
    /// <summary>
    /// Looks in the nested DLongChau table and returns null when the name is absent.
    /// </summary>
    public static LongChauCfg.LongChauConfig GetConfig(string name)
    {
        LongChauCfg.LongChauConfig data = null;
        ConfigManager.instance.longChauCfgs.DLongChau.TryGetValue(name, out data);
        return data;
    }
}
