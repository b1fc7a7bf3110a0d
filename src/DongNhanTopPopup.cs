/*
 * Shows a ranked list of sects by total damage, with one DongNhanTopMonPhai row per entry, in the
 * order the list arrives. Create replaces any open instance before filling the rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class DongNhanTopPopup : MonoBehaviour 
{
	public static DongNhanTopPopup instance = null;

	public EGGUIList list;

	public static void Release()
	{
		if( instance != null )
		{
			GameObject.Destroy(instance.gameObject);
			instance = null;
		}
	}

	private void OnCloseClick()
	{
		DongNhanTopPopup.Release();
	}

	public static void Create(List<HTTPDongNhanResponse.MonPhaiTop> top)
	{
		Release();

		instance = (Instantiate(Resources.Load("Prefab/GUI/DongNhan/DongNhanTopPopup")) as GameObject).GetComponent<DongNhanTopPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, 0);

		instance.Set(top);
	}

	private void Set(List<HTTPDongNhanResponse.MonPhaiTop> top)
	{
		int rank = 1;
		foreach(HTTPDongNhanResponse.MonPhaiTop info in top)
		{
			GameObject obj = (GameObject)Instantiate(Resources.Load("Prefab/GUI/DongNhan/DongNhanTopMonPhai"));
			obj.transform.parent = list.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;
			
			DongNhanTopMonPhai item = obj.GetComponent<DongNhanTopMonPhai>();
			// rank++ passes the current value before incrementing, so the first entry is shown as
			// rank 1, the second as rank 2, and so on.
			item.SetInfo(info.Aid, rank++, info.Name, info.Level, info.TotalThuongTon, info.IsLastHit);
		}

		// Rows are created at the origin and laid out by a single Reposition once all of them are
		// added.
		list.Reposition();
	}
}
