/*
 * A Unity page for a timed event that tracks shared progress toward three reward thresholds and
 * lets the player spend three named consumables. SetupGUI reads the event JSON stored in the
 * server info, places the threshold markers, sets the slider, finds the three item IDs among the
 * user's consumables and fills the countdown. Update then refreshes the countdown about once per
 * second and, four seconds after it reaches zero, asks KyNgoForm to rebuild. DotPhaoButtonClick
 * sends the three stored IDs, and HandleDotPhao shows the rewards, reruns SetupGUI with the new
 * counts and replays the particle effect.
 */
using UnityEngine;

public class TrungThuPage : MonoBehaviour
{
    /// <summary>
    /// Seconds Update waits after the countdown reaches zero before rebuilding KyNgoForm; the
    /// countdown does not refresh while this delay runs.
    /// </summary>
    private const float DELAY_END_EVENT = 4f;
    public OtherAvatar m_voPhaoAvatar;
    public OtherAvatar m_thuocPhaoAvatar;
    public OtherAvatar m_ngoiPhaoAvatar;
    public UISlider m_slider;
    public UILabel m_moc1Value;
    public UILabel m_moc2Value;
    public UILabel m_moc3Value;
    public UILabel m_caNhanPhaoValue;
    public UILabel m_timeLabel;
    public UILabel m_secondLabel;
    public GameObject m_effectTrungThu;

    /// <summary>
    /// Stays null until SetupGUI gets an event string of at least 5 characters; the Moc*Click
    /// handlers check for that null.
    /// </summary>
    private EventTrungThu m_trungThuInfo;
    private float m_timeUpdateRefresh;
    private float m_delayEndEvent;
    /// <summary>
    /// Set only at the end of a completed SetupGUI, so Update never reads m_trungThuInfo before it
    /// is parsed.
    /// </summary>
    private bool m_setupGUI = false;
    private string VoPhaoName = "VP_VoPhao";
    private string ThuocPhaoName = "VP_ThuocPhao";
    private string NgoiPhaoName = "VP_NgoiPhao";
    /// <summary>
    /// IDs of the three consumables found by name; -1 means not found, and DotPhaoButtonClick
    /// refuses to send while any is -1.
    /// </summary>
    private int m_voPhaoID = -1;
    private int m_thuocPhaoID = -1;
    private int m_ngoiPhaoID = -1;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (m_setupGUI && m_delayEndEvent <= 0)
        {
            m_timeUpdateRefresh += Time.deltaTime;
            // Subtracting 1 instead of zeroing keeps the leftover fraction, e.g. 1.02 becomes
            // 0.02, so ticks stay spaced one second apart.
            if (m_timeUpdateRefresh >= 1)
            {
                // reset timeUpdateRefresh
                m_timeUpdateRefresh--;
                
                // Remaining time against the server clock; 1 day 3 h 5 min 42 s fills the labels
                // with 1, 3, 5 and "42".
                System.TimeSpan time = m_trungThuInfo.ThoiGianKetThuc - HTTP.Instance.UserInfo.GetServerTimeNow();
                if (time.TotalSeconds <= 0)
                {
                    m_timeLabel.text = "0 ngày 0 giờ 0 phút";
                    m_secondLabel.text = "0";
                    // Starting the delay also blocks the countdown branch above, which needs
                    // m_delayEndEvent <= 0, so this runs once.
                    m_delayEndEvent = DELAY_END_EVENT;
                }
                else
                {
                    m_timeLabel.text = string.Format("{0} ngày {1} giờ {2} phút", time.Days, time.Hours, time.Minutes);
                    m_secondLabel.text = time.Seconds.ToString();    
                }
            }
        }

