/*
 * Fills one member row from an HTTPLienMinhAccount and keeps the data and list position for click
 * handlers. The title depends only on the position: 0 gives the first title, 1 to 10 the second,
 * and anything above 10 the third.
 */
using UnityEngine;

public class LienMinhThanhVienItem : MonoBehaviour {

	public HTTPLienMinhAccount itemData;
	public int index;
	public UILabel rankLuanKiemLabel;
	public UILabel nameLabel;
	public UILabel congHienLabel;
	public UILabel levelLabel;
	public UILabel chucVuLabel;

	void Start () {}

	public void SetItemData(HTTPLienMinhAccount itemData, int index)
	{
		this.itemData = itemData;
		this.index = index;

		// The rank label is optional, so a prefab without it is still filled.
		if (rankLuanKiemLabel != null) {
			rankLuanKiemLabel.text = string.Empty + itemData.HangLuanKiem;
		}
		nameLabel.text = string.Empty + itemData.DisPlayName;
		congHienLabel.text = string.Empty + itemData.CongHien;
		levelLabel.text = string.Empty + itemData.Level;
		string chucvu = "Minh chủ";
		if (index != 0) {
			if (index <= 10) {
				chucvu = "Thành viên tinh anh";
			} else {
				chucvu = "Thành viên";
			}
		}
		chucVuLabel.text = chucvu;
	}

	void Update () {}
}
