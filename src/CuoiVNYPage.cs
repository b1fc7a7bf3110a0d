using UnityEngine;

/// <summary>
/// The smile of Vương Ngữ Yên event (Cười VNY): shows the event's rules and time from the server
/// setting, fetches the player's flowers for the three stages, and opens the ranking and rewards
/// popup.
/// </summary>
public class CuoiVNYPage : MonoBehaviour
{
    public UILabel m_quyTacLabel;
    public UILabel m_thoiGianLabel;
    public UILabel m_hoaTra1Label;
    public UILabel m_hoaTra2Label;
    public UILabel m_hoaTra3Label;

    private HTTPCuoiVuongNguYen m_info = new HTTPCuoiVuongNguYen();

    public void SyncWithNetworkData(HTTPCuoiVuongNguYen info)
    {
        m_info = info;
        m_quyTacLabel.text = info.QuyTacChung;
        m_thoiGianLabel.text = string.Format("{0:dd/MM HH:mm} - {1:dd/MM HH:mm}", info.ThoiGianBatDau, info.ThoiGianKetThuc);
        HTTP.Instance.RequestThachCuoiInfo(HTTP.Instance.WaitForRequestThachCuoiInfo);
    }

    public void CreateUI(HTTPGetCuoiVuongNguYenResponse response)
    {
        m_hoaTra1Label.text = response.HoaTra1.ToString();
        m_hoaTra2Label.text = response.HoaTra2.ToString();
        m_hoaTra3Label.text = response.HoaTra3.ToString();
    }

    public void ShowXepHangPopup(HTTPGetTopCuoiVuongNguYenResponse response)
    {
        LuatCuoiVNYPopup.Create(m_info, response);
    }

    public void OnXepHangClick()
    {
        HTTP.Instance.RequestThachCuoiTop(HTTP.Instance.WaitForRequestThachCuoiTop);
    }
}