        if (m_delayEndEvent > 0)
        {
            m_delayEndEvent -= Time.deltaTime;
            if (m_delayEndEvent <= 0)
            {
                // The as cast gives null if the entry is not a KyNgoForm, and the rebuild is then
                // skipped.
                KyNgoForm kyngoForm = GameManager.Instance.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                if (kyngoForm)
                {
                    kyngoForm.ReCreateForm();
                }
            }
        }
    }

    public void SyncWithNetworkData()
    {
        // Only sends the request; the page is filled later, when the response callback runs.
        HTTP.Instance.RequestTrungThuInfo(HTTP.Instance.WaitForTrungThuInfo);
    }

    /// <summary>
    /// Rebuilds the whole page from the stored event JSON plus the two counts. It runs both on
    /// first load and from HandleDotPhao.
    /// </summary>
    public void SetupGUI(int caNhanPhaoCount, int lienSVPhaoCount)
    {
        string trungThuServerInfo = HTTP.Instance.UserInfo.Data.ServerInfo.EventTrungThu;
        // A string shorter than 5 characters counts as no event: nothing is touched and m_setupGUI
        // keeps its value.
        if (trungThuServerInfo.Length < 5)
        {
            return;
        }

        // ListMocThuong must hold at least three entries; indices 0 to 2 are read below, and index
        // 2 is the top threshold.
        m_trungThuInfo = LitJson.JsonMapper.ToObject<EventTrungThu>(trungThuServerInfo);

        // Setup value label
        m_moc1Value.text = m_trungThuInfo.ListMocThuong[0].Moc.ToString();
        m_moc2Value.text = m_trungThuInfo.ListMocThuong[1].Moc.ToString();
        m_moc3Value.text = m_trungThuInfo.ListMocThuong[2].Moc.ToString();
        
        // Markers sit along a 450-unit track starting 20 units right of the slider, scaled by the
        // top threshold. With thresholds 100, 300 and 600 and the slider at x 0, the markers land
        // at 95, 245 and 470.
        float moc1X = m_slider.transform.localPosition.x + 20 + 450f * ((float)m_trungThuInfo.ListMocThuong[0].Moc / (float)m_trungThuInfo.ListMocThuong[2].Moc);
        m_moc1Value.transform.parent.localPosition = new Vector3(moc1X, m_moc1Value.transform.parent.localPosition.y, m_moc1Value.transform.parent.localPosition.z);

        float moc2X = m_slider.transform.localPosition.x + 20 + 450f * ((float)m_trungThuInfo.ListMocThuong[1].Moc / (float)m_trungThuInfo.ListMocThuong[2].Moc);
        m_moc2Value.transform.parent.localPosition = new Vector3(moc2X, m_moc2Value.transform.parent.localPosition.y, m_moc2Value.transform.parent.localPosition.z);

        float moc3X = m_slider.transform.localPosition.x + 20 + 450f;
        m_moc3Value.transform.parent.localPosition = new Vector3(moc3X, m_moc3Value.transform.parent.localPosition.y, m_moc3Value.transform.parent.localPosition.z);

        // NGUI colour tags: [ffff00] colours the count and [-] restores the previous colour. The
        // slider below is the shared count over the top threshold, e.g. 450 / 600 = 0.75.
        m_caNhanPhaoValue.text = "Đã đốt: [ffff00]" + caNhanPhaoCount.ToString() + "[-]";

        // Setup slider
        m_slider.sliderValue = (float)lienSVPhaoCount / m_trungThuInfo.ListMocThuong[2].Moc;

        // setup pháo
        HTTPGetUserInfoResponse.vatphamtieuthu vvpData = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == VoPhaoName);
        // A found item stores its ID and passes its quantity to the avatar. A missing item resets
        // the ID to -1 and passes -1 as the quantity.
        if (vvpData != null)
        {
            m_voPhaoID = vvpData.ID;
            m_voPhaoAvatar.Set(VoPhaoName, false, 0, 0, -1, -1, -1, vvpData.Quantity, 0, 0, 0, 0);
        }
        else
        {
            m_voPhaoID = -1;
            m_voPhaoAvatar.Set(VoPhaoName, false, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);
        }
        // setup thuoc phao
        HTTPGetUserInfoResponse.vatphamtieuthu tpvpData = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == ThuocPhaoName);
        if (tpvpData != null)
        {
            m_thuocPhaoID = tpvpData.ID;
            m_thuocPhaoAvatar.Set(ThuocPhaoName, false, 0, 0, -1, -1, -1, tpvpData.Quantity, 0, 0, 0, 0);
        }
        else
        {
            m_thuocPhaoID = -1;
            m_thuocPhaoAvatar.Set(ThuocPhaoName, false, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);
        }
        // setup ngoi phao
        HTTPGetUserInfoResponse.vatphamtieuthu npvpData = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == NgoiPhaoName);
        if (npvpData != null)
        {
            m_ngoiPhaoID = npvpData.ID;
            m_ngoiPhaoAvatar.Set(NgoiPhaoName, false, 0, 0, -1, -1, -1, npvpData.Quantity, 0, 0, 0, 0);
        }
        else
        {
            m_ngoiPhaoID = -1;
            m_ngoiPhaoAvatar.Set(NgoiPhaoName, false, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);
        }

        // Setup time
        System.TimeSpan time = m_trungThuInfo.ThoiGianKetThuc - HTTP.Instance.UserInfo.GetServerTimeNow();
        // Same formatting as in Update, so the labels are correct right away instead of after the
        // first one-second tick.
        if (time.TotalSeconds <= 0)
        {
            m_timeLabel.text = "0 ngày 0 giờ 0 phút";
            m_secondLabel.text = "0";
        }
        else
        {
            m_timeLabel.text = string.Format("{0} ngày {1} giờ {2} phút", time.Days, time.Hours, time.Minutes);
            m_secondLabel.text = time.Seconds.ToString();
        }

        // HandleDotPhao re-enables the effect after calling this method, so that call order
        // matters.
        m_effectTrungThu.SetActive(false);
        m_setupGUI = true;
    }

    /// <summary>
    /// Shows the first threshold's reward list in a popup; does nothing before the event data is
    /// parsed.
    /// </summary>
    private void Moc1Click()
    {
        if (m_trungThuInfo != null)
        {
            HTTPDanhSachPhanThuongResponse resPopup = new HTTPDanhSachPhanThuongResponse();
            resPopup.PhanThuongList = m_trungThuInfo.ListMocThuong[0].ListPhanThuong;
            DanhSachPhanThuongPopup.Create("Phần thưởng Trung thu mốc 1", string.Empty, resPopup);
        }
    }

    private void Moc2Click()
    {
        if (m_trungThuInfo != null)
        {
            HTTPDanhSachPhanThuongResponse resPopup = new HTTPDanhSachPhanThuongResponse();
            resPopup.PhanThuongList = m_trungThuInfo.ListMocThuong[1].ListPhanThuong;
            DanhSachPhanThuongPopup.Create("Phần thưởng Trung thu mốc 2", string.Empty, resPopup);
        }
    }

    private void Moc3Click()
    {
        if (m_trungThuInfo != null)
        {
            HTTPDanhSachPhanThuongResponse resPopup = new HTTPDanhSachPhanThuongResponse();
            resPopup.PhanThuongList = m_trungThuInfo.ListMocThuong[2].ListPhanThuong;
            DanhSachPhanThuongPopup.Create("Phần thưởng Trung thu mốc 3", string.Empty, resPopup);
        }
    }

    private void DotPhaoButtonClick()
    {
        // Only checks that all three items exist; quantities are not checked here.
        if (m_voPhaoID < 0 || m_thuocPhaoID < 0 || m_ngoiPhaoID < 0)
        {
            // Thieu nuyen lieu dot phao
            MessagePopup.Create("Chưởng môn không đủ nguyên liệu đốt pháo");
            return;
        }

        HTTPTrungThuDotPhaoRequest request = new HTTPTrungThuDotPhaoRequest();
        request.VoPhaoID = m_voPhaoID;
        request.ThuocPhaoID = m_thuocPhaoID;
        request.NgoiPhaoID = m_ngoiPhaoID;

        HTTP.Instance.RequestTrungThuDotPhao(request, HTTP.Instance.WaitForTrungThuDotPhao);
    }

    /// <summary>
    /// Order matters: the popup comes first, then SetupGUI, which hides the effect, then the effect
    /// is shown again and restarted.
    /// </summary>
    public void HandleDotPhao(HTTPTrungThuDotPhaoResponse response)
    {
        // Show popup phan thuong
        DanhSachPhanThuongPopup.Create("Phần thưởng đốt pháo", string.Empty, response.DSPT);
        
        // Setup slider
        SetupGUI(response.CaNhanPhaoCount, response.LienSVPhaoCount);

        m_effectTrungThu.SetActive(true);
        // Simulate with time 0, children included and restart true resets the system to its start,
        // so Play always begins fresh.
        m_effectTrungThu.particleSystem.Simulate(0f, true, true);
        m_effectTrungThu.particleSystem.Play();
    }

    private void XepHangButtonClick()
    {
        HTTP.Instance.RequestTopTrungThu(HTTP.Instance.WaitForTopTrungThu);
    }
}
