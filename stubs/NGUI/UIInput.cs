// Stand-in for NGUI 2.x: UIInput keeps the text typed into it.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public enum KeyboardType
	{
		Default,
		NumberPad,
	}

	public string text = "";
	public KeyboardType type = KeyboardType.Default;
}
