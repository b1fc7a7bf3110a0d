using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the Mid-Autumn fireworks ranking: rank, name and fireworks lit. Ranks 1 to 8 carry
/// the reward list Top1..Top8 of the reply; the reward button shows it.
/// </summary>
public class XepHangTrungThuItem : MonoBehaviour
{
    public UILabel m_hangLabel;
    public UILabel m_nameLabel;
    public UILabel m_phaoLabel;
    public GameObject m_phanThuongBt;

    private HTTPDanhSachPhanThuongResponse m_danhSachPhanThuong = new HTTPDanhSachPhanThuongResponse();

    public void Set(int hang, string name, int phaoCount, HTTPGetTopTrungThuResponse response)
    {
        m_hangLabel.text = hang.ToString();
        m_nameLabel.text = name;
        m_phaoLabel.text = phaoCount.ToString();

        List<HTTPDanhSachPhanThuongResponse.PhanThuong>[] tops = { response.Top1, response.Top2, response.Top3,
            response.Top4, response.Top5, response.Top6, response.Top7, response.Top8 };
        m_danhSachPhanThuong.PhanThuongList = (hang <= tops.Length && tops[hang - 1] != null)
            ? tops[hang - 1] : new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        m_phanThuongBt.SetActive(m_danhSachPhanThuong.PhanThuongList.Count > 0);
    }

    void OnPhanThuongClick()
    {
        DanhSachPhanThuongPopup.Create("Phần thưởng hạng " + m_hangLabel.text, string.Empty, m_danhSachPhanThuong);
    }
}
