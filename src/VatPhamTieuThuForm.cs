/*
 * Shows the player's consumables with a positive quantity, sorted by ConfigManager's comparison,
 * in a scrolling list of at most ten view objects that are reused as it scrolls.
 * SyncWithNetworkData rebuilds data and views from scratch, and MiniSync refreshes them in place.
 * Update watches the clip area and calls SwapDragListDown or SwapDragListUp, which move one view
 * from one end to the other and rebind it. startItemGUI_Idx ties views to data: the first view in
 * itemList shows listVatPhamData at that index.
 */
using UnityEngine;
using System.Collections.Generic;

public class VatPhamTieuThuForm : BaseForm
{
    /// <summary>
    /// Cap on view objects. Entries beyond it appear only by recycling views.
    /// </summary>
    private const int maxItemCount = 10;
    public GameObject itemRoot;
    public GameObject ItemPrefab;

    private UIDraggablePanel dragPanel;
    private UIPanel dragClipPanel;
    private int startItemGUI_Idx;
    /// <summary>
    /// Filtered, sorted data behind the views. itemList below holds the views in on-screen order,
    /// top first.
    /// </summary>
    private List<HTTPGetUserInfoResponse.vatphamtieuthu> listVatPhamData = new List<HTTPGetUserInfoResponse.vatphamtieuthu>();
    private List<VatPhamTieuThuItem> itemList = new List<VatPhamTieuThuItem>();

    void Start()
    {
        dragPanel = itemRoot.GetComponent<UIDraggablePanel>();
        dragClipPanel = itemRoot.GetComponent<UIPanel>();
    }

