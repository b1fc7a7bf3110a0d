/*
 * Fills one reward row: the display name from ConfigManager.instance.nhanVatCfgs by code, the
 * avatar, the gained exp as "+N", and the old and new level. Awake gives the labels a dark color,
 * and SetData can switch them to a light one. Every widget is optional, and null ones are skipped.
 */
using UnityEngine;

public class DeTuKhenThuong : MonoBehaviour {

	public NhanVatAvatar avatar;
	public UILabel NameLabel;
	public UILabel ExpLabel;
	public UILabel LevelLabel;
	public UILabel NewLevelLabel;
	public UISprite NewLevelSprite;
	public UILabel capLabel;
	
	Color blackColor = new Color(90f/255, 47f/255, 8f/255);
	Color lightColor = new Color(1, 1f*251/255, 215f/255);
	
	void Awake() {
		if(capLabel!=null)
		{
			capLabel.color = blackColor;
		}
		if(NameLabel !=null)
		{
			NameLabel.color = blackColor;
		}
		if(LevelLabel !=null)
		{
			LevelLabel.color = blackColor;
		}
		if(NewLevelLabel !=null)
		{
			NewLevelLabel.color = blackColor;
		}
	}

	/// <summary>
	/// The light color is only ever applied, never undone, so after one call with true, later calls
	/// with false keep it. The new-level widgets show only when newLevel exceeds level: level 3
	/// with newLevel 4 shows them, and the default newLevel of 0 hides them for any level of 0 or
	/// more.
	/// </summary>
	public void SetData(string nhanVatCode, long exp, int level, int newLevel = 0, bool useLightColorName = false, int capHKNV = 0) {
		if (capLabel != null && useLightColorName)
		{
			capLabel.color = lightColor;
		}
		
		if(NameLabel!=null)
		{
			if (useLightColorName)
			{
				NameLabel.color = lightColor;
			}
			NameLabel.text = ConfigManager.instance.nhanVatCfgs[nhanVatCode].TenHienThi;
		}
		
		if(avatar!=null)
		{
			avatar.Set(nhanVatCode, false, -1, -1, capHKNV);
		}
		
		if(ExpLabel!=null)
		{
			ExpLabel.text = "+" + exp;
		}
		
		if(LevelLabel!=null)
		{
			if (useLightColorName) {
				LevelLabel.color = lightColor;
			}
			LevelLabel.text = level.ToString();
		}
		
		if(NewLevelLabel != null)
		{ 
			if (useLightColorName) {
				NewLevelLabel.color = lightColor;
			}
			NewLevelLabel.gameObject.SetActive(newLevel>level);
			NewLevelLabel.text = newLevel.ToString();
		}
		
		if(NewLevelSprite != null)
		{
			NewLevelSprite.gameObject.SetActive(newLevel>level);
		}
	}
}
