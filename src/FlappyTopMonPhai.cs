/*
 * One leaderboard row; for example, SetInfo(2, "X", 40) shows a yellow "2." before the name and
 * "40 điểm" as the score.
 */
using UnityEngine;

public class FlappyTopMonPhai : MonoBehaviour {
	public UILabel tenMonPhai;
	public UILabel diem;
	
	public void SetInfo(int order, string name, int score)
	{
		tenMonPhai.text = string.Format("[ffff00]{0}.[-] {1}", order, name);
		diem.text = string.Format("{0} điểm", score);
	}
}
