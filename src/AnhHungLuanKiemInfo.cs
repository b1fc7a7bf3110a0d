/*
 * Fills one row of a ranked list and sends that row's button actions to the server. SetInfo strips
 * up to three bracketed title tags from the name and shows a matching icon for each. It then sets
 * up labels, avatars and buttons one way for the local player's own row and another way for any
 * other row. The ids it stores at the end are what the click handlers later pass to HTTP.Instance.
 * Each handler picks the same-server or cross-server request by checking
 * GameManager.Instance.ActiveForm, so SetInfo must run before any button is clicked.
 */
using System;
using UnityEngine;

public class AnhHungLuanKiemInfo : MonoBehaviour
{
	/// <summary>
	/// The name argument is rewritten as tags are removed, and only the stripped text reaches
	/// NameLabel. Both branches follow the same order: titles, name, level, avatars, buttons,
	/// background, then the points labels. Rank text, reward text and the stored ids are written
	/// after the branch, whichever side runs.
	/// </summary>
	public void SetInfo(string name, int level, string nhanVat1, string nhanVat2, string nhanVat3, int thuHang, int diemThuongTheoThuHang, int enemyId, int botId, bool isCuuDich, int thuHangNguoiChoi, int diemThuong, bool isMe, int capHK1, int capHK2, int capHK3, int serverID = 0)
	{
		this._hang = thuHang;
		this._hangNguoiChoi = thuHangNguoiChoi;
		this._isCuuDich = isCuuDich;
		this._serverID = serverID;
		// The own row hides all three avatars and both action buttons. It shows RefreshBtn and the
		// two points labels instead.
		if (isMe)
		{
			if (this.NameLabel != null)
			{
				string value = string.Empty;
				DanhHieuBanTau danhHieuBanTau = DanhHieuBanTau.Default;
				// Values 1 to 10 are tried in order. The first format string found in the name is
				// removed everywhere it appears and picks the icon, so later matches are ignored.
				// For example, a match on value 3 sets the sprite to "icon_" followed by the enum
				// name of value 3.
				for (int i = 1; i <= 10; i++)
				{
					value = ConfigManager.instance.GetDanhHieuBanTauFormat((DanhHieuBanTau)i);
					if (name.Contains(value))
					{
						name = name.Replace(value, string.Empty);
						danhHieuBanTau = (DanhHieuBanTau)i;
						break;
					}
				}
				if (danhHieuBanTau != DanhHieuBanTau.Default)
				{
					this.m_danhHieuThuyChienIcon.gameObject.SetActive(true);
					this.m_danhHieuThuyChienIcon.spriteName = string.Format("icon_{0}", danhHieuBanTau.ToString());
					this.m_danhHieuThuyChienIcon.MakePixelPerfect();
				}
				else
				{
					this.m_danhHieuThuyChienIcon.gameObject.SetActive(false);
				}
				value = string.Empty;
				EBatMon ebatMon = EBatMon.BM_Default;
				// Only values 1 to 8 are tried, each as a tag built from BatMonGetName wrapped in
				// square brackets.
				for (int j = 1; j < 9; j++)
				{
					value = string.Format("[{0}]", ConfigManager.BatMonGetName((EBatMon)j));
					if (name.Contains(value))
					{
						name = name.Replace(value, string.Empty);
						ebatMon = (EBatMon)j;
						break;
					}
				}
				if (ebatMon != EBatMon.BM_Default)
				{
					this.m_danhHieuBatMonIcon.gameObject.SetActive(true);
					this.m_danhHieuBatMonIcon.spriteName = string.Format("icon_{0}", ebatMon.ToString());
					this.m_danhHieuBatMonIcon.MakePixelPerfect();
				}
				else
				{
					this.m_danhHieuBatMonIcon.gameObject.SetActive(false);
				}
				value = string.Empty;
				EDanhHieuGameViet edanhHieuGameViet = EDanhHieuGameViet.EGV_Default;
				// Here the tag is the enum's own name in brackets, for values 1 to 5.
				for (int k = 1; k < 6; k++)
				{
					value = string.Format("[{0}]", (EDanhHieuGameViet)k);
					if (name.Contains(value))
					{
						name = name.Replace(value, string.Empty);
						edanhHieuGameViet = (EDanhHieuGameViet)k;
						break;
					}
				}
				// A matched EGV_Count or EGV_ThanThien tag is still stripped from the name, but
				// its icon stays hidden.
				if (edanhHieuGameViet != EDanhHieuGameViet.EGV_Default && edanhHieuGameViet != EDanhHieuGameViet.EGV_Count && edanhHieuGameViet != EDanhHieuGameViet.EGV_ThanThien)
				{
					this.m_danhHieuGameVietIcon.gameObject.SetActive(true);
					this.m_danhHieuGameVietIcon.spriteName = string.Format("icon_{0}", edanhHieuGameViet.ToString());
					this.m_danhHieuGameVietIcon.MakePixelPerfect();
				}
				else
				{
					this.m_danhHieuGameVietIcon.gameObject.SetActive(false);
				}
				this.NameLabel.text = name;
				this.NameLabel.color = AnhHungLuanKiemInfo.myNameColor;
			}
			if (this.LevelLabel != null)
			{
				this.LevelLabel.text = level.ToString();
				this.LevelLabel.color = AnhHungLuanKiemInfo.isMeColorText;
			}
			if (this.Avatar1 != null)
			{
				this.Avatar1.gameObject.SetActive(false);
			}
			if (this.Avatar2 != null)
			{
				this.Avatar2.gameObject.SetActive(false);
			}
			if (this.Avatar3 != null)
			{
				this.Avatar3.gameObject.SetActive(false);
			}
			if (this.RefreshBtn != null)
			{
				this.RefreshBtn.SetActive(true);
			}
			if (this.DoiHinhBtn != null)
			{
				this.DoiHinhBtn.SetActive(false);
			}
			if (this.ChienBtn != null)
			{
				this.ChienBtn.SetActive(false);
			}
			if (this.background != null)
			{
				this.background.spriteName = "dk_player_bar";
			}
			if (this.diemHienTaiLabel != null)
			{
				this.diemHienTaiLabel.gameObject.SetActive(true);
				this.diemHienTaiLabel.text = string.Format(Localization.instance.Get("DiemThuongLabel"), diemThuong);
			}
			if (this.descLabel != null)
			{
				// TotalMinutes is cut to a whole number, so an interval of 90.5 minutes shows as
				// 90.
				int num = (int)ConfigManager.DiemTichLuyInterval.TotalMinutes;
				this.descLabel.gameObject.SetActive(true);
				this.descLabel.text = string.Format(Localization.instance.Get("DescDiemThuongLabel"), num, diemThuongTheoThuHang);
			}
			if (this.cuuDichLabel != null)
			{
				this.cuuDichLabel.gameObject.SetActive(false);
			}
		}
		else
		{
			// The tag stripping is the same as in the own-row branch. Only the name and level
			// colours differ.
			if (this.NameLabel != null)
			{
				string value2 = string.Empty;
				DanhHieuBanTau danhHieuBanTau2 = DanhHieuBanTau.Default;
				for (int l = 1; l <= 10; l++)
				{
					value2 = ConfigManager.instance.GetDanhHieuBanTauFormat((DanhHieuBanTau)l);
					if (name.Contains(value2))
					{
						name = name.Replace(value2, string.Empty);
						danhHieuBanTau2 = (DanhHieuBanTau)l;
						break;
					}
				}
				if (danhHieuBanTau2 != DanhHieuBanTau.Default)
				{
					this.m_danhHieuThuyChienIcon.gameObject.SetActive(true);
					this.m_danhHieuThuyChienIcon.spriteName = string.Format("icon_{0}", danhHieuBanTau2.ToString());
					this.m_danhHieuThuyChienIcon.MakePixelPerfect();
				}
				else
				{
					this.m_danhHieuThuyChienIcon.gameObject.SetActive(false);
				}
				value2 = string.Empty;
				EBatMon ebatMon2 = EBatMon.BM_Default;
				for (int m = 1; m < 9; m++)
				{
					value2 = string.Format("[{0}]", ConfigManager.BatMonGetName((EBatMon)m));
					if (name.Contains(value2))
					{
						name = name.Replace(value2, string.Empty);
						ebatMon2 = (EBatMon)m;
						break;
					}
				}
				if (ebatMon2 != EBatMon.BM_Default)
				{
					this.m_danhHieuBatMonIcon.gameObject.SetActive(true);
					this.m_danhHieuBatMonIcon.spriteName = string.Format("icon_{0}", ebatMon2.ToString());
					this.m_danhHieuBatMonIcon.MakePixelPerfect();
				}
				else
				{
					this.m_danhHieuBatMonIcon.gameObject.SetActive(false);
				}
				value2 = string.Empty;
				EDanhHieuGameViet edanhHieuGameViet2 = EDanhHieuGameViet.EGV_Default;
				for (int n = 1; n < 6; n++)
				{
					value2 = string.Format("[{0}]", (EDanhHieuGameViet)n);
					if (name.Contains(value2))
					{
						name = name.Replace(value2, string.Empty);
						edanhHieuGameViet2 = (EDanhHieuGameViet)n;
						break;
					}
				}
				if (edanhHieuGameViet2 != EDanhHieuGameViet.EGV_Default && edanhHieuGameViet2 != EDanhHieuGameViet.EGV_Count && edanhHieuGameViet2 != EDanhHieuGameViet.EGV_ThanThien)
				{
					this.m_danhHieuGameVietIcon.gameObject.SetActive(true);
					this.m_danhHieuGameVietIcon.spriteName = string.Format("icon_{0}", edanhHieuGameViet2.ToString());
					this.m_danhHieuGameVietIcon.MakePixelPerfect();
				}
				else
				{
					this.m_danhHieuGameVietIcon.gameObject.SetActive(false);
				}
				this.NameLabel.text = name;
				this.NameLabel.color = AnhHungLuanKiemInfo.nameDoiThuColor;
			}
			if (this.LevelLabel != null)
			{
				this.LevelLabel.text = level.ToString();
				this.LevelLabel.color = AnhHungLuanKiemInfo.colorText;
			}
			// An avatar whose nhanVat string is null or empty is not touched, so it keeps whatever
			// active state it had before.
			if (this.Avatar1 != null && !string.IsNullOrEmpty(nhanVat1))
			{
				this.Avatar1.gameObject.SetActive(true);
				this.Avatar1.Set(nhanVat1, false, -1, -1, capHK1);
			}
			if (this.Avatar2 != null && !string.IsNullOrEmpty(nhanVat2))
			{
				this.Avatar2.gameObject.SetActive(true);
				this.Avatar2.Set(nhanVat2, false, -1, -1, capHK2);
			}
			if (this.Avatar3 != null && !string.IsNullOrEmpty(nhanVat3))
			{
				this.Avatar3.gameObject.SetActive(true);
				this.Avatar3.Set(nhanVat3, false, -1, -1, capHK3);
			}
			// All three buttons are turned off first. The rules below then turn back on at most
			// one of ChienBtn or DoiHinhBtn.
			if (this.RefreshBtn != null)
			{
				this.RefreshBtn.SetActive(false);
			}
			if (this.DoiHinhBtn != null)
			{
				this.DoiHinhBtn.SetActive(false);
			}
			if (this.ChienBtn != null)
			{
				this.ChienBtn.SetActive(false);
			}
			int num2;
			int num3;
			int num4;
			int num5;
			// Only the returned bound is used here. The four out values are discarded.
			int maxHangKhieuChien = ConfigManager.GetMaxHangKhieuChien(thuHangNguoiChoi, out num2, out num3, out num4, out num5);
			// Rows where thuHang is greater than thuHangNguoiChoi get no button unless thuHang is
			// 10 or less. Example with thuHangNguoiChoi 50 and a bound of 40: thuHang 45 shows
			// ChienBtn. thuHang 30 shows ChienBtn only when isCuuDich is set, and DoiHinhBtn
			// otherwise. With thuHangNguoiChoi 3, a thuHang of 5 passes only through the
			// 10-or-less test, fails both inner tests and gets DoiHinhBtn.
			if (thuHang <= thuHangNguoiChoi || thuHang <= 10)
			{
				if (thuHang >= maxHangKhieuChien && thuHang <= thuHangNguoiChoi)
				{
					this.ChienBtn.SetActive(true);
				}
				else if (isCuuDich && thuHang <= thuHangNguoiChoi)
				{
					this.ChienBtn.SetActive(true);
				}
				else
				{
					this.DoiHinhBtn.SetActive(true);
					// Turning off the collider stops clicks on DoiHinhBtn for rows that have a
					// positive botId and a negative enemyId. OnXemDoiHinhBtnClick would ignore
					// those rows anyway.
					if (enemyId < 0 && botId > 0)
					{
						this.DoiHinhBtn.GetComponent<BoxCollider>().enabled = false;
					}
					else
					{
						this.DoiHinhBtn.GetComponent<BoxCollider>().enabled = true;
					}
				}
			}
			if (this.background != null)
			{
				this.background.spriteName = "dk_anh_hung_bar";
			}
			if (this.diemHienTaiLabel != null)
			{
				this.diemHienTaiLabel.gameObject.SetActive(false);
			}
			if (this.descLabel != null)
			{
				this.descLabel.gameObject.SetActive(false);
			}
			if (this.cuuDichLabel != null)
			{
				// This test is strict. When thuHang equals thuHangNguoiChoi and isCuuDich is set,
				// ChienBtn can show while this label stays hidden.
				this.cuuDichLabel.gameObject.SetActive(thuHang < thuHangNguoiChoi && isCuuDich);
			}
		}
		if (this.ThuHangLabel != null)
		{
			this.ThuHangLabel.text = thuHang.ToString();
		}
		if (this.DiemThuongLabel != null)
		{
			this.DiemThuongLabel.text = string.Format("+{0}", diemThuongTheoThuHang);
		}
		// Storing the ids last means the click handlers always use the values from the most recent
		// SetInfo call.
		this._enemyId = enemyId;
		this._botId = botId;
		this._isMe = isMe;
	}

