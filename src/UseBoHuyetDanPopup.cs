/*
 * Shows one character's current stats and the player's stock of the "VP_BoHuyetDan" pill, and
 * sends requests to use one pill or ten. Create spawns the popup hidden under the popup root and
 * switches the active form. CreateUI must follow with a character ID to fill the popup and show
 * it. The two button handlers check the cached pill record before asking the server.
 * UpdateUseBoHuyet then refreshes the blood figure, the pill count and both cached records from
 * the user info.
 */
using UnityEngine;

public class UseBoHuyetDanPopup : MonoBehaviour 
{
	public NhanVatAvatar m_nhanVatAvatar;
	public UISprite m_hangIcon;
	public UILabel m_lvlLabel;
	public OtherAvatar m_boHuyetDanAvatar;
	public UILabel m_startMau;
	public UILabel m_startCong;
	public UILabel m_startThu;
	public UILabel m_startNoiLuc;
	public UILabel m_mauBonus;

    /// <summary>
    /// Only one copy of this popup exists at a time; Create and Release replace and clear this
    /// reference.
    /// </summary>
    public static UseBoHuyetDanPopup instance = null;


	private int m_boHuyetDanID; 

	/// <summary>
	/// Cached records read from HTTP.Instance.UserInfo. Both become null when Find has no match,
	/// and the button handlers check the pill record for that case.
	/// </summary>
	private HTTPGetUserInfoResponse.vatphamtieuthu m_vatPhamData = new HTTPGetUserInfoResponse.vatphamtieuthu();
	private HTTPGetUserInfoResponse.nhanvat m_nhanVatData  = new HTTPGetUserInfoResponse.nhanvat();
	
