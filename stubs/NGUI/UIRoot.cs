// Stand-in for NGUI 2.x: UIRoot keeps its scaling settings; there is no screen to scale to.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		PixelPerfect,
		FixedSize,
	}

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight;
}