	/// <summary>
	/// Uses the same localized format as the own-row points label in SetInfo, so the label's text
	/// stays consistent after a refresh.
	/// </summary>
	public void RefreshDiemTichLuy(int diemTichLuy)
	{
		if (this.diemHienTaiLabel != null)
		{
			this.diemHienTaiLabel.text = string.Format(Localization.instance.Get("DiemThuongLabel"), diemTichLuy);
		}
	}

	/// <summary>
	/// On the same-server form, the request is sent only if both UserInfo checks pass. The
	/// cross-server request skips those checks and also sends _serverID. Both requests take _botId
	/// before _enemyId.
	/// </summary>
	private void OnDauKiemBtnClick()
	{
		if (GameManager.Instance.ActiveForm == FormName.LuanKiemForm)
		{
			if (HTTP.Instance.UserInfo.CheckLuotTD() && HTTP.Instance.UserInfo.CheckLuotLuanKiem())
			{
				HTTP.Instance.DauLuanKiem(new HTTP.OnRequest(HTTP.Instance.WaitForDauLuanKiem), this._botId, this._enemyId);
			}
		}
		else
		{
			HTTP.Instance.DauLuanKiemLienCum(new HTTP.OnRequest(HTTP.Instance.WaitForDauLuanKiemLienCum), this._botId, this._enemyId, this._serverID);
		}
	}

