/*
 * Shows one VatPhamTichLuyItem milestone: its icon and value, darkened until the milestone is
 * reached. A click opens its reward list in a popup.
 */
using UnityEngine;

public class VatPhamTichLuyItem : MonoBehaviour
{
	public OtherAvatar m_otherAvatar;

	public UILabel m_tichLuyLabel;

	public UISprite m_avatarSprite;

	private System.Collections.Generic.List<HTTPDanhSachPhanThuongResponse.PhanThuong> m_listPhanThuong = new System.Collections.Generic.List<HTTPDanhSachPhanThuongResponse.PhanThuong>();

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void Set(MocTieuVang mocTieuInfo, bool duTichLuy)
	{
		// Only the icon varies; the remaining OtherAvatar arguments are fixed.
		this.m_otherAvatar.Set(mocTieuInfo.IconDaiDien, true, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);
		this.m_tichLuyLabel.text = mocTieuInfo.GiaTri.ToString();
		this.m_listPhanThuong = mocTieuInfo.PhanThuong;
		// Black tints the sprite when duTichLuy is false, and white when the milestone is reached.
		bool flag = !duTichLuy;
		if (flag)
		{
			this.m_avatarSprite.color = Color.black;
		}
		else
		{
			this.m_avatarSprite.color = Color.white;
		}
	}

	/// <summary>
	/// Wraps the stored list in a new response object for the popup, and reuses the label text as
	/// the amount; an empty list opens nothing.
	/// </summary>
	private void OnClick()
	{
		bool flag = this.m_listPhanThuong.Count > 0;
		if (flag)
		{
			HTTPDanhSachPhanThuongResponse httpdanhSachPhanThuongResponse = new HTTPDanhSachPhanThuongResponse();
			httpdanhSachPhanThuongResponse.PhanThuongList = this.m_listPhanThuong;
			DanhSachPhanThuongPopup.Create("Phần thưởng tích lũy nạp KNB", "Nạp đủ " + this.m_tichLuyLabel.text + "KNB chưởng môn sẽ nhận được phần thưởng:", httpdanhSachPhanThuongResponse);
		}
	}
}
