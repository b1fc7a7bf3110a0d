/*
 * Fills one ranking row with rank, name and amount, and shows a reward button when the row's
 * response has rewards.
 */
using UnityEngine;

public class XepHangBauCuaItem : MonoBehaviour {
    public UILabel m_hangLabel;
    public UILabel m_nameLabel;
    public UILabel m_bacLabel;
    public GameObject m_phanThuongBt;

    private HTTPDanhSachPhanThuongResponse m_danhSachPhanThuong = new HTTPDanhSachPhanThuongResponse();

    void Start() {
    }

    void Update() {
    }

    public void Set(int hang, string name, long soBac, HTTPDanhSachPhanThuongResponse response) {
        m_hangLabel.text = hang.ToString();
        m_nameLabel.text = name.ToString();
        m_bacLabel.text = soBac.ToString();
        // An empty reward list hides the button and leaves the stored list as it was.
        if ( response.PhanThuongList.Count > 0 ) {
            m_danhSachPhanThuong = response;
            if ( null != m_phanThuongBt ) {
                m_phanThuongBt.SetActive(true);
            }
        } else {
            if ( null != m_phanThuongBt ) {
                m_phanThuongBt.SetActive(false);
            }            
        }
    }

    void PhanThuongClick() {
        // The popup title is built from the rank label's text, so Set must have run first.
        if ( m_danhSachPhanThuong.PhanThuongList.Count > 0 ) {
            DanhSachPhanThuongPopup.Create("Phần thưởng hạng " + m_hangLabel.text, string.Empty, m_danhSachPhanThuong);            
        }
    }
}
