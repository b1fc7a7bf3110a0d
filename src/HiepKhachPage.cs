/*
 * Shows a run of four reward tiers, each needing a set number of characters whose config Hang is
 * 1. SetupGUI reads the account's TanThuFlag through KyNgoForm.CheckFlag: tiers whose bit is not
 * set count as open, and the first open tier becomes current, setting m_soDeTuCan and m_flag,
 * which LinhThuongClick uses to send a claim. Update counts down ten days from account
 * registration each second. When that runs out, or when every tier is flagged, a popup appears and
 * KyNgoForm is recreated after DELAY_END_EVENT seconds.
 */
using System;
using UnityEngine;


public class HiepKhachPage : MonoBehaviour
{
    /// <summary>
    /// Required character counts for tiers 1 to 4, in that order.
    /// </summary>
    const int SO_DE_TU_LINH_THUONG1 = 3;
    const int SO_DE_TU_LINH_THUONG2 = 5;
    const int SO_DE_TU_LINH_THUONG3 = 6;
    const int SO_DE_TU_LINH_THUONG4 = 8;

    private const float DELAY_END_EVENT = 4f;

    /// <summary>
    /// Avatar names passed to OtherAvatar.Set for tiers 1 to 4.
    /// </summary>
    const string NAME_VP1 = "VP_BoiDuongDan";
    const string NAME_VP2 = "VC_CuuDuongThanCong";
    const string NAME_VP3 = "VC_TieuVoTuongCong";
    const string NAME_VP4 = "VC_QuyHoaBaoDien";

	public GameObject m_vatPham1;
    public GameObject m_vatPham2;
    public GameObject m_vatPham3;
    public GameObject m_vatPham4;

    public GameObject m_vatPham1Panel;
    public GameObject m_vatPham2Panel;
    public GameObject m_vatPham3Panel;
    public GameObject m_vatPham4Panel;

    public UILabel m_timeRemainingLabel;
    public UILabel m_secondLabel;
    public UILabel m_thongTinLabel;
    public UILabel m_soDeTuCanLabel;
    public UILabel m_soDeTuThieuLabel;

    float m_delayEndEvent = 0f;

    float m_timeUpdateRefresh = 0f;

    /// <summary>
    /// The number of the user's characters whose config Hang is 1; it is recounted on each
    /// SetupGUI.
    /// </summary>
    int m_soGiapCapDeTu = 0;
    int m_soDeTuCan = 0;

    /// <summary>
    /// The current tier's flag, set by SetupGUI and sent by LinhThuongClick.
    /// </summary>
    TanThuFlagEnum m_flag;

    void Start()
    {
        m_thongTinLabel.text = Localization.instance.Get("KNHiepKhachThongTin");
    }

