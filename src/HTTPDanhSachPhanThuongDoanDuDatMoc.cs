/*
 * Configuration holder for a reward table built from three integer thresholds and six reward
 * lists, plus two DateTime values. Each property reads and writes its backing field directly, with
 * no validation or cross-checks. No code here links a threshold to a particular list. Any such
 * pairing, such as DatMoc1 with PhanThuongMoc1, is left to the caller. Callers read the defaults,
 * or overwrite them through the setters, before using the table.
 */
using System;
using System.Collections.Generic;

public class HTTPDanhSachPhanThuongDoanDuDatMoc	
{
	public HTTPDanhSachPhanThuongDoanDuDatMoc()
	{
	}
	
	private DateTime thoiGianBatDau;	
	private DateTime thoiGianTonTai;
	
	/// <summary>
	/// The defaults 30, 120 and 300 rise in order, but nothing keeps that order. A setter can store
	/// any int, including zero, a negative number or a value below an earlier threshold.
	/// </summary>
	private int datMoc1 = 30;
	private int datMoc2 = 120;
	private int datMoc3 = 300;
	
	
	/// <summary>
	/// Every list starts empty rather than null, so a fresh instance can be iterated at once. The
	/// setters below can still replace a list with null, and then later reads return null.
	/// </summary>
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> phanThuongMoc1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> phanThuongMoc2 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> phanThuongMoc3 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> phanThuongTop1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> phanThuongTop2 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> phanThuongTop3 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
	
	/// <summary>
	/// Both time properties pass straight through to their fields. Nothing checks that
	/// ThoiGianBatDau comes before ThoiGianTonTai, and both stay at default(DateTime) until set.
	/// </summary>
	public DateTime ThoiGianBatDau { get{return thoiGianBatDau;} set{thoiGianBatDau = value;} }
	public DateTime ThoiGianTonTai { get{return thoiGianTonTai;} set{thoiGianTonTai = value;} }
	
	public int DatMoc1{ get{return datMoc1;} set{datMoc1 = value;} }
	public int DatMoc2{ get{return datMoc2;} set{datMoc2 = value;} }
	public int DatMoc3{ get{return datMoc3;} set{datMoc3 = value;} }
	
	
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PhanThuongMoc1 {get{return phanThuongMoc1;} set{phanThuongMoc1 = value;} }
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PhanThuongMoc2 {get{return phanThuongMoc2;} set{phanThuongMoc2 = value;} }
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PhanThuongMoc3 {get{return phanThuongMoc3;} set{phanThuongMoc3 = value;} }
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PhanThuongTop1 {get{return phanThuongTop1;} set{phanThuongTop1 = value;} }
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PhanThuongTop2 {get{return phanThuongTop2;} set{phanThuongTop2 = value;} }
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PhanThuongTop3 {get{return phanThuongTop3;} set{phanThuongTop3 = value;} }
}
