/*
 * Shows a scrollable pick list of the player's orbs that may fill one orb slot of a target
 * character, then checks the picked orb and sends the equip request. OnActive clears the pick and
 * runs SyncWithNetworkData, which refreshes AccountInfoGUI and rebuilds the list through
 * CreateChanKhiList. The list keeps at most maxItemCount item objects and recycles them in Update.
 * When one item scrolls far out of view, it is moved to the other end and loaded with the next or
 * previous orb from listOrbData. OnOkClick reads TargetNhanVatId, ActiveChanKhiId and ChanKhiSlot,
 * which are set through their public properties.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EquipChanKhiForm : BaseForm {
    /// <summary>
    /// Size of the recycled item pool. The swap methods find the next orb index as startItemGUI_Idx
    /// plus this value, so it must equal the nItem limit used when the list is built.
    /// </summary>
    const int maxItemCount = 15;

    public GameObject itemPrefab;

    public GameObject itemRoot;

    private UIDraggablePanel dragPanel;
    private UIPanel dragClipPanel;
    /// <summary>
    /// Index in listOrbData of the orb shown by itemList[0], the highest item on screen. Each
    /// recycle moves it up or down by one.
    /// </summary>
    private int startItemGUI_Idx;
    private int targetNhanVatId = -1;
    /// <summary>
    /// ID of the picked orb. It is -1 after OnActive, and OnOkClick treats any value at or below
    /// zero as no pick.
    /// </summary>
    private int activeChanKhiId = -1;
    /// <summary>
    /// 0-based slot index. Values below 6 accept any orb except CK_SongThuocTinh, 6 and up accept
    /// only CK_SongThuocTinh, and OnOkClick sends the value plus one.
    /// </summary>
    private int chanKhiSlot = -1;

    /// <summary>
    /// Filtered and sorted orbs to scroll through, while itemList holds only the pooled items on
    /// screen.
    /// </summary>
    private List<HTTPGetUserInfoResponse.orb> listOrbData = new List<HTTPGetUserInfoResponse.orb>();
    /// <summary>
    /// Pooled items in screen order: index 0 has the highest y and the last has the lowest, because
    /// items are laid out downward with a negative step.
    /// </summary>
    private List<SelectChanKhiItem> itemList = new List<SelectChanKhiItem>();

    public int TargetNhanVatId {
        get {
            return targetNhanVatId;
        }
        set {
            targetNhanVatId = value;
        }
    }

    public int ActiveChanKhiId {
        get {
            return activeChanKhiId;
        }
        set {
            activeChanKhiId = value;
        }
    }

    public int ChanKhiSlot {
        get {
            return chanKhiSlot;
        }
        set {
            chanKhiSlot = value;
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

            SelectChanKhiItem topItem = itemList[itemList.Count - 1];
            float topItemY = topItem.transform.localPosition.y;

            SelectChanKhiItem bottomItem = itemList[0];
            float bottomItemY = bottomItem.transform.localPosition.y;

            if (topItemY - clipRange.y > -700f) {
                SwapDragListDown();
            } else if (bottomItemY - clipRange.y < 700f) {
                SwapDragListUp();
            }
        }
    }

    /// <summary>
    /// Moves the highest pooled item to just below the lowest and fills it with the orb after the
    /// window. Example: with 20 orbs and startItemGUI_Idx 0, dataIdx is 15, so the item shows orb
    /// 15 and the window becomes orbs 1 to 15. The method stops once dataIdx reaches 20.
    /// </summary>
    public void SwapDragListDown() {
        int dataIdx = startItemGUI_Idx + maxItemCount;
        if (dataIdx >= listOrbData.Count) {
            return;
        }

        Vector3 startPos = new Vector3 (0f, 300f, 0f);
        Vector3 itemSpace = new Vector3 (0f, -155f, 0f);

        {
            SelectChanKhiItem bottomItem = itemList[0];
            SelectChanKhiItem topItem = itemList[itemList.Count - 1];
            itemList.RemoveAt(0);
            itemList.Add(bottomItem);

            // Uses the same 155-unit step as CreateChanKhiList, so the moved item lines up with
            // the rest.
            bottomItem.transform.localPosition = topItem.transform.localPosition + itemSpace;
            bottomItem.Set(listOrbData[dataIdx]);

            // A recycled item keeps the checkbox state of the orb it showed before, so the state
            // is set again from ActiveChanKhiId.
            UICheckbox checkbox = bottomItem.GetComponentInChildren<UICheckbox>();
            if (listOrbData[dataIdx].ID == ActiveChanKhiId) {
                checkbox.isChecked = true;
            } else {
                checkbox.isChecked = false;
            }
        }

        startItemGUI_Idx += 1;
    }
    /// <summary>
    /// Moves the lowest pooled item above the highest and loads the orb just before the window. At
    /// startItemGUI_Idx 0 nothing precedes the window, so it returns.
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
            SelectChanKhiItem bottomItem = itemList[0];
            SelectChanKhiItem topItem = itemList[itemList.Count - 1];
            itemList.RemoveAt(itemList.Count - 1);
            itemList.Insert(0, topItem);

            // Subtracting the negative step places the item 155 units above the current first
            // item.
            topItem.transform.localPosition = bottomItem.transform.localPosition - itemSpace;
            topItem.Set(listOrbData[dataIdx]);

            UICheckbox checkbox = topItem.GetComponentInChildren<UICheckbox>();
            if (listOrbData[dataIdx].ID == ActiveChanKhiId) {
                checkbox.isChecked = true;
            } else {
                checkbox.isChecked = false;
            }
        }
    }
    /// <summary>
    /// Clearing the pick before the rebuild keeps recycled items from showing a checkmark for an
    /// orb picked on an earlier visit.
    /// </summary>
    public override void OnActive() {
        base.OnActive();
        activeChanKhiId = -1;
        SyncWithNetworkData();
    }
    public override void OnDeactive() {
        base.OnDeactive();
    }

    /// <summary>
    /// Rebuilds from scratch: it destroys the old item objects, resets the window to the start,
    /// then filters and sorts the orbs. Items are created for the first 15 orbs only; the rest
    /// appear through recycling.
    /// </summary>
    public void CreateChanKhiList() {
        foreach (Transform child in itemRoot.transform) {
            Destroy(child.gameObject);
        }
        itemList.Clear();
        listOrbData.Clear();
        startItemGUI_Idx = 0;

        const int nItem = 15;
        Vector3 startPos = new Vector3 (0f, 315f, 0f);
        Vector3 itemSpace = new Vector3 (0f, -155f, 0f);
        int idx = 0;
        // Skips orbs without a config entry, orbs already on the target character, and orbs that
        // break the CK_SongThuocTinh slot rule.
        foreach (HTTPGetUserInfoResponse.orb item in HTTP.Instance.UserInfo.Data.Orb) {
            if (!ConfigManager.instance.chanKhiCfgs.ContainsKey (item.Name)) {
                continue;
            }
            if (item.EquipNhanVatID == TargetNhanVatId) {
                continue;
            }
            if (ChanKhiSlot < 6 && item.Name == "CK_SongThuocTinh") {
                continue;
            }
            if (ChanKhiSlot >= 6 && item.Name != "CK_SongThuocTinh") {
                continue;
            }
            listOrbData.Add (item);
        }
        // Sorts the filtered copy only, so the user info list keeps its order.
        listOrbData.Sort ((x, y) => {
            return ConfigManager.instance.CompareChanKhi (x.Name, x.Level, y.Name, y.Level);
        });
        foreach (HTTPGetUserInfoResponse.orb item in listOrbData) {
            SelectChanKhiItem go = ((GameObject)Instantiate (itemPrefab)).GetComponent<SelectChanKhiItem> ();
            go.transform.parent = itemRoot.transform;
            go.transform.localScale = new Vector3 (1f, 1f, 1f);
            go.transform.localPosition = startPos;
            startPos += itemSpace;

            go.Set (item);
            itemList.Add (go);

            idx += 1;
            if (idx >= nItem) {
                break;
            }
        }

        UIDraggablePanel panelDrag = itemRoot.GetComponent<UIDraggablePanel> ();
        // Scrolls the panel back to its start so the view matches the newly placed items.
        panelDrag.ResetPosition ();
    }

    public void SyncWithNetworkData() {
        AccountInfoGUI accountInfoGUI = gameObject.GetComponent<AccountInfoGUI> ();
        accountInfoGUI.SyncWithNetworkData ();

        CreateChanKhiList ();
    }
    /// <summary>
    /// Without a pick or a target, this returns to DanTranForm. Otherwise it collects the configs
    /// of the orbs in the target's other seven slots. It then rejects the pick if it shares a
    /// LoaiPhuTro with one of them (unless either is CK_SongThuocTinh) or breaks the slot rule.
    /// </summary>
    public void OnOkClick() {
        if (ActiveChanKhiId <= 0 || TargetNhanVatId <= 0) {
            GameManager.Instance.ActiveForm = FormName.DanTranForm;
        } else {
            HTTPGetUserInfoResponse.nhanvat nhanvat = HTTP.Instance.UserInfo.GetNhanVatByID (TargetNhanVatId);
            List<ChanKhiCfg> listEquippedChanKhi = new List<ChanKhiCfg> ();
            int[] listChanKhiID = {
                nhanvat.Orb1ID,
                nhanvat.Orb2ID,
                nhanvat.Orb3ID,
                nhanvat.Orb4ID,
                nhanvat.Orb5ID,
                nhanvat.Orb6ID,
                nhanvat.Orb7ID,
                nhanvat.Orb8ID,
            };
            for (int i = 0; i < listChanKhiID.Length; ++i) {
                // Skips the slot being replaced, so its current orb does not count against the new
                // one.
                if (i == ChanKhiSlot) { //skip trang bi dang thay doi
                    continue;
                }
                if (listChanKhiID[i] > 0) {
                    // Find runs at once, so the delegate reads the current value of i.
                    HTTPGetUserInfoResponse.orb orb = HTTP.Instance.UserInfo.Data.Orb.Find (delegate(HTTPGetUserInfoResponse.orb e) {
                        return e.ID == listChanKhiID[i];
                    });
                    if (orb != null && ConfigManager.instance.chanKhiCfgs.ContainsKey (orb.Name)) {
                        listEquippedChanKhi.Add (ConfigManager.instance.chanKhiCfgs [orb.Name]);
                    }
                }
            }

            HTTPGetUserInfoResponse.orb activeOrb = HTTP.Instance.UserInfo.Data.Orb.Find (delegate(HTTPGetUserInfoResponse.orb e) {
                return e.ID == ActiveChanKhiId;
            });
            // An unknown orb ID, or a name without config, ends the click silently and leaves this
            // form open.
            if (activeOrb == null) {
                return;
            }

            if (!ConfigManager.instance.chanKhiCfgs.ContainsKey (activeOrb.Name)) {
                return;
            }

            ChiSoCoBan chiSoChanKhi = ConfigManager.instance.chanKhiCfgs [activeOrb.Name].LoaiPhuTro;
            foreach (ChanKhiCfg cfg in listEquippedChanKhi) {
                // On a clash it shows a message and goes back to DanTranForm without sending
                // anything.
                if (cfg.LoaiPhuTro == chiSoChanKhi && cfg.CodeName != "CK_SongThuocTinh" && activeOrb.Name != "CK_SongThuocTinh") {
                    MessagePopup.Create ("Không được sử dụng 2 chân khí cùng + 1 loại chỉ số");
                    GameManager.Instance.ActiveForm = FormName.DanTranForm;
                    return;
                }
            }
            // A slot rule failure shows a message and keeps this form open so another orb can be
            // picked.
            if (ChanKhiSlot < 6 && activeOrb.Name == "CK_SongThuocTinh") {
                MessagePopup.Create ("Chỉ có thể lắp chân khí " + ConfigManager.instance.chanKhiCfgs [activeOrb.Name].TenHienThi + " vào ô 7 và 8");
                return;
            }
            if (ChanKhiSlot >= 6 && activeOrb.Name != "CK_SongThuocTinh") {
                MessagePopup.Create ("Chỉ có thể lắp chân khí " + ConfigManager.instance.chanKhiCfgs [activeOrb.Name].TenHienThi + " vào ô 7 và 8");
                return;
            }

            // The slot is sent 1-based: ChanKhiSlot 6 goes out as 7, which matches the numbers 7
            // and 8 in the messages above.
            HTTP.Instance.EquipChanKhi (HTTP.Instance.WaitForEquipChanKhi, TargetNhanVatId, ActiveChanKhiId, ChanKhiSlot + 1);
        }
    }
}
