/*
 * Shows the player's equipment as a scrolling list filtered by tab, built from the equipment list
 * in HTTP.Instance.UserInfo. SyncWithNetworkData sorts and filters that list into listTrangbiData
 * and creates at most maxItemCount row objects spaced 155 units apart. As the panel scrolls,
 * Update recycles those rows, moving the top row to the bottom or the reverse and loading it with
 * the neighbouring data entry. startItemGUI_Idx tracks which entry the top row shows. The tab
 * handlers change m_Tab and rebuild, and the button handlers hand control to other forms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TrangBiForm : BaseForm
{
    /// <summary>
    /// Equipment entries that pass the current tab's prefix filter, in sorted order; the rows show
    /// a window of this list.
    /// </summary>
    List<HTTPGetUserInfoResponse.trangbi> listTrangbiData = new List<HTTPGetUserInfoResponse.trangbi>();

    public GameObject ItemRoot;
    public GameObject ItemPrefab;
	public GameObject PhanRaBtn;
	public GameObject m_tabThoiTrangObj;

    int m_Tab = 0;  // 0 all, 1 vu khi, 2 ao giap, 3 trang suc, 4 thoi trang
    /// <summary>
    /// Cap on row objects; with more entries than this, rows are reused instead of created.
    /// </summary>
    private const int maxItemCount = 15;
    /// <summary>
    /// Row objects in top-to-bottom screen order; the swap methods keep this order in step with the
    /// rows' positions.
    /// </summary>
    List<SelectTrangBiItem> itemList = new List<SelectTrangBiItem>();
    UIDraggablePanel dragPanel;
    UIPanel dragClipPanel;
    /// <summary>
    /// Index in listTrangbiData shown by itemList[0]; row i shows entry startItemGUI_Idx + i.
    /// </summary>
    int startItemGUI_Idx = 0;
    // Use this for initialization
    void Start()
    {
        dragPanel = ItemRoot.GetComponent<UIDraggablePanel>();
        dragClipPanel = ItemRoot.GetComponent<UIPanel>();
    }

    void Awake()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (itemList.Count > 0)
        {
            Vector4 panelClip = dragClipPanel.clipRange;

            SelectTrangBiItem lastItem = itemList[itemList.Count - 1];
            float localPosY_Last = lastItem.transform.localPosition.y;
            SelectTrangBiItem firstItem = itemList[0];
            float localPosY_First = firstItem.transform.localPosition.y;

            // clipRange.y is the centre of the visible area. When the bottom row comes within 700
            // units below it, a row moves from the top to the bottom; otherwise, when the top row
            // comes within 700 units above it, a row moves the other way. At most one row moves
            // per frame.
            if (localPosY_Last - panelClip.y > -700)
            {
                SwapDragListDown();
            }
            else if (localPosY_First - panelClip.y < 700)
            {
                SwapDragListUp();
            }
        }
    }

    public void SwapDragListDown()
    {
        // Entry just past the bottom row: with the top at 3, 15 rows show 3..17, so 18 is next. At
        // or past the end nothing moves, which holds on every call when there are 15 entries or
        // fewer.
        int newItemDataIdx = startItemGUI_Idx + maxItemCount;

        if (newItemDataIdx >= listTrangbiData.Count)
        {
            return;
        }

        Vector3 firstPos = new Vector3(0, 300, 0);
        Vector3 delta = new Vector3(0, -155, 0);

        SelectTrangBiItem firstUI = itemList[0];
        SelectTrangBiItem lastUI = itemList[itemList.Count - 1];
        itemList.RemoveAt(0);
        itemList.Add(firstUI);
        // Placing the reused row 155 below the old bottom row keeps the spacing used when rows are
        // created.
        firstUI.transform.localPosition = lastUI.transform.localPosition + delta;
        firstUI.SetForTrangBiForm(listTrangbiData[newItemDataIdx]);
        startItemGUI_Idx++;
    }

	public void SwapDragListUp()
	{
		// The first entry is already on top, so there is nothing above to load.
		if (startItemGUI_Idx == 0)
		{
			return;
		}

        startItemGUI_Idx--;

        int newItemDataIdx = startItemGUI_Idx;

		if (newItemDataIdx < 0)
		{
			return;
		}

        Vector3 firstPos = new Vector3(0, 300, 0);
        Vector3 delta = new Vector3(0, -155, 0);

        SelectTrangBiItem firstUI = itemList[0];
        SelectTrangBiItem lastUI = itemList[itemList.Count - 1];
        itemList.RemoveAt(itemList.Count-1);
        itemList.Insert(0, lastUI);
        // The reused bottom row goes 155 above the current top row and takes the entry just before
        // the old first one.
        lastUI.transform.localPosition = firstUI.transform.localPosition - delta;
        lastUI.SetForTrangBiForm(listTrangbiData[newItemDataIdx]);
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
    
    public void SyncWithNetworkData()
    {
        AccountInfoGUI charInfoGUI = gameObject.GetComponent<AccountInfoGUI>();
        charInfoGUI.SyncWithNetworkData();

		// The disassembly button appears only from account level 30.
		if (HTTP.Instance.UserInfo.Data.Account.Level < 30)
		{
			NGUITools.SetActive(PhanRaBtn, false);
		}
		else
		{
			NGUITools.SetActive(PhanRaBtn, true);
		}

        //  DESTROY OLD ITEMS!!!
        foreach (Transform child in ItemRoot.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        itemList.Clear();
        listTrangbiData.Clear();
        startItemGUI_Idx = 0;



         //  SORT TRANG BI THEO ORDER
         HTTP.Instance.UserInfo.Data.TrangBi.Sort((x, y) => ConfigManager.instance.CompareTrangBi(x.Name, x.Level, x.CapHoangKim, y.Name, y.Level, y.CapHoangKim)
		 );

        //  NEW ITEMS!!!
        Vector3 firstPos = new Vector3(0, 290, 0);
        Vector3 delta = new Vector3(0, -155, 0);
        int createItemCount = 0;

        // The shared TrangBi list was just sorted in place, so its order and listTrangbiData's
        // follow ConfigManager.CompareTrangBi. Tab 0 keeps every entry; tabs 1 to 4 keep names
        // starting with VK_, AG_, TS_ or TT_.
        foreach (HTTPGetUserInfoResponse.trangbi tb in HTTP.Instance.UserInfo.Data.TrangBi)
        {
            if (m_Tab == 1 && !tb.Name.StartsWith("VK_"))
            {
                continue;
            }

            if (m_Tab == 2 && !tb.Name.StartsWith("AG_"))
            {
                continue;
            }

            if (m_Tab == 3 && !tb.Name.StartsWith("TS_"))
            {
                continue;
            }
            if (m_Tab == 4 && !tb.Name.StartsWith("TT_"))
            {
                continue;
            }
            listTrangbiData.Add(tb);
        }

        // Rows start at y 290 and step down 155, stopping after 15. For example, 20 matching
        // entries give rows for entries 0..14 at y 290 down to -1880, and the rest load as the
        // list scrolls.
        foreach (HTTPGetUserInfoResponse.trangbi tb in listTrangbiData)
        {
            GameObject newGo = GameObject.Instantiate(ItemPrefab) as GameObject;
            SelectTrangBiItem newItem = newGo.GetComponent<SelectTrangBiItem>();
            newItem.transform.parent = ItemRoot.transform;
            newItem.transform.localScale = new Vector3(1, 1, 1);
            newItem.transform.localPosition = firstPos;
            firstPos += delta;

            newItem.SetForTrangBiForm(tb);

            itemList.Add(newItem);
            createItemCount++;

            if (createItemCount >= maxItemCount)
            {
                break;
            }
        }

        UIDraggablePanel dragPanel = ItemRoot.GetComponent<UIDraggablePanel>();
        dragPanel.ResetPosition();

        // The fashion tab is hidden while the server's lock list contains the TrangBi4; token.
        bool biKhoa = HTTP.Instance.UserInfo.Data.ServerInfo.LockTinhNang.Contains("TrangBi4;");
        m_tabThoiTrangObj.SetActive(!biKhoa);
    }

    /// <summary>
    /// Checkbox callbacks fire on both check and uncheck, so the unchecked call is dropped;
    /// reselecting the current tab does not rebuild.
    /// </summary>
    public void OnSelectAllTab(bool isActive)
    {
        if (!isActive)
        {
            return;
        }

        if (m_Tab == 0)
        {
            return;
        }
        m_Tab = 0;
        SyncWithNetworkData();

        UIDraggablePanel dragPanel = ItemRoot.GetComponent<UIDraggablePanel>();
        dragPanel.ResetPosition();
    }

    public void OnSelectVuKhiTab(bool isActive)
    {
        if (!isActive)
        {
            return;
        }

        if (m_Tab == 1)
        {
            return;
        }
        m_Tab = 1;
        SyncWithNetworkData();

        UIDraggablePanel dragPanel = ItemRoot.GetComponent<UIDraggablePanel>();
    }

    public void OnSelectAoGiapTab(bool isActive)
    {
        if (!isActive)
        {
            return;
        }

        if (m_Tab == 2)
        {
            return;
        }
        m_Tab = 2;
        SyncWithNetworkData();

        UIDraggablePanel dragPanel = ItemRoot.GetComponent<UIDraggablePanel>();
    }

    public void OnSelectTrangSucTab(bool isActive)
    {
        if (!isActive)
        {
            return;
        }

        if (m_Tab == 3)
        {
            return;
        }
        m_Tab = 3;
        SyncWithNetworkData();
    }

    public void OnSelectThoiTrangTab(bool isActive)
    {
        if (!isActive)
        {
            return;
        }

        if (m_Tab == 4)
        {
            return;
        }
        m_Tab = 4;
        SyncWithNetworkData();
    }
    
    /// <summary>
    /// Each of these three handlers only hands control to another form through
    /// GameManager.ActiveForm.
    /// </summary>
    public void OnBanClick()
    {
        GameManager.Instance.ActiveForm = FormName.BanTrangBiForm;
    }

	public void OnPhanRaClick()
	{
		GameManager.Instance.ActiveForm = FormName.PhanRaTrangBiForm;
	}
	
	public void OnDungLuyenClick()
	{
		GameManager.Instance.ActiveForm = FormName.DungLuyenTrangBiForm;
	}
}
