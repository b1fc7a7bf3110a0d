/*
 * Drives the upgrade screen for the orb named by TargetChanKhiID, which gains exp either from
 * other orbs fed to it or from paying bac. OnActive calls SyncWithNetworkData, which builds a
 * sorted list of unequipped candidate orbs and a pool of 30 items that Update recycles five at a
 * time as the panel scrolls. Selecting, deselecting or auto-selecting feed orbs edits
 * listSuDungChanKhi and bonusExp, and RefreshExpGUI then projects the resulting level, stat, exp
 * bar and bac cost. IsUseBac switches between the two modes, and OnOkClick sends the matching
 * request through HTTP.TangCapChanKhi.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NangCapChanKhiForm : BaseForm
{
	/// <summary>
	/// Size of the recycled item pool: 6 rows of 5, so one swap moves exactly one row.
	/// </summary>
	const int maxLuyenKhiCount = 30;

	public GameObject ItemRoot;
	public GameObject ItemPrefab;
	public ChanKhiItem targetChanKhi;
	
	public UISprite nextChiSoIcon;
	public UILabel nextChiSoLabel;
	public UILabel expBarLabel;
	public UILabel m_bacNeedUpgradeLabel;
	
	public UISlider expBar;

	public GameObject button1Type;
	public GameObject button2Type;

	public GameObject gameFrame;

	public DongThoiTrangItem m_nextDongSTT1Item;
	public DongThoiTrangItem m_nextDongSTT2Item;

	int targetChanKhiID = 0;

	/// <summary>
	/// Projected total exp and the threshold for the projected level, written by RefreshExpGUI and
	/// used by OnSelectAllBinh as its starting point.
	/// </summary>
	int CurrentExp;
	int NeedExp;
	/// <summary>
	/// IsAutoSelected blocks a repeat auto-select until a manual pick or reset clears it; IsUseBac
	/// means bonusExp holds the bac preview instead of the sum of fed orbs.
	/// </summary>
	bool IsAutoSelected = false;
	bool IsUseBac = false;

	/// <summary>
	/// IDs of orbs chosen as feed; an ID is never added twice, and this list is what OnOkClick
	/// sends.
	/// </summary>
	List<int> listSuDungChanKhi = new List<int>();
	/// <summary>
	/// Candidate feed orbs in display order; the pooled items show a 30-entry window of it.
	/// </summary>
	List<HTTPGetUserInfoResponse.orb> listChanKhiData = new List<HTTPGetUserInfoResponse.orb>();

	UIPanel LuyenKhiClipPanel;
	List<ChanKhiItem> itemList = new List<ChanKhiItem>();
	/// <summary>
	/// Index into listChanKhiData of the orb shown by itemList[0]; it only changes by 5, so it
	/// stays a multiple of 5.
	/// </summary>
	int startItemGUI_Idx = 0;
	/// <summary>
	/// Exp added on top of the target's own Exp in the preview.
	/// </summary>
	int bonusExp = 0;

	public int TargetChanKhiID
	{
		get { return targetChanKhiID; }
		set { targetChanKhiID = value; }
	}

	// Use this for initialization
	void Start ()
	{
		// Start runs before the first Update, so the clip panel that Update reads is set by then.
		LuyenKhiClipPanel = ItemRoot.GetComponent<UIPanel>();
	}

	void Awake ()
	{
	}

	public void OnSelectAllDinh()
	{
	}

	public void OnSelectAllBinh()
	{
		HTTPGetUserInfoResponse.orb data1 = HTTP.Instance.UserInfo.Data.Orb.Find(e => e.ID == targetChanKhiID);

		// Level 20 is the cap checked by every upgrade path; at or above it nothing is selected.
		if (data1.Level >= 20)
		{
			MessagePopup.Create("Chân khí đã đạt cấp tối đa");
			return;
		}

		// Auto-selecting feed orbs leaves bac mode before ForceActiveForm is called for this form.
		if (IsUseBac)
		{
			IsUseBac = false;
			GameManager.Instance.ForceActiveForm(FormName.NangCapChanKhiForm);
		}

		if (IsAutoSelected)
			return;
		IsAutoSelected = true;

		List<int> addToSelectedList = new List<int>();

		// Greedy pass over candidates in sort order, skipping four named orbs, orbs above level 1
		// and ones already chosen, until the running total reaches NeedExp or 2001 picks. E.g.
		// CurrentExp 150, NeedExp 200, feed values 30 then 40: 180 falls short, 220 stops the loop
		// with two picks.
		int expHasBeenUsed = CurrentExp;
		int exp_Need = NeedExp;

		int checkCount = 0;

		foreach (HTTPGetUserInfoResponse.orb data in listChanKhiData)
		{
			if (data.Name == "CK_HuyThien" || data.Name == "CK_HoThien" || data.Name == "CK_TeThien" || data.Name == "CK_VoThuong")
				continue;
			
			ChanKhiCfg cfg = ConfigManager.instance.chanKhiCfgs[data.Name];

			if (data.Level > 1 || listSuDungChanKhi.Contains(data.ID))
				continue;

			checkCount++;

			// Local copies are used because OnSelectChanKhi below re-runs RefreshExpGUI and
			// rewrites CurrentExp and NeedExp.
			expHasBeenUsed += ConfigManager.instance.GetChanKhiGiaTri(data.Name, data.Exp);

			OnSelectChanKhi(data);

			addToSelectedList.Add(data.ID);

			if (expHasBeenUsed >= exp_Need) break;
			if (checkCount > 2000) break;
		}
		// Set again because each OnSelectChanKhi call above resets IsAutoSelected to false;
		// without it the guard at the top would not block a second run.
		IsAutoSelected = true;

		if (addToSelectedList.Count == 0)
			return;

		//Ẩn chân khí đang được hút để nguyên liệu
		foreach(ChanKhiItem item in itemList)
		{
			// Pooled items showing a just-picked orb get SetActive(false), the same treatment the
			// scroll code gives selected orbs.
			if (addToSelectedList.Contains(item.ChanKhiData.ID))
			{
				item.SetActive(false);
			}
		}
	}

	void Update()
	{
		if (itemList.Count > 0)
		{
			// When the last row's y comes within 150 below the clip y, the top row moves to the
			// bottom; otherwise, when the first row is less than 150 above it, the bottom row
			// moves to the top. At most one swap happens per frame.
			Vector4 clipPanel = LuyenKhiClipPanel.clipRange;

			ChanKhiItem lastItem = itemList[itemList.Count - 1];
			float lastItemY = lastItem.transform.localPosition.y;

			ChanKhiItem firstItem = itemList[0];
			float firstItemY = firstItem.transform.localPosition.y;



			if (lastItemY - clipPanel.y > -150f)
			{
				LuyenKhiSwapDragListDown();
			}
			else if (firstItemY - clipPanel.y < 150f)
			{
				LuyenKhiSwapDragListUp();
			}
		}
	}
	
	public void LuyenKhiSwapDragListDown()
	{
		// Data index for the row entering at the bottom. With 47 candidates and start 15 it is 45,
		// so entries 45 and 46 fill two items and three are hidden; the next call gets 50 and
		// returns.
		int displayItemStartSid = startItemGUI_Idx + maxLuyenKhiCount;

		if (displayItemStartSid >= listChanKhiData.Count)
			return;

		Vector3 moveVec = new Vector3(0, -160f, 0);
		ChanKhiItem item0 = itemList[0];
		ChanKhiItem item1 = itemList[1];
		ChanKhiItem item2 = itemList[2];
		ChanKhiItem item3 = itemList[3];
		ChanKhiItem item4 = itemList[4];

		ChanKhiItem item5 = itemList[itemList.Count - 5];
		ChanKhiItem item6 = itemList[itemList.Count - 4];
		ChanKhiItem item7 = itemList[itemList.Count - 3];
		ChanKhiItem item8 = itemList[itemList.Count - 2];
		ChanKhiItem item9 = itemList[itemList.Count - 1];

		// The top five items move to the end of itemList and sit one 160-unit row below the former
		// last row, keeping itemList ordered top to bottom.
		itemList.RemoveRange(0, 5);
		itemList.Add(item0);
		itemList.Add(item1);
		itemList.Add(item2);
		itemList.Add(item3);
		itemList.Add(item4);

		item0.transform.localPosition = item5.transform.localPosition + moveVec;
		item1.transform.localPosition = item6.transform.localPosition + moveVec;
		item2.transform.localPosition = item7.transform.localPosition + moveVec;
		item3.transform.localPosition = item8.transform.localPosition + moveVec;
		item4.transform.localPosition = item9.transform.localPosition + moveVec;

		startItemGUI_Idx += 5;

		// Each recycled item gets its orb or is hidden past the list end; orbs already in
		// listSuDungChanKhi get SetActive(false), the rest SetActive(true).
		if (displayItemStartSid < listChanKhiData.Count)
		{
			item0.Set(listChanKhiData[displayItemStartSid], false);
			NGUITools.SetActive(item0.gameObject, true);
			if(!listSuDungChanKhi.Contains(listChanKhiData[displayItemStartSid].ID))
			{
				item0.SetActive(true);
			}else
			{
				item0.SetActive(false);
			}
		}
		else
		{
			NGUITools.SetActive(item0.gameObject, false);
		}
		if (displayItemStartSid + 1 < listChanKhiData.Count)
		{
			item1.Set(listChanKhiData[displayItemStartSid + 1], false);
			NGUITools.SetActive(item1.gameObject, true);
			if (!listSuDungChanKhi.Contains(listChanKhiData[displayItemStartSid + 1].ID))
			{
				item1.SetActive(true);
			}
			else
			{
				item1.SetActive(false);
			}
		}
		else
		{
			NGUITools.SetActive(item1.gameObject, false);
		}
		if (displayItemStartSid + 2 < listChanKhiData.Count)
		{
			item2.Set(listChanKhiData[displayItemStartSid + 2], false);
			NGUITools.SetActive(item2.gameObject, true);
			if (!listSuDungChanKhi.Contains(listChanKhiData[displayItemStartSid + 2].ID))
			{
				item2.SetActive(true);
			}
			else
			{
				item2.SetActive(false);
			}
		}
		else
		{
			NGUITools.SetActive(item2.gameObject, false);
		}
		if (displayItemStartSid + 3 < listChanKhiData.Count)
		{
			item3.Set(listChanKhiData[displayItemStartSid + 3], false);
			NGUITools.SetActive(item3.gameObject, true);
			if (!listSuDungChanKhi.Contains(listChanKhiData[displayItemStartSid + 3].ID))
			{
				item3.SetActive(true);
			}
			else
			{
				item3.SetActive(false);
			}
		}
		else
		{
			NGUITools.SetActive(item3.gameObject, false);
		}
		if (displayItemStartSid + 4 < listChanKhiData.Count)
		{
			item4.Set(listChanKhiData[displayItemStartSid + 4], false);
			NGUITools.SetActive(item4.gameObject, true);
			if (!listSuDungChanKhi.Contains(listChanKhiData[displayItemStartSid + 4].ID))
			{
				item4.SetActive(true);
			}
			else
			{
				item4.SetActive(false);
			}
		}
		else
		{
			NGUITools.SetActive(item4.gameObject, false);
		}
	}

	public void LuyenKhiSwapDragListUp()
	{
		// At index 0 there is no data row above the first one.
		if (startItemGUI_Idx < 5)
			return;

		Vector3 moveVec = new Vector3(0, -160f, 0);
		ChanKhiItem item0 = itemList[0];
		ChanKhiItem item1 = itemList[1];
		ChanKhiItem item2 = itemList[2];
		ChanKhiItem item3 = itemList[3];
		ChanKhiItem item4 = itemList[4];

		ChanKhiItem item5 = itemList[itemList.Count - 5];
		ChanKhiItem item6 = itemList[itemList.Count - 4];
		ChanKhiItem item7 = itemList[itemList.Count - 3];
		ChanKhiItem item8 = itemList[itemList.Count - 2];
		ChanKhiItem item9 = itemList[itemList.Count - 1];

		// The bottom five items move to the front, one row above the current first row. Because
		// the index drops by 5 from a position already reached, entries start to start+4 always
		// exist, so all five are shown.
		itemList.RemoveRange(itemList.Count - 5, 5);
		itemList.Insert(0, item9);
		itemList.Insert(0, item8);
		itemList.Insert(0, item7);
		itemList.Insert(0, item6);
		itemList.Insert(0, item5);

		item5.transform.localPosition = item0.transform.localPosition - moveVec;
		item6.transform.localPosition = item1.transform.localPosition - moveVec;
		item7.transform.localPosition = item2.transform.localPosition - moveVec;
		item8.transform.localPosition = item3.transform.localPosition - moveVec;
		item9.transform.localPosition = item4.transform.localPosition - moveVec;

		startItemGUI_Idx -= 5;

		item5.Set(listChanKhiData[startItemGUI_Idx], false);
		if (!listSuDungChanKhi.Contains(listChanKhiData[startItemGUI_Idx].ID))
		{
			item5.SetActive(true);
		}
		else
		{
			item5.SetActive(false);
		}
		item6.Set(listChanKhiData[startItemGUI_Idx + 1], false);
		if (!listSuDungChanKhi.Contains(listChanKhiData[startItemGUI_Idx + 1].ID))
		{
			item6.SetActive(true);
		}else
		{
			item6.SetActive(false);
		}

		item7.Set(listChanKhiData[startItemGUI_Idx + 2], false);
		if (!listSuDungChanKhi.Contains(listChanKhiData[startItemGUI_Idx + 2].ID))
		{
			item7.SetActive(true);
		}
		else
		{
			item7.SetActive(false);
		}
		item8.Set(listChanKhiData[startItemGUI_Idx + 3], false);
		if (!listSuDungChanKhi.Contains(listChanKhiData[startItemGUI_Idx + 3].ID))
		{
			item8.SetActive(true);
		}
		else
		{
			item8.SetActive(false);
		}
		item9.Set(listChanKhiData[startItemGUI_Idx + 4], false);
		if (!listSuDungChanKhi.Contains(listChanKhiData[startItemGUI_Idx + 4].ID))
		{
			item9.SetActive(true);
		}
		else
		{
			item9.SetActive(false);
		}

		NGUITools.SetActive(item5.gameObject, true);
		NGUITools.SetActive(item6.gameObject, true);
		NGUITools.SetActive(item7.gameObject, true);
		NGUITools.SetActive(item8.gameObject, true);
		NGUITools.SetActive(item9.gameObject, true);
	}

	public override void OnActive()
	{
		base.OnActive();
		// Every activation rebuilds the list and drops any selection.
		SyncWithNetworkData();
	}

	public override void OnDeactive()
	{
		base.OnDeactive();
	}

	public void OnDeSelectChanKhi(HTTPGetUserInfoResponse.orb data) 
	{
		// Only a selected orb subtracts its value, so deselecting the same orb twice changes
		// nothing.
		if (listSuDungChanKhi.Contains(data.ID))
		{
			listSuDungChanKhi.Remove(data.ID);
			bonusExp -= ConfigManager.instance.GetChanKhiGiaTri(data.Name, data.Exp);
			RefreshExpGUI();
		}

		// With nothing left selected, the initial button set returns.
		if (listSuDungChanKhi.Count == 0)
        {
			NGUITools.SetActive(button1Type, true);
			NGUITools.SetActive(button2Type, false);
        }
	}

	public void OnSelectChanKhi(HTTPGetUserInfoResponse.orb data)
	{
		// Leaving bac mode discards the bac preview so feed values are not added on top of it;
		// both flags are cleared even if the level check below returns.
		if (IsUseBac)
		{
			bonusExp = 0;
		}
		IsUseBac = false;
		IsAutoSelected = false;

		//Check if exceed max level
		HTTPGetUserInfoResponse.orb orb = HTTP.Instance.UserInfo.Data.Orb.Find(e => e.ID == targetChanKhiID);
		if (orb.Level >= 20)
		{
			MessagePopup.Create("Chân khí đã đạt cấp tối đa");
			return;
		}

		// A repeated ID adds nothing, so bonusExp counts each orb once.
		if (!listSuDungChanKhi.Contains(data.ID)){
			listSuDungChanKhi.Add(data.ID);
			bonusExp += ConfigManager.instance.GetChanKhiGiaTri(data.Name, data.Exp);
			RefreshExpGUI();
		}

		NGUITools.SetActive(button1Type, false);
		NGUITools.SetActive(button2Type, true);
	}

	public void RefreshExpGUI()
	{
		HTTPGetUserInfoResponse.orb data = HTTP.Instance.UserInfo.Data.Orb.Find(e => e.ID == targetChanKhiID);
		// Returns without touching the UI if the target is missing or has no config.
		if (data == null || !ConfigManager.instance.chanKhiCfgs.ContainsKey(data.Name))
			return;

		// newLevel climbs while the total reaches the current level's threshold, and earlier
		// thresholds are not subtracted. E.g. Exp 50, bonus 100, need(3)=120, need(4)=200,
		// starting at level 3, gives level 4 and a bar of 150/200.
		int newExp = data.Exp + bonusExp;

		int newLevel = data.Level;
		int need_Exp = 10000000;
		while (true)
		{
			need_Exp = ConfigManager.instance.GetChanKhiGiaTriNeed(data.Name, newLevel);

			if (newExp >= need_Exp)
			{
				newLevel++;
			}
			else
			{
				break;
			}
		}

		targetChanKhi.Set(data, false);
		ChanKhiCfg cfg = ConfigManager.instance.chanKhiCfgs[data.Name];

		nextChiSoIcon.spriteName = targetChanKhi.chiSoIcon.spriteName;
		nextChiSoIcon.MakePixelPerfect();

		// Next stat is CoSo plus TangTruong for each projected level.
		nextChiSoLabel.text = (cfg.CoSo + newLevel * cfg.TangTruong).ToString();
		expBarLabel.text = string.Format("{0}/{1}", newExp, need_Exp);
		expBar.sliderValue = (float)newExp / (float)need_Exp;

		CurrentExp = newExp;
		NeedExp = need_Exp;

		// For this orb kind the two next-level lines come from a ChanKhi built at newLevel + 1; a
		// zero ChiSoSongThuocTinh is first overwritten on the shared user-info object with a fixed
		// value.
		if (data.Name == "CK_SongThuocTinh")
        {
			if (data.ChiSoSongThuocTinh == 0)
            {
				data.ChiSoSongThuocTinh = 83952898;
			}

			ChanKhi nextLevelData = new ChanKhi(data.Name, newLevel + 1);
			nextLevelData.SetChiSoSongThuocTinh(data.ChiSoSongThuocTinh);

			m_nextDongSTT1Item.Set(nextLevelData.ChiSoSongThuocTinh1, (int)nextLevelData.GetChiSoSongThuocTinhDong1());
			m_nextDongSTT2Item.Set(nextLevelData.ChiSoSongThuocTinh2, (int)nextLevelData.GetChiSoSongThuocTinhDong2());
		}

		// Bac cost is for the level after the current one, not the projected level; at level 20 or
		// more the label reads MAX.
		if (data.Level < 20)
		{
			long bacNeedUpgradeChanKhi = ConfigManager.GetBacNeedUpgradeChanKhi(data.Name, cfg.Hang, data.Level + 1);
			m_bacNeedUpgradeLabel.text = bacNeedUpgradeChanKhi.ToString();
		}
		else
		{
			m_bacNeedUpgradeLabel.text = "MAX";
		}
	}

	void SyncWithNetworkData()
	{
		// Selection and bonus are reset before RefreshExpGUI, so the preview shows only the
		// target's real exp.
		IsAutoSelected = false;

		// Requires an AccountInfoGUI on the same GameObject.
		AccountInfoGUI acInfoGUI = gameObject.GetComponent<AccountInfoGUI>();
		acInfoGUI.SyncWithNetworkData();

		bonusExp = 0;
		listSuDungChanKhi.Clear();
		RefreshExpGUI();

		NGUITools.SetActive(button1Type, true);
		NGUITools.SetActive(button2Type, false);

		// Old pooled items are destroyed and both lists emptied before rebuilding.
		foreach (Transform child in ItemRoot.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
		itemList.Clear();
		listChanKhiData.Clear();

		startItemGUI_Idx = 0;

		Vector3 startV3 = new Vector3(0, 170, 0);

		int itemHeight = 160;
		// Column step scaled by the frame's x scale relative to 757; at scale 757 it is 140,
		// giving columns at -280, -140, 0, 140, 280.
		int itemWidth_2 = (int)(140 * (gameFrame.transform.localScale.x / 757f));
		
		foreach (HTTPGetUserInfoResponse.orb data in HTTP.Instance.UserInfo.Data.Orb)
		{
			// Orbs equipped on a character and the target itself are never offered as feed.
			if (data.EquipNhanVatID > 0)
			{
				continue;
			}

			if (data.ID == TargetChanKhiID)
			{
				continue;
			}

			listChanKhiData.Add(data);
		}
		// The arguments are swapped, so the order is the reverse of what CompareChanKhi gives for
		// (x, y).
		listChanKhiData.Sort((x, y) => ConfigManager.instance.CompareChanKhi(y.Name, y.Level, x.Name, x.Level));
		
		for (int i = 0; i < maxLuyenKhiCount; i++)
		{
			// Item i sits in row i / 5 and column i % 5; rows start at y 170 and step down 160,
			// the same step the recycling uses. E.g. i = 7 lands in row 1 at y 10, middle column.
			float posY = startV3.y + (i / 5) * -itemHeight;
			float posX = startV3.x + ((i % 5) - 2) * itemWidth_2;

			GameObject ob = (GameObject)GameObject.Instantiate(ItemPrefab);
			ob.transform.parent = ItemRoot.transform;
			ob.transform.localScale = new Vector3(1, 1, 1);
			ob.transform.localPosition = new Vector3(posX, posY, -5);

			ChanKhiItem newItem = ob.GetComponent<ChanKhiItem>();

			// Pool slots beyond the candidate count stay hidden.
			if (i < listChanKhiData.Count)
			{
				newItem.Set(listChanKhiData[i], false);
			}
			else
			{
				NGUITools.SetActive(ob, false);
			}

			itemList.Add(newItem);
		}

		UIDraggablePanel draggablePanel = ItemRoot.GetComponent<UIDraggablePanel>();
		draggablePanel.ResetPosition();
	}

	void OnBackClick()
	{
		GameManager.Instance.BackToLastForm();
	}
	private void OnOkClick()
	{
		// Bac mode ignores any selection and takes the bac path.
		if (IsUseBac)
		{
			UpgradeChanKhiByBac();
			return;
		}

		if (listSuDungChanKhi.Count > 0)
		{
            for (int i = 0; i < listSuDungChanKhi.Count; i++)
			{
				HTTPGetUserInfoResponse.orb tmpChanKhi = HTTP.Instance.UserInfo.Data.Orb.Find(e => e.ID == listSuDungChanKhi[i]);
				if (tmpChanKhi != null)
				{
					// If any selected orb has one of these six names, a yes/no popup asks first
					// and the request goes out only on yes, reading listSuDungChanKhi at that
					// moment. With no such orb the request goes straight out; an empty selection
					// sends nothing.
					if (tmpChanKhi.Name == "CK_HuyThien" || tmpChanKhi.Name == "CK_HoThien" || tmpChanKhi.Name == "CK_TeThien" || tmpChanKhi.Name == "CK_VoThuong" || tmpChanKhi.Name == "CK_VanThien" || tmpChanKhi.Name == "CK_BatPha")
					{
						MessageYNPopup.Create("Chân khí nguyên liệu có chứa chân khí hiếm. Chưởng môn có chắc chắn muốn đốt?", "Đồng ý", "Quay lại", () =>
						{
							HTTP.Instance.TangCapChanKhi(HTTP.Instance.WaitForTangCapChanKhi, TargetChanKhiID, listSuDungChanKhi);
						}, null);
						return;
					}
				}
			}

			HTTP.Instance.TangCapChanKhi(HTTP.Instance.WaitForTangCapChanKhi, TargetChanKhiID, listSuDungChanKhi);
		}
	}
	private void OnCancelClick()
	{
		// Clears both modes before asking GameManager to force this form active.
		IsUseBac = false;
		IsAutoSelected = false;
		GameManager.Instance.ForceActiveForm(FormName.NangCapChanKhiForm);
    }

    private void DungBacBtnClick()
    {
		//Check if exceed max level
		HTTPGetUserInfoResponse.orb orb = HTTP.Instance.UserInfo.Data.Orb.Find(e => e.ID == targetChanKhiID);
		if (orb.Level >= 20)
		{
			MessagePopup.Create("Chân khí đã đạt cấp tối đa");
			return;
		}

		if (IsAutoSelected)
        {
			IsAutoSelected = false;
			GameManager.Instance.ForceActiveForm(FormName.NangCapChanKhiForm);
		}

		IsUseBac = true;

        NGUITools.SetActive(button1Type, false);
        NGUITools.SetActive(button2Type, true);

		HTTPGetUserInfoResponse.orb data = HTTP.Instance.UserInfo.Data.Orb.Find(e => e.ID == targetChanKhiID);

		// Bac preview: a full level threshold at level 1, otherwise half of it with integer
		// division, e.g. threshold 301 gives 150.
		int singleExpNeedAtLevel = ConfigManager.instance.GetChanKhiGiaTriNeed(data.Name, data.Level);
		if (data.Level == 1)
		{
			bonusExp = singleExpNeedAtLevel;
		}
		else
        {
			bonusExp = (int)(singleExpNeedAtLevel / 2);
		}

		RefreshExpGUI();
	}

	void UpgradeChanKhiByBac()
	{
		//Check if exceed max level
		HTTPGetUserInfoResponse.orb orb = HTTP.Instance.UserInfo.Data.Orb.Find(e => e.ID == targetChanKhiID);
		if (orb.Level >= 20)
		{
			MessagePopup.Create("Chân khí đã đạt cấp tối đa");
			return;
		}

		HTTPGetUserInfoResponse.orb data = HTTP.Instance.UserInfo.Data.Orb.Find(e => e.ID == targetChanKhiID);
		if (data == null || !ConfigManager.instance.chanKhiCfgs.ContainsKey(data.Name))
			return;

		ChanKhiCfg cfg = ConfigManager.instance.chanKhiCfgs[data.Name];
		long bacNeedUpgradeChanKhi = ConfigManager.GetBacNeedUpgradeChanKhi(data.Name, cfg.Hang, data.Level + 1);

		// Compares the account's bac with the cost for Level + 1 and stops with a popup when it
		// falls short.
		if (HTTP.Instance.UserInfo.Data.Account.Bac < bacNeedUpgradeChanKhi)
		{
			MessagePopup.Create("Chưởng môn không đủ bạc");
			return;
		}

		// The selection is emptied so the request carries no feed orbs.
		listSuDungChanKhi.Clear();
		HTTP.Instance.TangCapChanKhi(HTTP.Instance.WaitForTangCapChanKhi, TargetChanKhiID, listSuDungChanKhi);
	}
}
