/*
 * Declares plain data holders for requests the client sends and responses it reads back, across
 * many game features. Most request classes carry an Aid and a Token string plus the ids the action
 * needs. Most response classes carry an ErrorCode, error text and a payload. No class holds logic
 * beyond constructors that set defaults, and every class has a public parameterless constructor.
 * Collections are mostly created empty at construction, so a holder whose fields are never filled
 * reads as empty lists rather than null, until a setter is handed null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Bundles a ranking result: reward lists in DanhSachPhanThuong, the ranked entries in DanhSachTop,
/// and the caller's own entry in MyLienMinhScore. All three start as fresh empty objects, so a
/// response that is never filled still reads without null checks.
/// </summary>
public class HTTPTopXongPhaResponse 
{
    /// <summary>
    /// Starts at HTTP_ERROR_CODE's zero value until assigned; the same holds for every errorCode
    /// field in this file.
    /// </summary>
    private HTTP_ERROR_CODE errorCode;
    private String errorMsg = String.Empty;
    /// <summary>
    /// The getter hands out this live list, not a copy, so adding to the returned list changes the
    /// response itself.
    /// </summary>
    private List<HTTPDanhSachPhanThuongResponse> danhSachPhanThuong = new List<HTTPDanhSachPhanThuongResponse>();
    private List<ThieuLamLienMinhScore> danhSachTop = new List<ThieuLamLienMinhScore>();
    /// <summary>
    /// Created here so MyLienMinhScore is non-null even when no own entry was filled; only the
    /// setter can make it null.
    /// </summary>
    private MyThieuLamLienMinhScore myLienMinhScore = new MyThieuLamLienMinhScore();        

    //-- Constructor --//
    public HTTPTopXongPhaResponse()
    {
    }
    // Getter and Setter

    public HTTP_ERROR_CODE ErrorCode
    {
        get { return this.errorCode; }
        set { this.errorCode = value; }
    }
    public String ErrorMsg
    {
        get { return this.errorMsg; }
        set { this.errorMsg = value; }
    }
    public List<HTTPDanhSachPhanThuongResponse> DanhSachPhanThuong
    {
        get { return this.danhSachPhanThuong; }
        set { this.danhSachPhanThuong = value; }
    }
    public List<ThieuLamLienMinhScore> DanhSachTop
    {
        get { return this.danhSachTop; }
        set { this.danhSachTop = value; }
    }
    public MyThieuLamLienMinhScore MyLienMinhScore
    {
        get { return this.myLienMinhScore; }
        set { this.myLienMinhScore = value; }
    }    
}

/// <summary>
/// Holds three part scores, a total, a fixed buff value and the lineup info in DoiHinhInfo.
/// </summary>
public class HTTXongPhaInfoResponse
{
    private HTTP_ERROR_CODE errorCode;
    private String errorMsg = String.Empty;    
    /// <summary>
    /// The scores start at -1 rather than 0, so a fresh object reads Score1 = -1 and TotalScore =
    /// -1 until something assigns real values. This keeps an unset score apart from a real score of
    /// 0.
    /// </summary>
    private int score1 = -1;
    private int score2 = -1;
    private int score3 = -1;
    private int totalScore = -1;
    /// <summary>
    /// Has a getter only, so outside code can read this 15 but never change it on an instance.
    /// </summary>
    private int buffPerDuyenPhan = 15;    
    private HTTPDoiHinhXongPhaInfo doiHinhInfo = new HTTPDoiHinhXongPhaInfo();
    //-- Constructor --//
    public HTTXongPhaInfoResponse()
    {               
    }
        // Getter and Setter
    public HTTP_ERROR_CODE ErrorCode
    {
        get { return this.errorCode; }
        set { this.errorCode = value; }
    }
    public String ErrorMsg
    {
        get { return this.errorMsg; }
        set { this.errorMsg = value; }
    }
    public int BuffPerDuyenPhan
    {
        get { return this.buffPerDuyenPhan; }
    }
    /// <summary>
    /// DoiHinhInfo starts as a new object, so it is non-null until a setter assigns null.
    /// </summary>
    public HTTPDoiHinhXongPhaInfo DoiHinhInfo
    {
        get { return this.doiHinhInfo; }
        set { this.doiHinhInfo = value; }
    }
    public int Score1
    {
        get { return this.score1; }
        set { this.score1 = value; }
    }
    public int Score2
    {
        get { return this.score2; }
        set { this.score2 = value; }
    }
    public int Score3
    {
        get { return this.score3; }
        set { this.score3 = value; }
    }
    public int TotalScore
    {
        get { return this.totalScore; }
        set { this.totalScore = value; }
    }
}

/// <summary>
/// Both constructors give the same defaults: GiaKNB 0, ThoiGianKetThuc as the text "1/1/001", and a
/// new empty PhanThuong. They differ only in Aid, which is 0 from the parameterless one.
/// </summary>
public class ThuongNhanInfo
{
    public ThuongNhanInfo()
    {
        this.Aid = 0;
        this.GiaKNB = 0;
        // The end time is kept as a string, not a DateTime, so any reader that needs a date must
        // parse this text itself.
        this.ThoiGianKetThuc = "1/1/001";
        this.PhanThuong = new HTTPDanhSachPhanThuongResponse.PhanThuong();
    }
    /// <summary>
    /// Repeats the parameterless constructor's defaults line by line. A new default added to one
    /// constructor must also be added here, or the two paths give different objects.
    /// </summary>
    public ThuongNhanInfo(int aid)
    {
        this.Aid = aid;
        this.GiaKNB = 0;
        this.ThoiGianKetThuc = "1/1/001";
        this.PhanThuong = new HTTPDanhSachPhanThuongResponse.PhanThuong();
    }
    public int Aid
    {
        get;
        set;
    }

    public int GiaKNB
    {
        get;
        set;
    }

    public String ThoiGianKetThuc
    {
        get;
        set;
    }

    /// <summary>
    /// Starts as a new PhanThuong from either constructor, so it is never null unless set to null.
    /// </summary>
    public HTTPDanhSachPhanThuongResponse.PhanThuong PhanThuong
    {
        get;
        set;
    }

}

/// <summary>
/// Carries only Aid and Token, with no other arguments.
/// </summary>
public class HTTPThuongNhanRequest
{
    private int aid;
    private String token = String.Empty;

    //-- Constructor --//
    public HTTPThuongNhanRequest()
    {
    }

    // Getter and Setter
    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public String Token
    {
        get { return this.token; }
        set { this.token = value; }
    }

    
}

/// <summary>
/// Wraps error fields and one reward list object, DSPT, created at construction.
/// </summary>
public class HTTPThuongNhanResponse
{
    private HTTP_ERROR_CODE errorCode;
    private String errorMsg = String.Empty;
	private HTTPDanhSachPhanThuongResponse dspt = new HTTPDanhSachPhanThuongResponse();
    //-- Constructor --//
    public HTTPThuongNhanResponse()
    {

    }
        // Getter and Setter
    public HTTP_ERROR_CODE ErrorCode
    {
        get { return this.errorCode; }
        set { this.errorCode = value; }
    }
    public String ErrorMsg
    {
        get { return this.errorMsg; }
        set { this.errorMsg = value; }
    }
    public HTTPDanhSachPhanThuongResponse DSPT
    {
        get { return this.dspt; }
        set { this.dspt = value; }
    }
}

/// <summary>
/// Besides Aid, Token and TrangBiId, carries the public list listTinhLuyenItem. Callers fill it
/// directly, since no property wraps it.
/// </summary>
public class HTTPTinhLuyenTrangBiRequest
{
    private int aid;
    private int trangBiId;
    private String token = String.Empty;
    /// <summary>
    /// A public field starting empty; an item added twice is sent twice, because a List keeps
    /// duplicates.
    /// </summary>
    public List<TinhLuyenItem> listTinhLuyenItem = new List<TinhLuyenItem>();
    
    //-- Constructor --//
    public HTTPTinhLuyenTrangBiRequest()
    {

    }

    // Getter and Setter
    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public String Token
    {
        get { return this.token; }
        set { this.token = value; }
    }
    public int TrangBiId
    {
        get { return this.trangBiId; }
        set { this.trangBiId = value; }
    }
        //inner class
    public class TinhLuyenItem
    {
        private int itemID;
        /// <summary>
        /// The count defaults to 1, so an item added without setting ItemCount counts as one unit.
        /// </summary>
        private int itemCount = 1;
        //-- Constructor --//
        public TinhLuyenItem()
        {

        }
        // Getter and Setter
        public int ItemID
        {
            get { return this.itemID; }
            set { this.itemID = value; }
        }
        public int ItemCount
        {
            get { return this.itemCount; }
            set { this.itemCount = value; }
        }
    }
}


/// <summary>
/// Carries the target TrangBiId, a NguyenLieuId, a HoaDiemId with its HoaDiemCount, and
/// LoaiThuocTinh.
/// </summary>
public class HTTPDungLuyenRequest
{
    private int aid;
    private int trangBiId;
    private int nguyenLieuId;
    private int hoaDiemId;
    private int hoaDiemCount;
    /// <summary>
    /// Starts at 1 while every other int here starts at 0, so a request built without setting
    /// LoaiThuocTinh still sends 1.
    /// </summary>
    private int loaiThuocTinh = 1;
    private String token = String.Empty;

    //-- Constructor --//
    public HTTPDungLuyenRequest()
    {

    }

    // Getter and Setter
    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public String Token
    {
        get { return this.token; }
        set { this.token = value; }
    }
    public int TrangBiId
    {
        get { return this.trangBiId; }
        set { this.trangBiId = value; }
    }
    public int NguyenLieuId
    {
        get { return this.nguyenLieuId; }
        set { this.nguyenLieuId = value; }
    }
    public int HoaDiemId
    {
        get { return this.hoaDiemId; }
        set { this.hoaDiemId = value; }
    }
    public int HoaDiemCount
    {
        get { return this.hoaDiemCount; }
        set { this.hoaDiemCount = value; }
    }
    public int LoaiThuocTinh
    {
        get { return this.loaiThuocTinh; }
        set { this.loaiThuocTinh = value; }
    }
}

/// <summary>
/// Uses public fields instead of properties. The two DateTime fields are DateTime.MinValue until
/// assigned, and ListMocThuong starts empty.
/// </summary>
public class EventTrungThu{
	public DateTime ThoiGianBatDau;
	public DateTime ThoiGianKetThuc;
	public List<MocThuong> ListMocThuong = new List<MocThuong>();
	//-- Constructor --//
    public EventTrungThu()
    {		
    }
	
	/// <summary>
	/// Pairs the int Moc with its list of PhanThuong entries; the list starts empty for each new
	/// MocThuong.
	/// </summary>
	public class MocThuong{
		public int Moc{get;set;}
		public List<HTTPDanhSachPhanThuongResponse.PhanThuong> ListPhanThuong = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
		//-- Constructor --//
		public MocThuong()
		{
		}
	}
}

public class HTTPTrungThuGetInfoRequest {
	private int aid;
    private String token = String.Empty;
    //-- Constructor --//
    public HTTPTrungThuGetInfoRequest()
    {

    }

    // Getter and Setter
    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public String Token
    {
        get { return this.token; }
        set { this.token = value; }
    }
}

/// <summary>
/// Reports two counts, CaNhanPhaoCount and LienSVPhaoCount, both 0 until assigned.
/// </summary>
public class HTTPTrungThuGetInfoResponse{
	private HTTP_ERROR_CODE errorCode;
	private int caNhanPhaoCount;
	private int lienSVPhaoCount;
    private String errorMsg = String.Empty;
    //-- Constructor --//
    public HTTPTrungThuGetInfoResponse()
    {

    }
        // Getter and Setter
    public HTTP_ERROR_CODE ErrorCode
    {
        get { return this.errorCode; }
        set { this.errorCode = value; }
    }
    public String ErrorMsg
    {
        get { return this.errorMsg; }
        set { this.errorMsg = value; }
    }

    public int CaNhanPhaoCount {
        get { return this.caNhanPhaoCount; }
        set { this.caNhanPhaoCount = value; }
    }
    public int LienSVPhaoCount {
        get { return this.lienSVPhaoCount; }
        set { this.lienSVPhaoCount = value; }
    }
}

/// <summary>
/// Carries three item ids, VoPhaoID, ThuocPhaoID and NgoiPhaoID, each 0 unless set.
/// </summary>
public class HTTPTrungThuDotPhaoRequest {
	private int aid;
	private int voPhaoID;
	private int thuocPhaoID;
	private int ngoiPhaoID;
	
    private String token = String.Empty;
    //-- Constructor --//
    public HTTPTrungThuDotPhaoRequest()
    {

    }

    // Getter and Setter
    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public String Token
    {
        get { return this.token; }
        set { this.token = value; }
    }
    
    public int VoPhaoID
    {
        get { return this.voPhaoID; }
        set { this.voPhaoID = value; }
    }
    public int ThuocPhaoID
    {
        get { return this.thuocPhaoID; }
        set { this.thuocPhaoID = value; }
    }
    public int NgoiPhaoID
    {
        get { return this.ngoiPhaoID; }
        set { this.ngoiPhaoID = value; }
    }
}

/// <summary>
/// Carries the same two counts as the get-info response plus a reward list in the public field
/// DSPT. A reader can refresh both counts and show rewards from one reply.
/// </summary>
public class HTTPTrungThuDotPhaoResponse {
	private HTTP_ERROR_CODE errorCode;
	private int caNhanPhaoCount;
	private int lienSVPhaoCount;
    private String errorMsg = String.Empty;
	/// <summary>
	/// A public field rather than a property, created non-null at construction.
	/// </summary>
	public HTTPDanhSachPhanThuongResponse DSPT = new HTTPDanhSachPhanThuongResponse();
    //-- Constructor --//
    public HTTPTrungThuDotPhaoResponse()
    {
	}
        // Getter and Setter
    public HTTP_ERROR_CODE ErrorCode
    {
        get { return this.errorCode; }
        set { this.errorCode = value; }
    }
    public String ErrorMsg
    {
        get { return this.errorMsg; }
        set { this.errorMsg = value; }
    }
	
	public int CaNhanPhaoCount {
        get { return this.caNhanPhaoCount; }
        set { this.caNhanPhaoCount = value; }
    }
    public int LienSVPhaoCount{
        get { return this.lienSVPhaoCount; }
        set { this.lienSVPhaoCount = value; }
    }

}

/// <summary>
/// Holds a list of treEm entries and eight separate reward lists, Top1 to Top8, each starting
/// empty.
/// </summary>
public class HTTPGetTopTrungThuResponse {
	private HTTP_ERROR_CODE errorCode;
	/// <summary>
	/// Nested entry type for ListTreEm, holding Aid, Server, Name and PhaoCount; Name starts as an
	/// empty string, not null.
	/// </summary>
	public class treEm{
        private int aid;
        private int server;
        private int phaoCount;
        private String name = String.Empty;
        //-- Constructor --//
        public treEm()
        {
        
        }
        // Getter and Setter
        public int Aid
        {
            get { return this.aid; }
            set { this.aid = value; }
        }
        public int Server
        {
            get { return this.server; }
            set { this.server = value; }
        }
        public String Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
        public int PhaoCount
        {
            get { return this.phaoCount; }
            set { this.phaoCount = value; }
        }
    
    }
	/// <summary>
	/// Declared after the nested class but still created at construction, so ListTreEm is empty
	/// rather than null.
	/// </summary>
	private List<treEm> listTreEm = new List<treEm>();
    private String errorMsg = String.Empty;
	/// <summary>
	/// Each numbered slot has its own list and property. Supporting a ninth slot means adding both
	/// a field and a property; no indexed collection covers them.
	/// </summary>
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top2 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top3 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top4 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top5 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top6 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top7 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top8 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    //-- Constructor --//
    public HTTPGetTopTrungThuResponse()
    {

    }
    
    public List<treEm> ListTreEm
    {
        get { return this.listTreEm; }
        set { this.listTreEm = value; }
    }
    
        // Getter and Setter
    public HTTP_ERROR_CODE ErrorCode
    {
        get { return this.errorCode; }
        set { this.errorCode = value; }
    }
    public String ErrorMsg
    {
        get { return this.errorMsg; }
        set { this.errorMsg = value; }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top1 {
        get { return this.top1; }
        set { this.top1 = value; }
    }
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top2 {
        get { return this.top2; }
        set { this.top2 = value; }
    }
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top3 {
        get { return this.top3; }
        set { this.top3 = value; }
    }
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top4 {
        get { return this.top4; }
        set { this.top4 = value; }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top5 {
        get { return this.top5; }
        set { this.top5 = value; }
    }
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top6 {
        get { return this.top6; }
        set { this.top6 = value; }
    }
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top7 {
        get { return this.top7; }
        set { this.top7 = value; }
    }
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top8 {
        get { return this.top8; }
        set { this.top8 = value; }
    }
}


/// <summary>
/// Carries two character ids, Nv1_Id and Nv2_Id, and an item id Vp_Id alongside Aid and Token.
/// </summary>
public class HTTPTRuyenExpNhanVatRequest
{
    private int aid;
    private int nv1_Id;
    private int nv2_Id;
	private int vp_Id;
	
    private String token = String.Empty;
    //-- Constructor --//
    public HTTPTRuyenExpNhanVatRequest()
    {

    }

    // Getter and Setter
    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public int Nv1_Id
    {
        get { return this.nv1_Id; }
        set { this.nv1_Id = value; }
    }
    public int Nv2_Id
    {
        get { return this.nv2_Id; }
        set { this.nv2_Id = value; }
    }
    public String Token
    {
        get { return this.token; }
        set { this.token = value; }
    }
    public int Vp_Id
    {
        get { return this.vp_Id; }
        set { this.vp_Id = value; }
    }
}

/// <summary>
/// Uses public fields. FreeCount starts at 2 on every path except the copy constructor, so new
/// HTTPTyVoInfo(7) gives Aid 7 and FreeCount 2.
/// </summary>
public class HTTPTyVoInfo
{
    public int Aid;
    public int FreeCount = 2;
    public HTTPTyVoInfo(int aid)
    {
        this.Aid = aid;
    }
    /// <summary>
    /// Leaves Aid at 0 and FreeCount at its initializer value of 2.
    /// </summary>
    public HTTPTyVoInfo()
    {
    }

    /// <summary>
    /// Copies both fields from other. The initializer first sets FreeCount to 2, then the body
    /// overwrites it with other's value. Passing null throws NullReferenceException. Both fields
    /// are ints, so the copy shares no state with the source.
    /// </summary>
    public HTTPTyVoInfo(HTTPTyVoInfo other)
    {
        this.Aid = other.Aid;
        this.FreeCount = other.FreeCount;
    }
}


/// <summary>
/// Uses public fields Index and AidLoiDai1, both 0 unless a constructor or caller sets them.
/// </summary>
public class HTTPVoDichTyVoInfo
{
    public int Index;
    public int AidLoiDai1;
    /// <summary>
    /// Sets only AidLoiDai1; Index stays 0, so callers needing a position must assign Index
    /// afterward.
    /// </summary>
    public HTTPVoDichTyVoInfo(int aid)
    {
        this.AidLoiDai1 = aid;
    }

    public HTTPVoDichTyVoInfo()
    {
    }

    /// <summary>
    /// Copies both fields from other; a null argument throws NullReferenceException.
    /// </summary>
    public HTTPVoDichTyVoInfo(HTTPVoDichTyVoInfo other)
    {
        Index = other.Index;
        AidLoiDai1 = other.AidLoiDai1;
    }
}



/// <summary>
/// Carries only Aid and Token.
/// </summary>
public class HTTPTyVoGetInfoRequest {
	private int aid;
    private String token = String.Empty;
    //-- Constructor --//
    public HTTPTyVoGetInfoRequest()
    {

    }

    // Getter and Setter
    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public String Token
    {
        get { return this.token; }
        set { this.token = value; }
    }
}

/// <summary>
/// Returns FreeCount and VoDichName alongside the error fields. VoDichName starts as an empty
/// string, so it reads empty, not null, when unset.
/// </summary>
public class HTTPTyVoGetInfoResponse {
	private HTTP_ERROR_CODE errorCode;
	private int freeCount;
    private String errorMsg = String.Empty;
    private String voDichName = String.Empty;
    //-- Constructor --//
    public HTTPTyVoGetInfoResponse()
    {

    }
        // Getter and Setter
    public HTTP_ERROR_CODE ErrorCode
    {
        get { return this.errorCode; }
        set { this.errorCode = value; }
    }
    public String ErrorMsg
    {
        get { return this.errorMsg; }
        set { this.errorMsg = value; }
    }

    public int FreeCount
    {
        get { return this.freeCount; }
        set { this.freeCount = value; }
    }
    public String VoDichName
    {
        get { return this.voDichName; }
        set { this.voDichName = value; }
    }   
}

/// <summary>
/// Same shape as the get-info request, Aid and Token only.
/// </summary>
public class HTTPTyVoRequest{
	private int aid;
    private String token = String.Empty;
    //-- Constructor --//
    public HTTPTyVoRequest()
    {

    }

    // Getter and Setter
    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public String Token
    {
        get { return this.token; }
        set { this.token = value; }
    }
    
}

/// <summary>
/// Mixes private fields behind properties with public fields for the battle replays, rewards and
/// two lineups.
/// </summary>
public class HTTPTyVoResponse {
	private HTTP_ERROR_CODE errorCode;
	private int freeCount;
    /// <summary>
    /// Public lists start empty, so a reply with no replays can still be looped over without a null
    /// check.
    /// </summary>
    public List<KetQuaTranDau> ListBattleReplay = new List<KetQuaTranDau>();
	/// <summary>
	/// Unlike the lists around it, this field has no initializer and starts null. Readers must
	/// check it before use.
	/// </summary>
	public HTTPDanhSachPhanThuongResponse DanhSachPhanThuong;
    public List<NhanVat> DoiHinhTyVo = new List<NhanVat>();
    public List<NhanVat> DoiHinhVoDich = new List<NhanVat>();
    private String errorMsg = String.Empty;
    private String voDichName = String.Empty;
    //-- Constructor --//
    public HTTPTyVoResponse()
    {

    }
        // Getter and Setter
    public HTTP_ERROR_CODE ErrorCode
    {
        get { return this.errorCode; }
        set { this.errorCode = value; }
    }
    public String ErrorMsg
    {
        get { return this.errorMsg; }
        set { this.errorMsg = value; }
    }

    public int FreeCount
    {
        get { return this.freeCount; }
        set { this.freeCount = value; }
    }
    public String VoDichName
    {
        get { return this.voDichName; }
        set { this.voDichName = value; }
    }
}

//Class Define Package Client <=> Server

public class HTTPChonTraRequest
{
    /// <summary>
    /// Carries the tea choice LoaiTra and a DaiHongBao flag; unset, they are the UongTraEnum zero
    /// value and false.
    /// </summary>
    private int aid;
    private UongTraEnum loaiTra;
    private bool daiHongBao;
    private String token = String.Empty;
    //-- Constructor --//
    public HTTPChonTraRequest()
    {

    }

    // Getter and Setter
    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public String Token
    {
        get { return this.token; }
        set { this.token = value; }
    }
    public UongTraEnum LoaiTra
    {
        get { return loaiTra; }
        set { this.loaiTra = value; }
    }
    public bool DaiHongBao
    {
        get { return daiHongBao; }
        set { this.daiHongBao = value; }
    }
}

/// <summary>
/// Carries the NhanVatId being acted on, plus Aid and Token.
/// </summary>
public class HTTPDoiDiemTiemLucUongTraRequest
{
    private int aid;
    private int nhanVatId;
    private String token = String.Empty;
    //-- Constructor --//
    public HTTPDoiDiemTiemLucUongTraRequest()
    {

    }

    // Getter and Setter
    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public String Token
    {
        get { return this.token; }
        set { this.token = value; }
    }
    public int NhanVatId
    {
        get { return this.nhanVatId; }
        set { this.nhanVatId = value; }
    }
}



public class HTTPDoiGoiTraLayBoiDuongDanRequest
{
    /// <summary>
    /// Goi1 is 0 and Goi2 is 1. Because loai has no initializer, a new request defaults to Goi1.
    /// </summary>
    public enum SoGoiTra
    {
        Goi1, Goi2
    }
    private int aid;
    private SoGoiTra loai;
    private String token = String.Empty;
    //-- Constructor --//
    public HTTPDoiGoiTraLayBoiDuongDanRequest()
    {

    }

    // Getter and Setter
    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public String Token
    {
        get { return this.token; }
        set { this.token = value; }
    }
    public SoGoiTra Loai
    {
        get { return this.loai; }
        set { this.loai = value; }
    }
}

/// <summary>
/// Both payload objects, the reward list and the user info, are created non-null at construction.
/// </summary>
public class HTTPDoiGoiTraLayBoiDuongDanResponse
{
    private HTTP_ERROR_CODE errorCode;
    private String errorMsg = String.Empty;
    private HTTPDanhSachPhanThuongResponse danhSachPhanThuong = new HTTPDanhSachPhanThuongResponse();
    /// <summary>
    /// Typed as HTTPGetUserInfoResponse, so the user info arrives in the same shape as that
    /// response type.
    /// </summary>
    private HTTPGetUserInfoResponse userInfo = new HTTPGetUserInfoResponse();
    //-- Constructor --//
    public HTTPDoiGoiTraLayBoiDuongDanResponse()
    {

    }
    // Getter and Setter
    public HTTP_ERROR_CODE ErrorCode
    {
        get { return this.errorCode; }
        set { this.errorCode = value; }
    }
    public String ErrorMsg
    {
        get { return this.errorMsg; }
        set { this.errorMsg = value; }
    }
    public HTTPDanhSachPhanThuongResponse DanhSachPhanThuong
    {
        get { return this.danhSachPhanThuong; }
        set { this.danhSachPhanThuong = value; }
    }
    public HTTPGetUserInfoResponse UserInfo
    {
        get { return this.userInfo; }
        set { this.userInfo = value; }
    }
}

/// <summary>
/// Carries the kind Loai plus two public collections: a list of character ids and a dictionary
/// keyed by string.
/// </summary>
public class HTTPUpgradeKhauQuyetRequest
{
    private int aid;
    private ChiSoCoBan loai;
    private String token = String.Empty;
    /// <summary>
    /// A List keeps duplicates and order, so the same id added twice appears twice.
    /// </summary>
    public List<int> ListNhanVat = new List<int>();
    /// <summary>
    /// Dictionary.Add throws ArgumentException on a duplicate key, while the indexer overwrites the
    /// earlier count. Callers must pick one deliberately.
    /// </summary>
    public Dictionary<String, int> ListHonNhanVat = new Dictionary<String, int>();
    //-- Constructor --//
    public HTTPUpgradeKhauQuyetRequest()
    {

    }

    // Getter and Setter
    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public String Token
    {
        get { return this.token; }
        set { this.token = value; }
    }
    public ChiSoCoBan Loai
    {
        get { return this.loai; }
        set { this.loai = value; }
    }
}

/// <summary>
/// Carries only the TrangBiId to act on, plus Aid and Token.
/// </summary>
public class HTTPUpGradeTrangBiRequest
{
    private int aid;
    private int trangBiId;
    private String token = String.Empty;

    //-- Constructor --//
    public HTTPUpGradeTrangBiRequest()
    {

    }
    // Getter and Setter
    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public String Token
    {
        get { return this.token; }
        set { this.token = value; }
    }

    public int TrangBiId
    {
        get { return this.trangBiId; }
        set { this.trangBiId = value; }
    }
}

/// <summary>
/// Carries VatPhamId, NhanVatId and ModeUpgrade; ModeUpgrade is the EUpgradeHoangKim zero value
/// until set.
/// </summary>
public class HTTPHoangKimTrangBiRequest
{
    private int aid;
    private int vatPhamId;
    private int nhanVatId;
    private EUpgradeHoangKim modeUpgrade;
    private String token = String.Empty;
    //-- Constructor --//
    public HTTPHoangKimTrangBiRequest()
    {

    }
    // Getter and Setter
    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public String Token
    {
        get { return this.token; }
        set { this.token = value; }
    }
    public int VatPhamId
    {
        get { return this.vatPhamId; }
        set { this.vatPhamId = value; }
    }
    public int NhanVatId
    {
        get { return this.nhanVatId; }
        set { this.nhanVatId = value; }
    }
    public EUpgradeHoangKim ModeUpgrade
    {
        get { return this.modeUpgrade; }
        set { this.modeUpgrade = value; }
    }
    /// <summary>
    /// An auto-property rather than one backed by an explicit field like its neighbours. It starts
    /// at 0.
    /// </summary>
    public int HoangKimVatPhamID
    {
        get;
        set;
    }
}

/// <summary>
/// Lists the TrangBiIds to act on in one request, through a public field.
/// </summary>
public class HTTPSellTrangBiRequest
{
    private int aid;
    private String token = String.Empty;
    /// <summary>
    /// A public field starting empty; an id added twice stays twice, since List does no
    /// de-duplication.
    /// </summary>
    public List<int> trangBiList = new List<int>();
    //-- Constructor --//
    public HTTPSellTrangBiRequest()
    {

    }
    // Getter and Setter
    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public String Token
    {
        get { return this.token; }
        set { this.token = value; }
    }
}

/// <summary>
/// Carries a NhanVatId and the list ListVPId.
/// </summary>
public class HTTPHoangKimNhanVatRequest
{
    private int aid;
    private int nhanVatId;
    private String token = String.Empty;
    private List<int> listVPId = new List<int>();
    //-- Constructor --//
    public HTTPHoangKimNhanVatRequest()
    {

    }
    // Getter and Setter
    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public String Token
    {
        get { return this.token; }
        set { this.token = value; }
    }
    public int NhanVatId
    {
        get { return this.nhanVatId; }
        set { this.nhanVatId = value; }
    }
    /// <summary>
    /// The setter accepts null and replaces the list created at construction.
    /// </summary>
    public List<int> ListVPId
    {
        get { return listVPId; }
        set { this.listVPId = value; }
    }
}

/// <summary>
/// Carries the target VoCongID on NhanVatID and five separate ThamNgoVoCongID slots.
/// </summary>
public class HTTPUpgradeVoCongRequest
{
    private int aid;
    private int nhanVatID;
    private int voCongID;
    /// <summary>
    /// The five slots are separate ints, not a list, so an unused slot is sent as 0.
    /// </summary>
    private int thamNgoVoCongID1;
    private int thamNgoVoCongID2;
    private int thamNgoVoCongID3;
    private int thamNgoVoCongID4;
    private int thamNgoVoCongID5;
    private String token = String.Empty;
    //-- Constructor --//
    public HTTPUpgradeVoCongRequest()
    {
        
    }
        // Getter and Setter
    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public String Token
    {
        get { return this.token; }
        set { this.token = value; }
    }
    public int NhanVatID
    {
        get { return this.nhanVatID; }
        set { this.nhanVatID = value; }
    }
    public int VoCongID
    {
        get { return this.voCongID; }
        set { this.voCongID = value; }
    }
    public int ThamNgoVoCongID1
    {
        get { return this.thamNgoVoCongID1; }
        set { this.thamNgoVoCongID1 = value; }
    }
    public int ThamNgoVoCongID2
    {
        get { return this.thamNgoVoCongID2; }
        set { this.thamNgoVoCongID2 = value; }
    }
    public int ThamNgoVoCongID3
    {
        get { return this.thamNgoVoCongID3; }
        set { this.thamNgoVoCongID3 = value; }
    }
    public int ThamNgoVoCongID4
    {
        get { return this.thamNgoVoCongID4; }
        set { this.thamNgoVoCongID4 = value; }
    }
    public int ThamNgoVoCongID5
    {
        get { return this.thamNgoVoCongID5; }
        set { this.thamNgoVoCongID5 = value; }
    }
}

/// <summary>
/// Alongside Vp_Id, carries BuyVatPhamName, which starts as an empty string rather than null.
/// </summary>
public class HTTPUseVatPhamTangLuotRequest
{
    private int aid;
    private int vp_Id;
    private String token = String.Empty;
    private String buyVatPhamName = String.Empty;
    //-- Constructor --//
    public HTTPUseVatPhamTangLuotRequest()
    {

    }

    // Getter and Setter
    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public int Vp_Id
    {
        get { return this.vp_Id; }
        set { this.vp_Id = value; }
    }
    public String Token
    {
        get { return this.token; }
        set { this.token = value; }
    }
    public String BuyVatPhamName
    {
        get { return this.buyVatPhamName; }
        set { this.buyVatPhamName = value; }
    }
}

/// <summary>
/// Carries a Vp_Id with Aid and Token; unlike the class below it, it has no Slot.
/// </summary>
public class HTTPOpenThatTinhTranSlot
{
    private int aid;
    private int vp_Id;
    private String token = String.Empty;
    //-- Constructor --//
    public HTTPOpenThatTinhTranSlot()
    {

    }

    // Getter and Setter
    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public int Vp_Id
    {
        get { return this.vp_Id; }
        set { this.vp_Id = value; }
    }
    public String Token
    {
        get { return this.token; }
        set { this.token = value; }
    }
}

/// <summary>
/// Adds a Slot number to the same fields as the open-slot request; Slot is 0 unless set.
/// </summary>
public class HTTPUpgradeThatTinhTranSlot
{
    private int aid;
    private int vp_Id;
    private int slot;
    private String token = String.Empty;
    //-- Constructor --//
    public HTTPUpgradeThatTinhTranSlot()
    {

    }

    // Getter and Setter
    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public String Token
    {
        get { return this.token; }
        set { this.token = value; }
    }
    public int Vp_Id
    {
        get { return this.vp_Id; }
        set { this.vp_Id = value; }
    }
    public int Slot
    {
        get { return this.slot; }
        set { this.slot = value; }
    }
}

/// <summary>
/// Has no Aid or Token, only Username and ServerID; Username starts as an empty string.
/// </summary>
public class HTTPUserAppedServerRequest
{
    private int serverID;
    private String username = String.Empty;
    //-- Constructor --//
    public HTTPUserAppedServerRequest()
    {

    }
        // Getter and Setter
    public String Username
    {
        get { return this.username; }
        set { this.username = value; }
    }
    public int ServerID
    {
        get { return this.serverID; }
        set { this.serverID = value; }
    }
}

/// <summary>
/// Names its error text ErrorMessage instead of ErrorMsg. Code that reads error text by property
/// name must handle this class separately.
/// </summary>
public class HTTPUserAppendServerResponse
{
    private HTTP_ERROR_CODE errorCode;
    private String errorMessage = String.Empty;
    //-- Constructor --//
    public HTTPUserAppendServerResponse()
    {

    }
        // Getter and Setter
    public HTTP_ERROR_CODE ErrorCode
    {
        get { return this.errorCode; }
        set { this.errorCode = value; }
    }
    public String ErrorMessage
    {
        get { return this.errorMessage; }
        set { this.errorMessage = value; }
    }
}


/// <summary>
/// Carries only Aid and Token; Token starts as an empty string, not null.
/// </summary>
public class HTTPGetVanTieuInfoRequest
{
    private int aid;
    private String token = String.Empty;
    //-- Constructor --//
    public HTTPGetVanTieuInfoRequest()
    {

    }

    // Getter and Setter
    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public String Token
    {
        get { return this.token; }
        set { this.token = value; }
    }
}
