/*
 * Holds one config entry: names, description, grade Hang, the basic stat LoaiPhuTro, base and
 * growth values, HeSoRandom and GiaChanNguyen. IsValid rejects incomplete entries, and
 * LoaiPhuTroStr lets a loader set LoaiPhuTro from text.
 */
using System;
using Object = UnityEngine.Object;

public class ChanKhiCfg
{
    int giaChanNguyen = 9999;
    public int GiaChanNguyen
    {
        get { return giaChanNguyen; }
        set { giaChanNguyen = value; }
    }

    string codeName = string.Empty;
    public string CodeName
    {
        get { return codeName; }
        set { codeName = value; }
    }

    string tenHienThi = string.Empty;
    public string TenHienThi
    {
        get { return tenHienThi; }
        set { tenHienThi = value; }
    }

    string moTa = string.Empty;
    public string MoTa
    {
        get { return moTa; }
        set { moTa = value; }
    }

    int hang = 0;
    public int Hang
    {
        get { return hang; }
        set { hang = value; }
    }

    ChiSoCoBan loaiPhuTro = ChiSoCoBan.Cong;
    public ChiSoCoBan LoaiPhuTro
    {
        get { return loaiPhuTro; }
        set { loaiPhuTro = value; }
    }

    /// <summary>
    /// Write-only. It parses a ChiSoCoBan name ignoring case, and numeric text parses too. On
    /// failure it logs a warning and keeps the previous value, which is Cong by default.
    /// </summary>
    public string LoaiPhuTroStr
    {
        set
        {
            try
            {
                loaiPhuTro = (ChiSoCoBan)Enum.Parse(typeof(ChiSoCoBan), value, true);
            }
            catch (Exception e)
            {
                EGDebug.LogWarning("NhanVatCfg : Error parse loaiXuatThan : " + value + " " + e.ToString());
            }
        }
    }

    int coSo = 0;
    public int CoSo
    {
        get { return coSo; }
        set { coSo = value; }
    }

    int tangTruong = 0;
    public int TangTruong
    {
        get { return tangTruong; }
        set { tangTruong = value; }
    }

    int heSoRandom = 100;
    public int HeSoRandom
    {
        get { return heSoRandom; }
        set { heSoRandom = value; }
    }

    public ChanKhiCfg() { }

    /// <summary>
    /// Strings must be non-empty and Hang, CoSo and TangTruong nonzero. GiaChanNguyen, HeSoRandom
    /// and LoaiPhuTro are not checked.
    /// </summary>
    public bool IsValid()
    {
        if (codeName.Length == 0 || tenHienThi.Length == 0 || moTa.Length == 0)
        {
            return false;
        }
        if (hang == 0 || coSo == 0 || tangTruong == 0)
        {
            return false;
        }
        return true;
    }
}
