// Stand-in for NGUI 2.x: UIPanel keeps its clipping area and alpha; nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 clipRange;
	public float alpha = 1f;

	// Rebuilds the panel's draw calls: there are none here.
	public void Refresh()
	{
	}
}
