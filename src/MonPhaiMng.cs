/*
 * Declares data containers for battle results, rewards and stat blocks, plus bit-packing helpers
 * for a pair of ChiSoSongThuocTinh attributes. KetQuaTranDau is the main result shape: a winner,
 * two teams and up to three rounds, where each round holds both line-ups and an ordered list of
 * turns whose damage entries carry TrangThai flags. HacMocNhaiBattle and CapDauTapThe reuse its
 * nested Team, VoGia and LuotDau types; HacMocNhaiBattle puts VoGiaHacMocNhai entries, which carry
 * a Wave number, on the second side. The only logic lives in VoCongBuffAll, which snapshots VoCong
 * items, and in the ChiSoSongThuocTinh encoding methods.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Holds four float stats that match the ChiSoCoBan members Cong, Thu, Mau and NoiLuc; each starts
/// at 0.
/// </summary>
public class MonPhaiChiSo
{
    private float _cong;
    private float _thu;
    private float _mau;
    private float _noiLuc;

    //Properties
    public float Cong { get { return _cong; } set { _cong = value; } }
    public float Thu { get { return _thu; } set { _thu = value; } }
    public float Mau { get { return _mau; } set { _mau = value; } }
    public float NoiLuc { get { return _noiLuc; } set { _noiLuc = value; } }
}

public class HacMocNhaiBattle
{
    public HacMocNhaiBattle() { }

    public KetQuaTranDau.TeamEnum DoiThang { get; set; }
    public KetQuaTranDau.Team Team1 { get; set; }
    public KetQuaTranDau.Team Team2 { get; set; }
    
    public HiepDauHacMocNhai Hiep1 { get; set; }
    public HiepDauHacMocNhai Hiep2 { get; set; }
    public HiepDauHacMocNhai Hiep3 { get; set; }

    public class VoGiaHacMocNhai
    {
        public VoGiaHacMocNhai() { }
        public string Name { get; set; }
        public long Mau { get; set; }

        /// <summary>
        /// Wave number for an entry on the second side; KetQuaTranDau.VoGia has no such field.
        /// </summary>
        public int Wave { get; set; }
    }

    public class HiepDauHacMocNhai
    {
        public HiepDauHacMocNhai() { }
        public List<KetQuaTranDau.VoGia> DoiHinh1 { get; set; }
        public List<VoGiaHacMocNhai> DoiHinh2 { get; set; }
        /// <summary>
        /// Waiting line-ups for each side, kept apart from the active DoiHinh lists.
        /// </summary>
        public List<KetQuaTranDau.VoGia> WaitingDoiHinh1 { get; set; }
        public List<VoGiaHacMocNhai> WaitingDoiHinh2 { get; set; }

        public List<KetQuaTranDau.LuotDau> LuotDau { get; set; }
    }
}
public class CapDauTapThe
{
    public CapDauTapThe() { }

    #region Stuff
    public List<KetQuaTranDau.VoGia> WaitDoiHinh1 { get; set; }
    public List<KetQuaTranDau.VoGia> WaitDoiHinh2 { get; set; }
    #endregion

    #region Battle Info
    public KetQuaTranDau.TeamEnum DoiThang { get; set; }
    public KetQuaTranDau.Team Team1 { get; set; }
    public KetQuaTranDau.Team Team2 { get; set; }

    public KetQuaTranDau.HiepDau Hiep1 { get; set; }
    public KetQuaTranDau.HiepDau Hiep2 { get; set; }
    public KetQuaTranDau.HiepDau Hiep3 { get; set; }

    public List<KetQuaTranDau.VoCongBuffAll> BuaChuBiThuatMP1 { get; set; }
    public List<KetQuaTranDau.VoCongBuffAll> BuaChuBiThuatMP2 { get; set; }
    #endregion

    public class Waiter
    {
        public Waiter() { }
        #region Stuff
        public string Name { get; set; }
        public long Mau { get; set; }
        #endregion
    }
}
public class KetQuaTranDau
{
    public KetQuaTranDau() { }

    public List<VoCongBuffAll> BuaChuBiThuatMP1 { get; set; }
    public List<VoCongBuffAll> BuaChuBiThuatMP2 { get; set; }

    public TeamEnum DoiThang { get; set; }
    public Team Team1 { get; set; }
    public Team Team2 { get; set; }

    public HiepDau Hiep1 { get; set; }
    public HiepDau Hiep2 { get; set; }
    public HiepDau Hiep3 { get; set; }

    public enum TeamEnum
    {
        /// <summary>
        /// Team1 is fixed at 0 and Team2 at 1; DoiThang and DoiTanCong hold these values.
        /// </summary>
        Team1 = 0,
        Team2 = 1,
    }

    #region Classes
    public class VoGia
    {
        public VoGia() { }
        #region Stuff
        public string Name { get; set; }
        public long Mau { get; set; }
        public float NoiLuc { get; set; }
        public List<BuffValue> Buffs { get; set; }
        public List<BuffValue> BuaChu { get; set; }
        public List<BuffValue> BiThuat { get; set; }
        #endregion
    }
    public class BuffValue
    {
        public BuffValue() { }

        public string VoCongName { get; set; }
        public ChiSoCoBan BuffProp { get; set; }
    }
    public class Team
    {
        public Team() { }
        #region Stuff
        public string Name { get; set; }
        public string AccountID { get; set; }
        public int DanhVong { get; set; }
        #endregion
    }
    #endregion
    public class ThuongTon
    {
        public enum TrangThai
        {
            /// <summary>
            /// None is 0 and the other flags take consecutive values in the order listed, so
            /// inserting a flag renumbers every flag after it.
            /// </summary>
            None = 0, BaoKich, NeDon, PhanKich, PhanChan,
            HoThe, HapHuyet, PhanChuong, NeLongChau, GiamDamLongChau, NePhanChuong, DongQuyAmKhi, ChoangAmKhi, NeTangXacSuatAmKhi
        }

        public ThuongTon() { }

        #region Stuff
        public long Value { get; set; }
        /// <summary>
        /// One damage entry can carry several states at once.
        /// </summary>
        public List<TrangThai> TrangThaiThuongTon { get; set; }
        #endregion
    }
    public class LuotDau
    {
        public LuotDau() { }
        #region Stuff
        public TeamEnum DoiTanCong { get; set; }
        public int NguoiTanCong { get; set; }
        public List<ThuongTon> DanhSachThuongTon { get; set; }
        public string VoCong { get; set; }
        #endregion
    }
    public class HiepDau
    {
        public HiepDau() { }
        #region Stuff
        public List<VoGia> DoiHinh1 { get; set; }
        public List<VoGia> DoiHinh2 { get; set; }

        public List<LuotDau> LuotDau { get; set; }
        #endregion
    }
    public class VoCongBuffAll
    {
        public VoCongBuffAll() { }
        /// <summary>
        /// Copies the code name and the LoaiVoCong from the VoCong's config when constructed.
        /// </summary>
        public VoCongBuffAll(VoCong vc)
        {
            this.VoCongName = vc.CodeName;
            this.VoCongType = vc.Config().LoaiVoCong;
        }

        /// <summary>
        /// Returns an empty list, not null, when listVC is null; otherwise it returns one entry per
        /// element, in the same order.
        /// </summary>
        public static List<VoCongBuffAll> CloneList(List<VoCong> listVC)
        {
            List<VoCongBuffAll> cloneVC = new List<VoCongBuffAll>();
			if(listVC != null)
			{
	            foreach (VoCong vc in listVC)
	            {
	                cloneVC.Add(new VoCongBuffAll(vc));
	            }
        	}
            return cloneVC;
        }

        public string VoCongName { get; set; }
        public LoaiVoCong VoCongType { get; set; }
    }
}
public class BattleReward
{
    /// <summary>
    /// Null until Items is assigned, because the constructor creates no list.
    /// </summary>
    private List<ItemReward> _items;

    public BattleReward() { }

    public long Bac { get; set; }
    public long Vang { get; set; }
    public long ExpMonPhai { get; set; }
    public long ExpNhanVat { get; set; }

    public List<ItemReward> Items
    {
        get { return _items; }
        set { _items = value; }
    }

    public class ItemReward
    {
        public ItemReward() { }
        public string Name { get; set; }
        public int SoLuong { get; set; }
    }
}
public class ChiSoSongThuocTinh
{
    private ChiSoCoBan _loaichiso;
    //Properties
    private int _hang = 1;

    //Constructors
    public ChiSoSongThuocTinh()
    {
        // Defaults describe a rank-1 Mau attribute.
        Hang = 1; 
        LoaiChiSo = ChiSoCoBan.Mau;
    }
    public int Hang { get { return _hang; } set { _hang = value; } }
    public ChiSoCoBan LoaiChiSo { get { return _loaichiso; } set { _loaichiso = value; } }
    //Statics
    public static int TatBit(int so, int from, int to)
    {
        // Clears bits from through to - 1 of so and leaves the rest unchanged; for example,
        // TatBit(0x12345678, 16, 32) gives 0x5678.
        for (int i = from; i < to; i++)
        {
            so = ~(1 << i) & so;
        }
        return so;
    }
    /// <summary>
    /// Decodes a value packed by GenerateChiSoSongThuocTinh into an EHangSongThuocTinh. An input of
    /// 0 yields 1.
    /// </summary>
    public static EHangSongThuocTinh GetHangSongThuocTinh(int chiSoSongThuocTinhData)
    {
        int LargerValue = 1;
        if (chiSoSongThuocTinhData != 0)
        {
            // The upper 16 bits hold the first attribute, with its rank in the high byte and its
            // stat type in the low byte.
            var HangSongThuocTinh1 = chiSoSongThuocTinhData >> 16;
            // The lower 16 bits hold the second attribute, isolated through TrangBi.TatBit.
            var HangSongThuocTinh2 = TrangBi.TatBit(chiSoSongThuocTinhData, 16, 32);

            var ValueSongThuocTinh1 = HangSongThuocTinh1 >> 8;
            var LoaiSongThuocTinh1 = TrangBi.TatBit(HangSongThuocTinh1, 8, 16);

            var ValueSongThuocTinh2 = HangSongThuocTinh2 >> 8;
            var LoaiSongThuocTinh2 = TrangBi.TatBit(HangSongThuocTinh2, 8, 16);
            // A zero rank counts as 1.
            ValueSongThuocTinh1 = ValueSongThuocTinh1 > 0 ? ValueSongThuocTinh1 : 1;
            ValueSongThuocTinh2 = ValueSongThuocTinh2 > 0 ? ValueSongThuocTinh2 : 1;

            // LargerValue takes the smaller of the two ranks, so ranks 3 and 2 give 2.
            LargerValue = ValueSongThuocTinh1 > ValueSongThuocTinh2 ? ValueSongThuocTinh2 : ValueSongThuocTinh1;
        }
        return (EHangSongThuocTinh)LargerValue;
    }
    /// <summary>
    /// Packs two attributes into one int: the first rank in bits 24 to 31, the first type in bits
    /// 16 to 23, the second rank in bits 8 to 15 and the second type in bits 0 to 7. Ranks 3 and 2
    /// contribute 0x03000000 and 0x0200, ORed with the two type values.
    /// </summary>
    public static int GenerateChiSoSongThuocTinh(ChiSoSongThuocTinh chiSott1, ChiSoSongThuocTinh chiSott2)
    {
        var chiSoSongThuocTinh = 0;

        var songThuocTinh1Value = chiSott1.Hang << 24;
        var songThuocTinh1Type = ((int)chiSott1.LoaiChiSo) << 16;
        var songThuocTinh1Result = songThuocTinh1Value | songThuocTinh1Type;

        var songThuocTinh2Value = chiSott2.Hang << 8;
        var songThuocTinh2Type = (int)chiSott2.LoaiChiSo;
        var songThuocTinh2Result = songThuocTinh2Value | songThuocTinh2Type;

        chiSoSongThuocTinh = songThuocTinh1Result | songThuocTinh2Result;

        return chiSoSongThuocTinh;
    }
}
