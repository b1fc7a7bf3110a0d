/*
 * Shows a scrollable list of the player's heroes, or on the second tab their soul-shard stacks,
 * reusing a fixed pool of at most 15 row objects. SyncWithNetworkData rebuilds the pool from user
 * data for the current tab. Update then watches the clip range and recycles rows: a row leaving
 * one end is moved to the other end and refilled with the next or previous data entry.
 * startItemGUI_Idx records which data entry the first pooled row shows. Rows keep the entry's Id
 * in avatar.SliderIdx, and the click handlers read it from there.
 */
using UnityEngine;
using System.Collections.Generic;

public class NhanVatForm : BaseForm
{
	/// <summary>
	/// Size of the row pool; lists longer than this are shown by recycling rows.
	/// </summary>
	private const int maxItemCount = 15;
	
	public GameObject ItemRoot;
	public GameObject ItemPrefab;
	public GameObject honItemPrefab;
	public UILabel decsLabel;
	
	private int m_Tab = 0;
	
	private UIDraggablePanel dragPanel;
	private UIPanel dragClipPanel;
	/// <summary>
	/// Data index shown by the first row in itemList; rows cover startItemGUI_Idx to
	/// startItemGUI_Idx plus 14.
	/// </summary>
	private int startItemGUI_Idx = 0;
	private List<SelectNhanVatItem> itemList = new List<SelectNhanVatItem>();
	/// <summary>
	/// Shard stacks with quantity above 0, in sorted order; the scroll recycling on tab 1 indexes
	/// this list.
	/// </summary>
	private List<HTTPGetUserInfoResponse.honNV> honData = new List<HTTPGetUserInfoResponse.honNV>();
	
	void Start ()
	{	
		dragPanel = ItemRoot.GetComponent<UIDraggablePanel>();
		dragClipPanel = ItemRoot.GetComponent<UIPanel>();
	}
	
	void Awake()
	{
	}
	
	
	void Update () 
	{
		// When the last row comes within 700 units below the clip centre, the top row is recycled
		// to the bottom; when the first row is within 700 above, the reverse happens.
		if(itemList.Count > 0)
		{
			Vector4 clip = this.dragClipPanel.clipRange;
			SelectNhanVatItem lastItem = itemList[itemList.Count - 1];
			float yMinPosition = lastItem.transform.localPosition.y;
			SelectNhanVatItem firstItem = itemList[0];
			float yMaxPosition = firstItem.transform.localPosition.y;
			if((yMinPosition  - clip.y) > -700)
			{
				SwapDragListDown();
			}	
			else if((yMaxPosition - clip.y) < 700)
			{
				SwapDragListUp();
			}
		}
	}
	
	public override void OnActive()
	{
		base.OnActive();
		SyncWithNetworkData();
	}
	
	public override void OnDeactive ()
	{
		base.OnDeactive();
	}
	public void SwapDragListDown()
	{
		
		if(m_Tab == 0)
		{
			// Next entry after the last shown row. Example: start 0 with 15 rows gives index 15;
			// with only 15 heroes nothing more is shown.
			int index = startItemGUI_Idx + maxItemCount; 
			if(index >= HTTP.Instance.UserInfo.Data.NhanVat.Count)
			{
				return;
			}
	        
			Vector3 firstPosition = new Vector3(0, 300, 0);
			Vector3 positionSpace = new Vector3(0,-155,0);
			
			SelectNhanVatItem topItem = itemList[0];
			SelectNhanVatItem endItem = itemList[itemList.Count - 1];
			
			itemList.RemoveAt(0);
			itemList.Add(topItem);
			
			// The recycled row goes 155 below the current last row, then start advances by one.
			topItem.transform.localPosition = endItem.transform.localPosition + positionSpace;
			topItem.Set(HTTP.Instance.UserInfo.Data.NhanVat[index]);
			topItem.avatar.SliderIdx = HTTP.Instance.UserInfo.Data.NhanVat[index].Id;
			startItemGUI_Idx += 1;
		}
		else
		{
			int index = startItemGUI_Idx + maxItemCount; 
			if(index >= honData.Count)
			{
				return;
			}
	        
			Vector3 firstPosition = new Vector3(0, 300, 0);
			Vector3 positionSpace = new Vector3(0,-155,0);
			
			SelectNhanVatItem topItem = itemList[0];
			SelectNhanVatItem endItem = itemList[itemList.Count - 1];
			
			itemList.RemoveAt(0);
			itemList.Add(topItem);
			
			topItem.transform.localPosition = endItem.transform.localPosition + positionSpace;
			topItem.Set(honData[index]);
			topItem.avatar.SliderIdx = honData[index].Id;
			startItemGUI_Idx += 1;
		}
	}
	
