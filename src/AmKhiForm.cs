/*
 * Shows a scrollable list of the user's amkhi records so one can be picked, then hands the pick
 * back to whichever form opened it. OnActive either returns to LastForm when the user owns none,
 * or calls SyncWithNetworkData. That method sorts the user's amkhi list and filters it into
 * m_listAmKhiData by SelectStyle, TargetNhanVatId, TargetSlotIndex and HangSelect, then builds at
 * most 15 AmKhiSelectItem rows. Update recycles those rows through SwapDragListDown and
 * SwapDragListUp as the clip panel scrolls, sliding a window that starts at m_startItemGUI_Idx
 * over the filtered data. Callers set the target properties, SelectStyle and IsSelect before
 * activating, and OkBtnClick and OnDeactive both clear them through ResetData.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AmKhiForm : BaseForm {
    /// <summary>
    /// Picks the filter used in SyncWithNetworkData and, for ES_THEO_HANG, how OkBtnClick passes
    /// the pick to ThangKhiForm; ES_NONE filters nothing out.
    /// </summary>
    public enum ESelectStyle
    {
        ES_NONE,
        ES_DOI_AM_KHI,
        ES_THEO_HANG,
    }
	/// <summary>
	/// Pooled rows in on-screen order from top to bottom; the swap methods rotate this list instead
	/// of creating new rows.
	/// </summary>
	private List<AmKhiSelectItem> m_itemList = new List<AmKhiSelectItem>();
    /// <summary>
    /// Caps how many rows are instantiated; entries beyond this count are shown by reusing rows as
    /// the list scrolls.
    /// </summary>
    private const int m_maxItemCount = 15;
    /// <summary>
    /// Sorted, filtered data behind the rows; pooled row k shows entry m_startItemGUI_Idx + k.
    /// </summary>
    private List<HTTPGetUserInfoResponse.amkhi> m_listAmKhiData = new List<HTTPGetUserInfoResponse.amkhi>();
    public GameObject m_itemRoot;
    public GameObject m_itemPrefab;
    public GameObject m_okBtn;
    /// <summary>
    /// Its clipRange.y is the reference point Update measures row positions against.
    /// </summary>
    private UIPanel m_dragClipPanel;
    private UIDraggablePanel m_dragPanel;
    /// <summary>
    /// Index into m_listAmKhiData of the entry shown by the first pooled row.
    /// </summary>
    private int m_startItemGUI_Idx;

    private int m_targetNhanVatId = -1;
    public int TargetNhanVatId
    {
        set
        {
            m_targetNhanVatId = value;
        }
        get
        {
            return m_targetNhanVatId;
        }
    }
    private int m_targetSlotIndex = -1;
    public int TargetSlotIndex
    {
        set
        {
            m_targetSlotIndex = value;
        }
        get
        {
            return m_targetSlotIndex;
        }
    }
    /// <summary>
    /// Written by AmKhiSelectItem when a row is checked or unchecked; OkBtnClick treats values of 0
    /// or below as no choice.
    /// </summary>
    private int m_activeAmKhiId = -1;
    public int ActiveAmKhiId
    {
        set
        {
            m_activeAmKhiId = value;
        }
        get
        {
            return m_activeAmKhiId;
        }
    }
    private int m_hangSelect = -1;
    public int HangSelect
    {
        set
        {
            m_hangSelect = value;
        }
        get
        {
            return m_hangSelect;
        }
    }
    public ESelectStyle SelectStyle
    {
        set;
        get;
    }

    /// <summary>
    /// When true, rows show their select group and the OK button is visible; when false, rows show
    /// their use buttons and OK is hidden.
    /// </summary>
    public bool IsSelect = false;
    /// <summary>
    /// Routes the result by LastForm. From DanTranForm, an equip request is sent only when both IDs
    /// are positive; otherwise the form switches back to DanTranForm. From ThangKhiForm or
    /// VatPhamTieuThuForm it always ends on ThangKhiForm. For any other LastForm, only ResetData
    /// runs.
    /// </summary>
    void OkBtnClick()
    {
        if (GameManager.Instance.LastForm == FormName.DanTranForm)
        {
            if( ActiveAmKhiId <= 0 || TargetNhanVatId <= 0 )
            {
                GameManager.Instance.ActiveForm = FormName.DanTranForm;
            }
            else
            {
                HTTPEquipAmKhiRequest request = new HTTPEquipAmKhiRequest();
                request.AmKhiID = ActiveAmKhiId;
                request.NhanVatID = TargetNhanVatId;
                HTTP.Instance.RequestEquipAmKhi(request, HTTP.Instance.WaitForEquipAmKhi);
            }
        }
        else if( GameManager.Instance.LastForm == FormName.ThangKhiForm || GameManager.Instance.LastForm == FormName.VatPhamTieuThuForm)
        {
            ThangKhiForm thangKhiForm = GameManager.Instance.FormDictionary[FormName.ThangKhiForm] as ThangKhiForm;
            if( thangKhiForm && ActiveAmKhiId > 0)
            {
                HTTPGetUserInfoResponse.amkhi akData = m_listAmKhiData.Find(e => e.ID == ActiveAmKhiId);
                // ES_THEO_HANG passes the whole record to ThangKhiForm as material; other styles
                // pass only its ID.
                if (SelectStyle == ESelectStyle.ES_THEO_HANG)
                {
                    thangKhiForm.SetAmKhiNguyenLieu(akData);
                }
                else
                {
                    thangKhiForm.Set(akData.ID);
                }
            }

            GameManager.Instance.ActiveForm = FormName.ThangKhiForm;
        }
        else if (GameManager.Instance.LastForm == FormName.HoangKimNhanVatForm)
        {
            HoangKimNhanVatForm hoangKimNhanVatForm = GameManager.Instance.FormDictionary[FormName.HoangKimNhanVatForm] as HoangKimNhanVatForm;
            if (hoangKimNhanVatForm && ActiveAmKhiId > 0)
            {
                hoangKimNhanVatForm.OnSelectedAmKhi(ActiveAmKhiId);
            }

            GameManager.Instance.ActiveForm = FormName.HoangKimNhanVatForm;
        }
        // Runs after every branch, so the next opening starts from defaults and the caller must
        // set the targets again.
        ResetData();
    }

    void HuongDanBtnClick()
    {
        LongMessageOKPopup.Create("Hướng dẫn ám khí", Localization.instance.Get("HuongDanAmKhi"));
    }

    public void SyncWithNetworkData()
    {
        AccountInfoGUI accountInfo = gameObject.GetComponent<AccountInfoGUI>();
        accountInfo.SyncWithNetworkData();

        //clear old data
        foreach (Transform child in m_itemRoot.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        m_itemList.Clear();
        m_listAmKhiData.Clear();
        m_startItemGUI_Idx = 0;

        // Sorts the shared UserInfo list in place by name and Hang, so the new order is also what
        // other readers of that list see.
        HTTP.Instance.UserInfo.Data.AmKhi.Sort(delegate(HTTPGetUserInfoResponse.amkhi x, HTTPGetUserInfoResponse.amkhi y)
        {
            return ConfigManager.instance.CompareLongChau(x.Name, x.Hang, y.Name, y.Hang);
        });
        
        // The first row sits at y=290 and each later row 170 lower, so rows 0, 1 and 2 land at
        // 290, 120 and -50.
        Vector3 temp = new Vector3(0, 290.0f, 0);
        Vector3 spaceCell = new Vector3(0, -170.0f, 0);

        int demCount = 0;
        ThangKhiForm thangFormCast = GameManager.Instance.FormDictionary[FormName.ThangKhiForm] as ThangKhiForm;
        HoangKimNhanVatForm nhanVatFormCast = GameManager.Instance.FormDictionary[FormName.HoangKimNhanVatForm] as HoangKimNhanVatForm;
        foreach (var akItem in HTTP.Instance.UserInfo.Data.AmKhi)
        {
            // With a target character, items already on that character are skipped. With no
            // character but a slot index of 0 or more, every equipped item is skipped. Otherwise
            // nothing is dropped.
            if (SelectStyle == ESelectStyle.ES_DOI_AM_KHI)
            {
                if( TargetNhanVatId > 0)
                {
                    if (akItem.EquipNhanVatID == TargetNhanVatId)
                    {
                        continue;
                    }
                }
                else if( TargetSlotIndex >= 0)
                {
                    if( akItem.EquipNhanVatID > 0)
                    {
                        continue;
                    }
                }
            }
            else if( SelectStyle == ESelectStyle.ES_THEO_HANG)
            {
                // Keeps only unequipped items of exactly HangSelect. It also drops items the
                // opener already holds: ThangKhiForm's two material slots and its main item, or
                // HoangKimNhanVatForm's selected ID.
                if (akItem.Hang != HangSelect)
                {
                    continue;
                }
                else if (akItem.EquipNhanVatID > 0)
                {
                    continue;
                }
                else
                {
                    if (GameManager.Instance.LastForm == FormName.ThangKhiForm
                        && (akItem.ID == thangFormCast.AmKhiNL1ID
                        || akItem.ID == thangFormCast.AmKhiNL2ID
                        || akItem.ID == thangFormCast.AmKhiData.ID))
                            continue;
                    else if (GameManager.Instance.LastForm == FormName.HoangKimNhanVatForm
                        && akItem.ID == nhanVatFormCast.AmKhiSelectedID)
                            continue;
                }
            }
            m_listAmKhiData.Add(akItem);
        }

        // Only the first m_maxItemCount entries get rows; with 40 entries, 15 rows show entries 0
        // to 14 and the rest appear through swapping.
        foreach (var akItem in m_listAmKhiData)
        {
            var go = Instantiate(m_itemPrefab) as GameObject;
            var item = go.GetComponent<AmKhiSelectItem>();
            item.transform.parent = m_itemRoot.transform;
			item.transform.localScale = new Vector3(1,1,1);
            item.transform.localPosition = temp;
            temp += spaceCell;

            item.Set(IsSelect, akItem);

            m_itemList.Add(item);

            demCount++;
            if (demCount >= m_maxItemCount)
            {
                break;
            }
        }

        // Runs after every row is placed, so the panel works with the bounds of the new content.
        UIDraggablePanel draggablePanel = m_itemRoot.GetComponent<UIDraggablePanel>();
        if( !draggablePanel.RestrictWithinBounds(false) )
        {
            draggablePanel.ResetPosition();
        }

        m_okBtn.SetActive(IsSelect);
    }

    private void ResetData()
    {
        ActiveAmKhiId = -1;
        TargetNhanVatId = -1;
        TargetSlotIndex = -1;
        HangSelect = -1;
        IsSelect = false;
        SelectStyle = ESelectStyle.ES_NONE;
    }
    
    /// <summary>
    /// Update depends on m_dragClipPanel cached here.
    /// </summary>
    void Start()
    {
        m_dragPanel = m_itemRoot.GetComponent<UIDraggablePanel>();
        m_dragClipPanel = m_itemRoot.GetComponent<UIPanel>();
    }

    /// <summary>
    /// Does at most one swap per frame. If the last row is within 700 below clipRange.y, a row
    /// moves from top to bottom; otherwise, if the first row is less than 700 above it, a row moves
    /// from bottom to top. For example, with clipRange.y at -1500 and the last row at -2080, -580
    /// &gt; -700, so SwapDragListDown runs.
    /// </summary>
    void Update()
    {
		if(m_itemList.Count > 0) {
            Vector4 clipRange = m_dragClipPanel.clipRange;
            AmKhiSelectItem lastItem = m_itemList[m_itemList.Count - 1];
            float lastY = lastItem.transform.localPosition.y;

            AmKhiSelectItem firstItem = m_itemList[0];
            float firstY = firstItem.transform.localPosition.y;

            if ((lastY - clipRange.y) > -700)
            {
                SwapDragListDown();
            }
            else if ((firstY - clipRange.y) < 700)
            {
                SwapDragListUp();
            }
        }
    }

    /// <summary>
    /// Returns when entry start+15 is past the end of the data. Otherwise it moves the top row to
    /// the end of m_itemList, 170 below the old last row, fills it with entry start+15 and advances
    /// start. With start 0 and 40 entries, the row that showed entry 0 now shows entry 15 and start
    /// becomes 1.
    /// </summary>
    public void SwapDragListDown()
    {
        int guiIdx = m_startItemGUI_Idx + m_maxItemCount;
        if (guiIdx >= m_listAmKhiData.Count)
        {
            return;
        }

        Vector3 firstItemPos = new Vector3(0, 300.0f, 0);
        Vector3 spaceCell = new Vector3(0, -170.0f, 0);
        AmKhiSelectItem firstItem = m_itemList[0];
        AmKhiSelectItem lastItem = m_itemList[m_itemList.Count - 1];
        m_itemList.RemoveAt(0);
        m_itemList.Add(firstItem);
        firstItem.transform.localPosition = lastItem.transform.localPosition + spaceCell;
        firstItem.Set(IsSelect, m_listAmKhiData[guiIdx]);
        m_startItemGUI_Idx++;
    }

    /// <summary>
    /// Mirror of SwapDragListDown; it does nothing at start 0. From start 1, start becomes 0 and
    /// the bottom row moves above the first row, 170 higher, to show entry 0.
    /// </summary>
    public void SwapDragListUp()
    {
        if (m_startItemGUI_Idx == 0)
        {
            return;
        }

        m_startItemGUI_Idx--;
        int guiIdx = m_startItemGUI_Idx;
        if (guiIdx < 0)
        {
            return;
        }

        Vector3 firstItemPos = new Vector3(0, 300.0f, 0);
        Vector3 spaceCell = new Vector3(0, -170.0f, 0);
        AmKhiSelectItem firstItem = m_itemList[0];
        AmKhiSelectItem lastItem = m_itemList[m_itemList.Count - 1];
        m_itemList.RemoveAt(m_itemList.Count - 1);
        m_itemList.Insert(0, lastItem);
        lastItem.transform.localPosition = firstItem.transform.localPosition - spaceCell;
        lastItem.Set(IsSelect, m_listAmKhiData[guiIdx]);
    }

    /// <summary>
    /// Clears selection state on leaving, so targets set for one opening do not carry into the
    /// next.
    /// </summary>
    public override void OnDeactive()
    {
        base.OnDeactive();
        ResetData();
    }

    /// <summary>
    /// Rebuilds the rows from current user data on every opening; with no amkhi, it leaves at once
    /// with a message and builds nothing.
    /// </summary>
    public override void OnActive()
    {
        base.OnActive();

        if (HTTP.Instance.UserInfo.Data.AmKhi.Count == 0)
        {
            GameManager.Instance.ActiveForm = GameManager.Instance.LastForm;
            MessagePopup.Create("Chưởng môn chưa có Ám khí");
            return;
        }

        SyncWithNetworkData();
    }
}
