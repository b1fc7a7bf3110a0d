/*
 * Holds one DanhSonTamBaoCfg entry. The entry is a list of NhiemVu, four Boss tiers and three
 * reward lists, built from nested config objects with get/set properties and an IsValid check on
 * each. The top-level IsValid walks this tree in a fixed order and stops at the first failure. The
 * nested checks look up codes in ConfigManager.instance's nhanVatCfgs, voCongCfgs and
 * vatPhamTieuThuCfgs, so those tables must be filled before validation, or every lookup fails.
 * Only the top-level method logs through EGDebug.LogWarning. The nested methods just return false,
 * so a log line names the task, boss or reward code but not the failing lineup member.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DanhSonTamBaoCfg
{
    /// <summary>
    /// The default "Empty" passes the name check in IsValid, which rejects only a null or empty
    /// name.
    /// </summary>
    private string tenHienThi = "Empty";
    private List<NhiemVu> nhiemVuList = new List<NhiemVu>();
    /// <summary>
    /// The four Boss fields start null with no default instance, so IsValid rejects the entry until
    /// all four are assigned.
    /// </summary>
    private Boss bossCap1;
    private Boss bossCap2;
    private Boss bossCap3;
    private Boss bossCap4;
    /// <summary>
    /// ruongTo and khoBau may stay empty and still pass IsValid, while ruongNho must hold exactly
    /// three entries.
    /// </summary>
    private List<PhanThuongRuong> ruongTo = new List<PhanThuongRuong>();
    private List<PhanThuongRuong> ruongNho = new List<PhanThuongRuong>();
    private List<PhanThuongKhoBau> khoBau = new List<PhanThuongKhoBau>();

    /// <summary>
    /// One lineup member: a character code, four stat values, three voCong code/level slots and a
    /// kyNgoCocLevel, all set through plain properties.
    /// </summary>
    public class DoiHinh
    {
        private string nhanVatCode = string.Empty;
        private int mau;
        private int cong;
        private int thu;
        private int noiLuc;
        private string voCong1Code = string.Empty;
        private int voCong1Level;
        private string voCong2Code = string.Empty;
        private int voCong2Level;
        private string voCong3Code = string.Empty;
        private int voCong3Level;
        private int kyNgoCocLevel;

        public DoiHinh()
        {
        }

        /// <summary>
        /// Returns false at the first broken rule. nhanVatCode must be a key of nhanVatCfgs, and
        /// the four stats must be zero or more. Each non-empty voCong code must be a key of
        /// voCongCfgs with a level of at least 1, and kyNgoCocLevel must be zero or more. An empty
        /// voCong code marks an unused slot, so its level is ignored. For example, voCong2Code
        /// empty with voCong2Level 0 passes, but a listed code with level 0 fails.
        /// </summary>
        public bool IsValid()
        {
            if (!ConfigManager.instance.nhanVatCfgs.ContainsKey(nhanVatCode))
            {
                return false;
            }

            // Zero stats are allowed here, unlike the NhiemVu and Boss reward values, which must
            // be at least 1.
            if (mau < 0 || cong < 0 || thu < 0 || noiLuc < 0)
            {
                return false;
            }

            if (voCong1Code.Length > 0 && !ConfigManager.instance.voCongCfgs.ContainsKey(voCong1Code))
            {
                return false;
            }

            if (voCong1Code.Length > 0 && voCong1Level <= 0)
            {
                return false;
            }

            if (voCong2Code.Length > 0 && !ConfigManager.instance.voCongCfgs.ContainsKey(voCong2Code))
            {
                return false;
            }

            if (voCong2Code.Length > 0 && voCong2Level <= 0)
            {
                return false;
            }

            if (voCong3Code.Length > 0 && !ConfigManager.instance.voCongCfgs.ContainsKey(voCong3Code))
            {
                return false;
            }

            if (voCong3Code.Length > 0 && voCong3Level <= 0)
            {
                return false;
            }

            if (kyNgoCocLevel < 0)
            {
                return false;
            }

            return true;
        }

        public string NhanVatCode
        {
            get { return nhanVatCode; }
            set { nhanVatCode = value; }
        }

        public int Mau
        {
            get { return mau; }
            set { mau = value; }
        }

        public int Cong
        {
            get { return cong; }
            set { cong = value; }
        }

        public int Thu
        {
            get { return thu; }
            set { thu = value; }
        }

        public int NoiLuc
        {
            get { return noiLuc; }
            set { noiLuc = value; }
        }

        public string VoCong1Code
        {
            get { return voCong1Code; }
            set { voCong1Code = value; }
        }

        public int VoCong1Level
        {
            get { return voCong1Level; }
            set { voCong1Level = value; }
        }

        public string VoCong2Code
        {
            get { return voCong2Code; }
            set { voCong2Code = value; }
        }

        public int VoCong2Level
        {
            get { return voCong2Level; }
            set { voCong2Level = value; }
        }

        public string VoCong3Code
        {
            get { return voCong3Code; }
            set { voCong3Code = value; }
        }

        public int VoCong3Level
        {
            get { return voCong3Level; }
            set { voCong3Level = value; }
        }

        public int KyNgoCocLevel
        {
            get { return kyNgoCocLevel; }
            set { kyNgoCocLevel = value; }
        }
    }

    /// <summary>
    /// NhiemVu and Boss have the same fields and the same IsValid rules but share no base type, so
    /// a change to one check has to be repeated in the other to keep them alike.
    /// </summary>
    public class NhiemVu
    {
        private string nhanVatDaiDienCode = string.Empty;
        private int expThuong;
        private int bacThuong;
        private int soLuot;
        private List<DoiHinh> doiHinh = new List<DoiHinh>();
        private string tenHienThi = "Empty";

        public NhiemVu()
        {
        }

        /// <summary>
        /// Checks every DoiHinh first, then that nhanVatDaiDienCode is a key of nhanVatCfgs, then
        /// that expThuong, bacThuong and soLuot are each at least 1. An empty doiHinh list passes
        /// the loop, so a task with no lineup can still be valid.
        /// </summary>
        public bool IsValid()
        {
            foreach (DoiHinh doiHinh in this.doiHinh)
            {
                if (!doiHinh.IsValid())
                {
                    return false;
                }
            }

            if (!ConfigManager.instance.nhanVatCfgs.ContainsKey(nhanVatDaiDienCode))
            {
                return false;
            }

            if (expThuong <= 0 || bacThuong <= 0 || soLuot <= 0)
            {
                return false;
            }

            return true;
        }

        public string NhanVatDaiDienCode
        {
            get { return nhanVatDaiDienCode; }
            set { nhanVatDaiDienCode = value; }
        }

        public int ExpThuong
        {
            get { return expThuong; }
            set { expThuong = value; }
        }

        public int BacThuong
        {
            get { return bacThuong; }
            set { bacThuong = value; }
        }

        public int SoLuot
        {
            get { return soLuot; }
            set { soLuot = value; }
        }

        public List<DoiHinh> DoiHinh
        {
            get { return doiHinh; }
            set { doiHinh = value; }
        }

        public string TenHienThi
        {
            get { return tenHienThi; }
            set { tenHienThi = value; }
        }
    }

    public class Boss
    {
        private string nhanVatDaiDienCode = string.Empty;
        private int expThuong;
        private int bacThuong;
        private int soLuot;
        private List<DoiHinh> doiHinh = new List<DoiHinh>();
        private string tenHienThi = "Empty";

        public Boss()
        {
        }

        /// <summary>
        /// Same rule order as NhiemVu.IsValid: every lineup member, then the representative
        /// character code, then expThuong, bacThuong and soLuot each at least 1.
        /// </summary>
        public bool IsValid()
        {
            foreach (DoiHinh doiHinh in this.doiHinh)
            {
                if (!doiHinh.IsValid())
                {
                    return false;
                }
            }

            if (!ConfigManager.instance.nhanVatCfgs.ContainsKey(nhanVatDaiDienCode))
            {
                return false;
            }

            if (expThuong <= 0 || bacThuong <= 0 || soLuot <= 0)
            {
                return false;
            }

            return true;
        }

        public string NhanVatDaiDienCode
        {
            get { return nhanVatDaiDienCode; }
            set { nhanVatDaiDienCode = value; }
        }

        public int ExpThuong
        {
            get { return expThuong; }
            set { expThuong = value; }
        }

        public int BacThuong
        {
            get { return bacThuong; }
            set { bacThuong = value; }
        }

        public int SoLuot
        {
            get { return soLuot; }
            set { soLuot = value; }
        }

        public List<DoiHinh> DoiHinh
        {
            get { return doiHinh; }
            set { doiHinh = value; }
        }

        public string TenHienThi
        {
            get { return tenHienThi; }
            set { tenHienThi = value; }
        }
    }

    /// <summary>
    /// One chest reward line: a reward code and an amount.
    /// </summary>
    public class PhanThuongRuong
    {
        private string phanThuongCode = string.Empty;
        private int soLuong;

        public PhanThuongRuong()
        {
        }

        /// <summary>
        /// Accepts three kinds of code: exactly "VANG", exactly "BAC", or a code that starts with
        /// "VP_" and is a key of vatPhamTieuThuCfgs. soLuong must also be at least 1. For example,
        /// "VANG" with soLuong 50 passes, while "vang" fails because the comparisons are
        /// case-sensitive. A "VP_" code missing from the table also fails.
        /// </summary>
        public bool IsValid()
        {
            if (phanThuongCode.Length <= 0)
            {
                return false;
            }

            if (phanThuongCode != "VANG" && phanThuongCode != "BAC" && !phanThuongCode.StartsWith("VP_"))
            {
                return false;
            }

            if (phanThuongCode.StartsWith("VP_") && !ConfigManager.instance.vatPhamTieuThuCfgs.ContainsKey(phanThuongCode))
            {
                return false;
            }

            if (soLuong <= 0)
            {
                return false;
            }

            return true;
        }

        public string PhanThuongCode
        {
            get { return phanThuongCode; }
            set { phanThuongCode = value; }
        }

        public int SoLuong
        {
            get { return soLuong; }
            set { soLuong = value; }
        }
    }

    public class PhanThuongKhoBau
    {
        private string phanThuongCode = string.Empty;
        /// <summary>
        /// tiLe is only required to be above 0; no upper bound or total across KhoBau entries is
        /// enforced.
        /// </summary>
        private float tiLe;
        private int soLuong;

        public PhanThuongKhoBau()
        {
        }

        /// <summary>
        /// Same code and soLuong rules as PhanThuongRuong.IsValid, with the added rule that tiLe
        /// must be greater than 0.
        /// </summary>
        public bool IsValid()
        {
            if (phanThuongCode.Length <= 0)
            {
                return false;
            }

            if (phanThuongCode != "VANG" && phanThuongCode != "BAC" && !phanThuongCode.StartsWith("VP_"))
            {
                return false;
            }

            if (phanThuongCode.StartsWith("VP_") && !ConfigManager.instance.vatPhamTieuThuCfgs.ContainsKey(phanThuongCode))
            {
                return false;
            }

            if (tiLe <= 0)
            {
                return false;
            }

            if (soLuong <= 0)
            {
                return false;
            }

            return true;
        }

        public string PhanThuongCode
        {
            get { return phanThuongCode; }
            set { phanThuongCode = value; }
        }

        public float TiLe
        {
            get { return tiLe; }
            set { tiLe = value; }
        }

        public int SoLuong
        {
            get { return soLuong; }
            set { soLuong = value; }
        }
    }

    /// <summary>
    /// Checks, in order: the name, a non-empty NhiemVuList, each NhiemVu, BossCap1 to BossCap4,
    /// each RuongTo entry, the RuongNho count, each RuongNho entry, then each KhoBau entry. It
    /// returns false at the first failure. Every failure after the name check logs a warning with
    /// tenHienThi and the failing part. A null or empty name returns false without logging.
    /// </summary>
    public bool IsValid()
    {
        if (string.IsNullOrEmpty(TenHienThi))
        {
            return false;
        }

        // An empty task list is rejected, whereas empty RuongTo and KhoBau lists pass because
        // their loops never run.
        if (nhiemVuList.Count <= 0)
        {
            EGDebug.LogWarning(string.Format("DanhSonTamBaoCfg: {0} nhap loi, nhiem vu list", tenHienThi));
            return false;
        }

        foreach (NhiemVu nhiemVu in nhiemVuList)
        {
            if (!nhiemVu.IsValid())
            {
                EGDebug.LogWarning(string.Format("DanhSonTamBaoCfg: {0} nhap loi, nhiem vu {1}", tenHienThi, nhiemVu.TenHienThi));
                return false;
            }
        }

        // The null test comes first and || short-circuits, so IsValid is only called on an
        // assigned boss.
        if (BossCap1 == null || !BossCap1.IsValid())
        {
            EGDebug.LogWarning(string.Format("DanhSonTamBaoCfg: {0} nhap loi, Boss Cap 1", tenHienThi));
            return false;
        }

        if (BossCap2 == null || !BossCap2.IsValid())
        {
            EGDebug.LogWarning(string.Format("DanhSonTamBaoCfg: {0} nhap loi, Boss Cap 2", tenHienThi));
            return false;
        }

        if (BossCap3 == null || !BossCap3.IsValid())
        {
            EGDebug.LogWarning(string.Format("DanhSonTamBaoCfg: {0} nhap loi, Boss Cap 3", tenHienThi));
            return false;
        }

        if (BossCap4 == null || !BossCap4.IsValid())
        {
            EGDebug.LogWarning(string.Format("DanhSonTamBaoCfg: {0} nhap loi, Boss Cap 4", tenHienThi));
            return false;
        }

        foreach (PhanThuongRuong ruongTheoCode in RuongTo)
        {
            if (!ruongTheoCode.IsValid())
            {
                EGDebug.LogWarning(string.Format("DanhSonTamBaoCfg: {0} nhap loi RuongTo : {1}", tenHienThi, ruongTheoCode.PhanThuongCode));
                return false;
            }
        }

        // RuongNho must have exactly three entries. Two or four both fail here, before any entry's
        // contents are checked.
        if (RuongNho.Count != 3)
        {
            EGDebug.LogWarning(string.Format("DanhSonTamBaoCfg: {0} nhap loi RuongNho cần có 3 vật phẩm", tenHienThi));
            return false;
        }

        foreach (PhanThuongRuong ruongTheoCode in RuongNho)
        {
            if (!ruongTheoCode.IsValid())
            {
                EGDebug.LogWarning(string.Format("DanhSonTamBaoCfg: {0} nhap loi RuongNho : {1}", tenHienThi, ruongTheoCode.PhanThuongCode));
                return false;
            }
        }

        foreach (PhanThuongKhoBau ruongTheoCode in KhoBau)
        {
            if (!ruongTheoCode.IsValid())
            {
                EGDebug.LogWarning(string.Format("DanhSonTamBaoCfg: {0} nhap loi KhoBau : {1}", tenHienThi, ruongTheoCode.PhanThuongCode));
                return false;
            }
        }

        return true;
    }

    public string TenHienThi
    {
        get { return tenHienThi; }
        set { tenHienThi = value; }
    }

    /// <summary>
    /// The list setters store the given reference without copying, so a caller that keeps the list
    /// it assigned still shares it with this config.
    /// </summary>
    public List<NhiemVu> NhiemVuList
    {
        get { return nhiemVuList; }
        set { nhiemVuList = value; }
    }

    public Boss BossCap1
    {
        get { return bossCap1; }
        set { bossCap1 = value; }
    }

    public Boss BossCap2
    {
        get { return bossCap2; }
        set { bossCap2 = value; }
    }

    public Boss BossCap3
    {
        get { return bossCap3; }
        set { bossCap3 = value; }
    }

    public Boss BossCap4
    {
        get { return bossCap4; }
        set { bossCap4 = value; }
    }

    public List<PhanThuongRuong> RuongTo
    {
        get { return ruongTo; }
        set { ruongTo = value; }
    }

    public List<PhanThuongRuong> RuongNho
    {
        get { return ruongNho; }
        set { ruongNho = value; }
    }

    public List<PhanThuongKhoBau> KhoBau
    {
        get { return khoBau; }
        set { khoBau = value; }
    }
}
