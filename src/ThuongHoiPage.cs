/*
 * Shows a timed exchange event. SetGUI parses the event JSON from the server info, builds one
 * DangLeItem row for each non-empty list and turns on the countdown. Update then refreshes the
 * remaining-time labels against server time once per accumulated second. When the end time passes,
 * it shows a popup, pauses the countdown for DELAY_END_EVENT seconds and then asks the KyNgoForm
 * to rebuild itself.
 */
using UnityEngine;
using System;
using LitJson;

public class ThuongHoiPage : MonoBehaviour
{
    /// <summary>
    /// Seconds between the end-of-event popup and the form rebuild.
    /// </summary>
    private const float DELAY_END_EVENT = 4;
    public UILabel m_timeLabel;
    public UILabel m_secondLabel;
    public GameObject m_dangLeItemObj;
    public GameObject m_itemRoot;

    private float m_timeUpdateRefresh = 0;
    private float m_delayEndEvent;
    private float m_delayTimeStart;
    private bool m_hasSetupGUI = false;
    /// <summary>
    /// Parsed event data; it stays null until SetGUI parses something, and while it is null Update
    /// skips the countdown.
    /// </summary>
    private HTTPKyNgoDoiVatPham2 m_eventInfo;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The countdown runs only after setup and while no end delay is pending, so the end popup
        // is raised once for each delay cycle.
        if (m_eventInfo != null && m_hasSetupGUI && m_delayEndEvent <= 0)
        {
            m_timeUpdateRefresh += Time.deltaTime;
            if (m_timeUpdateRefresh >= 1)
            {
                // Subtracting 1 instead of resetting to zero keeps the leftover fraction, e.g.
                // 1.03 becomes 0.03, so over time the ticks stay aligned with real seconds.
                m_timeUpdateRefresh--;

                // Remaining time is measured against server time, not the device clock.
                TimeSpan time = m_eventInfo.ThoiGianKetThuc - HTTP.Instance.UserInfo.GetServerTimeNow();
                if (time.TotalSeconds <= 0)
                {
                    // Arming the delay stops this block on later frames until the delay has
                    // elapsed.
                    m_delayEndEvent = DELAY_END_EVENT;
                    MessagePopup.Create(Localization.instance.Get("KNDangLeEndEvent"));
                }

                m_timeLabel.text = string.Format("{0} ngày {1} giờ {2} phút", time.Days, time.Hours, time.Minutes);
                m_secondLabel.text = time.Seconds.ToString();
            }
        }

        if (m_delayEndEvent > 0)
        {
            m_delayEndEvent -= Time.deltaTime;
            if (m_delayEndEvent <= 0)
            {
                // Once the delay has counted down past zero, the KyNgoForm is looked up and asked
                // to rebuild.
                KyNgoForm kynForm = GameManager.Instance.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                if (kynForm)
                {
                    kynForm.ReCreateForm();
                    return;
                }
            }
        }
    }

    public void SyncWithNetworkData()
    {
        SetGUI();
    }

    void SetGUI()
    {
        // The event JSON is re-read on every call, so calling SyncWithNetworkData again refreshes
        // the page from the latest server info.
        m_eventInfo = JsonMapper.ToObject<HTTPKyNgoDoiVatPham2>(HTTP.Instance.UserInfo.Data.ServerInfo.KyNgoDoiVatPham);
        if (m_eventInfo != null)
        {
            m_hasSetupGUI = true;

            //destroy old content
            foreach (Transform item in m_itemRoot.transform)
            {
                Destroy(item.gameObject);
            }

            DangLeItem script;
            // Each row sits in a fixed slot by its list number, at y = 0, -200, -400 and -600. An
            // empty list is skipped but leaves its gap, e.g. with Ds2 empty the Ds3 row still sits
            // at -400.
            float moveOffset = 200;

            if (m_eventInfo.Ds1.Count > 0)
            {
                script = ((GameObject)Instantiate(m_dangLeItemObj)).GetComponent<DangLeItem>();
                script.gameObject.transform.parent = m_itemRoot.transform;
                script.gameObject.transform.localScale = Vector3.one;
                script.gameObject.transform.localRotation = Quaternion.identity;
                script.gameObject.transform.localPosition = new Vector3(0, 0 * moveOffset, -1);
                // Each row receives its list, its Pt and Max values, the player's matching DoiVp
                // count from MoiRuou, and its slot number from 1 to 4.
                script.Set(m_eventInfo.Ds1, m_eventInfo.Pt1, HTTP.Instance.UserInfo.Data.MoiRuou.DoiVp1, m_eventInfo.Max1, 1);
            }

            if (m_eventInfo.Ds2.Count > 0)
            {
                script = ((GameObject)Instantiate(m_dangLeItemObj)).GetComponent<DangLeItem>();
                script.gameObject.transform.parent = m_itemRoot.transform;
                script.gameObject.transform.localScale = Vector3.one;
                script.gameObject.transform.localRotation = Quaternion.identity;
                script.gameObject.transform.localPosition = new Vector3(0, -1 * moveOffset, -1);
                script.Set(m_eventInfo.Ds2, m_eventInfo.Pt2, HTTP.Instance.UserInfo.Data.MoiRuou.DoiVp2, m_eventInfo.Max2, 2);
            }

            if (m_eventInfo.Ds3.Count > 0)
            {
                script = ((GameObject)Instantiate(m_dangLeItemObj)).GetComponent<DangLeItem>();
                script.gameObject.transform.parent = m_itemRoot.transform;
                script.gameObject.transform.localScale = Vector3.one;
                script.gameObject.transform.localRotation = Quaternion.identity;
                script.gameObject.transform.localPosition = new Vector3(0, -2 * moveOffset, -1);
                script.Set(m_eventInfo.Ds3, m_eventInfo.Pt3, HTTP.Instance.UserInfo.Data.MoiRuou.DoiVp3, m_eventInfo.Max3, 3);
            }

            if (m_eventInfo.Ds4.Count > 0)
            {
                script = ((GameObject)Instantiate(m_dangLeItemObj)).GetComponent<DangLeItem>();
                script.gameObject.transform.parent = m_itemRoot.transform;
                script.gameObject.transform.localScale = Vector3.one;
                script.gameObject.transform.localRotation = Quaternion.identity;
                script.gameObject.transform.localPosition = new Vector3(0, -3 * moveOffset, -1);
                script.Set(m_eventInfo.Ds4, m_eventInfo.Pt4, HTTP.Instance.UserInfo.Data.MoiRuou.DoiVp4, m_eventInfo.Max4, 4);
            }

            // Resetting the draggable panel moves it back to its start position after the rows
            // change.
            UIDraggablePanel panel = m_itemRoot.GetComponent<UIDraggablePanel>();
            panel.ResetPosition();
        }
    }
}
