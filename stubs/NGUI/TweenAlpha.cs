// Stand-in for NGUI 2.x: TweenAlpha moves the alpha of the object's UIPanel, or else of its widget.
using System.Linq;
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIPanel mPanel;
	UIWidget mWidget;
	bool mFound;

	void Find()
	{
		if (mFound) return;
		mFound = true;
		// Looks without GetComponent, which on a placeholder object would add the component it asks for.
		mPanel = gameObject.GetComponents<UIPanel>().FirstOrDefault();
		if (mPanel == null) mWidget = GetComponentsInChildren<UIWidget>(true).FirstOrDefault();
	}

	public float alpha
	{
		get
		{
			Find();
			if (mPanel != null) return mPanel.alpha;
			return mWidget != null ? mWidget.alpha : 0f;
		}
		set
		{
			Find();
			if (mPanel != null) mPanel.alpha = value;
			else if (mWidget != null) mWidget.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		alpha = Mathf.Lerp(from, to, factor);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
