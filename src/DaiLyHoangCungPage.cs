using UnityEngine;

/// <summary>
/// The palace adventure with Đoàn Dự (Đại lý hoàng cung): shows the adventures made against the
/// three milestones of the server setting, sends one or five adventures, plays the draw of the
/// reply on the eight reward avatars, and opens the top-10 ranking.
/// </summary>
public class DaiLyHoangCungPage : MonoBehaviour
{
    // the reward slots the draw animation aims at (DaiLyHoangCungPopup indexes 0..7)
    public GameObject[] phanThuongAvatar = new GameObject[8];
    public UILabel m_soLanLabel;
    public UILabel m_datMocLabel;

    public HTTPDanhSachPhanThuongDoanDuDatMoc ServerDoanDuConfig = new HTTPDanhSachPhanThuongDoanDuDatMoc();

    public void CreateUI(HTTPDanhSachPhanThuongDoanDuDatMoc config)
    {
        ServerDoanDuConfig = config;
        UpdateSoLan();
    }

    void UpdateSoLan()
    {
        m_soLanLabel.text = HTTP.Instance.UserInfo.Data.Account.DoanDuCount.ToString();
        m_datMocLabel.text = string.Format("{0} / {1} / {2}", ServerDoanDuConfig.DatMoc1, ServerDoanDuConfig.DatMoc2, ServerDoanDuConfig.DatMoc3);
    }

    public void Replay(HTTPPhieuLuuCungDoanDuResponse response)
    {
        UpdateSoLan();
        DaiLyHoangCungPopup.Create(response, ServerDoanDuConfig);
    }

    public void OnPhieuLuu1Click()
    {
        HTTP.Instance.EventPhieuLuuCungDoanDu(HTTP.Instance.WaitForEventPhieuLuuCungDoanDu, 1);
    }

    public void OnPhieuLuu5Click()
    {
        HTTP.Instance.EventPhieuLuuCungDoanDu(HTTP.Instance.WaitForEventPhieuLuuCungDoanDu, 5);
    }

    public void OnTopClick()
    {
        HTTP.Instance.GetTop10DoanDu(HTTP.Instance.WaitForGetTop10DoanDu);
    }
}
