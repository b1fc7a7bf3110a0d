// Stand-in for NGUI 2.x: UIPopupList; its label shows the chosen item.
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public UILabel textLabel;
}
