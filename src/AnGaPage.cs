using UnityEngine;

/// <summary>
/// The eat-chicken event (Ăn gà): shows how many chickens were eaten and the current stamina, and
/// sends the eat request. The reply tells the page before it merges its user data, so SetGUI only
/// marks the labels for refreshing and Update fills them on the next frame.
/// </summary>
public class AnGaPage : MonoBehaviour
{
    public UILabel m_anGaCountLabel;
    public UILabel m_theLucLabel;

    private bool m_needUpdate;

    void Update()
    {
        if (m_needUpdate)
        {
            m_needUpdate = false;
            HTTPGetUserInfoResponse.giatrithoigian gttg = HTTP.Instance.UserInfo.Data.GiaTriThoiGian;
            m_anGaCountLabel.text = gttg.AnGaCount.ToString();
            m_theLucLabel.text = gttg.LuotNV + "/" + gttg.LuotNVMax;
        }
    }

    public void SyncWithNetworkData()
    {
        SetGUI();
    }

    public void SetGUI()
    {
        m_needUpdate = true;
    }

    public void OnAnGaClick()
    {
        HTTP.Instance.RequestAnGa(HTTP.Instance.WaitForRequestAnGa);
    }
}
