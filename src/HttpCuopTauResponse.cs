/*
 * Response payload carrying ErrorCode and ErrorMsg, a reward list in PhanThuong, a user-info
 * object, a KetQuaTranDau and the DoBen/DoBenMax pair. Every reference-typed member is created at
 * construction, so a reader gets empty objects rather than null when the sender set nothing.
 */
using System;

public class HTTPCuopTauResponse
{
	public HTTPCuopTauResponse()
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

    private HTTPDanhSachPhanThuongResponse phanThuong = new HTTPDanhSachPhanThuongResponse();
    public HTTPDanhSachPhanThuongResponse PhanThuong
    {
        get { return phanThuong; }
        set { phanThuong = value; }
    }

    private HTTPGetUserInfoResponse userInfo = new HTTPGetUserInfoResponse();
    public HTTPGetUserInfoResponse UserInfo
    {
        get { return userInfo; }
        set { userInfo = value; }
    }

    private KetQuaTranDau ketQuaTranDau = new KetQuaTranDau();
    public KetQuaTranDau KetQuaTranDau
    {
        get { return ketQuaTranDau; }
        set { ketQuaTranDau = value; }
    }

    /// <summary>
    /// DoBen and DoBenMax both start at 0 and are set independently; no check here ties one to the
    /// other.
    /// </summary>
    private int doBen = 0;
    public int DoBen
    {
        get { return doBen; }
        set { doBen = value; }
    }

    private int doBenMax = 0;
    public int DoBenMax
    {
        get { return doBenMax; }
        set { doBenMax = value; }
    }
}
