/*
 * One row of a ranking list. Set fills the rank, name and score labels and keeps the reward data,
 * and PhanThuongClick opens a reward popup titled with the row's rank.
 */
using UnityEngine;

public class ThieuLamLienMinhItem : MonoBehaviour {
	
	public UILabel				m_hangLabel;
	
	public UILabel				m_nameLabel;
	
	public UILabel				m_ScoreLabel;
	
	HTTPDanhSachPhanThuongResponse PhanThuong;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public void Set(int hang, string name, int score,HTTPDanhSachPhanThuongResponse pt)
	{
		m_hangLabel.text = hang.ToString ();
		m_nameLabel.text = name.ToString ();
		m_ScoreLabel.text = score.ToString ();
		PhanThuong = pt;
	}

	/// <summary>
	/// Opens the popup only when the reward list has entries; the title reuses the rank label text
	/// set by Set.
	/// </summary>
	void PhanThuongClick()
	{
		if(PhanThuong.PhanThuongList.Count > 0)
		{
			DanhSachPhanThuongPopup.Create("Phần thưởng hạng " + m_hangLabel.text,string.Empty,PhanThuong);
		}
		
	}
}
