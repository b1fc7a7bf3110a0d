using UnityEngine;

/// <summary>
/// Lays the active children out in rows of maxPerLine, left to right and top down, one cell of
/// cellWidth by cellHeight each.
/// </summary>
public class EGGUIGrid : MonoBehaviour
{
	public int maxPerLine = 4;
	public float cellWidth = 100f;
	public float cellHeight = 100f;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			int x = maxPerLine > 0 ? i % maxPerLine : i;
			int y = maxPerLine > 0 ? i / maxPerLine : 0;
			child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, child.localPosition.z);
			i++;
		}
	}
}
