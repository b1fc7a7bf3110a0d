/*
 * Describes one equipment entry with a rank, coSo and tangTruong values, a description and a
 * LoaiTrangBi type. IsValid checks the fields and, as a side effect, sets loai from markers in the
 * code. Loai therefore matches the code only after IsValid has run past its earlier checks.
 */
using System;
using UnityEngine;

public class TrangBiCfg
{
    private string codeName = string.Empty;
    private string tenHienThi = string.Empty;
    private int hang = 4;
    private float coSo;
    private float tangTruong;
    private float tinhLuyenTangTruong;
    private LoaiTrangBi loai;
    private string moTa = string.Empty;
    private int heSoRandom = 100;

    public int HeSoRandom
    {
        get { return heSoRandom; }
        set { heSoRandom = value; }
    }

    /// <summary>
    /// Rules: codeName, tenHienThi and moTa must be non-empty; hang must be 1 to 4; coSo and
    /// tangTruong must be above 0. tinhLuyenTangTruong and heSoRandom are not checked.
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

        // Markers are tested with Contains in the order VK_, AG_, TS_, TT_, and the first match
        // sets loai. A code with none of them fails validation and leaves loai unchanged.
        if (codeName.Contains("VK_"))
        {
            loai = LoaiTrangBi.VuKhi;
        }
        else if (codeName.Contains("AG_"))
        {
            loai = LoaiTrangBi.AoGiap;
        }
        else if (codeName.Contains("TS_"))
        {
            loai = LoaiTrangBi.TrangSuc;
        }
        else if (codeName.Contains("TT_"))
        {
            loai = LoaiTrangBi.ThoiTrang;
        }
        else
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

    public string MoTa
    {
        get { return moTa; }
        set { moTa = value; }
    }

    public LoaiTrangBi Loai
    {
        get { return loai; }
        set { loai = value; }
    }

    public float TinhLuyenTangTruong
    {
        get { return tinhLuyenTangTruong; }
        set { tinhLuyenTangTruong = value; }
    }
}
