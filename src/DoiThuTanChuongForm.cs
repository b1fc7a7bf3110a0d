/*
 * Drives a form that shows up to three opponents from the stored enemy response and starts a fight
 * against a chosen one. On activation it subscribes TranhDoat to each slot's click event,
 * refreshes account info and fills the slots from HTTP.Instance.TanChuongEnemyResponse. On
 * deactivation it removes the same handlers, so repeated activations do not stack subscriptions. A
 * slot click sends a request carrying tenBiKip, and OnReceiveBattleResult then switches to the
 * battle form to play the returned replay.
 */
using UnityEngine;

public class DoiThuTanChuongForm : BaseForm
{
	public UILabel TenBiKipLabel;
	public DoiThuTanChuongInfo doithu1;
	public DoiThuTanChuongInfo doithu2;
	public DoiThuTanChuongInfo doithu3;
	AccountInfoGUI account_info;
	public UIWidget GameFrame;

	/// <summary>
	/// Code name from the last SetupGUI response, sent by TranhDoat and OnNewRequestBtnClick; it is
	/// only set when TenBiKipLabel is assigned, and stays empty until then.
	/// </summary>
	string tenBiKip = string.Empty;

	// Use this for initialization
	void Awake () 
	{
		account_info = gameObject.GetComponent<AccountInfoGUI>();
		if(GameFrame == null)
		{
			// Without an inspector value, this needs a scene object named GameFrame that carries a
			// UIWidget.
			UIWidget frame = GameObject.Find("GameFrame").GetComponent<UIWidget>();
			SetGameFrame(frame);
		}
		else
		{
			SetGameFrame(GameFrame);
		}
	}

	public void SetGameFrame(UIWidget gameFrame)
	{
		this.GameFrame = gameFrame;
		
		// Passing true includes inactive children, so anchors on currently hidden widgets also
		// follow the frame.
		UIAnchor[] anchors = GetComponentsInChildren<UIAnchor>(true);
		foreach (UIAnchor anchor in anchors)
		{
			anchor.widgetContainer = gameFrame;
		}
	}

	public override void OnActive()
	{
		base.OnActive();
		Gm.menuGroup.SetActive(true);		
		
		if(doithu1 != null)
		{
			doithu1.TranhDoatBtnClick += TranhDoat;
		}

		if(doithu2 != null)
		{
			doithu2.TranhDoatBtnClick += TranhDoat;
		}

		if(doithu3 != null)
		{
			doithu3.TranhDoatBtnClick += TranhDoat;
		}
		SyncWithNetworkData ();
		// Uses whichever enemy response HTTP.Instance last cached rather than fetching a new one.
		SetupGUI (HTTP.Instance.TanChuongEnemyResponse);
	}

	public override void OnDeactive()
	{
		if(doithu1 != null)
		{
			doithu1.TranhDoatBtnClick -= TranhDoat;
		}

		if(doithu2 != null)
		{
			doithu2.TranhDoatBtnClick -= TranhDoat;
		}

		if(doithu3 != null)
		{
			doithu3.TranhDoatBtnClick -= TranhDoat;
		}
		base.OnDeactive();
	}

	public void SyncWithNetworkData()
	{
		account_info.SyncWithNetworkData();
	}

	public void SetupGUI(HTTPTanChuongEnemyResponse response)
	{
		//Set Ten Bi Kip
		if(TenBiKipLabel!=null)
		{
			VoCongCfg voCongCfg = null;
			tenBiKip = response.TenBiKip;
			// If the code name is missing from the config, the label keeps its previous text.
			if(ConfigManager.instance.voCongCfgs.TryGetValue (response.TenBiKip, out voCongCfg))
			{
				TenBiKipLabel.text = voCongCfg.TenHienThi;
			}
		}

		//DOI THU 1
		if(doithu1 != null)
		{
			// Slot N shows list entry N-1; for example, with two opponents slots 1 and 2 are
			// filled and slot 3 is hidden.
			HTTPTanChuongEnemyResponse.DoiThuTanChuong doiThu1 = response.DanhSachDoiThu.Count>0?response.DanhSachDoiThu[0]:null;
			doithu1.gameObject.SetActive(doiThu1!=null);
			if(doiThu1!=null)
			{
				doithu1.SetInfo(doiThu1);
			}
		}

		//DOI THU 2
		if(doithu2 != null)
		{
			HTTPTanChuongEnemyResponse.DoiThuTanChuong doiThu2 = response.DanhSachDoiThu.Count>1?response.DanhSachDoiThu[1]:null;
			doithu2.gameObject.SetActive(doiThu2!=null);
			if(doiThu2!=null)
			{
				doithu2.SetInfo(doiThu2);
			}
		}

		//DOI THU 3
		if(doithu3 != null)
		{
			HTTPTanChuongEnemyResponse.DoiThuTanChuong doiThu3 = response.DanhSachDoiThu.Count>2?response.DanhSachDoiThu[2]:null;
			doithu3.gameObject.SetActive(doiThu3!=null);
			if(doiThu3!=null)
			{
				doithu3.SetInfo(doiThu3);
			}
		}

	}

	void TranhDoat(int enemyId, int botId)
	{
		// The request is sent only when CheckLuotTD returns true; otherwise the click does
		// nothing.
		if(HTTP.Instance.UserInfo.CheckLuotTD())
		{
			HTTP.Instance.TranhDoatTanChuong(HTTP.Instance.WaitForTranhDoatTanChuong, tenBiKip, enemyId, botId);
		}
	}

	public void OnReceiveBattleResult(HTTPBattleTranhCuopTanChuongResponse response)
	{
		// Without a replay the form stays active and nothing is shown.
		if(response.BattleReplay != null)
		{
			Gm.ActiveForm = FormName.BattleForm;
			
			BattleForm battleForm = (BattleForm)Gm.FormDictionary[FormName.BattleForm];
			battleForm.environment = BattleForm.EnvironmentBattle.TranhDoatTanChuong;
			battleForm.PlayGame(response.BattleReplay, false);
		}
	}


	void OnQuayLaiBtnClick()
	{
		Gm.ActiveForm = FormName.LuyenCongForm;
	}

	void OnNewRequestBtnClick()
	{
		// Asks again for opponents for the same tenBiKip; WaitForDoiThuTanChuong handles the
		// reply.
		HTTP.Instance.GetDoiThuTanChuong(HTTP.Instance.WaitForDoiThuTanChuong, tenBiKip);
	}
}
