/*
 * Drives a Unity page where one chosen character trains during a timed event: it shows countdowns,
 * training costs and remaining turns, and sends training requests. SetEventInfo stores a fetched
 * info response and builds the widgets through SetGUI, and UpdateTuLuyen merges a training
 * response into the same info and rebuilds. The chosen character ID is kept in m_nhanVatID and
 * mirrored to PlayerPrefs, which SetGUI and SetNhanVatID share. Update waits until SetGUI has run
 * once, then refreshes the labels every second. Once event time runs out it waits DELAY_END_EVENT
 * seconds and asks KyNgoForm to recreate itself.
 */
using System;
using UnityEngine;


public class GiuongHanNgocPage : MonoBehaviour
{
    /// <summary>
    /// Seconds between the end-of-event popup and the KyNgoForm rebuild.
    /// </summary>
    private const float DELAY_END_EVENT = 4f;

    public GameObject m_avatarInfoObj;
    public GameObject m_traPhiluyenThuongObj;
    public GameObject m_luyenThuongButtonObj;
    public GameObject m_luyenCaoCapButtonObj;
    public GameObject m_effectTuLuyen;
    public GameObject m_autoTuLuyenButtonObj;

	public NhanVatAvatar m_nhanVatAvatar;

    public UILabel m_tiemLucLabel;
    public UILabel m_timeGiaiBangLabel;
    public UILabel m_luotTuLuyenLabel;
    public UILabel m_traPhiCaoCapLabel;
    public UILabel m_traPhiLuyenThuongLabel;
    public UILabel m_timeLabel;
	public UIPanel m_otherPanel;

    private float m_timeRefreshAuto = 0f;

    /// <summary>
    /// Accumulates frame time so that the label refresh in Update runs about once per second rather
    /// than every frame.
    /// </summary>
    float m_timeUpdateRefresh = 0f;
    /// <summary>
    /// A positive value means the end-of-event rebuild is pending; while it is positive, the
    /// per-second refresh is skipped.
    /// </summary>
    float m_delayEndEvent = 0f;

    /// <summary>
    /// Set by SetGUI, so Update draws countdowns only after event data has been applied.
    /// </summary>
    bool m_hasSetupGUI = false;

    /// <summary>
    /// Zero or below means no character is chosen; the value is mirrored to the PlayerPrefs key
    /// "NhanVatTrenGiuongID".
    /// </summary>
    int m_nhanVatID = 0;

    HTTPHanNgocGetInfoRespone m_eventInfo = new HTTPHanNgocGetInfoRespone();
    HTTPGetUserInfoResponse.nhanvat m_nhanVatTrenGiuong = new HTTPGetUserInfoResponse.nhanvat();

	void Start()
	{
		// With alpha clipping, the clip width is scaled by the x scale of an object named
		// GameFrame over 757, so z 400 with scale 378.5 becomes 200; that object must exist with a
		// UIWidget.
		if (m_otherPanel.clipping == UIDrawCall.Clipping.AlphaClip)
		{
            Vector4 rangeTransform = m_otherPanel.clipRange;
			UIWidget frame = GameObject.Find("GameFrame").GetComponent<UIWidget>();
            rangeTransform.z = rangeTransform.z * frame.transform.localScale.x / 757f;
			m_otherPanel.clipRange = rangeTransform;
		}
	}
	
    void Update()
    {
        if (m_hasSetupGUI)
        {
            if (m_delayEndEvent <= 0)
            {
                m_timeUpdateRefresh += Time.deltaTime;

                if (m_timeUpdateRefresh >= 1)
                {
                    // Subtracting 1 instead of resetting keeps the leftover fraction, so a 1.2 s
                    // sum leaves 0.2 s toward the next tick.
                    m_timeUpdateRefresh -= 1f;

                    TimeSpan eventTime = HTTP.Instance.UserInfo.Data.ServerInfo.TimeHanNgoc - HTTP.Instance.UserInfo.GetServerTimeNow();

                    // This fires once, because setting m_delayEndEvent blocks this branch until
                    // the rebuild.
                    if (eventTime.TotalSeconds <= 0)
                    {
                        m_delayEndEvent = DELAY_END_EVENT;
                        MessagePopup.Create(Localization.instance.Get("KNGiuongHanNgocEndEvent"));
                    }

                    // The label is still written on the tick that ends the event, when the span's
                    // parts can be zero or negative.
                    m_timeLabel.text = String.Format("{0} ngày {1}:{2}:{3}s", eventTime.Days, eventTime.Hours, eventTime.Minutes, eventTime.Seconds);


                    TimeSpan hanNgocTime = m_eventInfo.HanNgocTime - HTTP.Instance.UserInfo.GetServerTimeNow();

                    // While the unlock countdown is positive, normal training is paid; after it
                    // expires, the countdown and the cost object are hidden.
                    if (hanNgocTime.TotalSeconds > 0)
                    {
                        m_timeGiaiBangLabel.text = string.Format("[ff1100]{0}:{1}:{2}s[-] nữa sẽ được giải băng", hanNgocTime.Hours, hanNgocTime.Minutes, hanNgocTime.Seconds);
                    }
                    else
                    {
                        m_timeGiaiBangLabel.gameObject.SetActive(false);
                        m_traPhiluyenThuongObj.SetActive(false);
                    }
                }
            }
        }

        // This runs whether or not SetGUI has run, so the delay started above always counts down
        // to the rebuild.
        if (m_delayEndEvent > 0)
        {
            m_delayEndEvent -= Time.deltaTime;
            if (m_delayEndEvent <= 0)
            {
                // The "as" cast gives null for a non-KyNgoForm entry, and the Unity bool check
                // then skips the rebuild.
                KyNgoForm kyNgoForm = GameManager.Instance.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                if (kyNgoForm)
                {
                    kyNgoForm.ReCreateForm();
                }
            }
        }
    }

