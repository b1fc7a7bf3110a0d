using UnityEngine;

/// <summary>
/// One row of DoiHinhTapTheLienServerPopup: the row number, the opponent's name with its server,
/// level and guild; the view button opens the opponent's formation.
/// </summary>
public class DoiHinhTapTheItem : MonoBehaviour
{
    public UILabel sttLabel;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel lienMinhLabel;

    private HTTPDoiHinhDoiThuResponse m_data;

    public void Set(HTTPDoiHinhDoiThuResponse data, int stt, int server)
    {
        m_data = data;
        sttLabel.text = stt.ToString();
        nameLabel.text = "S" + server + "." + data.DoiThuName;
        levelLabel.text = data.DoiThuLevel.ToString();
        lienMinhLabel.text = data.LienMinhInfo != null ? data.LienMinhInfo.DisplayName : string.Empty;
    }

    public void OnXemDoiHinhClick()
    {
        if (m_data.DoiHinhInfo != null)
        {
            DoiHinhMonPhaiPopup.Create(nameLabel.text, string.Empty, m_data.DoiHinhInfo, m_data.LienMinhInfo);
        }
    }
}
