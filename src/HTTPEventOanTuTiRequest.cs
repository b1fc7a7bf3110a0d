/*
 * Holds a GiaTriXuXi choice, a Loai kind, a VatPhamSlot and VatPhamID, plus Aid and Token, all as
 * plain get/set fields.
 */
using UnityEngine;
using System;

[Serializable]
public class HTTPEventOanTuTiRequest
{
	/// <summary>
	/// The values are pinned to 0, 1 and 2. An unset XuxiGiaTri reads as BUA because BUA is the
	/// zero member.
	/// </summary>
	public enum GiaTriXuXi
	{
		BUA = 0,
		BAO = 1,
		KEO = 2

	}

	/// <summary>
	/// An unset XuXiType likewise reads as VoCong, the member with value 0.
	/// </summary>
	public enum Loai
	{
		VoCong = 0,
		TrangBi = 1
	}

	private int vatPhamSlot;

	public int VatPhamSlot {
		get{ return this.vatPhamSlot; }
		set{ this.vatPhamSlot = value; }
	}

	private int vatPhamID;

	public int VatPhamID {
		get{ return this.vatPhamID; }
		set{ this.vatPhamID = value; }
	}

	private GiaTriXuXi xuxiGiaTri;

	public GiaTriXuXi XuxiGiaTri {
		get{ return this.xuxiGiaTri; }
		set{ this.xuxiGiaTri = value; }
	}

	private int aid;

	public int Aid {
		get{ return this.aid; }
		set{ this.aid = value; }
	}

	private string token = string.Empty;

	public string Token {
		get{ return this.token; }
		set{ this.token = value; }
	}

	private Loai xuXiType;

	public Loai XuXiType {
		get{ return this.xuXiType; }
		set{ this.xuXiType = value; }
	}
}
