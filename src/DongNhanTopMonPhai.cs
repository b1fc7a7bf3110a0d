/*
 * Fills one row of the fight ranking with rank, name, level and damage. A last-hit row hides the
 * rank and shows the last-hit label instead. Clicking the row requests that account's formation.
 */
using UnityEngine;

public class DongNhanTopMonPhai : MonoBehaviour
{
	public UILabel truySatLabel;
	public UILabel hangLabel;
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel mauLabel;
	
	private int _aid;
	
	public void SetInfo(int aid, int thuHang, string name, int level, long tonThuong, bool isLastHit)
	{
		_aid = aid;
		hangLabel.text = thuHang.ToString();
		hangLabel.gameObject.SetActive(!isLastHit);
		nameLabel.text = name;
		levelLabel.text = level.ToString();
		mauLabel.text = string.Format(Localization.instance.Get("DongNhanTopMonPhaiTonThuong"), tonThuong);
		truySatLabel.gameObject.SetActive(isLastHit);
	}
	
	/// <summary>
	/// Sends the account id stored by SetInfo with a second argument of 0.
	/// </summary>
	void OnBtnClick()
	{
		HTTP.Instance.DoiHinhDoiThu (HTTP.Instance.WaitForDoiHinhDoiThu, _aid, 0);
	}
}
