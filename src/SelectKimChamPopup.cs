/*
 * Lets the player pick which needles to fuse in KimChamForm: one KimChamItem row per kind and
 * level of the needles not placed on a hero. Pressing a row (KimChamItem.OnSelect) hands its
 * kind and level to the form and closes the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectKimChamPopup : MonoBehaviour
{
	public static SelectKimChamPopup instance = null;

	public GameObject ItemRoot;
	public GameObject ItemPrefab;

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
		instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/SelectKimChamPopup"))).GetComponent<SelectKimChamPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, -100f);
		instance.Set();
	}

	private void Set()
	{
		// One row per kind and level: the row's own count label tells how many there are.
		List<string> shown = new List<string>();
		Vector3 pos = new Vector3(0f, 290f, 0f);
		Vector3 itemSpace = new Vector3(0f, -155f, 0f);
		foreach (HTTPGetUserInfoResponse.kimcham kc in HTTP.Instance.UserInfo.Data.KimCham)
		{
			string key = kc.Name + "/" + kc.Level;
			if (kc.EquipNhanVatID > 0 || shown.Contains(key))
			{
				continue;
			}
			shown.Add(key);

			KimChamItem item = ((GameObject)Instantiate(ItemPrefab)).GetComponent<KimChamItem>();
			item.transform.parent = ItemRoot.transform;
			item.transform.localScale = new Vector3(1f, 1f, 1f);
			item.transform.localPosition = pos;
			pos += itemSpace;
			item.Set(kc, true);
		}
	}

	public void SetLoai(string loai)
	{
		SetLevel(loai, 0);
	}

	public void SetLevel(string name, int level)
	{
		KimChamForm form = GameManager.Instance.FormDictionary[FormName.KimChamForm] as KimChamForm;
		form.SetKimCham(name, level);
		Release();
	}
}
