using UnityEngine;

/// <summary>
/// Small needle (kim châm) icon with its level. When set to show it, a click opens the needle's
/// KimChamPopup with the owner hero and meridian point it was given (-1 when none).
/// </summary>
public class KimChamAvatar : MonoBehaviour
{
    public UISprite border, avatar;
    public UILabel levelLabel;

    string m_code = string.Empty;
    int m_level, m_equipNhanVatID, m_id, m_huyetDao;
    bool m_showPopup;

    public void Set(string code, int level, int equipNhanVatID, int id, int huyetDao, bool showPopup)
    {
        m_code = code;
        m_level = level;
        m_equipNhanVatID = equipNhanVatID;
        m_id = id;
        m_huyetDao = huyetDao;
        m_showPopup = showPopup;

        avatar.spriteName = code;
        levelLabel.text = level > 0 ? level.ToString() : string.Empty;
    }

    public void SetActive(bool isActive)
    {
        Color color = isActive ? new Color(1f, 1f, 1f) : new Color(0.3f, 0.3f, 0.3f);
        border.color = color;
        avatar.color = color;
    }

    public void OnBtnClick()
    {
        if (m_showPopup && ConfigManager.instance.kimChamCfgs.ContainsKey(m_code))
        {
            KimChamPopup.Create(m_code, m_level, m_id, m_equipNhanVatID, m_huyetDao);
        }
    }
}
