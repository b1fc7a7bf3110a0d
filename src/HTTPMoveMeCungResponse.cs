/// <summary>
/// Response returning an error code and message, the ETileStyle in ViTriMoiTileStyle, a full
/// HTTPMeCungInfo, and KetQuaTranDau and DanhSachPhanThuong parts. KetQuaTranDau and
/// DanhSachPhanThuong start null and stay null unless set, so readers must check them. MeCungInfo
/// starts as a new instance with the parameterless constructor's defaults.
/// </summary>
public class HTTPMoveMeCungResponse
{
    private HTTP_ERROR_CODE errorCode;
    private KetQuaTranDau ketQuaTranDau = null;
    private HTTPDanhSachPhanThuongResponse danhSachPhanThuong = null;
    private HTTPMeCungInfo meCungInfo = new HTTPMeCungInfo();
    private string errorMsg = string.Empty;

    public HTTPMoveMeCungResponse()
    {
    }

    public HTTP_ERROR_CODE ErrorCode
    {
        get
        {
            return this.errorCode;
        }

        set
        {
            this.errorCode = value;
        }
    }

    public string ErrorMsg
    {
        get
        {
            return this.errorMsg;
        }

        set
        {
            this.errorMsg = value;
        }
    }

    /// <summary>
    /// Auto-property, so it reads as the enum's zero value until it is set.
    /// </summary>
    public ETileStyle ViTriMoiTileStyle { get; set; }

    public HTTPMeCungInfo MeCungInfo
    {
        get
        {
            return this.meCungInfo;
        }

        set
        {
            this.meCungInfo = value;
        }
    }

    public KetQuaTranDau KetQuaTranDau
    {
        get
        {
            return this.ketQuaTranDau;
        }

        set
        {
            this.ketQuaTranDau = value;
        }
    }

    public HTTPDanhSachPhanThuongResponse DanhSachPhanThuong
    {
        get
        {
            return this.danhSachPhanThuong;
        }

        set
        {
            this.danhSachPhanThuong = value;
        }
    }

}
