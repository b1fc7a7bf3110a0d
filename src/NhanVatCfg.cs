/*
 * Describes one character entry: code, display name, rank, base and growth values for four stats,
 * a description, an optional KinhMachCfg, a list of NhanVatDuyenPhanCfg entries and a HuaNguyen
 * reference. Enum fields can also be set from text through write-only *Str setters. These parse
 * case-insensitively, and on failure they log and keep the previous value. IsValid checks the
 * entry's own fields and its cross-references in ConfigManager.instance: voCongCfgs for the
 * default skill code, plus one of three tables per duyen phan entry. Those tables must therefore
 * be loaded before it runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NhanVatCfg
{
    private string codeName = string.Empty;
    private string tenHienThi = string.Empty;
    /// <summary>
    /// hang starts at 4, inside the 1 to 4 range IsValid accepts, so an entry that never sets it
    /// still passes that check.
    /// </summary>
    private int hang = 4;
    private string voCongMacDinh = string.Empty;
    private float mauCoSo;
    private float mauTangTruong;
    private float congCoSo;
    private float congTangTruong;
    private float thuCoSo;
    private float thuTangTruong;
    private float noiLucCoSo;
    private float noiLucTangTruong;
    private string moTa = string.Empty;
    private ChiSoCoBan loaiXuatThan = ChiSoCoBan.PhongBao;
    private int chiSoXuatThanCoSo;
    private int chiSoXuatThanTangTruong;
    /// <summary>
    /// heSoExp defaults to 1.0 and heSoRandom to 100; IsValid checks neither.
    /// </summary>
    private float heSoExp = 1.0f;
    private int sex;
    /// <summary>
    /// kinhMach starts null and IsValid does not check it, so readers of KinhMach must allow for
    /// null.
    /// </summary>
    private KinhMachCfg kinhMach;
    private List<NhanVatDuyenPhanCfg> duyenPhan = new List<NhanVatDuyenPhanCfg>();
    private int heSoRandom = 100;
    /// <summary>
    /// An empty huaNguyen is treated by IsValid as having no reference, so the lookup is skipped.
    /// </summary>
    private String huaNguyen = String.Empty;

    public class KinhMachCfg
    {
        /// <summary>
        /// ViTri is a public field rather than a property, and its strings are not validated
        /// anywhere in this class.
        /// </summary>
        public List<string> ViTri = new List<string>();
    }

    public class NhanVatDuyenPhanCfg
    {
        private LoaiDuyenPhan loaiDuyenPhan;
        private ChiSoCoBan loaiPhuTro;
        private List<string> doiTuong = new List<string>();
        /// <summary>
        /// heSo defaults to 20, and IsValid requires it to be above 0.
        /// </summary>
        private float heSo = 20.0f;
        private string tenHienThi;

        public NhanVatDuyenPhanCfg()
        {
        }

        /// <summary>
        /// Makes DoiTuong a new list holding the same strings, so adding or removing targets on the
        /// copy leaves the source unchanged. The other fields are enums, a float or a string, so
        /// plain assignment is enough.
        /// </summary>
        public NhanVatDuyenPhanCfg(NhanVatDuyenPhanCfg newDuyenPhan)
        {
            DoiTuong = new List<string>(newDuyenPhan.DoiTuong);
            HeSo = newDuyenPhan.HeSo;
            LoaiDuyenPhan = newDuyenPhan.LoaiDuyenPhan;

            LoaiPhuTro = newDuyenPhan.LoaiPhuTro;
            TenHienThi = newDuyenPhan.TenHienThi;
        }

        public LoaiDuyenPhan LoaiDuyenPhan
        {
            get { return loaiDuyenPhan; }
            set { loaiDuyenPhan = value; }
        }

        public List<string> DoiTuong
        {
            get { return doiTuong; }
            set { doiTuong = value; }
        }

        public ChiSoCoBan LoaiPhuTro
        {
            get { return loaiPhuTro; }
            set { loaiPhuTro = value; }
        }

        public float HeSo
        {
            get { return heSo; }
            set { heSo = value; }
        }

        public string TenHienThi
        {
            get { return tenHienThi; }
            set { tenHienThi = value; }
        }

        /// <summary>
        /// Write-only: parses the text case-insensitively into loaiDuyenPhan, so "cungdoi" sets
        /// CungDoi. An unknown name makes Enum.Parse throw; the exception is logged and the
        /// previous value stays.
        /// </summary>
        public string LoaiDuyenPhanStr
        {
            set
            {
                try
                {
                    loaiDuyenPhan = (LoaiDuyenPhan) Enum.Parse(typeof(LoaiDuyenPhan), value, true);
                }
                catch (Exception ex)
                {
                    EGDebug.LogWarning("NhanVatCfg : Error parse loaiDuyenPhan : " + value + " " + ex.ToString());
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
                    EGDebug.LogWarning("NhanVatCfg : Error parse loaiPhuTro : " + value + " " + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Checks each DoiTuong string against the table that matches loaiDuyenPhan: nhanVatCfgs
        /// for CungDoi, trangBiCfgs for TrangBiPhuThuong and voCongCfgs for TrangBiVoCong. For any
        /// other type the targets are not checked. An empty DoiTuong list passes, and heSo must be
        /// above 0 in every case.
        /// </summary>
        public bool IsValid()
        {
            if (loaiDuyenPhan == LoaiDuyenPhan.CungDoi)
            {
                foreach (string chungDoanh in doiTuong)
                {
                    if (!ConfigManager.instance.nhanVatCfgs.ContainsKey(chungDoanh))
                    {
                        return false;
                    }
                }
            }

            if (loaiDuyenPhan == LoaiDuyenPhan.TrangBiPhuThuong)
            {
                foreach (string vatPham in doiTuong)
                {
                    if (!ConfigManager.instance.trangBiCfgs.ContainsKey(vatPham))
                    {
                        return false;
                    }
                }
            }

            if (loaiDuyenPhan == LoaiDuyenPhan.TrangBiVoCong)
            {
                foreach (string voCong in doiTuong)
                {
                    if (!ConfigManager.instance.voCongCfgs.ContainsKey(voCong))
                    {
                        return false;
                    }
                }
            }

            if (heSo <= 0)
            {
                return false;
            }


            return true;
        }
    }

    public KinhMachCfg KinhMach
    {
        get { return kinhMach; }
        set { kinhMach = value; }
    }

    public ChiSoCoBan LoaiXuatThan
    {
        get { return loaiXuatThan; }
        set { loaiXuatThan = value; }
    }

    public string LoaiXuatThanStr
    {
        set
        {
            try
            {
                loaiXuatThan = (ChiSoCoBan) Enum.Parse(typeof(ChiSoCoBan), value, true);
            }
            catch (Exception ex)
            {
                EGDebug.LogWarning("NhanVatCfg : Error parse loaiXuatThan : " + value + " " + ex.ToString());
            }
        }
    }

    public int ChiSoXuatThanCoSo
    {
        get { return chiSoXuatThanCoSo; }
        set { chiSoXuatThanCoSo = value; }
    }

    public int ChiSoXuatThanTangTruong
    {
        get { return chiSoXuatThanTangTruong; }
        set { chiSoXuatThanTangTruong = value; }
    }

    public float HeSoExp
    {
        get { return heSoExp; }
        set { heSoExp = value; }
    }

    public int Sex
    {
        get { return sex; }
        set { sex = value; }
    }

    public List<NhanVatDuyenPhanCfg> DuyenPhan
    {
        get { return duyenPhan; }
        set { duyenPhan = value; }
    }

    /// <summary>
    /// Returns true when codeName contains "NV_" anywhere in the string, not only at the start. A
    /// code holding only "NC_" returns false.
    /// </summary>
    public bool IsDeTu()
    {
        if (codeName.Contains("NV_"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns false at the first failure. codeName must contain "NV_" or "NC_"; tenHienThi and
    /// moTa must be non-empty; hang must be 1 to 4. voCongMacDinh must be a key of voCongCfgs, and
    /// all eight base and growth values must be zero or more. Every DuyenPhan entry must be valid,
    /// and a non-empty HuaNguyen must be a key of nhanVatCfgs.
    /// </summary>
    public bool IsValid()
    {
        // && binds tighter than ||, so this reads: null, or containing neither "NV_" nor "NC_".
        if (codeName == null || !codeName.Contains("NV_") && !codeName.Contains("NC_"))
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

        // Unlike the optional voCong slots in DoiHinh, the default skill has no empty-means-unused
        // case; it is always looked up.
        if (!ConfigManager.instance.voCongCfgs.ContainsKey(voCongMacDinh))
        {
            return false;
        }

        if (mauCoSo < 0 || mauTangTruong < 0 || congCoSo < 0 || congTangTruong < 0 ||
            thuCoSo < 0 || thuTangTruong < 0 || noiLucCoSo < 0 || noiLucTangTruong < 0)
        {
            return false;
        }

        if (moTa == null || moTa.Length == 0)
        {
            return false;
        }

        for (int i = 0; i < duyenPhan.Count; i++)
        {
            if (!duyenPhan[i].IsValid())
            {
                return false;
            }
        }

        // HuaNguyen may name any key of nhanVatCfgs, including this entry's own code, since
        // nothing here excludes it.
        if (HuaNguyen.Length > 0 && !ConfigManager.instance.nhanVatCfgs.ContainsKey(HuaNguyen))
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

    public string VoCongMacDinh
    {
        get { return voCongMacDinh; }
        set { voCongMacDinh = value; }
    }

    public float MauCoSo
    {
        get { return mauCoSo; }
        set { mauCoSo = value; }
    }

    public float MauTangTruong
    {
        get { return mauTangTruong; }
        set { mauTangTruong = value; }
    }

    public float CongCoSo
    {
        get { return congCoSo; }
        set { congCoSo = value; }
    }

    public float CongTangTruong
    {
        get { return congTangTruong; }
        set { congTangTruong = value; }
    }

    public float ThuCoSo
    {
        get { return thuCoSo; }
        set { thuCoSo = value; }
    }

    public float ThuTangTruong
    {
        get { return thuTangTruong; }
        set { thuTangTruong = value; }
    }

    public float NoiLucCoSo
    {
        get { return noiLucCoSo; }
        set { noiLucCoSo = value; }
    }

    public float NoiLucTangTruong
    {
        get { return noiLucTangTruong; }
        set { noiLucTangTruong = value; }
    }

    public string MoTa
    {
        get { return moTa; }
        set { moTa = value; }
    }

    public int HeSoRandom
    {
        get { return heSoRandom; }
        set { heSoRandom = value; }
    }

    public String HuaNguyen
    {
        get { return huaNguyen; }
        set { huaNguyen = value; }
    }
}
