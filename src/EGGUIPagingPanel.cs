using UnityEngine;

/// <summary>
/// A panel of pages side by side: each active child is a page, pageWidth apart. Showing a page
/// moves the panel so that page sits where the first page started; ChangePage hears of every
/// change of the selected page.
/// </summary>
public class EGGUIPagingPanel : MonoBehaviour
{
	public delegate void OnChangePage(int page);

	public float pageWidth = 960f;
	public int PageSelected = 0;
	public OnChangePage ChangePage;

	bool mStartSet;
	Vector3 mStart;

	/// <summary>
	/// Lays the pages out in a row.
	/// </summary>
	public void Pagging()
	{
		int page = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(page * pageWidth, 0f, child.localPosition.z);
			page++;
		}
	}

	public void MoveToPage(int page)
	{
		if (!mStartSet)
		{
			mStartSet = true;
			mStart = transform.localPosition;
		}
		transform.localPosition = new Vector3(mStart.x - page * pageWidth, mStart.y, mStart.z);
		if (page != PageSelected)
		{
			PageSelected = page;
			if (ChangePage != null) ChangePage(page);
		}
	}

	/// <summary>
	/// Back to the first page.
	/// </summary>
	public void ResetPosition()
	{
		MoveToPage(0);
	}
}