	public static void Release()
	{
		if(instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	private void OnCloseClick()
	{
		Release();
	}

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public static void Create()
    {
        Release();
        // The popup is spawned inactive and only CreateUI activates it, so calling Create alone
        // shows nothing.
        instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/Popup/UseBoHuyetDanPopup"))).GetComponent<UseBoHuyetDanPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1, 1, 1);
        instance.transform.localPosition = new Vector3(0, 0, 160);
        instance.gameObject.SetActive(false);

        GameManager.Instance.ActiveForm = FormName.SelectIntoDoiHinhForm;
    }

	public void CreateUI(int nhanVatID)
	{
		gameObject.SetActive(true);

		m_nhanVatData  = HTTP.Instance.UserInfo.Data.NhanVat.Find(e => e.Id == nhanVatID);
		// With no matching character the popup stays visible with the prefab's values, and the
		// pill record is never read.
		if (m_nhanVatData == null)
		{
			return;
		}

			
		NhanVatCfg cfg = ConfigManager.instance.nhanVatCfgs[m_nhanVatData.Name];
		
		m_nhanVatAvatar.Set(m_nhanVatData.Name, false, -1, -1, m_nhanVatData.CapHoangKimNhanVat);
		string iconName = string.Format("icon_hang{0}", cfg.Hang);
		m_hangIcon.spriteName = iconName;
		m_lvlLabel.text = m_nhanVatData.Level.ToString();

		NhanVat nv = new NhanVat(m_nhanVatData.Name, m_nhanVatData.Level, 0);
        nv.BoTroCong = m_nhanVatData.Cong;
        // The blood bonus is the stored blood plus the potential gained from pills, e.g. Mau 100
        // and DanDuocTiemLuc 40 give BoTroMau 140.
        nv.BoTroMau = m_nhanVatData.Mau + m_nhanVatData.DanDuocTiemLuc;
        nv.BoTroThu = m_nhanVatData.Thu;
        nv.BoTroNoiLuc = m_nhanVatData.Noicong;

		// The int casts truncate, so a computed 1234.9 shows as 1234.
		m_startMau.text = ((int)nv.GetMau()).ToString();
		m_startCong.text = ((int)nv.GetCong()).ToString();
		m_startThu.text = ((int)nv.GetThu()).ToString();
		m_startNoiLuc.text = ((int)nv.GetNoiLuc()).ToString();

		// The "+N" gain label stays hidden until UpdateUseBoHuyet shows it.
		m_mauBonus.gameObject.SetActive(false);

		
		
		m_vatPhamData  = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_BoHuyetDan");

		if (m_vatPhamData != null)
		{
			m_boHuyetDanID = m_vatPhamData.ID;
		}

		// A player with no pill record still sees the pill icon, with a count of 0.
		int quantity = 0;
		if (m_vatPhamData != null)
		{
			quantity = m_vatPhamData.Quantity;
		}
		m_boHuyetDanAvatar.Set("VP_BoHuyetDan", true, 0,0,0,0,0,quantity,0,0,0,0);
	}


	private void BoHuyetBtClick()
	{
		// A single use needs at least one pill in the cached record. The request carries the
		// character and item IDs with the ten-use flag off.
		if(m_vatPhamData != null && m_vatPhamData.Quantity > 0)
		{
			HTTPUseBoHuyetDanRequest request = new HTTPUseBoHuyetDanRequest();
			request.NhanVatID = m_nhanVatData.Id;
			request.VatPhamID = m_vatPhamData.ID;
			request.Dung10Lan = false;
			HTTP.Instance.RequestUseBoHuyetDan(request, HTTP.Instance.WaitForUseBoHuyetDan);
		}
		else
		{
			VatPhamTieuThuCfg boHuyetDanCfg = ConfigManager.instance.vatPhamTieuThuCfgs["VP_BoHuyetDan"];
			MessagePopup.Create("Không đủ " + boHuyetDanCfg.TenHienThi);
		}
	}

	private void ThapBoBtClick()
	{
		// The ten-use request needs at least ten pills in the cached record; with 9 pills the
		// not-enough message appears instead.
		if(m_vatPhamData != null && m_vatPhamData.Quantity >= 10)
		{
			HTTPUseBoHuyetDanRequest request = new HTTPUseBoHuyetDanRequest();
			request.NhanVatID = m_nhanVatData.Id;
			request.VatPhamID = m_vatPhamData.ID;
			request.Dung10Lan = true;
			HTTP.Instance.RequestUseBoHuyetDan(request, HTTP.Instance.WaitForUseBoHuyetDan);
		}
		else
		{
			VatPhamTieuThuCfg boHuyetDanCfg = ConfigManager.instance.vatPhamTieuThuCfgs["VP_BoHuyetDan"];
			MessagePopup.Create("Không đủ " + boHuyetDanCfg.TenHienThi);
		}
	}

	public void UpdateUseBoHuyet(int tiemLucAdd)
	{
		// Shows the gain as "+N", e.g. 25 gives "+25", then rebuilds only the blood figure from
		// the reloaded character record; the other stat labels keep their values.
		m_mauBonus.gameObject.SetActive(true);
		m_mauBonus.text = "+" + tiemLucAdd.ToString();

		// The character record is reloaded first, so the blood figure and later calls work from the
		// user info as it now stands.
		m_nhanVatData  = HTTP.Instance.UserInfo.Data.NhanVat.Find(e => e.Id == m_nhanVatData.Id);
		NhanVat nv = new NhanVat(m_nhanVatData.Name, m_nhanVatData.Level, 0);
		
        nv.BoTroMau =  m_nhanVatData.Mau + m_nhanVatData.DanDuocTiemLuc;
		m_startMau.text = ((int)nv.GetMau()).ToString();
		
		m_vatPhamData  = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_BoHuyetDan");
		
		if (m_vatPhamData != null)
		{
			m_boHuyetDanID = m_vatPhamData.ID;
		}		
		
		int quantity = 0;
		if (m_vatPhamData != null)
		{
			quantity = m_vatPhamData.Quantity;
		}
		m_boHuyetDanAvatar.Set("VP_BoHuyetDan", true, 0,0,0,0,0,quantity,0,0,0,0);

		
	}			
}
