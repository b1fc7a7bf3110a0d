/*
 * Picks NGUI root scaling once at start. Screens taller than 960 pixels render pixel-perfect;
 * shorter ones lay out against a fixed 960-pixel height.
 */
using UnityEngine;

public class UIAutoScale : MonoBehaviour
{
    public const float ConventionalMinRatio = 1.5f;
    public const float ConventionalMaxRatio = 1.667f;
    public const int ConventionalMinHeight = 960;

    void Start()
    {
        UIRoot root = this.GetComponent<UIRoot>();
        if (Screen.height > ConventionalMinHeight)
        {
            root.scalingStyle = UIRoot.Scaling.PixelPerfect;
        }
        else
        {
            root.scalingStyle = UIRoot.Scaling.FixedSize;
            root.manualHeight = ConventionalMinHeight;
        }
    }

}
