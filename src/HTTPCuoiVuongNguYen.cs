/*
 * Holds a shared rule string QuyTacChung, a start and end DateTime, one rule string per Ngay, and
 * reward lists for each rank slot. Ngay1 and Ngay2 have five slots each and Ngay3 has three. Every
 * property is a plain get/set over a private field with no checks. Every string and list starts
 * non-null, so readers can print or iterate any member of a new instance without null tests until
 * a setter assigns null. HTTPGetTopCuoiVuongNguYenResponse carries ten Ngay1 slots, so copying
 * from it leaves Top6 to Top10 with no field to go to.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class HTTPCuoiVuongNguYen
{
	private string quyTacChung = string.Empty;
	public string QuyTacChung {
		get{ return this.quyTacChung; }
		set{ this.quyTacChung = value; }
	}
	/// <summary>
	/// Left unset, both times hold default(DateTime), which is DateTime.MinValue, so an unset time
	/// can only be told from a real one by comparing against that value.
	/// </summary>
	private DateTime thoiGianBatDau;
	public DateTime ThoiGianBatDau {
		get{ return this.thoiGianBatDau; }
		set{ this.thoiGianBatDau = value; }
	}
	private DateTime thoiGianKetThuc;
	public DateTime ThoiGianKetThuc {
		get{ return this.thoiGianKetThuc; }
		set{ this.thoiGianKetThuc = value; }
	}
	/// <summary>
	/// One rule string per Ngay, each set apart from the reward lists below, and each starts empty
	/// rather than null.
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
	/// The getter returns the stored list itself, not a copy, so adding to PtTop1Ngay1 changes this
	/// object. The setter swaps the reference without copying and accepts null.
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
	/// Ngay2 repeats the five-slot layout of Ngay1.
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
	/// Ngay3 stops at three slots and has no PtTop4Ngay3 or PtTop5Ngay3, so code that walks five
	/// ranks per Ngay must stop early for this group.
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
}
