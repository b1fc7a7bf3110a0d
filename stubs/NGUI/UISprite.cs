// Stand-in for NGUI 2.x: UISprite keeps the name of the sprite it shows and its atlas; nothing is drawn.
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName;

	// A property, so that the scene wiring gives no sprite an atlas of its own.
	public UIAtlas atlas { get; set; }
}
