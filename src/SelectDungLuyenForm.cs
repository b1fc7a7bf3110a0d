/*
 * Picks the equipment to fuse: the player's weapons, armour and jewellery (fashion cannot be
 * fused), one SelectTrangBiItem row each. A row's fuse button hands its item to
 * DungLuyenTrangBiForm and opens it; the back button returns there unchanged.
 */
using UnityEngine;

public class SelectDungLuyenForm : BaseForm
{
	public AccountInfoGUI accountInfo;
	public GameObject ItemRoot;
	public GameObject ItemPrefab;

	public override void OnActive()
	{
		base.OnActive();
		SyncWithNetworkData();
	}

	public override void OnDeactive()
	{
		base.OnDeactive();
	}

	private void SyncWithNetworkData()
	{
		accountInfo.SyncWithNetworkData();

		foreach (Transform child in ItemRoot.transform)
		{
			Destroy(child.gameObject);
		}

		Vector3 pos = new Vector3(0f, 300f, 0f);
		Vector3 itemSpace = new Vector3(0f, -155f, 0f);
		foreach (HTTPGetUserInfoResponse.trangbi tb in HTTP.Instance.UserInfo.Data.TrangBi)
		{
			if (!(tb.Name.StartsWith("VK_") || tb.Name.StartsWith("AG_") || tb.Name.StartsWith("TS_")))
			{
				continue;
			}
			SelectTrangBiItem item = ((GameObject)Instantiate(ItemPrefab)).GetComponent<SelectTrangBiItem>();
			item.transform.parent = ItemRoot.transform;
			item.transform.localScale = new Vector3(1f, 1f, 1f);
			item.transform.localPosition = pos;
			pos += itemSpace;
			item.SetForTrangBiForm(tb);
		}

		UIDraggablePanel dragPanel = ItemRoot.GetComponent<UIDraggablePanel>();
		if (dragPanel != null)
		{
			dragPanel.ResetPosition();
		}
	}

	private void OnBackClick()
	{
		Gm.ActiveForm = FormName.DungLuyenTrangBiForm;
	}
}
