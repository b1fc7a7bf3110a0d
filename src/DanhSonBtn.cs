/*
 * A toggle button for one DanhSon entry. SetInfo stores the index and name, and when the
 * UICheckbox is checked it swaps the sprite and reports the index through onActivate.
 */
using UnityEngine;

public class DanhSonBtn : MonoBehaviour 
{
	public UILabel NameLabel;
	public UISprite Sprite;
	UICheckbox _cb;
	
	string activeSpriteName = "danh_son (6)";
	string inactiveSpriteName = "danh_son (7)";
	
	public System.Action<int> onActivate;
	
	public int DanhSonIdx;
	
	
	void Awake()
	{
		// The handler is attached only when a UICheckbox is on the same object; without one, the
		// sprite never changes.
		_cb = GetComponent<UICheckbox>();
		if(_cb != null)
		{
			_cb.onStateChange = OnStateChange;
		}
	}
	public void SetInfo(int danhSonIdx,string danhSonName)
	{
		if(NameLabel != null)
		{
			NameLabel.text = danhSonName;
		}
		DanhSonIdx = danhSonIdx;
	}
	void OnStateChange(bool isActivate)
	{
		if(Sprite != null)
			Sprite.spriteName = isActivate ? activeSpriteName : inactiveSpriteName;
		
		
		if(isActivate && onActivate != null)
			onActivate(DanhSonIdx);
	}
}
