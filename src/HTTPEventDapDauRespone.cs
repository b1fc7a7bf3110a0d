/*
 * Groups a nested dapdau counter block, a HTTPDanhSachPhanThuongResponse reward payload, and an
 * error code with its message. Both reference fields are created up front, so a new instance
 * returns no null from DapDau or DanhSachPhanThuong unless a setter assigns null.
 */
using UnityEngine;
using System;

[Serializable]
public class HTTPEventDapDauRespone
{
	public class dapdau
	{
		private int count;

		public int Count {
			get{ return this.count; }
			set{ this.count = value; }
		}

		private int todayCount;

		public int TodayCount {
			get{ return this.todayCount; }
			set{ this.todayCount = value; }
		}

		/// <summary>
		/// Max starts at 3 rather than the int default 0, so an untouched dapdau reads Max as 3.
		/// </summary>
		private int max = 3;

		public int Max {
			get{ return this.max; }
			set{ this.max = value; }
		}
	}

	private dapdau dapDau = new dapdau ();

	public dapdau DapDau {
		get{ return this.dapDau; }
		set{ this.dapDau = value; }
	}

	private HTTPDanhSachPhanThuongResponse danhSachPhanThuong = new HTTPDanhSachPhanThuongResponse ();

	public HTTPDanhSachPhanThuongResponse DanhSachPhanThuong {
		get{ return this.danhSachPhanThuong; }
		set{ this.danhSachPhanThuong = value; }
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
