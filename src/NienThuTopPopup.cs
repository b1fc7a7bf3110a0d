/*
 * Shows the sects that hit the four beasts hardest last time, one NienThuTopMonPhai row per
 * entry, ranked in the order the list arrives. Create replaces any open instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class NienThuTopPopup : MonoBehaviour
{
	/// <summary>
	/// Holds at most one open popup, and both Release and Create go through it.
	/// </summary>
	public static NienThuTopPopup instance = null;

	public EGGUIList list;

	/// <summary>
	/// Because the static field is nulled after the destroy, a later Release with nothing open does
	/// nothing.
	/// </summary>
	public static void Release()
	{
		if (instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
	}

	private void OnCloseClick()
	{
		Release();
	}

	public static void Create(List<HTTPNienThuResponse.MonPhaiTop> top)
	{
		Release();
		instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/NienThu/NienThuTopPopup"))).GetComponent<NienThuTopPopup>();
		// The popup is parented under popupRoot before its scale and position are reset, so those
		// local values are relative to the popup layer.
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, 0f);
		instance.Set(top);
	}

	private void Set(List<HTTPNienThuResponse.MonPhaiTop> top)
	{
		int rank = 1;
		foreach (HTTPNienThuResponse.MonPhaiTop info in top)
		{
			GameObject obj = (GameObject)Instantiate(Resources.Load("Prefab/GUI/NienThu/NienThuTopMonPhai"));
			obj.transform.parent = list.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;

			NienThuTopMonPhai item = obj.GetComponent<NienThuTopMonPhai>();
			// rank++ passes the current rank and then raises it, so the first entry gets 1 and the
			// second gets 2.
			item.SetInfo(info.Aid, rank++, info.Name, info.Level, info.TotalThuongTon, info.IsLastHit);
		}
		// This is called once, after every row is attached, because each row was left at the local
		// origin.
		list.Reposition();
	}
}
