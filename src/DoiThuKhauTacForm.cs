/*
 * Drives a screen with three groups (khauTac4Grp, khauTac6Grp, khauTac8Grp), a countdown to the
 * next battle and a gold-cost option, all read from HTTP.Instance.KhauTacResponse. OnActive routes
 * away when the response is missing or has no groups; otherwise SyncWithNetworkData fills the
 * groups and stores timeNextBattle. Update then checks the countdown and the cost display against
 * server time about twice a second. The three OnDietKhauTac handlers send a DietKhauTac request
 * whose first argument is 4, 6 or 8 and whose last argument is 0 or 1, depending on the time
 * checks.
 */
using UnityEngine;

public class DoiThuKhauTacForm : BaseForm {

	public UIWidget GameFrame;

	public UILabel TimeNextBattleLbl;
	public UILabel TichDiemLbl;
	public LienMinhKhauTacInfo khauTac8Grp;
	public LienMinhKhauTacInfo khauTac6Grp;
	public LienMinhKhauTacInfo khauTac4Grp;
	public UILabel labelDungVang;
	public GameObject timeGrp;
	/// <summary>
	/// Only SyncWithNetworkData sets this. Until then it is default(DateTime), so Update and the
	/// handlers treat the battle time as already reached.
	/// </summary>
	private System.DateTime timeNextBattle;
	/// <summary>
	/// Seconds counted since the last refresh; Update redraws once this value exceeds interval (0.5
	/// s).
	/// </summary>
	private float deltaTime = 0.0f;
	private float interval = 0.5f;

	void Awake()
	{
		// If no frame is assigned, the scene object named GameFrame is looked up, and SetGameFrame
		// then points the anchors at it.
		if(GameFrame == null)
		{
			GameObject CoreUIObject = GameObject.Find("GameFrame");
			UIWidget gameFrame = CoreUIObject.GetComponent<UIWidget>();
			SetGameFrame(gameFrame);
		}
		else
		{
			SetGameFrame(GameFrame);
		}
	}

	public void SetGameFrame(UIWidget gameFrame)
	{
		this.GameFrame = gameFrame;
		// Passing true includes inactive children, so anchors under hidden groups are pointed at
		// the frame as well.
		UIAnchor[] anchors = GetComponentsInChildren<UIAnchor>(true);
		foreach (UIAnchor anchor in anchors) {
			anchor.widgetContainer = gameFrame;
		}
	}

