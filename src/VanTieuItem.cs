using System;
using UnityEngine;

/// <summary>
/// One running escort of VanTieuPage: its cargo and the time left. Once the time is up the finish
/// button hands the escort's id to the page's RequestFinishTieu.
/// </summary>
public class VanTieuItem : MonoBehaviour
{
    public UILabel m_timeLabel;
    public UILabel m_nguyenLieuLabel;
    public GameObject m_finishBt;

    private DateTime m_hoanThanhTime;
    private int m_id;

    public void Set(DateTime hoanThanhTime, int id, int nguyenLieuCount)
    {
        m_hoanThanhTime = hoanThanhTime;
        m_id = id;
        m_nguyenLieuLabel.text = nguyenLieuCount.ToString();
        UpdateTime();
    }

    void Update()
    {
        UpdateTime();
    }

    void UpdateTime()
    {
        TimeSpan time = m_hoanThanhTime - HTTP.Instance.UserInfo.GetServerTimeNow();
        bool done = time.TotalSeconds <= 0;
        m_timeLabel.text = done ? "Đã về đích" : string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
        m_finishBt.SetActive(done);
    }

    public void OnFinishClick()
    {
        for (Transform t = transform.parent; t != null; t = t.parent)
        {
            if (t.gameObject.GetComponents<VanTieuPage>().Length > 0)
            {
                t.SendMessage("RequestFinishTieu", m_id);
                return;
            }
        }
    }
}
