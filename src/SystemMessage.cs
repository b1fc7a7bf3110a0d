using UnityEngine;

/// <summary>
/// The news ticker under the menu bar. SyncWithNetworkData restarts it on HTTP's
/// SystemHighLightList (newest first); Update shows the messages one after another.
/// </summary>
public class SystemMessage : MonoBehaviour
{
    private const float SHOW_TIME = 5f;

    public UILabel messageLabel;

    private int m_index;
    private float m_time;

    public void SyncWithNetworkData()
    {
        m_index = 0;
        m_time = 0f;
        ShowMessage();
    }

    void Update()
    {
        if (HTTP.Instance.SystemHighLightList.Count == 0)
            return;

        m_time += Time.deltaTime;
        if (m_time >= SHOW_TIME)
        {
            m_time = 0f;
            m_index = (m_index + 1) % HTTP.Instance.SystemHighLightList.Count;
            ShowMessage();
        }
    }

    void ShowMessage()
    {
        if (m_index < HTTP.Instance.SystemHighLightList.Count)
            messageLabel.text = HTTP.Instance.SystemHighLightList[m_index].Msg;
        else
            messageLabel.text = string.Empty;
    }
}