	// Use this for initialization
	void Start () {
		timeGrp.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		deltaTime += Time.deltaTime;
		// Resetting the counter to zero instead of subtracting interval drops the overshoot, so
		// refreshes come slightly more than 0.5 s apart.
		if(deltaTime > interval)
		{
			System.DateTime timeNow = HTTP.Instance.UserInfo.GetServerTimeNow();
			System.TimeSpan timeDuration = timeNextBattle - timeNow;
			// Once the battle time is reached, the countdown and the cost display are hidden while
			// labelDungVang stays visible. This matches the first branch in SyncWithNetworkData.
			if(timeNextBattle <= timeNow)
			{
				timeGrp.SetActive(false);
				khauTac4Grp.vangSprite.gameObject.SetActive(false);
				khauTac6Grp.vangSprite.gameObject.SetActive(false);
				khauTac8Grp.vangSprite.gameObject.SetActive(false);
				khauTac4Grp.costLbl.gameObject.SetActive(false);
				khauTac6Grp.costLbl.gameObject.SetActive(false);
				khauTac8Grp.costLbl.gameObject.SetActive(false);
				labelDungVang.gameObject.SetActive(true);
			}
			else
			{
				// The cost is shown only after TimeDietKhauTac has passed. This test is strict,
				// while the OnDietKhauTac handlers also accept equality.
				if(HTTP.Instance.KhauTacResponse.TimeDietKhauTac < timeNow)
				{
					khauTac4Grp.vangSprite.gameObject.SetActive(true);
					khauTac6Grp.vangSprite.gameObject.SetActive(true);
					khauTac8Grp.vangSprite.gameObject.SetActive(true);
					khauTac4Grp.costLbl.gameObject.SetActive(true);
					khauTac6Grp.costLbl.gameObject.SetActive(true);
					khauTac8Grp.costLbl.gameObject.SetActive(true);
					
					if(HTTP.Instance.KhauTacResponse != null)
					{
						khauTac4Grp.costLbl.text = HTTP.Instance.KhauTacResponse.CostSkipCoolDown.ToString();
						khauTac6Grp.costLbl.text = HTTP.Instance.KhauTacResponse.CostSkipCoolDown.ToString();
						khauTac8Grp.costLbl.text = HTTP.Instance.KhauTacResponse.CostSkipCoolDown.ToString();
					}					
					labelDungVang.gameObject.SetActive(true);
				}
				else
				{
					khauTac4Grp.vangSprite.gameObject.SetActive(false);
					khauTac6Grp.vangSprite.gameObject.SetActive(false);
					khauTac8Grp.vangSprite.gameObject.SetActive(false);
					khauTac4Grp.costLbl.gameObject.SetActive(false);
					khauTac6Grp.costLbl.gameObject.SetActive(false);
					khauTac8Grp.costLbl.gameObject.SetActive(false);
					labelDungVang.gameObject.SetActive(false);
				}
				timeGrp.SetActive(true);
				// Seconds are rounded up so the label reaches zero only at the battle time. For
				// example, 3661.2 s left becomes 3662 s and shows "01:01:02". Hours come from
				// TotalHours, so a span over a day shows, for example, "25:00:00" rather than
				// wrapping.
				System.TimeSpan shownDuration = System.TimeSpan.FromSeconds(System.Math.Ceiling(timeDuration.TotalSeconds));
				TimeNextBattleLbl.text = string.Format("{0:00}:{1:00}:{2:00}",(int)shownDuration.TotalHours,shownDuration.Minutes,shownDuration.Seconds);
			}
			
			deltaTime = 0.0f;
		}
	}

	public override void OnActive ()
	{
		base.OnActive ();
		// A missing response sends the player to LienMinhForm, and a response with none of the
		// three groups goes to KhauTacForm. Only in the remaining case is the screen filled.
		if(HTTP.Instance.KhauTacResponse == null)
		{
			Gm.ActiveForm = FormName.LienMinhForm;
		}		
		else if(HTTP.Instance.KhauTacResponse.KhauTac4 == null
			&& HTTP.Instance.KhauTacResponse.KhauTac6 == null
			&& HTTP.Instance.KhauTacResponse.KhauTac8 == null)
		{
			Gm.ActiveForm = FormName.KhauTacForm;
		}
		else
		{
			SyncWithNetworkData();
		}
		// The menu group is hidden in every branch and shown again in OnDeactive.
		Gm.menuGroup.SetActive(false);
	}

	public override void OnDeactive ()
	{
		Gm.menuGroup.SetActive(true);
		base.OnDeactive ();
	}

