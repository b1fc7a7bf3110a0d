/*
 * A plain settings holder whose private fields are exposed through properties that read and write
 * them without checks, so no rule holds until IsValid is called. LoaiChiSo can be set either
 * directly or by parsing text through LoaiChiSoStr.
 */
using UnityEngine;
using System;

public class KimChamCfg 
{
	private float coSo;
	private float tangTruong;
	private string codeName = string.Empty;
	private string tenHienThi = string.Empty;
	private string moTa = string.Empty;
	/// <summary>
	/// Stays PhongBao unless set, including when LoaiChiSoStr fails to parse.
	/// </summary>
	private ChiSoCoBan loaiChiSo = ChiSoCoBan.PhongBao;
	/// <summary>
	/// Defaults to 100, and IsValid never checks it.
	/// </summary>
	private int heSoRandom = 100;
	
	public KimChamCfg()
	{
	}

    public ChiSoCoBan LoaiChiSo
    {
        get
        {
            return loaiChiSo;
        }
        set
        {
            loaiChiSo = value;
        }
    }

    /// <summary>
    /// Write-only. The parse ignores case, so any casing of an enum name matches. On unknown or
    /// null text, the exception is caught and logged as a warning, and the previous type is kept.
    /// </summary>
    public string LoaiChiSoStr
    {
        set
        {
            try
            {
                loaiChiSo = (ChiSoCoBan)Enum.Parse(typeof(ChiSoCoBan), value, true);
            }
            catch (Exception e)
            {
                EGDebug.LogWarning("KimChamCfg : Error parse loaiChiSo : " + value + " " + e);
            }
        }
    }

    public int HeSoRandom
    {
        get
        {
            return heSoRandom;
        }
        set
        {
            heSoRandom = value;
        }
    }

    /// <summary>
    /// Returns false at the first failed check. Zero or negative CoSo or TangTruong fails, so 0.5
    /// and 2 pass but 0 and 2 does not.
    /// </summary>
    public bool IsValid()
    {
        if (codeName == null || codeName.Length == 0)
        {
            return false;
        }

        if (tenHienThi == null || tenHienThi.Length == 0)
        {
            return false;
        }

        if (coSo <= 0 || tangTruong <= 0)
        {
            return false;
        }

        if (moTa == null || moTa.Length == 0)
        {
            return false;
        }

        return true;
    }
	
	public string CodeName
	{
		get
		{
			return this.codeName;
		}
		set
		{
			this.codeName = value;
		}
	}
	
	public string TenHienThi
	{
		get
		{
			return this.tenHienThi;
		}
		set
		{
			this.tenHienThi = value;
		}
	}
	
	public float CoSo
	{
		get
		{
			return this.coSo;
		}
		set
		{
			this.coSo = value;
		}
	}
	
	public float TangTruong
	{
		get
		{
			return this.tangTruong;
		}
		set
		{
			this.tangTruong = value;
		}
	}
	
	public string MoTa
	{
		get
		{
			return this.moTa;
		}
		set
		{
			this.moTa = value;
		}
	}
}