    void Update()
    {
        m_timeUpdateRefresh += Time.deltaTime;

        // This countdown starts from the first frame and does not wait for SyncWithNetworkData.
        if (m_timeUpdateRefresh >= 1 && m_delayEndEvent <= 0)
        {
            m_timeUpdateRefresh -= 1f;

            DateTime serverTime = HTTP.Instance.UserInfo.GetServerTimeNow();

            TimeSpan timeTuaDeThi = serverTime - HTTP.Instance.UserInfo.Data.Account.RegisterTime;

            TimeSpan cfgTime = new TimeSpan(10, 0, 0, 0);

            // The time left is ten days minus the time since registration, so an account
            // registered 3 days and 2 hours ago shows 6 days 21 hours 0 minutes.
            cfgTime -= timeTuaDeThi;

            // At or past the end, every part of the span is zero or negative, so this test catches
            // both.
            if (cfgTime.Days <= 0 &&
                cfgTime.Hours <= 0 &&
                cfgTime.Minutes <= 0 &&
                cfgTime.Seconds <= 0)
            {
                m_delayEndEvent = DELAY_END_EVENT;
                MessagePopup.Create(Localization.instance.Get("KNHiepKhachEndEvent"));
            }

            // Seconds go to their own label because the main text stops at minutes.
            m_timeRemainingLabel.text = String.Format("{0} ngày {1} giờ {2} phút", cfgTime.Days, cfgTime.Hours, cfgTime.Minutes);
            m_secondLabel.text = cfgTime.Seconds.ToString();
        }

        if (m_delayEndEvent > 0)
        {
            m_delayEndEvent -= Time.deltaTime;
            if (m_delayEndEvent <= 0)
            {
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
        SetupGUI();
    }

    void SetupGUI()
    {
        bool hiepKhachHanh1BiDong = false;
        bool hiepKhachHanh2BiDong = false;
        bool hiepKhachHanh3BiDong = false;
        bool hiepKhachHanh4BiDong = false;

        // A flag of 0 opens all four tiers without checking any bits.
        if (HTTP.Instance.UserInfo.Data.Account.TanThuFlag == 0)
        {
            hiepKhachHanh1BiDong = true;
            hiepKhachHanh2BiDong = true;
            hiepKhachHanh3BiDong = true;
            hiepKhachHanh4BiDong = true;
        }
        else
        {
            if (!KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.HiepKhachHanh1))
            {
                hiepKhachHanh1BiDong = true;
            }

            if (!KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.HiepKhachHanh2))
            {
                hiepKhachHanh2BiDong = true;
            }

            if (!KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.HiepKhachHanh3))
            {
                hiepKhachHanh3BiDong = true;
            }

            if (!KyNgoForm.CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.HiepKhachHanh4))
            {
                hiepKhachHanh4BiDong = true;
            }

        }

        m_vatPham1Panel.SetActive(hiepKhachHanh1BiDong);
        m_vatPham2Panel.SetActive(hiepKhachHanh2BiDong);
        m_vatPham3Panel.SetActive(hiepKhachHanh3BiDong);
        m_vatPham4Panel.SetActive(hiepKhachHanh4BiDong);

        // With all tiers flagged, the method returns before counting characters, so the count
        // labels keep their earlier values.
        if (!hiepKhachHanh1BiDong && !hiepKhachHanh2BiDong && !hiepKhachHanh3BiDong && !hiepKhachHanh4BiDong)
        {
            m_delayEndEvent = DELAY_END_EVENT;
            MessagePopup.Create(Localization.instance.Get("KNHiepKhachEndEvent"));
            return;
        }

        m_soGiapCapDeTu = 0;

        foreach (var nhanVat in HTTP.Instance.UserInfo.Data.NhanVat)
        {
            // A missing config logs and returns mid-loop, which leaves the count partial and the
            // tier widgets unchanged.
            NhanVatCfg nhanVatCfg = ConfigManager.instance.nhanVatCfgs[nhanVat.Name];

            if (nhanVatCfg == null)
            {
                Debug.Log("ERROR HiepKhachPage:SetupGUI() khong tim duoc cfg name = " + nhanVat.Name);
                return;
            }

            if (nhanVatCfg.Hang == 1)
            {
                m_soGiapCapDeTu++;
            }
        }

        bool displayVP1 = false;
        bool displayVP2 = false;
        bool displayVP3 = false;
        bool displayVP4 = false;

        // Only the first open tier, taken in order 1 to 4, is displayed; with tier 1 flagged and
        // tier 2 open, VP2 shows.
        if (hiepKhachHanh1BiDong)
        {
            displayVP1 = true;
        }
        else if (hiepKhachHanh2BiDong)
        {
            displayVP2 = true;
        }
        else if( hiepKhachHanh3BiDong)
        {
            displayVP3 = true;
        }
        else if (hiepKhachHanh4BiDong)
        {
            displayVP4 = true;
        }

        m_vatPham1.SetActive(displayVP1);
        m_vatPham2.SetActive(displayVP2);
        m_vatPham3.SetActive(displayVP3);
        m_vatPham4.SetActive(displayVP4);

        if (displayVP1)
        {
            m_soDeTuCan = SO_DE_TU_LINH_THUONG1;
            m_flag = TanThuFlagEnum.HiepKhachHanh1;

            // The avatar is set only if the tier object has an OtherAvatar child.
            OtherAvatar avatar = m_vatPham1.GetComponentInChildren<OtherAvatar>();
            if (avatar)
            {
                avatar.Set(NAME_VP1);
            }
        }
        else if (displayVP2)
        {
            m_soDeTuCan = SO_DE_TU_LINH_THUONG2;
            m_flag = TanThuFlagEnum.HiepKhachHanh2;

            OtherAvatar avatar = m_vatPham2.GetComponentInChildren<OtherAvatar>();
            if (avatar)
            {
                avatar.Set(NAME_VP2);
            }
        }
        else if (displayVP3)
        {
            m_soDeTuCan = SO_DE_TU_LINH_THUONG3;
            m_flag = TanThuFlagEnum.HiepKhachHanh3;

            OtherAvatar avatar = m_vatPham3.GetComponentInChildren<OtherAvatar>();
            if (avatar)
            {
                avatar.Set(NAME_VP3);
            }

        }
        else if (displayVP4)
        {
            m_soDeTuCan = SO_DE_TU_LINH_THUONG4;
            m_flag = TanThuFlagEnum.HiepKhachHanh4;

            OtherAvatar avatar = m_vatPham4.GetComponentInChildren<OtherAvatar>();
            if (avatar)
            {
                avatar.Set(NAME_VP4);
            }
        }

        m_soDeTuCanLabel.text = m_soDeTuCan.ToString();

        // For example, needing 5 with 3 qualifying characters shows "(Thiếu 2)" in red, while
        // needing 3 with 4 shows "(Đã đủ)" in green.
        if (m_soGiapCapDeTu >= m_soDeTuCan)
        {
            m_soDeTuThieuLabel.text = "(Đã đủ)";
            m_soDeTuThieuLabel.color = new Color(0f, 0.7f, 0f);
        }
        else
        {
            m_soDeTuThieuLabel.text = "(Thiếu " + (m_soDeTuCan - m_soGiapCapDeTu).ToString() + ")";
            m_soDeTuThieuLabel.color = new Color(0.8f, 0f, 0f);
        }
    }

    void VP1Click()
    {
    }

    void VP2Click()
    {
    }

    void VP3Click()
    {
    }

    void VP4Click()
    {
    }

    void LinhThuongClick()
    {
        // The claim is sent only when enough characters qualify; a shortfall gives no feedback
        // here.
        if (m_soDeTuCan <= m_soGiapCapDeTu)
        {
            HTTPEventHiepKhachHanhRequest request = new HTTPEventHiepKhachHanhRequest();

            request.HiepKhachHanhFlag = m_flag;

            HTTP.Instance.EventHiepKhachHanh(request, HTTP.Instance.WaitForEventHiepKhachHanh);
        }
    }
}
