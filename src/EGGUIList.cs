using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays the active children out in a column, top down, cellHeight apart. With numOfPlayer set,
/// the column is centred on the object for that many rows; with sorted set, the children go by
/// name.
/// </summary>
public class EGGUIList : MonoBehaviour
{
	public float cellHeight = 100f;
	public int numOfPlayer = 0;
	public bool sorted = false;

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf) list.Add(child);
		}
		if (sorted) list.Sort((a, b) => string.Compare(a.name, b.name, System.StringComparison.Ordinal));

		float top = numOfPlayer > 0 ? (numOfPlayer - 1) * cellHeight * 0.5f : 0f;
		for (int i = 0; i < list.Count; i++)
		{
			Transform t = list[i];
			t.localPosition = new Vector3(0f, top - i * cellHeight, t.localPosition.z);
		}
	}
}
