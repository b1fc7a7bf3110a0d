/*
 * Builds a scrollable list of the user's martial-art skills that one character may equip into one
 * slot, and sends the chosen skill to the server. Activation clears the selection, runs
 * AccountInfoGUI's sync and then rebuilds the list: the shared skill list is sorted in place,
 * filtered into listVoCongData, and at most maxItemCount rows are created. Each frame Update
 * compares the first and last rows with the panel's clip range and moves one row from one end to
 * the other. The rows therefore act as a sliding window over listVoCongData that starts at
 * startItemGUI_Idx. Callers set TargetNhanVatId and SlotVoCong before activation and
 * ActiveTrangBiId before OnOkClick.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipVoCongForm : BaseForm
{
    /// <summary>
    /// Number of row objects ever created; longer lists reuse these rows instead of making one per
    /// skill.
    /// </summary>
    const int maxItemCount = 15;

    public GameObject itemPrefab;
    public GameObject itemRoot;

    UIDraggablePanel dragPanel;
    UIPanel dragClipPanel;
    
    /// <summary>
    /// -1 means not set; OnOkClick treats any value of zero or less as no selection.
    /// </summary>
    private int targetNhanVatId = -1;
    private int activeTrangBiId = -1;
    private int slotVoCong = -1;
    /// <summary>
    /// Index in listVoCongData of the skill shown by itemList[0]; the rows show indices
    /// startItemGUI_Idx through startItemGUI_Idx + itemList.Count - 1.
    /// </summary>
    int startItemGUI_Idx = 0;
    List<HTTPGetUserInfoResponse.vocong> listVoCongData = new List<HTTPGetUserInfoResponse.vocong>();
    /// <summary>
    /// Row objects kept in top-to-bottom order; the swap methods keep that order by moving a row
    /// between the two ends.
    /// </summary>
    List<SelectVoCongItem> itemList = new List<SelectVoCongItem>();

    public int SlotVoCong
    {
        get { return slotVoCong; }
        set { slotVoCong = value; }
    }

    public int TargetNhanVatId
    {
        get
        {
            return targetNhanVatId;
        }
        set
        {
            targetNhanVatId = value;
        }
    }

    public int ActiveTrangBiId
    {
        get
        {
            return activeTrangBiId;
        }
        set
        {
            activeTrangBiId = value;
        }
    }


	// Use this for initialization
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
        if (itemList.Count > 0)
        {
            Vector4 clipRect = dragClipPanel.clipRange;

            SelectVoCongItem lastItem = itemList[itemList.Count - 1];
            float lastItemPosY = lastItem.transform.localPosition.y;

            SelectVoCongItem firstItem = itemList[0];
            float firstItemPosY = firstItem.transform.localPosition.y;

            // A last row less than 700 below the clip centre means the bottom is near, so a row
            // moves down; only one row moves per frame, so fast scrolling catches up over several
            // frames.
            if (lastItemPosY - clipRect.y > -700f)
            {
                SwapDragListDown();
            }
            else if (firstItemPosY - clipRect.y < 700f)
            {
                SwapDragListUp();
            }
        }
    }

    public void SwapDragListDown()
    {
        // Data index for the row that will sit below the current last row; with 20 skills and
        // startItemGUI_Idx 0 it is 15, and once it passes the end of the data nothing moves.
        int nextItemIdx = startItemGUI_Idx + maxItemCount;
        if (nextItemIdx >= listVoCongData.Count)
        {
            return;
        }

        Vector3 finalOffset1 = new Vector3(0, 300f, 0);
        Vector3 finalOffset2 = new Vector3(0, -155f, 0);

        // The top item will placed to the bottom of the last item
        SelectVoCongItem item1 = itemList[0];
        SelectVoCongItem item2 = itemList[itemList.Count - 1];

        itemList.RemoveAt(0);
        itemList.Add(item1);

        // Rows are 155 units apart, the same spacing used when they were created.
        item1.transform.localPosition = item2.transform.localPosition + finalOffset2;

        item1.Set(listVoCongData[nextItemIdx], true);
        UICheckbox uicheck = item1.GetComponentInChildren<UICheckbox>();
        // Rows are reused, so the checkbox is set both ways; otherwise a tick would carry over
        // from the skill the row showed before.
        if (listVoCongData[nextItemIdx].ID == ActiveTrangBiId)
        {
            uicheck.isChecked = true;
        }
        else
        {
            uicheck.isChecked = false;
        }

        startItemGUI_Idx++;
    }

    public void SwapDragListUp()
    {
        if (startItemGUI_Idx == 0)
        {
            return;
        }

        // Decremented first so it names the skill for the row that will sit above the current
        // first row.
        startItemGUI_Idx--;
        int nextItemIdx = startItemGUI_Idx;
        if (nextItemIdx < 0)
        {
            return;
        }

        Vector3 finalOffset1 = new Vector3(0, 300f, 0);
        Vector3 finalOffset2 = new Vector3(0, -155f, 0);

        // The last item will placed to the top of the first item
        SelectVoCongItem item1 = itemList[0];
        SelectVoCongItem item2 = itemList[itemList.Count - 1];

        itemList.RemoveAt(itemList.Count - 1);
        itemList.Insert(0, item2);

        // Subtracting the negative offset puts the row 155 units above the first one.
        item2.transform.localPosition = item1.transform.localPosition - finalOffset2;

        item2.Set(listVoCongData[nextItemIdx], true);
        UICheckbox uicheck = item2.GetComponentInChildren<UICheckbox>();
        if (listVoCongData[nextItemIdx].ID == ActiveTrangBiId)
        {
            uicheck.isChecked = true;
        }
        else
        {
            uicheck.isChecked = false;
        }
    }

    public override void OnActive()
    {
        base.OnActive();

        // Clears any earlier selection before the list is rebuilt.
        activeTrangBiId = -1;
        SyncWithNetworkData();
    }
    public override void OnDeactive()
    {
        base.OnDeactive();
    }

    public void CreateVoCongList()
    {
        // 0. Destroy all the current object
        foreach (Transform child in itemRoot.transform)
        {
            // Unity destroys these at the end of the frame; itemList and the data are cleared
            // right away so no old row stays referenced.
            GameObject.Destroy(child.gameObject);
        }
        itemList.Clear();
        listVoCongData.Clear();
        startItemGUI_Idx = 0;

        // 1. Sort the List by level
        HTTP.Instance.UserInfo.Data.VoCong
            .Sort(
            (x, y) => ConfigManager.instance.CompareVoCong(x.Name, x.Level, y.Name, y.Level)
            );

        // 2. Create the list
        Vector3 finalOffset1 = new Vector3(0, 315, 0);
        Vector3 finalOffset2 = new Vector3(0, -155, 0);

        HTTPGetUserInfoResponse.nhanvat nv_data = HTTP.Instance.UserInfo.GetNhanVatByID(TargetNhanVatId);

        // The character's default skill, taken from its config, is never offered.
        string defaultName = ConfigManager.instance.nhanVatCfgs[nv_data.Name].VoCongMacDinh;
        string otherName1 = string.Empty;
        string otherName2 = string.Empty;

        // Collects the names of the skills in the character's other two slots; for example, slot 1
        // looks at slots 3 and 4. Names rather than IDs are compared later, so every copy of a
        // skill with the same name is left out.
        if (SlotVoCong == 1)
        {
            if (nv_data.VoCong3ID > 0)
            {
                var vocong = HTTP.Instance.UserInfo.Data.VoCong
                    .Find(e => e.ID == nv_data.VoCong3ID);
                otherName1 = vocong.Name;
            }
            if (nv_data.VoCong4ID > 0)
            {
                var t = HTTP.Instance.UserInfo.Data.VoCong
                    .Find(e => e.ID == nv_data.VoCong4ID);
                otherName2 = t.Name;
            }
        }
        if (SlotVoCong == 2)
        {
            if (nv_data.VoCong2ID > 0)
            {
                var vocong = HTTP.Instance.UserInfo.Data.VoCong
                    .Find(e => e.ID == nv_data.VoCong2ID);
                otherName1 = vocong.Name;
            }
            if (nv_data.VoCong4ID > 0)
            {
                var t = HTTP.Instance.UserInfo.Data.VoCong
                    .Find(e => e.ID == nv_data.VoCong4ID);
                otherName2 = t.Name;
            }
        }
        if (SlotVoCong == 3)
        {
            if (nv_data.VoCong2ID > 0)
            {
                var vocong = HTTP.Instance.UserInfo.Data.VoCong
                    .Find(e => e.ID == nv_data.VoCong2ID);
                otherName1 = vocong.Name;
            }
            if (nv_data.VoCong3ID > 0)
            {
                var t = HTTP.Instance.UserInfo.Data.VoCong
                    .Find(e => e.ID == nv_data.VoCong3ID);
                otherName2 = t.Name;
            }
        }

        foreach (var item in HTTP.Instance.UserInfo.Data.VoCong)
        {
            // Skills without a config entry are left out.
            if (!ConfigManager.instance.voCongCfgs.ContainsKey(item.Name))
            {
                continue;
            }

            if (item.Name == defaultName
                || item.Name == otherName1
                || item.Name == otherName2)
            {
                continue;
            }

            // Skips skills already equipped by this character.
            if (item.EquipNhanVatID == TargetNhanVatId)
            {
                continue;
            }

            listVoCongData.Add(item);
        }

        int startitem = 0;
        foreach (var item in listVoCongData)
        {
            SelectVoCongItem newItem = ((GameObject)GameObject.Instantiate(itemPrefab))
               .GetComponent<SelectVoCongItem>();
            newItem.transform.parent = itemRoot.transform;
            newItem.transform.localScale = new Vector3(1, 1, 1);
            // Rows start at y 315 and step down by 155, so the first three sit at 315, 160 and 5.
            newItem.transform.localPosition = finalOffset1;

            finalOffset1 += finalOffset2;
            newItem.Set(item, true);
            itemList.Add(newItem);

            startitem++;
            // Only the first maxItemCount skills get rows; Update shows the rest by recycling.
            if (startitem >= maxItemCount)
            {
                break;
            }

        }

        UIDraggablePanel dragPanel = itemRoot.GetComponent<UIDraggablePanel>();
        // Moves the panel back to its start so the new rows begin at the top.
        dragPanel.ResetPosition();
    }

    public void SyncWithNetworkData()
    {
        // This sync runs first; the list is then rebuilt from HTTP.Instance.UserInfo.
        AccountInfoGUI gui = gameObject.GetComponent<AccountInfoGUI>();
        gui.SyncWithNetworkData();

        CreateVoCongList();
    }

    public void OnOkClick()
    {
        // With no skill or character chosen, the form switches to DanTranForm instead of sending.
        if (ActiveTrangBiId <= 0
            || TargetNhanVatId <= 0
            )
        {
            GameManager.Instance.ActiveForm = FormName.DanTranForm;
            return;
        }

        if (SlotVoCong < 0
            || SlotVoCong > 3
            )
        {
            return;
        }

        // Only the chosen slot gets the skill ID and the others stay 0; element 0 is never sent,
        // so SlotVoCong 2 with skill 57 sends 0, 57, 0.
        int[] vocong = new int[4];
        vocong[SlotVoCong] = ActiveTrangBiId;

        HTTP.Instance.EquipVoCong(HTTP.Instance.WaitForEquipVoCong,
            TargetNhanVatId, vocong[1], vocong[2], vocong[3]);
    }
}
