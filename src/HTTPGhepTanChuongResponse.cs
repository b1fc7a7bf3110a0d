public class HTTPGhepTanChuongResponse
{
    public HTTPGhepTanChuongResponse()
    {

    }
    /// <summary>
    /// thông tin user và inventory
    /// </summary>
    public HTTPGetUserInfoResponse updateUserInfo { get; set; }

    /// <summary>
    /// võ công đã ghép thành công
    /// </summary>
    public string VoCongName { get; set; }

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
