public class HTTPGhepTanChuongRequest
{

    public HTTPGhepTanChuongRequest()
    {
    }

    /// <summary>
    /// Player ID
    /// </summary>
    public int AId { get; set; }

    /// <summary>
    /// Gets or sets the token.
    /// </summary>
    /// <value>The token.</value>
    public string Token { get; set; }

    /// <summary>
    /// Tên kiếm cần ghép
    /// </summary>
    public string VoCongName { get; set; }
}
