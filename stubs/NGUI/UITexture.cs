// Stand-in for NGUI 2.x: UITexture keeps the texture and shader it shows; nothing is drawn.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Shader shader;
}
