/*
 * Groups a HTTPDanhSachPhanThuongResponse reward payload, a KetQuaTranDau result, and an error
 * code with its message. Both nested objects are built at field initialization, so PhanThuong and
 * KetQuaTranDau are non-null on any new instance until a setter replaces them.
 */
using UnityEngine;
using System;

[Serializable]
public class HTTPEventOanTuTiDanhCuopResponse
{
	private HTTPDanhSachPhanThuongResponse phanThuong = new HTTPDanhSachPhanThuongResponse ();

	public HTTPDanhSachPhanThuongResponse PhanThuong {
		get{ return this.phanThuong; }
		set{ this.phanThuong = value; }
	}

	private KetQuaTranDau ketQuaTranDau = new KetQuaTranDau ();

	public KetQuaTranDau KetQuaTranDau {
		get{ return this.ketQuaTranDau; }
		set{ this.ketQuaTranDau = value; }
	}

	private HTTP_ERROR_CODE errorCode;

	public HTTP_ERROR_CODE ErrorCode {
		get{ return this.errorCode; }
		set{ this.errorCode = value; }
	}

	private string errorMsg = string.Empty;

	public string ErrorMsg {
		get{ return this.errorMsg; }
		set{ this.errorMsg = value; }
	}
}
