/*
 * Request and response types for BangChien calls, keyed by Aid and Token plus ids such as
 * LienMinhID, ServerID and TranDauID. Several classes expose one value twice: as a public
 * lowercase field and as a PascalCase property over it, so writing either one changes both. Nested
 * info objects (HTTPBoTranBangChienInfo, HTTPGiaiDauBangChienInfo, HTTPGetUserInfoResponse) are
 * created at construction, while the DanhSachDoiHinh list is not. BCQLInfo copies a BCQuanLenhInfo
 * entry into short-named properties.
 */
using System.Collections.Generic;

// Yêu cầu nạp quân lệnh bảng chiến
public class HTTPNopQuanLenhBangChienRequest
{
    public int Aid { get; set; }
	public string Token { get; set; }
	/// <summary>
	/// These public fields back LienMinhID, QuanLenhID and PhaQuanLenhID below, so setting a field
	/// or its property has the same effect.
	/// </summary>
	public int lienMinhID;
	public int quanLenhID;
	public int phaQuanLenhID;
    public int LienMinhID {
        get {
            return this.lienMinhID;
        }
        set {
            this.lienMinhID = value;
        }
    }
    public int QuanLenhID {
        get {
            return this.quanLenhID;
        }
        set {
            this.quanLenhID = value;
        }
    }
    public int PhaQuanLenhID {
        get {
            return this.phaQuanLenhID;
        }
        set {
            this.phaQuanLenhID = value;
        }
    }
}   

// Nhận được
public class HTTPNopQuanLenhBangChienResponse
{
	/// <summary>
	/// Both objects are created eagerly, so BoTranBangChien and UpdateUserInfo read as non-null
	/// until replaced.
	/// </summary>
	public HTTPBoTranBangChienInfo boTranBangChien = new HTTPBoTranBangChienInfo();
	public HTTPGetUserInfoResponse UpdateUserInfo = new HTTPGetUserInfoResponse();
	public HTTP_ERROR_CODE ErrorCode { get; set; }
	public string ErrorMsg { get; set; }
	public HTTPBoTranBangChienInfo BoTranBangChien {
		get {
			return this.boTranBangChien;
		}
		set {
			this.boTranBangChien = value;
		}
	}
}

public class HTTPTranDauBangChienRequest
{
	public int Aid { get; set; }
	public string Token { get; set; }
    public int ServerID { get; set; }
    public int TranDauID { get; set; }
	public int Hang { get; set; }
}

public class HTTPDoiHinhTranBangChienRequest
{
	public int Aid { get; set; }
	public string Token { get; set; }
    public int ServerID { get; set; }
    public int TranDauID { get; set; }
	public int LienMinhID { get; set; }
	public int Hang { get; set; }
}

public class HTTPDoiHinhTranBangChienResponse
{
    public HTTP_ERROR_CODE ErrorCode { get; set; }
    public string ErrorMsg { get; set; }
    /// <summary>
    /// Has no initializer, so it is null until assigned; check it before iterating.
    /// </summary>
    public List<HTTPDoiHinhDoiThuResponse> DanhSachDoiHinh { get; set; }
}

public class HTTPBoTranBangChienRequest
{
	public int Aid {get; set;}
	public string Token {get; set;}
	public int lienMinhID;
	/// <summary>
	/// The request carries a full HTTPBoTranBangChienInfo, the same type the responses in this file
	/// return, and it starts as a new empty instance.
	/// </summary>
	public HTTPBoTranBangChienInfo boTranBangChien = new HTTPBoTranBangChienInfo();
	public HTTPBoTranBangChienInfo BoTranBangChien {
		get {
			return this.boTranBangChien;
		}
		set {
			this.boTranBangChien = value;
		}
	}
	public int LienMinhID {
		get {
			return this.lienMinhID;
		}
		set {
			this.lienMinhID = value;
		}
	}
}

public class HTTPBoTranBangChienResponse
{
	public HTTPBoTranBangChienInfo boTranBangChien = new HTTPBoTranBangChienInfo();
	public HTTP_ERROR_CODE ErrorCode { get; set; }
	public string ErrorMsg { get; set; }
	public HTTPBoTranBangChienInfo BoTranBangChien {
		get {
			return this.boTranBangChien;
		}
		set {
			this.boTranBangChien = value;
		}
	}
}

public class HTTPGetInfoBangChienRequest
{
	public int Aid { get; set; }
	public string Token { get; set; }
    public int ServerID { get; set; }
	public int lienMinhID;
    public int LienMinhID
    {
        get
        {
            return this.lienMinhID;
        }
        set
        {
            this.lienMinhID = value;
        }
    }
}

public class HTTPGetInfoBangChienResponse
{
	/// <summary>
	/// Defaults to DateTime.MinValue when the response never sets it.
	/// </summary>
	private System.DateTime timeBangChien;
	/// <summary>
	/// Private and reachable only through GiaiBangChien, unlike boTranBangChien, which is also
	/// exposed as a public field.
	/// </summary>
	private HTTPGiaiDauBangChienInfo giaiBangChien = new HTTPGiaiDauBangChienInfo();
	public HTTPBoTranBangChienInfo boTranBangChien = new HTTPBoTranBangChienInfo();
	public HTTP_ERROR_CODE ErrorCode { get; set; }
	public string ErrorMsg { get; set; }
	public System.DateTime TimeBangChien {
		get {
			return this.timeBangChien;
		}
		set {
			this.timeBangChien = value;
		}
	}
	public HTTPGiaiDauBangChienInfo GiaiBangChien {
		get {
			return this.giaiBangChien;
		}
		set {
			this.giaiBangChien = value;
		}
	}
	public HTTPBoTranBangChienInfo BoTranBangChien {
		get {
			return this.boTranBangChien;
		}
		set {
			this.boTranBangChien = value;
		}
	}
}

/// <summary>
/// Each property is filled from the matching BCQuanLenhInfo member by the copy constructor below.
/// </summary>
public class BCQLInfo
{
	/// <summary>
	/// Sets N to an empty string rather than null, and sets A, Q and P to 0.
	/// </summary>
	public BCQLInfo() {
		N = string.Empty;
		A = 0;
		Q = 0;
		P = 0;
	}
	
	/// <summary>
	/// Copies Name to N, Aid to A, PhaQuanLenh to P and QuanLenh to Q. Passing null for clone
	/// throws NullReferenceException on the first read.
	/// </summary>
	public BCQLInfo(HTTPBoTranBangChienInfo.BCQuanLenhInfo clone) {
		N = clone.Name;
		A = clone.Aid;
		P = clone.PhaQuanLenh;
		Q = clone.QuanLenh;
	}
	
	public string N { get; set; }

	public int A { get; set; }

	public int Q { get; set; }

	public int P { get; set; }
}
