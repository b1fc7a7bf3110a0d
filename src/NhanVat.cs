/*
 * Computes one character's combat stats by combining a config looked up by code name with the
 * equipment, martial arts, ChanKhi, KimCham, LongChau, AmKhi and chosen DuyenPhan entries attached
 * to it. Each instance method gathers one source of bonus for a given ChiSoCoBan; percent-style
 * sources are summed into one multiplier, and flat sources are added afterwards. The static
 * GetChiSoNhanVat runs the whole pipeline for one team member and also folds in formation arrays,
 * alliance buffs, the ThatTinh bonus and a sect value. The config is fetched lazily and cached, so
 * CodeName should name a key known to ConfigManager before any stat is read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class NhanVat
{
	private const int MaxNumTrangBi = 4;
	private const int MaxNumVoCong = 4;
	private const int MaxNumChanKhi = 8;
    private const int MaxNumKimCham = 8;
	private static System.Random _rand = new System.Random();
    /// <summary>
    /// Cached result of GetConfig; stays null after the parameterless constructor until Config() is
    /// first called.
    /// </summary>
    private NhanVatCfg _cfgObj;
    public NhanVat()
    {
        CodeName = string.Empty;
        Level = 0;
        KyNgoCocLevel = 0;
        _cfgObj = null;
    }
    public NhanVat(string codeName, int level = 0, int kyNgoCocLevel = 0)
	{
		CodeName = codeName;
		Level = level;
		KyNgoCocLevel = kyNgoCocLevel;
        // Looked up at once here; if the code name is unknown this stays null and Config() will
        // retry the lookup on each call.
        _cfgObj = GetConfig(codeName);

	}

    public string CodeName { get; set; }
	public int Level { get; set; }
	public int KyNgoCocLevel { get; set; }
	/// <summary>
	/// Returns the cached config, or performs the lookup on first use. It returns null while
	/// CodeName matches no config, and the stat methods below that read its members would then
	/// throw a NullReferenceException.
	/// </summary>
	public NhanVatCfg Config()
	{
        if (_cfgObj == null)
        {
            _cfgObj = GetConfig(CodeName);
        }
        return _cfgObj;
	}
	public float BoTroThu { get; set; }
	public float BoTroCong { get; set; }
	public float BoTroMau { get; set; }
    public float BoTroNoiLuc { get; set; }
	public int CapHoangKimVoCong { get; set; }
	public int CapHoangKimNhanVat { get; set; }

    public static int GetMaxNumTrangBi()
    {
        return MaxNumTrangBi;
    }
    public static int GetMaxNumVoCong()
    {
        return MaxNumVoCong;
    }
    public static int GetMaxNumChanKhi()
    {
        return MaxNumChanKhi;
    }
    public static int GetMaxNumKimCham()
    {
        return MaxNumKimCham;
    }

    /// <summary>
    /// Fixed-size slot arrays; the getters hand out the arrays themselves, so callers fill or clear
    /// slots in place, and any slot may be null, which every loop in this class skips.
    /// </summary>
    private TrangBi[] _danhsachTrangBi = new TrangBi[MaxNumTrangBi];
    private VoCong[] _danhsachVoCong = new VoCong[MaxNumVoCong];
    private ChanKhi[] _danhsachChanKhi = new ChanKhi[MaxNumChanKhi];
    private KimCham[] _danhsachKimCham = new KimCham[MaxNumKimCham];
    public TrangBi[] DanhSachTrangBi { get => _danhsachTrangBi;  }
    public VoCong[] DanhSachVoCong { get => _danhsachVoCong;  }
    public ChanKhi[] DanhSachChanKhi { get => _danhsachChanKhi; }
    public KimCham[] DanhSachKimCham { get => _danhsachKimCham; }
    private LongChau _longChau;
    public LongChau LongChau { get => _longChau; set => _longChau = value; }

    private AmKhi _amKhi;
    public AmKhi AmKhi { get => _amKhi; set => _amKhi = value; }

    /// <summary>
    /// Chosen DuyenPhan entries; an entry whose TenHienThi matches a config entry replaces that
    /// entry's stat type, coefficient and targets in the three GetEffectsFromDuyenPhan methods.
    /// </summary>
    private List<NhanVatCfg.NhanVatDuyenPhanCfg> _danhSachDuyenEp = new List<NhanVatCfg.NhanVatDuyenPhanCfg>();
    public List<NhanVatCfg.NhanVatDuyenPhanCfg> DanhSachDuyenEp { get => _danhSachDuyenEp; set => _danhSachDuyenEp = value; }

    /// <summary>
    /// Percent bonus from the AmKhi type: EAK_LOI gives 20 to NoiLuc, EAK_THO gives 20 to Thu, and
    /// every other type or stat gives 0. GetChiSoNhanVat adds it into the percent multiplier.
    /// </summary>
    public float GetEffectsCoBanFromAmKhi(ChiSoCoBan chiso)
    {
        float dollarResult = 0f;
        if (AmKhi != null)
        {
            if (AmKhi.AmKhiType == global::AmKhi.EAmKhiType.EAK_LOI && chiso == ChiSoCoBan.NoiLuc)
            {
                dollarResult = 20f;
            }
            else if (AmKhi.AmKhiType == global::AmKhi.EAmKhiType.EAK_THO && chiso == ChiSoCoBan.Thu)
            {
                dollarResult = 20f;
            }
        }
        return dollarResult;
    }
    /// <summary>
    /// Sums the percent values of every support-type martial art. A single art can count twice when
    /// both its LoaiPhuTro and LoaiPhuTro2 equal the requested stat.
    /// </summary>
    public float GetEffectsFromVoCong(ChiSoCoBan chiso)
    {
        float result = 0f;
        foreach(var vocong in _danhsachVoCong)
        {
            if (vocong != null && vocong.Config().LoaiVoCong == LoaiVoCong.PhuTro)
            {
                if (vocong.Config().LoaiPhuTro == chiso)
                {
                    result += vocong.ChiSoVoCong();
                }
                if (vocong.Config().LoaiPhuTro2 == chiso)
                {
                    result += vocong.ChiSoVoCong2();
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Looks only at slot 0 and only at its first support stat; GetDiemCongThatTinh uses this
    /// instead of the full sum.
    /// </summary>
    public float GetEffectsFromVoCongMacDinh(ChiSoCoBan chiso)
    {
        float result = 0f;
        VoCong vocong = _danhsachVoCong[0];
        if (vocong != null && vocong.Config().LoaiVoCong == LoaiVoCong.PhuTro)
        {
            if (vocong.Config().LoaiPhuTro == chiso)
            {
                result = vocong.ChiSoVoCong();
            }
        }
        return result;
    }
    /// <summary>
    /// For each config entry of type TrangBiTrangBi, a matching chosen entry decides the outcome.
    /// The bonus applies only if the final stat type equals chiso.
    /// </summary>
    public float GetEffectsFromDuyenPhanTrangBi(ChiSoCoBan chiso)
    {
        float result = 0f;
        foreach (var duyenphan in Config().DuyenPhan)
        {
            var duyenphanCuaNhanVat = new NhanVatCfg.NhanVatDuyenPhanCfg(duyenphan);
            if (duyenphan.LoaiDuyenPhan == LoaiDuyenPhan.TrangBiTrangBi)
            {
                bool canXet = false;
                if (duyenphanCuaNhanVat.LoaiPhuTro == chiso)
                {
                    canXet = true;
                }
                // Only the first chosen entry with the same display name is considered (break). If
                // its stat differs from chiso, the bonus is switched off even when the config
                // entry itself matched.
                for(int i = 0; i < DanhSachDuyenEp.Count; i++)
                {
                    if (DanhSachDuyenEp[i].TenHienThi == duyenphanCuaNhanVat.TenHienThi)
                    {
                        if (DanhSachDuyenEp[i].LoaiPhuTro == chiso)
                        {
                            canXet = true;
                            duyenphanCuaNhanVat = DanhSachDuyenEp[i];
                        }
                        else
                        {
                            canXet = false;
                        }
                        break;
                    }
                }
                if (canXet)
                {
                    int daTrangBi = 0;
                    // daTrangBi is overwritten per target, so it ends as the result for the last
                    // target, or 0 as soon as one target is not equipped. For example, targets A
                    // golden (2) and B plain (1) end at 1, and an empty target list leaves 0.
                    foreach (var doituong in duyenphanCuaNhanVat.DoiTuong)
                    {
                        daTrangBi = DaTrangBiVoTrang(doituong);
                        if (daTrangBi == 0)
                        {
                            break;
                        }
                    }
                    // Example: CapHoangKimNhanVat 2, HeSo 15 and daTrangBi 2 give 20*2 + 15*2 =
                    // 70.
                    if (daTrangBi > 0 && CapHoangKimNhanVat > 0)
                    {
                        result += 20 * CapHoangKimNhanVat;
                    }
                    if (daTrangBi == 1)
                    {
                        result += duyenphanCuaNhanVat.HeSo;
                    }
                    else if (daTrangBi == 2)
                    {
                        result += duyenphanCuaNhanVat.HeSo * 2;
                    }
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Same rules as the equipment version, but the targets are martial-art code names checked with
    /// DaTrangBiVoCong. Here the 20-per-golden-level bonus is added whenever the set is complete,
    /// and with CapHoangKimNhanVat 0 it adds nothing.
    /// </summary>
    public float GetEffectsFromDuyenPhanVoCong(ChiSoCoBan chiso)
    {
        float result = 0f;
        foreach (var duyenphan in Config().DuyenPhan)
        {
            var duyenphanCuaNhanVat = new NhanVatCfg.NhanVatDuyenPhanCfg(duyenphan);
            if (duyenphanCuaNhanVat.LoaiDuyenPhan == LoaiDuyenPhan.TrangBiVoCong)
            {
                bool canXet = false;
                if (duyenphanCuaNhanVat.LoaiPhuTro == chiso)
                {
                    canXet = true;
                }
                for (int i = 0; i < DanhSachDuyenEp.Count; i++)
                {
                    if (DanhSachDuyenEp[i].TenHienThi == duyenphanCuaNhanVat.TenHienThi)
                    {
                        if (DanhSachDuyenEp[i].LoaiPhuTro == chiso)
                        {
                            canXet = true;
                            duyenphanCuaNhanVat = DanhSachDuyenEp[i];
                        }
                        else
                        {
                            canXet = false;
                        }
                        break;
                    }
                }
                if (canXet)
                {
                    int daTrangBi = 0;
                    foreach (var doituong in duyenphanCuaNhanVat.DoiTuong)
                    {
                        daTrangBi = DaTrangBiVoCong(doituong);
                        if (daTrangBi == 0)
                        {
                            break;
                        }
                    }
                    if (daTrangBi > 0)
                    {
                        result += 20 * CapHoangKimNhanVat;
                        if (daTrangBi == 2)
                        {
                            result += duyenphanCuaNhanVat.HeSo * 2;
                        }
                        else
                        {
                            result += duyenphanCuaNhanVat.HeSo;
                        }
                    }
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Targets are character code names searched in doihinh; null members are skipped. The set
    /// counts only if every target is present, and its level comes from the last target found: 2 if
    /// that character has a golden level, 1 otherwise.
    /// </summary>
    public float GetEffectsFromDuyenPhanDoiHinh(ChiSoCoBan chiso, List<NhanVat> doihinh)
    {
        float result = 0f;
        foreach (var duyenphan in Config().DuyenPhan)
        {
            var duyenphanCuaNhanVat = new NhanVatCfg.NhanVatDuyenPhanCfg(duyenphan);
            if (duyenphan.LoaiDuyenPhan == LoaiDuyenPhan.CungDoi)
            {
                bool canXet = false;
                if (duyenphanCuaNhanVat.LoaiPhuTro == chiso)
                {
                    canXet = true;
                }
                for (int i = 0; i < DanhSachDuyenEp.Count; i++)
                {
                    if (DanhSachDuyenEp[i].TenHienThi == duyenphanCuaNhanVat.TenHienThi)
                    {
                        if (DanhSachDuyenEp[i].LoaiPhuTro == chiso)
                        {
                            canXet = true;
                            duyenphanCuaNhanVat = DanhSachDuyenEp[i];
                        }
                        else
                        {
                            canXet = false;
                        }
                        break;
                    }
                }
                if (canXet)
                {
                    int trongDoiHinh = 0;
                    foreach(var doituong in duyenphanCuaNhanVat.DoiTuong)
                    {
                        // Matches on each member's config CodeName, so a member whose config
                        // lookup failed would throw here.
                        var nhanvatlach = doihinh.Find(e => e != null && e.Config().CodeName == doituong);
                        if(nhanvatlach == null)
                        {
                            trongDoiHinh = 0;
                            break;
                        }
                        else if (nhanvatlach.CapHoangKimNhanVat > 0)
                        {
                            trongDoiHinh = 2;
                        }
                        else
                        {
                            trongDoiHinh = 1;
                        }
                    }
                    if (trongDoiHinh > 0)
                    {
                        result += 20 * CapHoangKimNhanVat;
                        if (trongDoiHinh == 2)
                        {
                            result += duyenphanCuaNhanVat.HeSo * 2;
                        }
                        else
                        {
                            result += duyenphanCuaNhanVat.HeSo;
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// KimCham.GetKinhMachFromKimCham turns the needle slots into key/level pairs. Each pair whose
    /// meridian maps to chiso adds the effect for its level.
    /// </summary>
    public float GetEffectsFromKinhMach(ChiSoCoBan chiso)
    {
        var kinhMachLevels = KimCham.GetKinhMachFromKimCham(_danhsachKimCham);
        float result = 0f;
        foreach(var kinhmachLevel in kinhMachLevels)
        {
            if (KimCham.GetChiSoKinhMach(kinhmachLevel.Key) == chiso)
            {
                result += KimCham.GetEffectKinhMachFromLevel(kinhmachLevel.Value);
            }
        }
        return result;
    }
    /// <summary>
    /// Reports the activation level of one config DuyenPhan entry (0 inactive, 1 active, 2 golden)
    /// with the same target rules as the effect methods, but without the DuyenEp override. The
    /// result starts at 1, so an entry of another type, or one with no targets, reports 1.
    /// </summary>
    public int ActiveDuyenPhan(int indexInConfig, List<NhanVat> doihinh)
    {
        // indexInConfig must be a valid index into the config's DuyenPhan list.
        var duyenphan = Config().DuyenPhan[indexInConfig];
        int result = 1;
        if (duyenphan.LoaiDuyenPhan == LoaiDuyenPhan.TrangBiTrangBi)
        {
            foreach (var doituong in duyenphan.DoiTuong)
            {
                result = DaTrangBiVoTrang(doituong);
                if (result == 0)
                {
                    break;
                }
            }
        }
        else if (duyenphan.LoaiDuyenPhan == LoaiDuyenPhan.TrangBiVoCong)
        {
            foreach (var doituong in duyenphan.DoiTuong)
            {
                result = DaTrangBiVoCong(doituong);
                if (result == 0)
                {
                    break;
                }
            }
        }
        else if (duyenphan.LoaiDuyenPhan == LoaiDuyenPhan.CungDoi)
        {
            foreach (var doituong in duyenphan.DoiTuong)
            {
                var nhanvatlach = doihinh.Find(e => e != null && e.Config().CodeName == doituong);
                if (nhanvatlach == null)
                {
                    result = 0;
                    break;
                }
                else if (nhanvatlach.CapHoangKimNhanVat > 0)
                {
                    result = 2;
                }
                else
                {
                    result = 1;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Returns 2 if the first equipment slot with this code name is golden, 1 if it is not, and 0
    /// when nothing matches or the name is null or empty.
    /// </summary>
    private int DaTrangBiVoTrang(string trangbi)
    {
        foreach (var trangBi in DanhSachTrangBi)
        {
            if (trangBi != null && trangBi.CodeName == trangbi && !string.IsNullOrEmpty(trangbi))
            {
                if (trangBi.CapHoangKim > 0)
                {
                    return 2;
                }
                return 1;
            }
        }
        return 0;
    }
    /// <summary>
    /// Tells whether any ChanKhi slot holds this non-empty code name.
    /// </summary>
    private bool DaTrangBiChanKhi(string chankhi)
    {
        foreach (var chanKhi in DanhSachChanKhi)
        {
            if (chanKhi != null && chanKhi.CodeName == chankhi && !string.IsNullOrEmpty(chankhi))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Same 0/1/2 scheme as DaTrangBiVoTrang for the martial-art slots; an empty name is rejected
    /// before the loop.
    /// </summary>
    private int DaTrangBiVoCong(string vocong)
    {
        if( string.IsNullOrEmpty(vocong))
        {
            return 0;
        }
        foreach (var voCong in DanhSachVoCong)
        {
            if (voCong != null && voCong.CodeName == vocong)
            {
                if (voCong.CapHoangKim > 0)
                {
                    return 2;
                }
                return 1;
            }
        }
        return 0;
    }
    /// <summary>
    /// LongChau stats and effects count only while CheckActive reports true; AmKhi values below
    /// have no such check.
    /// </summary>
    public float GetChiSoLongChau(ChiSoCoBan chiso)
    {
        var result = 0f;
        if( LongChau != null && LongChau.CheckActive())
        {
            result = LongChau.GetChiSoCoBan(chiso);
        }
        return result;
    }
    public float GetEffectsFromLongChau(LongChau.EEffectLongChau effect)
    {
        var result = 0f;
        if (LongChau != null && LongChau.CheckActive())
        {
            result = LongChau.GetChiSoEffects(effect);
        }
        return result;
    }
    public float GetEffectsFromAmKhi(AmKhi.EEffectAmKhi effect)
    {
        var result = 0f;
        if (AmKhi != null)
        {
            result = AmKhi.GetChiSoEffects(effect);
        }
        return result;
    }
    public float GetChiSoAmKhi(ChiSoCoBan chiso)
    {
        float dollarResult = 0f;
        if (AmKhi != null)
        {
            dollarResult = AmKhi.GetChiSoCoBan(chiso);
        }
        return dollarResult;
    }
    /// <summary>
    /// Base stat at the current level plus the flat BoTro value, then the XuatThan bonus when this
    /// stat is the config's LoaiXuatThan. Stats outside the four main ones start from 0 and can
    /// only gain the XuatThan part.
    /// </summary>
    public float GetChiSoCoBan(ChiSoCoBan chiso)
    {
        float result = 0f;
        switch (chiso)
        {
            case ChiSoCoBan.Cong:
                result = GetCong();
                break;
            case ChiSoCoBan.Thu:
                result = GetThu();
                break;
            case ChiSoCoBan.Mau:
                result = GetMau();
                break;
            case ChiSoCoBan.NoiLuc:
                result = GetNoiLuc();
                break;
            default:
                break;
        }
        if (chiso == Config().LoaiXuatThan)
        {
            result += NhanVat.GetChiSoXuatThan(Config(), KyNgoCocLevel);
        }
        return result;
    }
    /// <summary>
    /// Flat stats from gear. Weapons feed Cong, armour feeds Thu, and jewellery feeds Mau; NoiLuc
    /// has no gear base. Fashion items, ChanKhi and KimCham then add to any stat.
    /// </summary>
    public float GetChiSoTrangBi(ChiSoCoBan chiso)
    {
        float result = 0f;
        switch (chiso)
        {
            case ChiSoCoBan.Cong:
                foreach (var trangBi in _danhsachTrangBi)
                {
                    if (trangBi != null && trangBi.Config().Loai == LoaiTrangBi.VuKhi)
                    {
                        result += trangBi.ChiSoTrangBi();
                    }
                }
                break;
            case ChiSoCoBan.Thu:
                foreach (var trangBi in _danhsachTrangBi)
                {
                    if (trangBi != null && trangBi.Config().Loai == LoaiTrangBi.AoGiap)
                    {
                        result += trangBi.ChiSoTrangBi();
                    }
                }
                break;
            case ChiSoCoBan.Mau:
                foreach (var trangBi in _danhsachTrangBi)
                {
                    if (trangBi != null && trangBi.Config().Loai == LoaiTrangBi.TrangSuc)
                    {
                        // Each jewellery piece is scaled by its own KhiHuyet percent. For example,
                        // a stat of 300 with KhiHuyet 20 gives 300 * 1.2 = 360.
                        result += trangBi.ChiSoTrangBi() * (1 + trangBi.GetKhiHuyet() * 0.01f);
                    }
                }
                break;
            case ChiSoCoBan.NoiLuc:
                break;
            default:
                break;
        }
        foreach (var trangBi in _danhsachTrangBi)
        {
            if (trangBi != null && trangBi.Config().Loai == LoaiTrangBi.ThoiTrang)
            {
                result += trangBi.GetChiSoThoiTrangByChiSoCoBan(chiso);
            }
        }
        foreach (var chanKhi in DanhSachChanKhi)
        {
            if (chanKhi != null)
            {
                // The ChanKhi with code name "CK_SongThuocTinh" uses its own per-stat lookup and
                // adds nothing while its data is 0. Every other ChanKhi adds its value to its
                // single LoaiPhuTro stat.
                if (chanKhi.CodeName == "CK_SongThuocTinh" && chanKhi.ChiSoSongThuocTinhData > 0)
                {
                    result += chanKhi.GetChiSoSongThuocTinhByChiSoCoBan(chiso);
                }
                else if (chanKhi.CodeName != "CK_SongThuocTinh" && chanKhi.Config().LoaiPhuTro == chiso)
                {
                    result += chanKhi.ChiSo();
                }
            }
        }
        foreach (var kimCham in DanhSachKimCham)
        {
            if (kimCham != null && kimCham.Config().LoaiChiSo == chiso)
            {
                result += kimCham.ChiSo();
            }
        }
        return result;
    }
    /// <summary>
    /// These four getters add the flat BoTro value after the level-based base, so it is unaffected
    /// by the level formula.
    /// </summary>
    public float GetCong()
    {
        return GetCongCoSo(this.Config(), this.Level) + BoTroCong;
    }
    public float GetThu()
    {
        return GetThuCoSo(this.Config(), this.Level) + BoTroThu;
    }
    public float GetMau()
    {
        return GetMauCoSo(this.Config(), this.Level) + BoTroMau;
    }
    public float GetNoiLuc()
    {
        return GetNoiLucCoSo(this.Config(), this.Level) + BoTroNoiLuc;
    }
    /// <summary>
    /// The six getters below each sum one secondary value over all non-null equipment slots.
    /// </summary>
    public float GetHapHuyet()
    {
        float tong = 0f;
        for (int i = 0; i < DanhSachTrangBi.Length; ++i)
        {
            if (DanhSachTrangBi[i] != null)
                tong += DanhSachTrangBi[i].GetHapHuyet();
        }
        return tong;
    }
    public float GetHoThe()
    {
        float tong = 0f;
        for (int i = 0; i < DanhSachTrangBi.Length; ++i)
        {
            if (DanhSachTrangBi[i] != null)
                tong += DanhSachTrangBi[i].GetHoThe();
        }
        return tong;
    }
    public float GetPhaChan()
    {
        float tong = 0f;
        for (int i = 0; i < DanhSachTrangBi.Length; ++i)
        {
            if (DanhSachTrangBi[i] != null)
                tong += DanhSachTrangBi[i].GetPhaChan();
        }
        return tong;
    }
    public float GetCangKhi()
    {
        float tong = 0f;
        for (int i = 0; i < DanhSachTrangBi.Length; ++i)
        {
            if (DanhSachTrangBi[i] != null)
                tong += DanhSachTrangBi[i].GetCangKhi();
        }
        return tong;
    }
    public float GetPhanChan()
    {
        float tong = 0f;
        for (int i = 0; i < DanhSachTrangBi.Length; ++i)
        {
            if (DanhSachTrangBi[i] != null)
                tong += DanhSachTrangBi[i].GetPhanChan();
        }
        return tong;
    }
    public float GetKhiHuyet()
    {
        float tong = 0f;
        for (int i = 0; i < DanhSachTrangBi.Length; ++i)
        {
            if (DanhSachTrangBi[i] != null)
                tong += DanhSachTrangBi[i].GetKhiHuyet();
        }
        return tong;
    }
    /// <summary>
    /// Rolls each non-support martial art in slot order, with an independent draw in [0, 1), and
    /// returns the first that succeeds, or null. Earlier slots take priority: with chances 0.3 and
    /// 0.5, the second fires only 0.7 * 0.5 = 0.35 of the time.
    /// </summary>
    public VoCong TungChuong()
    {
        foreach (var vocong in this.DanhSachVoCong)
        {
            if (vocong != null && vocong.Config().LoaiVoCong != LoaiVoCong.PhuTro)
            {
                var tile = (float)_rand.NextDouble();
                if (tile < vocong.Config().XacSuatRaDon)
                {
                    return vocong;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Linear growth from level 1; any level below 1 yields 0. Example: CongCoSo 100,
    /// CongTangTruong 12, level 10 gives 100 + 9 * 12 = 208.
    /// </summary>
    public static float GetCongCoSo(NhanVatCfg config, int level)
    {
        if (level < 1)
        {
            return 0f;
        }
        return config.CongCoSo + (level - 1) * config.CongTangTruong;
    }
    public static float GetThuCoSo(NhanVatCfg config, int level)
    {
        if (level < 1)
        {
            return 0f;
        }
        return config.ThuCoSo + (level - 1) * config.ThuTangTruong;
    }
    public static float GetMauCoSo(NhanVatCfg config, int level)
    {
        if (level < 1)
        {
            return 0f;
        }
        return config.MauCoSo + (level - 1) * config.MauTangTruong;
    }
    public static float GetNoiLucCoSo(NhanVatCfg config, int level)
    {
        if (level < 1)
        {
            return 0f;
        }
        return config.NoiLucCoSo + (level - 1) * config.NoiLucTangTruong;
    }
    /// <summary>
    /// Same linear form keyed on KyNgoCocLevel; level 1 gives just the base value.
    /// </summary>
    public static float GetChiSoXuatThan(NhanVatCfg config, int levelKyNgoCoc)
    {
        if (levelKyNgoCoc < 1)
        {
            return 0f;
        }
        return config.ChiSoXuatThanCoSo + config.ChiSoXuatThanTangTruong * (levelKyNgoCoc - 1);
    }
    /// <summary>
    /// Returns the config for the name, or null when the name is not a key of ConfigManager's
    /// table.
    /// </summary>
    private static NhanVatCfg GetConfig(string name)
    {
        NhanVatCfg config = null;
        if (ConfigManager.instance.nhanVatCfgs.TryGetValue(name, out config))
        {
            return config;
        }
        return null;
    }
    /// <summary>
    /// Slot i of the ThatTinh formation boosts the stat returned for position i + 1. A character in
    /// a matching slot contributes its base stat plus the slot-0 support percent of it, times the
    /// strengthening factor for levelThatTinh[i]. Example: 800 with 10 percent gives 880, times the
    /// factor. levelThatTinh must cover every matching slot.
    /// </summary>
    public static float GetDiemCongThatTinh(NhanVat[] thatTinhTran, ChiSoCoBan chiSo, int[] levelThatTinh)
    {
        float total = 0f;
        for(int i = 0; i < thatTinhTran.Length; i++)
        {
            var cs = ConfigManager.GetDiemCongThatTinh(i + 1);
            var nv = thatTinhTran[i];
            if(cs == chiSo && nv != null)
            {
                var csNhanVat = nv.GetChiSoCoBan(chiSo);
                var voCongCs = nv.GetEffectsFromVoCongMacDinh(chiSo);
                var amKhiCs = 0f;
                var bonusNhanVat = csNhanVat + ((voCongCs + amKhiCs) / 100f) * csNhanVat;
                var dieuKienCuongHoa = ConfigManager.instance.GetChiSoCuongHoaTTTByLevel(levelThatTinh[i]);
                total += bonusNhanVat * dieuKienCuongHoa;
            }
        }
        return total;
    }
    /// <summary>
    /// The percent comes from the whole LongChau array, then each non-null pearl's own stat is
    /// scaled by it. Example: a bonus of 5 gives 0.05, so a pearl stat of 200 adds 10. A null array
    /// yields 0.
    /// </summary>
    public static float GetDiemCongThienLongTran(LongChau[] listLC, ChiSoCoBan chiSo)
    {
        float total = 0f;
        if(listLC == null)
        {
            return total;
        }
        var bonus = ConfigManager.GetChiSoBonusThienLongTran(listLC) * 0.01f;
        for(int i = 0; i < listLC.Length; i++)
        {
            if(listLC[i] != null)
            {
                var lCCs = listLC[i].GetChiSoCoBan(chiSo);
                total += bonus * lCCs;
            }
        }
        return total;
    }

	/// <summary>
	/// Full stat for team1[index], where index must lie within team1. The result is the base stat
	/// scaled by the summed percent sources (or, for the six secondary stats, added to them),
	/// followed by flat additions. chiSoSauEffect receives the value before any flat part, and 0
	/// for a null member.
	/// </summary>
	public static float GetChiSoNhanVat(ChiSoCoBan chiso, List<NhanVat> team1, int index, float chiSoMonPhai,out float chiSoSauEffect, NhanVat[] thatTinhTran = null, int[] levelThatTinh = null, NhanVat[] amTran = null, NhanVat[] longTran = null, HTTPLienMinh lienMinhInfo = null, NhanVat[] hauCung = null)
	{
		var nhanvat = team1[index];
		float result = 0f;
        if(nhanvat != null)
        {
            var csnhanvat = nhanvat.GetChiSoCoBan(chiso);
            var csTrangBi = nhanvat.GetChiSoTrangBi(chiso);
            // Copies team1 so the auxiliary formations can be appended for the DuyenPhan team
            // check without altering the caller's list.
            List<NhanVat> team2 = new List<NhanVat>(team1);
            if (thatTinhTran != null && thatTinhTran.Length > 0)
            {
                team2.AddRange(thatTinhTran);
            }
            if (amTran != null && amTran.Length > 0)
            {
                team2.AddRange(amTran);
            }
            if (longTran != null && longTran.Length > 0)
            {
                team2.AddRange(longTran);
            }
            if (hauCung != null && hauCung.Length > 0)
            {
                team2.AddRange(hauCung);
            }
            // Everything summed into csVoCong is treated as a percent for the four main stats and
            // as a flat amount for the secondary ones.
            var csVoCong = nhanvat.GetEffectsFromVoCong(chiso);
            csVoCong += nhanvat.GetEffectsFromDuyenPhanVoCong(chiso);
            csVoCong += nhanvat.GetEffectsFromDuyenPhanTrangBi(chiso);
            csVoCong += nhanvat.GetEffectsFromDuyenPhanDoiHinh(chiso, team2);
            csVoCong += nhanvat.GetEffectsFromKinhMach(chiso);
            csVoCong += nhanvat.GetEffectsCoBanFromAmKhi(chiso);
            if (lienMinhInfo != null)
            {
                if (chiso == ChiSoCoBan.Cong)
                {
                    csVoCong += lienMinhInfo.CongBuffPlus;
                }
                else if (chiso == ChiSoCoBan.Thu)
                {
                    csVoCong += lienMinhInfo.ThuBuffPlus;
                }
                else if (chiso == ChiSoCoBan.Mau)
                {
                    csVoCong += lienMinhInfo.MauBuffPlus;
                }
                else if (chiso == ChiSoCoBan.NoiLuc)
                {
                    csVoCong += lienMinhInfo.NoiLucBuffPlus;
                }
            }
            switch (chiso)
            {
                case ChiSoCoBan.Mau:
                case ChiSoCoBan.Cong:
                case ChiSoCoBan.Thu:
                case ChiSoCoBan.NoiLuc:
                    // Example: base 1000 with csVoCong 25 gives 1000 * 1.25 = 1250. Stats outside
                    // both groups stay 0 here and receive only the flat additions below.
                    result = csnhanvat * (csVoCong / 100f + 1);
                    break;
                case ChiSoCoBan.BaoKich:
                case ChiSoCoBan.PhongBao:
                case ChiSoCoBan.ChinhXac:
                case ChiSoCoBan.TranhNe:
                case ChiSoCoBan.PhanKich:
                case ChiSoCoBan.PhaPhan:
                    result = csnhanvat + csVoCong;
                    break;
                default:
                    result = result;
                    break;
            }
            // Captured before gear, LongChau, AmKhi, ThatTinh, sect and alliance flat bonuses are
            // added.
            chiSoSauEffect = result;
            result += csTrangBi;
            var csLc = nhanvat.GetChiSoLongChau(chiso);
            result += csLc;
            var csAk = nhanvat.GetChiSoAmKhi(chiso);
            result += csAk;

            float csThatTinh = 0f;
            // The ThatTinh bonus is applied only when the formation has exactly ten entries.
            if (thatTinhTran != null && thatTinhTran.Length == 10)
            {
                csThatTinh = NhanVat.GetDiemCongThatTinh(thatTinhTran, chiso, levelThatTinh);
            }
            
            result += chiSoMonPhai + csThatTinh;
            if (lienMinhInfo != null)
            {
                if (chiso == ChiSoCoBan.Cong)
                {
                    result += lienMinhInfo.CongPlus;
                }
                else if (chiso == ChiSoCoBan.Thu)
                {
                    result += lienMinhInfo.ThuPlus;
                }
                else if (chiso == ChiSoCoBan.Mau)
                {
                    result += lienMinhInfo.MauPlus;
                }
                else if (chiso == ChiSoCoBan.NoiLuc)
                {
                    result += lienMinhInfo.NoiLucPlus;
                }
            }
            // Thu gains CangKhi percent of the base NoiLuc stat, not the final one. Example:
            // CangKhi 10 and NoiLuc 500 add 50. Mau gains KhiHuyet percent of its own base stat.
            if (chiso == ChiSoCoBan.Thu)
            {
                var csgoccs = nhanvat.GetChiSoCoBan(ChiSoCoBan.NoiLuc);
                result += (nhanvat.GetCangKhi() / 100f) * csgoccs;
            }
            else if (chiso == ChiSoCoBan.Mau)
            {
                result += (nhanvat.GetKhiHuyet() / 100f) * csnhanvat;
            }
        }
        else
        {
            chiSoSauEffect = 0f;
        }
		return result;
	}
    public static string ToJson(NhanVat nv)
    {
        var result = string.Empty;
        return result;
    }
}
