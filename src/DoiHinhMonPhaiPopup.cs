/*
 * Shows a team's line-up as a horizontal row of pages: one DanTranItem per occupied slot of the
 * eight DoiHinh slots, then a title item, then formation items that depend on server locks and
 * unlocked features. Set rebuilds the whole row when the number of occupied slots has changed.
 * Otherwise it refreshes the existing items in place. OnChangeEquipMode cycles a shared display
 * mode through every DanTranItem, and ChangeTo or DelayMoveToPage scroll the paging panel to a
 * given page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DoiHinhMonPhaiPopup : MonoBehaviour
{
	public static DoiHinhMonPhaiPopup instance = null;

	public NhanVatSlider nhanVatSlider;
	public GameObject ItemRoot;
	public GameObject ItemPrefab;
    public GameObject ThatTinhPrefab;
    public GameObject AmTranPrefab;
    public GameObject LongTranPrefab;
	public GameObject DanhHieuPrefab;
	public GameObject HauCungPrefab;
    
	/// <summary>
	/// The current display mode; it is applied to each new DanTranItem and advanced by
	/// OnChangeEquipMode.
	/// </summary>
	private DanTranEquipMode m_equipMode;

    /// <summary>
    /// Keeps references to the extra items so an in-place refresh can update them; each stays null
    /// until its condition is met during a rebuild.
    /// </summary>
    ThatTinhItem    m_ThatTinhItem   = null;
    AmTranItem      m_AmTranItem     = null;
    ThienLongTranItem    m_longTranItem   = null;
	HauCungItem			m_HauCungItem	=	null;
	DanhHieuItem		m_DanhHieuItem	=	null;
    List<DanTranItem> m_DanTranItemList = new List<DanTranItem>();

    public EGGUIPagingPanel egPagePanel;

    public int GetDanTranItemCount()
    {
        return m_DanTranItemList.Count;
    }
	
	public void OnChangeEquipMode()
	{
		// Cycles 0, 1, 2 and back to 0; for example, mode 2 gives (2 + 1) % 3 = 0.
		int next = ((int)m_equipMode + 1) % 3;
		m_equipMode = (DanTranEquipMode)next;
		
		foreach(Transform child in ItemRoot.transform)
		{
			var item = child.GetComponent<DanTranItem>();
			if (item != null)
				item.ChangeEquipMode(m_equipMode);
		}
	}

	public static void Release()
	{
		if( instance != null )
		{
			GameObject.Destroy(instance.gameObject);
			instance = null;
		}
	}

	private void OnCloseClick()
	{
		DoiHinhMonPhaiPopup.Release();
	}

	public static void Create(string popuptext, string desctext, HTTPGetUserInfoResponse res, HTTPLienMinh lienMinhInfo)
	{
		Release();
		
		instance = (Instantiate(Resources.Load("Prefab/GUI/DoiHinhMonPhaiPopup")) as GameObject).GetComponent<DoiHinhMonPhaiPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, -20);

		instance.Set(res, lienMinhInfo);
	}

	public void Set(HTTPGetUserInfoResponse res, HTTPLienMinh lienMinhInfo)
	{
		nhanVatSlider.SyncWithNetworkData(res);

		// Slot ids are copied into an array so the loops below can walk them by index; an id of
		// zero or less means an empty slot.
		int[] ranArray = new int[8];
		ranArray[0] = -1;
		ranArray[1] = -1;
		ranArray[2] = -1;
		ranArray[3] = -1;
		ranArray[4] = -1;
		ranArray[5] = -1;
		ranArray[6] = -1;
		ranArray[7] = -1;

		HTTPGetUserInfoResponse.doihinh doiHinh = res.DoiHinh;
		ranArray[0] = doiHinh.Slot1;
		ranArray[1] = doiHinh.Slot2;
		ranArray[2] = doiHinh.Slot3;
		ranArray[3] = doiHinh.Slot4;
		ranArray[4] = doiHinh.Slot5;
		ranArray[5] = doiHinh.Slot6;
		ranArray[6] = doiHinh.Slot7;
		ranArray[7] = doiHinh.Slot8;

		// The count of occupied slots decides below whether the current items can be reused.
		int rancount = 0;
		for (int i = 0; i < 8; i++)
		{
			int ranId = ranArray[i];
			if (ranId <= 0)
			{
				continue;
			}

			rancount++;
		}


		
		// Chua khoi tao lan dau
		if (m_DanTranItemList.Count != rancount || m_DanhHieuItem == null)
		{
            // A changed slot count destroys every child of ItemRoot and rebuilds the row; Unity
            // defers Destroy to the end of the frame, so the old children still exist while the
            // new ones are added.
            foreach (Transform child in ItemRoot.transform)
                Destroy(child.gameObject);

            m_DanTranItemList.Clear();
			
			Vector3 positionItem = new Vector3(0f, 0f, 0f);
            // Each page is placed 650 units to the right of the previous one; with three occupied
            // slots the title item lands at x = 1950.
            Vector3 delta = new Vector3(650f, 0f, 0f);
			for (int i = 0; i < 8; i++)
			{
				int ranId = ranArray[i];
				if (ranId <= 0)
				{
					continue;
				}


				DanTranItem item = ((GameObject)Instantiate(ItemPrefab)).GetComponent<DanTranItem>();
                // Names use the slot index i rather than the item's position, so if slot 1 is
                // empty the names jump from DanTranItem0 to DanTranItem2.
                item.name = "DanTranItem" + i;
                item.transform.parent = ItemRoot.transform;
                item.transform.localScale = new Vector3(1f, 1f, 1f);
                item.transform.localPosition = positionItem;
                item.Set(res, i, lienMinhInfo);
				item.ChangeEquipMode(m_equipMode);
                positionItem += delta;
                m_DanTranItemList.Add(item);
			}


			DanhHieuItem h1 = ((GameObject)Instantiate(DanhHieuPrefab)).GetComponent<DanhHieuItem>();
			// Fixed numbers from 1000 upward keep the extra items' names apart from the slot
			// names.
			h1.name = "DanTranItem" + 1000;
			h1.transform.parent = ItemRoot.transform;
			h1.transform.localScale = new Vector3(1f, 1f, 1f);
			h1.transform.localPosition = positionItem;
			h1.Set(res);
			positionItem += delta;
			m_DanhHieuItem = h1;
            
            // The ThatTinh item is added unless the server's LockTinhNang list contains
            // ThatTinhTran.
            if (HTTP.Instance.UserInfo.Data.ServerInfo.LockTinhNang.Contains("ThatTinhTran") == false)
            {
                ThatTinhItem h = ((GameObject)Instantiate(ThatTinhPrefab)).GetComponent<ThatTinhItem>();
                h.name = "DanTranItem" + 1001;
                h.transform.parent = ItemRoot.transform;
                h.transform.localScale = new Vector3(1f, 1f, 1f);
                h.transform.localPosition = positionItem;
                h.Set(res);
                m_ThatTinhItem = h;
                positionItem += delta;
            }

			int activeTranCount = 0;
            // The AmTran item needs all ten Thattinh values to be zero or more.
            if (doiHinh.Thattinh1 >= 0 && doiHinh.Thattinh2 >= 0 && doiHinh.Thattinh3 >= 0 && doiHinh.Thattinh4 >= 0 && doiHinh.Thattinh5 >= 0 && doiHinh.Thattinh6 >= 0 && doiHinh.Thattinh7 >= 0 && doiHinh.Thattinh8 >= 0 && doiHinh.Thattinh9 >= 0 && doiHinh.Thattinh10 >= 0)
			{
				AmTranItem h = ((GameObject)Instantiate(AmTranPrefab)).GetComponent<AmTranItem>();
				h.name = "DanTranItem" + 1002;
				h.transform.parent = ItemRoot.transform;
				h.transform.localScale = new Vector3(1f, 1f, 1f);
				h.transform.localPosition = positionItem;
				h.Set(res);
				m_AmTranItem = h;
				positionItem += delta;
				activeTranCount += 1;
			}

            // The ThienLong item needs at least one LongChau entry and needs the AmTran item to
            // have been added already.
            if (res.LongChau.Count > 0 && activeTranCount >= 1)
            {
                ThienLongTranItem h = ((GameObject)Instantiate(LongTranPrefab)).GetComponent<ThienLongTranItem>();
                h.name = "DanTranItem" + 1003;
                h.transform.parent = ItemRoot.transform;
                h.transform.localScale = new Vector3(1f, 1f, 1f);
                h.transform.localPosition = positionItem;
                h.Set(res);
                m_longTranItem = h;
                positionItem += delta;
				activeTranCount += 1;
            }

			// The HauCung item appears only when both the AmTran and ThienLong items were added.
			if (activeTranCount >= 2)
			{
				HauCungItem h = ((GameObject)Instantiate(HauCungPrefab)).GetComponent<HauCungItem>();
				h.name = "DanTranItem" + 1005;
				h.transform.parent = ItemRoot.transform;
				h.transform.localScale = new Vector3(1f, 1f, 1f);
				h.transform.localPosition = positionItem;
				h.Set(res);
				m_HauCungItem = h;
				positionItem += delta;
			}
		}
		else // update
		{
			// Walks the occupied slots in the same order as the rebuild, so the n-th occupied slot
			// updates the n-th stored item.
			int m_DanTranItemIdx = 0;
			for (int i = 0; i < 8; i++)
			{
				int ranId = ranArray[i];
				if (ranId <= 0)
				{
					continue;
				}

                DanTranItem item = m_DanTranItemList[m_DanTranItemIdx];
                item.Set(res, i,    lienMinhInfo);
				m_DanTranItemIdx++;
			}
			
			if(m_ThatTinhItem != null) m_ThatTinhItem.Set(res);
			m_DanhHieuItem.Set(res);
			if(m_AmTranItem != null) m_AmTranItem.Set(res);
			if(m_longTranItem != null) m_longTranItem.Set(res);
			if(m_HauCungItem != null) m_HauCungItem.Set(res);
		}
	}

    public void DelayMoveToPage( int pageIdx )
    {
        StartCoroutine(DelayChangePage(pageIdx));
    }

    public IEnumerator DelayChangePage(int pageIdx)
    {
        // Defers the page move until the end of the current frame.
        yield return new WaitForEndOfFrame();

        ChangeTo(pageIdx);
    }

    public void ChangeTo(int doi_hinh_idx)
    {
        egPagePanel.MoveToPage(doi_hinh_idx);
    }

}
