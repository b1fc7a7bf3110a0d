// Stand-in for NGUI 2.x: UIDraggablePanel. Moving the contents moves the panel's object and shifts
// its clipping area the other way, as dragging does; nothing is drawn, so no content lies out of bounds.
using System.Linq;
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public Vector2 relativePositionOnReset = Vector2.zero;

	Vector3 mMoved = Vector3.zero;

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel panel = gameObject.GetComponents<UIPanel>().FirstOrDefault();
		if (panel != null)
		{
			Vector4 clip = panel.clipRange;
			clip.x -= relative.x;
			clip.y -= relative.y;
			panel.clipRange = clip;
		}
		mMoved += relative;
	}

	// Puts the contents back where they were before any move.
	public void ResetPosition()
	{
		MoveRelative(mMoved * -1f);
	}

	// Returns whether the contents had to be moved back within the panel's bounds.
	public bool RestrictWithinBounds(bool instant)
	{
		return false;
	}
}
