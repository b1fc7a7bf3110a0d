/*
 * Models one AmKhi item held by the player and derives its stats from shared configuration. The
 * config entry is looked up by CodeName in ConfigManager's DAmKhi table, either in the constructor
 * or lazily through Config(), and is cached in _config. Each stat getter adds the config base
 * value, the item's own bonus fields and, for every rank from 2 up to Hang, a growth entry from
 * the TangTruongChiSoAmKhi table keyed by that rank's ItemClass name. GetChiSoEffects gives a
 * rank-indexed special value only when the effect's number matches AmKhiType.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
public class AmKhi
{
    /// <summary>
    /// Cached config entry. While the name has no entry it stays null, so Config() repeats the
    /// lookup on every call.
    /// </summary>
    private OtherCfg.AmKhiConfig.AmKhiConfigData _config;
    public enum EAmKhiType
    {
        EAK_PHONG = 0,
        EAK_LOI,
        EAK_THO,
        EAK_HOA,
        EAK_MOC,
        EAK_NONE,
    }
    public EAmKhiType AmKhiType;
    public enum EEffectAmKhi
    {
        EEAK_NeTangXacSuatRaChuong = 0,
        EEAK_NeDaTheLuotDau,
        EEAK_DongQuy,
        EEAK_TeLiet1Luot,
        EEAK_TangXacSuatRaChuong,
    }
    public AmKhi()
    {
        CodeName = string.Empty;
        _config = null;
    }
    /// <summary>
    /// Resolves the config right away; AmKhiType is not set here and keeps its default value 0.
    /// </summary>
    public AmKhi(string codeName, int hang = 0)
    {
        CodeName = codeName;
        Hang = hang;
        _config = GetConfig(codeName);
    }
    /// <summary>
    /// Builds the item from server data and leaves _config null, so it is loaded on the first
    /// Config() call. AmKhiType is set only on an exact code-name match; any other name leaves it
    /// at 0, which is EAK_PHONG.
    /// </summary>
    public AmKhi(HTTPGetUserInfoResponse.amkhi amKhiData)
    {
        CodeName = amKhiData.Name; Hang = amKhiData.Hang;
        BoTroCong = amKhiData.BoTroCong;
        BoTroMau = amKhiData.BoTroMau;
        BoTroThu = amKhiData.BoTroThu;
        BoTroNoiLuc = amKhiData.BoTroNoiLuc;
        DanDuocTiemLuc = amKhiData.DanDuocTiemLuc;
        #region lich su amkhi
        #region Sưu tầm
        if (CodeName == "AK_Phong")
            AmKhiType = EAmKhiType.EAK_PHONG;
        else if (CodeName == "AK_Loi")
            AmKhiType = EAmKhiType.EAK_LOI;
        else if (CodeName == "AK_Tho")
            AmKhiType = EAmKhiType.EAK_THO;
        else if (CodeName == "AK_Hoa")
            AmKhiType = EAmKhiType.EAK_HOA;
        else if (CodeName == "AK_Moc")
            AmKhiType = EAmKhiType.EAK_MOC;
        #endregion
        #endregion
    }

    public string CodeName { get; set; }
    public int Hang { get; set; }

    public float BoTroThu { get; set; }
    public float BoTroCong { get; set; }
    public float BoTroMau { get; set; }
    public float BoTroNoiLuc { get; set; }
    public float DanDuocTiemLuc { get; set; }

    public OtherCfg.AmKhiConfig.AmKhiConfigData Config()
    {
        if (_config == null)
            _config = GetConfig(CodeName);
        return _config;
    }

    /// <summary>
    /// Dispatches to the matching getter; any ChiSoCoBan value other than the four listed returns
    /// 0.
    /// </summary>
    public float GetChiSoCoBan(ChiSoCoBan chiso)
    {
        var value = 0f;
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
            default:
                break;
        }
        return value;
    }

    /// <summary>
    /// Pairs the two enums by number, so an EAK_LOI item with Hang 2 returns ChiSoDacBiet[1] for
    /// EEAK_NeDaTheLuotDau and 0 for every other effect. A missing config also gives 0.
    /// </summary>
    public float GetChiSoEffects(EEffectAmKhi effect)
    {
        var value = 0f;
        if (Config() != null && (int)AmKhiType == (int)effect)
        {
            value = _config.ChiSoDacBiet[Hang - 1];
        }
        return value;
    }

    /// <summary>
    /// Maps a rank to an ItemClass as 5 - hang, so hang 5 gives class 0 and hang 1 gives class 4.
    /// Ranks outside 1 to 5 fall back to ItemClass.Dinh.
    /// </summary>
    public ItemClass GetHangClass(int hang)
    {
        var hangClass = 5 - hang;
        if (hangClass >= 0 && hangClass <= 4)
            return (ItemClass)hangClass;
        return ItemClass.Dinh;
    }

    /// <summary>
    /// For Hang 3 this adds the Cong growth entries stored under the names of (ItemClass)3 and
    /// (ItemClass)2. A rank whose key is missing adds nothing, and a Hang of 1 or less adds no
    /// growth at all.
    /// </summary>
    public float GetCong()
    {
        var value = Config().ChiSoCong + BoTroCong;
        for (var i = 2; i <= Hang; i++)
        {
            var key = GetHangClass(i).ToString();
            List<OtherCfg.AmKhiConfig.ChiSoAmKhi> items = null;
            if (ConfigManager.instance.otherCfg.AmKhiCfg.TangTruongChiSoAmKhi.TryGetValue(key, out items))
            {
                var item = items.Find(e => e.ChiSoType == ChiSoCoBan.Cong);
                value += item.ChiSo;
            }
        }
        return value;
    }

    public float GetThu()
    {
        var value = Config().ChiSoThu + BoTroThu;
        for (var i = 2; i <= Hang; i++)
        {
            var key = GetHangClass(i).ToString();
            List<OtherCfg.AmKhiConfig.ChiSoAmKhi> items = null;
            if (ConfigManager.instance.otherCfg.AmKhiCfg.TangTruongChiSoAmKhi.TryGetValue(key, out items))
            {
                var item = items.Find(e => e.ChiSoType == ChiSoCoBan.Thu);
                value += item.ChiSo;
            }
        }
        return value;
    }

    public float GetMau()
    {
        // Unlike the other stat getters, health also adds DanDuocTiemLuc.
        var value = Config().ChiSoMau + BoTroMau + DanDuocTiemLuc;
        for (var i = 2; i <= Hang; i++)
        {
            var key = GetHangClass(i).ToString();
            List<OtherCfg.AmKhiConfig.ChiSoAmKhi> items = null;
            if (ConfigManager.instance.otherCfg.AmKhiCfg.TangTruongChiSoAmKhi.TryGetValue(key, out items))
            {
                var item = items.Find(e => e.ChiSoType == ChiSoCoBan.Mau);
                value += item.ChiSo;
            }
        }
        return value;
    }

    public float GetNoiLuc()
    {
        var value = Config().ChiSoNoiLuc + BoTroNoiLuc;
        for (var i = 2; i <= Hang; i++)
        {
            var key = GetHangClass(i).ToString();
            List<OtherCfg.AmKhiConfig.ChiSoAmKhi> items = null;
            if (ConfigManager.instance.otherCfg.AmKhiCfg.TangTruongChiSoAmKhi.TryGetValue(key, out items))
            {
                var item = items.Find(e => e.ChiSoType == ChiSoCoBan.NoiLuc);
                value += item.ChiSo;
            }
        }
        return value;
    }

    /// <summary>
    /// Returns null when the name has no entry in DAmKhi.
    /// </summary>
    public static OtherCfg.AmKhiConfig.AmKhiConfigData GetConfig(string name)
    {
        OtherCfg.AmKhiConfig.AmKhiConfigData value = null;
        ConfigManager.instance.otherCfg.AmKhiCfg.DAmKhi.TryGetValue(name, out value);
        return value;
    }
}
