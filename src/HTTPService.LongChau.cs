/*
 * Defines request and response data for operations on an item identified by LongChauID. One
 * request equips it to a NhanVatID and another to a SlotIndex. Others send a VatPhamID with an
 * ELoaiBoiDuong, start, change or end BoiDuong for an EChiSoBoiDuong, or send LuyenChau with a
 * list of ids. Each request carries Aid and Token next to its own fields. The single response
 * reports DiemTru, DiemCong, GiaBoiLai, two ChiSoCoBan values and an HTTPGetUserInfoResponse. The
 * classes hold no logic and enforce no order between the start, Doi and end requests, so callers
 * must keep that order.
 */
using System.Collections.Generic;

public class HTTPEquipLongChauRequest
{
    private int aid;
    private int nhanVatID;
    private int longChauID;
    private string token = string.Empty;

    public HTTPEquipLongChauRequest()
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

    public int NhanVatID
    {
        get { return nhanVatID; }
        set { nhanVatID = value; }
    }

    public int LongChauID
    {
        get { return longChauID; }
        set { longChauID = value; }
    }
}

public class HTTPNapKhiLongChauRequest
{
    private int aid;
    private int vatPhamID;
    private int longChauID;
    /// <summary>
    /// An enum field with no initializer, so LoaiNap is the ELoaiBoiDuong member with value 0 until
    /// set.
    /// </summary>
    private ELoaiBoiDuong loaiNap;
    private string token = string.Empty;

    public HTTPNapKhiLongChauRequest()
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

    public int VatPhamID
    {
        get { return vatPhamID; }
        set { vatPhamID = value; }
    }

    public int LongChauID
    {
        get { return longChauID; }
        set { longChauID = value; }
    }

    public ELoaiBoiDuong LoaiNap
    {
        get { return loaiNap; }
        set { loaiNap = value; }
    }
}

public class HTTPStartBoiDuongLCRequest
{
    private int aid;
    private int longChauID;
    private ELoaiBoiDuong loai;
    private EChiSoBoiDuong chiSo;
    /// <summary>
    /// isX10 and longNguyenID default to false and 0, so a request built without setting them sends
    /// those values.
    /// </summary>
    private bool isX10;
    private int longNguyenID;
    private string token = string.Empty;

    public HTTPStartBoiDuongLCRequest()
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

    public int LongChauID
    {
        get { return longChauID; }
        set { longChauID = value; }
    }

    public ELoaiBoiDuong Loai
    {
        get { return loai; }
        set { loai = value; }
    }

    public EChiSoBoiDuong ChiSo
    {
        get { return chiSo; }
        set { chiSo = value; }
    }

    public bool IsX10
    {
        get { return isX10; }
        set { isX10 = value; }
    }

    public int LongNguyenID
    {
        get { return longNguyenID; }
        set { longNguyenID = value; }
    }
}

public class HTTPStartBoiDuongLCResponse
{
    private HTTP_ERROR_CODE errorCode;
    private int longChauID;
    /// <summary>
    /// These ints default to 0, so a response that reports an error without filling them reads
    /// DiemTru, DiemCong and GiaBoiLai as 0.
    /// </summary>
    private int diemTru;
    private int diemCong;
    private int giaBoiLai;
    /// <summary>
    /// loaiTru, loaiCong and updateInfo have no initializer, so each holds its type's default until
    /// set. Don't assume UpdateInfo is an object, as the eagerly built results in other response
    /// types are.
    /// </summary>
    private ChiSoCoBan loaiTru;
    private ChiSoCoBan loaiCong;
    private HTTPGetUserInfoResponse updateInfo;
    /// <summary>
    /// Uses the same EChiSoBoiDuong type that the BoiDuong requests send, so the response can state
    /// which ChiSo it covers.
    /// </summary>
    private EChiSoBoiDuong chiSo;
    private string errorMsg = string.Empty;

    public HTTPStartBoiDuongLCResponse()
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

    public int LongChauID
    {
        get { return longChauID; }
        set { longChauID = value; }
    }

    public int DiemTru
    {
        get { return diemTru; }
        set { diemTru = value; }
    }

    public int DiemCong
    {
        get { return diemCong; }
        set { diemCong = value; }
    }

    public int GiaBoiLai
    {
        get { return giaBoiLai; }
        set { giaBoiLai = value; }
    }

    public ChiSoCoBan LoaiTru
    {
        get { return loaiTru; }
        set { loaiTru = value; }
    }

    public ChiSoCoBan LoaiCong
    {
        get { return loaiCong; }
        set { loaiCong = value; }
    }

    public HTTPGetUserInfoResponse UpdateInfo
    {
        get { return updateInfo; }
        set { updateInfo = value; }
    }

    public EChiSoBoiDuong ChiSo
    {
        get { return chiSo; }
        set { chiSo = value; }
    }
}

/// <summary>
/// Has the same four fields as HTTPEndBoiDuongLCRequest, so code can tell the two apart only by
/// their type.
/// </summary>
public class HTTPDoiBoiDuongLCRequest
{
    private int aid;
    private int longChauID;
    private EChiSoBoiDuong chiSo;
    private string token = string.Empty;

    public HTTPDoiBoiDuongLCRequest()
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

    public int LongChauID
    {
        get { return longChauID; }
        set { longChauID = value; }
    }

    public EChiSoBoiDuong ChiSo
    {
        get { return chiSo; }
        set { chiSo = value; }
    }
}

public class HTTPEndBoiDuongLCRequest
{
    private int aid;
    private int longChauID;
    private EChiSoBoiDuong chiSo;
    private string token = string.Empty;

    public HTTPEndBoiDuongLCRequest()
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

    public int LongChauID
    {
        get { return longChauID; }
        set { longChauID = value; }
    }

    public EChiSoBoiDuong ChiSo
    {
        get { return chiSo; }
        set { chiSo = value; }
    }
}

public class HTTPLuyenChauRequest
{
    private int aid;
    private int longChauID;
    private string token = string.Empty;
    /// <summary>
    /// Created empty, so an unset request holds zero ids rather than a null list. List&lt;int&gt;
    /// keeps duplicates, so the same id can appear more than once.
    /// </summary>
    private List<int> nguyenLieuID = new List<int>();

    public HTTPLuyenChauRequest()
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

    public int LongChauID
    {
        get { return longChauID; }
        set { longChauID = value; }
    }

    public List<int> NguyenLieuID
    {
        get { return nguyenLieuID; }
        set { nguyenLieuID = value; }
    }
}

public class HTTPEquipLongChauTLTRequest
{
    private int aid;
    /// <summary>
    /// SlotIndex defaults to 0 and no range is enforced here, so any int, negatives included, is
    /// stored as given.
    /// </summary>
    private int slotIndex;
    private int longChauID;
    private string token = string.Empty;

    public HTTPEquipLongChauTLTRequest()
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

    public int SlotIndex
    {
        get { return slotIndex; }
        set { slotIndex = value; }
    }

    public int LongChauID
    {
        get { return longChauID; }
        set { longChauID = value; }
    }
}
