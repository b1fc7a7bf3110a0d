/*
 * Lists the player's unequipped TrangBi for selection and sends the selected IDs in a
 * PhanRaTrangBi request. CreateTrangBiList sorts HTTP.Instance.UserInfo.Data.TrangBi in place. It
 * then keeps the entries that have a config and no positive EquipNhanVatID, and builds at most
 * maxItemCount rows. Update recycles those rows as the draggable panel scrolls, so itemList is a
 * moving window into listTrangBiData that starts at startItemGUI_Idx. listSelected holds IDs
 * rather than rows, which is why a recycled row reads its selection back from it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PhanRaTrangBiForm : BaseForm 
{
    /// <summary>
    /// Maximum number of row objects created; longer lists scroll by reusing them.
    /// </summary>
    private const int maxItemCount = 15;
	public GameObject itemPrefab;
    public GameObject itemRoot;
    public List<int> listSelected;

    List<HTTPGetUserInfoResponse.trangbi> listTrangBiData = new List<HTTPGetUserInfoResponse.trangbi>();
    List<SelectTrangBiItem> itemList = new List<SelectTrangBiItem>();

    int m_TotalBac;
    UIDraggablePanel dragPanel;
    UIPanel dragClipPanel;

    /// <summary>
    /// Index in listTrangBiData of the data shown by itemList[0].
    /// </summary>
    private int startItemGUI_Idx = 0;

	// Use this for initialization
	void Start () 
    {
        dragPanel = itemRoot.GetComponent<UIDraggablePanel>();
        dragClipPanel = itemRoot.GetComponent<UIPanel>();
	}

    public void RemoveFromList(int id)
    {
        if (listSelected.Contains(id))
        {
            listSelected.Remove(id);
        }
    }

    public void AddToList(int id)
    {
        if (!listSelected.Contains(id))
        {
            listSelected.Add(id);
        }
    }

	void Awake()
	{

	}

    void Update()
    {
        if (itemList.Count > 0)
        {
            Vector4 clipRange = dragClipPanel.clipRange;

            SelectTrangBiItem lastItem = itemList[itemList.Count - 1];
            float lastItemPositionY = lastItem.transform.localPosition.y;

            SelectTrangBiItem firstItem = itemList[0];
            float firstItemPositionY = firstItem.transform.localPosition.y;

            // Positions are compared with clipRange.y. When the last row is within 700 units, the
            // top row moves to the bottom; otherwise, when the first row is within 700 units, the
            // bottom row moves to the top. At most one row moves per frame.
            if (lastItemPositionY - clipRange.y > -700f)
            {
                SwapDragListDown();
            }
            else if (firstItemPositionY - clipRange.y < 700f)
            {
                SwapDragListUp();
            }
        }
    }

    public void SwapDragListDown()
    {
        // Data index for the new bottom row, just past the window; for example, a window over
        // 0..14 asks for 15. Nothing moves once the data runs out.
        int firstItemDataIdx = startItemGUI_Idx + maxItemCount;
        if (firstItemDataIdx >= listTrangBiData.Count)
            return;

        Vector3 offset = new Vector3(0, 300, 0);
        Vector3 gap = new Vector3(0, -155, 0);
        SelectTrangBiItem firstItem = itemList[0];
        SelectTrangBiItem lastItem = itemList[itemList.Count - 1];

        itemList.RemoveAt(0);
        itemList.Add(firstItem);

        // Placed one gap, 155 units, below the current last row, then given new data and selection
        // state.
        firstItem.transform.localPosition = lastItem.transform.localPosition + gap;
        firstItem.Set(listTrangBiData[firstItemDataIdx], false);
        if (listSelected.Contains(listTrangBiData[firstItemDataIdx].ID))
        {
            firstItem.SetSelected(true);
        }
        else
        {
            firstItem.SetSelected(false);
        }
        startItemGUI_Idx++;
    }

    public void SwapDragListUp()
    {
        // Reverse of SwapDragListDown: at the top of the data nothing moves. Otherwise the window
        // start drops by one and the bottom row is reused for it.
        if (startItemGUI_Idx == 0)
            return;

        int itemDataIdx = --startItemGUI_Idx;
        if (itemDataIdx < 0)
            return;

        Vector3 offset = new Vector3(0, 300, 0);
        Vector3 gap = new Vector3(0, -155, 0);
        SelectTrangBiItem firstItem = itemList[0];
        SelectTrangBiItem lastItem = itemList[itemList.Count - 1];

        itemList.RemoveAt(itemList.Count - 1);
        itemList.Insert(0, lastItem);

        // Subtracting the negative gap places the row 155 units above the current first row.
        lastItem.transform.localPosition = firstItem.transform.localPosition - gap;
        lastItem.Set(listTrangBiData[itemDataIdx], false);
        if (listSelected.Contains(listTrangBiData[itemDataIdx].ID))
        {
            lastItem.SetSelected(true);
        }
        else
        {
            lastItem.SetSelected(false);
        }
    }

	public override void OnActive()
	{
		base.OnActive();
        SyncWithNetworkData();
	}

    public void AddToSelectList(int id)
    {
        if (!listSelected.Contains(id))
        {
            listSelected.Add(id);
        }
    }

    public void RemoveFromSelectList(int id)
    {
        listSelected.Remove(id);
    }

	public override void OnDeactive()
	{
		base.OnDeactive();
	}

    public void CreateTrangBiList()
    {
        // Destroy takes effect at the end of the frame. The lists are cleared at once, so Update
        // skips its row checks from here on and the data window restarts at zero.
        foreach (Transform child in itemRoot.transform)
        {
            Destroy(child.gameObject);
        }
        itemList.Clear();
        listTrangBiData.Clear();
        startItemGUI_Idx = 0;

        listSelected.Clear();
        // The comparer is given y before x, so the result is the reverse of CompareTrangBi's
        // order. This reorders the shared UserInfo list itself.
        HTTP.Instance.UserInfo.Data.TrangBi.Sort((HTTPGetUserInfoResponse.trangbi x, HTTPGetUserInfoResponse.trangbi y) =>
            ConfigManager.instance.CompareTrangBi(y.Name, y.Level, y.CapHoangKim, x.Name, x.Level, x.CapHoangKim));

        Vector3 offset = new Vector3(0, 315, 0);
        Vector3 gap = new Vector3(0, -155, 0);
        
        foreach (HTTPGetUserInfoResponse.trangbi td in HTTP.Instance.UserInfo.Data.TrangBi)
        {
            // Entries without a config are dropped here. Later code indexes trangBiCfgs by name
            // without checking, relying on this filter.
            if (!ConfigManager.instance.trangBiCfgs.ContainsKey(td.Name))
            {
                continue;
            }
            if (td.EquipNhanVatID > 0)
                continue;
            
            listTrangBiData.Add(td);
        }

        int i = 0;
        foreach (HTTPGetUserInfoResponse.trangbi trangbi in listTrangBiData)
        {
            SelectTrangBiItem tsSelectItem = ((GameObject)Instantiate(itemPrefab)).GetComponent<SelectTrangBiItem>();
            tsSelectItem.transform.parent = itemRoot.transform;
            tsSelectItem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            tsSelectItem.transform.localPosition = offset;
            // Rows start at y 315 and step down 155 each; for example, the third row sits at 5.
            offset += gap;
            tsSelectItem.Set(trangbi, false);

            if (listSelected.Contains(trangbi.ID))
            {
                tsSelectItem.SetSelected(true);
            }
            itemList.Add(tsSelectItem);
            i++;

            if (i >= maxItemCount)
                break;
        }

        // Returns the draggable panel to its start so the new rows line up with the clip area.
        UIDraggablePanel panel = itemRoot.GetComponent<UIDraggablePanel>();
        panel.ResetPosition();
    }

	public void SyncWithNetworkData()
	{
        AccountInfoGUI accInfoGUI = gameObject.GetComponent<AccountInfoGUI>();
        accInfoGUI.SyncWithNetworkData();
        CreateTrangBiList();
    }

    public void OnBackClick()
    {
        GameManager.Instance.ActiveForm = FormName.TrangBiForm;
    }

    /// <summary>
    /// Sends nothing when the selection is empty. If any selected item has Hang 1 or a name
    /// starting with TS_, it asks for confirmation first, and the Hang 1 message wins when both
    /// apply. Otherwise it confirms straight away.
    /// </summary>
    public void OnPhanRaTrangBi()
    {
        if (listSelected.Count > 0)
        {
            bool bGiap = false;
            bool bPhayThu = false;
            for (int i = 0; i < listSelected.Count; i++)
            {
                int _id = listSelected[i];
                // Looks each selected ID up in the user's full TrangBi list to read its name and
                // config.
                HTTPGetUserInfoResponse.trangbi td = HTTP.Instance.UserInfo.Data.TrangBi.Find(
                    delegate(HTTPGetUserInfoResponse.trangbi e)
                    {
                        return e.ID == _id;
                    });

                if (ConfigManager.instance.trangBiCfgs[td.Name].Hang == 1)
                {
                    bPhayThu = true;
                }
                if (td.Name.StartsWith("TS_"))
                {
                    bGiap = true;
                }
            }

            if (bPhayThu)
            {
                MessageYNPopup.Create("Chưởng môn có chắc chắn muốn phân rã? ( "
                    + "[ffff00]có trang bị Giáp cấp[-] )", "Đúng", "Không", PhanRaConfirm, null);
            }
            else if (bGiap)
            {
                MessageYNPopup.Create("Chưởng môn có chắc chắn muốn phân rã? ( "
                    + "[ffff00]có đồ trang sức[-]"
                    + " )", "Đúng", "Không", PhanRaConfirm, null);
            }
            else
            {
                PhanRaConfirm();
            }
            return;
        }
        
    }

    public void PhanRaConfirm()
    {
        HTTP.Instance.PhanRaTrangBi(new HTTP.OnRequest(HTTP.Instance.WaitForPhanRaTrangBi), listSelected);
    }

    /// <summary>
    /// Clears the selection, then selects every listed item whose Hang is 2 or more. Items that are
    /// on screen are marked through SetSelected. Items not on screen are added to listSelected
    /// directly, so recycled rows show them selected.
    /// </summary>
    public void OnChonNhanhTrangBi()
    {
        if (listTrangBiData.Count <= 0)
            return;

        listSelected.Clear();
        for (int j = 0; j < itemList.Count; j++)
            itemList[j].SetSelected(false);
        
        bool bFoundInSelectedList = false;
        for (int i = 0; i < listTrangBiData.Count; i++)
        {
            if (ConfigManager.instance.trangBiCfgs[listTrangBiData[i].Name].Hang < 2)
            {
                continue;
            }

            bFoundInSelectedList = false;
            for (int j = 0; j < itemList.Count; j++)
            {
                if (itemList[j].GetTrangBiData().ID == listTrangBiData[i].ID)
                {
                    itemList[j].SetSelected(true);
                    bFoundInSelectedList = true;
                    break;
                }
            }
            if (!bFoundInSelectedList)
            {
                AddToList(listTrangBiData[i].ID);
            }
            // Stops once listSelected holds 2000 IDs.
            if (listSelected.Count >= 2000)
                break;
        }
    }
}
