using UnityEngine;

/// <summary>
/// One row of the naval-battle ranking: rank, name and score.
/// </summary>
public class XepHangDHThuyChienItem : MonoBehaviour
{
    public UILabel m_hangLabel;
    public UILabel m_nameLabel;
    public UILabel m_diemLabel;

    public void Set(int hang, string name, int diem)
    {
        m_hangLabel.text = hang.ToString();
        m_nameLabel.text = name;
        m_diemLabel.text = diem.ToString();
    }
}
