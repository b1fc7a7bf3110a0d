/*
 * HTTPLongMachInfo holds Aid, ViTriHienTai, the previous ELongMachAvatar, FreeCount and a list of
 * ELongMachAvatar. The request types wrap Aid and Token, one with an Is10X flag, and
 * HTTPLongMachGoInfo pairs an info object with one PhanThuong. Only the copy constructor does any
 * work.
 */
using System.Collections.Generic;

public class HTTPLongMachInfo
{
    public int Aid;
    public int ViTriHienTai;

    public ELongMachAvatar PreviousPhanThuong;
    /// <summary>
    /// Starts at 2 for the parameterless and aid constructors, and the copy constructor overwrites
    /// it with the source's value.
    /// </summary>
    public int FreeCount = 2;
    public List<ELongMachAvatar> BanDoLongMach = new List<ELongMachAvatar>();

    public HTTPLongMachInfo(int aid)
    {
        Aid = aid;
    }

    public HTTPLongMachInfo()
    {
    }

    public HTTPLongMachInfo(HTTPLongMachInfo other)
    {
        Aid = other.Aid;
        FreeCount = other.FreeCount;
        // Builds a new list from the source's items, so adding to or removing from the copy leaves
        // other.BanDoLongMach unchanged. A null other throws NullReferenceException.
        BanDoLongMach = new List<ELongMachAvatar>(other.BanDoLongMach);
        ViTriHienTai = other.ViTriHienTai;
        PreviousPhanThuong = other.PreviousPhanThuong;
    }
}

public class HTTPLongMachGetInfoRequest
{
    private int aid;
    private string token = string.Empty;

    public HTTPLongMachGetInfoRequest()
    {
    }

    public int Aid
    {
        get { return aid; }
        set { aid = value; }
    }

    public string Token
    {
        get { return token; }
        set { token = value; }
    }
}

public class HTTPLongMachGoRequest
{
    private int aid;
    public bool Is10X;
    private string token = string.Empty;

    public HTTPLongMachGoRequest()
    {
    }

    public int Aid
    {
        get { return aid; }
        set { aid = value; }
    }

    public string Token
    {
        get { return token; }
        set { token = value; }
    }
}

public class HTTPLongMachGoInfo
{
    public HTTPLongMachInfo LongMachInfo;
    public HTTPDanhSachPhanThuongResponse.PhanThuong PhanThuong;

    public HTTPLongMachGoInfo()
    {
    }
}
