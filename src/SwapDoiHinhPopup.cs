/*
 * Rearranges the line-up: one SwapDoiHinhItem row per occupied formation slot. Pressing a row
 * selects it (it offers "change hero", the others offer "swap with it"); swapping sends the
 * whole formation with the two slots exchanged, and the reply closes the popup.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One popup at a time: Create releases any open instance first and parents the new one under
/// GameManager's popup root.
/// </summary>
public class SwapDoiHinhPopup : MonoBehaviour
{
	public static SwapDoiHinhPopup instance = null;

	public GameObject ItemRoot;
	public GameObject ItemPrefab;

	private List<SwapDoiHinhItem> itemList = new List<SwapDoiHinhItem>();
	private int selectedIdx = -1;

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

	public static void Create()
	{
		Release();
		instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/SwapDoiHinhPopup"))).GetComponent<SwapDoiHinhPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, -100f);
		instance.Set();
	}

	private void Set()
	{
		// Rows start at y=300 and step down 155 for each occupied slot only, so empty slots leave
		// no gap. With slots 0, 2 and 3 filled the rows land at 300, 145 and -10.
		Vector3 pos = new Vector3(0f, 300f, 0f);
		Vector3 itemSpace = new Vector3(0f, -155f, 0f);
		for (int i = 0; i < 8; i++)
		{
			HTTPGetUserInfoResponse.nhanvat nv = HTTP.Instance.UserInfo.GetNhanVatByDoiHinhIdx(i);
			if (nv == null)
			{
				continue;
			}
			SwapDoiHinhItem item = ((GameObject)Instantiate(ItemPrefab)).GetComponent<SwapDoiHinhItem>();
			item.transform.parent = ItemRoot.transform;
			item.transform.localScale = new Vector3(1f, 1f, 1f);
			item.transform.localPosition = pos;
			pos += itemSpace;
			item.Set(nv, i, this);
			itemList.Add(item);
		}
	}

	public void SetActive(int idx)
	{
		selectedIdx = idx;
		foreach (SwapDoiHinhItem item in itemList)
		{
			// Mode 2 goes to the selected row and 1 to every other row.
			item.SetButtonMode(item.DoiHinhIdx == idx ? 2 : 1);
		}
	}

	public void SwapSelectedWith(int idx)
	{
		// Nothing happens until a row has been selected, or when the selected row is pressed
		// again.
		if (selectedIdx < 0 || selectedIdx == idx)
		{
			return;
		}
		HTTPGetUserInfoResponse.doihinh d = HTTP.Instance.UserInfo.Data.DoiHinh;
		// The full eight-slot formation is sent, with only the two chosen entries exchanged.
		// Example: selected 1 and idx 4 with slots [a,b,c,d,e,f,g,h] sends [a,e,c,d,b,f,g,h]. The
		// stored DoiHinh is not touched here, because the ints are copied into a new array.
		int[] doiHinh = new int[] { d.Slot1, d.Slot2, d.Slot3, d.Slot4, d.Slot5, d.Slot6, d.Slot7, d.Slot8 };
		int tmp = doiHinh[selectedIdx];
		doiHinh[selectedIdx] = doiHinh[idx];
		doiHinh[idx] = tmp;
		HTTP.Instance.SetDoiHinh(HTTP.Instance.WaitForSetDoiHinh, false,
			doiHinh[0], doiHinh[1], doiHinh[2], doiHinh[3], doiHinh[4], doiHinh[5], doiHinh[6], doiHinh[7]);
	}
}
