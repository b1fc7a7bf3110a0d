using UnityEngine;

/// <summary>
/// The Thạch Sanh chest (Kỳ ngộ lv110): shows the chest's level and experience and how many of
/// today's rewards were taken, and claims the chest's reward.
/// </summary>
public class ThachSanhPage : MonoBehaviour
{
    public UILabel m_levelLabel;
    public UILabel m_expLabel;
    public UILabel m_countLabel;

    public void SyncWithNetworkData(HTTPKyNgo110Response response)
    {
        m_levelLabel.text = response.RuongThachSanhLevel.ToString();
        m_expLabel.text = response.RuongThachSanhExp.ToString();
        m_countLabel.text = response.ThuongRuongThachSanhCount.ToString();
    }

    public void OnNhanThuongClick()
    {
        HTTP.Instance.RequestNhanThuongThachSanh(HTTP.Instance.WaitForRequestNhanThuongThachSanh);
    }
}
