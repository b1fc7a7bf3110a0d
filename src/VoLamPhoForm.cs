/*
 * The encyclopedia: every hero, piece of equipment and skill in the config, under three tabs,
 * with the ones the player has met (seen in a battle or opened in a detail popup) in colour and
 * the rest greyed out; any entry can still be opened. The count shows met over total. What was
 * met is kept on the device by SetVoLamPhoStatus.
 */
using UnityEngine;
using System.Collections.Generic;

public class VoLamPhoForm : BaseForm
{
	public GameObject ItemRoot;
	public GameObject ItemPrefab;
	public GameObject nhanVatPrefab;
	public UILabel countLabel;

	private int m_Tab = 0; // 0 nhan vat, 1 trang bi, 2 vo cong

	public static void SetVoLamPhoStatus(string codeName, int status)
	{
		PlayerPrefs.SetInt("VoLamPho_" + codeName, status);
	}

	private static bool IsSeen(string codeName)
	{
		return PlayerPrefs.GetInt("VoLamPho_" + codeName, 0) > 0;
	}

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
		foreach (Transform child in ItemRoot.transform)
		{
			Destroy(child.gameObject);
		}

		ICollection<string> codes;
		if (m_Tab == 0) codes = ConfigManager.instance.nhanVatCfgs.Keys;
		else if (m_Tab == 1) codes = ConfigManager.instance.trangBiCfgs.Keys;
		else codes = ConfigManager.instance.voCongCfgs.Keys;

		// Five entries a row, rows going down.
		int i = 0;
		int seen = 0;
		foreach (string code in codes)
		{
			bool isSeen = IsSeen(code);
			if (isSeen) seen++;
			Vector3 pos = new Vector3(-240f + (i % 5) * 120f, 300f - (i / 5) * 120f, 0f);
			if (m_Tab == 0)
			{
				NhanVatAvatar avatar = ((GameObject)Instantiate(nhanVatPrefab)).GetComponent<NhanVatAvatar>();
				avatar.transform.parent = ItemRoot.transform;
				avatar.transform.localScale = Vector3.one;
				avatar.transform.localPosition = pos;
				avatar.Set(code, false);
				avatar.SetActive(isSeen);
			}
			else
			{
				OtherAvatar avatar = ((GameObject)Instantiate(ItemPrefab)).GetComponent<OtherAvatar>();
				avatar.transform.parent = ItemRoot.transform;
				avatar.transform.localScale = Vector3.one;
				avatar.transform.localPosition = pos;
				avatar.Set(code, false, 1, 0, -1, -1, -1, -1);
				avatar.SetActive(isSeen);
			}
			i++;
		}
		countLabel.text = string.Format("{0}/{1}", seen, i);
	}

	private void SelectTab(int tab)
	{
		if (m_Tab == tab)
		{
			return;
		}
		m_Tab = tab;
		SyncWithNetworkData();
	}

	public void OnSelectNhanVatTab(bool isActive)
	{
		if (isActive) SelectTab(0);
	}

	public void OnSelectTrangBiTab(bool isActive)
	{
		if (isActive) SelectTab(1);
	}

	public void OnSelectVoCongTab(bool isActive)
	{
		if (isActive) SelectTab(2);
	}
}
