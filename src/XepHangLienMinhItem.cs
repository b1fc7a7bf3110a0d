/*
 * One row of the guild ranking list: SetItemData stores the row's index and fills the labels from
 * an HTTPLienMinh.
 */
using UnityEngine;

public class XepHangLienMinhItem : MonoBehaviour {

	public HTTPLienMinh itemData;
	public int index;
	
	public UILabel rankLabel;
	public UILabel nameLabel;
	public UILabel managerLabel;
	public UILabel levelLabel;
	public UILabel countLabel;
	
	void Start () {
	}
	
	public void SetItemData(HTTPLienMinh itemData, int index) {
		this.index = index;
		// Indexes from 20 upward show a placeholder rank instead of index + 1, while index 19
		// still shows 20.
		if (index >= 20) {
			rankLabel.text = "??";
		} else {
			rankLabel.text = "" + (index + 1);
		}
		nameLabel.text = "" + itemData.DisplayName;
		managerLabel.text = "" + itemData.TenMinhChu;
		levelLabel.text = "" + itemData.Level;
		countLabel.text = "" + itemData.MemberNum + "/" + itemData.MaxNum;

	}
	
	// Update is called once per frame
	void Update () {	
	}
}
