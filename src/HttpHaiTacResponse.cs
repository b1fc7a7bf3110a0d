/*
 * Response with ErrorCode and ErrorMsg, a DanhSachTau list of danhsach entries, and an
 * HTTPKhaiThacResponse in GoiTin. The list and GoiTin are created at construction, so both start
 * non-null, and ErrorMsg starts as String.Empty.
 */
using System;
using System.Collections.Generic;

public class HTTPHaiTacResponse
{
	public HTTPHaiTacResponse()
	{
	}

    private HTTP_ERROR_CODE errorCode;
    public HTTP_ERROR_CODE ErrorCode
    {
        get { return errorCode; }
        set { errorCode = value; }
    }

    /// <summary>
    /// DanhSachTau starts empty, and the setter can replace it with another list, including null.
    /// </summary>
    private List<danhsach> danhSachTau = new List<danhsach>();
    public List<danhsach> DanhSachTau
    {
        get { return danhSachTau; }
        set { danhSachTau = value; }
    }

    private HTTPKhaiThacResponse goiTin = new HTTPKhaiThacResponse();
    public HTTPKhaiThacResponse GoiTin
    {
        get { return goiTin; }
        set { goiTin = value; }
    }

    private String errorMsg = String.Empty;
    public String ErrorMsg
    {
        get { return errorMsg; }
        set { errorMsg = value; }
    }

    /// <summary>
    /// Nested entry type with Name, Level, Userid and Server, plus two flags. Its explicit empty
    /// constructor lets it be created without arguments, and the string starts as String.Empty
    /// while the ints start at 0.
    /// </summary>
    public class danhsach
    {
        public danhsach() { }

        private String name = String.Empty;
        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        private int level = 0;
        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        private int userid = 0;
        public int Userid
        {
            get { return userid; }
            set { userid = value; }
        }

        private int server = 0;
        public int Server
        {
            get { return server; }
            set { server = value; }
        }

        /// <summary>
        /// ChuaDao and CuuDich have no initializer and start false; they are set independently, so
        /// both may be true at once.
        /// </summary>
        private Boolean chuaDao;
        public Boolean ChuaDao
        {
            get { return chuaDao; }
            set { chuaDao = value; }
        }

        private Boolean cuuDich;
        public Boolean CuuDich
        {
            get { return cuuDich; }
            set { cuuDich = value; }
        }
    }
}
