/// <summary>
/// The player's Huyet Chien standing: level reached, stars of the last run and warriors in it.
/// </summary>
public class HuyetChienProfile
{
    public HuyetChienProfile()
    {
    }

    public int Level { get; set; }

    public int LastSao { get; set; }

    public int NumWarrior { get; set; }
}
