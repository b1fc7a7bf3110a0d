/*
 * Holds three Ngay groups, each with one rule string, a reward list per rank slot and a matching
 * account entry per slot, plus an error code and message. Ngay1 has ten slots, Ngay2 five and
 * Ngay3 three, and the PtTopNNgayM and AccountTopNNgayM members share the same N and M. Every
 * string, list and account starts non-null, so any slot of a new instance can be read without null
 * checks. An empty DisplayName with SoHoaTra 0 is what an unfilled slot holds. Unlike
 * HTTPCuoiVuongNguYen it has no QuyTacChung and no start or end times.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class HTTPGetTopCuoiVuongNguYenResponse
{
	/// <summary>
	/// One ranked slot, pairing a DisplayName with an int SoHoaTra. An untouched entry holds an
	/// empty string and 0.
	/// </summary>
	public class account
	{
		/// <summary>
		/// DisplayName starts as string.Empty, not null, so it can be shown or compared directly on
		/// a new entry.
		/// </summary>
		private string displayName = string.Empty;
		public string DisplayName {
			get{ return this.displayName; }
			set{ this.displayName = value; }
		}
		/// <summary>
		/// SoHoaTra is a plain int with no range check, so negative or very large values pass
		/// through unchanged.
		/// </summary>
		private int soHoaTra;
		public int SoHoaTra {
			get{ return this.soHoaTra; }
			set{ this.soHoaTra = value; }
		}
	}
	/// <summary>
	/// The ErrorCode property is declared before its backing field, and member order inside a class
	/// has no effect on how C# compiles or resolves it.
	/// </summary>
	public HTTP_ERROR_CODE ErrorCode {
		get{ return this.errorCode; }
		set{ this.errorCode = value; }
	}
	/// <summary>
	/// Left unset, errorCode holds the HTTP_ERROR_CODE value backed by 0, since enum fields default
	/// to zero.
	/// </summary>
	private HTTP_ERROR_CODE errorCode;
	/// <summary>
	/// ErrorMsg starts as an empty string, so a reply that sets no message still returns a non-null
	/// string.
	/// </summary>
	private string errorMsg = string.Empty;
	public string ErrorMsg {
		get{ return this.errorMsg; }
		set{ this.errorMsg = value; }
	}

	/// <summary>
	/// One rule string per Ngay, no matter how many slots that Ngay has.
	/// </summary>
	private string quyTacNgay1 = string.Empty;
	public string QuyTacNgay1 {
		get{ return this.quyTacNgay1; }
		set{ this.quyTacNgay1 = value; }
	}
	private string quyTacNgay2 = string.Empty;
	public string QuyTacNgay2 {
		get{ return this.quyTacNgay2; }
		set{ this.quyTacNgay2 = value; }
	}
	private string quyTacNgay3 = string.Empty;
	public string QuyTacNgay3 {
		get{ return this.quyTacNgay3; }
		set{ this.quyTacNgay3 = value; }
	}
	/// <summary>
	/// Reward lists for Ngay1 ranks 1 to 10. Each getter returns the stored list itself, so a
	/// caller that adds to it changes this object. A setter replaces the reference without copying.
	/// </summary>
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop1Ngay1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop1Ngay1 {
		get{ return this.ptTop1Ngay1; }
		set{ this.ptTop1Ngay1 = value; }
	}
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop2Ngay1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop2Ngay1 {
		get{ return this.ptTop2Ngay1; }
		set{ this.ptTop2Ngay1 = value; }
	}
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop3Ngay1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop3Ngay1 {
		get{ return this.ptTop3Ngay1; }
		set{ this.ptTop3Ngay1 = value; }
	}
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop4Ngay1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop4Ngay1 {
		get{ return this.ptTop4Ngay1; }
		set{ this.ptTop4Ngay1 = value; }
	}
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop5Ngay1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop5Ngay1 {
		get{ return this.ptTop5Ngay1; }
		set{ this.ptTop5Ngay1 = value; }
	}
	/// <summary>
	/// Top6 to Top10 exist only for Ngay1, and HTTPCuoiVuongNguYen has no fields to receive them.
	/// </summary>
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop6Ngay1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop6Ngay1 {
		get{ return this.ptTop6Ngay1; }
		set{ this.ptTop6Ngay1 = value; }
	}

	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop7Ngay1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop7Ngay1 {
		get{ return this.ptTop7Ngay1; }
		set{ this.ptTop7Ngay1 = value; }
	}
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop8Ngay1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop8Ngay1 {
		get{ return this.ptTop8Ngay1; }
		set{ this.ptTop8Ngay1 = value; }
	}
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop9Ngay1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop9Ngay1 {
		get{ return this.ptTop9Ngay1; }
		set{ this.ptTop9Ngay1 = value; }
	}
	/// <summary>
	/// PtTop10Ngay1 ends the Ngay1 rewards. Ten lists here, five for Ngay2 and three for Ngay3 give
	/// eighteen reward lists in total.
	/// </summary>
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop10Ngay1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop10Ngay1 {
		get{ return this.ptTop10Ngay1; }
		set{ this.ptTop10Ngay1 = value; }
	}


	/// <summary>
	/// Ngay2 drops to five reward slots, so a loop written for Ngay1's ten must stop at 5 here.
	/// </summary>
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop1Ngay2 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop1Ngay2 {
		get{ return this.ptTop1Ngay2; }
		set{ this.ptTop1Ngay2 = value; }
	}
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop2Ngay2 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop2Ngay2 {
		get{ return this.ptTop2Ngay2; }
		set{ this.ptTop2Ngay2 = value; }
	}
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop3Ngay2 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop3Ngay2 {
		get{ return this.ptTop3Ngay2; }
		set{ this.ptTop3Ngay2 = value; }
	}
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop4Ngay2 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop4Ngay2 {
		get{ return this.ptTop4Ngay2; }
		set{ this.ptTop4Ngay2 = value; }
	}
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop5Ngay2 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop5Ngay2 {
		get{ return this.ptTop5Ngay2; }
		set{ this.ptTop5Ngay2 = value; }
	}



	/// <summary>
	/// Ngay3 narrows to three slots, the same layout as Ngay3 in HTTPCuoiVuongNguYen.
	/// </summary>
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop1Ngay3 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop1Ngay3 {
		get{ return this.ptTop1Ngay3; }
		set{ this.ptTop1Ngay3 = value; }
	}
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop2Ngay3 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop2Ngay3 {
		get{ return this.ptTop2Ngay3; }
		set{ this.ptTop2Ngay3 = value; }
	}
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> ptTop3Ngay3 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PtTop3Ngay3 {
		get{ return this.ptTop3Ngay3; }
		set{ this.ptTop3Ngay3 = value; }
	}
	/// <summary>
	/// Account entries use the same N and M naming as the reward lists. Each is built with its own
	/// new account, so no two slots share an object, and writing to one leaves the others
	/// unchanged.
	/// </summary>
	private HTTPGetTopCuoiVuongNguYenResponse.account accountTop1Ngay1 = new HTTPGetTopCuoiVuongNguYenResponse.account();
	public HTTPGetTopCuoiVuongNguYenResponse.account AccountTop1Ngay1 {
		get{ return this.accountTop1Ngay1; }
		set{ this.accountTop1Ngay1 = value; }
	}
	private HTTPGetTopCuoiVuongNguYenResponse.account accountTop2Ngay1 = new HTTPGetTopCuoiVuongNguYenResponse.account();
	public HTTPGetTopCuoiVuongNguYenResponse.account AccountTop2Ngay1 {
		get{ return this.accountTop2Ngay1; }
		set{ this.accountTop2Ngay1 = value; }
	}
	private HTTPGetTopCuoiVuongNguYenResponse.account accountTop3Ngay1 = new HTTPGetTopCuoiVuongNguYenResponse.account();
	public HTTPGetTopCuoiVuongNguYenResponse.account AccountTop3Ngay1 {
		get{ return this.accountTop3Ngay1; }
		set{ this.accountTop3Ngay1 = value; }
	}
	private HTTPGetTopCuoiVuongNguYenResponse.account accountTop4Ngay1 = new HTTPGetTopCuoiVuongNguYenResponse.account();
	public HTTPGetTopCuoiVuongNguYenResponse.account AccountTop4Ngay1 {
		get{ return this.accountTop4Ngay1; }
		set{ this.accountTop4Ngay1 = value; }
	}
	private HTTPGetTopCuoiVuongNguYenResponse.account accountTop5Ngay1 = new HTTPGetTopCuoiVuongNguYenResponse.account();
	public HTTPGetTopCuoiVuongNguYenResponse.account AccountTop5Ngay1 {
		get{ return this.accountTop5Ngay1; }
		set{ this.accountTop5Ngay1 = value; }
	}
	/// <summary>
	/// AccountTop6Ngay1 through AccountTop10Ngay1, like the matching reward lists, have no Ngay2 or
	/// Ngay3 counterpart.
	/// </summary>
	private HTTPGetTopCuoiVuongNguYenResponse.account accountTop6Ngay1 = new HTTPGetTopCuoiVuongNguYenResponse.account();
	public HTTPGetTopCuoiVuongNguYenResponse.account AccountTop6Ngay1 {
		get{ return this.accountTop6Ngay1; }
		set{ this.accountTop6Ngay1 = value; }
	}

	private HTTPGetTopCuoiVuongNguYenResponse.account accountTop7Ngay1 = new HTTPGetTopCuoiVuongNguYenResponse.account();
	public HTTPGetTopCuoiVuongNguYenResponse.account AccountTop7Ngay1 {
		get{ return this.accountTop7Ngay1; }
		set{ this.accountTop7Ngay1 = value; }
	}
	private HTTPGetTopCuoiVuongNguYenResponse.account accountTop8Ngay1 = new HTTPGetTopCuoiVuongNguYenResponse.account();
	public HTTPGetTopCuoiVuongNguYenResponse.account AccountTop8Ngay1 {
		get{ return this.accountTop8Ngay1; }
		set{ this.accountTop8Ngay1 = value; }
	}
	private HTTPGetTopCuoiVuongNguYenResponse.account accountTop9Ngay1 = new HTTPGetTopCuoiVuongNguYenResponse.account();
	public HTTPGetTopCuoiVuongNguYenResponse.account AccountTop9Ngay1 {
		get{ return this.accountTop9Ngay1; }
		set{ this.accountTop9Ngay1 = value; }
	}
	/// <summary>
	/// AccountTop10Ngay1 is the last Ngay1 entry. With five Ngay2 and three Ngay3 entries, that
	/// makes eighteen accounts, one for each reward list.
	/// </summary>
	private HTTPGetTopCuoiVuongNguYenResponse.account accountTop10Ngay1 = new HTTPGetTopCuoiVuongNguYenResponse.account();
	public HTTPGetTopCuoiVuongNguYenResponse.account AccountTop10Ngay1 {
		get{ return this.accountTop10Ngay1; }
		set{ this.accountTop10Ngay1 = value; }
	}


	/// <summary>
	/// Ngay2 accounts stop at rank 5, matching PtTop5Ngay2 as the last Ngay2 reward list.
	/// </summary>
	private HTTPGetTopCuoiVuongNguYenResponse.account accountTop1Ngay2 = new HTTPGetTopCuoiVuongNguYenResponse.account();
	public HTTPGetTopCuoiVuongNguYenResponse.account AccountTop1Ngay2 {
		get{ return this.accountTop1Ngay2; }
		set{ this.accountTop1Ngay2 = value; }
	}
	private HTTPGetTopCuoiVuongNguYenResponse.account accountTop2Ngay2 = new HTTPGetTopCuoiVuongNguYenResponse.account();
	public HTTPGetTopCuoiVuongNguYenResponse.account AccountTop2Ngay2 {
		get{ return this.accountTop2Ngay2; }
		set{ this.accountTop2Ngay2 = value; }
	}
	private HTTPGetTopCuoiVuongNguYenResponse.account accountTop3Ngay2 = new HTTPGetTopCuoiVuongNguYenResponse.account();
	public HTTPGetTopCuoiVuongNguYenResponse.account AccountTop3Ngay2 {
		get{ return this.accountTop3Ngay2; }
		set{ this.accountTop3Ngay2 = value; }
	}
	private HTTPGetTopCuoiVuongNguYenResponse.account accountTop4Ngay2 = new HTTPGetTopCuoiVuongNguYenResponse.account();
	public HTTPGetTopCuoiVuongNguYenResponse.account AccountTop4Ngay2 {
		get{ return this.accountTop4Ngay2; }
		set{ this.accountTop4Ngay2 = value; }
	}
	private HTTPGetTopCuoiVuongNguYenResponse.account accountTop5Ngay2 = new HTTPGetTopCuoiVuongNguYenResponse.account();
	public HTTPGetTopCuoiVuongNguYenResponse.account AccountTop5Ngay2 {
		get{ return this.accountTop5Ngay2; }
		set{ this.accountTop5Ngay2 = value; }
	}


	/// <summary>
	/// Ngay3 accounts stop at rank 3, so no property named AccountTop4Ngay3 or higher exists for
	/// code that builds names from a rank number.
	/// </summary>
	private HTTPGetTopCuoiVuongNguYenResponse.account accountTop1Ngay3 = new HTTPGetTopCuoiVuongNguYenResponse.account();
	public HTTPGetTopCuoiVuongNguYenResponse.account AccountTop1Ngay3 {
		get{ return this.accountTop1Ngay3; }
		set{ this.accountTop1Ngay3 = value; }
	}
	private HTTPGetTopCuoiVuongNguYenResponse.account accountTop2Ngay3 = new HTTPGetTopCuoiVuongNguYenResponse.account();
	public HTTPGetTopCuoiVuongNguYenResponse.account AccountTop2Ngay3 {
		get{ return this.accountTop2Ngay3; }
		set{ this.accountTop2Ngay3 = value; }
	}
	/// <summary>
	/// Like every account here, it is created at field initialization, so reading
	/// AccountTop3Ngay3.DisplayName on a new instance gives an empty string instead of throwing.
	/// </summary>
	private HTTPGetTopCuoiVuongNguYenResponse.account accountTop3Ngay3 = new HTTPGetTopCuoiVuongNguYenResponse.account();
	public HTTPGetTopCuoiVuongNguYenResponse.account AccountTop3Ngay3 {
		get{ return this.accountTop3Ngay3; }
		set{ this.accountTop3Ngay3 = value; }
	}
}
