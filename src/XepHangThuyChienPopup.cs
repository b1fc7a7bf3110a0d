/*
 * Shows one popup with a rank title, a battle-point number and a matching rank icon. Create first
 * calls Release to destroy any earlier popup, then loads the prefab from Resources, parents it
 * under GameManager's popupRoot at unit scale and origin, and fills it through CreateUI. The
 * static instance is the only handle shared by Create, Release and the close button. RequestBXH
 * does not change the labels; it sends a ranking request for the given title and passes
 * HTTP.Instance.WaitForBXHThuyChien as the callback.
 */
using System;
using UnityEngine;

public class XepHangThuyChienPopup : MonoBehaviour {

	public UILabel m_danhHieuLabel;
	public UILabel m_chienTichLabel;
	public UISprite m_danhHieuIcon;
	private DanhHieuBanTau m_danhHieu;

	/// <summary>
	/// Is null or points at the one live popup, because Create always calls Release before
	/// assigning it.
	/// </summary>
	public static XepHangThuyChienPopup instance = null;
	public static void Release()
	{
		if(XepHangThuyChienPopup.instance != null) {
			GameObject.Destroy(XepHangThuyChienPopup.instance.gameObject);
			// Clearing the field after Destroy makes a second close click, or the next Create,
			// skip the destroy.
			XepHangThuyChienPopup.instance = null;
		}
	}
	
	void OnCloseClick() {
		Release();
	}
	
	void OnDanhHieuClick() {
		RequestBXH(m_danhHieu);
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public static void Create(DanhHieuBanTau danhHieu, int chienTich) {
		Release();
		// If the prefab is missing at this Resources path, the as-cast gives null and the
		// GetComponent call throws.
		XepHangThuyChienPopup.instance = (GameObject.Instantiate(Resources.Load("Prefab/GUI/Popup/XepHangThuyChienPopup")) as GameObject).GetComponent<XepHangThuyChienPopup>();
		// The popup is parented first, so the scale and position set next are relative to
		// popupRoot and place it at the root's center.
		XepHangThuyChienPopup.instance.transform.parent = GameManager.Instance.popupRoot.transform;
		XepHangThuyChienPopup.instance.transform.localScale = new Vector3(1f, 1f, 1f);
		XepHangThuyChienPopup.instance.transform.localPosition = new Vector3(0f, 0f, 0f);
		XepHangThuyChienPopup.instance.CreateUI(danhHieu, chienTich);
	}
	
	public void CreateUI(DanhHieuBanTau danhHieu, int chienTich)
	{
		// The title starts empty, so None or any value without a case leaves the label blank.
		System.String tenDanhHieu = System.String.Empty;
		switch (danhHieu) 
		{
		case DanhHieuBanTau.DaiDoDoc:
			tenDanhHieu = "Đại Đô Đốc";
			break;
			
		case DanhHieuBanTau.DoDoc:
			tenDanhHieu = "Đô Đốc";
			break;
			
		case DanhHieuBanTau.PhoDoDoc:
			tenDanhHieu = "Phó Đô Đốc";
			break;
			
		case DanhHieuBanTau.ChuanDoDoc:
			tenDanhHieu = "Chuẩn Đô đốc";
			break;
			
		case DanhHieuBanTau.HamTruong:
			tenDanhHieu = "Hạm trưởng";
			break;
			
		case DanhHieuBanTau.ThuyenTruong:
			tenDanhHieu = "Thuyền trưởng";
			break;
			
		case DanhHieuBanTau.ThuyenPho:
			tenDanhHieu = "Thuyền phó";
			break;
			
		case DanhHieuBanTau.HoaTieu:
			tenDanhHieu = "Hoa tiêu";
			break;
			
		case DanhHieuBanTau.ThuyThuTinhAnh:
			tenDanhHieu = "Thủy thủ tinh anh";
			break;
			
		case DanhHieuBanTau.ThuyThu:
			tenDanhHieu = "Thủy thủ";
			break;		
		}
		m_danhHieu = danhHieu;
		m_danhHieuLabel.text = tenDanhHieu;
		m_chienTichLabel.text = chienTich.ToString();
		if (danhHieu != DanhHieuBanTau.None) {
			m_danhHieuIcon.gameObject.SetActive(true);
			// The sprite name comes from the enum member name. For example, DanhHieuBanTau.HoaTieu
			// gives "icon_HoaTieu", so the atlas needs a sprite with that name for each rank.
			m_danhHieuIcon.spriteName = "icon_"+danhHieu.ToString();
			// Resizes the widget to the chosen sprite's own pixel size, because the icons can
			// differ in size.
			m_danhHieuIcon.MakePixelPerfect();
		} else {
			m_danhHieuIcon.gameObject.SetActive(false);
		}
	}

	public void RequestBXH(DanhHieuBanTau danhHieu) 
	{
		HTTPGetBXHBanTauRequest request = new HTTPGetBXHBanTauRequest();
		request.DanhHieuBanTau = danhHieu;
		HTTP.Instance.RequestBXHThuyChien(request, HTTP.Instance.WaitForBXHThuyChien);
	}
}
