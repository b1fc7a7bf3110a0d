using UnityEngine;

/// <summary>
/// Counts a number from 'from' to 'to' on the object's label, shown whole after the header text.
/// </summary>
[AddComponentMenu("NGUI/Tween/Number")]
public class TweenNumber : UITweener
{
    public float from = 0f;
    public float to = 0f;
    public string header = string.Empty;

    UILabel mLabel;

    float _number;

    public float number
    {
        get { return _number; }
        set
        {
            _number = value;
            if (mLabel == null) mLabel = GetComponentInChildren<UILabel>();
            if (mLabel != null) mLabel.text = header + ((long)_number).ToString();
        }
    }

    /// <summary>
    /// Tween's update function.
    /// </summary>

    protected override void OnUpdate(float factor, bool isFinished)
    {
        number = Mathf.Floor(Mathf.Lerp(from, to, factor));
    }

    /// <summary>
    /// Start the tweening operation.
    /// </summary>

    static public TweenNumber Begin(GameObject go, float duration, long to)
    {
        TweenNumber comp = UITweener.Begin<TweenNumber>(go, duration);
        comp.from = comp.number;
        comp.to = to;

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
