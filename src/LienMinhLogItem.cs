/*
 * Shows one log entry: the text in M and how long ago the time in T was, measured against the
 * server's current time.
 */
using UnityEngine;
using System;
using System.Globalization;

public class LienMinhLogItem : MonoBehaviour
{
    public JSONObject itemData;
    public int index;

    public UILabel contentLabel;
    public UILabel timeText;

    // Use this for initialization
    void Start()
    {

    }

    public void SetItemData(JSONObject obj, int index)
    {
        this.index = index;
        this.itemData = obj;
        contentLabel.text = obj.GetString("M");

        string time = obj.GetString("T");
        // T is parsed with en-US rules and must be in a form DateTime.Parse accepts.
        DateTime logTime = DateTime.Parse(time, new CultureInfo("en-US"));
        TimeSpan ts = HTTP.Instance.UserInfo.GetServerTimeNow() - logTime;
        // The largest unit over 1 is floored, so 2.7 days shows 2 and 1.5 hours shows 1. Anything
        // up to one minute shows the fixed one-minute text.
        if (ts.TotalDays > 1)
        {
            timeText.text = "" + Mathf.FloorToInt((float)ts.TotalDays / 1) + " ngày trước";
        }
        else if (ts.TotalHours > 1)
        {
            timeText.text = "" + Mathf.FloorToInt((float)ts.TotalHours / 1) + " giờ trước";
        }
        else if (ts.TotalMinutes > 1)
        {
            timeText.text = "" + Mathf.FloorToInt((float)ts.TotalMinutes / 1) + " phút trước";
        }
        else
        {
            timeText.text = "1 phút trước";
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
