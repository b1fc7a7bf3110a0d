/*
 * Shows a scrolling list of the user's longchau entries, filtered by SelectStyle, and in selection
 * mode hands the chosen one back to the form that opened it. OnActive returns to LastForm when the
 * user has none; otherwise SyncWithNetworkData sorts HTTP.Instance.UserInfo.Data.LongChau, copies
 * the entries the filter keeps into m_listLongChauData and instantiates at most 15
 * LongChauSelectItem rows. Update recycles those rows as the draggable panel scrolls, so the rows
 * show a moving window of m_listLongChauData. Callers set SelectStyle, IsSelect, HangSelect and
 * the target fields before activating the form, and OkBtnClick acts on ActiveLongChauId according
 * to LastForm; both it and OnDeactive reset those fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class LongChauForm : BaseForm
{
    /// <summary>
    /// Chooses the filter in SyncWithNetworkData: ES_NONE keeps every entry, ES_DOI_LONG_CHAU hides
    /// entries tied to the current target, and ES_THEO_HANG keeps only free entries whose rank
    /// equals HangSelect.
    /// </summary>
    public enum ESelectStyle
    {
        ES_NONE = 0x00,
        ES_DOI_LONG_CHAU = 0x01,
        ES_THEO_HANG = 0x02,
    }
    /// <summary>
    /// -1 means unset; the code tests TargetNhanVatId &gt; 0 and TargetSlotIndex &gt;= 0, so these
    /// starting values switch off the branches that depend on them.
    /// </summary>
    private int m_targetNhanVatId = -1;
    private int m_targetSlotIndex = -1;
    /// <summary>
    /// Written by the checkbox handler in LongChauSelectItem and read by OkBtnClick; -1 means no
    /// row is checked.
    /// </summary>
    private int m_activeLongChauId = -1;
    private int m_hangSelect = -1;

    public int TargetNhanVatId { get { return m_targetNhanVatId; } set { m_targetNhanVatId = value; } }
    public int TargetSlotIndex { get { return m_targetSlotIndex; } set { m_targetSlotIndex = value; } }
    public int ActiveLongChauId { get { return m_activeLongChauId; } set { m_activeLongChauId = value; } }
    public int HangSelect { get { return m_hangSelect; } set { m_hangSelect = value; } }
    public ESelectStyle SelectStyle { get; set; }

    /// <summary>
    /// Number of row objects kept alive; entries past this count are shown by reusing rows rather
    /// than creating more.
    /// </summary>
    private const int m_maxItemCount = 15;
    public GameObject m_itemRoot;
    public GameObject m_itemPrefab;
    public GameObject m_okBtn;

    private UIPanel m_dragClipPanel;
    private UIDraggablePanel m_dragPanel;
    /// <summary>
    /// Index in m_listLongChauData of the entry shown by m_itemList[0]; row i shows entry
    /// m_startItemGUI_Idx + i.
    /// </summary>
    private int m_startItemGUI_Idx = 0;
    private List<LongChauSelectItem> m_itemList = new List<LongChauSelectItem>();
    /// <summary>
    /// When true, rows show a checkbox and the OK button is visible; when false, rows show their
    /// action buttons instead.
    /// </summary>
    public bool IsSelect = false;
    /// <summary>
    /// Filtered and sorted copy of the user's entries; rows are a window into this list, and
    /// OkBtnClick looks up the chosen ID here.
    /// </summary>
    private List<HTTPGetUserInfoResponse.longchau> m_listLongChauData = new List<HTTPGetUserInfoResponse.longchau>();
    // this function use for call from unity script.
    void Start()
    {
        // Cached because Update reads the clip range every frame.
        m_dragPanel = m_itemRoot.GetComponent<UIDraggablePanel>();
        m_dragClipPanel = m_itemRoot.GetComponent<UIPanel>();
    }

    void Update()
    {
        if(m_itemList.Count > 0)
        {
            // Both tests use row positions relative to the clip centre y. Example: after dragging,
            // clip y is -1000 and the last row sits at -1670; -1670 - (-1000) = -670 > -700, so
            // one row is moved to the bottom. At most one row moves per frame.
            Vector4 clipRange = m_dragClipPanel.clipRange;
            LongChauSelectItem lastItem = m_itemList[m_itemList.Count - 1];
            float lastItemPosY = lastItem.transform.localPosition.y;
            LongChauSelectItem firstItem = m_itemList[0];
            float firstItemPosY = firstItem.transform.localPosition.y;
            if( lastItemPosY - clipRange.y > -700f )
            {
                SwapDragListDown();
            }
            else if( firstItemPosY - clipRange.y < 700f )
            {
                SwapDragListUp();
            }
        }
    }

    /// <summary>
    /// Moves the top row to 170 units below the bottom row, fills it with the entry just past the
    /// window, and then advances the start index. Example: start 0, 15 rows and 20 entries gives
    /// nextIdx 15; that row shows entry 15 and the start becomes 1. The method does nothing once
    /// nextIdx reaches the list count.
    /// </summary>
    public void SwapDragListDown()
    {
        int nextIdx = m_startItemGUI_Idx + m_maxItemCount;
        if( nextIdx >= m_listLongChauData.Count)
        {
            return;
        }

        Vector3 initPos = new Vector3(0, 300f, 0);
        Vector3 offsetPos = new Vector3(0, -170f, 0);
        LongChauSelectItem topItem = m_itemList[0];
        LongChauSelectItem bottomItem = m_itemList[m_itemList.Count - 1];

        // Reordering keeps m_itemList sorted from top to bottom, which Update relies on when it
        // reads the first and last rows.
        m_itemList.RemoveAt(0);
        m_itemList.Add(topItem);

        // bottomItem was read before the reorder, so this is the previous bottom row.
        topItem.transform.localPosition = bottomItem.transform.localPosition + offsetPos;
        topItem.Set(IsSelect, m_listLongChauData[nextIdx]);

        m_startItemGUI_Idx++;
    }

    /// <summary>
    /// Reverse of SwapDragListDown. The start index is decremented first because the row moved to
    /// the top must show the entry just before the old window.
    /// </summary>
    public void SwapDragListUp()
    {
        if (m_startItemGUI_Idx == 0)
        {
            return;
        }
        m_startItemGUI_Idx--;

        int nextIdx = m_startItemGUI_Idx;
        if (nextIdx < 0)
        {
            return;
        }

        Vector3 initPos = new Vector3(0, 300f, 0);
        Vector3 offsetPos = new Vector3(0, -170f, 0);
        LongChauSelectItem topItem = m_itemList[0];
        LongChauSelectItem bottomItem = m_itemList[m_itemList.Count - 1];

        m_itemList.RemoveAt(m_itemList.Count - 1);
        m_itemList.Insert(0, bottomItem);

        // Subtracting the negative offset places the row 170 units above the current top row.
        bottomItem.transform.localPosition = topItem.transform.localPosition - offsetPos;
        bottomItem.Set(IsSelect, m_listLongChauData[nextIdx]);
    }

    public override void OnActive()
    {
        base.OnActive();

        // With no entries at all, the form switches back to LastForm and shows a popup instead of
        // building an empty list.
        if (HTTP.Instance.UserInfo.Data.LongChau.Count == 0)
        {
            GameManager.Instance.ActiveForm = GameManager.Instance.LastForm;
            MessagePopup.Create("Chưởng môn chưa có long châu");
            return;
        }

        SyncWithNetworkData();
    }

    public override void OnDeactive()
    {
        base.OnDeactive();

        // Because of this reset, each caller must set SelectStyle and the targets again before the
        // next activation.
        ResetData();
    }

    private void ResetData()
    {
        ActiveLongChauId = -1;
        TargetNhanVatId = -1;
        TargetSlotIndex = -1;
        HangSelect = -1;
        IsSelect = false;
        SelectStyle = ESelectStyle.ES_NONE;
    }

    public void SyncWithNetworkData()
    {
        AccountInfoGUI accountInfoGUI = gameObject.GetComponent<AccountInfoGUI>();
        accountInfoGUI.SyncWithNetworkData();

        // Xoa tat ca item cu va Clear list de khoi tao lai
        foreach( Transform child in m_itemRoot.transform)
        {
            // Clearing m_itemList below keeps Update from touching these rows while Unity's
            // deferred Destroy runs.
            GameObject.Destroy(child.gameObject);
        }
        m_itemList.Clear();
        m_listLongChauData.Clear();
        m_startItemGUI_Idx = 0;

        // Sort thu tu item
        HTTP.Instance.UserInfo.Data.LongChau.Sort((x, y) => 
        {
            // List.Sort works in place, so the shared user data keeps this order for every other
            // reader.
            return ConfigManager.instance.CompareLongChau(x.Name, x.Hang, y.Name, y.Hang);
        });

        Vector3 initPos = new Vector3(0, 290f, 0);
        Vector3 offsetPos = new Vector3(0, -170f, 0);
        int itemCount = 0;

        // Fetched once before the loop because ES_THEO_HANG filtering checks what these forms
        // already hold.
        LuyenChauForm luyenChauForm = GameManager.Instance.FormDictionary[FormName.LuyenChauForm] as LuyenChauForm;
        HoangKimNhanVatForm hoangKimNhanVatForm = GameManager.Instance.FormDictionary[FormName.HoangKimNhanVatForm] as HoangKimNhanVatForm;
        foreach ( HTTPGetUserInfoResponse.longchau longChauData in HTTP.Instance.UserInfo.Data.LongChau)
        {
            if (SelectStyle == LongChauForm.ESelectStyle.ES_DOI_LONG_CHAU)
            {
                // For a character target, the entry that character already has equipped is hidden.
                // For a slot target, any entry equipped on a character or already placed in the
                // ThienLongTran (IsLCInThienLongTran >= 0) is hidden.
                if (TargetNhanVatId > 0)
                {
                    if (longChauData.EquipNhanVatID == TargetNhanVatId)
                    {
                        continue;
                    }
                }
                else if (TargetSlotIndex >= 0)
                {
                    if (longChauData.EquipNhanVatID > 0 || HTTP.Instance.UserInfo.IsLCInThienLongTran(longChauData.ID) >= 0)
                    {
                        continue;
                    }
                }
            }
            else if (SelectStyle == LongChauForm.ESelectStyle.ES_THEO_HANG)
            {
                // A material must have exactly HangSelect rank and be neither equipped nor placed
                // in a slot.
                if (longChauData.Hang != HangSelect || longChauData.EquipNhanVatID > 0 
                    || HTTP.Instance.UserInfo.IsLCInThienLongTran(longChauData.ID) >= 0)
                {
                    continue;
                }
                else
                {
                    // Also hides entries the calling form has already picked: both materials and
                    // the piece being refined for LuyenChauForm, and the selected one for
                    // HoangKimNhanVatForm.
                    if(GameManager.Instance.LastForm == FormName.LuyenChauForm)
                    {
                        if (luyenChauForm.LongChauNL1ID == longChauData.ID || luyenChauForm.LongChauNL2ID == longChauData.ID
                           || luyenChauForm.LongChauData.ID == longChauData.ID)
                        {
                            continue;
                        }
                    }
                    else if (GameManager.Instance.LastForm == FormName.HoangKimNhanVatForm)
                    {
                        if(hoangKimNhanVatForm.LongChauSelectedID == longChauData.ID)
                        {
                            continue;
                        }
                    }
                }
            }

            m_listLongChauData.Add(longChauData);
        }

        foreach ( HTTPGetUserInfoResponse.longchau longChauData in m_listLongChauData)
        {
            // Rows start at y = 290 and step down 170 units; for example, the third row sits at
            // 290 - 340 = -50.
            GameObject itemObject = (GameObject)GameObject.Instantiate(m_itemPrefab);
            LongChauSelectItem LCItem = itemObject.GetComponent<LongChauSelectItem>();
            LCItem.transform.parent = m_itemRoot.transform;
            LCItem.transform.localScale = new Vector3(1, 1, 1);
            LCItem.transform.localPosition = initPos;
            initPos = initPos + offsetPos;
            LCItem.Set(IsSelect, longChauData);
            m_itemList.Add(LCItem);

            itemCount++;
            // Only the first 15 filtered entries get rows here; the rest are reached later through
            // SwapDragListDown.
            if(itemCount >= m_maxItemCount)
            {
                break;
            }
        }

        UIDraggablePanel drag = m_itemRoot.GetComponent<UIDraggablePanel>();
        // Returns the panel to its start position so the scroll lines up with the window at start
        // index 0.
        drag.ResetPosition();

        m_okBtn.SetActive(IsSelect);
    }

    /// <summary>
    /// Branches on LastForm. For DanTranForm, a slot target with a choice sends a slot-equip
    /// request; a missing choice or missing character returns to DanTranForm; otherwise a
    /// character-equip request is sent. For LuyenChauForm, ES_THEO_HANG passes the entry as a
    /// material and other styles make it the piece to refine. Every path ends with ResetData.
    /// </summary>
    private void OkBtnClick()
    {
        if(GameManager.Instance.LastForm == FormName.DanTranForm)
        {
            if(TargetSlotIndex >= 0 && ActiveLongChauId > 0)
            {
                HTTPEquipLongChauTLTRequest request = new HTTPEquipLongChauTLTRequest();
                request.LongChauID = ActiveLongChauId;
                request.SlotIndex = TargetSlotIndex;
                HTTP.Instance.RequestEquipLongChauTLT(request, HTTP.Instance.WaitForEquipLongChauTLT);
            }
            else if(ActiveLongChauId <= 0 || TargetNhanVatId <= 0)
            {
                GameManager.Instance.ActiveForm = FormName.DanTranForm;
            }
            else
            {
                HTTPEquipLongChauRequest request = new HTTPEquipLongChauRequest();
                request.LongChauID = ActiveLongChauId;
                request.NhanVatID = TargetNhanVatId;
                HTTP.Instance.RequestEquipLongChau(request, HTTP.Instance.WaitForEquipLongChau);
            }
        }
        else if( GameManager.Instance.LastForm == FormName.LuyenChauForm)
        {
            LuyenChauForm luyenChauForm = GameManager.Instance.FormDictionary[FormName.LuyenChauForm] as LuyenChauForm;
            if (luyenChauForm && ActiveLongChauId > 0)
            {
                HTTPGetUserInfoResponse.longchau longChauData =
                    m_listLongChauData.Find((e) => { return (e.ID == ActiveLongChauId); });
                if(SelectStyle == ESelectStyle.ES_THEO_HANG)
                {
                    luyenChauForm.SetLongChauNguyenLieu(longChauData);
                }
                else
                {
                    luyenChauForm.Set(longChauData.ID);
                }
            }

            GameManager.Instance.ActiveForm = FormName.LuyenChauForm;
        }
        else if(GameManager.Instance.LastForm == FormName.HoangKimNhanVatForm)
        {
            HoangKimNhanVatForm homgKimNVForm = GameManager.Instance.FormDictionary[FormName.HoangKimNhanVatForm] as HoangKimNhanVatForm;
            if(homgKimNVForm && ActiveLongChauId > 0)
            {
                homgKimNVForm.OnSelectedLongChau(ActiveLongChauId);
            }
            GameManager.Instance.ActiveForm = FormName.HoangKimNhanVatForm;
        }

        ResetData();
    }

    private void HuongDanBtnClick()
    {
        // The help text comes from the localization key HuongDanLongChau.
        LongMessageOKPopup.Create("Hướng dẫn long châu", Localization.instance.Get("HuongDanLongChau"));
    }
}
