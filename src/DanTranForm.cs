/*
 * Builds the formation screen as a row of egPagePanel pages, each one frame wide. A DanTranItem
 * card is made for each filled slot, followed by the titles page and the seven-star page unless
 * that feature is locked. The dark formation page is added when all ten seven-star places are set,
 * the dragon page when pearls are owned and the dark page exists, and the harem page when both
 * exist. SyncWithNetworkData rebuilds the row only when the card count or a due page changes, and
 * otherwise refreshes each page in place; the On…Success handlers refresh a single page after a
 * server reply.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using LitJson;

/// <summary>
/// KinhMach shares the value 2 with KHAM_NGOC, and OnChangeEquipMode cycles only through 0 to 2, so
/// there are three modes.
/// </summary>
public enum DanTranEquipMode
{
	TRANHCHAP = 0,
	TRANGBI = 1,
	KHAM_NGOC = 2,
	KinhMach = 2,
}
public class DanTranForm : BaseForm
{
    public NhanVatSlider nhanVatSlider;
	public GameObject gameFrame;
    public GameObject ItemRoot;
    public GameObject ItemPrefab;
	public GameObject ThatTinhPrefab;
	public GameObject AmTranPrefab;
	public GameObject LongTranPrefab;
	public GameObject DanhHieuPrefab;
	public GameObject HauCungPrefab;

	public EGGUIPagingPanel egPagePanel;
	DanTranEquipMode m_equipMode;
	
	ThatTinhItem m_ThatTinhItem;
	AmTranItem m_AmTranItem;
	ThienLongTranItem m_longTranItem;
	DanhHieuItem m_DanhHieuItem;
	HauCungItem m_HauCungItem;
	
    List<DanTranItem> m_DanTranItemList = new List<DanTranItem>();
    public int GetDanTranItemCount()
    {
        return m_DanTranItemList.Count;
    }
	public DanTranEquipMode EquipMode
	{
		get{return m_equipMode;}
		set{
			m_equipMode = value;
		}
	}
	// Use this for initialization
	void Start()
    {
	
	}

	void Awake()
	{

	}
	void Update()
	{

	}
	//切换装备，卡片查看模式
	public void OnChangeEquipMode()
	{
		// Cycles the modes 0→1, 1→2, 2→0.
		int temp = (int)(m_equipMode);
		temp = (temp +1)%3;
		m_equipMode = (DanTranEquipMode)temp;
		
		// Children without a DanTranItem component are skipped.
		foreach(Transform child in ItemRoot.transform)
		{
			DanTranItem item = child.GetComponent<DanTranItem>();
			if(item != null)
			{
				item.ChangeEquipMode(m_equipMode);
			}
		}
	}
	public override void OnActive()
	{
	    base.OnActive();
        SyncWithNetworkData();
		// While a tutorial is open, the panel returns to page 0 at the end of the frame, after the
		// sync above has built the pages.
		if(TutorialPopup.instance != null)
		{
			DelayMoveToPage(0);
		}
    }
	public void SyncWithNetworkData()
	{
    	SyncAccountInfo();
        nhanVatSlider.SyncWithNetworkData(HTTP.Instance.UserInfo.Data);
		// Formation slot values in order; a value below 0 marks an empty slot.
		int[] doiHinhNumList = new int[] {-1,-1,-1,-1,-1,-1,-1,-1};
		HTTPGetUserInfoResponse.doihinh nowDoihinh = HTTP.Instance.UserInfo.Data.DoiHinh;
		doiHinhNumList[0] = nowDoihinh.Slot1;
		doiHinhNumList[1] = nowDoihinh.Slot2;
		doiHinhNumList[2] = nowDoihinh.Slot3;
		doiHinhNumList[3] = nowDoihinh.Slot4;
		doiHinhNumList[4] = nowDoihinh.Slot5;
		doiHinhNumList[5] = nowDoihinh.Slot6;
		doiHinhNumList[6] = nowDoihinh.Slot7;
		doiHinhNumList[7] = nowDoihinh.Slot8;

		// Counts slots holding 0 or more; comparing this count with the card list decides below
		// whether the pages are rebuilt.
		int dantranItemCount = 0;
		for(int i = 0; i < 8; i++)
		{
			int nvTemp = doiHinhNumList[i];
			if(nvTemp < 0)
				continue;
			dantranItemCount++;		
		}
		bool thattinhShow = false;

		// The dark formation is due only when all ten seven-star places are 0 or more.
		if(nowDoihinh.Thattinh1 >= 0 &&
		   nowDoihinh.Thattinh2 >= 0 &&
		   nowDoihinh.Thattinh3 >= 0 &&
		   nowDoihinh.Thattinh4 >= 0 &&
		   nowDoihinh.Thattinh5 >= 0 &&
		   nowDoihinh.Thattinh6 >= 0 &&
		   nowDoihinh.Thattinh7 >= 0 &&
		   nowDoihinh.Thattinh8 >= 0 &&
		   nowDoihinh.Thattinh9 >= 0 &&
		   nowDoihinh.Thattinh10 >= 0)
		{
			thattinhShow = true;
		}
		
		
        // Rebuild when the slot count changed, when the dark page is due but missing, or when
        // pearls are owned but the dragon page is missing.
        if(m_DanTranItemList.Count != dantranItemCount || (
			thattinhShow && m_AmTranItem == null) ||
			(HTTP.Instance.UserInfo.Data.LongChau.Count > 0 &&
			 m_longTranItem == null)
			)
        {
			foreach(Transform child in ItemRoot.transform)
			{
				// Destroy is deferred to the end of the frame, so each old page is hidden first.
				NGUITools.SetActive(child.gameObject,false);
                Destroy(child.gameObject);
			}	
            m_DanTranItemList.Clear();
			
            Vector3 offset = new Vector3(0,0,0);
            // Pages sit side by side, each one gameFrame width to the right of the last; with
            // three cards, the titles page goes at 3 × width.
            Vector3 offsetX = new Vector3(gameFrame.transform.localScale.x,0,0);
			
			int i = 0;
	  		//创建八个卡排
            for(i = 0; i < 8; ++i)
            {
                int nvTemp = doiHinhNumList[i];
                // Slots of 0 or below get no card, and each card is given its slot number i, so
                // slots {4,-1,6} make DanTranItem0 at x = 0 and DanTranItem2 at x = width.
                if(nvTemp <= 0)
                    continue;
                GameObject insObj = (GameObject)GameObject.Instantiate(ItemPrefab);					
                DanTranItem item = insObj.GetComponent<DanTranItem>();
                item.name = "DanTranItem" + i;
                item.transform.parent = ItemRoot.transform;
                item.transform.localScale = new Vector3(1f,1f,1f);
				item.transform.localPosition = offset;
				item.Set(HTTP.Instance.UserInfo.Data,i,HTTP.Instance.lienMinhInfo);
                item.ChangeEquipMode(m_equipMode);
                offset += offsetX;       
				
                m_DanTranItemList.Add(item);
            }
			//创建名号界面
			{
				// The titles page is always built; the extra pages are named from 1000 up so they
				// cannot clash with the card names 0 to 7.
				GameObject insObj = (GameObject)GameObject.Instantiate(DanhHieuPrefab);
				DanhHieuItem item = insObj.GetComponent<DanhHieuItem>();
				item.name = "DanTranItem1000";
				item.transform.parent = ItemRoot.transform;
				item.transform.localScale = new Vector3(1f,1f,1f);
				item.transform.localPosition = offset;
				item.Set(HTTP.Instance.UserInfo.Data);
				offset += offsetX;

				m_DanhHieuItem = item;
			}
			//牌阵界面,为1001
			if(!HTTP.Instance.UserInfo.Data.ServerInfo.LockTinhNang.Contains("ThatTinhTran"))
			{
				GameObject insObj = (GameObject)GameObject.Instantiate(ThatTinhPrefab);
				ThatTinhItem item = insObj.GetComponent<ThatTinhItem>();
				item.name = "DanTranItem1001";
				item.transform.parent = ItemRoot.transform;
				item.transform.localScale = new Vector3(1f,1f,1f);
				item.transform.localPosition = offset;
				item.Set(HTTP.Instance.UserInfo.Data);
				offset += offsetX;

				m_ThatTinhItem = item;	
			}

			// Counts the dark and dragon pages built: the dragon page needs the dark one, and the
			// harem page needs both.
			int signCountPage = 0;
			if(nowDoihinh.Thattinh1 >= 0 &&
			   nowDoihinh.Thattinh2 >= 0 &&
			   nowDoihinh.Thattinh3 >= 0 &&
			   nowDoihinh.Thattinh4 >= 0 &&
			   nowDoihinh.Thattinh5 >= 0 &&
			   nowDoihinh.Thattinh6 >= 0 &&
			   nowDoihinh.Thattinh7 >= 0 &&
			   nowDoihinh.Thattinh8 >= 0 &&
			   nowDoihinh.Thattinh9 >= 0 &&
			   nowDoihinh.Thattinh10 >= 0)
			{
				//暗阵1002
				GameObject insObj = (GameObject)GameObject.Instantiate(AmTranPrefab);
				AmTranItem item = insObj.GetComponent<AmTranItem>();
				item.name = "DanTranItem1002";
				item.transform.parent = ItemRoot.transform;
				item.transform.localScale = new Vector3(1f,1f,1f);
				item.transform.localPosition = offset;

				item.Set(HTTP.Instance.UserInfo.Data);
				offset += offsetX;

				m_AmTranItem = item;
				signCountPage++;
			}
			if(HTTP.Instance.UserInfo.Data.LongChau.Count > 0 &&
			   signCountPage >= 1)
			{
				//long tran 1003
				GameObject insObj = (GameObject)GameObject.Instantiate(LongTranPrefab);
				ThienLongTranItem item = insObj.GetComponent<ThienLongTranItem>();
				item.name = "DanTranItem1003";
				item.transform.parent = ItemRoot.transform;
				item.transform.localScale = new Vector3(1f,1f,1f);
				item.transform.localPosition = offset;

				item.Set(HTTP.Instance.UserInfo.Data);
				offset += offsetX;

				m_longTranItem = item;
				signCountPage++;
			}
			if(signCountPage >= 2)
			{
				//hau cung tran 1004
				GameObject insObj = (GameObject)GameObject.Instantiate(HauCungPrefab);
				HauCungItem item = insObj.GetComponent<HauCungItem>();
				item.name = "DanTranItem1004";
				item.transform.parent = ItemRoot.transform;
				item.transform.localScale = new Vector3(1f,1f,1f);
				item.transform.localPosition = offset;
				
				item.Set(HTTP.Instance.UserInfo.Data);
				offset += offsetX;
				
				m_HauCungItem = item;
			}
			// Pagination runs once, after every page has been placed.
			egPagePanel.Pagging();
        }
        else
        {
			// The same skip rule as the build loop lets itemIdx walk the cards in slot order;
			// m_DanhHieuItem is used unchecked, so this branch expects an earlier build.
			int i = 0;
			int itemIdx = 0;
			for(i = 0; i < 8; ++i)
			{
                int nvTemp = doiHinhNumList[i];
                if(nvTemp <= 0)
                    continue;
				DanTranItem item = m_DanTranItemList[itemIdx++];
				item.Set(HTTP.Instance.UserInfo.Data,i,HTTP.Instance.lienMinhInfo);
			}
			if(m_ThatTinhItem != null)
				m_ThatTinhItem.Set(HTTP.Instance.UserInfo.Data);
			m_DanhHieuItem.Set(HTTP.Instance.UserInfo.Data);
			if(m_AmTranItem != null)
				m_AmTranItem.Set(HTTP.Instance.UserInfo.Data);
			if(m_longTranItem != null)
				m_longTranItem.Set(HTTP.Instance.UserInfo.Data);
			if(m_HauCungItem != null)
				m_HauCungItem.Set(HTTP.Instance.UserInfo.Data);
		}
	}
	/// <summary>
	/// The harem and seven-star handlers use their page without a null check, so they expect that
	/// page to exist.
	/// </summary>
	public void OnSetHauCungSuccess()
	{
		m_HauCungItem.Set(HTTP.Instance.UserInfo.Data);
	}
	//设置为成功之后
	public void OnSetThatTinhSuccess()
	{
		m_ThatTinhItem.Set(HTTP.Instance.UserInfo.Data);
	}
	public void OnSetAmTranSuccess()
	{
		if(m_AmTranItem != null)
			m_AmTranItem.Set(HTTP.Instance.UserInfo.Data);
	}
	public void OnSetLongTranSuccess()
	{
		if(m_longTranItem != null)
			m_longTranItem.Set(HTTP.Instance.UserInfo.Data);
	}
	/// <summary>
	/// Hands the given reply, not the stored user data, to the seven-star page.
	/// </summary>
	public void OnUpgradeThatTinhSuccess(HTTPGetUserInfoResponse userInfo)
	{
		m_ThatTinhItem.UpgradeMode(userInfo);
	}
	public void DelayMoveToPage(int pageIdx)
	{
		StartCoroutine(DelayChangePage(pageIdx));
			
	}
	/// <summary>
	/// Waits for the end of the frame so the move runs after the pages built this frame.
	/// </summary>
	public IEnumerator DelayChangePage(int pageIdx)
	{
		yield return new WaitForEndOfFrame();
		ChangeTo(pageIdx);
	}
	/// <summary>
	/// Needs an AccountInfoGUI on the same GameObject.
	/// </summary>
	public void SyncAccountInfo()
	{
		AccountInfoGUI accountInfo = gameObject.GetComponent<AccountInfoGUI>();
		accountInfo.SyncWithNetworkData();
	}
	/// <summary>
	/// The argument is a page index: empty slots have no card, so page k is the k-th filled slot,
	/// not slot k, and the extra pages follow the cards.
	/// </summary>
	public void ChangeTo(int doi_hinh_idx)
	{
		egPagePanel.MoveToPage(doi_hinh_idx);
	}
	public override void OnDeactive()
	{
		base.OnDeactive();
	}
    //swap
    public void OnOpenSwapDoiHinh()
    {
        SwapDoiHinhPopup.Create();
    }
}
