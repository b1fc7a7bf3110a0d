using UnityEngine;

/// <summary>
/// The bean-stomping event (Đạp đậu): shows today's stomps and the stomps left of the maximum, and
/// sends a stomp. The reward list comes when the last stomp is used.
/// </summary>
public class DapDauPage : MonoBehaviour
{
    public UILabel m_todayLabel;
    public UILabel m_luotLabel;

    public void SyncWithNetworkData()
    {
        HTTP.Instance.GetDapDauInfo(HTTP.Instance.WaitForGetDapDauInfo);
    }

    public void SetGUI(int today, int count, int max)
    {
        m_todayLabel.text = today.ToString();
        m_luotLabel.text = count + "/" + max;
    }

    public void OnDapDauClick()
    {
        HTTP.Instance.RequestDapDau(HTTP.Instance.WaitForRequestDapDau);
    }
}
