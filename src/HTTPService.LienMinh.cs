/// <summary>
/// Mutable data classes with parameterless constructors, whose properties store and return their
/// fields without checks, so fields can be set in any order and nothing is validated. The first
/// class holds only two strings, M and T, which start empty. Requests carry Aid and Token with ids
/// such as Id or ChanNguyenID. Responses pair an HTTP_ERROR_CODE with an ErrorMsg and result
/// objects. The types link only by holding one another as fields.
/// </summary>
public class HTTPLichSuLienMinh
{
    private string m = string.Empty;
    private string t = string.Empty;

    public HTTPLichSuLienMinh()
    {
    }

    public string M
    {
        get { return m; }
        set { m = value; }
    }

    public string T
    {
        get { return t; }
        set { t = value; }
    }
}

public class HTTPQuayXoSoLienMinhRequest
{
    private int id;
    private int aid;
    private int chanNguyenID;
    /// <summary>
    /// Starts as an empty string, so an unset Token reads as "" rather than null, though the setter
    /// still accepts null.
    /// </summary>
    private string token = string.Empty;

    public HTTPQuayXoSoLienMinhRequest()
    {
    }

    public int Id
    {
        get { return id; }
        set { id = value; }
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

    public int ChanNguyenID
    {
        get { return chanNguyenID; }
        set { chanNguyenID = value; }
    }
}

public class HTTPQuayXoSoLienMinhResponse
{
    private HTTP_ERROR_CODE errorCode;
    /// <summary>
    /// Unlike the string fields and phanThuong, ketQua has no initializer, so KetQua returns its
    /// type's default until assigned.
    /// </summary>
    private KetQuaXoSoLienMinh ketQua;
    private string errorMsg = string.Empty;
    private string friendName = string.Empty;
    /// <summary>
    /// Created with the object, so PhanThuong is non-null on a fresh response unless the setter is
    /// given null.
    /// </summary>
    private HTTPDanhSachPhanThuongResponse phanThuong = new HTTPDanhSachPhanThuongResponse();

    public HTTPQuayXoSoLienMinhResponse()
    {
    }

    public HTTP_ERROR_CODE ErrorCode
    {
        get { return errorCode; }
        set { errorCode = value; }
    }

    public string ErrorMsg
    {
        get { return errorMsg; }
        set { errorMsg = value; }
    }

    public string FriendName
    {
        get { return friendName; }
        set { friendName = value; }
    }

    public KetQuaXoSoLienMinh KetQua
    {
        get { return ketQua; }
        set { ketQua = value; }
    }

    public HTTPDanhSachPhanThuongResponse PhanThuong
    {
        get { return phanThuong; }
        set { phanThuong = value; }
    }
}

public class HTTPSetThongBaoLienMinh
{
    private int aid;
    private int id;
    private string thongbao = string.Empty;
    private string token = string.Empty;

    public HTTPSetThongBaoLienMinh()
    {
    }

    public int Aid
    {
        get { return aid; }
        set { aid = value; }
    }

    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public string Thongbao
    {
        get { return thongbao; }
        set { thongbao = value; }
    }

    public string Token
    {
        get { return token; }
        set { token = value; }
    }
}

public class HTTPCongHienLienMinhResponse
{
    private HTTP_ERROR_CODE errorCode;
    private string errorMsg = string.Empty;
    /// <summary>
    /// Both nested results are built in field initializers, so LienMinhAccount and LienMinh can be
    /// read on a new instance without a null check until one is set to null.
    /// </summary>
    private HTTPGetUserInfoResponse lienMinhAccount = new HTTPGetUserInfoResponse();
    private HTTPGetInfoLienMinhResponse lienMinh = new HTTPGetInfoLienMinhResponse();

    public HTTPCongHienLienMinhResponse()
    {
    }

    public HTTP_ERROR_CODE ErrorCode
    {
        get { return errorCode; }
        set { errorCode = value; }
    }

    public string ErrorMsg
    {
        get { return errorMsg; }
        set { errorMsg = value; }
    }

    public HTTPGetUserInfoResponse LienMinhAccount
    {
        get { return lienMinhAccount; }
        set { lienMinhAccount = value; }
    }

    public HTTPGetInfoLienMinhResponse LienMinh
    {
        get { return lienMinh; }
        set { lienMinh = value; }
    }
}

/// <summary>
/// Has no Token, unlike the other requests here: it carries only Server and Lmid, both 0 until set.
/// </summary>
public class HTTPGetLienMinhFromLoginRequest
{
    private int server;
    private int lmid;

    public HTTPGetLienMinhFromLoginRequest()
    {
    }

    public int Server
    {
        get { return server; }
        set { server = value; }
    }

    public int Lmid
    {
        get { return lmid; }
        set { lmid = value; }
    }
}

public class HTTPGetLienMinhFromLoginResponse
{
    private HTTP_ERROR_CODE errorCode;
    private string lmName = string.Empty;

    public HTTPGetLienMinhFromLoginResponse()
    {
    }

    public string LmName
    {
        get { return lmName; }
        set { lmName = value; }
    }

    public HTTP_ERROR_CODE ErrorCode
    {
        get { return errorCode; }
        set { errorCode = value; }
    }
}

public class HTTPDauLienServerRequest
{
    public HTTPDauLienServerRequest()
    {
    }

    /// <summary>
    /// These auto-properties have no initializer, so Token starts as null here, while the
    /// field-backed Token properties elsewhere start as an empty string.
    /// </summary>
    public int Aid { get; set; }

    public string Token { get; set; }
}

public class HTTPDauLienServerResponse
{
    /// <summary>
    /// Declares no members, so an instance carries no data and only its type tells it apart.
    /// </summary>
    public HTTPDauLienServerResponse()
    {
    }
}
