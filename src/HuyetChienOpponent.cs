/// <summary>
/// HuyetChien opponent details: the NPC team and reward strings, plus two warrior counts.
/// </summary>
public class HuyetChienOpponent 
{
	public HuyetChienOpponent()
	{
		NpcTeam = string.Empty;
		Reward = string.Empty;
		NumWarriors = 0;
		NumOpWarriors = 0;
	}
	
	public string NpcTeam { get; set; }
	public string Reward { get; set; }
	public int NumWarriors { get; set; }
	public int NumOpWarriors { get; set; }
}
