using UnityEngine;

public class LogVanTieuItem : MonoBehaviour {
	public UILabel m_logLabel;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Set(string log) {
		m_logLabel.text = log;
	}
}
