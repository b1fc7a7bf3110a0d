/*
 * Runs a shop form with four tab panels: character draws, special items, gift packs and Long Dao
 * items. m_iTab records the selected tab, and every time a tab is shown its rows are rebuilt: old
 * children are destroyed, a prefab is made for each entry and stacked 255 units lower than the one
 * before, and the draggable panel is reset. OnActive fills the price labels, then
 * SyncWithNetworkData refreshes account data and reopens the last tab. Every frame, Update works
 * out three draw cooldowns from server time and sets the isFreeLayNV flags. The draw buttons pass
 * those flags to LayNhanVat.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using LitJson;

public class CuaHangForm : BaseForm
{
	/// <summary>
	/// Countdown labels that Update rewrites every frame, one per draw type. The type-1 label also
	/// shows how many free draws have been used today.
	/// </summary>
	public UILabel layNhanVat1Timer;
	public UILabel layNhanVat2Timer;
	public UILabel layNhanVat3Timer;

	public UILabel tabDescLabel;

	/// <summary>
	/// Price holders. CreateUI writes the configured gold price into each, and Update hides the
	/// matching one while that draw is free.
	/// </summary>
	public GameObject vangCost1;
	public GameObject vangCost2;
	public GameObject vangCost3;

	public GameObject vatPhamRoot;
	public GameObject vatPhamPrefab;
	public GameObject goiVatPhamPrefab;

	public GameObject thuThapDeTuTab;
	public GameObject vatPhamTab;
	public GameObject longDaoTab;

	public GameObject longDaoRoot;
	public GameObject longDaoItemPrefab;
	public GameObject longDaoBtn;
	
	public UILabel thanLongLenhCountLabel;
	/// <summary>
	/// Selected tab: 0 character draws, 1 items, 2 gift packs, 3 Long Dao. It starts at 0, and
	/// SyncWithNetworkData reads it to reopen the same tab.
	/// </summary>
	int m_iTab ;	

	/// <summary>
	/// Set each frame by Update and passed as the free argument of LayNhanVat, so a click uses the
	/// state from the latest frame.
	/// </summary>
	bool isFreeLayNV1 = false;
	bool isFreeLayNV2 = false;
	bool isFreeLayNV3 = false;
	void Start()
	{

	}

	void Awake()
	{
	}

	public void OnShowThuThapDeTuTab(bool isActive)
	{
		// Toggle callbacks fire both when a tab turns on and when it turns off; only the "on" call
		// switches panels.
		if(!isActive)
			return;
		m_iTab = 0;
		NGUITools.SetActive(thuThapDeTuTab,true);
		NGUITools.SetActive(vatPhamTab,false);
		NGUITools.SetActive(longDaoTab,false);
	}
	//产生道具的UI
	public void OnShowVatPhamTab(bool isActive)
	{
		if(!isActive)
			return;
		tabDescLabel.text = "Các loại vật phẩm đặc biệt";
		m_iTab = 1;
		NGUITools.SetActive(thuThapDeTuTab,false);
		NGUITools.SetActive(longDaoTab,false);
		NGUITools.SetActive(vatPhamTab,true);
		
		foreach(Transform child in vatPhamRoot.transform)
		{
			Destroy(child.gameObject);
		}
		Vector3 offset = new Vector3(0f,240f,0);
		Vector3 offsetY = new Vector3(0,-255f,0f);
		
		// Shows every consumable config that has BanTrongShop set, in the dictionary's enumeration
		// order. Rows sit at y=240, then -15, then -270, and so on.
		foreach(KeyValuePair<string, VatPhamTieuThuCfg> kvp in ConfigManager.instance.vatPhamTieuThuCfgs)
		{
			VatPhamTieuThuCfg cfg = kvp.Value;
			if(cfg.BanTrongShop == false)
				continue;
			GameObject insObj = (GameObject)GameObject.Instantiate(vatPhamPrefab);
			VatPhamTieuThuItem item = insObj.GetComponent<VatPhamTieuThuItem>();
			item.transform.parent = vatPhamRoot.transform;
			item.transform.localScale = new Vector3(1f,1f,1f);
			item.transform.localPosition = offset;
			offset += offsetY;
			item.SetForShop(cfg);
		}
		UIDraggablePanel panel = vatPhamRoot.GetComponent<UIDraggablePanel>();
		panel.ResetPosition();	
	}
	
	/// <summary>
	/// Tests bit flag_idx of giatri. For example, giatri 5 (binary 101) gives true for indexes 0
	/// and 2 and false for index 1.
	/// </summary>
	public static bool CheckFlag(int giatri,int flag_idx)
	{
		int d = (1 << flag_idx) & giatri;
		if(d != 0)
			return true;
		return false;
	}
	/// <summary>
	/// A 64-bit version of CheckFlag, used for GoiVipFlag. Casting 1 to long makes the shift
	/// 64-bit, so bits above 31 can be tested.
	/// </summary>
	public static bool CheckFlagLong(long giatri,int flag_idx)
	{
		long d = ((long)1 << flag_idx) & (long)giatri;
		if(d != 0)
			return true;
		return false;
	}
	/// <summary>
	/// Builds the gift-pack list in two passes. First come the player's own packs, then config
	/// packs whose CodeName is not already in the list. An owned pack dropped for VIP or expiry is
	/// not in the list, so a config pack with the same CodeName can still be added in the second
	/// pass.
	/// </summary>
	public void CreateGoiVatPhamTabUI()
	{
		NGUITools.SetActive(thuThapDeTuTab,false);
		NGUITools.SetActive(vatPhamTab,true);
		
		foreach(Transform child in vatPhamRoot.transform)
		{
			Destroy(child.gameObject);
		}
		Vector3 offset = new Vector3(0f,240f,0);
		Vector3 offsetY = new Vector3(0,-255f,0f);
		//所有的道具,先从玩家的拥有礼包中查找
		List<HTTPLeVat> userOwnLeVatList = new List<HTTPLeVat>();
		// A string of 5 characters or fewer counts as no packs and leaves the list empty. A longer
		// one is parsed as a JSON array of HTTPLeVat.
		if(HTTP.Instance.UserInfo.Data.ServerInfo.GoiVatPham.Length > 5)
		{
			userOwnLeVatList = JsonMapper.ToObject<List<HTTPLeVat>>(HTTP.Instance.UserInfo.Data.ServerInfo.GoiVatPham);
		}
		List<HTTPLeVat> vatphamList = ConfigManager.instance.goiVatPhamCfgs;
		List<HTTPLeVat> allCanGetItems = new List<HTTPLeVat>();
		//在用户拥有列表中的存入，如果超过3个VIP级别的增加不存入
		if(userOwnLeVatList != null)
		{
			foreach(HTTPLeVat leVat in userOwnLeVatList)
			{
				// The VIP level is the text after GV_VIP. For example, GV_VIP7 is skipped if the
				// account VIP is 3 (7-3=4>3) or if bit 7 of GoiVipFlag is set. int.Parse throws if
				// that text is not a number.
				if(leVat.CodeName.StartsWith("GV_VIP"))
				{
					string str = leVat.CodeName.Replace("GV_VIP",string.Empty);
					int vipLevel = int.Parse(str);
					if(vipLevel - HTTP.Instance.UserInfo.Data.Account.Vip > 3)
						continue;
					if(CheckFlagLong(HTTP.Instance.UserInfo.Data.Account.GoiVipFlag,vipLevel))// 已经获得该包
						continue;
				}
				
				// Remaining lifetime is ThoiGianTonTai minus server time; a negative value drops
				// the pack. The second pass checks no expiry on config packs.
				TimeSpan t = leVat.ThoiGianTonTai - HTTP.Instance.UserInfo.GetServerTimeNow();
				if(t.TotalSeconds < 0)//如果过期，则不存
				{
					continue;
				}
				allCanGetItems.Add(leVat);
			}
		}
		//不再用户拥有列表中的，接着存入,判定VIP
		foreach(HTTPLeVat leVat in vatphamList)
		{
			// Packs are matched by CodeName alone.
			HTTPLeVat localVatPham = allCanGetItems.Find(
				delegate(HTTPLeVat e) {return e.CodeName == leVat.CodeName;});
			if(localVatPham == null)
			{
				if(leVat.CodeName.StartsWith("GV_VIP"))
				{
					string str = leVat.CodeName.Replace("GV_VIP",string.Empty);
					int vipLevel = int.Parse(str);
					if(vipLevel - HTTP.Instance.UserInfo.Data.Account.Vip > 3)
						continue;
					if(CheckFlagLong(HTTP.Instance.UserInfo.Data.Account.GoiVipFlag,vipLevel))// 已经获得该包
						continue;
				}
				
				allCanGetItems.Add(leVat);
			}
		}
		
		foreach(HTTPLeVat leVat in allCanGetItems)
		{
			GameObject insObj = (GameObject)GameObject.Instantiate(goiVatPhamPrefab);
			VatPhamTieuThuItem item = insObj.GetComponent<VatPhamTieuThuItem>();
			item.transform.parent = vatPhamRoot.transform;
			item.transform.localScale = new Vector3(1f,1f,1f);
			item.transform.localPosition = offset;
			offset += offsetY;
			item.SetGoiVatPham(leVat);
		}
		UIDraggablePanel panel = vatPhamRoot.GetComponent<UIDraggablePanel>();
		panel.ResetPosition();	
	}
	public void OnShowGoiVatPhamTab(bool isActive)
	{
		if(!isActive)
			return;
		// After setting the label and tab index, CreateGoiVatPhamTabUI repeats the panel switch
		// and the clearing of rows before it builds the pack rows.
		tabDescLabel.text = "Gói quà, chứa nhiều vật phẩm giá trị cao";
		m_iTab = 2;
		NGUITools.SetActive(thuThapDeTuTab,false);
		NGUITools.SetActive(longDaoTab,false);
		NGUITools.SetActive(vatPhamTab,true);
		
		foreach(Transform child in vatPhamRoot.transform)
		{
			Destroy(child.gameObject);
		}
		CreateGoiVatPhamTabUI();
	}
	//longdao
	public void OnShowLongDaoTab(bool isActive)
	{
		if(!isActive)
			return;
		m_iTab = 3;
		NGUITools.SetActive(thuThapDeTuTab,false);
		NGUITools.SetActive(vatPhamTab,false);
		NGUITools.SetActive(longDaoTab,true);
		//物品的个数
		int thanlonglenhCount = 0;
		// The count shown is the quantity of the VP_CuuThienHuyenNgoc consumable, or 0 when the
		// player has none.
		HTTPGetUserInfoResponse.vatphamtieuthu v = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(
			delegate (HTTPGetUserInfoResponse.vatphamtieuthu e) {return e.Name == "VP_CuuThienHuyenNgoc";});
		if(v != null)
		{
			thanlonglenhCount = v.Quantity;
		}
		
		thanLongLenhCountLabel.text = string.Format("Đang có : [ffffff]{0}[-]",thanlonglenhCount);
		
		
		foreach(Transform child in longDaoRoot.transform)
		{
			Destroy(child.gameObject);
		}
		// Long Dao rows start at y=207, not 240 as on the item tabs.
		Vector3 offset = new Vector3(0f,207f,0);
		Vector3 offsetY = new Vector3(0,-255f,0f);
		
		//所有的道具
		List<HTTPLeVat> vatphamList = new List<HTTPLeVat>();
		// Same length rule as the gift packs: 5 characters or fewer means no items.
		if(HTTP.Instance.UserInfo.Data.ServerInfo.ThanLongDaoVatPham.Length > 5)
			vatphamList = JsonMapper.ToObject<List<HTTPLeVat>>(HTTP.Instance.UserInfo.Data.ServerInfo.ThanLongDaoVatPham);
		
		//add vatpham to form
		foreach(HTTPLeVat leVat in vatphamList)
		{
			GameObject insObj = (GameObject)GameObject.Instantiate(longDaoItemPrefab);
			VatPhamTieuThuItem item = insObj.GetComponent<VatPhamTieuThuItem>();
			item.transform.parent = longDaoRoot.transform;
			item.transform.localScale = new Vector3(1f,1f,1f);
			item.transform.localPosition = offset;
			offset += offsetY;
			item.SetLongDao(leVat);
		}
		UIDraggablePanel panel = longDaoRoot.GetComponent<UIDraggablePanel>();
		panel.ResetPosition();
		
	}
	/// <summary>
	/// Remaining cooldown is the period minus the time since the last draw. For example, a type-1
	/// draw 4 minutes ago leaves 10:00-4:00 = 6:00, shown as 00:06:00s. Hours come from TotalHours,
	/// so the 72-hour timer can show 71:59:59 instead of wrapping at 24.
	/// </summary>
	void Update()
	{
		DateTime now = HTTP.Instance.UserInfo.GetServerTimeNow();
		
		TimeSpan timespan1 = now - HTTP.Instance.UserInfo.Data.GiaTriThoiGian.LayNhanVat1Time;
		TimeSpan timespan2 = now - HTTP.Instance.UserInfo.Data.GiaTriThoiGian.LayNhanVat2Time;
		TimeSpan timespan3 = now - HTTP.Instance.UserInfo.Data.GiaTriThoiGian.LayNhanVat3Time;
		
		timespan1 = new TimeSpan(0,10,0) - timespan1;
		timespan2 = new TimeSpan(24,0,0) - timespan2;
		timespan3 = new TimeSpan(72,0,0) - timespan3;
		
		// Type 1 also has a count cap. At 5 or more uses it is never free, whatever the timer
		// says.
		if(HTTP.Instance.UserInfo.Data.GiaTriThoiGian.LayNhanVat1Num < 5)
		{
			if(timespan1.TotalSeconds > 0)
			{
				layNhanVat1Timer.text = string.Format("[DE0000]{0}:{1}:{2}s[-] nữa sẽ được dùng miễn phí",((int)timespan1.TotalHours).ToString("00"),timespan1.Minutes.ToString("00"),timespan1.Seconds.ToString("00"));
				NGUITools.SetActive(vangCost1.gameObject,true);
				isFreeLayNV1 = false;
			}
			else
			{
				layNhanVat1Timer.text = string.Format("Miễn phí! Đã lấy {0}/5 lần",HTTP.Instance.UserInfo.Data.GiaTriThoiGian.LayNhanVat1Num);
				NGUITools.SetActive(vangCost1.gameObject,false);
				isFreeLayNV1 = true;
			}
		}
		else
		{
			isFreeLayNV1 = false;
			layNhanVat1Timer.text = "Đã lấy 5/5 lần miễn phí ngày hôm nay";
			NGUITools.SetActive(vangCost1.gameObject,true);
		}
		
		// Types 2 and 3 depend only on their timers, with no count cap.
		if(timespan2.TotalSeconds > 0)
		{
			layNhanVat2Timer.text = string.Format("[DE0000]{0}:{1}:{2}s[-] nữa sẽ được dùng miễn phí",((int)timespan2.TotalHours).ToString("00"),timespan2.Minutes.ToString("00"),timespan2.Seconds.ToString("00"));
			NGUITools.SetActive(vangCost2.gameObject,true);
			isFreeLayNV2 = false;
		}
		else
		{
			layNhanVat2Timer.text = "Miễn phí!";
			NGUITools.SetActive(vangCost2.gameObject,false);
			isFreeLayNV2 = true;
		}
		if(timespan3.TotalSeconds > 0)
		{
			layNhanVat3Timer.text = string.Format("[DE0000]{0}:{1}:{2}s[-] nữa sẽ được dùng miễn phí",((int)timespan3.TotalHours).ToString("00"),timespan3.Minutes.ToString("00"),timespan3.Seconds.ToString("00"));
			NGUITools.SetActive(vangCost3.gameObject,true);
			isFreeLayNV3 = false;
		}
		else
		{
			layNhanVat3Timer.text = "Miễn phí!";
			NGUITools.SetActive(vangCost3.gameObject,false);
			isFreeLayNV3 = true;
		}
	}

	public override void OnActive ()
	{
		// Prices are filled first. The sync then redraws the current tab with fresh data.
		base.OnActive ();
		CreateUI();
		SyncWithNetworkData();
	}
	/// <summary>
	/// Each price goes into the first UILabel under its cost object. The true argument also finds
	/// inactive children, since Update may have hidden these objects.
	/// </summary>
	public void CreateUI()
	{
		//1
		UILabel[] layNhanLabel = vangCost1.GetComponentsInChildren<UILabel>(true);
		if(layNhanLabel[0] != null)
		{
			layNhanLabel[0].text = ConfigManager.instance.otherCfg.LayNhanVat1_Gia.ToString();
		}
		//2
		layNhanLabel = vangCost2.GetComponentsInChildren<UILabel>(true);
		if(layNhanLabel[0] != null)
		{
			layNhanLabel[0].text = ConfigManager.instance.otherCfg.LayNhanVat2_Gia.ToString();
		}
		//3
		layNhanLabel = vangCost3.GetComponentsInChildren<UILabel>(true);
		if(layNhanLabel[0] != null)
		{
			layNhanLabel[0].text = ConfigManager.instance.otherCfg.LayNhanVat3_Gia.ToString();
		}
	}
	public void SyncAccountInfo()
	{
		AccountInfoGUI accountInfo = gameObject.GetComponent<AccountInfoGUI>();
		accountInfo.SyncWithNetworkData();
	}
	void SyncWithNetworkData()
	{
		AccountInfoGUI accountInfo = gameObject.GetComponent<AccountInfoGUI>();
		accountInfo.SyncWithNetworkData();	
		
		// The Long Dao tab button is shown only from account level 26.
		if(HTTP.Instance.UserInfo.Data.Account.Level >= 26)
		{
			NGUITools.SetActive(longDaoBtn,true);
		}
		else
		{
			NGUITools.SetActive(longDaoBtn,false);
		}
		
		if(m_iTab == 0)
		{
			OnShowThuThapDeTuTab(true); 
		}
		else if(m_iTab == 1)
		{
			OnShowVatPhamTab(true);
		}
		else if(m_iTab == 2)
		{
			OnShowGoiVatPhamTab(true);
		}
		else if(m_iTab == 3)
		{
			OnShowLongDaoTab(true);
		}
	}

	public override void OnDeactive ()
	{
		base.OnDeactive ();
	}
	/// <summary>
	/// The three button handlers map to draw types 1, 2 and 3, each with its own free flag; the
	/// type-3 handler first hides the tutorial popup if one exists.
	/// </summary>
	public void OnLayNhanVat10()
	{
		LayNhanVat(isFreeLayNV1,1);
	}
	/// <summary>
	/// Gold is checked only for paid draws. If loai is outside 1 to 3, isVangEnough stays true and
	/// the request is still sent. The request passes HTTP.Instance.WaitForLayNhanVat as its
	/// callback.
	/// </summary>
	public void LayNhanVat(bool free,int loai)
	{
		bool isVangEnough = true;
		
			if(!free)
			{
			switch(loai)
			{
			case 1:
				isVangEnough = HTTP.Instance.UserInfo.CheckVang(ConfigManager.instance.otherCfg.LayNhanVat1_Gia);
					break;
				case 2:
				isVangEnough = HTTP.Instance.UserInfo.CheckVang(ConfigManager.instance.otherCfg.LayNhanVat2_Gia);
					break;
				case 3:
				isVangEnough = HTTP.Instance.UserInfo.CheckVang(ConfigManager.instance.otherCfg.LayNhanVat3_Gia);
					break;
				}
			}
		
		if(isVangEnough)
		{
			HTTP.Instance.LayNhanVat(HTTP.Instance.WaitForLayNhanVat, free,loai); 
		}
	}

	public void OnLayNhanVat100()
	{
		LayNhanVat(isFreeLayNV2,2);
	}

	public void OnLayNhanVat10000()
	{
		if(TutorialPopup.instance != null)
		{
			TutorialPopup.instance.Hide();	
		}
		LayNhanVat(isFreeLayNV3,3);
	}
	public void OnNapXuClick()
	{
		NapScoinPopup.Create ();
	}
	public void OnLongDaoChiTiet()
	{
		// The message uses NGUI color tags ([ffff00]...[-]) and newlines, and is shown in
		// LongMessageOKPopup.
		string content = "1. Môn phái từ cấp 26 trở lên, hàng ngày tham các hoạt động : [ffff00]luận kiếm, cướp tàn chương, cướp tiêu[-] sẽ có xác suất thu thập được thần long lệnh";
		content += "\n2. Số thần long lệnh tối đa có thể thu thập 1 ngày :";
		content+="\n  - VIP2 trở lên : [ffffff]6[-]"; 
		content+="\n  - VIP5 trở lên : [ffffff]8[-]"; 
		content+="\n  - VIP7 trở lên : [ffffff]10[-]"; 
		LongMessageOKPopup.Create("Thông tin thần long lệnh",content);
	}
}
