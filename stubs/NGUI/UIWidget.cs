// Stand-in for NGUI 2.x: UIWidget, the base of the drawn elements. Nothing is drawn; the widget keeps its colour.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}

	// Sizes the widget to its sprite or texture: there are no pixels here, so the size stays as set.
	public void MakePixelPerfect()
	{
	}
}
