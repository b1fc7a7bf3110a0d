/*
 * Plain data holders for one group of calls. The request classes pair an Aid and a Token with
 * integer ids, and the response classes pair an ErrorCode and an ErrorMsg with their result data.
 * No member does more than store and return a value, so nothing here checks ids, slots or tokens.
 * Every string and object member starts non-null, so a freshly constructed instance can be read
 * without null checks until a caller assigns null to one of them.
 */
using LitJson;
using UnityEngine;

public class HTTPEpPhamResponse
{
	private HTTP_ERROR_CODE errorCode;
    /// <summary>
    /// Starts as an empty string, so a response whose message was never set reads as empty rather
    /// than null.
    /// </summary>
    private string errorMsg = string.Empty;
    /// <summary>
    /// ChiSoThoiTrang1, ChiSoThoiTrang2 and UpdateUserInfo are public fields, not properties, and
    /// each is allocated on construction. Assigning one replaces the reference. Editing its members
    /// mutates the same instance that any other holder of that reference sees.
    /// </summary>
    public TrangBi.ChiSoThoiTrang ChiSoThoiTrang1 = new TrangBi.ChiSoThoiTrang();
    public TrangBi.ChiSoThoiTrang ChiSoThoiTrang2 = new TrangBi.ChiSoThoiTrang();
    public HTTPGetUserInfoResponse UpdateUserInfo = new HTTPGetUserInfoResponse();
    public HTTP_ERROR_CODE ErrorCode
    {
        get { return this.errorCode; }
        set { this.errorCode = value; }
    }
    public string ErrorMsg
    {
        get { return this.errorMsg; }
        set { this.errorMsg = value; }
    }
}
public class HTTPChapNhanEpPhamRequest
{
    private int aid;
    /// <summary>
    /// The only item id this request carries. HTTPChapNhanEpPhamResponse below has its own
    /// TrangBiID, which a caller can compare with this one to pair a result with its request.
    /// </summary>
    private int trangBiID;
    private string token = string.Empty;
    public int Aid   {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public string Token  {
        get { return this.token; }
        set { this.token = value; }
    }
    public int TrangBiID
    {
        get { return trangBiID; }
        set { trangBiID = value; }
    }
}
public class HTTPChapNhanEpPhamResponse
{
    private HTTP_ERROR_CODE errorCode;
    private int trangBiID;
    private string errorMsg = string.Empty;
    /// <summary>
    /// Created eagerly, as in HTTPEpPhamResponse, so reading it never yields null unless a caller
    /// replaces it with null.
    /// </summary>
    public HTTPGetUserInfoResponse UpdateUserInfo = new HTTPGetUserInfoResponse();
    public HTTP_ERROR_CODE ErrorCode
    {
        get { return this.errorCode; }
        set { this.errorCode = value; }
    }
    public string ErrorMsg
    {
        get { return this.errorMsg; }
        set { this.errorMsg = value; }
    }
    public int TrangBiID
    {
        get { return trangBiID; }
        set { trangBiID = value; }
    }
}

public class HTTPEquipOrbRequest
{
    private int aid;
    private int targetNhanVatID;
    private int newOrbID;
    /// <summary>
    /// Slot is a bare int with no range check here. An unset slot also reads as 0, so this object
    /// cannot tell an unset slot from an explicit slot 0.
    /// </summary>
    private int slot;
    private string token = string.Empty;
    public int Aid   {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public int TargetNhanVatID    {
        get { return this.targetNhanVatID; }
        set { this.targetNhanVatID = value; }
    }
    public int NewOrbID    {
        get { return this.newOrbID; }
        set { this.newOrbID = value; }
    }
    public int Slot    {
        get { return this.slot; }
        set { this.slot = value; }
    }
    public string Token    {
        get { return this.token; }
        set { this.token = value; }
    }
}
public class HttpEquipTrangBiRequest
{
    private int aid;
    private int nhanVatID;
    /// <summary>
    /// Each of the four item ids below defaults to 0 when not set. The class keeps no flag to tell
    /// an unset id from an explicit 0.
    /// </summary>
    private int vuKhiID;
    private int aoGiapId;
    private int trangSucID;
    private int thoiTrangID;
    private string token = string.Empty;

    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public string Token
    {
        get { return this.token; }
        set { this.token = value; }
    }

    public int NhanVatID
    {
        get { return nhanVatID; }
        set { nhanVatID = value; }
    }
    public int VuKhiID
    {
        get { return vuKhiID; }
        set { vuKhiID = value; }
    }
    public int AoGiapId
    {
        get { return aoGiapId; }
        set { aoGiapId = value; }
    }
    public int TrangSucID
    {
        get { return trangSucID; }
        set { trangSucID = value; }
    }
    public int ThoiTrangID
    {
        get { return thoiTrangID; }
        set { thoiTrangID = value; }
    }
}

public class HTTPEquipVoCongRequest
{
    private int aid;
    private int nhanVatId;
    /// <summary>
    /// Numbering of these ids starts at 2. This request has no member for a first one, so it cannot
    /// carry one.
    /// </summary>
    private int voCong2ID;
    private int voCong3ID;
    private int voCong4ID;
    private string token = string.Empty;
    public int Aid
    {
        get { return this.aid; }
        set { this.aid = value; }
    }
    public string Token
    {
        get { return this.token; }
        set { this.token = value; }
    }
    public int NhanVatId    {
        get { return this.nhanVatId; }
        set { this.nhanVatId = value; }
    }
    public int VoCong2ID    {
        get { return this.voCong2ID; }
        set { this.voCong2ID = value; }
    }
    public int VoCong3ID    {
        get { return this.voCong3ID; }
        set { this.voCong3ID = value; }
    }
    public int VoCong4ID    {
        get { return this.voCong4ID; }
        set { this.voCong4ID = value; }
    }
}
