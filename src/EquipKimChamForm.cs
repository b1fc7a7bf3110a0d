/*
 * Lists the player's KimCham entries that are not on any character, in a scrollable pool of at
 * most maxItemCount items that Update recycles, and sends the LapKimCham request on OK. OnActive
 * runs SyncWithNetworkData, which refreshes AccountInfoGUI, rebuilds the list and clears
 * SelectedKimChamID. OnOkClick then needs SelectedNhanVatID, SelectedNhanVatHuyetDao and
 * SelectedKimChamID, which are held in public fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EquipKimChamForm : BaseForm {
    const int maxItemCount = 15;

    public GameObject ItemRoot;
    public GameObject ItemPrefab;

    private UIDraggablePanel dragPanel;
    private UIPanel dragClipPanel;
    /// <summary>
    /// Index in listKimChamData of the entry shown by itemList[0], the highest pooled item.
    /// </summary>
    private int startItemGUI_Idx;

    /// <summary>
    /// Read by OnOkClick, where zero or below counts as no selection. Each rebuild resets it to 0.
    /// </summary>
    public int SelectedKimChamID;
    public int SelectedNhanVatID;
    /// <summary>
    /// 0 is a valid value here; only negative values count as unset in OnOkClick.
    /// </summary>
    public int SelectedNhanVatHuyetDao;

    private List<HTTPGetUserInfoResponse.kimcham> listKimChamData = new List<HTTPGetUserInfoResponse.kimcham>();
    private List<KimChamItem> itemList = new List<KimChamItem>();

    void Start() {
        dragPanel = ItemRoot.GetComponent<UIDraggablePanel>();
        dragClipPanel = ItemRoot.GetComponent<UIPanel>();
    }

    void Awake() {
    }

    // Update is called once per frame
    void Update() {
        if (itemList.Count > 0) {
            Vector4 clipRange = dragClipPanel.clipRange;

            KimChamItem topItem = itemList[itemList.Count - 1];
            float topItemY = topItem.transform.localPosition.y;

            KimChamItem bottomItem = itemList[0];
            float bottomItemY = bottomItem.transform.localPosition.y;

            if (topItemY - clipRange.y > -700f) {
                SwapDragListDown();
            } else if (bottomItemY - clipRange.y < 700f) {
                SwapDragListUp();
            }
        }
    }

    /// <summary>
    /// Moves the highest item below the lowest and loads entry startItemGUI_Idx plus 15. No
    /// checkbox state is reset here.
    /// </summary>
    public void SwapDragListDown() {
        int dataIdx = startItemGUI_Idx + maxItemCount;
        if (dataIdx >= listKimChamData.Count) {
            return;
        }

        Vector3 startPos = new Vector3 (0f, 300f, 0f);
        Vector3 itemSpace = new Vector3 (0f, -155f, 0f);

        {
            KimChamItem bottomItem = itemList[0];
            KimChamItem topItem = itemList[itemList.Count - 1];
            itemList.RemoveAt(0);
            itemList.Add(bottomItem);

            bottomItem.transform.localPosition = topItem.transform.localPosition + itemSpace;
            bottomItem.Set(listKimChamData[dataIdx], true);
        }

        startItemGUI_Idx += 1;
    }
    /// <summary>
    /// Moves the lowest item above the highest and loads the entry just before the window. It stops
    /// at index 0.
    /// </summary>
    public void SwapDragListUp() {
        if (startItemGUI_Idx == 0) {
            return;
        }

        startItemGUI_Idx -= 1;
        int dataIdx = startItemGUI_Idx;
        if (dataIdx < 0) {
            return;
        }

        Vector3 startPos = new Vector3 (0f, 300f, 0f);
        Vector3 itemSpace = new Vector3 (0f, -155f, 0f);

        {
            KimChamItem bottomItem = itemList[0];
            KimChamItem topItem = itemList[itemList.Count - 1];
            itemList.RemoveAt(itemList.Count - 1);
            itemList.Insert(0, topItem);

            topItem.transform.localPosition = bottomItem.transform.localPosition - itemSpace;
            topItem.Set(listKimChamData[dataIdx], true);
        }
    }
    public override void OnActive() {
        base.OnActive();
        SyncWithNetworkData();
    }
    public override void OnDeactive() {
        base.OnDeactive();
    }

	public void SyncWithNetworkData()
	{
        AccountInfoGUI accountInfoGUI = gameObject.GetComponent<AccountInfoGUI> ();
        accountInfoGUI.SyncWithNetworkData ();

        foreach (Transform child in ItemRoot.transform) {
            Destroy(child.gameObject);
        }
        itemList.Clear();
        listKimChamData.Clear();
        startItemGUI_Idx = 0;

		// Sorts the shared user info list in place, so the new order also holds for every other
		// reader of that list.
		HTTP.Instance.UserInfo.Data.KimCham.Sort ((x, y) => {
            return ConfigManager.instance.CompareKimCham(x.Name, x.Level, y.Name, y.Level);
        });
		const int nItem = maxItemCount;
		Vector3 startPos = new Vector3 (0f, 290f, 0f);
        Vector3 itemSpace = new Vector3 (0f, -155f, 0f);
		int idx = 0;
		foreach (HTTPGetUserInfoResponse.kimcham item in HTTP.Instance.UserInfo.Data.KimCham) {
			// Entries already fixed to a character are left out.
			if (item.EquipNhanVatID > 0) {
				continue;
			}

            listKimChamData.Add(item);
		}
		foreach (HTTPGetUserInfoResponse.kimcham item in listKimChamData) {
			KimChamItem go = ((GameObject)Instantiate (ItemPrefab)).GetComponent<KimChamItem> ();
			go.transform.parent = ItemRoot.transform;
			go.transform.localScale = new Vector3 (1f, 1f, 1f);
            go.transform.localPosition = startPos;
            startPos += itemSpace;

			go.Set (item, true);
            itemList.Add(go);

			idx += 1;
			if (idx >= nItem) {
				break;
			}
		}

		UIDraggablePanel panelDrag = ItemRoot.GetComponent<UIDraggablePanel> ();
		panelDrag.ResetPosition ();

        // A rebuild drops any earlier pick, so OK only returns to DanTranForm until a new entry is
        // chosen.
        SelectedKimChamID = 0;
	}

	/// <summary>
	/// Sends LapKimCham only when all three selections are set; otherwise it returns to
	/// DanTranForm.
	/// </summary>
	public void OnOkClick() {
        if (SelectedNhanVatID > 0 && SelectedNhanVatHuyetDao >= 0 && SelectedKimChamID > 0) {
			HTTP.Instance.LapKimCham (HTTP.Instance.WaitForLapKimCham, SelectedNhanVatID, SelectedNhanVatHuyetDao, SelectedKimChamID);
		} else {
            GameManager.Instance.ActiveForm = FormName.DanTranForm;
        }
    }
}
