/*
 * Lists the player's martial skills that have an entry in voCongCfgs, sorted by name and level
 * through ConfigManager. The list is a scrolling one with at most fifteen view objects, reused as
 * it scrolls. CreateVoCongList builds the data and views. As the list scrolls, Update and the two
 * swap methods move a view from one end to the other and rebind it. startItemGUI_Idx is the data
 * index shown by the top view.
 */
using UnityEngine;
using System.Collections.Generic;

public class VoCongForm : BaseForm
{
    /// <summary>
    /// Cap on view objects. Entries beyond it appear only by recycling views.
    /// </summary>
    private const int maxItemCount = 15;
    public GameObject itemPrefab;
    public GameObject itemRoot;
    private List<HTTPGetUserInfoResponse.vocong> listVoCongData = new List<HTTPGetUserInfoResponse.vocong>();
    private List<SelectVoCongItem> itemList = new List<SelectVoCongItem>();
    private UIDraggablePanel dragPanel;
    private UIPanel dragClipPanel;
    private int startItemGUI_Idx;

    void Start()
    {
        dragPanel = itemRoot.GetComponent<UIDraggablePanel>();
        dragClipPanel = itemRoot.GetComponent<UIPanel>();
    }

    void Awake()
    {
    }

    void Update()
    {
        if (this.itemList.Count > 0)
        {
            Vector4 rect = dragClipPanel.clipRange;
            SelectVoCongItem serverItem_last = this.itemList[this.itemList.Count - 1];
            float serverItem_last_pos_y = serverItem_last.transform.localPosition.y;
            SelectVoCongItem serverItem_0 = this.itemList[0];
            float serverItem_0_pos_y = serverItem_0.transform.localPosition.y;
            // A view moves to the bottom when the last view is less than 700 units below the clip
            // centre. With centre 0, a last view at -600 gives -600, which exceeds -700.
            if ((serverItem_last_pos_y - rect.y) > -700f)
            {
                SwapDragListDown();
            }
            // kiểm tra nếu ở trên đỉnh thì di chuyển lên
            else if ((serverItem_0_pos_y - rect.y) < 700f)
            {
                SwapDragListUp();
            }
        }
    }

    public void SwapDragListDown()
    {
        // With startItemGUI_Idx 0 the fifteen views show entries 0–14, so the recycled view shows
        // entry 15. Nothing moves once no entry is left.
        int idx = this.startItemGUI_Idx + maxItemCount;
        if (idx >= this.listVoCongData.Count)
        {
            return;
        }
        Vector3 startPos = new Vector3(0f, 300f, 0f);
        Vector3 plusPos = new Vector3(0f, -170f, 0f);
        SelectVoCongItem item_first = this.itemList[0];
        SelectVoCongItem item_last = this.itemList[this.itemList.Count - 1];
        this.itemList.RemoveAt(0);
        this.itemList.Add(item_first);
        // Recycled views are placed 170 units from their neighbour.
        item_first.transform.localPosition = item_last.transform.localPosition + plusPos;
        item_first.Set(this.listVoCongData[idx], true);
        this.startItemGUI_Idx++;
    }

    public void SwapDragListUp()
    {
        if (this.startItemGUI_Idx == 0)
        {
            return;
        }
        // The index steps back before use, so the view moved to the top shows the entry just
        // before the old top one.
        this.startItemGUI_Idx -= 1;
        int idx = this.startItemGUI_Idx;
        if (idx < 0)
        {
            return;
        }
        Vector3 startPos = new Vector3(0f, 300f, 0f);
        Vector3 plusPos = new Vector3(0f, -170f, 0f);
        SelectVoCongItem item_first = this.itemList[0];
        SelectVoCongItem item_last = this.itemList[this.itemList.Count - 1];
        this.itemList.RemoveAt(this.itemList.Count - 1);
        this.itemList.Insert(0, item_last);
        item_last.transform.localPosition = item_first.transform.localPosition - plusPos;
        item_last.Set(this.listVoCongData[idx], true);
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

    /// <summary>
    /// Sorts the user data's own VoCong list in place, so its order changes for every reader.
    /// Skills with no config entry are skipped. Views start at y 300 and step down by 170.
    /// </summary>
    public void CreateVoCongList()
    {
        foreach (Transform child in this.itemRoot.transform)
        {
            Destroy(child.gameObject);
        }
        this.itemList.Clear();
        this.listVoCongData.Clear();
        this.startItemGUI_Idx = 0;
        HTTP.Instance.UserInfo.Data.VoCong.Sort(
            delegate (HTTPGetUserInfoResponse.vocong x, HTTPGetUserInfoResponse.vocong y)
            {
                return ConfigManager.instance.CompareVoCong(x.Name, x.Level, y.Name, y.Level);
            }
            );
        Vector3 startPos = new Vector3(0f, 300f, 0f);
        Vector3 plusPos = new Vector3(0f, -170f, 0f);
        foreach (var voCongData in HTTP.Instance.UserInfo.Data.VoCong)
        {
            VoCongCfg voCongCfg;
            if (!ConfigManager.instance.voCongCfgs.TryGetValue(voCongData.Name, out voCongCfg))
            {
                continue;
            }
            this.listVoCongData.Add(voCongData);
        }
        int i = 0;
        foreach (var voCongData in this.listVoCongData)
        {
            SelectVoCongItem item = ((GameObject)Instantiate(itemPrefab)).GetComponent<SelectVoCongItem>();
            item.transform.parent = itemRoot.transform;
            item.transform.localScale = new Vector3(1f, 1f, 1f);
            item.transform.localPosition = startPos;
            startPos += plusPos;
            item.Set(voCongData, true);
            this.itemList.Add(item);
            i++;
            if (i >= maxItemCount)
            {
                break;
            }
        }
        // Resets the scroll position so the list starts at its first view.
        UIDraggablePanel dragPanel = itemRoot.GetComponent<UIDraggablePanel>();
        dragPanel.ResetPosition();
    }

    /// <summary>
    /// Refreshes the account header, then rebuilds the whole list. OnActive calls this each time
    /// the form opens.
    /// </summary>
    public void SyncWithNetworkData()
    {
        AccountInfoGUI accountInfoGUI = this.gameObject.GetComponent<AccountInfoGUI>();
        accountInfoGUI.SyncWithNetworkData();
        CreateVoCongList();
    }
}
