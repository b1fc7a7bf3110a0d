/*
 * Score holders: an alliance name with its score, a member name with its score, and a
 * MyThieuLamLienMinhScore that pairs one total score with a list of member scores.
 */
using System.Collections.Generic;

public class ThieuLamLienMinhScore
{
	public ThieuLamLienMinhScore()
	{
	}
	
	public string LienMinhName { get; set; }
	public int Score { get; set; }
}

public class ThieuLamThanhVienScore
{
	public ThieuLamThanhVienScore()
	{
	}
	
	public string Name { get; set; }
	public int Score { get; set; }
}

public class MyThieuLamLienMinhScore
{
	public MyThieuLamLienMinhScore()
	{
	}
	
	public int Score { get; set;}
	
	/// <summary>
	/// A public field initialised empty. Nothing ties Score to the sum of the member scores in this
	/// list.
	/// </summary>
	public List<ThieuLamThanhVienScore> DanhSach  = new List<ThieuLamThanhVienScore>();
}