	public void SwapDragListUp()
	{
		if(m_Tab == 0)
		{
			// At the top of the data there is nothing earlier to show, so rows stay put.
			if(startItemGUI_Idx == 0)
			{
				return;
			}
			startItemGUI_Idx--;

	        int index = startItemGUI_Idx;  
			if(index < 0)
			{
				return;
			}
			
			Vector3 firstPosition = new Vector3(0, 300, 0);
			Vector3 positionSpace = new Vector3(0,-155,0);
			
			SelectNhanVatItem topItem = itemList[0];
			SelectNhanVatItem endItem = itemList[itemList.Count - 1];
			
			itemList.RemoveAt(itemList.Count - 1);
			itemList.Insert(0, endItem);
			
			// The bottom row moves 155 above the current first row and shows the entry just before
			// it.
			endItem.transform.localPosition = topItem.transform.localPosition - positionSpace;
			endItem.Set(HTTP.Instance.UserInfo.Data.NhanVat[index]);
			endItem.avatar.SliderIdx = HTTP.Instance.UserInfo.Data.NhanVat[index].Id;
		}
		else
		{
			if(startItemGUI_Idx == 0)
			{
				return;
			}
			startItemGUI_Idx--;

	        int index = startItemGUI_Idx;  
			if(index < 0)
			{
				return;
			}
			
			Vector3 firstPosition = new Vector3(0, 300, 0);
			Vector3 positionSpace = new Vector3(0,-155,0);
			
			SelectNhanVatItem topItem = itemList[0];
			SelectNhanVatItem endItem = itemList[itemList.Count - 1];
			
			itemList.RemoveAt(itemList.Count - 1);
			itemList.Insert(0, endItem);
			
			endItem.transform.localPosition = topItem.transform.localPosition - positionSpace;
			endItem.Set(honData[index]);
			endItem.avatar.SliderIdx = honData[index].Id;
		}
	}
		
	
	public void SyncWithNetworkData()
	{
		if(HTTP.Instance.UserInfo.Data == null)
		{
			return;
		}

		AccountInfoGUI accInfo = this.gameObject.GetComponent<AccountInfoGUI>();

		accInfo.SyncWithNetworkData();

        // Remove item list
        foreach (Transform child in ItemRoot.transform) 
		{
			// Old rows are destroyed and pool state is reset, so recycling restarts from entry 0.
			GameObject.Destroy(child.gameObject);
		}
		
		itemList.Clear();
		honData.Clear();
		startItemGUI_Idx = 0;
		
        Vector3 firstPosition = new Vector3(0, 300, 0);
        Vector3 positionSpace = new Vector3(0,-155,0);
		
		
		if(m_Tab == 0)
		{
			// Heroes are sorted in place in the shared user data, by name, level and
			// CapHoangKimNhanVat through CompareNhanVat.
			HTTP.Instance.UserInfo.Data.NhanVat.Sort((x,y)=> ConfigManager.instance.CompareNhanVat(x.Name, x.Level, x.CapHoangKimNhanVat,y.Name, y.Level, y.CapHoangKimNhanVat));
			int i = 0;
			foreach(HTTPGetUserInfoResponse.nhanvat nv in HTTP.Instance.UserInfo.Data.NhanVat)
			{
				SelectNhanVatItem item = ((GameObject)(GameObject.Instantiate(ItemPrefab))).GetComponent<SelectNhanVatItem>();
				item.transform.parent = ItemRoot.transform;
				item.transform.localScale = new Vector3(1, 1, 1);
				// Rows start at y 300 and step down 155: 300, 145, -10, and so on.
				item.transform.localPosition = firstPosition;	
				firstPosition += positionSpace;
				
				item.Set(nv);
				item.avatar.SliderIdx = nv.Id;
				item.avatar.OnClick += OnNhanVatClick;
				itemList.Add(item);
				
				i++;
				if(i>=maxItemCount)
				{
					break;
				}
			}
			
		}
		else
		{
			// Shard stacks are sorted by name and quantity with 0 as the third key; empty stacks
			// are then left out of honData.
			HTTP.Instance.UserInfo.Data.HonNhanVat.Sort((x,y)=> ConfigManager.instance.CompareNhanVat(x.Name, x.Quantity, 0,y.Name, y.Quantity, 0));
				
			int i = 0;
			foreach(HTTPGetUserInfoResponse.honNV nv in HTTP.Instance.UserInfo.Data.HonNhanVat)
			{
				if(nv.Quantity <= 0) // bỏ qua những đứa bé có qty =0
				{
					continue;
				}
				honData.Add(nv);
			}
			foreach(HTTPGetUserInfoResponse.honNV hon in honData)
			{
				SelectNhanVatItem item = ((GameObject)(GameObject.Instantiate(honItemPrefab))).GetComponent<SelectNhanVatItem>();
				item.transform.parent = ItemRoot.transform;
				item.transform.localScale = new Vector3(1, 1, 1);
				item.transform.localPosition = firstPosition;	
				firstPosition += positionSpace;
				item.Set(hon);				
				item.avatar.SliderIdx = hon.Id;
				item.avatar.OnClick += OnHonNhanVatClick;
				itemList.Add(item);
				
				i++;
				if(i>=maxItemCount)
				{
					break;
				}
			}			
		
		}
		UIDraggablePanel dragPanel = ItemRoot.GetComponent<UIDraggablePanel>();
		dragPanel.ResetPosition();
	}

