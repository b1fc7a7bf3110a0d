/*
 * Shows a daily reward event whose day number is counted from the event start in server time.
 * SyncWithNetworkData sends a request handled by WaitForNhanThuongTetInfo. SetGUI combines the
 * NhanThuongTetInfo its caller passes with the event JSON from the server info. If LinhThuong is
 * behind the current day, the care panel shows the required item; otherwise the rewards at the
 * current day index are previewed. ChamSocBtnClick checks that the item is held before it sends
 * the claim request.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class ThuongTetPage : MonoBehaviour
{
    public GameObject m_particleGroup;
    public GameObject m_chamSocGroup;
    public GameObject m_ptNgayMaiGroup;
    public GameObject m_bgGroup;
    public OtherAvatar m_vatPhamChamSocAvatar;
    public List<AvatarStar> m_listPTAvatar;

    /// <summary>
    /// Must be set by SetGUI before ChamSocBtnClick runs, because that handler reads VatPhamNhiemVu
    /// from it.
    /// </summary>
    NhanThuongTetInfo m_eventInfo;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SyncWithNetworkData()
    {
        HTTP.Instance.RequestNhanThuongTetInfo(HTTP.Instance.WaitForNhanThuongTetInfo);
    }

    public void SetGUI(NhanThuongTetInfo eventInfo)
    {
        m_eventInfo = eventInfo;

        string eventString = HTTP.Instance.UserInfo.Data.ServerInfo.EventThuongTet;
        EventNhanThuongTet eventData = JsonMapper.ToObject<EventNhanThuongTet>(eventString);
        // Without parseable event data nothing on screen changes, though m_eventInfo has already
        // been stored.
        if (eventData == null)
        {
            return;
        }

        System.TimeSpan serverTime = HTTP.Instance.UserInfo.GetServerTimeNow() - eventData.ThoiGianBatDau;
        // Day is 1-based: an event that started 2 days and 5 hours ago gives Days 2, so day is 3.
        int day = serverTime.Days + 1;

        if (m_eventInfo.LinhThuong < day)
        {
            m_chamSocGroup.SetActive(true);
            m_ptNgayMaiGroup.SetActive(false);
            m_particleGroup.SetActive(false);
            m_bgGroup.SetActive(true);

            HTTPGetUserInfoResponse.vatphamtieuthu vatPham = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e) { return (e.Name == m_eventInfo.VatPhamNhiemVu); });

            // A held item shows its real quantity. An item that is not held is shown by name, with
            // true as the second argument and -1 in the quantity position.
            if (vatPham != null)
            {
                m_vatPhamChamSocAvatar.Set(vatPham.Name, false, 0, 0, -1, -1, -1, vatPham.Quantity, 0, 0, 0, 0);
            }
            else
            {
                m_vatPhamChamSocAvatar.Set(m_eventInfo.VatPhamNhiemVu, true, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);
            }
        }
        else
        {
            m_chamSocGroup.SetActive(false);
            m_particleGroup.SetActive(true);

            // The reward list is indexed by day, so the preview shows only while day is a valid
            // index; past the end, both the preview and the background are hidden.
            if (day >= eventData.ListPhanThuongTet.Count)
            {
                m_ptNgayMaiGroup.SetActive(false);
                m_bgGroup.SetActive(false);
            }
            else
            {
                m_ptNgayMaiGroup.SetActive(true);
                m_bgGroup.SetActive(true);

                int i = 0;
                for (int j = 0; j < eventData.ListPhanThuongTet[day].DSPhanThuong.Count; j++)
                {
                    // Rewards beyond the number of avatar slots are dropped; i counts the slots
                    // that have been filled.
                    if (j < m_listPTAvatar.Count)
                    {
                        m_listPTAvatar[i].gameObject.SetActive(true);
                        m_listPTAvatar[i].Set(eventData.ListPhanThuongTet[day].DSPhanThuong[j],string.Empty, false, true, true);
                        i++;
                    }
                }

                // Unused slots are hidden; e.g. 3 rewards with 5 avatars hides avatars 3 and 4.
                if (i < m_listPTAvatar.Count)
                {
                    for (int j = i; j < m_listPTAvatar.Count; j++)
                    {
                        m_listPTAvatar[j].gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    void ChamSocBtnClick()
    {
        HTTPGetUserInfoResponse.vatphamtieuthu vatPham = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate (HTTPGetUserInfoResponse.vatphamtieuthu e) { return (e.Name == m_eventInfo.VatPhamNhiemVu); });

        if (vatPham != null)
        {
            // A held stack with zero quantity gets the same not-enough message as an item that is
            // missing.
            if (vatPham.Quantity < 1)
            {
                // The display name comes from the config entry keyed by the item name.
                MessagePopup.Create(string.Format("Chưởng môn chưa đủ {0} để chăm sóc đào", ConfigManager.instance.vatPhamTieuThuCfgs[m_eventInfo.VatPhamNhiemVu].TenHienThi));
            }
            else
            {
                HTTPNhanThuongTetRequest request = new HTTPNhanThuongTetRequest();
                // The request identifies the item by its ID, not by its name.
                request.VatPhamID = vatPham.ID;
                HTTP.Instance.RequestNhanThuongTet(request, HTTP.Instance.WaitForNhanThuongTet);
            }
        }
        else
        {
            MessagePopup.Create(string.Format("Chưởng môn chưa đủ {0} để chăm sóc đào", ConfigManager.instance.vatPhamTieuThuCfgs[m_eventInfo.VatPhamNhiemVu].TenHienThi));
        }
    }
}
