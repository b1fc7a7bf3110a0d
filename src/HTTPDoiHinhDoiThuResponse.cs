public class HTTPDoiHinhDoiThuResponse
{
    public HTTPDoiHinhDoiThuResponse()
    {

    }
    /// <summary>
    /// Đối thủ
    /// </summary>
    /// <value>Idx.</value>
    public int DoiThuId { get; set; }
    public int BotId { get; set; }
    /// <summary>
    /// tên đối thủ
    /// </summary>
    /// <value></value>
    public string DoiThuName { get; set; }

    /// <summary>
    /// level đối thủ
    /// </summary>
    /// <value></value>
    public int DoiThuLevel { get; set; }
    public HTTPLienMinh LienMinhInfo { get; set; }
    public HTTPGetUserInfoResponse DoiHinhInfo { get; set; }

    /// <summary>
    /// Gets or sets the error code.
    /// </summary>
    /// <value>The error code.</value>
    public HTTP_ERROR_CODE ErrorCode { get; set; }
    /// <summary>
    /// Gets or sets the error message.
    /// </summary>
    /// <value>The error message.</value>
    public string ErrorMsg { get; set; }
}
