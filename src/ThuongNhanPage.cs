/*
 * Shows a single offer with its reward, its price and a countdown to its end time. SetupGUI parses
 * the account's JSON string, fills the avatar and price labels and enables Update, which refreshes
 * the hours, minutes and seconds labels once per accumulated second. When the time runs out, the
 * labels are zeroed and, two seconds later, the KyNgoForm is asked to rebuild. Each button handler
 * confirms with a Yes/No popup before sending its request.
 */
using UnityEngine;
using System;
using System.Globalization;
using LitJson;

public class ThuongNhanPage : MonoBehaviour
{
    public AvatarStar m_avatarStar;
    public UILabel m_knbLabel;
    public UILabel m_timeLabel;
    public UILabel m_secondLabel;
    private float m_timeUpdateRefresh = 0;
    private float m_delayEndEvent;
    /// <summary>
    /// Set only when SetupGUI has parsed data, so while it is true m_thuongNhanInfo is non-null and
    /// Update can read it.
    /// </summary>
    private bool m_setupGUI = false;

    //network data
    private ThuongNhanInfo m_thuongNhanInfo;
    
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
            if (m_timeUpdateRefresh >= 1)
            {
                // Keeps the fractional remainder so that ticks stay one second apart on average.
                m_timeUpdateRefresh--;

                //convert string
                TimeSpan time = DateTime.Parse(m_thuongNhanInfo.ThoiGianKetThuc, CultureInfo.InvariantCulture) - HTTP.Instance.UserInfo.GetServerTimeNow();
                // The end time string is re-parsed with the invariant culture on every tick. On
                // expiry the labels are pinned to zero rather than showing negative parts, and the
                // two-second delay pauses the countdown until the rebuild.
                if (time.TotalSeconds <= 0)
                {
                    m_timeLabel.text = "0 giờ 0 phút";
                    m_secondLabel.text = "0";
                    m_delayEndEvent = 2;
                }
                else
                {
                    m_timeLabel.text = string.Format("{0} giờ {1} phút", time.Hours, time.Minutes);
                    m_secondLabel.text = time.Seconds.ToString();
                }
            }
        }

        if (m_delayEndEvent > 0)
        {
            m_delayEndEvent -= Time.deltaTime;
            if (m_delayEndEvent <= 0)
            {
                KyNgoForm kynForm = GameManager.Instance.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                if (kynForm)
                {
                    kynForm.ReCreateForm();
                    return;
                }
            }
        }
    }

    public void SetupGUI()
    {
        //get network data
        string thuongNhanThanBi = HTTP.Instance.UserInfo.Data.Account.ThuongNhanThanBi;

        // Strings of five characters or fewer are skipped, which leaves the page idle with
        // m_setupGUI still false.
        if (thuongNhanThanBi.Length > 5)
        {
            m_thuongNhanInfo = JsonMapper.ToObject<ThuongNhanInfo>(thuongNhanThanBi);

            //convert string
            TimeSpan time = DateTime.Parse(m_thuongNhanInfo.ThoiGianKetThuc, CultureInfo.InvariantCulture) - HTTP.Instance.UserInfo.GetServerTimeNow();
            m_timeLabel.text = string.Format("{0} giờ {1} phút", time.Hours, time.Minutes);
            m_secondLabel.text = time.Seconds.ToString();

            // Only rewards of type VAT_PHAM_TIEU_THU pass true as the fourth Set argument; the
            // other arguments are the same in both branches.
            if(m_thuongNhanInfo.PhanThuong.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU)
            {
                m_avatarStar.Set(m_thuongNhanInfo.PhanThuong, string.Empty, false, true, true);
            }
            else
            {
                m_avatarStar.Set(m_thuongNhanInfo.PhanThuong, string.Empty, false, false, true);
            }
            m_knbLabel.text = m_thuongNhanInfo.GiaKNB.ToString();

            //setup complete
            m_setupGUI = true;
        }
    }

    public void MuaNgayBtnClick()
    {
        // The buy prompt appears only when CheckVang accepts the GiaKNB price. The item name in
        // the prompt comes from the avatar label that SetupGUI filled.
        if (HTTP.Instance.UserInfo.CheckVang(m_thuongNhanInfo.GiaKNB))
        {
            MessageYNPopup.Create("Chưởng môn có chắc chắn muốn mua " + m_avatarStar.m_nameLabel.text, "Mua", "Không", delegate
            {
                HTTP.Instance.RequestMuaDoThuongNhan(HTTP.Instance.WaitForMuaDoThuongNhan);
            }, null);
        }
    }

    public void ThamQuanBtnClick()
    {
        // The request is sent only after the player confirms, and its response goes to
        // WaitForThamQuanThuongNhan.
        MessageYNPopup.Create("Chưởng môn có chắc chắn muốn tham quan", "Tham quan", "Không", delegate
        {
            HTTP.Instance.RequestThamQuanThuongNhan(HTTP.Instance.WaitForThamQuanThuongNhan);
        }, null);
    }
}
