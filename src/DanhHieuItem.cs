using UnityEngine;

/// <summary>
/// The titles page of the formation screen: one avatar per title (in DanhHieu order) with the
/// level reached, and the total bonus of all titles. A title click opens its DanhHieuPopup.
/// </summary>
public class DanhHieuItem : MonoBehaviour {

	public OtherAvatar[] danhHieuAvatar = new OtherAvatar[7];
	public UILabel khiTheLabel;

	private int[] m_level = new int[7];

	public void Set(HTTPGetUserInfoResponse userInfo)
	{
		HTTPGetUserInfoResponse.danhhieu dh = userInfo.DanhHieu;
		m_level = new int[] { dh.DucHuyetPhanChien, dh.DungSiXungTran, dh.GiangHoHaoKiet, dh.KyKiemThienHa,
			dh.QuyTanThanPhan, dh.TamLongThamNguyet, dh.TuyTamVoHoc };

		for (int i = 0; i < m_level.Length; ++i)
		{
			danhHieuAvatar[i].Set("DH_" + (DanhHieu)i, true, m_level[i], 0, -1, -1, -1, 0);
		}

		khiTheLabel.text = ConfigManager.instance.GetDanhHieuTotalKhiThe(dh).ToString();
	}

	public void OnDanhHieuClick(int idx)
	{
		DanhHieuPopup.Create("Danh hiệu", (DanhHieu)idx, m_level[idx]);
	}

	public void OnDanhHieuClick1() { OnDanhHieuClick(0); }
	public void OnDanhHieuClick2() { OnDanhHieuClick(1); }
	public void OnDanhHieuClick3() { OnDanhHieuClick(2); }
	public void OnDanhHieuClick4() { OnDanhHieuClick(3); }
	public void OnDanhHieuClick5() { OnDanhHieuClick(4); }
	public void OnDanhHieuClick6() { OnDanhHieuClick(5); }
	public void OnDanhHieuClick7() { OnDanhHieuClick(6); }
}
