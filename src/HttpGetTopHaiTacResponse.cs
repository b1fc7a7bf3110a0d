/*
 * Response holding ErrorCode and ErrorMsg, a ListHaiTac of haitac entries, eight reward lists Top1
 * through Top8, and an HTTPKhaiThacResponse in GoiTin. Every list and GoiTin is created at
 * construction, so all of them start empty or new rather than null. Each haitac entry records an
 * Aid, an LmName, a Server and a SoTranThang, with its own defaults.
 */
using System;
using System.Collections.Generic;

public class HTTPGetTopHaiTacResponse
{
	public HTTPGetTopHaiTacResponse()
	{
	}

    private HTTP_ERROR_CODE errorCode;
    public HTTP_ERROR_CODE ErrorCode
    {
        get { return errorCode; }
        set { errorCode = value; }
    }

    /// <summary>
    /// ListHaiTac starts empty; its entries are independent haitac objects, and no ordering is
    /// enforced here.
    /// </summary>
    private List<haitac> listHaiTac = new List<haitac>();
    public List<haitac> ListHaiTac
    {
        get { return listHaiTac; }
        set { listHaiTac = value; }
    }

    private String errorMsg = String.Empty;
    public String ErrorMsg
    {
        get { return errorMsg; }
        set { errorMsg = value; }
    }

    /// <summary>
    /// Top1 to Top8 each get their own new list, so no two share an instance, and adding to one
    /// leaves the others unchanged. Nothing in this class ties a TopN list to any entry of
    /// ListHaiTac.
    /// </summary>
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top1 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top1
    {
        get { return top1; }
        set { top1 = value; }
    }

    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top2 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top2
    {
        get { return top2; }
        set { top2 = value; }
    }

    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top3 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top3
    {
        get { return top3; }
        set { top3 = value; }
    }

    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top4 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top4
    {
        get { return top4; }
        set { top4 = value; }
    }

    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top5 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top5
    {
        get { return top5; }
        set { top5 = value; }
    }

    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top6 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top6
    {
        get { return top6; }
        set { top6 = value; }
    }

    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top7 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top7
    {
        get { return top7; }
        set { top7 = value; }
    }

    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> top8 = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> Top8
    {
        get { return top8; }
        set { top8 = value; }
    }

    /// <summary>
    /// GoiTin starts as a new HTTPKhaiThacResponse, so a reader gets an object even when the sender
    /// did not fill it.
    /// </summary>
    private HTTPKhaiThacResponse goiTin = new HTTPKhaiThacResponse();
    public HTTPKhaiThacResponse GoiTin
    {
        get { return goiTin; }
        set { goiTin = value; }
    }

    /// <summary>
    /// Nested entry type for ListHaiTac; it relies on the implicit parameterless constructor, and
    /// its fields start at 0 or String.Empty.
    /// </summary>
    public class haitac
    {
        private int aid = 0;
        public int Aid
        {
            get { return aid; }
            set { aid = value; }
        }

        private String lmName = String.Empty;
        public String LmName
        {
            get { return lmName; }
            set { lmName = value; }
        }

        private int server = 0;
        public int Server
        {
            get { return server; }
            set { server = value; }
        }

        /// <summary>
        /// SoTranThang is a plain int starting at 0, with no range enforced here.
        /// </summary>
        private int soTranThang = 0;
        public int SoTranThang
        {
            get { return soTranThang; }
            set { soTranThang = value; }
        }

    }
}
