/*
 * Shows the top-up popup for the in-app payment route. CreateUI writes the VIP progress line and
 * decides whether the first-deposit reward section and its claim button appear. It checks this
 * from the amount deposited and bit 11 of TanThuFlag. The buttons start the SDK payment, unless
 * this build is locked by the server, and open the VIP benefits popup or the detail popups of two
 * fixed items.
 */
using UnityEngine;

public class NapScoinPopup : MonoBehaviour {
	
	public static NapScoinPopup instance = null;

	public UILabel vipLabel;
	public UIButton nhanThuongBtn;
	public GameObject PhanThuongNapTienLanDauGroup;
	public GameObject TiGiaGroup;
	
	private void Start()
	{
		
	}
	
	private void Update()
	{
	}
	
	public static void Release()
	{
		if (instance != null)
		{
			UnityEngine.GameObject.Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	private void OnCloseClick()
	{
		Release();
	}

	public static void Create()
	{
		Release();
		instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/NapScoinPopup"))).GetComponent<NapScoinPopup>();
 		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3( 0, 0, 60);

		instance.CreateUI();
	}

	public void CreateUI()
	{
		int vip = HTTP.Instance.UserInfo.Data.Account.Vip;
		string viptxt = string.Empty;
		// VIP15 is the top level. Below it, the remainder is the amount needed for the next level
		// minus what has been deposited: needing 5000 with 3200 deposited shows 1800. The
		// remainder is floored at 0.
		if (vip < 15)
		{
			long needVang = ConfigManager.instance.GetSoVangNapLenVip(vip+1);
			long currNap = HTTP.Instance.UserInfo.Data.Account.SoTienDaNap;
			long remainder = needVang - currNap;
			if (remainder < 0) remainder = 0;
			viptxt = string.Format("Đang là VIP{0} - nạp thêm {1} Kim nguyên bảo nữa sẽ lên VIP{2}", vip, remainder, vip + 1);
		}
		else
		{
			viptxt = "Đã đạt cấp VIP cao nhất - VIP15!";
		}
		vipLabel.text = viptxt;

		// Players who have never deposited see no reward button at all.
		if (HTTP.Instance.UserInfo.Data.Account.SoTienDaNap > 0)
		{
            NGUITools.SetActive(nhanThuongBtn.gameObject, true);
            // When bit 11 is set, the first-deposit section is hidden and the rate group moves to
            // the popup's centre.
            if (CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, 11))
            {
				NGUITools.SetActive(PhanThuongNapTienLanDauGroup, false);
				TiGiaGroup.transform.localPosition = Vector3.zero;
            }
		    else
			{
				NGUITools.SetActive(PhanThuongNapTienLanDauGroup, true);
				nhanThuongBtn.isEnabled = true;
				UILabel label = nhanThuongBtn.GetComponentInChildren<UILabel>();
				label.text = "Nhận thưởng";
			}

		}
		else
		{
            NGUITools.SetActive(nhanThuongBtn.gameObject, false);
		}
	}

	public static bool CheckFlag(int giatri, int flag_idx)
	{
		// Tests one bit: giatri 2048 with flag_idx 11 is true, and 2047 is false. C# uses only the
		// low five bits of the shift count, so index 32 tests bit 0.
		return (giatri & (1 << flag_idx)) != 0;
	}

	public void OnNapNgayClick()
	{
		// The server's LockTinhNang text is searched for this key as a substring; the trailing
		// semicolon stops a version that is a prefix of a locked one from matching.
		string appVersion = "NapScoinAndroid" + GameManager.Instance.VERSION + ";";
		if (!HTTP.Instance.UserInfo.Data.ServerInfo.LockTinhNang.Contains(appVersion))
		{
			// The payment is started and then the popup is closed.
			DranetecSDKManager.instance.Payment();
			Release();
		}
		else
		{
			MessagePopup.Create("Tính năng chưa mở.");
		}
	}

	public void OnShowQuyenLoiVip()
	{
		QuyenLoiVipPopup.Create();
	}

    public void OnNhanThuongNapLanDauClick()
    {
    	HTTP.Instance.NhanThuongNapTienLanDau(HTTP.Instance.WaitForNhanThuongNapTienLanDau);
    }

    public void OnThienNguyenPhuClick()
    {
        // Opens the equipment detail popup for a fixed item code name.
        TrangBiPopup.CreateByName("Thông tin trang bị", "TS_ThienNguyenPhu", 1, 0, 0, 0, 0, 0, 0, 0);
    }

    public void OnDoLongDaoClick()
    {
        TrangBiPopup.CreateByName("Thông tin trang bị", "VK_DoLongDao", 1, 0, 0, 0, 0, 0, 0, 0);
    }
}
