using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the pirate ranking: rank, alliance name and wins. Ranks 1 to 7 carry the reward list
/// Top1..Top7 of the reply; the reward button shows it.
/// </summary>
public class XepHangHaiTacItem : MonoBehaviour
{
    public UILabel m_hangLabel;
    public UILabel m_nameLabel;
    public UILabel m_soTranThangLabel;
    public GameObject m_phanThuongBt;

    private HTTPDanhSachPhanThuongResponse m_danhSachPhanThuong = new HTTPDanhSachPhanThuongResponse();

    public void Set(int hang, string name, int soTranThang, HTTPGetTopHaiTacResponse response)
    {
        m_hangLabel.text = hang.ToString();
        m_nameLabel.text = name;
        m_soTranThangLabel.text = soTranThang.ToString();

        List<HTTPDanhSachPhanThuongResponse.PhanThuong>[] tops = { response.Top1, response.Top2, response.Top3,
            response.Top4, response.Top5, response.Top6, response.Top7 };
        m_danhSachPhanThuong.PhanThuongList = (hang <= tops.Length && tops[hang - 1] != null)
            ? tops[hang - 1] : new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();
        m_phanThuongBt.SetActive(m_danhSachPhanThuong.PhanThuongList.Count > 0);
    }

    void OnPhanThuongClick()
    {
        DanhSachPhanThuongPopup.Create("Phần thưởng hạng " + m_hangLabel.text, string.Empty, m_danhSachPhanThuong);
    }
}
