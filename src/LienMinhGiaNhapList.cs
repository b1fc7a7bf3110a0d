/*
 * Shows pending join requests in a pool of ten recycled rows spaced 105 units apart inside a
 * UIDraggablePanel. SetGiaNhapData stores the list and works out whether the user is the leader,
 * which decides whether the per-row buttons and the option group are shown. Before Start has built
 * the rows, SetGiaNhapData only stores the data and Start applies it. The sort options reorder the
 * data in place and redraw it. Update moves a row from one end of the pool to the other while
 * scrolling, so only ten row objects are created.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class LienMinhGiaNhapList : MonoBehaviour
{
    private const int ITEM_COUNT = 10;
    private const int ITEM_SIZE = 100;
    private const int OPTION_DELTA = 90;

    public LienMinhForm lienMinhForm;
    public GameObject lienMinhItemPref;
    public GameObject emptyText;
    public GameObject buttonGroup;

    public List<HTTPLienMinhAccount> data;

    List<LienMinhGiaNhapItem> items;
    bool isMinhChu;
    bool started;
    /// <summary>
    /// 0 sorts by level descending and 1 by HangLuanKiem ascending; the value is reset to 0 for
    /// each new data set, and a SortBy call with the current value returns without sorting.
    /// </summary>
    int sortType;

    void Start()
    {
        InitGiaNhapList();
        started = true;

        // Applies data assigned in the inspector or passed before Start.
        SetGiaNhapData(data);
    }

    void InitGiaNhapList()
    {
        items = new List<LienMinhGiaNhapItem>();

        for (int i = 0; i < ITEM_COUNT; i++)
        {
            var itemObj = Instantiate(lienMinhItemPref) as GameObject;

            itemObj.transform.parent = transform;
            itemObj.transform.localScale = Vector3.one;
            itemObj.transform.localPosition = ((float)i) * 105 * Vector3.down;

            itemObj.GetComponent<UIButtonMessage>().target = gameObject;
            items.Add(itemObj.GetComponent<LienMinhGiaNhapItem>());
            itemObj.SetActive(false);
        }
    }

    public void SetGiaNhapData(List<HTTPLienMinhAccount> data)
    {
        // The empty text is set before the null return, so a null list still shows it.
        emptyText.gameObject.SetActive(data == null || data.Count == 0);

        // A null lienMinhInfo counts as not leader; otherwise the leader is the account whose AID
        // equals MinhChuId.
        isMinhChu = (HTTP.Instance.lienMinhInfo != null) && (HTTP.Instance.lienMinhInfo.MinhChuId == HTTP.Instance.UserInfo.AID);
        buttonGroup.SetActive(isMinhChu);

        if (data == null)
        {
            return;
        }

        this.data = data;
        sortType = 0;

        if (!started)
        {
            return;
        }

        UpdateGiaNhapDataList();
    }

    void UpdateGiaNhapDataList()
    {
        if (data == null)
        {
            return;
        }

        for (int i = 0; i < items.Count; i++)
        {
            var itemObj = items[i].gameObject;
            itemObj.transform.localPosition = ((float)i) * 105 * Vector3.down;

            if (i < data.Count)
            {
                itemObj.SetActive(true);
                SetLienMinhItemData(itemObj, i, isMinhChu);
            }
            else
            {
                // Hidden rows get index data.Count, so Update's test index < data.Count - 1 fails
                // for them. With 3 requests, rows 3 to 9 hold index 3, and 3 < 2 is false, so
                // nothing is recycled.
                items[i].index = data.Count;
                itemObj.SetActive(false);
            }
        }

        // Scrolls the panel back to its start after each redraw.
        GetComponent<UIDraggablePanel>().ResetPosition();
    }

    void SetLienMinhItemData(GameObject obj, int index, bool isMinhChu)
    {
        var itemData = data[index];
        obj.GetComponent<LienMinhGiaNhapItem>().SetItemData(itemData, index, isMinhChu);
    }

    public void OnOptionTuChoiTatCaButtonClick()
    {
        if (IsKoCoThanhVien())
        {
            return;
        }

        int lienMinhId = HTTP.Instance.UserInfo.GetLienMinhData().LienMinhID;

        // Reject-all sends user id 0, decision 0 and true as the last argument; the single-row
        // handlers send false.
        HTTP.Instance.XacNhanGiaNhapLienMinh(HTTP.Instance.WaitForXacNhanGiaNhapLienMinh, lienMinhId, 0, 0, true);
    }

    bool IsKoCoThanhVien()
    {
        if (data == null || data.Count == 0)
        {
            MessagePopup.Create("Không có đơn xin gia nhập nào");
            return true;
        }

        return false;
    }

    public void OnOptionCapDoButtonClick()
    {
        if (IsKoCoThanhVien())
        {
            return;
        }

        SortBy(0);
    }

    public void OnOptionLuanKiemButtonClick()
    {
        if (IsKoCoThanhVien())
        {
            return;
        }

        SortBy(1);        
    }

    void SortBy(int sortType)
    {
        if (data == null || data.Count == 0)
        {
            return;
        }

        if (this.sortType == sortType)
        {
            return;
        }

        this.sortType = sortType;

        if (sortType == 0)
        {
            // Compares the second account to the first to get descending order, so levels 20 and
            // 35 end up as 35, 20.
            data.Sort((acc1, acc2) => 
            {
                return acc2.Level.CompareTo(acc1.Level);
            });
        }
        else
        {
            // Lower HangLuanKiem values come first.
            data.Sort((acc1, acc2) => 
            {
                return acc1.HangLuanKiem.CompareTo(acc2.HangLuanKiem);
            });
        }

        UpdateGiaNhapDataList();
    }


    public void OnAcceptButtonClick(GameObject button)
    {
        int lienMinhId = HTTP.Instance.UserInfo.GetLienMinhData().LienMinhID;
        // The button is a direct child of the row, so its parent holds the LienMinhGiaNhapItem.
        int userId = button.transform.parent.GetComponent<LienMinhGiaNhapItem>().itemData.Aid;
        // 1 accepts; OnIgnoreButtonClick sends 0 for the same request.
        HTTP.Instance.XacNhanGiaNhapLienMinh(HTTP.Instance.WaitForXacNhanGiaNhapLienMinh, lienMinhId, userId, 1, false);
    }

    public void OnIgnoreButtonClick(GameObject button)
    {
        int lienMinhId = HTTP.Instance.UserInfo.GetLienMinhData().LienMinhID;
        int userId = button.transform.parent.GetComponent<LienMinhGiaNhapItem>().itemData.Aid;
        HTTP.Instance.XacNhanGiaNhapLienMinh(HTTP.Instance.WaitForXacNhanGiaNhapLienMinh, lienMinhId, userId, 0, false);
    }

    public void OnBackButtonClick()
    {
        // The setter hides this panel while it shows the manager panel.
        lienMinhForm.activeGroup = lienMinhForm.managerGroup;
    }

    // Update is called once per frame
    void Update()
    {
        // If the last row's y plus the list's y is at least -1035 and more data exist, the first
        // row takes index last + 1 and moves 105 below the last row. For example, last at -945
        // with the list at -50 gives -995, so the top row moves to -1050.
        LienMinhGiaNhapItem lastItem = items[items.Count-1];
        LienMinhGiaNhapItem firstItem = items[0];

        if ((lastItem.transform.localPosition.y + transform.localPosition.y) >= -1035)
        {
            if (lastItem.index < (data.Count-1))
            {
                firstItem.index = lastItem.index + 1;
                firstItem.SetItemData(data[firstItem.index], firstItem.index, isMinhChu);
                firstItem.transform.localPosition = lastItem.transform.localPosition + Vector3.down * 105;
                items.RemoveAt(0);
                items.Add(firstItem);
            }
        }
        else if ((firstItem.transform.localPosition.y + transform.localPosition.y) <= -350)
        {
            if (firstItem.index > 0)
            {
                lastItem.index = firstItem.index-1;
                lastItem.SetItemData(data[lastItem.index], lastItem.index, isMinhChu);
                lastItem.transform.localPosition = firstItem.transform.localPosition - Vector3.down * 105;
                items.RemoveAt(items.Count-1);
                items.Insert(0, lastItem);
            }
        }
    }
}