      public void OnSelectNhanVatTab(bool isActive)
      {
		   if(!isActive)
		   {
				 return;
		   }
		   // The description label is updated on every activation, but the list is rebuilt only
		   // when the tab changes.
		   decsLabel.text = Localization.instance.Get("NhanVatFormDeTuTab");
           if (m_Tab == 0)
           {
                return;
           }
           m_Tab = 0;
           this.SyncWithNetworkData();
       }

       public void OnSelectHonNhanVatTab(bool isActive)
       {
		   if(!isActive)
		   {
				 return;
		   }
			decsLabel.text = Localization.instance.Get("NhanVatFormTanHonTab");
            if (m_Tab == 1)
            {
               return;
            }
            m_Tab = 1;
			
            this.SyncWithNetworkData();
       }
      
	
	public void OnNhanVatClick(NhanVatAvatar avatar)
	{
		// SliderIdx holds the hero Id set when the row was filled.
		int nhanVatId = avatar.SliderIdx;
        HTTPGetUserInfoResponse.nhanvat nv = HTTP.Instance.UserInfo.GetNhanVatByID(nhanVatId);
        NhanVatPopup.CreateByNhanVat(nv);
	}

	// A soul-shard stack: combine it into its hero.
	public void OnHonNhanVatClick(NhanVatAvatar avatar)
	{
		// SliderIdx here holds the shard stack's Id.
		HTTP.Instance.GhepTanHon(HTTP.Instance.WaitForGhepTanHon, avatar.SliderIdx);
	}
}
