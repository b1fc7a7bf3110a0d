/*
 * Each gift button is visible while its flag bit is still clear. A click sends an EventThanTai
 * request carrying that flag, and UpdateGUI hides the button named in the reply without rereading
 * the account flag. SyncWithNetworkData redraws the buttons from the account flag, restarts the
 * refresh timer and fetches the win list at once. UpdateChat rebuilds the list text from each
 * reply.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// The god-of-wealth event (Thần tài) for new accounts: one button per gift not yet taken (three
/// meetings and the Quỳnh hoa chest, flags of Account.TanThuFlag) and the list of players' recent
/// wins. While EnableRequestThongBao is set (the page is the one shown) the list is fetched again
/// every REFRESH_TIME seconds.
/// </summary>
public class ThanTaiPage : MonoBehaviour
{
    private const float REFRESH_TIME = 30f;

    public GameObject m_thanTai1Bt;
    public GameObject m_thanTai2Bt;
    public GameObject m_thanTai3Bt;
    public GameObject m_ruongQuynhHoaBt;
    public UILabel m_chatLabel;

    public bool EnableRequestThongBao;

    /// <summary>
    /// Frame time accumulated toward the next fetch; reset after each fetch and on every sync.
    /// </summary>
    private float m_timeRefresh;

    void Update()
    {
        if (EnableRequestThongBao)
        {
            // Time only accumulates while enabled; switching off keeps the partial count.
            m_timeRefresh += Time.deltaTime;
            if (m_timeRefresh >= REFRESH_TIME)
            {
                m_timeRefresh = 0f;
                HTTP.Instance.GetEventThanTai(HTTP.Instance.WaitForGetEventThanTai);
            }
        }
    }

    public void SyncWithNetworkData()
    {
        int flag = HTTP.Instance.UserInfo.Data.Account.TanThuFlag;
        m_thanTai1Bt.SetActive(!KyNgoForm.CheckFlag(flag, (int)TanThuFlagEnum.GapThanTai1));
        m_thanTai2Bt.SetActive(!KyNgoForm.CheckFlag(flag, (int)TanThuFlagEnum.GapThanTai2));
        m_thanTai3Bt.SetActive(!KyNgoForm.CheckFlag(flag, (int)TanThuFlagEnum.GapThanTai3));
        m_ruongQuynhHoaBt.SetActive(!KyNgoForm.CheckFlag(flag, (int)TanThuFlagEnum.RuongQuynhHoa));

        // Resetting here means the next automatic fetch comes a full REFRESH_TIME after this
        // immediate one.
        m_timeRefresh = 0f;
        HTTP.Instance.GetEventThanTai(HTTP.Instance.WaitForGetEventThanTai);
    }

    public void UpdateChat(HTTPGetEventThanTaiResponse response)
    {
        StringBuilder sb = new StringBuilder();
        foreach (HTTPEventThanTaiUnit unit in response.ThanTaiQuery)
        {
            // One line per entry, in reply order: the gold before and the gold won, e.g. "A: 100
            // KNB -> 300 KNB".
            sb.AppendLine(string.Format("{0}: {1} KNB -> {2} KNB", unit.DisplayName, unit.Vang_ban_dau, unit.Vang_duoc_thuong));
        }
        m_chatLabel.text = sb.ToString();
    }

    public void UpdateGUI(HTTPEventTanThuLenCapRespone response)
    {
        // Only the button whose flag is in the reply is hidden. The message shows for every reply,
        // even one whose flag matches no button.
        if (response.LoaiQua == TanThuFlagEnum.GapThanTai1)
            m_thanTai1Bt.SetActive(false);
        else if (response.LoaiQua == TanThuFlagEnum.GapThanTai2)
            m_thanTai2Bt.SetActive(false);
        else if (response.LoaiQua == TanThuFlagEnum.GapThanTai3)
            m_thanTai3Bt.SetActive(false);
        else if (response.LoaiQua == TanThuFlagEnum.RuongQuynhHoa)
            m_ruongQuynhHoaBt.SetActive(false);
        MessagePopup.Create("Đã nhận quà Thần tài");
    }

    void SendRequestThanTai(TanThuFlagEnum flag)
    {
        HTTPEventTanThuLenCapRequest request = new HTTPEventTanThuLenCapRequest();
        request.TanThuFlag = flag;
        HTTP.Instance.EventThanTai(request, HTTP.Instance.WaitForEventThanTai);
    }

    public void OnThanTai1Click() { SendRequestThanTai(TanThuFlagEnum.GapThanTai1); }
    public void OnThanTai2Click() { SendRequestThanTai(TanThuFlagEnum.GapThanTai2); }
    public void OnThanTai3Click() { SendRequestThanTai(TanThuFlagEnum.GapThanTai3); }
    public void OnRuongQuynhHoaClick() { SendRequestThanTai(TanThuFlagEnum.RuongQuynhHoa); }
}
