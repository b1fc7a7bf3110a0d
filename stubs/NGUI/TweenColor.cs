// Stand-in for NGUI 2.x: TweenColor moves the colour of the widget on the object (or under it).
using System.Linq;
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget widget = GetComponentsInChildren<UIWidget>(true).FirstOrDefault();
		if (widget == null) return;
		widget.color = new Color(
			Mathf.Lerp(from.r, to.r, factor),
			Mathf.Lerp(from.g, to.g, factor),
			Mathf.Lerp(from.b, to.b, factor),
			Mathf.Lerp(from.a, to.a, factor));
	}
}
