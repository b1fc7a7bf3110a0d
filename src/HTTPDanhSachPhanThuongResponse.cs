/*
 * Defines the reward item type, its LoaiPhanThuong kind, and a response that carries a list of
 * these items with an error code, an error message and a nested user-info object.
 */
using System.Collections.Generic;


public class HTTPDanhSachPhanThuongResponse
{
	/// <summary>
	/// Values are numbered implicitly from BAC = 0, so LOAI_PHAN_THUONG_COUNT equals 12, the number
	/// of members before it. Inserting a member anywhere but the end shifts every later value,
	/// which breaks any data stored or exchanged as numbers.
	/// </summary>
	public enum LoaiPhanThuong{
		BAC = 0,
		VANG,
		TRANG_BI,
		VO_CONG,
		VAT_PHAM_TIEU_THU,
		ORB,
		HON_NHAN_VAT,
		CAO_NHAN_CHI_DIEM_SINGLE,
		KIM_CHAM,
		LONG_CHAU,
		AM_KHI,
		NGOC,
		LOAI_PHAN_THUONG_COUNT
	};
	
	public class PhanThuong
	{
		public PhanThuong()
		{
		}
		
		private LoaiPhanThuong loai;
		private string name = string.Empty;
		/// <summary>
		/// Count and Level default to 1, not 0, so an item built without setting them still counts
		/// as one item at level one.
		/// </summary>
		private int count = 1;
		private int level = 1;
		public string Name { get{return name;} set{ name = value;} }
		public int Count { get {return count;} set{ count = value;} }
		public int Level { get { return level; } set{ level = value; } }
		public LoaiPhanThuong Loai { get {return loai;} set {loai = value;} }
	}
	
	private HTTP_ERROR_CODE errorCode;
	private string errorMsg = string.Empty;
	
	/// <summary>
	/// Both public fields start non-null, so a new response has an empty list and an empty
	/// user-info object that callers can fill without creating them first.
	/// </summary>
	public List<PhanThuong> PhanThuongList = new List<PhanThuong>();
	public HTTPGetUserInfoResponse UpdateUserInfo = new HTTPGetUserInfoResponse();	
	
	public HTTPDanhSachPhanThuongResponse()
	{
	}
	
	public HTTP_ERROR_CODE ErrorCode { get{return errorCode;} set{ errorCode = value;} }
	public string ErrorMsg { get{return errorMsg;} set{ errorMsg = value;} }
}