    public void SyncWithNetworkData()
    {
        // The result is handled by the WaitForRequestGiuongHanNgocInfo callback and is not
        // returned here.
        HTTP.Instance.RequestGiuongHanNgocInfo(HTTP.Instance.WaitForRequestGiuongHanNgocInfo);
    }

    public void SetEventInfo(HTTPHanNgocGetInfoRespone response)
    {
        // Replaces the whole stored info before rebuilding, unlike UpdateTuLuyen, which copies
        // fields.
        m_eventInfo = response;
        SetGUI();
    }

    void SetGUI()
    {
        m_hasSetupGUI = true;

        // The PlayerPrefs value is read only while no ID is held, so an ID set through
        // SetNhanVatID takes precedence.
        if (m_nhanVatID <= 0)
        {
            m_nhanVatID = PlayerPrefs.GetInt("NhanVatTrenGiuongID", 0);
        }

        if (m_nhanVatID <= 0)
        {
            m_avatarInfoObj.SetActive(false);
            m_effectTuLuyen.SetActive(false);
            m_traPhiluyenThuongObj.SetActive(false);
            m_luyenThuongButtonObj.SetActive(false);
            m_luyenCaoCapButtonObj.SetActive(false);
			
			m_nhanVatAvatar.Set("unknown", true);
        }
        else
        {
            // If the saved ID is no longer among the user's characters, the else branch clears it
            // with SetNhanVatID(0); that call re-enters SetGUI once and takes the no-character
            // branch.
            m_nhanVatTrenGiuong = HTTP.Instance.UserInfo.Data.NhanVat.Find(e=>e.Id == m_nhanVatID);

            if (m_nhanVatTrenGiuong != null)
            {
                m_avatarInfoObj.SetActive(true);
                m_luyenThuongButtonObj.SetActive(true);
                m_luyenCaoCapButtonObj.SetActive(true);
                m_effectTuLuyen.SetActive(true);
                // Simulate(0) resets the particle system before Play, so the effect restarts each
                // time the GUI is rebuilt.
                m_effectTuLuyen.particleSystem.Simulate(0);
                m_effectTuLuyen.particleSystem.Play();

                // The advanced cost is three times HanNgocKnb, the same factor LuyenCaoCapClick
                // checks, so 20 shows "60".
                m_traPhiCaoCapLabel.text = (m_eventInfo.HanNgocKnb * 3).ToString(); // 3 lan knb thuong

                m_nhanVatAvatar.Set(m_nhanVatTrenGiuong.Name, false, -1, -1, m_nhanVatTrenGiuong.CapHoangKimNhanVat);

                // Shown as current over the level's maximum, for example "35/120".
                m_tiemLucLabel.text = m_nhanVatTrenGiuong.UongTraTiemLuc + "/" + ConfigManager.instance.GetMaxTiemLucTuLuyenByLevel(m_nhanVatTrenGiuong.Level);

                TimeSpan hanNgocTime = m_eventInfo.HanNgocTime - HTTP.Instance.UserInfo.GetServerTimeNow();

                if (hanNgocTime.TotalSeconds > 0)
                {
                    m_timeGiaiBangLabel.gameObject.SetActive(true);
                    m_timeGiaiBangLabel.text = string.Format("[ff1100]{0}:{1}:{2}s[-] nữa sẽ được giải băng", hanNgocTime.Hours, hanNgocTime.Minutes, hanNgocTime.Seconds);
                    m_traPhiluyenThuongObj.SetActive(true);
                    m_traPhiLuyenThuongLabel.text = m_eventInfo.HanNgocKnb.ToString();
                }
                else
                {
                    m_timeGiaiBangLabel.gameObject.SetActive(false);
                    m_traPhiluyenThuongObj.SetActive(false);
                }

                // The turns left are 12 minus HanNgocCount, so a count of 5 shows 7.
                m_luotTuLuyenLabel.text = String.Format("Còn [ff1100]{0}[-] lượt tu luyện", 12 - m_eventInfo.HanNgocCount);
            }
            else
            {
                SetNhanVatID(0);
            }
        }

    }

