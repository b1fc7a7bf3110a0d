/*
 * Builds a scrolling list of sellable trangbi entries and tracks the selected IDs together with
 * their summed bac. CreateTrangBiList sorts the user's TrangBi, filters it into listTrangBiData
 * and instantiates at most 15 rows. As the panel scrolls, Update recycles those rows, moving the
 * first row to the bottom or the last row to the top and rebinding it to the next data index.
 * Selection lives in listSelected, which is independent of the rows, so each rebind restores the
 * checked state from it. OnSellTrangBi sends the selected IDs in one request.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BanTrangBiForm : BaseForm 
{
    /// <summary>
    /// Number of row objects created; entries beyond this are shown by reusing these rows.
    /// </summary>
    private const int maxItemCount = 15;
    private List<HTTPGetUserInfoResponse.trangbi> listTrangBiData = new List<HTTPGetUserInfoResponse.trangbi>();
	
	public GameObject itemPrefab;
	public GameObject itemRoot;
	
	public UILabel tongSoBacLabel;
	
	public List<int> listSelected;
	
	/// <summary>
	/// Sum of bac added through AddToList minus bac removed through RemoveFromList; AddToSelectList
	/// and RemoveFromSelectList change listSelected without touching it.
	/// </summary>
	private int m_TotalBac = 0;
	
	private UIDraggablePanel dragPanel;
    private UIPanel dragClipPanel;
    private List<SelectTrangBiItem> itemList = new List<SelectTrangBiItem>();
    /// <summary>
    /// Index in listTrangBiData shown by itemList[0]; row k shows entry startItemGUI_Idx + k.
    /// </summary>
    private int startItemGUI_Idx = 0;

	// Use this for initialization
	void Start () 
	{
		dragPanel = itemRoot.GetComponent<UIDraggablePanel>();
        dragClipPanel = itemRoot.GetComponent<UIPanel>();	
	}
	
	void Awake () 
	{
		
	}
	
	/// <summary>
	/// Unknown IDs are ignored, so bac is subtracted only for an ID that is present; the caller
	/// must pass the same bac it added.
	/// </summary>
	public void RemoveFromList(int id, int bac)
	{
		if (listSelected.Contains(id))
		{
			listSelected.Remove(id);
			m_TotalBac -= bac;
			
			tongSoBacLabel.text = m_TotalBac.ToString();
		}
	}
	
	public void AddToList(int id, int bac)
	{
		if (!listSelected.Contains(id))
		{
			listSelected.Add(id);
			m_TotalBac += bac;
			
			tongSoBacLabel.text = m_TotalBac.ToString();
		}
	}
	
	void Update()
    {
        if (itemList.Count > 0)
        {
            // get clip region
            Vector4 rect = dragClipPanel.clipRange;
			
            SelectTrangBiItem item = itemList[itemList.Count - 1];
            float dragtoLocalY = item.transform.localPosition.y;
			
		
            SelectTrangBiItem fitem = itemList[0];
            float ftoLocalY = fitem.transform.localPosition.y;

            // Positions are compared with the clip centre rect.y. If the last row is less than 700
            // below it, one row moves from top to bottom; otherwise, if the first row is less than
            // 700 above it, one row moves from bottom to top. At most one swap happens per frame.
            if (dragtoLocalY - rect.y > -700)
            {
                SwapDragListDown();
            }
            else if ((ftoLocalY - rect.y) < 700)
            {
                SwapDragListUp();
            }
        }
    }
	
	public void SwapDragListDown()
    {
        // Entry that follows the current last row; for example, with startItemGUI_Idx 0 and 15
        // rows this is 15. Nothing happens once the data runs out.
        int dataIdx = startItemGUI_Idx + maxItemCount;
        if (dataIdx >= listTrangBiData.Count) return;

        Vector3 screenPoint = new Vector3(0, 300, 0);
        Vector3 sizeScreenPoint = new Vector3(0, -155, 0);
        SelectTrangBiItem firstItemGUI = itemList[0];
        SelectTrangBiItem lastItemGUI = itemList[itemList.Count - 1];
		
        itemList.RemoveAt(0);
        itemList.Add(firstItemGUI);

        // Rows are 155 units apart, so the recycled row lands one step below the current last row.
        firstItemGUI.transform.localPosition = lastItemGUI.transform.localPosition + sizeScreenPoint;

		firstItemGUI.Set(listTrangBiData[dataIdx], false);
		if (listSelected.Contains(listTrangBiData[dataIdx].ID))
		{
			firstItemGUI.SetSelected(true);
		}
		else
		{
			firstItemGUI.SetSelected(false);
		}
        startItemGUI_Idx += 1;
    }

    public void SwapDragListUp()
    {
        // At the first entry there is nothing above row 0 to show.
        if (startItemGUI_Idx == 0)
        {
            return;
        }
        startItemGUI_Idx -= 1;

        int dataIdx = startItemGUI_Idx;
        if (dataIdx < 0) return;
		
        Vector3 screenPoint = new Vector3(0, 300, 0);
        Vector3 sizeScreenPoint = new Vector3(0, -155, 0);

        SelectTrangBiItem firstItemGUI = itemList[0];
        SelectTrangBiItem lastItemGUI = itemList[itemList.Count - 1];
		
        itemList.RemoveAt(itemList.Count - 1);
        itemList.Insert(0, lastItemGUI);

        // Subtracting the negative step places the moved row 155 units above the current first
        // row.
        lastItemGUI.transform.localPosition = firstItemGUI.transform.localPosition - sizeScreenPoint;

		lastItemGUI.Set(listTrangBiData[dataIdx], false);
		if (listSelected.Contains(listTrangBiData[dataIdx].ID))
		{
			lastItemGUI.SetSelected(true);
		}
		else
		{
			lastItemGUI.SetSelected(false);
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
		// Destroy is deferred to the end of the frame, so itemList is cleared at once and new rows
		// are created alongside the dying ones.
		foreach (Transform child in itemRoot.transform)
		{
			Object.Destroy(child.gameObject);
		}
        itemList.Clear();
        listTrangBiData.Clear();
        startItemGUI_Idx = 0;
        // Rebuilding also drops the whole selection and resets the total to 0.
        listSelected.Clear();
		m_TotalBac = 0;
		tongSoBacLabel.text = m_TotalBac.ToString();
		
		//sort list trang bi
		HTTP.Instance.UserInfo.Data.TrangBi.Sort((HTTPGetUserInfoResponse.trangbi x, HTTPGetUserInfoResponse.trangbi y) => { return ConfigManager.instance.CompareTrangBi(y.Name, y.Level, y.CapHoangKim, x.Name, x.Level, x.CapHoangKim); } );
		
		// The first row sits at y 315 and each following row 155 lower.
		Vector3 screenPoint = new Vector3(0, 315, 0);
        Vector3 sizeScreenPoint = new Vector3(0, -155, 0);

        foreach (HTTPGetUserInfoResponse.trangbi info in HTTP.Instance.UserInfo.Data.TrangBi)
        {
            // Entries are skipped if they have no config, a name starting with TS_, a config Hang
            // of 1, a CapHoangKim above 0 or an EquipNhanVatID above 0.
            if (!ConfigManager.instance.trangBiCfgs.ContainsKey(info.Name)) continue;

            if (info.Name.StartsWith("TS_")) continue;

            if (ConfigManager.instance.trangBiCfgs[info.Name].Hang == 1) continue;
			
			if (info.CapHoangKim > 0) continue;

			if (info.EquipNhanVatID > 0) continue;

            listTrangBiData.Add(info);
        }

        int count = 0;
        foreach (HTTPGetUserInfoResponse.trangbi info in listTrangBiData)
        {
			SelectTrangBiItem go = ((GameObject) Instantiate(itemPrefab)).GetComponent<SelectTrangBiItem>();
            go.transform.parent = itemRoot.transform;
            go.transform.localScale = new Vector3(1f, 1f, 1f);
			
            go.transform.localPosition = screenPoint;
            screenPoint += sizeScreenPoint;
            go.Set(info, false);
			if (listSelected.Contains(info.ID))
			{
				go.SetSelected(true);
			}
            itemList.Add(go);
            count++;
            // Only the first 15 filtered entries get rows; the rest are reached by recycling.
            if (count >= maxItemCount) break;
        }

        UIDraggablePanel uiDragPanel = itemRoot.GetComponent<UIDraggablePanel>();
        uiDragPanel.ResetPosition();
	}
	
	public void SyncWithNetworkData()
	{
		AccountInfoGUI accountGUI = this.gameObject.GetComponent<AccountInfoGUI>();
		accountGUI.SyncWithNetworkData();
		
		CreateTrangBiList();
	}
	
    public void OnBackClick()
    {
		GameManager.Instance.ActiveForm = FormName.TrangBiForm;
    }

    public void OnSellTrangBi()
    {
		// An empty selection sends nothing.
		if (listSelected.Count > 0)
		{
			HTTP.Instance.SellTrangBi(HTTP.Instance.WaitForSellTrangBi, listSelected);			
		}
    }
	
	public void OnChonNhanhTrangBi()
	{
		if (listTrangBiData.Count <= 0)
		{
			return;
		}
		
		// Clears all visible checks and the selection, then selects entries whose config Hang is
		// at least 3 and Level is 1.
		for (int j=0; j<itemList.Count; j++)
		{
			itemList[j].SetSelected(false);
		}
		listSelected.Clear();
		m_TotalBac = 0;
		tongSoBacLabel.text = m_TotalBac.ToString();
		
		bool isMeetDKien = false;
		
		for (int i=0; i<listTrangBiData.Count; i++)
		{
			if (ConfigManager.instance.trangBiCfgs[listTrangBiData[i].Name].Hang >= 3)
			{
				if (listTrangBiData[i].Level == 1)
				{
					isMeetDKien = false;
					// If the entry has a current row, that row's SetSelected(true) is called and
					// AddToList is skipped here. Entries without a row go through AddToList with
					// the bac from GetBacBanTrangBi.
					for (int j=0; j<itemList.Count; j++)
					{
						if (itemList[j].GetTrangBiData().ID == listTrangBiData[i].ID)
						{
							itemList[j].SetSelected(true);
							isMeetDKien = true;
							break;
						}
					}

					if (!isMeetDKien)
					{
						int bacBan = ConfigManager.instance.GetBacBanTrangBi(listTrangBiData[i].Name, listTrangBiData[i].Level);
						AddToList(listTrangBiData[i].ID, bacBan);
					}
				}
			}
			
			// Stops scanning once 2000 IDs are selected.
			if (listSelected.Count >= 2000)
			{
				break;
			}
		}
	}
}