	/// <summary>
	/// Here the same-server request takes _enemyId before _botId, the reverse of the fight request.
	/// The cross-server request sends no bot id at all.
	/// </summary>
	private void OnXemDoiHinhBtnClick()
	{
		if (this._enemyId < 0)
		{
			return;
		}
		if (GameManager.Instance.ActiveForm == FormName.LuanKiemForm)
		{
			HTTP.Instance.DoiHinhDoiThu(new HTTP.OnRequest(HTTP.Instance.WaitForDoiHinhDoiThu), this._enemyId, this._botId);
		}
		else
		{
			HTTP.Instance.DoiHinhAccountLienServer(new HTTP.OnRequest(HTTP.Instance.WaitForDoiHinhAccountLienServer), this._enemyId, this._serverID);
		}
	}

	/// <summary>
	/// Only the own row sends a refresh. The reply handler, not this row, decides what happens with
	/// the new points.
	/// </summary>
	private void OnRefreshDiemTichLuy()
	{
		if (this._isMe)
		{
			if (GameManager.Instance.ActiveForm == FormName.LuanKiemForm)
			{
				HTTP.Instance.RefreshDiemLuanKiem(new HTTP.OnRequest(HTTP.Instance.WaitForRefreshDiemLuanKiem));
			}
			else
			{
				HTTP.Instance.RefreshDiemLuanKiemLienCum(new HTTP.OnRequest(HTTP.Instance.WaitForRefreshDiemLuanKiemLienCum));
			}
		}
	}

