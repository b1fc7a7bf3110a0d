public class HTTPDoiHinhDoiThuRequest
{

    public HTTPDoiHinhDoiThuRequest()
    {
    }

    /// <summary>
    /// Gets or sets the player Aid.
    /// </summary>
    /// <value>The aid.</value>
    public int AId { get; set; }

    /// <summary>
    /// Gets or sets the token.
    /// </summary>
    /// <value>The token.</value>
    public string Token { get; set; }

    /// <summary>
    /// cho doi thu de lay doi hinh
    /// </summary>
    /// <value>Idx.</value>
    public int DoiThuId { get; set; }

 
    /// <summary>
    /// 	Số thứ tự của enemy, được link sang với đội hình => mapPlayerDefend[aid][botId] để hiển thị đội hình khi mở
    /// </summary>
    /// <value></value>
    public int BotId { get; set; }
}
