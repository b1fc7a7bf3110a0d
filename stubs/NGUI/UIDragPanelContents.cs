// Stand-in for NGUI 2.x: UIDragPanelContents, the link from a dragged item to its panel.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	// A property, so that the scene wiring gives no item a panel of its own.
	public UIDraggablePanel draggablePanel { get; set; }
}