	/// <summary>
	/// When this label is not assigned, SetInfo skips all tag stripping and leaves the three title
	/// icons as they were.
	/// </summary>
	public UILabel NameLabel;

	public UILabel LevelLabel;

	public UILabel ThuHangLabel;

	public UILabel DiemThuongLabel;

	public GameObject ChienBtn;

	public GameObject DoiHinhBtn;

	public GameObject RefreshBtn;

	public NhanVatAvatar Avatar1;

	public NhanVatAvatar Avatar2;

	public NhanVatAvatar Avatar3;

	public UISprite background;

	public UILabel descLabel;

	public UILabel diemHienTaiLabel;

	public UILabel cuuDichLabel;

	/// <summary>
	/// The three title icons are updated only while NameLabel is assigned. Each one is either shown
	/// with a sprite named "icon_" plus an enum name, or hidden.
	/// </summary>
	public UISprite m_danhHieuThuyChienIcon;

	public UISprite m_danhHieuBatMonIcon;

	public UISprite m_danhHieuGameVietIcon;

	private const string isMeBkgSpriteName = "dk_player_bar";

	private const string bkgSpriteName = "dk_anh_hung_bar";

	/// <summary>
	/// Colour components range from 0 to 1. This colour is used for the level text on the own row,
	/// and colorText is used for other rows.
	/// </summary>
	private static readonly Color isMeColorText = new Color(0.22352941f, 0.019607844f, 0f);

	private static readonly Color colorText = new Color(0.8352941f, 0.70980394f, 0.5764706f);

	private static readonly Color myNameColor = Color.black;

	private static readonly Color nameDoiThuColor = new Color(0.99607843f, 0.8862745f, 0.77254903f);

	/// <summary>
	/// A negative value makes OnXemDoiHinhBtnClick return without sending anything.
	/// </summary>
	private int _enemyId;

	private int _botId;

	private bool _isMe;

	/// <summary>
	/// Defaults to 0 through SetInfo's optional parameter. It is sent only with the cross-server
	/// fight and lineup requests.
	/// </summary>
	private int _serverID;

	private int _hang;

	private int _hangNguoiChoi;

	private bool _isCuuDich;
}
