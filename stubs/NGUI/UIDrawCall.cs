// Stand-in for NGUI 2.x: UIDrawCall, only for its clipping kinds (nothing is drawn).
public class UIDrawCall
{
	public enum Clipping
	{
		None,
		AlphaClip,
	}
}