	public void SyncWithNetworkData()
	{
		if(HTTP.Instance.KhauTacResponse != null)
		{
			TichDiemLbl.text = HTTP.Instance.KhauTacResponse.TichDiem.ToString();
			
			// Stores the battle time that Update and the OnDietKhauTac handlers compare with
			// server time.
			timeNextBattle = HTTP.Instance.KhauTacResponse.NextTimeBattle;
			System.DateTime timeNow = HTTP.Instance.UserInfo.GetServerTimeNow();
			System.TimeSpan timeDuration = timeNextBattle - timeNow;
			if(timeNextBattle <= timeNow)
			{
				timeGrp.SetActive(false);
				khauTac4Grp.vangSprite.gameObject.SetActive(false);
				khauTac6Grp.vangSprite.gameObject.SetActive(false);
				khauTac8Grp.vangSprite.gameObject.SetActive(false);
				khauTac4Grp.costLbl.gameObject.SetActive(false);
				khauTac6Grp.costLbl.gameObject.SetActive(false);
				khauTac8Grp.costLbl.gameObject.SetActive(false);
				labelDungVang.gameObject.SetActive(true);
			}
			else
			{				
				timeGrp.SetActive(true);
				if(HTTP.Instance.KhauTacResponse.TimeDietKhauTac < timeNow)
				{
					khauTac4Grp.vangSprite.gameObject.SetActive(true);
					khauTac6Grp.vangSprite.gameObject.SetActive(true);
					khauTac8Grp.vangSprite.gameObject.SetActive(true);					
					khauTac4Grp.costLbl.gameObject.SetActive(true);
					khauTac6Grp.costLbl.gameObject.SetActive(true);					
					khauTac8Grp.costLbl.gameObject.SetActive(true);
					khauTac4Grp.costLbl.text = HTTP.Instance.KhauTacResponse.CostSkipCoolDown.ToString();
					khauTac6Grp.costLbl.text = HTTP.Instance.KhauTacResponse.CostSkipCoolDown.ToString();
					khauTac8Grp.costLbl.text = HTTP.Instance.KhauTacResponse.CostSkipCoolDown.ToString();					
					labelDungVang.gameObject.SetActive(true);
				}
				else
				{
					khauTac4Grp.vangSprite.gameObject.SetActive(false);
					khauTac6Grp.vangSprite.gameObject.SetActive(false);
					khauTac8Grp.vangSprite.gameObject.SetActive(false);
					khauTac4Grp.costLbl.gameObject.SetActive(false);
					khauTac6Grp.costLbl.gameObject.SetActive(false);					
					khauTac8Grp.costLbl.gameObject.SetActive(false);
					labelDungVang.gameObject.SetActive(false);
				}
				System.TimeSpan shownDuration = System.TimeSpan.FromSeconds(System.Math.Ceiling(timeDuration.TotalSeconds));
				TimeNextBattleLbl.text = string.Format("{0:00}:{1:00}:{2:00}",(int)shownDuration.TotalHours,shownDuration.Minutes,shownDuration.Seconds);
			}
			// A group shows only when it is present and its SoConLai is above 0. Otherwise it is
			// hidden, and its labels and portrait are reset to fixed values, so earlier data is
			// not left in them.
			if(HTTP.Instance.KhauTacResponse.KhauTac4 != null 
			   && HTTP.Instance.KhauTacResponse.KhauTac4.SoConLai> 0)
			{
				khauTac4Grp.gameObject.SetActive(true);
				
				khauTac4Grp.SoDoiLbl.text = HTTP.Instance.KhauTacResponse.KhauTac4.SoConLai.ToString();
				khauTac4Grp.TichDiemLbl.text = HTTP.Instance.KhauTacResponse.KhauTac4.DiemThuong.ToString();
				khauTac4Grp.NhanVatDaiDien.Set(HTTP.Instance.KhauTacResponse.KhauTac4.NVDaiDien,false);
			}
			else
			{
				khauTac4Grp.gameObject.SetActive(false);
				khauTac4Grp.SoDoiLbl.text = "0";
				khauTac4Grp.TichDiemLbl.text = "0";
				khauTac4Grp.NhanVatDaiDien.Set("empty",false);
			}
			
			
			if(HTTP.Instance.KhauTacResponse.KhauTac6 != null 
			   && HTTP.Instance.KhauTacResponse.KhauTac6.SoConLai> 0)
			{
				khauTac6Grp.gameObject.SetActive(true);
				
				khauTac6Grp.SoDoiLbl.text = HTTP.Instance.KhauTacResponse.KhauTac6.SoConLai.ToString();
				khauTac6Grp.TichDiemLbl.text = HTTP.Instance.KhauTacResponse.KhauTac6.DiemThuong.ToString();
				khauTac6Grp.NhanVatDaiDien.Set(HTTP.Instance.KhauTacResponse.KhauTac6.NVDaiDien,false);
			}
			else
			{
				khauTac6Grp.gameObject.SetActive(false);
				khauTac6Grp.SoDoiLbl.text = "0";
				khauTac6Grp.TichDiemLbl.text = "0";
				khauTac6Grp.NhanVatDaiDien.Set("empty",false);
			}
			
			
			if(HTTP.Instance.KhauTacResponse.KhauTac8 != null 
			   && HTTP.Instance.KhauTacResponse.KhauTac8.SoConLai> 0)
			{
				khauTac8Grp.gameObject.SetActive(true);
				
				khauTac8Grp.SoDoiLbl.text = HTTP.Instance.KhauTacResponse.KhauTac8.SoConLai.ToString();
				khauTac8Grp.TichDiemLbl.text = HTTP.Instance.KhauTacResponse.KhauTac8.DiemThuong.ToString();
				khauTac8Grp.NhanVatDaiDien.Set(HTTP.Instance.KhauTacResponse.KhauTac8.NVDaiDien,false);
			}
			else
			{
				khauTac8Grp.gameObject.SetActive(false);
				khauTac8Grp.SoDoiLbl.text = "0";
				khauTac8Grp.TichDiemLbl.text = "0";
				khauTac8Grp.NhanVatDaiDien.Set("empty",false);
			}
		}
	}

