// Stand-in for NGUI 2.x: UIButtonMessage. A click sends functionName to target (by default the
// button's own object), with the button's object as the argument.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public string functionName;

	// A property, so that the scene wiring leaves it unset as a prefab would.
	public GameObject target { get; set; }

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