    public void SetNhanVatID(int id)
    {
        // Saving to PlayerPrefs lets later SetGUI calls restore the choice; passing 0 clears it.
        m_nhanVatID = id;

        PlayerPrefs.SetInt("NhanVatTrenGiuongID", m_nhanVatID);

        SetGUI();
    }

    public void UpdateTuLuyen(HTTPEventGiuongHanNgocResponse response)
    {
        // Only these four fields are copied, so any other field of the stored info response is
        // kept.
        m_eventInfo.HanNgocCount = response.HanNgocCount;
        m_eventInfo.HanNgocKnb = response.HanNgocKnb;
        m_eventInfo.HanNgocTime = response.HanNgocTime;
        m_eventInfo.HanNgocVangCount = response.HanNgocVangCount;

        SetGUI();
    }

    void ChonDeTuClick()
    {
        // The direct cast throws if the entry is not a KyNgoForm; recording this page lets
        // KyNgoForm return to it after the selection form.
        KyNgoForm kyNgoForm = (KyNgoForm)GameManager.Instance.FormDictionary[FormName.KyNgoForm];
        kyNgoForm.LastActivePage = KyNgoButton.EKyNgoBtnType.EKN_GIUONG_HAN_NGOC;

        GameManager.Instance.ActiveForm = FormName.SelectIntoDoiHinhForm;
    }

    public void LuyenThuongClick()
    {
        // Normal training is free once the unlock time has passed, with a gold check of 0; before
        // that it costs HanNgocKnb.
        if (m_nhanVatID > 0 && m_eventInfo.HanNgocCount < 12)
        {
            HTTPEventGiuongHanNgocRequest request = new HTTPEventGiuongHanNgocRequest();
            request.NhanVatID = m_nhanVatID;

            int vangCheck = 0;

            TimeSpan hanNgocTime = m_eventInfo.HanNgocTime - HTTP.Instance.UserInfo.GetServerTimeNow();

            if (hanNgocTime.TotalSeconds <= 0)
            {
                request.HanNgocType = HTTPEventGiuongHanNgocRequest.HanNgocEnum.luyenFree;
            }
            else
            {
                request.HanNgocType = HTTPEventGiuongHanNgocRequest.HanNgocEnum.luyenNgay;
                vangCheck = m_eventInfo.HanNgocKnb;
            }

            // The request is sent only when CheckVang accepts the amount; otherwise nothing is
            // sent from here.
            if (HTTP.Instance.UserInfo.CheckVang(vangCheck))
            {
                HTTP.Instance.RequestTuLuyenGiuongHanNgoc(request, HTTP.Instance.WaitForRequestTuLuyenGiuongHanNgoc);
            }
        }
        else
        {
            // The messages cover only a missing character and used-up turns, in that order of
            // priority.
            if (m_nhanVatID <= 0)
            {
                MessagePopup.Create("Chưa chọn nhân vật tu luyện");
            }
            else if (m_eventInfo.HanNgocCount >= 12)
            {
                MessagePopup.Create("Đã hết lượt tu luyện trong ngày");
            }
        }
    }

    void LuyenCaoCapClick()
    {
        int knbCheck = m_eventInfo.HanNgocKnb * 3;

        // The gold check is part of the condition, so when the ID and turns are valid but gold is
        // short, neither message below matches.
        if (m_nhanVatID > 0 && m_eventInfo.HanNgocCount < 12 && HTTP.Instance.UserInfo.CheckVang(knbCheck))
        {
            HTTPEventGiuongHanNgocRequest request = new HTTPEventGiuongHanNgocRequest();
            request.NhanVatID = m_nhanVatID;
            request.HanNgocType = HTTPEventGiuongHanNgocRequest.HanNgocEnum.luyenCaoCap;

            HTTP.Instance.RequestTuLuyenGiuongHanNgoc(request, HTTP.Instance.WaitForRequestTuLuyenGiuongHanNgoc);
        }
        else
        {
            if (m_nhanVatID <= 0)
            {
                MessagePopup.Create("Chưa chọn nhân vật tu luyện");
            }
            else if (m_eventInfo.HanNgocCount >= 12)
            {
                MessagePopup.Create("Đã hết lượt tu luyện trong ngày");
            }
        }
    }

    void ThongTinClick()
    {
        LongMessageOKPopup.Create("Quy tắc tu luyện giường hàn ngọc", Localization.instance.Get("KNQuyTacGiuongHanNgoc"));
    }

    void AutoTuLuyenClick()
    {
        // The popup opens only with a chosen character and turns left; otherwise the click does
        // nothing.
        if (m_nhanVatID > 0 && m_eventInfo.HanNgocCount < 12)
        {
            AutoTuLuyenPopup.Create();
        }
    }

    /// <summary>
    /// Returns the event info held by the page, including fields merged in by UpdateTuLuyen.
    /// </summary>
    public HTTPHanNgocGetInfoRespone GetEventInfo()
    {
        return m_eventInfo;
    }
}
