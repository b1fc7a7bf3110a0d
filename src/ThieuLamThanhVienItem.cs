/*
 * One ranking row that writes its rank, name and score into three labels, with no further state.
 */
using UnityEngine;

public class ThieuLamThanhVienItem : MonoBehaviour {
	
	public UILabel				m_hangLabel;
	
	public UILabel				m_nameLabel;
	
	public UILabel				m_ScoreLabel;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public void Set(int hang, string name, int score)
	{
		m_hangLabel.text = hang.ToString ();
		m_nameLabel.text = name.ToString ();
		m_ScoreLabel.text = score.ToString ();
	}
}