    /// <summary>
    /// Rebuilds the filtered, sorted data but keeps the existing views and startItemGUI_Idx, unless
    /// the number of entries changed, in which case SyncWithNetworkData rebuilds everything. Each
    /// view is refreshed by finding its ID in the full consumable list, including items now at zero
    /// quantity. A view whose ID is gone keeps its old content.
    /// </summary>
    public void MiniSync()
    {
        AccountInfoGUI accountInfoGUI = this.gameObject.GetComponent<AccountInfoGUI>();
        accountInfoGUI.SyncWithNetworkData();
        int oldCount = this.listVatPhamData.Count;
        this.listVatPhamData.Clear();
        foreach (var vp_item_data in HTTP.Instance.UserInfo.Data.VatPhamTieuThu)
        {
            if (vp_item_data.Quantity <= 0)
            {
                continue;
            }

            this.listVatPhamData.Add(vp_item_data);
        }
        this.listVatPhamData.Sort(delegate (HTTPGetUserInfoResponse.vatphamtieuthu x, HTTPGetUserInfoResponse.vatphamtieuthu y)
        {
            return ConfigManager.instance.CompareVatPhamTieuThu(x.Name, y.Name);
        }
        );
        if (this.listVatPhamData.Count != oldCount)
        {
            SyncWithNetworkData();
            return;
        }
        foreach (var item in this.itemList)
        {
            int id = item.VatPham.ID;
            HTTPGetUserInfoResponse.vatphamtieuthu vp_item_data = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.ID == id);
            if (vp_item_data != null)
            {
                item.Set(vp_item_data);
            }
        }
    }

    void Awake()
    {

    }

    /// <summary>
    /// clipRange.y is the clip area's centre. If the bottom view is less than 700 units below that
    /// centre, a view moves to the bottom; otherwise, if the top view is less than 700 units above
    /// it, a view moves to the top. For example, centre -1000 and bottom view at -1500 give -500,
    /// which exceeds -700, so a view moves down. At most one view moves per frame.
    /// </summary>
    void Update()
    {
        if (this.itemList.Count > 0)
        {
            Vector4 rect = dragClipPanel.clipRange;
            VatPhamTieuThuItem serverItem_last = this.itemList[this.itemList.Count - 1];
            float serverItem_last_pos_y = serverItem_last.transform.localPosition.y;
            VatPhamTieuThuItem serverItem_0 = this.itemList[0];
            float serverItem_0_pos_y = serverItem_0.transform.localPosition.y;
            if ((serverItem_last_pos_y - rect.y) > -700f)
            {
                SwapDragListDown();
            }
            else if ((serverItem_0_pos_y - rect.y) < 700f)
            {
                SwapDragListUp();
            }
        }
    }

    public void SwapDragListDown()
    {
        // Data index for the new bottom view. With startItemGUI_Idx 0 the ten views show entries
        // 0–9, so the recycled view shows entry 10. Nothing moves once the data runs out.
        int idx = this.startItemGUI_Idx + maxItemCount;
        if (idx >= this.listVatPhamData.Count)
        {
            return;
        }
        Vector3 startPos = new Vector3(0f, 240f, 0f);
        Vector3 plusPos = new Vector3(0f, -255f, 0f);
        VatPhamTieuThuItem item_first = this.itemList[0];
        VatPhamTieuThuItem item_last = this.itemList[this.itemList.Count - 1];
        this.itemList.RemoveAt(0);
        this.itemList.Add(item_first);
        // The recycled view goes 255 units below the current bottom view.
        item_first.transform.localPosition = item_last.transform.localPosition + plusPos;
        item_first.Set(this.listVatPhamData[idx]);
        this.startItemGUI_Idx++;
    }

    public void SwapDragListUp()
    {
        if (this.startItemGUI_Idx == 0)
        {
            return;
        }
        // The index steps back first, so the recycled view shows the entry just before the old top
        // one, placed 255 units above the current top view.
        this.startItemGUI_Idx -= 1;
        int idx = this.startItemGUI_Idx;
        if (idx < 0)
        {
            return;
        }
        Vector3 startPos = new Vector3(0f, 240f, 0f);
        Vector3 plusPos = new Vector3(0f, -255f, 0f);
        VatPhamTieuThuItem item_first = this.itemList[0];
        VatPhamTieuThuItem item_last = this.itemList[this.itemList.Count - 1];
        this.itemList.RemoveAt(this.itemList.Count - 1);
        this.itemList.Insert(0, item_last);
        item_last.transform.localPosition = item_first.transform.localPosition - plusPos;
        item_last.Set(this.listVatPhamData[idx]);
    }

    public override void OnActive()
    {
        base.OnActive();
        SyncWithNetworkData();
        if (TutorialPopup.instance != null)
        {
            TutorialPopup.instance.ShowNextTutorial();
        }
    }

    /// <summary>
    /// Destroys and forgets the old views and resets the scroll index, so no stale view gets
    /// recycled. It then lays out up to ten new views from y 240 downward in 255-unit steps.
    /// </summary>
    private void SyncWithNetworkData()
    {
        AccountInfoGUI accountInfoGUI = this.gameObject.GetComponent<AccountInfoGUI>();
        accountInfoGUI.SyncWithNetworkData();
        foreach (Transform child in this.itemRoot.transform)
        {
            Destroy(child.gameObject);
        }
        this.itemList.Clear();
        this.listVatPhamData.Clear();
        this.startItemGUI_Idx = 0;
        Vector3 startPos = new Vector3(0f, 240f, 0f);
        Vector3 plusPos = new Vector3(0f, -255f, 0f);
        foreach (var vp_item_data in HTTP.Instance.UserInfo.Data.VatPhamTieuThu)
        {
            if (vp_item_data.Quantity <= 0)
            {
                continue;
            }

            this.listVatPhamData.Add(vp_item_data);
        }
        this.listVatPhamData.Sort(delegate (HTTPGetUserInfoResponse.vatphamtieuthu x, HTTPGetUserInfoResponse.vatphamtieuthu y)
        {
            return ConfigManager.instance.CompareVatPhamTieuThu(x.Name, y.Name);
        }
        );
        int i = 0;
        foreach (var item_data in this.listVatPhamData)
        {
            VatPhamTieuThuItem item = ((GameObject)Instantiate(ItemPrefab)).GetComponent<VatPhamTieuThuItem>();
            item.transform.parent = itemRoot.transform;
            item.transform.localScale = new Vector3(1f, 1f, 1f);
            item.transform.localPosition = startPos;
            startPos += plusPos;
            item.Set(item_data);
            this.itemList.Add(item);
            i++;
            if (i >= maxItemCount)
            {
                break;
            }
        }
        // Moves the draggable panel back to its start so the first view is in sight.
        UIDraggablePanel dragPanel = itemRoot.GetComponent<UIDraggablePanel>();
        dragPanel.ResetPosition();
    }

    public override void OnDeactive()
    {
        base.OnDeactive();
    }
}
