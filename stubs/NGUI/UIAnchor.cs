// Stand-in for NGUI 2.x: UIAnchor keeps the widget it is anchored to; nothing is laid out on screen.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	// A property, so that the scene wiring gives no anchor a widget of its own.
	public UIWidget widgetContainer { get; set; }
}
