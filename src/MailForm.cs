/*
 * The mailbox: one MailItem row per mail, newest first; each row carries its own buttons (claim
 * a gift, take back stolen fragments, answer a friend invitation, reply, counter-attack).
 * Opening the box fetches the mails again; the read-all button marks them all read.
 */
using UnityEngine;
using System.Collections.Generic;

public class MailForm : BaseForm
{
	public AccountInfoGUI accountInfo;
	public GameObject ItemRoot;
	public GameObject ItemPrefab;

	public override void OnActive()
	{
		base.OnActive();
		SyncWithNetworkData(true);
		HTTP.Instance.GetUserInfo(HTTP.Instance.WaitForGetMail, new string[] { "mails" });
	}

	private void OnReadAllClick()
	{
		HTTP.Instance.ReadAllMail(HTTP.Instance.WaitForReadAllMail);
	}

	public override void OnDeactive()
	{
		base.OnDeactive();
	}

	/// <summary>
	/// resetPosition scrolls back to the top; a refresh after claiming a gift keeps the place.
	/// </summary>
	public void SyncWithNetworkData(bool resetPosition)
	{
		accountInfo.SyncWithNetworkData();

		foreach (Transform child in ItemRoot.transform)
		{
			Destroy(child.gameObject);
		}

		List<HTTPMail> mails = new List<HTTPMail>(HTTP.Instance.UserInfo.Data.Mails);
		mails.Sort((x, y) => y.RemoveTime.CompareTo(x.RemoveTime));

		Vector3 pos = new Vector3(0f, 300f, 0f);
		Vector3 itemSpace = new Vector3(0f, -155f, 0f);
		foreach (HTTPMail mail in mails)
		{
			MailItem item = ((GameObject)Instantiate(ItemPrefab)).GetComponent<MailItem>();
			item.transform.parent = ItemRoot.transform;
			item.transform.localScale = new Vector3(1f, 1f, 1f);
			item.transform.localPosition = pos;
			pos += itemSpace;
			item.Set(mail);
		}

		UIDraggablePanel dragPanel = ItemRoot.GetComponent<UIDraggablePanel>();
		if (resetPosition && dragPanel != null)
		{
			dragPanel.ResetPosition();
		}
	}
}
