/*
 * Response carrying TrangBiID alongside the error fields, three int values and a HuongDan text,
 * all as get/set wrappers over private fields.
 */
using System;

public class HTTPEpPhamGetInfoResponse
{
	public HTTPEpPhamGetInfoResponse()
	{
	}
    private HTTP_ERROR_CODE errorCode;
    public HTTP_ERROR_CODE ErrorCode
    {
        get { return errorCode; }
        set { errorCode = value; }
    }

    private String errorMsg = String.Empty;
    public String ErrorMsg
    {
        get { return errorMsg; }
        set { errorMsg = value; }
    }

    /// <summary>
    /// TrangBiID starts at 0; nothing in this class copies it from a request, so whoever builds the
    /// response must set it.
    /// </summary>
    private int trangBiID = 0;
    public int TrangBiID
    {
        get { return trangBiID; }
        set { trangBiID = value; }
    }

    /// <summary>
    /// GiaCoDinh, GiaKNBEpCaoCap and GiaBacEpThuong are independent ints starting at 0; no member
    /// here links them to one another.
    /// </summary>
    private int giaCoDinh = 0;
    public int GiaCoDinh
    {
        get { return giaCoDinh; }
        set { giaCoDinh = value; }
    }

    private int giaKNBEpCaoCap = 0;
    public int GiaKNBEpCaoCap
    {
        get { return giaKNBEpCaoCap; }
        set { giaKNBEpCaoCap = value; }
    }

    private int giaBacEpThuong = 0;
    public int GiaBacEpThuong
    {
        get { return giaBacEpThuong; }
        set { giaBacEpThuong = value; }
    }

    /// <summary>
    /// HuongDan and ErrorMsg default to an empty string and stay non-null until a caller assigns
    /// null.
    /// </summary>
    private string huongDan = string.Empty;
    public string HuongDan
    {
        get { return huongDan; }
        set { huongDan = value; }
    }


}
