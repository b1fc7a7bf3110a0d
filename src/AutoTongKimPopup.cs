/*
 * Auto-fights the faction war boss event for as long as the boss is alive. Create builds the popup
 * and requests event info. StartAuto takes the start time from the boss entry whose level range
 * contains the player's level. It requests the event start if play is within the first 15 minutes,
 * and Update checks that same window every second. The StartGame coroutine sends one fight request
 * at a time, gated by m_waitResponse. That flag is cleared when m_delayHoiSinh counts down to
 * zero, either from a 10 s default or from the server's next battle time in HasResponse. When the
 * boss is no longer alive, the coroutine closes the battle screen and destroys the popup.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Globalization;

public class AutoTongKimPopup : MonoBehaviour {
	public static AutoTongKimPopup instance = null;

	/// <summary>
	/// When asked, hands off to the world boss auto-play, but only during server hour 12. The new
	/// popup is a separate singleton, so destroying this one afterwards does not affect it.
	/// </summary>
	public static void Release(bool goToDongNhan = false)
	{
		if( instance != null )
		{
			if(goToDongNhan == true)
			{
				LuyenCongForm lcform = GameManager.Instance.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
				if(lcform != null)
				{
					if(HTTP.Instance.UserInfo.GetServerTimeNow().Hour == 12)
					{
						lcform.GoToDongNhanPage();
						AutoDongNhanPopup.Create();
					}
				}
			}

			GameObject.Destroy(instance.gameObject);
			instance = null;
		}
	}

	private void OnCloseClick()
	{
		Release();
	}

	// Use this for initialization
	void Start () 
	{	
		
	}
	
	// Update is called once per frame
	void Update () 
	{	
		if (m_isGetInfo == true && m_autoStarted == false) {
			m_delayRefresh += Time.deltaTime;
			if (m_delayRefresh >= 1) {
				m_delayRefresh = 0;
				// ts is the start time minus now. The window is TotalMinutes in (-15, 0], so 5
				// minutes after the start gives -5 and starts, while 16 minutes after gives -16
				// and does not.
				TimeSpan ts = instance.m_startTime - HTTP.Instance.UserInfo.GetServerTimeNow();
				if(ts.TotalMinutes <= 0 && ts.TotalMinutes > -15)
				{
					StartAutoTongKim();
				}
			}
		}

		// Counts the retry delay down in seconds; reaching zero lets the coroutine send the next
		// fight request.
		if (m_autoStarted && m_delayHoiSinh > 0) {
			m_delayHoiSinh -= Time.deltaTime;
			if(m_delayHoiSinh <= 0)
			{
				m_waitResponse = false;
			}
		}
	}

	public static void Create()
	{
		Release ();
		instance = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("Prefab/GUI/Popup/AutoTongKimPopup"))).GetComponent<AutoTongKimPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0, 0, -10);

		HTTP.Instance.RequestTongKimAutoInfo(HTTP.Instance.WaitForTongKimAutoInfo);
	}

	bool m_autoStarted = false;
	bool m_isGetInfo = false;
	float m_delayRefresh = 0f;
	float m_delayHoiSinh = 0f;
	public float DELAY_BATTLE = 2.2f;
	/// <summary>
	/// Stays at DateTime's default minimum value if no boss matches the player's level, which puts
	/// ts far below -15 minutes, so auto-play never starts.
	/// </summary>
	private System.DateTime m_startTime = new DateTime();

	public void StartAutoTongKim()
	{
		if (HTTP.Instance.TongKimStartInfoResponse.Boss.State == BossTongKim_.BossTongKimState.Die) 
		{
			HTTP.Instance.RequestTongKimAutoInfo(HTTP.Instance.WaitForTongKimAutoInfo);
			return;
		}

		m_autoStarted = true;
		StartCoroutine(StartGame());
	}

	public static void StartAuto()
	{
		int level = HTTP.Instance.UserInfo.Data.Account.Level;
		// The first boss whose level range includes the player's level wins; the ranges are
		// inclusive at both ends.
		for(int i = 0; i < HTTP.Instance.TongKimInfoResponse.ListBoss.Count; ++i)
		{
			if(level >= HTTP.Instance.TongKimInfoResponse.ListBoss[i].MinLevel
			   && level <= HTTP.Instance.TongKimInfoResponse.ListBoss[i].MaxLevel)
			{
				// Parsed with en-US culture so the date format does not depend on the device's
				// culture setting.
				instance.m_startTime = System.Convert.ToDateTime(HTTP.Instance.TongKimInfoResponse.ListBoss[i].StartTime, new CultureInfo( "en-US" ));
				break;
			}
		}

		instance.m_isGetInfo = true;
		TimeSpan ts = instance.m_startTime - HTTP.Instance.UserInfo.GetServerTimeNow();

		if(ts.TotalMinutes <= 0 && ts.TotalMinutes > -15)
		{
			// Inside the window the event start is requested; outside it, Update keeps checking
			// every second.
			HTTP.Instance.RequestStartTongKim(HTTP.Instance.WaitForStartTongKim);
		}
	}

	IEnumerator StartGame()
	{
		Time.timeScale = 1.0f;
		PlayerPrefs.SetInt ("battlespeed", 1);

		while ( HTTP.Instance.TongKimStartInfoResponse.Boss.State == BossTongKim_.BossTongKimState.Live)
		{
			if(m_waitResponse == false)
			{
				if(HTTP.Instance.TongKimStartInfoResponse.Boss.State == BossTongKim_.BossTongKimState.Die)
				{
					yield return null;
					break;
				}

				BattleForm form = GameManager.Instance.FormDictionary[FormName.BattleForm] as BattleForm;
				if(form != null)
				{
					if(form.environment == BattleForm.EnvironmentBattle.TongKimBoss 
					   || form.environment == BattleForm.EnvironmentBattle.TongKimNguoiChoi)
					{
						form.OnGameFinished();
						DanhSachPhanThuongPopup.Release();
					}
				}

				TongKimForm tkform = GameManager.Instance.FormDictionary[FormName.TongKimForm] as TongKimForm;
				if(tkform)
				{
					m_waitResponse = true;
					
					// Counts the non-null entries among the first three ListCuu positions.
					// Random.Range with int arguments excludes its maximum, so two entries give
					// index 0 or 1. With no entries the range is (0, 0), which returns 0.
					int randIndex = 0;
					if(HTTP.Instance.TongKimStartInfoResponse.ListCuu.Count > 0
					   && HTTP.Instance.TongKimStartInfoResponse.ListCuu[0] != null)
					{
						randIndex++;
					}
					if(HTTP.Instance.TongKimStartInfoResponse.ListCuu.Count > 1
					   && HTTP.Instance.TongKimStartInfoResponse.ListCuu[1] != null)
					{
						randIndex++;
					}
					if(HTTP.Instance.TongKimStartInfoResponse.ListCuu.Count > 2
					   && HTTP.Instance.TongKimStartInfoResponse.ListCuu[2] != null)
					{
						randIndex++;
					}
					tkform.RequestChienDau (UnityEngine.Random.Range(0, randIndex));
					// Sets a 10 s fallback so fighting resumes even without a response;
					// HasResponse may replace this value.
					m_delayHoiSinh = 10f;
					yield return new WaitForSeconds(DELAY_BATTLE);			
				}
				else
				{
					yield return new WaitForSeconds(0.1f);
				}
			}
			else
			{
				yield return new WaitForSeconds(0.1f);
			}
		}

		BattleForm btForm = GameManager.Instance.FormDictionary[FormName.BattleForm] as BattleForm;
		if(btForm != null)
		{
			if(btForm.environment == BattleForm.EnvironmentBattle.TongKimBoss 
			   || btForm.environment == BattleForm.EnvironmentBattle.TongKimNguoiChoi)
			{
				btForm.OnGameFinished();
				DanhSachPhanThuongPopup.Release();
			}
		}

		Release();
	}

	bool m_waitResponse = false;

	public void HasResponse(HTTPChienDauTongKimResponse response)
	{
		// NextTimeBattle is used as seconds, because Update subtracts frame time from it.
		m_delayHoiSinh = response.NextTimeBattle;
		if(m_delayHoiSinh <= 0)
		{
			m_waitResponse = false;
		}
	}
	
	private void EndGame()
	{
		Release();
	}
}
