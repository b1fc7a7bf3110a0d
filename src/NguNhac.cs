/*
 * Defines two data holders that several responses embed. NNKiemTranInfo has three int counters and
 * an int list AidF. NNBiBaoShop has a list of NNBiBaoInfo entries and five separate PTNguNhac
 * lists. Every list starts empty.
 */
using System.Collections.Generic;

public class NNKiemTranInfo
{
    private List<int> aidF = new List<int>();

    public NNKiemTranInfo()
    {
    }

    public int NguNhacIndex { get; set; }

    public int SoLuot { get; set; }

    public int SoLuotMua { get; set; }

    public List<int> AidF
    {
        get
        {
            return aidF;
        }
        set
        {
            aidF = value;
        }
    }
}

public class NNBiBaoShop
{
    /// <summary>
    /// One entry of BiBaoShop: a PhanThuong item with two int amounts, DiemVD and KNB, which are
    /// both 0 unless set.
    /// </summary>
    public class NNBiBaoInfo
    {
        public NNBiBaoInfo()
        {
        }

        public HTTPDanhSachPhanThuongResponse.PhanThuong BiBao { get; set; }

        public int DiemVD { get; set; }

        public int KNB { get; set; }
    }

    public List<NNBiBaoInfo> BiBaoShop = new List<NNBiBaoInfo>();
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PTNguNhac1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PTNguNhac2 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PTNguNhac3 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PTNguNhac4 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> PTNguNhac5 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
}
