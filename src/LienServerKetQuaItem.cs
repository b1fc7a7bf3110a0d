/*
 * Shows a winner name in a result row and enables or disables the button that sends a
 * ThamBaiDeNhat request, which HTTP's WaitForThamBaiDeNhat then handles.
 */
using UnityEngine;

public class LienServerKetQuaItem : MonoBehaviour {
	
	public UILabel VoDichName;
	public UIButton ThamBaiBtn;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnThamBaiClick()
	{
		HTTP.Instance.ThamBaiDeNhat(new HTTP.OnRequest(HTTP.Instance.WaitForThamBaiDeNhat));
	}
	
	public void Set(string vodich_str, bool isEnableThamBaiBtn)
	{
		VoDichName.text = vodich_str;
		if(ThamBaiBtn!=null)
		{
			if(isEnableThamBaiBtn==true)
			{
				ThamBaiBtn.isEnabled = true;
			}
			else
			{
				ThamBaiBtn.isEnabled = false;
			}
		}
	}
}
