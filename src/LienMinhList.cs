/*
 * Shows LienMinh search results in a pool of ten recycled rows spaced 135 units apart, with an
 * option panel that opens below a clicked row. Selecting a row pushes the rows under it down by
 * OPTION_DELTA to make room for lienMinhItemOption. Clicking the same row again closes the panel
 * and pulls them back, and clicking another row moves the gap. The option buttons act on
 * selectedItem's data: a request by MinhChuId, a member list by Id, or sending or cancelling a
 * join request. Update recycles rows at both ends while scrolling and drops the selection when the
 * selected row is recycled.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class LienMinhList : MonoBehaviour
{
    private const int ITEM_COUNT = 10;
    private const int ITEM_SIZE = 130;
    private const int OPTION_DELTA = 120;

    public GameObject lienMinhItemPref;
    public Transform lienMinhItemOption;
    /// <summary>
    /// The row whose option panel is open, or null when it is closed.
    /// </summary>
    public GameObject selectedItem;
    public GameObject emptyLabel;

    public List<HTTPLienMinh> data;

    List<LienMinhItem> items;
    bool started;

    void Start()
    {
        InitLienMinhList();
        started = true;

        SetLienMinhData(data);
    }

    void InitLienMinhList()
    {
        items = new List<LienMinhItem>();

        for (int i = 0; i < ITEM_COUNT; i++)
        {
            var itemObj = Instantiate(lienMinhItemPref) as GameObject;

            itemObj.transform.parent = transform;
            itemObj.transform.localScale = Vector3.one;
            itemObj.transform.localPosition = ((float)i) * 135 * Vector3.down;

            itemObj.GetComponent<UIButtonMessage>().target = gameObject;
            // Rows stay active after creation; SetLienMinhData later hides the ones without data.
            items.Add(itemObj.GetComponent<LienMinhItem>());
        }
    }

    public void SetLienMinhData(List<HTTPLienMinh> data)
    {
        bool resetPos = true;

        // A null result becomes an empty list, so emptyLabel shows and the loop hides every row.
        if (data == null)
        {
            data = new List<HTTPLienMinh>();
        }

        emptyLabel.SetActive(data == null || data.Count == 0);

        this.data = data;
        if (!started)
        {
            return;
        }

        for (int i = 0; i < items.Count; i++)
        {
            var itemObj = items[i].gameObject;
            // Rows go back to plain 135-unit spacing, which removes any gap opened for the option
            // panel.
            itemObj.transform.localPosition = ((float)i) * 135 * Vector3.down;

            if (i < this.data.Count)
            {
                itemObj.SetActive(true);
                SetHTTPLienMinh(itemObj, i);
            }
            else
            {
                itemObj.SetActive(false);
            }
        }

        if (resetPos)
        {
            GetComponent<UIDraggablePanel>().ResetPosition();
        }
    }

    /// <summary>
    /// Re-runs SetItemData on each visible row with its own data so the invited flags follow the
    /// user's new request state. It then relabels the option button, which reads selectedItem, so a
    /// row must be selected.
    /// </summary>
    public void UpdateLienMinhList()
    {
        for (int i = 0; i < items.Count; i++)
        {
            var itemScript = items[i].GetComponent<LienMinhItem>();
            if (items[i].gameObject.activeSelf)
            {
                items[i].SetItemData(itemScript.itemData, itemScript.index);
            }
        }

        ShowLienMinhOption();
    }

    void SetHTTPLienMinh(GameObject obj, int index)
    {
        var itemData = data[index];
        obj.GetComponent<LienMinhItem>().SetItemData(itemData, index);
    }

    public void OnLienMinhItemClick(GameObject item)
    {
        int delta = 0;

        if (selectedItem != null)
        {
            // When the selected row is clicked again, delta becomes -1 after that row, so every
            // row below it moves up 120 and closes the gap.
            if (selectedItem == item)
            {
                lienMinhItemOption.gameObject.SetActive(false);

                delta = 0;
                for (int i = 0; i < items.Count; i++)
                {
                    var itemObj = items[i].gameObject;

                    if (delta != 0)
                    {
                        itemObj.transform.localPosition += delta * OPTION_DELTA * Vector3.down;
                    }

                    if (itemObj == item)
                    {
                        delta = -1;
                    }
                }

                selectedItem = null;
            }
            else
            {
                // Passing the old selection subtracts 1 and passing the new one adds 1, and the
                // shift is applied before each check. With old at pool slot 2 and new at slot 5,
                // slots 3 to 5 move up 120 and slots 6 to 9 stay. With the order reversed, slots 3
                // to 5 move down instead.
                delta = 0;
                for (int i = 0; i < items.Count; i++)
                {
                    var itemObj = items[i].gameObject;

                    if (delta != 0)
                    {
                        itemObj.transform.localPosition += delta * OPTION_DELTA * Vector3.down;
                    }

                    if (itemObj == selectedItem)
                    {
                        delta += -1;
                    }

                    if (itemObj == item)
                    {
                        delta ++;
                    }
                }

                // The panel is placed below the new row after that row's own shift.
                lienMinhItemOption.localPosition = item.transform.localPosition + Vector3.down * OPTION_DELTA;

                selectedItem = item;
                ShowLienMinhOption();
            }
        }
        else
        {
            // First selection: every row after the clicked one moves down 120.
            lienMinhItemOption.localPosition = item.transform.localPosition + Vector3.down * OPTION_DELTA;

            for (int i = 0; i < items.Count; i++)
            {
                var itemObj = items[i].gameObject;

                if (delta != 0)
                {
                    itemObj.transform.localPosition += delta * OPTION_DELTA * Vector3.down;
                }

                if (itemObj == item)
                {
                    delta ++;
                }

                lienMinhItemOption.localPosition = item.transform.localPosition + Vector3.down * OPTION_DELTA;
            }

            selectedItem = item;
            ShowLienMinhOption();
        }
    }

    /// <summary>
    /// The child named MoiGiaNhapBtn must exist under the option panel; its label switches on the
    /// selected row's invited flag.
    /// </summary>
    void ShowLienMinhOption()
    {
        lienMinhItemOption.gameObject.SetActive(true);
        bool invited = selectedItem.GetComponent<LienMinhItem>().invited;

        var lbl = lienMinhItemOption.FindChild("MoiGiaNhapBtn").GetComponentInChildren<UILabel>();
        lbl.text = invited ? "Hủy gia nhập" : "Xin gia nhập";
    }

    /// <summary>
    /// Works like the join-request list but with 135 spacing and thresholds of -1035 and -450. It
    /// also requires the last row to be active, so a short list whose last row is hidden never
    /// recycles.
    /// </summary>
    void Update()
    {
        LienMinhItem lastItem = items[items.Count-1];
        LienMinhItem firstItem = items[0];

        if ((lastItem.transform.localPosition.y + transform.localPosition.y) >= -1035)
        {
            if (lastItem.gameObject.activeSelf && lastItem.index < (data.Count - 1))
            {
                firstItem.index = lastItem.index + 1;
                firstItem.SetItemData(data[firstItem.index], firstItem.index);
                firstItem.transform.localPosition = lastItem.transform.localPosition + Vector3.down * 135;

                items.RemoveAt(0);
                items.Add(firstItem);

                // A recycled selected row now shows other data, so the selection and the option
                // panel are cleared.
                if (firstItem.gameObject == selectedItem)
                {
                    selectedItem = null;
                    lienMinhItemOption.gameObject.SetActive(false);
                }
            }
        }
        else if ((firstItem.transform.localPosition.y + transform.localPosition.y) <= -450)
        {
            if (firstItem.index > 0)
            {
                lastItem.index = firstItem.index - 1;
                lastItem.SetItemData(data[lastItem.index], lastItem.index);
                lastItem.transform.localPosition = firstItem.transform.localPosition - Vector3.down * 135;

                items.RemoveAt(items.Count-1);
                items.Insert(0, lastItem);

                if (lastItem.gameObject == selectedItem)
                {
                    selectedItem = null;
                    lienMinhItemOption.gameObject.SetActive(false);
                }
            }
        }
    }

    public void OnOptionMinhChuButtonClick()
    {
        int minhChuId = selectedItem.GetComponent<LienMinhItem>().itemData.MinhChuId;
        // A negative MinhChuId sends no request.
        if (minhChuId < 0)
        {
            return;
        }
        HTTP.Instance.DoiHinhDoiThu(HTTP.Instance.WaitForDoiHinhDoiThu, minhChuId, 0);
    }

    public void OnOptionCuTheButtonClick()
    {
        int id = selectedItem.GetComponent<LienMinhItem>().itemData.Id;
        HTTP.Instance.GetThanhVienLienMinh(HTTP.Instance.WaitForGetThanhVienLienMinh, id);
    }

    public void OnOptionXinGiaNhapButtonClick()
    {
        if (HTTP.Instance.UserInfo.Data.Account.Level < 15)
        {
            MessagePopup.Create("Môn phải cần đạt cấp độ 15 để tham gia liên minh");
            return;
        }
        
        // Read before the popup, so the confirm lambda uses this id even if the selection changes
        // meanwhile.
        int selectedLienMinhId = selectedItem.GetComponent<LienMinhItem>().itemData.Id;

        int lienMinhIdInRequest = HTTP.Instance.UserInfo.GetLienMinhData().LienMinhID;
       
        // An id of 0 or less sends a request for the selected row. The same id as the selected row
        // sends 0 for the row whose request is already pending. A different id asks for
        // confirmation first, and the cancel choice does nothing.
        if (lienMinhIdInRequest <= 0)
        {           
            HTTP.Instance.XinGiaNhapLienMinh(HTTP.Instance.WaitForXinGiaNhapLienMinh, selectedLienMinhId);
        }
        else if (lienMinhIdInRequest == selectedLienMinhId)
        {
            HTTP.Instance.XinGiaNhapLienMinh(HTTP.Instance.WaitForXinGiaNhapLienMinh, 0);
        }
        else
        {
            MessageYNPopup.Create("Chưởng môn đã xin gia nhập một liên minh khác\n Có muốn thay đổi?", "Đồng ý", "Hủy", 
                () =>
                {
                    HTTP.Instance.XinGiaNhapLienMinh(HTTP.Instance.WaitForXinGiaNhapLienMinh, selectedLienMinhId);
                },
                null
            );
        }
    }
}
