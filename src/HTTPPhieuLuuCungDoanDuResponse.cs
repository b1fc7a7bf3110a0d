/*
 * Result of one PhieuLuuCungDoanDu request. It holds an error pair, updated user info, a reward
 * list response, a separate PhanThuongDatMoc list and a list of slot outcomes from ketQuaEnum.
 */
using System.Collections.Generic;

public class HTTPPhieuLuuCungDoanDuResponse
{
	/// <summary>
	/// Members number slot1 = 0 through slot8 = 7, so each value is one less than the digit in its
	/// name. Reordering the members changes every number.
	/// </summary>
	public enum ketQuaEnum {
		slot1 = 0,
		slot2,
		slot3,
		slot4,
		slot5,
		slot6,
		slot7,
		slot8
	};
		
	/// <summary>
	/// Unlike the other reference fields, this list has no initializer. PhanThuongDatMoc returns
	/// null until it is set, so readers must check for null before iterating.
	/// </summary>
	private List<HTTPDanhSachPhanThuongResponse.PhanThuong> phanThuongDatMoc;
	private HTTP_ERROR_CODE errorCode;
	private string errorMsg = string.Empty;
	private HTTPGetUserInfoResponse userInfo = new HTTPGetUserInfoResponse();
	private HTTPDanhSachPhanThuongResponse danhSachPhanThuong = new HTTPDanhSachPhanThuongResponse();
	/// <summary>
	/// KetQua starts as an empty list. Each entry is one outcome, and duplicates are allowed.
	/// </summary>
	private List<ketQuaEnum> ketQua = new List<ketQuaEnum>();
			

	public HTTPPhieuLuuCungDoanDuResponse()
	{
	}	
	
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PhanThuongDatMoc { get{return phanThuongDatMoc;} set{phanThuongDatMoc = value;} }
	public HTTP_ERROR_CODE ErrorCode { get{return errorCode;} set{ errorCode = value;} }
	public string ErrorMsg { get{return errorMsg;} set{ errorMsg = value;} }	
	public HTTPGetUserInfoResponse UserInfo{ get{return userInfo;} set{userInfo = value;} }
	public HTTPDanhSachPhanThuongResponse DanhSachPhanThuong {get{return danhSachPhanThuong;} set {danhSachPhanThuong = value;} }
	public List<ketQuaEnum> KetQua {get{return ketQua;} set{ketQua=value;} }

}
