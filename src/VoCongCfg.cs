/*
 * Describes one VoCongCfg entry with up to two stat slots. Each slot is a ChiSoCoBan type with a
 * coSo/tangTruong pair, plus a type, a rank and a description. Enum fields can be set from text
 * through write-only *Str setters, which parse case-insensitively and log codeName and the text
 * when parsing fails. IsValid covers only the first slot and the descriptive fields, and
 * IsSongThuocTinh reports whether the second slot holds any value.
 */
using System;
using UnityEngine;

public class VoCongCfg
{
    private string codeName = string.Empty;
    private string tenHienThi = string.Empty;
    /// <summary>
    /// hang starts at 4, the top of the 1 to 4 range IsValid accepts.
    /// </summary>
    private int hang = 4;
    private LoaiVoCong loaiVoCong;
    private ChiSoCoBan loaiPhuTro;
    private float coSo;
    private float tangTruong;
    private ChiSoCoBan loaiPhuTro2;
    private float coSo2;
    private float tangTruong2;
    /// <summary>
    /// xacSuatRaDon defaults to 10 and soTanChuong to 4; IsValid checks neither.
    /// </summary>
    private float xacSuatRaDon = 10f;
    private string moTa = string.Empty;
    private int soTanChuong = 4;
    private int heSoRandom = 100;

    public int HeSoRandom
    {
        get { return heSoRandom; }
        set { heSoRandom = value; }
    }

    /// <summary>
    /// codeName must contain "VC_" anywhere, tenHienThi and moTa must be non-empty, hang must be 1
    /// to 4, and coSo and tangTruong must be above 0. The second slot (loaiPhuTro2, coSo2,
    /// tangTruong2) is not validated, so zero or negative values pass.
    /// </summary>
    public bool IsValid()
    {
        if (codeName == null || !codeName.Contains("VC_"))
        {
            return false;
        }

        if (tenHienThi == null || tenHienThi.Length == 0)
        {
            return false;
        }

        if (hang <= 0 || hang > 4)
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

    /// <summary>
    /// Returns false only when CoSo2 and TangTruong2 are both exactly 0. For example, CoSo2 0 with
    /// TangTruong2 0.5 gives true, and a negative value also counts as a second stat.
    /// </summary>
    public bool IsSongThuocTinh()
    {
        if (CoSo2 == 0 && TangTruong2 == 0)
        {
            return false;
        }

        return true;
    }

    public string CodeName
    {
        get { return codeName; }
        set { codeName = value; }
    }

    public string TenHienThi
    {
        get { return tenHienThi; }
        set { tenHienThi = value; }
    }

    public int Hang
    {
        get { return hang; }
        set { hang = value; }
    }

    public LoaiVoCong LoaiVoCong
    {
        get { return loaiVoCong; }
        set { loaiVoCong = value; }
    }

    /// <summary>
    /// The warning includes codeName, so setting CodeName before the string setters lets a failed
    /// parse name its entry. If CodeName is set afterwards, the log shows whatever codeName held at
    /// that moment.
    /// </summary>
    public string LoaiStr
    {
        set
        {
            try
            {
                loaiVoCong = (LoaiVoCong) Enum.Parse(typeof(LoaiVoCong), value, true);
            }
            catch (Exception ex)
            {
                EGDebug.LogWarning("VoCongCfg : Error parse LoaiVoCong : " + codeName + " : " + value + " " + ex.ToString());
            }
        }
    }

    public string LoaiPhuTroStr
    {
        set
        {
            try
            {
                loaiPhuTro = (ChiSoCoBan) Enum.Parse(typeof(ChiSoCoBan), value, true);
            }
            catch (Exception ex)
            {
                EGDebug.LogWarning("VoCongCfg : Error parse loaiPhuTro : " + codeName + " : " + value + " " + ex.ToString());
            }
        }
    }

    public ChiSoCoBan LoaiPhuTro
    {
        get { return loaiPhuTro; }
        set { loaiPhuTro = value; }
    }

    public float CoSo
    {
        get { return coSo; }
        set { coSo = value; }
    }

    public float TangTruong
    {
        get { return tangTruong; }
        set { tangTruong = value; }
    }

    /// <summary>
    /// Same parsing and logging as LoaiPhuTroStr, but it writes loaiPhuTro2; a failed parse leaves
    /// the previous second-slot type in place.
    /// </summary>
    public string LoaiPhuTroStr2
    {
        set
        {
            try
            {
                loaiPhuTro2 = (ChiSoCoBan) Enum.Parse(typeof(ChiSoCoBan), value, true);
            }
            catch (Exception ex)
            {
                EGDebug.LogWarning("VoCongCfg : Error parse loaiPhuTro2 : " + codeName + " : " + value + " " + ex.ToString());
            }
        }
    }

    public ChiSoCoBan LoaiPhuTro2
    {
        get { return loaiPhuTro2; }
        set { loaiPhuTro2 = value; }
    }

    public float CoSo2
    {
        get { return coSo2; }
        set { coSo2 = value; }
    }

    public float TangTruong2
    {
        get { return tangTruong2; }
        set { tangTruong2 = value; }
    }

    public float XacSuatRaDon
    {
        get { return xacSuatRaDon; }
        set { xacSuatRaDon = value; }
    }

    public string MoTa
    {
        get { return moTa; }
        set { moTa = value; }
    }

    public int SoTanChuong
    {
        get { return soTanChuong; }
        set { soTanChuong = value; }
    }
}
