/*
 * Drives the boss-fight screen from the server's latest fight response. SetGUI copies that
 * response into labels, buttons, costs and the boss health bar, and also merges the server's list
 * of recent hits into a local playback queue. Update polls every half second to count down to the
 * next allowed attack, and plays at most one queued hit every two seconds as a flying avatar, a
 * boss shake, a damage number and a four-line log. The highest hit id seen is sent back with every
 * attack request.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Collections.Generic;

public class DongNhanForm : BaseForm 
{
	public UILabel LuotDanh;
	public UILabel TotalThuongTon;
	public UILabel WaitTime;
	public UILabel CostBuffAttack;
	public UILabel CostRespawn;
	public UILabel QueueHitLabel;
	public UILabel LabelDonVi;
	
	//Top Mon Phai
	public UILabel NameTopMonPhai;
	public UILabel LevelTopMonPhai;
	public UILabel ThuongTonTopMonPhai;

		
	public GameObject ChienBtnGrp;
	public GameObject WaitBtnGrp;
	public GameObject BuffAttackGrp;
	
	//Mau Dong Nhan Gui
	public MauBossProgressBar MauDongNhan;
	public GameObject AvatarThieuThanPrefab;
	public Transform[] startAvatarPos;
	public Transform targetPos;

	public UISprite DongNhanSprite;
	public UILabel ThuongTonLabel;
	
	
	/// <summary>
	/// Last battle time from the response plus the configured gap between battles; Update counts
	/// down to this.
	/// </summary>
	private DateTime nextBattleTime;
	/// <summary>
	/// Hits still waiting to be animated, in ascending id order.
	/// </summary>
	private Queue<HTTPDongNhanResponse.DongNhanQuanAnhHit> queueHits;
	/// <summary>
	/// Id of the newest hit received from the server, or -1 when the server list was empty; passed
	/// with every attack request.
	/// </summary>
	private int queueMaxId = -1;
	/// <summary>
	/// Id of the newest hit already animated; hits at or below it are never queued again.
	/// </summary>
	private int lastPlayHitId = -1;
	private int costRapidRespawn;
	private int costRapidRespawnAndBuffAttack;
	private float updateInterval = 0.0f;
	private float updateHitInterval = 0.0f;
	/// <summary>
	/// Rolling log of the last four hit lines shown in QueueHitLabel.
	/// </summary>
	private Queue<string> logsHits = new Queue<string>();
	/// <summary>
	/// Bumped by each damage animation so only the newest one hides the shared label.
	/// </summary>
	private int thuongTonSeq = 0;
	
	public override void OnActive ()
	{
		base.OnActive ();
		Gm.menuGroup.SetActive(false);
		SyncWithNetworkData();
	}
	
	/// <summary>
	/// Flying avatars still on screen are destroyed before leaving, and the menu group hidden in
	/// OnActive is shown again.
	/// </summary>
	public override void OnDeactive ()
	{
		AvatarThieuThan[] avatars = GetComponentsInChildren<AvatarThieuThan> ();
		foreach (var item in avatars) {
			Destroy(item.gameObject);
		}
		
		base.OnDeactive ();
		Gm.menuGroup.SetActive(true);
	}
	
	public void SyncWithNetworkData()
	{
		HTTPDongNhanResponse data = HTTP.Instance.DongNhanResponse;
		SetGUI(data);
	}
	
	/// <summary>
	/// Costs keep their previous values when the response has no matching key, and the top-hit
	/// labels keep theirs when TopHits is null.
	/// </summary>
	public void SetGUI(HTTPDongNhanResponse response)
	{
		DateTime serverTime = HTTP.Instance.UserInfo.GetServerTimeNow ();
		var dongNhanBattleDelta = ConfigManager.TimeBetweenDongNhanBattle;
		nextBattleTime = response.LastBattleTime + dongNhanBattleDelta;
		
		// A strictly earlier next-battle time shows the attack buttons; otherwise the wait group
		// with its countdown is shown.
		if (nextBattleTime < serverTime) {
			WaitBtnGrp.SetActive(false);
			ChienBtnGrp.SetActive(true);
		} else{
			WaitBtnGrp.SetActive(true);
			ChienBtnGrp.SetActive(false);
		}
		
		if (response.LuotDanh > 0) {
			LuotDanh.gameObject.SetActive (true);
			LuotDanh.text = string.Format (Localization.instance.Get("DongNhanFormLabel1"), response.LuotDanh);
			TotalThuongTon.gameObject.SetActive (true);
			TotalThuongTon.text = response.TotalThuongTon.ToString ();
			LabelDonVi.gameObject.SetActive (true);
		} else {
			LuotDanh.gameObject.SetActive (false);
			TotalThuongTon.gameObject.SetActive (false);
			LabelDonVi.gameObject.SetActive (false);
		}
		
		// Costs are keyed by the enum member's name as text.
		string costRespawnAndBuffKey = Convert.ToString(HTTPDanhDongNhanRequest.RespawnEnum.RespawnAndBuffUpAttack);
		if (response.CostRespawn != null && response.CostRespawn.ContainsKey(costRespawnAndBuffKey)) {
			costRapidRespawnAndBuffAttack = response.CostRespawn[costRespawnAndBuffKey];
			CostBuffAttack.text = costRapidRespawnAndBuffAttack.ToString();
		}
		
		string costRespawnKey = Convert.ToString(HTTPDanhDongNhanRequest.RespawnEnum.RapidRespawn);
		if (response.CostRespawn != null && response.CostRespawn.ContainsKey(costRespawnKey)) {
			costRapidRespawn = response.CostRespawn[costRespawnKey];
			CostRespawn.text = costRapidRespawn.ToString();
		}
		
		//SetTopLastHitGUI
		if (response.TopHits != null) {
			NameTopMonPhai.text = response.TopHits.Name;
			LevelTopMonPhai.text = response.TopHits.Level.ToString();
			ThuongTonTopMonPhai.text = response.TopHits.TotalThuongTon.ToString();
		}
		
		//Sync queue
		int queueCnt = response.QueueHits.Count;
		if (queueCnt < 1) {
			queueMaxId = -1;
		} else {
			int maxId = response.QueueHits[queueCnt - 1].Id;
			if (maxId > queueMaxId) {
				queueHits = new Queue<HTTPDongNhanResponse.DongNhanQuanAnhHit>(response.QueueHits.FindAll(hit => hit.Id > lastPlayHitId));
				queueMaxId = maxId;
			}
		}
		
		if (response.MauDongNhanOrig > 0) {
			// Remaining health over starting health, for example 250 / 1000 gives 0.25; a zero
			// starting value shows a full bar instead.
			float val = Mathf.Clamp01((float)response.MauDongNhan / response.MauDongNhanOrig);
			MauDongNhan.SetProgress(val);
		} else {
			MauDongNhan.SetProgress(1.0f);
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		// The countdown runs only every half second.
		if (updateInterval > 0.5f) {
			DateTime serverTime = HTTP.Instance.UserInfo.GetServerTimeNow ();
			var nextBattleTimeDelta = nextBattleTime - serverTime;
			if (WaitTime.gameObject.activeInHierarchy) {
				// Once the wait is over, SetGUI swaps in the attack buttons; returning early skips
				// the timer reset and the hit playback for this frame.
				if (nextBattleTimeDelta.TotalSeconds <= 0) {
					SetGUI (HTTP.Instance.DongNhanResponse);
					return;
				} else {
					WaitTime.text = string.Format (Localization.instance.Get ("DongNhanFormWaitLabel"), (int)nextBattleTimeDelta.TotalSeconds);
				}
			}
			updateInterval = 0f;
		}
		updateInterval += Time.deltaTime;
		
		// One hit plays at most every two seconds, and only while newer hits than the last played
		// one exist.
		if (queueHits != null && queueHits.Count > 0 && queueMaxId > lastPlayHitId && updateHitInterval > 2.0f) {
			var firstHitAction = queueHits.Dequeue();
			lastPlayHitId = firstHitAction.Id;
			StartCoroutine(thieuThanLaoVaoLua(firstHitAction.Leader, firstHitAction.ThuongTon));
			logsHits.Enqueue(string.Format(Localization.instance.Get("DongNhanFormLogLine"), firstHitAction.Name, firstHitAction.HitCount, firstHitAction.TotalThuongTon));
			if (logsHits.Count > 4) {
				logsHits.Dequeue();
			}
			var logLines = new StringBuilder();
			foreach (var item in logsHits) {
				logLines.AppendLine(item);
			}
			QueueHitLabel.text = logLines.ToString();
			updateHitInterval = 0.0f;
		}
		updateHitInterval += Time.deltaTime;
		
	}
	
	/// <summary>
	/// Flies an avatar from a random start point to the boss in 0.5 s, then shakes the boss, breaks
	/// the avatar, shows the damage and destroys the avatar one second later.
	/// </summary>
	IEnumerator thieuThanLaoVaoLua(string nvCode, long thuongTon) {
		int iPos = UnityEngine.Random.Range(0, startAvatarPos.Length);
		Transform startPos = startAvatarPos[iPos];
		GameObject avatarGo = Instantiate (AvatarThieuThanPrefab) as GameObject;
		avatarGo.transform.parent = startPos.parent;
		avatarGo.transform.localScale = Vector3.one;
		avatarGo.transform.position = startPos.position;
		AvatarThieuThan avatar = avatarGo.GetComponent<AvatarThieuThan>();
		avatar.SetAvatar(nvCode);
		
		TweenPosition.Begin (avatarGo, .5f, targetPos.localPosition);
		
		yield return new WaitForSeconds (.5f);
		
		StartCoroutine (DongNhanDinhDon (0.2f));
		avatar.Break (0.8f);
		StartCoroutine (ThuongTonCoroutine (.5f, thuongTon));
		Destroy (avatarGo, 1f);
	}
	
	/// <summary>
	/// Shrinks the boss sprite to 90% over half the duration, then plays the same tween backwards
	/// to restore it; with 0.2 s that is 0.1 s each way.
	/// </summary>
	IEnumerator DongNhanDinhDon(float duration) {
		Vector3 scale = new Vector3(DongNhanSprite.transform.localScale.x * 0.9f, DongNhanSprite.transform.localScale.y * 0.9f, DongNhanSprite.transform.localScale.z);
		TweenScale ts = TweenScale.Begin(DongNhanSprite.gameObject, duration /2.0f, scale);
		yield return new WaitForSeconds(duration /2.0f);
		ts.Play(false);
	}
	
	/// <summary>
	/// Counts the damage label up from half to the full value at 16 steps per second. With duration
	/// 0.5 there are 8 frames and 7 loop steps: for 1600 the label shows 800, 900 … 1400, then
	/// 1600. After about 2.5 more seconds the label hides unless a newer animation has started.
	/// </summary>
	IEnumerator ThuongTonCoroutine(float duration, long thuongTon) {
		int seq = ++thuongTonSeq;
		ThuongTonLabel.gameObject.SetActive(true);
		float FPS = 16.0f;
		int numFrame = Mathf.FloorToInt (duration * FPS);
		for (int i = 0; i < numFrame - 1; i++)
		{
			long tt = (long)(thuongTon / 2.0f  + (float)i * (float)thuongTon / 2.0f / numFrame);
			ThuongTonLabel.text = string.Format("- {0}", tt);
			yield return new WaitForSeconds(1.0f/FPS);
		}
		ThuongTonLabel.text = string.Format("- {0}", thuongTon);
		yield return new WaitForSeconds(1.0f/FPS + 1.5f);
		
		yield return new WaitForSeconds(1.0f);
		if (seq == thuongTonSeq) {
			ThuongTonLabel.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Returns to the training form and opens its fight page with the current response.
	/// </summary>
	void OnBackButton()
	{
		//change form
		Gm.ActiveForm = FormName.LuyenCongForm;
		var luyenCongForm = Gm.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
		luyenCongForm.GoToDongNhanPage();
		luyenCongForm.UpdateDongNhanPage(HTTP.Instance.DongNhanResponse);
	}
	public void OnPhaTranBtnClick()
	{
		//Normal
		HTTP.Instance.DanhDongNhan(HTTP.Instance.WaitForDanhDongNhan, HTTPDanhDongNhanRequest.RespawnEnum.Norm, queueMaxId);
	}
	
	public void OnRapidRespawnBtnClick()
	{
		// No request is sent when CheckVang returns false for the rapid-respawn cost.
		if (!HTTP.Instance.UserInfo.CheckVang(costRapidRespawn))
		{
			return;
		}
		HTTP.Instance.DanhDongNhan(HTTP.Instance.WaitForDanhDongNhan, HTTPDanhDongNhanRequest.RespawnEnum.RapidRespawn, queueMaxId);
	}
	
	public void OnRespawnAndBuffAttackBtnClick()
	{
		if (!HTTP.Instance.UserInfo.CheckVang(costRapidRespawnAndBuffAttack))
		{
			return;
		}
		HTTP.Instance.DanhDongNhan(HTTP.Instance.WaitForDanhDongNhan, HTTPDanhDongNhanRequest.RespawnEnum.RespawnAndBuffUpAttack, queueMaxId);
	}

	private void StartAutoClick()
	{
		AutoDongNhanPopup.Create();
	}
}
