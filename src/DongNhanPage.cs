/*
 * Shows the boss-fight entry page, which has two states chosen by server time. Before the start
 * time, grp1 shows the level, the start hour, a live countdown and, when available, the previous
 * fight's top three and last hitter. From the start time on, grp2 shows minutes elapsed since the
 * start. Update re-runs SetGUI once the start has passed.
 */
using UnityEngine;
using System;

public class DongNhanPage : MonoBehaviour
{
	public UILabel Label1;
	public UILabel Label2;
	public UILabel Label3;
	public UILabel Label4;
	public UILabel Label5;
	public UILabel Label6;
	public UILabel StartTime;
	public UILabel TimeToStart;
	public UILabel Level;

	//Hien thi form cho ng choi
	public GameObject grp1;
	//Hien thi form dong nhan/popup
	public GameObject grp2;
	/// <summary>
	/// Start time from the last response, used by Update for the countdown.
	/// </summary>
	DateTime _timeStart = DateTime.Today;
	
	
	float updateInterval = 0.0f;
	public void SetGUI(HTTPDongNhanResponse response)
	{
		int level = response.LevelDongNhan;
		DateTime timeStart = response.TimeStartDongNhan;
		int durationLastBattle = response.DurationLastBattle;
		DateTime serverTime = HTTP.Instance.UserInfo.GetServerTimeNow();
		_timeStart = timeStart;
		
		if (serverTime < timeStart) {
			grp1.gameObject.SetActive(true);
			grp2.gameObject.SetActive(false) ;
			
			if (Level != null) {
				Level.text = level.ToString();
			}
			if (StartTime != null) {
				StartTime.text = timeStart.ToString("HH:mm");
			}
			
			// Get tên người đánh cuối
			if (HTTP.Instance.DongNhanResponse.lastTop10 != null && HTTP.Instance.DongNhanResponse.lastTop10.Count > 0)
			{
				string lastHit = string.Empty;
				var killer = HTTP.Instance.DongNhanResponse.lastTop10.Find(e => e.IsLastHit);
				if (killer != null)
				{
					lastHit = killer.Name;
				}
				
				string hit1 = string.Empty;
				string hit2 = string.Empty;
				string hit3 = string.Empty;								
				if (HTTP.Instance.DongNhanResponse.lastTop10.Count > 0) hit1 = HTTP.Instance.DongNhanResponse.lastTop10[0].Name;
				if (HTTP.Instance.DongNhanResponse.lastTop10.Count > 1) hit2 = HTTP.Instance.DongNhanResponse.lastTop10[1].Name;
				if (HTTP.Instance.DongNhanResponse.lastTop10.Count > 2) hit3 = HTTP.Instance.DongNhanResponse.lastTop10[2].Name;
				
				// The summary line appears only when three top names and a last hitter all exist,
				// so fewer than three entries hides it.
				if (string.IsNullOrEmpty(hit1) || string.IsNullOrEmpty(hit2) || string.IsNullOrEmpty(hit3) || string.IsNullOrEmpty(lastHit)) {
					Label5.gameObject.SetActive(false);
				} else {
					Label5.gameObject.SetActive(true);
					Label5.text = string.Format(Localization.instance.Get("DongNhanPageLabel5"), hit1, hit2, hit3, durationLastBattle, lastHit);
				}
			}
			else
			{
				Label5.gameObject.SetActive(false);
			}
			
			
		} else {
			grp1.gameObject.SetActive(false);
			grp2.gameObject.SetActive(true);
			if (Level != null) {
				Level.text = level.ToString();
			}
			if (Label6 != null) {
				// Whole minutes since the start, for example 20:00 to 20:17:40 gives 17.
				TimeSpan timeDelta = serverTime - _timeStart;
				Label6.text = string.Format(Localization.instance.Get("DongNhanPageLabel6"), (int)timeDelta.TotalMinutes);
			}
		}
	}
	
	private void OnXepHangClick()
	{
		if (HTTP.Instance.DongNhanResponse.lastTop10 != null && HTTP.Instance.DongNhanResponse.lastTop10.Count > 0)
		{
			DongNhanTopPopup.Create(HTTP.Instance.DongNhanResponse.lastTop10);
		}
	}
	
	void Update() 
	{
		if (TimeToStart != null && updateInterval > .5f ) {
			DateTime serverTime = HTTP.Instance.UserInfo.GetServerTimeNow();
			// After the start time, updateInterval is no longer reset here, so SetGUI runs every
			// frame from then on and keeps the elapsed minutes current.
			if (_timeStart < serverTime) {
				SetGUI(HTTP.Instance.DongNhanResponse);
				return;
			} else {
				var timeDelta = _timeStart - serverTime;
				// Hours come from TotalHours, so they can pass 24: 26 h 5 m 3 s shows "26 : 05 :
				// 03".
				TimeToStart.text = string.Format("{0:00} : {1:00} : {2:00}", (int)timeDelta.TotalHours, timeDelta.Minutes, timeDelta.Seconds);
			}	
			updateInterval = 0.0f;
		}
		updateInterval += Time.deltaTime;
	}
	

	void OnThamChienBtnClick()
	{
		GameManager.Instance.ActiveForm = FormName.DongNhanForm;
	}

	private void StartAutoClick()
	{
		AutoDongNhanPopup.Create();
	}
}
