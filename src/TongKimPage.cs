/*
 * Shows the Tong Kim battlefield page for the player's level band. SetGUI stores the reply and
 * picks the first boss whose level range holds the account level. It then shows either the join
 * group or the waiting group, depending on where server time falls against that boss's start time.
 * Update repeats the same check every 2 seconds while a boss is chosen. The buttons that need the
 * reply do nothing until SetGUI has stored it.
 */
using UnityEngine;

public class TongKimPage : MonoBehaviour {
	public GameObject m_groupThamChien;
	public GameObject m_groupWaiting;

	public UILabel m_timeStartLabel;

	public void SyncWithNetworkData()
	{
        HTTP.Instance.RequestTongKimInfo(HTTP.Instance.WaitForTongKimInfo);
	}

    /// <summary>
    /// Seconds gathered since the last check in Update.
    /// </summary>
    private float m_timeRefresh = 0;
    /// <summary>
    /// Null when no band matched; Update then does nothing.
    /// </summary>
    private BossTongKim_ m_myBoss;
	public UILabel m_capDoLabel;
    void Update()
    {
        if (m_myBoss != null)
        {
            m_timeRefresh += Time.deltaTime;
            // The timer resets to 0 rather than subtracting 2, so any leftover fraction of a
            // second is dropped.
            if (m_timeRefresh >= 2)
            {
                m_timeRefresh = 0;
                System.DateTime dateStart = System.DateTime.Parse(m_myBoss.StartTime, System.Globalization.CultureInfo.InvariantCulture);
                System.TimeSpan timeDiff = dateStart - HTTP.Instance.UserInfo.GetServerTimeNow();
                // The join window is [start, start + 15 min). With a start of 20:00, 19:59:30
                // gives +30 s (waiting), 20:00 gives 0 (join), 20:14 gives -14 min (join), and
                // 20:15 gives -15 min (waiting).
                if (timeDiff.TotalSeconds > 0 || timeDiff.TotalMinutes <= -15)
                {
                    m_groupThamChien.SetActive(false);
                    m_groupWaiting.SetActive(true);
                    // Shows the start time of day, not a countdown, without zero padding, e.g. 20h
                    // 5' 0''.
                    m_timeStartLabel.text = string.Format("{0}h {1}' {2}''", dateStart.Hour, dateStart.Minute, dateStart.Second);
                }
                else
                {
                    m_groupThamChien.SetActive(true);
                    m_groupWaiting.SetActive(false);
                }
            }
        }
    }

    HTTPGetTongKimResponse m_tongKimInfo;

    public void SetGUI(HTTPGetTongKimResponse tongKimInfo)
    {
        m_tongKimInfo = tongKimInfo;
        int level = HTTP.Instance.UserInfo.Data.Account.Level;
        // Cleared first so that a reply with no matching band drops the previous boss.
        m_myBoss = null;
        for (int i = 0; i < m_tongKimInfo.ListBoss.Count; ++i)
        {
            // Both bounds are inclusive; if bands overlap, the earlier entry in ListBoss wins.
            if (level >= m_tongKimInfo.ListBoss[i].MinLevel && level <= m_tongKimInfo.ListBoss[i].MaxLevel)
            {
                m_myBoss = m_tongKimInfo.ListBoss[i];
                break;
            }
        }

        if (m_myBoss == null)
        {
            // The groups and the level label keep whatever they showed before, but m_tongKimInfo
            // is already set, so the buttons work.
            return;
        }        

        System.DateTime dateStart = System.DateTime.Parse(m_myBoss.StartTime, System.Globalization.CultureInfo.InvariantCulture);
        System.TimeSpan timeDiff = dateStart - HTTP.Instance.UserInfo.GetServerTimeNow();
        // Same test as Update, so the page is right at once rather than after the first 2 seconds.
        if (timeDiff.TotalSeconds > 0 || timeDiff.TotalMinutes <= -15)
        {
            m_groupThamChien.SetActive(false);
            m_groupWaiting.SetActive(true);
            m_timeStartLabel.text = string.Format("{0}h {1}' {2}''", dateStart.Hour, dateStart.Minute, dateStart.Second);
        }
        else
        {
            m_groupThamChien.SetActive(true);
            m_groupWaiting.SetActive(false);
        }       

		m_capDoLabel.text = string.Format("{0} - {1}", m_myBoss.MinLevel, m_myBoss.MaxLevel);
    }

	void XepHangButtonClick () 
    {
        if (m_tongKimInfo != null)
        {
            HTTP.Instance.RequestXepHangTongKim(HTTP.Instance.WaitForXepHangTongKim);
        }		
	}

    void HuongDanButtonClick()
    {
        if (m_tongKimInfo != null)
        {            
            LongMessageOKPopup.Create("Hướng dẫn chiến trường Tống - Kim", m_tongKimInfo.HuongDan);
        }
    }

    public void ThamChienButtonClick()
    {
        if (m_tongKimInfo != null)
        {
            HTTP.Instance.RequestStartTongKim(HTTP.Instance.WaitForStartTongKim);
        }
    }

    void AutoButtonClick()
    {
        AutoTongKimPopup.Create();
    }
}
