/// <summary>
/// Content of a mail telling the player who beat them in Luan Kiem and the place they took.
/// </summary>
public class HTTPMailAnHanhLuanKiemContent
{
    public HTTPMailAnHanhLuanKiemContent()
    {
    }

    public string Name { get; set; }

    public int Vitri { get; set; }
}
