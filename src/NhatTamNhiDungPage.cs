using UnityEngine;

/// <summary>
/// The Nhất tâm nhị dụng event (Kỳ ngộ lv110): shows the event's count and claims its reward.
/// </summary>
public class NhatTamNhiDungPage : MonoBehaviour
{
    public UILabel m_countLabel;

    public void SyncWithNetworkData(HTTPKyNgo110Response response)
    {
        m_countLabel.text = response.NhatTamNhiDungCount.ToString();
    }

    public void OnNhanThuongClick()
    {
        HTTP.Instance.RequestNhanThuongNTND(HTTP.Instance.WaitForRequestNhanThuongNTND);
    }
}
