/*
 * Reveals the lines of a title one at a time as a tween. The animated value is floored, and the
 * label shows that many entries from text. Begin starts counting from the currently shown number.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Title")]
public class TweenTitle : UITweener
{
    public float from = 1f;
    public float to = 1f;
    public string[] text;

    Transform mTrans;
    UIWidget mWidget;
    UIPanel mPanel;

    float _number;

    public float number { get { return _number; } set {

            _number = value;
            string str = string.Empty;
            // The first child widget found in Awake must be a UILabel. Every entry gets a leading
            // newline, so the shown string starts with one.
            for (var i = 0; i < _number; i++) {
                str += '\n' + text[i];
            }


            (mWidget as UILabel).text = str;
        } }

    void Awake()
    {
        mPanel = GetComponent<UIPanel>();
        mWidget = GetComponentInChildren<UIWidget>();
    }

    /// <summary>
    /// Tween's update function.
    /// </summary>

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // For example, going from 0 to 3 at factor 0.5 gives 1.5, floored to 1, so only text[0]
        // shows.
        number = Mathf.Floor(Mathf.Lerp(from, to, factor));
    }

    /// <summary>
    /// Start the tweening operation.
    /// </summary>

    static public TweenTitle Begin(GameObject go, float duration, int number)
    {
        TweenTitle comp = UITweener.Begin<TweenTitle>(go, duration);
        comp.from = comp.number;
        comp.to = number;

        // A zero or negative duration jumps straight to the end count and disables the tween.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
