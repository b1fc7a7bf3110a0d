using UnityEngine;

/// <summary>
/// The blood-battle tower (Huyết chiến): shows the floor reached, the stars left to spend, the
/// heroes still standing and the player's rank from the reply. From here the player starts a run,
/// fights one of the three opponents of the floor (1 hardest, most stars; quick fight when the
/// checkbox is set), spends stars on a stat, takes the rewards, and opens the ranking.
/// </summary>
public class HuyetChienPage : MonoBehaviour
{
    public UILabel m_levelLabel;
    public UILabel m_saoLabel;
    public UILabel m_numWarriorLabel;
    public UILabel m_topLabel;
    public GameObject m_nhanThuongBt;

    public void SetGUI(HTTPGetHuyetChienInfoResponse response)
    {
        if (response.Profile != null)
        {
            m_levelLabel.text = response.Profile.Level.ToString();
            m_saoLabel.text = response.Profile.LastSao.ToString();
            m_numWarriorLabel.text = response.Profile.NumWarrior.ToString();
        }
        m_topLabel.text = response.Top.ToString();
        m_nhanThuongBt.SetActive(response.PhanThuong != null && response.PhanThuong.PhanThuongList.Count > 0);
    }

    public void OnStartClick()
    {
        HTTP.Instance.StartHuyetChien(HTTP.Instance.WaitForStartHuyetChien);
    }

    public void OnSelectDanhNhanh(bool isActive)
    {
        HTTP.Instance.m_danhNhanhHuyetChien = isActive ? 1 : 0;
    }

    void Dau(int opponentClass)
    {
        HTTP.Instance.DauHuyetChien(HTTP.Instance.WaitForDauHuyetChien, opponentClass);
    }

    public void OnDoiThu1Click() { Dau(1); }
    public void OnDoiThu2Click() { Dau(2); }
    public void OnDoiThu3Click() { Dau(3); }

    void TangThuocTinh(ChiSoCoBan chiSo)
    {
        HTTP.Instance.TangThuocTinhHuyetChien(HTTP.Instance.WaitForTangThuocTinhHuyetChien, chiSo);
    }

    public void OnTangMauClick() { TangThuocTinh(ChiSoCoBan.Mau); }
    public void OnTangCongClick() { TangThuocTinh(ChiSoCoBan.Cong); }
    public void OnTangThuClick() { TangThuocTinh(ChiSoCoBan.Thu); }
    public void OnTangNoiLucClick() { TangThuocTinh(ChiSoCoBan.NoiLuc); }

    public void OnNhanThuongClick()
    {
        HTTP.Instance.NhanThuongHuyetChien(HTTP.Instance.WaitForNhanThuongHuyetChien);
    }

    public void OnTopClick()
    {
        HTTP.Instance.GetTopHuyetChien(HTTP.Instance.WaitForGetTopHuyetChien);
    }
}
