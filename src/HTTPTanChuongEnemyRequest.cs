public class HTTPTanChuongEnemyRequest
{

    public HTTPTanChuongEnemyRequest()
    {
    }

    /// <summary>
    /// Gets or sets the player Aid.
    /// </summary>
    /// <value>The aid.</value>
    public int aid { get; set; }

    /// <summary>
    /// Gets or sets the token.
    /// </summary>
    /// <value>The token.</value>
    public string token { get; set; }

    /// <summary>
    /// ten bi kip
    /// </summary>
    public string tenBiKip { get; set; }
}
