/*
 * Shows a character's display name, rank icon and level on a title item. The first two come from
 * ConfigManager's character config for the given name.
 */
using UnityEngine;

public class DanhHieuDoiHinhItem : MonoBehaviour {
	
	public UILabel nameLabel;
	public UISprite hangIcon;
	public UILabel levelLabel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Set(string name, int level)
	{	
		// Unknown names leave all three labels unchanged.
		if(ConfigManager.instance.nhanVatCfgs.ContainsKey(name)==false)
			return;
		
		nameLabel.text = ConfigManager.instance.nhanVatCfgs[name].TenHienThi;
		string hangIconStr = string.Format("icon_hang{0}", ConfigManager.instance.nhanVatCfgs[name].Hang);
		hangIcon.spriteName = hangIconStr;
		levelLabel.text = level.ToString();
	}
}
