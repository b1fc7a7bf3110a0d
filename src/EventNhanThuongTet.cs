/*
 * Holds a time window as start and end DateTime values in private fields, plus ListPhanThuongTet,
 * a list of groups that each wrap one list of HTTPDanhSachPhanThuongResponse.PhanThuong entries.
 */
using System;
using System.Collections.Generic;

public class EventNhanThuongTet
{
    public class ListPhanThuong
    {
        public List<HTTPDanhSachPhanThuongResponse.PhanThuong> DSPhanThuong = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    }

    /// <summary>
    /// Starts empty, and each ListPhanThuong added to it brings its own empty DSPhanThuong list.
    /// </summary>
    public List<ListPhanThuong> ListPhanThuongTet = new List<ListPhanThuong>();
    private DateTime thoiGianBatDau;
    private DateTime thoiGianKetThuc;

    public DateTime ThoiGianBatDau
    {
        get
        {
            return thoiGianBatDau;
        }
        set
        {
            thoiGianBatDau = value;
        }
    }

    public DateTime ThoiGianKetThuc
    {
        get
        {
            return thoiGianKetThuc;
        }
        set
        {
            thoiGianKetThuc = value;
        }
    }
}
