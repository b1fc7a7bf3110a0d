/*
 * Keeps auto-joining the world boss event until the boss's health reaches zero. Create builds the
 * popup and requests event info. StartAuto marks the info as received and starts at once if the
 * start time has passed; otherwise Update checks again once a second. The StartGame coroutine
 * polls the shared DongNhanResponse. It attacks for free after the configured cooldown, or pays
 * for a rapid respawn once 5.2 s have passed since the last battle. When health is gone, it closes
 * the battle screens, returns to LuyenCongForm, shows the last top list if there is one, and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class AutoDongNhanPopup : MonoBehaviour {
	public static AutoDongNhanPopup instance = null;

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
		// Polls once a second by summing frame times, and only until the coroutine has been
		// started.
		if (m_isGetInfo == true && m_autoStarted == false) {
			m_delayRefresh += Time.deltaTime;
			if (m_delayRefresh >= 1) {
				m_delayRefresh = 0;
				if(HTTP.Instance.DongNhanResponse.TimeStartDongNhan < HTTP.Instance.UserInfo.GetServerTimeNow())
				{
					StartAutoDongNhan();
				}
			}
		}
	}

	public static void Create()
	{
		Release ();
		instance = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("Prefab/GUI/Popup/AutoDongNhanPopup"))).GetComponent<AutoDongNhanPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0, 0, -10);

		HTTP.Instance.GetDongNhanInfoAuto(HTTP.Instance.WaitForGetDongNhanInfoAuto);
	}

	bool m_autoStarted = false;
	bool m_isGetInfo = false;
	float m_delayRefresh = 0f;
	private const float DELAY_BATTLE = 5.2f;

	public void StartAutoDongNhan()
	{
		// If the boss has no health left, the info is requested again. m_autoStarted stays false,
		// so Update retries on its next one-second tick.
		if (HTTP.Instance.DongNhanResponse.MauDongNhan <= 0) 
		{
			HTTP.Instance.GetDongNhanInfoAuto(HTTP.Instance.WaitForGetDongNhanInfoAuto);
			return;
		}

		m_autoStarted = true;
		StartCoroutine(StartGame());
	}

	public static void StartAuto()
	{
		instance.m_isGetInfo = true;
		if(HTTP.Instance.DongNhanResponse.TimeStartDongNhan < HTTP.Instance.UserInfo.GetServerTimeNow())
		{
			instance.StartAutoDongNhan();
		}
	}

	IEnumerator StartGame()
	{
		// Forces normal speed for automated battles and stores the speed setting as 1.
		Time.timeScale = 1.0f;
		PlayerPrefs.SetInt ("battlespeed", 1);

		long mauDongNhan = HTTP.Instance.DongNhanResponse.MauDongNhan;
		TimeSpan ts = new TimeSpan ();
		string key = Convert.ToString (HTTPDanhDongNhanRequest.RespawnEnum.RapidRespawn);
		bool thongBaoFree = false;
		// The cost is looked up by the enum's name as the key. With no cost table it is 0, so the
		// gold test reduces to Vang >= 0.
		int costRapidRespawn = HTTP.Instance.DongNhanResponse.CostRespawn != null ? HTTP.Instance.DongNhanResponse.CostRespawn [key] : 0;

		while ( mauDongNhan > 0 )
		{
			// Re-read on every pass because server responses update DongNhanResponse while the
			// coroutine waits.
			mauDongNhan = HTTP.Instance.DongNhanResponse.MauDongNhan;
			if(mauDongNhan <= 0)
			{
				yield return null;
				break;
			}

			// Measures the time since the last battle. If the cooldown were 60 s, a gap of 70 s
			// gives a free attack, a gap of 10 s with enough Vang gives a paid rapid respawn, and
			// a gap of 3 s just waits 0.05 s.
			ts = HTTP.Instance.UserInfo.GetServerTimeNow() - HTTP.Instance.DongNhanResponse.LastBattleTime;
			if( ts > ConfigManager.TimeBetweenDongNhanBattle )
			{
				BattleForm form = GameManager.Instance.FormDictionary[FormName.BattleForm] as BattleForm;
				// Closes a leftover battle screen from this event before starting the next attack.
				if(form != null && form.environment == BattleForm.EnvironmentBattle.DongNhan)
				{
					form.OnGameFinished();
					DanhSachPhanThuongPopup.Release();
				}
				if(DanhHieuPopup.instance != null)
				{
					DanhHieuPopup.Release();
				}

				DongNhanForm dnform = GameManager.Instance.FormDictionary[FormName.DongNhanForm] as DongNhanForm;
				if(dnform)
				{
					dnform.OnPhaTranBtnClick();
					// Waits 5.2 s after each attack so the next one is not sent while the battle
					// is still starting.
					yield return new WaitForSeconds(DELAY_BATTLE);			
				}
				else
				{
					yield return new WaitForSeconds(0.05f);
				}
			}
			else if(ts.TotalSeconds > DELAY_BATTLE && HTTP.Instance.UserInfo.Data.Account.Vang >= costRapidRespawn)
			{
				BattleForm form = GameManager.Instance.FormDictionary[FormName.BattleForm] as BattleForm;
				if(form && form.environment == BattleForm.EnvironmentBattle.DongNhan)
				{
					form.OnGameFinished();
					DanhSachPhanThuongPopup.Release();
				}
				if(DanhHieuPopup.instance != null)
				{
					DanhHieuPopup.Release();
				}

				DongNhanForm dnform = GameManager.Instance.FormDictionary[FormName.DongNhanForm] as DongNhanForm;
				if(dnform)
				{
					dnform.OnRapidRespawnBtnClick();
					yield return new WaitForSeconds(DELAY_BATTLE);			
				}
				else
				{
					yield return new WaitForSeconds(0.05f);
				}
			}
			else if(HTTP.Instance.UserInfo.Data.Account.Vang < costRapidRespawn && thongBaoFree == false)
			{
				thongBaoFree = true;
				MessagePopup.Create("Chưởng môn đã hết KNB, tự động đánh miễn phí ("
					+ConfigManager.TimeBetweenDongNhanBattle.TotalSeconds+ " giây một lần)");

				yield return new WaitForSeconds(0.05f);
			}
			else
			{
				yield return new WaitForSeconds(0.05f);
			}
		}
		yield return null;

		// Cleanup after the loop: closes any battle still open for this event, shows LuyenCongForm
		// and refreshes its event page.
		BattleForm battleForm = GameManager.Instance.FormDictionary[FormName.BattleForm] as BattleForm;
		if(battleForm && battleForm.environment == BattleForm.EnvironmentBattle.DongNhan)
		{
			battleForm.OnGameFinished();
			DanhSachPhanThuongPopup.Release();
		}
		if(DanhHieuPopup.instance != null)
		{
			DanhHieuPopup.Release();
		}

		if (GameManager.Instance.ActiveForm != FormName.LuyenCongForm) 
		{
			GameManager.Instance.ActiveForm = FormName.LuyenCongForm;
		}

		LuyenCongForm lcform = GameManager.Instance.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
		if(lcform != null)
		{
			lcform.UpdateDongNhanPage(HTTP.Instance.DongNhanResponse);

		}
		if(HTTP.Instance.DongNhanResponse.lastTop10 != null && HTTP.Instance.DongNhanResponse.lastTop10.Count > 0)
		{
			DongNhanTopPopup.Create(HTTP.Instance.DongNhanResponse.lastTop10);
		}

		Release();
	}
}
