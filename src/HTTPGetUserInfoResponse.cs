/*
 * Holds one large snapshot of per-user state as plain data, with no behaviour beyond storage and
 * two small status checks. The outer class keeps an error code and message, a set of single-object
 * sections (account, doihinh, giatrithoigian, serverinfo, lienminh, danhhieu, moiruou, luankiem)
 * and many list sections, each behind a get/set property. The nested classes are
 * field-and-property bags whose members it exposes. Data enters only through setters and leaves
 * through getters, so no call order is required. Setters store references as given: replacing a
 * list swaps the reference, and nothing copies, validates or cross-checks ids between sections.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Every property of this class and its nested classes is a direct pass-through to its storage,
/// with no null check or range check. Assigning null to a list or object property stores null, and
/// later reads return null. Code that reads these properties can rely on a non-null value only
/// where an initializer provides one and nothing has overwritten it since.
/// </summary>
public class HTTPGetUserInfoResponse
{
    /// <summary>
    /// Has no initializer, so a new instance reports the default value of HTTP_ERROR_CODE until a
    /// setter runs.
    /// </summary>
    HTTP_ERROR_CODE errorCode;
    public HTTP_ERROR_CODE ErrorCode
    {
        get { return errorCode; }
        set { errorCode = value; }
    }

    /// <summary>
    /// This is the one object-valued section of the outer class with no initializer. On a fresh
    /// instance LuanKiem returns null, unlike DoiHinh, Account or ServerInfo, so readers must test
    /// it before touching Hang, LuotLk and the other members.
    /// </summary>
    luankiem luanKiem;
    public luankiem LuanKiem
    {
        get { return luanKiem; }
        set { luanKiem = value; }
    }
    /// <summary>
    /// Starts as a new serverinfo, so ServerInfo can be dereferenced on a fresh instance. Two of
    /// its string members still start as null; see that class.
    /// </summary>
    serverinfo serInfo = new serverinfo();
    public serverinfo ServerInfo
    {
        get { return serInfo; }
        set { serInfo = value; }
    }
    /// <summary>
    /// Backs DoiHinh, whose property is declared further down. Declaration order of fields and
    /// properties does not matter in C#. Starting from a new doihinh gives every slot its -1 or 1
    /// default rather than 0.
    /// </summary>
    doihinh dh = new doihinh();
    /// <summary>
    /// Starts as an empty string, so ErrorMsg can have string methods called on it without a null
    /// check until a setter stores null.
    /// </summary>
    string errorMsg = string.Empty;
    /// <summary>
    /// Backs Account, whose property is declared further down. A new account has zero numbers,
    /// empty strings and an empty list of DatCuocWorldCup.
    /// </summary>
    account acc = new account();
    /// <summary>
    /// Backs GiaTriThoiGian. A new giatrithoigian reports LuotNV as -1, not 0.
    /// </summary>
    giatrithoigian gt = new giatrithoigian();
    /// <summary>
    /// Like every list section in this class, starts as an empty list. An empty list and a section
    /// that was never filled look the same to a reader.
    /// </summary>
    List<nhanvat> nv = new List<nhanvat>();
    public List<nhanvat> NhanVat
    {
        // Returns the stored list itself. Adding or removing through the getter changes the list
        // this response holds.
        get { return nv; }
        // Replaces the reference. Code still holding the previous list keeps seeing the old
        // contents and not the new ones.
        set { nv = value; }
    }
    /// <summary>
    /// Entries carry Id, Name and Quantity. Nothing stops two entries from sharing an Id, so
    /// lookups by Id must decide how to handle duplicates.
    /// </summary>
    List<honNV> honnv = new List<honNV>();
    public List<honNV> HonNhanVat
    {
        get { return honnv; }
        set { honnv = value; }
    }
    /// <summary>
    /// Each trangbi holds its own EquipNhanVatID. nhanvat also holds VuKhiID, AoGiapID, TrangSucID
    /// and ThoiTrangID. Nothing in this file keeps those two sides in agreement.
    /// </summary>
    List<trangbi> tb = new List<trangbi>();
    public List<trangbi> TrangBi
    {
        get { return tb; }
        set { tb = value; }
    }
    /// <summary>
    /// vocong entries also carry EquipNhanVatID, while nhanvat holds VoCong2ID to VoCong4ID and
    /// only a level for the first. Both sides are plain ints set independently.
    /// </summary>
    List<vocong> vc = new List<vocong>();
    public List<vocong> VoCong
    {
        get { return vc; }
        set { vc = value; }
    }
    /// <summary>
    /// nhanvat has eight orb id slots, Orb1ID to Orb8ID, and each orb records EquipNhanVatID. The
    /// list is not indexed by slot, so finding an orb for a slot means searching by ID.
    /// </summary>
    List<orb> ob = new List<orb>();
    public List<orb> Orb
    {
        get { return ob; }
        set { ob = value; }
    }
    /// <summary>
    /// Entries pair an ID with a Quantity. A Quantity of zero or below is stored as is, since the
    /// setter does not check it.
    /// </summary>
    List<vatphamtieuthu> vp = new List<vatphamtieuthu>();
    public List<vatphamtieuthu> VatPhamTieuThu
    {
        get { return vp; }
        set { vp = value; }
    }
    /// <summary>
    /// giangho entries carry their own GiangHoIndx. List position and that index are separate
    /// values, and no code here relates them.
    /// </summary>
    List<giangho> giangHo = new List<giangho>();
    public List<giangho> GiangHo
    {
        get { return giangHo; }
        set { giangHo = value; }
    }
    /// <summary>
    /// danhson entries likewise carry DanhSonIdx independently of their position in the list.
    /// </summary>
    List<danhson> danhSon = new List<danhson>();
    public List<danhson> DanhSon
    {
        get { return danhSon; }
        set { danhSon = value; }
    }
    /// <summary>
    /// Backed by dh, declared near the top. Assigning null here makes later reads of DoiHinh return
    /// null.
    /// </summary>
    public doihinh DoiHinh
    {
        get { return dh; }
        set { dh = value; }
    }
    /// <summary>
    /// Backed by acc. Replacing it swaps the whole account object, including its list of
    /// DatCuocWorldCup.
    /// </summary>
    public account Account
    {
        get { return acc; }
        set { acc = value; }
    }
    /// <summary>
    /// Backed by gt. Its many DateTime members start at DateTime.MinValue until assigned.
    /// </summary>
    public giatrithoigian GiaTriThoiGian
    {
        get { return gt; }
        set { gt = value; }
    }
    /// <summary>
    /// tanchuong entries hold two counts, SoLuongBanGoc and SoLuongTanChuong. Nothing here relates
    /// one to the other.
    /// </summary>
    List<tanchuong> tanChuong = new List<tanchuong>();
    public List<tanchuong> TanChuong
    {
        get { return tanChuong; }
        set { tanChuong = value; }
    }
    /// <summary>
    /// Starts empty. The element type's contents are not defined in this file.
    /// </summary>
    List<HTTPMail> mails = new List<HTTPMail>();
    public List<HTTPMail> Mails
    {
        get { return mails; }
        set { mails = value; }
    }
    /// <summary>
    /// Holds banbe entries of every Status. Filtering to confirmed friends needs IsFriend on each
    /// entry, because list membership alone does not imply it.
    /// </summary>
    List<banbe> banBe = new List<banbe>();
    public List<banbe> BanBe
    {
        get { return banBe; }
        set { banBe = value; }
    }
    /// <summary>
    /// Both nhanvat (KimCham1ID to KimCham8ID) and each kimcham (EquipNhanVatID) record the
    /// pairing. Updating one side leaves the other unchanged.
    /// </summary>
    List<kimcham> kimCham = new List<kimcham>();
    public List<kimcham> KimCham
    {
        get { return kimCham; }
        set { kimCham = value; }
    }
    /// <summary>
    /// A nhanvat holds a single LongChauID, and each longchau holds EquipNhanVatID. These are
    /// stored and set separately.
    /// </summary>
    List<longchau> longChau = new List<longchau>();
    public List<longchau> LongChau
    {
        get { return longChau; }
        set { longChau = value; }
    }
    /// <summary>
    /// Same two-sided pairing as the previous list: nhanvat.AmKhiID on one side,
    /// amkhi.EquipNhanVatID on the other.
    /// </summary>
    List<amkhi> amKhi = new List<amkhi>();
    public List<amkhi> AmKhi
    {
        get { return amKhi; }
        set { amKhi = value; }
    }
    /// <summary>
    /// Starts as a new moiruou, whose ShareFB begins at -1 while its other counters begin at 0.
    /// </summary>
    moiruou moiRuou = new moiruou();
    public moiruou MoiRuou
    {
        get { return moiRuou; }
        set { moiRuou = value; }
    }
    /// <summary>
    /// Starts as a new lienminh with every int at 0, ThoiGianThamGiaHacMocNhai at DateTime.MinValue
    /// and IsLastHitHoangBang false.
    /// </summary>
    lienminh lienMinh = new lienminh();
    public lienminh LienMinh
    {
        get { return lienMinh; }
        set { lienMinh = value; }
    }

    /// <summary>
    /// Starts as a new danhhieu, whose ten ints all begin at 0.
    /// </summary>
    danhhieu danhHieu = new danhhieu();
    public danhhieu DanhHieu
    {
        get { return danhHieu; }
        set { danhHieu = value; }
    }
    /// <summary>
    /// Pairs with ErrorCode. The two are set independently, so a message can be present with any
    /// code value and the reverse.
    /// </summary>
    public string ErrorMsg
    {
        get { return errorMsg; }
        set { errorMsg = value; }
    }

    /// <summary>
    /// Plain record of an id, a name, a level and the id of the nhanvat it is attached to. The
    /// parameterless constructor does nothing beyond the field initializers.
    /// </summary>
    public class kimcham
    {
        int id;
        string name = string.Empty;
        int level;
        /// <summary>
        /// Defaults to 0 when not assigned. No code here treats any value specially.
        /// </summary>
        int equipNhanVatID;
        public kimcham()
        {
        }
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public int Level
        {
            get { return level; }
            set { level = value; }
        }
        public int EquipNhanVatID
        {
            get { return equipNhanVatID; }
            set { equipNhanVatID = value; }
        }
    }
    /// <summary>
    /// Mixes explicit backing fields with auto-properties further down. Both kinds behave the same:
    /// plain storage with defaults of 0, false or DateTime.MinValue.
    /// </summary>
    public class lienminh
    {
        int aid;
        int lienMinhID;
        int status;
        int congHien;
        int congHienFreeCount;
        /// <summary>
        /// Stored as an int rather than a bool, so any integer can be set. This class gives no
        /// meaning to particular values.
        /// </summary>
        int hacMocNhaiEnable;
        int hacMocLenhUsed;
        int xoSoLienMinh;
        int giaXoSoLienMinh;
        /// <summary>
        /// A DateTime with no initializer starts at DateTime.MinValue. Code comparing it with a
        /// real time should account for that sentinel.
        /// </summary>
        DateTime thoigianThamGiaHacMocNhai;
        public lienminh()
        {
        }
        public int Aid { get { return aid; } set { aid = value; } }
        public int LienMinhID { get { return lienMinhID; } set { lienMinhID = value; } }
        public int Status { get { return status; } set { status = value; } }
        public int CongHien { get { return congHien; } set { congHien = value; } }
        public int CongHienFreeCount { get { return congHienFreeCount; } set { congHienFreeCount = value; } }
        public int HacMocNhaiEnable { get { return hacMocNhaiEnable; } set { hacMocNhaiEnable = value; } }
        public int HacMocLenhUsed { get { return hacMocLenhUsed; } set { hacMocLenhUsed = value; } }
        public int XoSoLienMinh { get { return xoSoLienMinh; } set { xoSoLienMinh = value; } }
        public int GiaXoSoLienMinh { get { return giaXoSoLienMinh; } set { giaXoSoLienMinh = value; } }
        public DateTime ThoiGianThamGiaHacMocNhai { get { return thoigianThamGiaHacMocNhai; } set { thoigianThamGiaHacMocNhai = value; } }
        /// <summary>
        /// Auto-properties have compiler-generated storage. They start at 0 or false just like the
        /// explicit fields above.
        /// </summary>
        public int DiemHoangBang { get; set; }
        public bool IsLastHitHoangBang { get; set; }
        public int LevelBuff { get; set; }
        public int ExpBuff { get; set; }
        public int Level { get; set; }
    }
    /// <summary>
    /// Ten independent int counters keyed by Aid. None is derived from another, and no range is
    /// enforced.
    /// </summary>
    public class danhhieu
    {
        int aid;
        int giangHoHaoKiet;
        int quyTanThanPhan;
        int kyKiemThienHa;
        int ducHuyetPhanChien;
        int dungSiXungTran;
        int tuyTamVoHoc;
        int tamLongThamNguyet;
        /// <summary>
        /// SoLanDongNhan and SoLanTanChuong are plain counts. Nothing in this class relates them to
        /// the tanchuong list of the outer class.
        /// </summary>
        int soLanDongNhan;
        int soLanTanChuong;
        public danhhieu()
        {
        }
        public int Aid { get { return aid; } set { aid = value; } }
        public int GiangHoHaoKiet { get { return giangHoHaoKiet; } set { giangHoHaoKiet = value; } }
        public int QuyTanThanPhan { get { return quyTanThanPhan; } set { quyTanThanPhan = value; } }
        public int KyKiemThienHa { get { return kyKiemThienHa; } set { kyKiemThienHa = value; } }
        public int DucHuyetPhanChien { get { return ducHuyetPhanChien; } set { ducHuyetPhanChien = value; } }
        public int DungSiXungTran { get { return dungSiXungTran; } set { dungSiXungTran = value; } }
        public int TuyTamVoHoc { get { return tuyTamVoHoc; } set { tuyTamVoHoc = value; } }
        public int TamLongThamNguyet { get { return tamLongThamNguyet; } set { tamLongThamNguyet = value; } }
        public int SoLanDongNhan { get { return soLanDongNhan; } set { soLanDongNhan = value; } }
        public int SoLanTanChuong { get { return soLanTanChuong; } set { soLanTanChuong = value; } }
    }
    /// <summary>
    /// Plain record of an index, a string and a HoanThanh int. Nhiemvu starts empty rather than
    /// null.
    /// </summary>
    public class giangho
    {
        int giangHoIndx;
        string nhiemvu = string.Empty;
        /// <summary>
        /// An int, not a bool. Any value can be stored and this class assigns meaning to none.
        /// </summary>
        int hoanThanh;
        public giangho()
        {
        }
        public int GiangHoIndx
        {
            get { return giangHoIndx; }
            set { giangHoIndx = value; }
        }
        public string Nhiemvu
        {
            get { return nhiemvu; }
            set { nhiemvu = value; }
        }
        public int HoanThanh
        {
            get { return hoanThanh; }
            set { hoanThanh = value; }
        }
    }
    /// <summary>
    /// Index, an int HangBoss and a string, plus three auto-property ints further down that start
    /// at 0.
    /// </summary>
    public class danhson
    {
        int danhSonIdx;
        int hangBoss;
        string nhiemvu = string.Empty;
        public danhson()
        {
        }
        public int DanhSonIdx
        {
            get { return danhSonIdx; }
            set { danhSonIdx = value; }
        }
        public int HangBoss
        {
            get { return hangBoss; }
            set { hangBoss = value; }
        }
        public string Nhiemvu
        {
            get { return nhiemvu; }
            set { nhiemvu = value; }
        }
        /// <summary>
        /// Auto-properties, mixed with the explicit-field style above. All three start at 0.
        /// </summary>
        public int RuongNho { get; set; }
        public int RuongTo { get; set; }
        public int LuotBoss { get; set; }
    }
    /// <summary>
    /// Holds counters paired with DateTime stamps. Every DateTime here starts at DateTime.MinValue
    /// and every int at 0, except luotNV, until a setter runs.
    /// </summary>
    public class giatrithoigian
    {
        /// <summary>
        /// The only field here with a non-zero start. On a fresh instance LuotNV is -1 while
        /// LuotNVMax is 0, so a check such as LuotNV &lt; LuotNVMax is already true (-1 &lt; 0)
        /// before anything is loaded.
        /// </summary>
        int luotNV = -1;
        int luotNVMax;
        /// <summary>
        /// Unlike LuotNV, this counter starts at 0, so LuotTD == LuotTDMax holds (0 == 0) on a
        /// fresh instance.
        /// </summary>
        int luotTD;
        int luotTDMax;
        DateTime lastTimeGetLuotNV;
        DateTime lastTimeGetLuotTD;
        /// <summary>
        /// Stored like any other DateTime field. Nothing in this class reads the clock, so it holds
        /// whatever a setter put there, or DateTime.MinValue.
        /// </summary>
        DateTime timeServer;
        /// <summary>
        /// Three groups follow, each with a DateTime and a count (LayNVCount1 to LayNVCount3). Only
        /// the first group also has a LayNhanVat1Num value.
        /// </summary>
        DateTime layNhanVat1Time;
        int layNhanVat1Num;
        DateTime layNhanVat2Time;
        DateTime layNhanVat3Time;
        int layNVCount1;
        int layNVCount2;
        int layNVCount3;
        DateTime lastTimeLogin;
        /// <summary>
        /// An int. The class attaches no meaning to its values.
        /// </summary>
        int latTheBai;
        int luyenKhiType;
        DateTime luyenKhiTime;
        int anGaCount;
        int eventOanTuTiStatus;
        DateTime eventOanTuTiTime;
        /// <summary>
        /// Starts as an empty string, unlike the DateTime and int members around it, which start at
        /// their type defaults.
        /// </summary>
        string eventOanTuTiVatPham = string.Empty;
        int denLongCount;
        /// <summary>
        /// An id stored as an int with default 0. Nothing here checks it against NhanVat.
        /// </summary>
        int nhanVatBeQuanID;
        DateTime beQuanTime;
        DateTime denLongTime;
        int huaNguyen;
        DateTime lastTimeDanhNhanhGH;
        /// <summary>
        /// Two separate daily counters with no reset logic here. Any reset must come from code that
        /// assigns them.
        /// </summary>
        int phucHoiTheLucToDay;
        int phucHoiKhiLucToDay;
        public giatrithoigian()
        {
        }
        public int LuotNV
        {
            get { return luotNV; }
            set { luotNV = value; }
        }
        public int LuotNVMax
        {
            get { return luotNVMax; }
            set { luotNVMax = value; }
        }
        public int LuotTD
        {
            get { return luotTD; }
            set { luotTD = value; }
        }
        public int LuotTDMax
        {
            get { return luotTDMax; }
            set { luotTDMax = value; }
        }
        public DateTime LastTimeGetLuotNV
        {
            get { return lastTimeGetLuotNV; }
            set { lastTimeGetLuotNV = value; }
        }
        public DateTime LastTimeGetLuotTD
        {
            get { return lastTimeGetLuotTD; }
            set { lastTimeGetLuotTD = value; }
        }
        public DateTime TimeServer
        {
            get { return timeServer; }
            set { timeServer = value; }
        }
        public DateTime LayNhanVat1Time
        {
            get { return layNhanVat1Time; }
            set { layNhanVat1Time = value; }
        }
        public int LayNhanVat1Num
        {
            get { return layNhanVat1Num; }
            set { layNhanVat1Num = value; }
        }
        public DateTime LayNhanVat2Time
        {
            get { return layNhanVat2Time; }
            set { layNhanVat2Time = value; }
        }
        public DateTime LayNhanVat3Time
        {
            get { return layNhanVat3Time; }
            set { layNhanVat3Time = value; }
        }
        public int LayNVCount1
        {
            get { return layNVCount1; }
            set { layNVCount1 = value; }
        }
        public int LayNVCount2
        {
            get { return layNVCount2; }
            set { layNVCount2 = value; }
        }
        public int LayNVCount3
        {
            get { return layNVCount3; }
            set { layNVCount3 = value; }
        }
        public DateTime LastTimeLogin
        {
            get { return lastTimeLogin; }
            set { lastTimeLogin = value; }
        }
        public int LatTheBai
        {
            get { return latTheBai; }
            set { latTheBai = value; }
        }
        public int LuyenKhiType
        {
            get { return luyenKhiType; }
            set { luyenKhiType = value; }
        }
        public DateTime LuyenKhiTime
        {
            get { return luyenKhiTime; }
            set { luyenKhiTime = value; }
        }
        public int AnGaCount
        {
            get { return anGaCount; }
            set { anGaCount = value; }
        }
        public int EventOanTuTiStatus
        {
            get { return eventOanTuTiStatus; }
            set { eventOanTuTiStatus = value; }
        }
        public DateTime EventOanTuTiTime
        {
            get { return eventOanTuTiTime; }
            set { eventOanTuTiTime = value; }
        }
        public string EventOanTuTiVatPham
        {
            get { return eventOanTuTiVatPham; }
            set { eventOanTuTiVatPham = value; }
        }
        public int DenLongCount
        {
            get { return denLongCount; }
            set { denLongCount = value; }
        }

        public int NhanVatBeQuanID
        {
            get { return nhanVatBeQuanID; }
            set { nhanVatBeQuanID = value; }
        }
        public DateTime BeQuanTime
        {
            get { return beQuanTime; }
            set { beQuanTime = value; }
        }
        public DateTime DenLongTime
        {
            get { return denLongTime; }
            set { denLongTime = value; }
        }
        public int HuaNguyen
        {
            get { return huaNguyen; }
            set { huaNguyen = value; }
        }
        public DateTime LastTimeDanhNhanhGH
        {
            get { return lastTimeDanhNhanhGH; }
            set { lastTimeDanhNhanhGH = value; }
        }
        public int PhucHoiTheLucToDay
        {
            get { return phucHoiTheLucToDay; }
            set { phucHoiTheLucToDay = value; }
        }
        public int PhucHoiKhiLucToDay
        {
            get { return phucHoiKhiLucToDay; }
            set { phucHoiKhiLucToDay = value; }
        }
    }
    /// <summary>
    /// Plain record of Id, Name and Quantity, the element type of HonNhanVat.
    /// </summary>
    public class honNV
    {
        int id;
        string name = string.Empty;
        int quantity;
        public honNV()
        {
        }
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public int Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }
    }
    /// <summary>
    /// The largest per-user record. It mixes int and long counters, DateTimes, strings, a
    /// UongTraEnum value and a list, all plain storage with defaults of 0, empty string or an empty
    /// list.
    /// </summary>
    public class account
    {
        int soLuotVanTieu;
        int soLuotCuopTieu;
        int level;
        /// <summary>
        /// Exp and ExpMax are long while Level is int. Callers computing Exp against ExpMax should
        /// keep the arithmetic in long to avoid narrowing.
        /// </summary>
        long exp;
        long expMax;
        /// <summary>
        /// Bac is long but Vang is int. Moving amounts between them needs an explicit cast in one
        /// direction and can lose values above int.MaxValue (2147483647).
        /// </summary>
        long bac;
        int vang;
        int vip;
        DateTime registerTime;
        /// <summary>
        /// Has no initializer, so it holds the default of UongTraEnum until set.
        /// </summary>
        UongTraEnum loaiTra;
        int soGoiTra;
        int soLuotChonTraMienPhi;
        long soTienDaNap;
        /// <summary>
        /// Four KhauQuyet groups, each an int level and an int exp: Mau, Cong, Thu, NoiLuc. The
        /// properties expose them in pairs, and nothing links a level to its exp.
        /// </summary>
        int mauKhauQuyetLvl;
        int congKhauQuyetLvl;
        int thuKhauQuyetLvl;
        int noiLucKhauQuyetLvl;
        int mauKhauQuyetExp;
        int congKhauQuyetExp;
        int thuKhauQuyetExp;
        int noiLucKhauQuyetExp;
        int tanThuFlag;
        /// <summary>
        /// A long, unlike the other flag-named member TanThuFlag, which is an int. This class does
        /// no bit handling on either.
        /// </summary>
        long goiVipFlag;
        int doanDuCount;
        int soLuotUongTra;
        int doanDuToDayCount;
        DateTime doanDuTime;
        int caoNhanAllCount;
        string displayName = string.Empty;
        string publisherAccount = string.Empty;
        /// <summary>
        /// Starts as an empty list. The setter replaces the reference like the outer class's list
        /// properties do.
        /// </summary>
        List<DatCuocWorldCup> danhSachDatCuocWorldCup = new List<DatCuocWorldCup>();
        /// <summary>
        /// These string members start as empty strings, so a new account never returns null from
        /// them unless a setter stores null.
        /// </summary>
        string caoNhan = string.Empty;
        string thuongNhanThanBi = string.Empty;
        string nhiemVuHangNgay = string.Empty;
        int danhHieuBanTau;
        string danhHieuBatMon = string.Empty;
        string ghiChuUser = string.Empty;
        int danhHieuGameViet;

        public account()
        {
        }
        public int SoLuotVanTieu
        {
            get { return soLuotVanTieu; }
            set { soLuotVanTieu = value; }
        }
        public int SoLuotCuopTieu
        {
            get { return soLuotCuopTieu; }
            set { soLuotCuopTieu = value; }
        }
        public UongTraEnum LoaiTra
        {
            get { return loaiTra; }
            set { loaiTra = value; }
        }
        public int SoGoiTra
        {
            get { return soGoiTra; }
            set { soGoiTra = value; }
        }
        public int SoLuotChonTraMienPhi
        {
            get { return soLuotChonTraMienPhi; }
            set { soLuotChonTraMienPhi = value; }
        }
        public long SoTienDaNap
        {
            get { return soTienDaNap; }
            set { soTienDaNap = value; }
        }
        public DateTime RegisterTime
        {
            get { return registerTime; }
            set { registerTime = value; }
        }
        public int Vip
        {
            get { return vip; }
            set { vip = value; }
        }
        public int Level
        {
            get { return level; }
            set { level = value; }
        }
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }
        public string PublisherAccount
        {
            get { return publisherAccount; }
            set { publisherAccount = value; }
        }
        public long Exp
        {
            get { return exp; }
            set { exp = value; }
        }
        public long ExpMax
        {
            get { return expMax; }
            set { expMax = value; }
        }
        public long Bac
        {
            get { return bac; }
            set { bac = value; }
        }
        public int Vang
        {
            get { return vang; }
            set { vang = value; }
        }
        public int SoLuotUongTra
        {
            get { return soLuotUongTra; }
            set { soLuotUongTra = value; }
        }
        public List<DatCuocWorldCup> DanhSachDatCuocWorldCup
        {
            get { return danhSachDatCuocWorldCup; }
            set { danhSachDatCuocWorldCup = value; }
        }
        public string CaoNhan
        {
            get { return caoNhan; }
            set { caoNhan = value; }
        }
        public int DoanDuCount
        {
            get { return doanDuCount; }
            set { doanDuCount = value; }
        }
        public int DoanDuToDayCount
        {
            get { return doanDuToDayCount; }
            set { doanDuToDayCount = value; }
        }
        public DateTime DoanDuTime
        {
            get { return doanDuTime; }
            set { doanDuTime = value; }
        }
        public int CaoNhanAllCount
        {
            get { return caoNhanAllCount; }
            set { caoNhanAllCount = value; }
        }
        public int TanThuFlag
        {
            get { return tanThuFlag; }
            set { tanThuFlag = value; }
        }
        public long GoiVipFlag
        {
            get { return goiVipFlag; }
            set { goiVipFlag = value; }
        }
        public int MauKhauQuyetLvl
        {
            get { return mauKhauQuyetLvl; }
            set { mauKhauQuyetLvl = value; }
        }
        public int CongKhauQuyetLvl
        {
            get { return congKhauQuyetLvl; }
            set { congKhauQuyetLvl = value; }
        }
        public int ThuKhauQuyetLvl
        {
            get { return thuKhauQuyetLvl; }
            set { thuKhauQuyetLvl = value; }
        }
        public int NoiLucKhauQuyetLvl
        {
            get { return noiLucKhauQuyetLvl; }
            set { noiLucKhauQuyetLvl = value; }
        }
        public int MauKhauQuyetExp
        {
            get { return mauKhauQuyetExp; }
            set { mauKhauQuyetExp = value; }
        }
        public int CongKhauQuyetExp
        {
            get { return congKhauQuyetExp; }
            set { congKhauQuyetExp = value; }
        }
        public int ThuKhauQuyetExp
        {
            get { return thuKhauQuyetExp; }
            set { thuKhauQuyetExp = value; }
        }
        public int NoiLucKhauQuyetExp
        {
            get { return noiLucKhauQuyetExp; }
            set { noiLucKhauQuyetExp = value; }
        }
        public string ThuongNhanThanBi
        {
            get { return thuongNhanThanBi; }
            set { thuongNhanThanBi = value; }
        }
        public string NhiemVuHangNgay
        {
            get { return nhiemVuHangNgay; }
            set { nhiemVuHangNgay = value; }
        }
        public int DanhHieuBanTau
        {
            get { return danhHieuBanTau; }
            set { danhHieuBanTau = value; }
        }
        public string DanhHieuBatMon
        {
            get { return danhHieuBatMon; }
            set { danhHieuBatMon = value; }
        }
        public string GhiChuUser
        {
            get { return ghiChuUser; }
            set { ghiChuUser = value; }
        }
        public int DanhHieuGameViet
        {
            get { return danhHieuGameViet; }
            set { danhHieuGameViet = value; }
        }
    }
    /// <summary>
    /// Per-character record: stats, a level and exp, single-slot ids, and eight-slot id groups for
    /// orbs and kimcham. Slots are separate named ints, not arrays, so code walking them must name
    /// each of the eight.
    /// </summary>
    public class nhanvat
    {
        int id;
        string name = string.Empty;
        int level;
        /// <summary>
        /// Exp and ExpMax are long, while the stat fields Mau, Cong, Thu and noicong are int.
        /// </summary>
        long exp;
        long expMax;
        int mau;
        int cong;
        int thu;
        int noicong;
        int voCong1Level;
        int kyNgoCocLevel;
        int voCong2ID;
        int voCong3ID;
        int voCong4ID;
        int vuKhiID;
        int aoGiapID;
        int trangSucID;
        int thoiTrangID;
        int longChauID;
        int amKhiID;
        /// <summary>
        /// Eight numbered orb slots. An unset slot reads 0 because no initializer is given, unlike
        /// the -1 start used by doihinh slots.
        /// </summary>
        int orb1ID;
        int orb2ID;
        int orb3ID;
        int orb4ID;
        int orb5ID;
        int orb6ID;
        int orb7ID;
        int orb8ID;
        int uongTraTiemLuc;
        int themHonTiemLucLevel;
        /// <summary>
        /// Eight numbered kimcham slots, starting at 0 in the same way as the orb slots.
        /// </summary>
        int kimCham1ID;
        int kimCham2ID;
        int kimCham3ID;
        int kimCham4ID;
        int kimCham5ID;
        int kimCham6ID;
        int kimCham7ID;
        int kimCham8ID;
        /// <summary>
        /// The only string here besides name. Both start empty.
        /// </summary>
        string epDuyen = string.Empty;
        int epDuyenCount;
        int danDuocTiemLuc;
        int capHoangKimVoCong;
        int capHoangKimNhanVat;
        public nhanvat()
        {
        }
        /// <summary>
        /// Copies every field of the source through the public setters, one line per member, giving
        /// an independent instance. All members are value types or immutable strings, so no shared
        /// mutable state remains. A null argument throws NullReferenceException at the first read.
        /// A member added to this class is left at its default in copies unless a matching line is
        /// added here.
        /// </summary>
        public nhanvat(HTTPGetUserInfoResponse.nhanvat clone)
        {
            AmKhiID = clone.AmKhiID;
            AoGiapID = clone.AoGiapID;
            CapHoangKimNhanVat = clone.CapHoangKimNhanVat;
            CapHoangKimVoCong = clone.CapHoangKimVoCong;
            Cong = clone.Cong;
            DanDuocTiemLuc = clone.DanDuocTiemLuc;
            EpDuyen = clone.EpDuyen;
            EpDuyenCount = clone.EpDuyenCount;
            Exp = clone.Exp;
            ExpMax = clone.ExpMax;
            Id = clone.Id;
            KimCham1ID = clone.KimCham1ID;
            KimCham2ID = clone.KimCham2ID;
            KimCham3ID = clone.KimCham3ID;
            KimCham4ID = clone.KimCham4ID;
            KimCham5ID = clone.KimCham5ID;
            KimCham6ID = clone.KimCham6ID;
            KimCham7ID = clone.KimCham7ID;
            KimCham8ID = clone.KimCham8ID;
            KyNgoCocLevel = clone.KyNgoCocLevel;
            Level = clone.Level;
            LongChauID = clone.LongChauID;
            Mau = clone.Mau;
            // Reads the private field directly rather than the Name property. Access is allowed
            // within the same class, and the result is the same because the getter returns that
            // field.
            Name = clone.name;
            Noicong = clone.Noicong;
            Orb1ID = clone.Orb1ID;
            Orb2ID = clone.Orb2ID;
            Orb3ID = clone.Orb3ID;
            Orb4ID = clone.Orb4ID;
            Orb5ID = clone.Orb5ID;
            Orb6ID = clone.Orb6ID;
            Orb7ID = clone.Orb7ID;
            Orb8ID = clone.Orb8ID;
            ThemHonTiemLucLevel = clone.ThemHonTiemLucLevel;
            ThoiTrangID = clone.ThoiTrangID;
            Thu = clone.Thu;
            TrangSucID = clone.TrangSucID;
            UongTraTiemLuc = clone.UongTraTiemLuc;
            VoCong1Level = clone.VoCong1Level;
            VoCong2ID = clone.VoCong2ID;
            VoCong3ID = clone.VoCong3ID;
            VoCong4ID = clone.VoCong4ID;
            VuKhiID = clone.VuKhiID;
        }
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public int Level
        {
            get { return level; }
            set { level = value; }
        }
        public long Exp
        {
            get { return exp; }
            set { exp = value; }
        }
        public long ExpMax
        {
            get { return expMax; }
            set { expMax = value; }
        }
        public int Mau
        {
            get { return mau; }
            set { mau = value; }
        }
        public int Cong
        {
            get { return cong; }
            set { cong = value; }
        }
        public int Thu
        {
            get { return thu; }
            set { thu = value; }
        }
        public int Noicong
        {
            get { return noicong; }
            set { noicong = value; }
        }
        public int VoCong1Level
        {
            get { return voCong1Level; }
            set { voCong1Level = value; }
        }
        public int KyNgoCocLevel
        {
            get { return kyNgoCocLevel; }
            set { kyNgoCocLevel = value; }
        }
        public int VoCong2ID
        {
            get { return voCong2ID; }
            set { voCong2ID = value; }
        }
        public int VoCong3ID
        {
            get { return voCong3ID; }
            set { voCong3ID = value; }
        }
        public int VoCong4ID
        {
            get { return voCong4ID; }
            set { voCong4ID = value; }
        }
        public int VuKhiID
        {
            get { return vuKhiID; }
            set { vuKhiID = value; }
        }
        public int AoGiapID
        {
            get { return aoGiapID; }
            set { aoGiapID = value; }
        }
        public int TrangSucID
        {
            get { return trangSucID; }
            set { trangSucID = value; }
        }
        public int ThoiTrangID
        {
            get { return thoiTrangID; }
            set { thoiTrangID = value; }
        }
        public int LongChauID
        {
            get { return longChauID; }
            set { longChauID = value; }
        }
        public int AmKhiID
        {
            get { return amKhiID; }
            set { amKhiID = value; }
        }
        public int Orb1ID
        {
            get { return orb1ID; }
            set { orb1ID = value; }
        }
        public int Orb2ID
        {
            get { return orb2ID; }
            set { orb2ID = value; }
        }
        public int Orb3ID
        {
            get { return orb3ID; }
            set { orb3ID = value; }
        }
        public int Orb4ID
        {
            get { return orb4ID; }
            set { orb4ID = value; }
        }
        public int Orb5ID
        {
            get { return orb5ID; }
            set { orb5ID = value; }
        }
        public int Orb6ID
        {
            get { return orb6ID; }
            set { orb6ID = value; }
        }
        public int Orb7ID
        {
            get { return orb7ID; }
            set { orb7ID = value; }
        }
        public int Orb8ID
        {
            get { return orb8ID; }
            set { orb8ID = value; }
        }
        public int UongTraTiemLuc
        {
            get { return uongTraTiemLuc; }
            set { uongTraTiemLuc = value; }
        }
        public int ThemHonTiemLucLevel
        {
            get { return themHonTiemLucLevel; }
            set { themHonTiemLucLevel = value; }
        }
        public int KimCham1ID
        {
            get { return kimCham1ID; }
            set { kimCham1ID = value; }
        }
        public int KimCham2ID
        {
            get { return kimCham2ID; }
            set { kimCham2ID = value; }
        }
        public int KimCham3ID
        {
            get { return kimCham3ID; }
            set { kimCham3ID = value; }
        }
        public int KimCham4ID
        {
            get { return kimCham4ID; }
            set { kimCham4ID = value; }
        }
        public int KimCham5ID
        {
            get { return kimCham5ID; }
            set { kimCham5ID = value; }
        }
        public int KimCham6ID
        {
            get { return kimCham6ID; }
            set { kimCham6ID = value; }
        }
        public int KimCham7ID
        {
            get { return kimCham7ID; }
            set { kimCham7ID = value; }
        }
        public int KimCham8ID
        {
            get { return kimCham8ID; }
            set { kimCham8ID = value; }
        }
        public string EpDuyen
        {
            get { return epDuyen; }
            set { epDuyen = value; }
        }
        public int EpDuyenCount
        {
            get { return epDuyenCount; }
            set { epDuyenCount = value; }
        }
        public int DanDuocTiemLuc
        {
            get { return danDuocTiemLuc; }
            set { danDuocTiemLuc = value; }
        }
        public int CapHoangKimVoCong
        {
            get { return capHoangKimVoCong; }
            set { capHoangKimVoCong = value; }
        }
        public int CapHoangKimNhanVat
        {
            get { return capHoangKimNhanVat; }
            set { capHoangKimNhanVat = value; }
        }
    }
    /// <summary>
    /// Equipment record with its own level, enhancement values and the id of the nhanvat it is
    /// attached to. Every number starts at 0 and Name at empty.
    /// </summary>
    public class trangbi
    {
        int iD;
        string name = string.Empty;
        int level;
        int enhanceLevel;
        int equipNhanVatID;
        /// <summary>
        /// Two numbered DungLuyen levels are kept as separate ints, not as a collection.
        /// </summary>
        int dungLuyen1Level;
        int dungLuyen2Level;
        int enhanceChiSo;
        int capHoangKim;
        int chiSoThoiTrang;

        public trangbi()
        {
        }
        public int ID
        {
            get { return iD; }
            set { iD = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public int Level
        {
            get { return level; }
            set { level = value; }
        }
        public int EnhanceLevel
        {
            get { return enhanceLevel; }
            set { enhanceLevel = value; }
        }
        public int EquipNhanVatID
        {
            get { return equipNhanVatID; }
            set { equipNhanVatID = value; }
        }
        public int DungLuyen1Level
        {
            get { return dungLuyen1Level; }
            set { dungLuyen1Level = value; }
        }
        public int DungLuyen2Level
        {
            get { return dungLuyen2Level; }
            set { dungLuyen2Level = value; }
        }
        public int EnhanceChiSo
        {
            get { return enhanceChiSo; }
            set { enhanceChiSo = value; }
        }
        public int CapHoangKim
        {
            get { return capHoangKim; }
            set { capHoangKim = value; }
        }
        public int ChiSoThoiTrang
        {
            get { return chiSoThoiTrang; }
            set { chiSoThoiTrang = value; }
        }
    }
    /// <summary>
    /// Record with an id, a name, a level, an attached nhanvat id and a CapHoangKim value, each a
    /// plain int or string.
    /// </summary>
    public class vocong
    {
        int iD;
        string name = string.Empty;
        int level;
        int equipNhanVatID;
        int capHoangKim;
        public vocong()
        {
        }
        public int ID
        {
            get { return iD; }
            set { iD = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public int Level
        {
            get { return level; }
            set { level = value; }
        }
        public int EquipNhanVatID
        {
            get { return equipNhanVatID; }
            set { equipNhanVatID = value; }
        }
        public int CapHoangKim
        {
            get { return capHoangKim; }
            set { capHoangKim = value; }
        }
    }
    /// <summary>
    /// Record with a rank, an attached nhanvat id and four BoTro ints plus DanDuocTiemLuc.
    /// </summary>
    public class amkhi
    {
        int iD;
        string name = string.Empty;
        int hang;
        int equipNhanVatID;
        int boTroCong;
        int boTroThu;
        int boTroNoiLuc;
        int boTroMau;
        int danDuocTiemLuc;

        public amkhi()
        {
        }
        /// <summary>
        /// Copies all nine members from the source through the setters. A null source throws on the
        /// first line. New members must be added here or copies will leave them at their defaults.
        /// </summary>
        public amkhi(HTTPGetUserInfoResponse.amkhi akData)
        {
            ID = akData.ID;
            Name = akData.Name;
            Hang = akData.Hang;
            EquipNhanVatID = akData.EquipNhanVatID;
            BoTroCong = akData.BoTroCong;
            BoTroThu = akData.BoTroThu;
            BoTroNoiLuc = akData.BoTroNoiLuc;
            BoTroMau = akData.BoTroMau;
            DanDuocTiemLuc = akData.DanDuocTiemLuc;
        }
        public int ID
        {
            get { return iD; }
            set { iD = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public int Hang
        {
            get { return hang; }
            set { hang = value; }
        }
        public int EquipNhanVatID
        {
            get { return equipNhanVatID; }
            set { equipNhanVatID = value; }
        }
        public int BoTroCong
        {
            get { return boTroCong; }
            set { boTroCong = value; }
        }
        public int BoTroThu
        {
            get { return boTroThu; }
            set { boTroThu = value; }
        }
        public int BoTroNoiLuc
        {
            get { return boTroNoiLuc; }
            set { boTroNoiLuc = value; }
        }
        public int BoTroMau
        {
            get { return boTroMau; }
            set { boTroMau = value; }
        }
        public int DanDuocTiemLuc
        {
            get { return danDuocTiemLuc; }
            set { danDuocTiemLuc = value; }
        }
    }
    /// <summary>
    /// The richest item record: ten BoTro ints, two TiemLuc ints, a float and a DateTime.
    /// </summary>
    public class longchau
    {
        int iD;
        string name = string.Empty;
        int hang;
        /// <summary>
        /// The only float in this file's item records. Copying or comparing it is subject to normal
        /// float rounding.
        /// </summary>
        float longKhiAn;
        /// <summary>
        /// Starts at DateTime.MinValue until a setter assigns it.
        /// </summary>
        DateTime thoiGianAn;
        int equipNhanVatID;
        int boTroCong;
        int boTroThu;
        int boTroNoiLuc;
        int boTroMau;
        int boTroTranhNe;
        int boTroBaoKich;
        int boTroPhanKich;
        int boTroChinhXac;
        int boTroPhongBao;
        int boTroPhaPhan;
        int tiemLucHeSo;
        int tiemLucPhanTram;
        public longchau()
        {
        }
        /// <summary>
        /// Copies all eighteen members. The BoTro lines run in a different order from the field
        /// declarations, so checking completeness means matching names, not positions. A null
        /// source throws on the first line.
        /// </summary>
        public longchau(HTTPGetUserInfoResponse.longchau lcData)
        {
            ID = lcData.ID;
            Name = lcData.Name;
            Hang = lcData.Hang;
            LongKhiAn = lcData.LongKhiAn;
            ThoiGianAn = lcData.ThoiGianAn;
            EquipNhanVatID = lcData.EquipNhanVatID;
            BoTroCong = lcData.BoTroCong;
            BoTroThu = lcData.BoTroThu;
            BoTroNoiLuc = lcData.BoTroNoiLuc;
            BoTroMau = lcData.BoTroMau;
            BoTroBaoKich = lcData.BoTroBaoKich;
            BoTroPhongBao = lcData.BoTroPhongBao;
            BoTroPhanKich = lcData.BoTroPhanKich;
            BoTroPhaPhan = lcData.BoTroPhaPhan;
            BoTroTranhNe = lcData.BoTroTranhNe;
            BoTroChinhXac = lcData.BoTroChinhXac;
            TiemLucHeSo = lcData.TiemLucHeSo;
            TiemLucPhanTram = lcData.TiemLucPhanTram;
        }
        public int ID
        {
            get { return iD; }
            set { iD = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public int Hang
        {
            get { return hang; }
            set { hang = value; }
        }
        public float LongKhiAn
        {
            get { return longKhiAn; }
            set { longKhiAn = value; }
        }
        public DateTime ThoiGianAn
        {
            get { return thoiGianAn; }
            set { thoiGianAn = value; }
        }
        public int EquipNhanVatID
        {
            get { return equipNhanVatID; }
            set { equipNhanVatID = value; }
        }
        public int BoTroCong
        {
            get { return boTroCong; }
            set { boTroCong = value; }
        }
        public int BoTroThu
        {
            get { return boTroThu; }
            set { boTroThu = value; }
        }
        public int BoTroNoiLuc
        {
            get { return boTroNoiLuc; }
            set { boTroNoiLuc = value; }
        }
        public int BoTroMau
        {
            get { return boTroMau; }
            set { boTroMau = value; }
        }
        public int BoTroTranhNe
        {
            get { return boTroTranhNe; }
            set { boTroTranhNe = value; }
        }
        public int BoTroBaoKich
        {
            get { return boTroBaoKich; }
            set { boTroBaoKich = value; }
        }
        public int BoTroPhanKich
        {
            get { return boTroPhanKich; }
            set { boTroPhanKich = value; }
        }
        public int BoTroChinhXac
        {
            get { return boTroChinhXac; }
            set { boTroChinhXac = value; }
        }
        public int BoTroPhongBao
        {
            get { return boTroPhongBao; }
            set { boTroPhongBao = value; }
        }
        public int BoTroPhaPhan
        {
            get { return boTroPhaPhan; }
            set { boTroPhaPhan = value; }
        }
        public int TiemLucHeSo
        {
            get { return tiemLucHeSo; }
            set { tiemLucHeSo = value; }
        }
        public int TiemLucPhanTram
        {
            get { return tiemLucPhanTram; }
            set { tiemLucPhanTram = value; }
        }
    }
    /// <summary>
    /// Record for one orb with level, exp, an attached nhanvat id and ChiSoSongThuocTinh. Exp here
    /// is int, unlike the long Exp of nhanvat and account.
    /// </summary>
    public class orb
    {
        int iD;
        string name = string.Empty;
        int level;
        int equipNhanVatID;
        int exp;
        int chiSoSongThuocTinh;

        public orb()
        {
        }
        public int ID
        {
            get { return iD; }
            set { iD = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public int Level
        {
            get { return level; }
            set { level = value; }
        }
        public int EquipNhanVatID
        {
            get { return equipNhanVatID; }
            set { equipNhanVatID = value; }
        }
        public int Exp
        {
            get { return exp; }
            set { exp = value; }
        }
        public int ChiSoSongThuocTinh
        {
            get { return chiSoSongThuocTinh; }
            set { chiSoSongThuocTinh = value; }
        }
    }
    /// <summary>
    /// Consumable entry of ID, Name and Quantity. Same shape as honNV, but ID is spelled
    /// differently, so shared code must not assume one property name.
    /// </summary>
    public class vatphamtieuthu
    {
        int iD;
        string name = string.Empty;
        int quantity;

        public vatphamtieuthu()
        {
        }
        public int ID
        {
            get { return iD; }
            set { iD = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public int Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }
    }
    /// <summary>
    /// Fixed groups of numbered int members: eight Slot and eight HauCung, ten each of Thattinh,
    /// LevelThatTinh and AmTran, five each of NVLongTran and LCLongTran. Adding a position means a
    /// new field and property, not a larger array.
    /// </summary>
    public class doihinh
    {
        /// <summary>
        /// Slots start at -1 rather than 0. A new doihinh therefore reports every slot as -1 until
        /// it is assigned.
        /// </summary>
        int slot1 = -1;
        int slot2 = -1;
        int slot3 = -1;
        int slot4 = -1;
        int slot5 = -1;
        int slot6 = -1;
        int slot7 = -1;
        int slot8 = -1;
        /// <summary>
        /// Thattinh positions also start at -1.
        /// </summary>
        int thattinh1 = -1;
        int thattinh2 = -1;
        int thattinh3 = -1;
        int thattinh4 = -1;
        int thattinh5 = -1;
        int thattinh6 = -1;
        int thattinh7 = -1;
        int thattinh8 = -1;
        int thattinh9 = -1;
        int thattinh10 = -1;
        /// <summary>
        /// Levels start at 1, not 0 or -1. A fresh doihinh therefore pairs Thattinh1 = -1 with
        /// LevelThatTinh1 = 1.
        /// </summary>
        int levelThatTinh1 = 1;
        int levelThatTinh2 = 1;
        int levelThatTinh3 = 1;
        int levelThatTinh4 = 1;
        int levelThatTinh5 = 1;
        int levelThatTinh6 = 1;
        int levelThatTinh7 = 1;
        int levelThatTinh8 = 1;
        int levelThatTinh9 = 1;
        int levelThatTinh10 = 1;
        /// <summary>
        /// AmTran positions start at -1, like the Slot and Thattinh groups.
        /// </summary>
        int amtran1 = -1;
        int amtran2 = -1;
        int amtran3 = -1;
        int amtran4 = -1;
        int amtran5 = -1;
        int amtran6 = -1;
        int amtran7 = -1;
        int amtran8 = -1;
        int amtran9 = -1;
        int amtran10 = -1;
        /// <summary>
        /// NVLongTran positions start at -1.
        /// </summary>
        int nvLongTran1 = -1;
        int nvLongTran2 = -1;
        int nvLongTran3 = -1;
        int nvLongTran4 = -1;
        int nvLongTran5 = -1;
        /// <summary>
        /// LCLongTran positions have no initializer and start at 0, unlike their NVLongTran
        /// partners. A test such as LCLongTran1 == -1 is false (0 != -1) on a fresh instance, while
        /// NVLongTran1 == -1 is true.
        /// </summary>
        int lcLongTran1;
        int lcLongTran2;
        int lcLongTran3;
        int lcLongTran4;
        int lcLongTran5;
        /// <summary>
        /// Fields here use a leading underscore while the other groups use camelCase. The
        /// properties HauCung1 to HauCung8 expose them the same way, starting at -1.
        /// </summary>
        int _HauCung1 = -1;
        int _HauCung2 = -1;
        int _HauCung3 = -1;
        int _HauCung4 = -1;
        int _HauCung5 = -1;
        int _HauCung6 = -1;
        int _HauCung7 = -1;
        int _HauCung8 = -1;
        public doihinh()
        {
        }
        public int Slot1
        {
            get { return slot1; }
            set { slot1 = value; }
        }
        public int Slot2
        {
            get { return slot2; }
            set { slot2 = value; }
        }
        public int Slot3
        {
            get { return slot3; }
            set { slot3 = value; }
        }
        public int Slot4
        {
            get { return slot4; }
            set { slot4 = value; }
        }
        public int Slot5
        {
            get { return slot5; }
            set { slot5 = value; }
        }
        public int Slot6
        {
            get { return slot6; }
            set { slot6 = value; }
        }
        public int Slot7
        {
            get { return slot7; }
            set { slot7 = value; }
        }
        public int Slot8
        {
            get { return slot8; }
            set { slot8 = value; }
        }
        public int Thattinh1
        {
            get { return thattinh1; }
            set { thattinh1 = value; }
        }
        public int Thattinh2
        {
            get { return thattinh2; }
            set { thattinh2 = value; }
        }
        public int Thattinh3
        {
            get { return thattinh3; }
            set { thattinh3 = value; }
        }
        public int Thattinh4
        {
            get { return thattinh4; }
            set { thattinh4 = value; }
        }
        public int Thattinh5
        {
            get { return thattinh5; }
            set { thattinh5 = value; }
        }
        public int Thattinh6
        {
            get { return thattinh6; }
            set { thattinh6 = value; }
        }
        public int Thattinh7
        {
            get { return thattinh7; }
            set { thattinh7 = value; }
        }
        public int Thattinh8
        {
            get { return thattinh8; }
            set { thattinh8 = value; }
        }
        public int Thattinh9
        {
            get { return thattinh9; }
            set { thattinh9 = value; }
        }
        public int Thattinh10
        {
            get { return thattinh10; }
            set { thattinh10 = value; }
        }
        public int LevelThatTinh1
        {
            get { return levelThatTinh1; }
            set { levelThatTinh1 = value; }
        }
        public int LevelThatTinh2
        {
            get { return levelThatTinh2; }
            set { levelThatTinh2 = value; }
        }
        public int LevelThatTinh3
        {
            get { return levelThatTinh3; }
            set { levelThatTinh3 = value; }
        }
        public int LevelThatTinh4
        {
            get { return levelThatTinh4; }
            set { levelThatTinh4 = value; }
        }
        public int LevelThatTinh5
        {
            get { return levelThatTinh5; }
            set { levelThatTinh5 = value; }
        }
        public int LevelThatTinh6
        {
            get { return levelThatTinh6; }
            set { levelThatTinh6 = value; }
        }
        public int LevelThatTinh7
        {
            get { return levelThatTinh7; }
            set { levelThatTinh7 = value; }
        }
        public int LevelThatTinh8
        {
            get { return levelThatTinh8; }
            set { levelThatTinh8 = value; }
        }
        public int LevelThatTinh9
        {
            get { return levelThatTinh9; }
            set { levelThatTinh9 = value; }
        }
        public int LevelThatTinh10
        {
            get { return levelThatTinh10; }
            set { levelThatTinh10 = value; }
        }
        public int AmTran1
        {
            get { return amtran1; }
            set { amtran1 = value; }
        }
        public int AmTran2
        {
            get { return amtran2; }
            set { amtran2 = value; }
        }
        public int AmTran3
        {
            get { return amtran3; }
            set { amtran3 = value; }
        }
        public int AmTran4
        {
            get { return amtran4; }
            set { amtran4 = value; }
        }
        public int AmTran5
        {
            get { return amtran5; }
            set { amtran5 = value; }
        }
        public int AmTran6
        {
            get { return amtran6; }
            set { amtran6 = value; }
        }
        public int AmTran7
        {
            get { return amtran7; }
            set { amtran7 = value; }
        }
        public int AmTran8
        {
            get { return amtran8; }
            set { amtran8 = value; }
        }
        public int AmTran9
        {
            get { return amtran9; }
            set { amtran9 = value; }
        }
        public int AmTran10
        {
            get { return amtran10; }
            set { amtran10 = value; }
        }
        public int NVLongTran1
        {
            get { return nvLongTran1; }
            set { nvLongTran1 = value; }
        }
        public int NVLongTran2
        {
            get { return nvLongTran2; }
            set { nvLongTran2 = value; }
        }
        public int NVLongTran3
        {
            get { return nvLongTran3; }
            set { nvLongTran3 = value; }
        }
        public int NVLongTran4
        {
            get { return nvLongTran4; }
            set { nvLongTran4 = value; }
        }
        public int NVLongTran5
        {
            get { return nvLongTran5; }
            set { nvLongTran5 = value; }
        }
        public int LCLongTran1
        {
            get { return lcLongTran1; }
            set { lcLongTran1 = value; }
        }
        public int LCLongTran2
        {
            get { return lcLongTran2; }
            set { lcLongTran2 = value; }
        }
        public int LCLongTran3
        {
            get { return lcLongTran3; }
            set { lcLongTran3 = value; }
        }
        public int LCLongTran4
        {
            get { return lcLongTran4; }
            set { lcLongTran4 = value; }
        }
        public int LCLongTran5
        {
            get { return lcLongTran5; }
            set { lcLongTran5 = value; }
        }
        public int HauCung1
        {
            get { return _HauCung1; }
            set { _HauCung1 = value; }
        }
        public int HauCung2
        {
            get { return _HauCung2; }
            set { _HauCung2 = value; }
        }
        public int HauCung3
        {
            get { return _HauCung3; }
            set { _HauCung3 = value; }
        }
        public int HauCung4
        {
            get { return _HauCung4; }
            set { _HauCung4 = value; }
        }
        public int HauCung5
        {
            get { return _HauCung5; }
            set { _HauCung5 = value; }
        }
        public int HauCung6
        {
            get { return _HauCung6; }
            set { _HauCung6 = value; }
        }
        public int HauCung7
        {
            get { return _HauCung7; }
            set { _HauCung7 = value; }
        }
        public int HauCung8
        {
            get { return _HauCung8; }
            set { _HauCung8 = value; }
        }
    }
    /// <summary>
    /// Record with an ID, a name string and two independent counts. Property order differs from
    /// field order, which has no effect.
    /// </summary>
    public class tanchuong
    {
        int iD;
        string voCongName = string.Empty;
        int soLuongBanGoc;
        int soLuongTanChuong;

        public tanchuong()
        {
        }
        public int ID
        {
            get { return iD; }
            set { iD = value; }
        }
        public int SoLuongBanGoc
        {
            get { return soLuongBanGoc; }
            set { soLuongBanGoc = value; }
        }
        public int SoLuongTanChuong
        {
            get { return soLuongTanChuong; }
            set { soLuongTanChuong = value; }
        }
        public string VoCongName
        {
            get { return voCongName; }
            set { voCongName = value; }
        }
    }
    /// <summary>
    /// Record with a rank, a counter, accumulated points, a timestamp and seven GetRewardTop ints.
    /// </summary>
    public class luankiem
    {
        int id;
        int hang;
        int luotLk;
        int diemTichLuy;
        /// <summary>
        /// Initialized to DateTime.Now when the object is created, so it reflects local time at
        /// construction. The other DateTime members in this file start at DateTime.MinValue
        /// instead. Two luankiem objects built at different moments hold different values even if
        /// nothing else is set.
        /// </summary>
        DateTime lastTimeGetDiem = DateTime.Now;
        /// <summary>
        /// Seven separate ints for reward tiers 1000, 500, 200, 100, 50, 10 and 1. Each starts at 0
        /// and is set independently, with no ordering between tiers.
        /// </summary>
        int getRewardTop1000;
        int getRewardTop500;
        int getRewardTop200;
        int getRewardTop100;
        int getRewardTop50;
        int getRewardTop10;
        int getRewardTop1;
        public luankiem()
        {
        }
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        public int Hang
        {
            get { return hang; }
            set { hang = value; }
        }
        public int LuotLk
        {
            get { return luotLk; }
            set { luotLk = value; }
        }
        public int DiemTichLuy
        {
            get { return diemTichLuy; }
            set { diemTichLuy = value; }
        }
        public DateTime LastTimeGetDiem
        {
            get { return lastTimeGetDiem; }
            set { lastTimeGetDiem = value; }
        }
        /// <summary>
        /// Expression-bodied accessors. These behave the same as the block-bodied getters and
        /// setters elsewhere.
        /// </summary>
        public int GetRewardTop1000 { get => getRewardTop1000; set => getRewardTop1000 = value; }
        public int GetRewardTop500 { get => getRewardTop500; set => getRewardTop500 = value; }
        public int GetRewardTop200 { get => getRewardTop200; set => getRewardTop200 = value; }
        public int GetRewardTop100 { get => getRewardTop100; set => getRewardTop100 = value; }
        public int GetRewardTop50 { get => getRewardTop50; set => getRewardTop50 = value; }
        public int GetRewardTop10 { get => getRewardTop10; set => getRewardTop10 = value; }
        public int GetRewardTop1 { get => getRewardTop1; set => getRewardTop1 = value; }
    }
    /// <summary>
    /// Relationship entry whose two predicates decide its state from the Status and Confirmed
    /// properties together. All other members are auto-properties with type defaults, so TenHienThi
    /// starts as null, not empty.
    /// </summary>
    public class banbe
    {
        /// <summary>
        /// Has no member with value 0, while a new banbe's Status defaults to 0. A fresh entry
        /// therefore matches neither named member, and both predicates return false for it.
        /// </summary>
        public enum FriendStatus
        {
            BangHuu = 1, // bạn bè
            LuanKiemCuuDich = 2,
        }

        /// <summary>
        /// Values are 0, 1 and 3, with no 2. A Confirmed of 2 can still be stored through the
        /// property and matches none of the three names.
        /// </summary>
        public enum ConfirmState
        {
            Empty = 0,
            MoiKetBan = 1,
            DaXacNhan = 3,
        }

        public banbe()
        {
        }
        /// <summary>
        /// True only for the pair BangHuu (1) and DaXacNhan (3). For example, Status = BangHuu with
        /// Confirmed = MoiKetBan gives false, and Status = LuanKiemCuuDich with Confirmed =
        /// DaXacNhan also gives false.
        /// </summary>
        public bool IsFriend()
        {
            return Status == FriendStatus.BangHuu && Confirmed == ConfirmState.DaXacNhan;
        }
        /// <summary>
        /// True only for BangHuu (1) with MoiKetBan (1). It and IsFriend can never both be true,
        /// since they need different Confirmed values. Both are false for Confirmed = Empty or for
        /// Status = LuanKiemCuuDich.
        /// </summary>
        public bool IsWaitingForConfirmFriend()
        {
            return Status == FriendStatus.BangHuu && Confirmed == ConfirmState.MoiKetBan;
        }
        public int ID { get; set; }
        public int FriendId { get; set; }
        public FriendStatus Status { get; set; }
        /// <summary>
        /// Starts at DateTime.MinValue. Neither predicate looks at it, so it does not affect
        /// IsFriend.
        /// </summary>
        public DateTime ThoiGianXoa { get; set; }
        public string TenHienThi { get; set; }
        public int Level { get; set; }
        /// <summary>
        /// A byte, so it holds 0 to 255. Assigning a larger int needs an explicit cast, which wraps
        /// in an unchecked context, for example 256 becomes 0.
        /// </summary>
        public byte ChuY { get; set; }
        public ConfirmState Confirmed { get; set; }
    }
    /// <summary>
    /// Counters plus four DoiVp ints and TichLuyNapKNB. All start at 0 except ShareFB.
    /// </summary>
    public class moiruou
    {
        int moiRuouCount;
        int nhanRuouCount;
        /// <summary>
        /// Starts at -1 while every other member here starts at 0. A fresh moiruou reports ShareFB
        /// as -1.
        /// </summary>
        int shareFB = -1;
        int doiVp1;
        int doiVp2;
        int doiVp3;
        int doiVp4;
        int tichLuyNapKNB;
        public moiruou()
        {
        }
        public int MoiRuouCount
        {
            get { return moiRuouCount; }
            set { moiRuouCount = value; }
        }
        public int NhanRuouCount
        {
            get { return nhanRuouCount; }
            set { nhanRuouCount = value; }
        }
        public int ShareFB
        {
            get { return shareFB; }
            set { shareFB = value; }
        }
        public int DoiVp1
        {
            get { return doiVp1; }
            set { doiVp1 = value; }
        }
        public int DoiVp2
        {
            get { return doiVp2; }
            set { doiVp2 = value; }
        }
        public int DoiVp3
        {
            get { return doiVp3; }
            set { doiVp3 = value; }
        }
        public int DoiVp4
        {
            get { return doiVp4; }
            set { doiVp4 = value; }
        }
        public int TichLuyNapKNB
        {
            get { return tichLuyNapKNB; }
            set { tichLuyNapKNB = value; }
        }
    }
    /// <summary>
    /// Mostly string and DateTime values, plus twelve public lists of float. Most strings start
    /// empty, but two start as null.
    /// </summary>
    public class serverinfo
    {
        string ruongMayMan = string.Empty;
        /// <summary>
        /// Public field that the CountRuongMayMan property also reads and writes. Both paths reach
        /// the same storage, so a write through either is seen by the other.
        /// </summary>
        public int countRuongMayMan;
        DateTime timeHanNgoc;
        DateTime timeTyVo;
        string goiVatPham = string.Empty;
        string phieuLuuDoanDu = string.Empty;
        string lockTinhNang = string.Empty;
        DateTime ruongThachSanhTime;
        /// <summary>
        /// No initializer, so EventKhieuChienInfo returns null on a new instance, unlike the
        /// neighbouring strings, which start empty.
        /// </summary>
        string eventKhieuChienInfo;
        string eventNhatTamNhiDung = string.Empty;
        /// <summary>
        /// Also has no initializer. MiniBoss reads null until assigned.
        /// </summary>
        string miniBoss;
        string moiRuou = string.Empty;
        string bauCua = string.Empty;
        string vuongNguYen = string.Empty;
        /// <summary>
        /// Starts at DateTime.MinValue like the other DateTime members of this class.
        /// </summary>
        DateTime flappyDieuTime;
        string thanLongDaoVatPham = string.Empty;
        string kyNgoDoiVatPham = string.Empty;
        string eventWorldCup = string.Empty;
        string napXuNhanThuong = string.Empty;
        string tichLuyTieu = string.Empty;
        string eventTrungThu = string.Empty;
        string eventThuongTet = string.Empty;

        /// <summary>
        /// Twelve public fields rather than properties, six pairs of a GiapHeSo list and a HeSo
        /// list. Each starts empty. Nothing enforces equal lengths within a pair, and callers can
        /// replace or null a list directly.
        /// </summary>
        public List<float> HapHuyetGiapHeSo = new List<float>();
        public List<float> HapHuyetHeSo = new List<float>();
        public List<float> PhaChanGiapHeSo = new List<float>();
        public List<float> PhaChanHeSo = new List<float>();
        public List<float> CangKhiGiapHeSo = new List<float>();
        public List<float> CangKhiHeSo = new List<float>();
        public List<float> PhanChanGiapHeSo = new List<float>();
        public List<float> PhanChanHeSo = new List<float>();
        public List<float> KhiHuyetGiapHeSo = new List<float>();
        public List<float> KhiHuyetHeSo = new List<float>();
        public List<float> HoTheGiapHeSo = new List<float>();
        public List<float> HoTheHeSo = new List<float>();

        public serverinfo()
        {
        }
        public string RuongMayMan
        {
            get { return ruongMayMan; }
            set { ruongMayMan = value; }
        }
        /// <summary>
        /// Property view over the public countRuongMayMan field declared above.
        /// </summary>
        public int CountRuongMayMan
        {
            get { return countRuongMayMan; }
            set { countRuongMayMan = value; }
        }
        public DateTime TimeHanNgoc
        {
            get { return timeHanNgoc; }
            set { timeHanNgoc = value; }
        }
        public DateTime TimeTyVo
        {
            get { return timeTyVo; }
            set { timeTyVo = value; }
        }

        public string GoiVatPham
        {
            get { return goiVatPham; }
            set { goiVatPham = value; }
        }
        public string PhieuLuuDoanDu
        {
            get { return phieuLuuDoanDu; }
            set { phieuLuuDoanDu = value; }
        }
        public string LockTinhNang
        {
            get { return lockTinhNang; }
            set { lockTinhNang = value; }
        }
        public DateTime RuongThachSanhTime
        {
            get { return ruongThachSanhTime; }
            set { ruongThachSanhTime = value; }
        }
        public string EventKhieuChienInfo
        {
            get { return eventKhieuChienInfo; }
            set { eventKhieuChienInfo = value; }
        }
        public string EventNhatTamNhiDung
        {
            get { return eventNhatTamNhiDung; }
            set { eventNhatTamNhiDung = value; }
        }
        public string MiniBoss
        {
            get { return miniBoss; }
            set { miniBoss = value; }
        }
        public string MoiRuou
        {
            get { return moiRuou; }
            set { moiRuou = value; }
        }
        public string BauCua
        {
            get { return bauCua; }
            set { bauCua = value; }
        }
        public string VuongNguYen
        {
            get { return vuongNguYen; }
            set { vuongNguYen = value; }
        }
        public DateTime FlappyDieuTime
        {
            get { return flappyDieuTime; }
            set { flappyDieuTime = value; }
        }
        public string ThanLongDaoVatPham
        {
            get { return thanLongDaoVatPham; }
            set { thanLongDaoVatPham = value; }
        }
        public string KyNgoDoiVatPham
        {
            get { return kyNgoDoiVatPham; }
            set { kyNgoDoiVatPham = value; }
        }
        public string EventWorldCup
        {
            get { return eventWorldCup; }
            set { eventWorldCup = value; }
        }
        public string NapXuNhanThuong
        {
            get { return napXuNhanThuong; }
            set { napXuNhanThuong = value; }
        }
        public string TichLuyTieu
        {
            get { return tichLuyTieu; }
            set { tichLuyTieu = value; }
        }
        public string EventTrungThu
        {
            get { return eventTrungThu; }
            set { eventTrungThu = value; }
        }
        public string EventThuongTet
        {
            get { return eventThuongTet; }
            set { eventThuongTet = value; }
        }
    }
}
