/// <summary>
/// Content of a mail telling the player who took a skill page (Code) from them; Id is the taker,
/// whom the player can fight to take it back.
/// </summary>
public class HTTPMailBiDoatTanChuongContent
{
    public HTTPMailBiDoatTanChuongContent()
    {
    }

    public int Id { get; set; }

    public string Name { get; set; }

    public string Code { get; set; }
}
