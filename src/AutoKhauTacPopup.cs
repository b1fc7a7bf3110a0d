/*
 * Auto-fights the bandit hunt while any of the three bandit tiers has kills left. Create builds
 * the popup and requests info, and StartAuto starts once TimeDietKhauTac has passed. Before then,
 * Update polls every second. In the last 30 minutes it either re-requests info or, once tier data
 * exists, opens the opponent form once. The StartGame coroutine re-reads the remaining counts on
 * each pass. When the server's next-battle time has passed it fights for free; otherwise it pays
 * CostSkipCoolDown after DELAY_BATTLE seconds. It always targets the highest tier that still has
 * kills left. When all counts reach zero it closes the battle screen and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class AutoKhauTacPopup : MonoBehaviour {
	public static AutoKhauTacPopup instance = null;

	public static void Release()
	{
		if( instance != null )
		{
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
				if(HTTP.Instance.KhauTacResponse.TimeDietKhauTac < HTTP.Instance.UserInfo.GetServerTimeNow())
				{
					StartAutoKhauTac();
				}
				else
				{
					TimeSpan ts = HTTP.Instance.KhauTacResponse.TimeDietKhauTac - HTTP.Instance.UserInfo.GetServerTimeNow();
					// For example, 20 minutes before the start gives TotalMinutes 20, so the check
					// passes; m_showDoiThuKhauTacForm limits opening the form to once.
					if(ts.TotalMinutes <= 30 && !m_showDoiThuKhauTacForm)
					{
						if(HTTP.Instance.KhauTacResponse.KhauTac4 == null
						   && HTTP.Instance.KhauTacResponse.KhauTac6 == null
						   && HTTP.Instance.KhauTacResponse.KhauTac8 == null)
						{
							HTTP.Instance.GetKhauTacAutoInfo(HTTP.Instance.WaitForGetKhauTacAutoInfo);
						}
						else
						{
							m_showDoiThuKhauTacForm = true;
							KhauTacForm khauTacForm = GameManager.Instance.FormDictionary[FormName.KhauTacForm] as KhauTacForm;
							khauTacForm.SyncWithNetworkData();
							khauTacForm.OnDietKhauTacBtnClick();
						}
					}
				}
			}
		}
	}

	public static void Create()
	{
		Release ();
		instance = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("Prefab/GUI/Popup/AutoDietKhauPopup"))).GetComponent<AutoKhauTacPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0, 0, -10);

		HTTP.Instance.GetKhauTacAutoInfo(HTTP.Instance.WaitForGetKhauTacAutoInfo);
	}

	bool m_autoStarted = false;
	bool m_isGetInfo = false;
	bool m_showDoiThuKhauTacForm = false;
	float m_delayRefresh = 0f;
	float m_delayUpdateInfo = 0f;
	/// <summary>
	/// Public, so a value serialized on the prefab replaces 2.5.
	/// </summary>
	public float DELAY_BATTLE = 2.5f;

	public void StartAutoKhauTac()
	{
		// A missing tier counts as zero kills left.
		int numKhauTac4 = HTTP.Instance.KhauTacResponse.KhauTac4 != null ? HTTP.Instance.KhauTacResponse.KhauTac4.SoConLai : 0;
		int numKhauTac6 = HTTP.Instance.KhauTacResponse.KhauTac6 != null ? HTTP.Instance.KhauTacResponse.KhauTac6.SoConLai : 0;
		int numKhauTac8 = HTTP.Instance.KhauTacResponse.KhauTac8 != null ? HTTP.Instance.KhauTacResponse.KhauTac8.SoConLai : 0;
		// With no kills left on any tier the info is refreshed instead, and Update retries on its
		// next one-second tick.
		if(numKhauTac4 <= 0 && numKhauTac6 <= 0 && numKhauTac8 <= 0) 
		{
			HTTP.Instance.GetKhauTacAutoInfo(HTTP.Instance.WaitForGetKhauTacAutoInfo);
			return;
		}
		
		m_autoStarted = true;
		StartCoroutine(StartGame());
	}

	public static void StartAuto()
	{
		instance.m_isGetInfo = true;
		if(HTTP.Instance.KhauTacResponse.TimeDietKhauTac < HTTP.Instance.UserInfo.GetServerTimeNow())
		{
			instance.StartAutoKhauTac();
		}
	}
	
	IEnumerator StartGame()
	{
		Time.timeScale = 1.0f;
		PlayerPrefs.SetInt ("battlespeed", 1);
		
		int numKhauTac4 = HTTP.Instance.KhauTacResponse.KhauTac4 != null ? HTTP.Instance.KhauTacResponse.KhauTac4.SoConLai : 0;
		int numKhauTac6 = HTTP.Instance.KhauTacResponse.KhauTac6 != null ? HTTP.Instance.KhauTacResponse.KhauTac6.SoConLai : 0;
		int numKhauTac8 = HTTP.Instance.KhauTacResponse.KhauTac8 != null ? HTTP.Instance.KhauTacResponse.KhauTac8.SoConLai : 0;
		
		TimeSpan tsNextBattle = new TimeSpan ();
		TimeSpan tsLastBattle = new TimeSpan ();
		
		// Starts at the current time, so the paid branch cannot fire until DELAY_BATTLE seconds
		// after the coroutine starts.
		DateTime lastBattleTime = HTTP.Instance.UserInfo.GetServerTimeNow();
		int costRapidRespawn = HTTP.Instance.KhauTacResponse.CostSkipCoolDown;
		bool thongBaoFree = false;
		while (numKhauTac4 > 0 || numKhauTac6 > 0 || numKhauTac8 > 0)
		{
			numKhauTac4 = HTTP.Instance.KhauTacResponse.KhauTac4 != null ? HTTP.Instance.KhauTacResponse.KhauTac4.SoConLai : 0;
			numKhauTac6 = HTTP.Instance.KhauTacResponse.KhauTac6 != null ? HTTP.Instance.KhauTacResponse.KhauTac6.SoConLai : 0;
			numKhauTac8 = HTTP.Instance.KhauTacResponse.KhauTac8 != null ? HTTP.Instance.KhauTacResponse.KhauTac8.SoConLai : 0;
			
			// The free branch needs the server's next-battle time to have passed. The paid branch
			// runs only while that time is still ahead, more than DELAY_BATTLE seconds have passed
			// since this loop's last attack, and Vang covers the cost.
			tsNextBattle = HTTP.Instance.KhauTacResponse.NextTimeBattle - HTTP.Instance.UserInfo.GetServerTimeNow();
			tsLastBattle = HTTP.Instance.UserInfo.GetServerTimeNow() - lastBattleTime;
			
			if(tsNextBattle.TotalSeconds <= 0)
			{
				// The counts were just refreshed, so this ends the run as soon as the server
				// reports every tier as cleared.
				if(numKhauTac4 <= 0 && numKhauTac6 <= 0 && numKhauTac8 <= 0)
				{
					yield return null;
					break;
				}

				BattleForm form = GameManager.Instance.FormDictionary[FormName.BattleForm] as BattleForm;
				if(form != null && form.environment == BattleForm.EnvironmentBattle.KhauTac)
				{
					form.OnGameFinished();
					DanhSachPhanThuongPopup.Release();
				}
				
				DoiThuKhauTacForm ktform = GameManager.Instance.FormDictionary[FormName.DoiThuKhauTacForm] as DoiThuKhauTacForm;
				if(ktform)
				{
					ktform.SyncWithNetworkData();
					m_waitResponse = true;
					// Picks the highest tier with kills left. With counts 4=2, 6=0 and 8=1 it
					// fights tier 8; once tier 8 reaches 0 it falls to tier 4.
					if(numKhauTac8 > 0) {
						ktform.OnDietKhauTac8();
					}
					else if(numKhauTac6 > 0) {
						ktform.OnDietKhauTac6();
					}
					else {
						ktform.OnDietKhauTac4();
					}

					// Recorded after the request, so the paid-branch gap is measured from this
					// attack.
					lastBattleTime = HTTP.Instance.UserInfo.GetServerTimeNow();
					yield return new WaitForSeconds(DELAY_BATTLE);			
				}
				else
				{
					yield return new WaitForSeconds(0.1f);
				}
			}
			else if(tsLastBattle.TotalSeconds > DELAY_BATTLE
			        && HTTP.Instance.UserInfo.Data.Account.Vang >= costRapidRespawn)
			{
				if(numKhauTac4 <= 0 && numKhauTac6 <= 0 && numKhauTac8 <= 0)
				{
					yield return null;
					break;
				}

				BattleForm form = GameManager.Instance.FormDictionary[FormName.BattleForm] as BattleForm;
				if(form != null && form.environment == BattleForm.EnvironmentBattle.KhauTac)
				{
					form.OnGameFinished();
					DanhSachPhanThuongPopup.Release();
				}
				
				DoiThuKhauTacForm ktform = GameManager.Instance.FormDictionary[FormName.DoiThuKhauTacForm] as DoiThuKhauTacForm;
				if(ktform)
				{
					ktform.SyncWithNetworkData();
					m_waitResponse = true;
					if(numKhauTac8 > 0) {
						ktform.OnDietKhauTac8();
					}
					else if(numKhauTac6 > 0) {
						ktform.OnDietKhauTac6();
					}
					else {
						ktform.OnDietKhauTac4();
					}

					lastBattleTime = HTTP.Instance.UserInfo.GetServerTimeNow();
					yield return new WaitForSeconds(DELAY_BATTLE);			
				}
				else
				{
					yield return new WaitForSeconds(0.1f);
				}
			}
			else if(HTTP.Instance.UserInfo.Data.Account.Vang < costRapidRespawn && thongBaoFree == false)
			{
				thongBaoFree = true;
				MessagePopup.Create("Chưởng môn đã hết KNB, tự động đánh miễn phí");
				yield return new WaitForSeconds(0.1f);
			}
			else
			{
				yield return new WaitForSeconds(0.1f);
			}
		}
		
		// Closes a battle screen still open for this event before the popup destroys itself.
		BattleForm btForm = GameManager.Instance.FormDictionary[FormName.BattleForm] as BattleForm;
		if(btForm != null && btForm.environment == BattleForm.EnvironmentBattle.KhauTac)
		{
			btForm.OnGameFinished();
			DanhSachPhanThuongPopup.Release();
		}
		
		Release();
	}

	bool m_waitResponse = false;
	/// <summary>
	/// Starts WaitBattle, which clears m_waitResponse after DELAY_BATTLE seconds.
	/// </summary>
	public void HasResponse()
	{
		StartCoroutine(WaitBattle());
	}

	IEnumerator WaitBattle()
	{
		yield return new WaitForSeconds(DELAY_BATTLE);	
		m_waitResponse = false;
	}
	
	
	private void EndGame()
	{
		Release();
	}
}
