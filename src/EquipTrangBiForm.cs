/*
 * Shows a scrollable pick list of the player's TrangBi entries and applies the pick in one of two
 * modes, chosen by GameManager.Instance.LastForm. After HoangKimTrangBiForm, OK hands the picked
 * entry back to that form. Otherwise the list offers entries for LoaiSlot that are not on the
 * target character, and OK sends an equip request. OnActive clears the pick, rebuilds the list
 * through SyncWithNetworkData and CreateTrangBiList, and advances the tutorial when
 * TutorialPopup.instance exists. Update recycles a pool of at most maxItemCount items as the list
 * scrolls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EquipTrangBiForm : BaseForm {
    const int maxItemCount = 15;

    public GameObject itemPrefab;

    public GameObject itemRoot;

    /// <summary>
    /// Equipment type of the slot being filled. Its int value indexes the four-entry ID array in
    /// OnOkClick.
    /// </summary>
    private LoaiTrangBi loaiSlot;

    private UIDraggablePanel dragPanel;
    private UIPanel dragClipPanel;
    /// <summary>
    /// Index in listTrangbiData of the entry shown by itemList[0], the highest pooled item.
    /// </summary>
    private int startItemGUI_Idx;
    private int targetNhanVatId = -1;
    /// <summary>
    /// ID of the picked entry. It is -1 after OnActive, and values at or below zero mean no pick.
    /// </summary>
    private int activeTrangBiId = -1;

    private List<HTTPGetUserInfoResponse.trangbi> listTrangbiData = new List<HTTPGetUserInfoResponse.trangbi>(); 
    private List<SelectTrangBiItem> itemList = new List<SelectTrangBiItem>();

    public int TargetNhanVatId {
        get {
            return targetNhanVatId;
        }
        set {
            targetNhanVatId = value;
        }
    }

    public int ActiveTrangBiId {
        get {
            return activeTrangBiId;
        }
        set {
            activeTrangBiId = value;
        }
    }

    public LoaiTrangBi LoaiSlot {
        get {
            return loaiSlot;
        }
        set {
            loaiSlot = value;
        }
    }

    void Start() {
        dragPanel = itemRoot.GetComponent<UIDraggablePanel>();
        dragClipPanel = itemRoot.GetComponent<UIPanel>();
    }

    void Awake() {
    }

    // Update is called once per frame
    void Update() {
        if (itemList.Count > 0) {
            Vector4 clipRange = dragClipPanel.clipRange;

            SelectTrangBiItem topItem = itemList[itemList.Count - 1];
            float topItemY = topItem.transform.localPosition.y;

            SelectTrangBiItem bottomItem = itemList[0];
            float bottomItemY = bottomItem.transform.localPosition.y;

            if (topItemY - clipRange.y > -700f) {
                SwapDragListDown();
            } else if (bottomItemY - clipRange.y < 700f) {
                SwapDragListUp();
            }
        }
    }

    /// <summary>
    /// Moves the highest item below the lowest and loads entry startItemGUI_Idx plus 15. The
    /// checkbox is reset from ActiveTrangBiId, because the recycled object keeps its old state.
    /// </summary>
    public void SwapDragListDown() {
        int dataIdx = startItemGUI_Idx + maxItemCount;
        if (dataIdx >= listTrangbiData.Count) {
            return;
        }

        Vector3 startPos = new Vector3 (0f, 300f, 0f);
        Vector3 itemSpace = new Vector3 (0f, -155f, 0f);

        {
            SelectTrangBiItem bottomItem = itemList[0];
            SelectTrangBiItem topItem = itemList[itemList.Count - 1];
            itemList.RemoveAt(0);
            itemList.Add(bottomItem);

            bottomItem.transform.localPosition = topItem.transform.localPosition + itemSpace;
            bottomItem.Set(listTrangbiData[dataIdx], true);

            UICheckbox checkbox = bottomItem.GetComponentInChildren<UICheckbox>();
            if (listTrangbiData[dataIdx].ID == ActiveTrangBiId) {
                checkbox.isChecked = true;
            } else {
                checkbox.isChecked = false;
            }
        }

        startItemGUI_Idx += 1;
    }
    /// <summary>
    /// Works like SwapDragListDown but toward the start of the list, and returns at index 0.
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
            SelectTrangBiItem bottomItem = itemList[0];
            SelectTrangBiItem topItem = itemList[itemList.Count - 1];
            itemList.RemoveAt(itemList.Count - 1);
            itemList.Insert(0, topItem);

            topItem.transform.localPosition = bottomItem.transform.localPosition - itemSpace;
            topItem.Set(listTrangbiData[dataIdx], true);

            UICheckbox checkbox = topItem.GetComponentInChildren<UICheckbox>();
            if (listTrangbiData[dataIdx].ID == ActiveTrangBiId) {
                checkbox.isChecked = true;
            } else {
                checkbox.isChecked = false;
            }
        }
    }
    public override void OnActive() {
        base.OnActive();
        // Cleared before the rebuild so recycled items show no checkmark for an earlier pick.
        activeTrangBiId = -1;
        SyncWithNetworkData();

        if (TutorialPopup.instance != null) {
            TutorialPopup.instance.ShowNextTutorial ();
        }
    }
    public override void OnDeactive() {
        base.OnDeactive();
    }

    public void CreateTrangBiList() {
        foreach (Transform child in itemRoot.transform) {
            Destroy(child.gameObject);
        }
        itemList.Clear();
        listTrangbiData.Clear();
        startItemGUI_Idx = 0;

        // Sorts the shared user info list in place by name, level and CapHoangKim through
        // ConfigManager.
        HTTP.Instance.UserInfo.Data.TrangBi.Sort ((x, y) => {
            return ConfigManager.instance.CompareTrangBi(x.Name, x.Level, x.CapHoangKim, y.Name, y.Level, y.CapHoangKim);
        });
        const int nItem = 15;
        Vector3 startPos = new Vector3 (0f, 315f, 0f);
        Vector3 itemSpace = new Vector3 (0f, -155f, 0f);
        int idx = 0;
		// This mode ignores LoaiSlot and the target. It keeps configured entries with CapHoangKim
		// 0 or less whose names do not start with TT_.
		if (GameManager.Instance.LastForm == FormName.HoangKimTrangBiForm) {
			foreach (HTTPGetUserInfoResponse.trangbi item in HTTP.Instance.UserInfo.Data.TrangBi) {
				if (!ConfigManager.instance.trangBiCfgs.ContainsKey (item.Name)) {
					continue;
				}
                if (item.CapHoangKim > 0) {
					continue;
				}
                if (item.Name.StartsWith("TT_")) {
					continue;
				}
				listTrangbiData.Add (item);
			}
		} else {
			// This mode keeps configured entries whose config Loai matches LoaiSlot and that are
			// not on the target character.
			foreach (HTTPGetUserInfoResponse.trangbi item in HTTP.Instance.UserInfo.Data.TrangBi) {
				if (!ConfigManager.instance.trangBiCfgs.ContainsKey (item.Name)) {
					continue;
				}
				if (ConfigManager.instance.trangBiCfgs [item.Name].Loai != LoaiSlot) {
					continue;
				}
				if (item.EquipNhanVatID == TargetNhanVatId) {
					continue;
				}
				listTrangbiData.Add (item);
			}
		}
		// Only the first 15 entries get item objects; the swap methods load the rest during
		// scrolling.
		foreach (HTTPGetUserInfoResponse.trangbi item in listTrangbiData) {
			SelectTrangBiItem go = ((GameObject)Instantiate (itemPrefab)).GetComponent<SelectTrangBiItem> ();
			go.transform.parent = itemRoot.transform;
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

		UIDraggablePanel panelDrag = itemRoot.GetComponent<UIDraggablePanel> ();
		panelDrag.ResetPosition ();
    }

	public void SyncWithNetworkData()
	{
        AccountInfoGUI accountInfoGUI = gameObject.GetComponent<AccountInfoGUI> ();
        accountInfoGUI.SyncWithNetworkData ();

        CreateTrangBiList ();
    }

	public void OnOkClick() {
		// Returns to HoangKimTrangBiForm with the picked entry. It passes null when nothing is
		// picked or the ID is not in the list.
		if (GameManager.Instance.LastForm == FormName.HoangKimTrangBiForm) {
			HoangKimTrangBiForm frm = (HoangKimTrangBiForm)GameManager.Instance.FormDictionary [FormName.HoangKimTrangBiForm];
			if (ActiveTrangBiId > 0) {
				HTTPGetUserInfoResponse.trangbi trangBiData = HTTP.Instance.UserInfo.Data.TrangBi.Find (delegate(HTTPGetUserInfoResponse.trangbi e) {
					return e.ID == ActiveTrangBiId;
				});
				frm.SetTrangBiData (trangBiData);
			} else {
				frm.SetTrangBiData (null);
			}
			GameManager.Instance.ActiveForm = FormName.HoangKimTrangBiForm;
		} else {
			if (ActiveTrangBiId <= 0 || TargetNhanVatId <= 0) {
				GameManager.Instance.ActiveForm = FormName.DanTranForm;
			} else {
				// Only the LoaiSlot position carries the ID and the others stay 0. Example:
				// LoaiSlot cast to 2 with ActiveTrangBiId 57 sends 0, 0, 57, 0. LoaiSlot must cast
				// to 0 through 3 for the index to fit.
				int[] listTrangBiID = {
					0,
					0,
					0,
					0,
				};
				listTrangBiID [(int)LoaiSlot] = ActiveTrangBiId;
				HTTP.Instance.EquipTrangBi (HTTP.Instance.WaitForEquipTrangBi, TargetNhanVatId, listTrangBiID [0], listTrangBiID [1], listTrangBiID [2], listTrangBiID [3]);
			}

			// In this mode the tutorial advances after OK whether or not a request was sent.
			if (TutorialPopup.instance != null) {
				TutorialPopup.instance.ShowNextTutorial ();
			}
		}
	}
}
