public class HTTPNhiemVuGiangHoRequest
{

    public HTTPNhiemVuGiangHoRequest()
    {
    }

    /// <summary>
    /// Gets or sets the player Aid.
    /// </summary>
    /// <value>The aid.</value>
    public int Aid { get; set; }

    /// <summary>
    /// Gets or sets the token.
    /// </summary>
    /// <value>The token.</value>
    public string Token { get; set; }

    /// <summary>
    /// Gets or sets the giang ho index.
    /// </summary>
    /// <value>The giang ho index.</value>
    public int GiangHoIdx { get; set; }

    /// <summary>
    /// Gets or sets the nhiem vu index.
    /// </summary>
    /// <value>The nhiem vu index.</value>
    public int NhiemVuIdx { get; set; }
}