	void OnBackBtnClick()
	{
		Gm.ActiveForm = FormName.LienMinhForm;
	}

	public void OnDietKhauTac8()
	{
		System.DateTime timeNow = HTTP.Instance.UserInfo.GetServerTimeNow();
		// Once the battle time has passed, the request goes out with last argument 0 and no gold
		// check. Before that, it goes out with 1 only if TimeDietKhauTac has passed and
		// UserInfo.CheckVang accepts CostSkipCoolDown; otherwise nothing is sent.
		if(timeNextBattle <= timeNow)
		{
			HTTP.Instance.DietKhauTac(new HTTP.OnRequest(HTTP.Instance.WaitForDietKhauTac),8,0);
		}
		else if(HTTP.Instance.KhauTacResponse.TimeDietKhauTac <= timeNow
		        && HTTP.Instance.UserInfo.CheckVang(HTTP.Instance.KhauTacResponse.CostSkipCoolDown))
		{
			HTTP.Instance.DietKhauTac(new HTTP.OnRequest(HTTP.Instance.WaitForDietKhauTac),8,1);
		}
	}

	/// <summary>
	/// Same rule as OnDietKhauTac8, with 6 as the group argument.
	/// </summary>
	public void OnDietKhauTac6()
	{
		System.DateTime timeNow = HTTP.Instance.UserInfo.GetServerTimeNow();
		if(timeNextBattle <= timeNow)
		{
			HTTP.Instance.DietKhauTac(new HTTP.OnRequest(HTTP.Instance.WaitForDietKhauTac),6,0);
		}
		else if(HTTP.Instance.KhauTacResponse.TimeDietKhauTac <= timeNow
		        && HTTP.Instance.UserInfo.CheckVang(HTTP.Instance.KhauTacResponse.CostSkipCoolDown))
		{
			HTTP.Instance.DietKhauTac(new HTTP.OnRequest(HTTP.Instance.WaitForDietKhauTac),6,1);
		}
	}

	/// <summary>
	/// Same rule as OnDietKhauTac8, with 4 as the group argument.
	/// </summary>
	public void OnDietKhauTac4()
	{
		System.DateTime timeNow = HTTP.Instance.UserInfo.GetServerTimeNow();
		if(timeNextBattle <= timeNow)
		{
			HTTP.Instance.DietKhauTac(new HTTP.OnRequest(HTTP.Instance.WaitForDietKhauTac),4,0);
		}
		else if(HTTP.Instance.KhauTacResponse.TimeDietKhauTac <= timeNow
		        && HTTP.Instance.UserInfo.CheckVang(HTTP.Instance.KhauTacResponse.CostSkipCoolDown))
		{
			HTTP.Instance.DietKhauTac(new HTTP.OnRequest(HTTP.Instance.WaitForDietKhauTac),4,1);
		}
	}

	void AutoKhauTacClick()
	{
		AutoKhauTacPopup.Create();
	}
}
