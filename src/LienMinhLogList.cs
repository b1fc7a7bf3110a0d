/*
 * Shows log entries in a pool of six recycled rows spaced 27 units apart. SetLogData stores the
 * list and, once Start has built the rows, fills them from the bottom of the pool upward. Update
 * shifts rows between the ends while scrolling, using one pair of bounds while the form's manager
 * panel is active and another pair otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class LienMinhLogList : MonoBehaviour
{
    private const int ITEM_COUNT = 6;
    private const int ITEM_SIZE = 22;

    public LienMinhForm lienMinhForm;
    public GameObject lienMinhLogItemPref;

    public List<JSONObject> data;

    List<LienMinhLogItem> items;
    bool started;
    int minPos = -110;
    int maxPos = -25;

    void Start()
    {
        InitLogList();
        started = true;

        SetLogData(data);
    }

    void InitLogList()
    {
        items = new List<LienMinhLogItem>();

        for (int i = 0; i < ITEM_COUNT; i++)
        {
            var itemObj = Instantiate(lienMinhLogItemPref) as GameObject;

            itemObj.transform.parent = transform;
            itemObj.transform.localScale = Vector3.one;
            itemObj.transform.localPosition = ((float)i) * 27 * Vector3.down;

            items.Add(itemObj.GetComponent<LienMinhLogItem>());
            // Initial indices run from 0 to 5 and stay on rows that SetLogData later hides.
            itemObj.GetComponent<LienMinhLogItem>().index = i;
        }
    }

    public void SetLogData(List<JSONObject> data)
    {
        if (data == null)
        {
            data = new List<JSONObject>();
        }

        this.data = data;
        if (!started)
        {
            return;
        }

        for (int i = 0; i < items.Count; i++)
        {
            // Walks the pool from the bottom, so i = 0 fills the last row with the last entry.
            // With 8 entries, rows 5 to 0 get indices 7 to 2, and Update can later bring in 1 and
            // 0 above them.
            var itemObj = items[items.Count - 1 - i].gameObject;

            if (i < this.data.Count)
            {
                itemObj.SetActive(true);
                SetLogItem(itemObj, this.data.Count - 1 - i);

            }
            else
            {
                itemObj.SetActive(false);
            }
        }

        GetComponent<UIDraggablePanel>().ResetPosition();
    }   


    void SetLogItem(GameObject obj, int index)
    {
        var itemData = data[index];
        obj.GetComponent<LienMinhLogItem>().SetItemData(itemData, index);
    }


    void Update()
    {
        // The bounds switch on whether managerGroup is the form's active panel.
        if (lienMinhForm.activeGroup == lienMinhForm.managerGroup)
        {
            minPos = -110;
            maxPos = -25;
        }
        else
        {
            minPos = -1005;
            maxPos = -915;
        }

        LienMinhLogItem lastItem = items[items.Count - 1];
        LienMinhLogItem firstItem = items[0];

        // A row is recycled downward only when the last row's index is below data.Count - 1.
        if ((lastItem.transform.localPosition.y + transform.localPosition.y) >= minPos)
        {
            if (lastItem.index < (data.Count - 1))
            {
                firstItem.index = lastItem.index + 1;
                firstItem.SetItemData(data[firstItem.index], firstItem.index);
                firstItem.transform.localPosition = lastItem.transform.localPosition + Vector3.down * 27;

                items.RemoveAt(0);
                items.Add(firstItem);
            }
        }
        else if ((firstItem.transform.localPosition.y + transform.localPosition.y) <= maxPos)
        {
            // The upper check keeps data[index - 1] in range for hidden rows that still hold their
            // initial indices.
            if (firstItem.index > 0 && firstItem.index <= data.Count)
            {
                lastItem.index = firstItem.index - 1;
                lastItem.SetItemData(data[lastItem.index], lastItem.index);
                lastItem.transform.localPosition = firstItem.transform.localPosition - Vector3.down * 27;

                items.RemoveAt(items.Count - 1);
                items.Insert(0, lastItem);
            }
        }
    }
}
