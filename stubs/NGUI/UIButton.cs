// Stand-in for NGUI 2.x: UIButton keeps whether it can be pressed; nothing is drawn.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;

	// Tints the button as enabled or disabled: there are no colours on screen here.
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
	}
}
