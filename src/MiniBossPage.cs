/*
 * Shows a mini-boss fight from each HTTPMiniBossResponse passed to SetGUI: while the boss has
 * health (MauBossOrig > 0) grp1 shows health, countdown and a live hit log; otherwise grp2 shows
 * the last fight's summary and up to five ranked players. Update refreshes the countdown and
 * battle button every half second against server time, and every 1.2 seconds plays one queued hit
 * into a rolling four-line log. SetGUI fills queueHits and queueMaxId, Update consumes hits and
 * advances lastPlayHitId, and OnChienBtnClick sends queueMaxId with the attack request, so these
 * three fields are shared state between the methods.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System;
using System.Collections.Generic;

public class MiniBossPage : MonoBehaviour {

	/// <summary>
	/// Row containers for ranks 0 to 4, matched by index to the top0 to top4 label sets.
	/// </summary>
	public GameObject[] topsList = new GameObject[5];

	public GameObject grp1, grp2;
	
	public UITexture bossAvatar;

	public MauBossProgressBar MauBoss;
	
	/// <summary>
	/// Written by SetGUI and compared with server time in Update; at its default (MinValue) the
	/// battle button shows.
	/// </summary>
	DateTime nextBattleTime;

	/// <summary>
	/// Stays null until a live-boss response arrives with hits newer than any seen so far, and is
	/// then replaced as a whole.
	/// </summary>
	Queue<HTTPMiniBossResponse.MiniBossHit> queueHits;

	/// <summary>
	/// Rolling log text; trimmed to the four newest lines.
	/// </summary>
	Queue<string> logsHits = new Queue<string>();

	/// <summary>
	/// Id of the newest hit in the latest response, or -1 when that response had no hits.
	/// </summary>
	int queueMaxId = -1;

	public UILabel curTop1Name, curTop1Level, curTop1SatThuong, QueueHitLabel;

	public UILabel TotalThuongTon;

	public UILabel WaitTime;

	public GameObject battleBtn;

	public UILabel lastBattleLbl;

	public UILabel top0Name;
	public UILabel top0Level;
	public UILabel top0SatThuong;

	public UILabel top1Name;
	public UILabel top1Level;
	public UILabel top1SatThuong;

	public UILabel top2Name;
	public UILabel top2Level;
	public UILabel top2SatThuong;

	public UILabel top3Name;
	public UILabel top3Level;
	public UILabel top3SatThuong;

	public UILabel top4Name;
	public UILabel top4Level;
	public UILabel top4SatThuong;

	float updateInterval = 0.0F;
	float updateHitInterval = 0.0F;

	/// <summary>
	/// Id of the last hit written to the log; used to filter already-played hits out of new
	/// responses.
	/// </summary>
	int lastPlayHitId = -1;

	// Update is called once per frame
	void Update () {
		updateInterval += Time.deltaTime;
		// Throttles the countdown to about twice a second instead of every frame.
		if (updateInterval > 0.5f)
		{
			DateTime now = HTTP.Instance.UserInfo.GetServerTimeNow();
			if (nextBattleTime <= now)
			{
				WaitTime.gameObject.SetActive(false);
				battleBtn.gameObject.SetActive(true);
			}
			else
			{
				WaitTime.gameObject.SetActive(true);
				battleBtn.gameObject.SetActive(false);
				TimeSpan timePass = nextBattleTime - now;
				// The seconds are rounded up and padded to two digits: 12.3 seconds left shows 13,
				// and 4.0 shows 04.
				WaitTime.text = string.Format("Đợi {0:00} giây", Mathf.CeilToInt((float)timePass.TotalSeconds));
			}

			updateInterval = 0f;
		}


		updateHitInterval += Time.deltaTime;

		//chạy ở đây vì lý do boss chết, anim ngưng chạy, nên k thể chạy tiếp được
		if (queueHits != null && queueHits.Count > 0 && queueMaxId > lastPlayHitId && updateHitInterval > 1.2f)
		{
			HTTPMiniBossResponse.MiniBossHit hit = queueHits.Dequeue();
			lastPlayHitId = hit.Id;
			logsHits.Enqueue( string.Format(Localization.instance.Get("DongNhanFormLogLine"), hit.Name, hit.HitCount, hit.TotalThuongTon ));
			if (logsHits.Count > 4)
			{
				logsHits.Dequeue();
			}

			StringBuilder sbLog = new StringBuilder();
			foreach (string log in logsHits)
			{
				sbLog.AppendLine(log);
			}
			
			QueueHitLabel.text = sbLog.ToString();
			
			// The timer resets only when a hit plays; after an idle spell it has already passed
			// 1.2, so the next hit shows at once.
			updateHitInterval = 0f;
		}

	}

	public void SetGUI(HTTPMiniBossResponse response)
	{
		// Uses server time, not device time, so the countdown matches the server's NextBattleTime.
		DateTime now = HTTP.Instance.UserInfo.GetServerTimeNow();
		nextBattleTime = response.NextBattleTime;
		if (response.MauBossOrig > 0)
		{
			grp1.gameObject.SetActive(true);
			grp2.gameObject.SetActive(false);
			// Builds the avatar path from BossName; if no such resource exists the cast yields
			// null and the texture is cleared.
			bossAvatar.mainTexture = Resources.Load("Textures/NhanVatAvatarTo/" + response.BossName + "_ava_to") as Texture;

			// Same rule as in Update, applied at once so the UI is correct before the next
			// half-second tick.
			if (nextBattleTime > now)
			{
				TimeSpan timePass = nextBattleTime - now;
				WaitTime.gameObject.SetActive (true);
				battleBtn.gameObject.SetActive(false);
				WaitTime.text = string.Format("Đợi {0:00} giây", Mathf.CeilToInt((float)timePass.TotalSeconds));
			}
			else
			{
				WaitTime.gameObject.SetActive (false);
				battleBtn.gameObject.SetActive(true);
			}

			// When TopHits1 is null, the previous leader's labels stay as they were.
			if (response.TopHits1 != null)
			{
				curTop1Name.text = string.Format("1.{0}", response.TopHits1.Name);
				curTop1Level.text = response.TopHits1.Level.ToString();
				curTop1SatThuong.text = response.TopHits1.TotalThuongTon.ToString();
			}

			int queueSize = response.QueueHits.Count;
			if (queueSize > 0)
			{
				// Treats the last entry as the newest, so QueueHits is expected in ascending Id
				// order.
				int newMaxId = response.QueueHits[queueSize - 1].Id;
				if (newMaxId > queueMaxId)
				{
					//xu ly newest hit, gan vao queue, thu tu queue cu ra thi hit rat de
					queueHits = new Queue<HTTPMiniBossResponse.MiniBossHit> ( response.QueueHits.FindAll(queuedHit => queuedHit.Id > lastPlayHitId));
					queueMaxId = newMaxId;
				}
			}
			else
			{
				queueMaxId = -1;
			}
		
			if (response.MauBossOrig > 0)
			{
				// For example, MauBoss 250 of MauBossOrig 1000 gives 0.25; Clamp01 keeps values
				// outside 0 to 1 from reaching the bar.
				float percent = Mathf.Clamp01((float)response.MauBoss / (float)response.MauBossOrig);
				MauBoss.SetProgress(percent);
			}
			else
			{
				MauBoss.SetProgress(1.0f);
			}

			TotalThuongTon.text = response.TotalThuongTon.ToString();

		}
		else
		{
			grp1.gameObject.SetActive(false);
			grp2.gameObject.SetActive(true);

			// LastMiniBoss at DateTime.MinValue is read as no earlier boss, and the else branch
			// then shows the not-yet-appeared text.
			if (response.LastMiniBoss > DateTime.MinValue && response.lastTop10 != null && response.lastTop10.Count > 0)
			{
				//neu boss xuat hien
				HTTPMiniBossResponse.MonPhaiTop phatHien = null;
				HTTPMiniBossResponse.MonPhaiTop lastHit = null;

				// If several entries carry the same flag, the later one in the list wins.
				for (int j=0;j< response.lastTop10.Count;j++)
				{
					if (response.lastTop10[j].IsPhatHien)
					{
						phatHien = response.lastTop10[j];
					}

					if (response.lastTop10[j].IsLastHit)
					{
						lastHit = response.lastTop10[j];
					}
				}
				if (phatHien != null)
				{
					lastBattleLbl.gameObject.SetActive (true);
					if (lastHit != null)
					{
						// The [fefe00]...[-] tags colour the names in the label, and the time
						// prints as two-digit hour and minute.
						lastBattleLbl.text = string.Format("{0:00}:{1:00} boss xuất hiện. [fefe00]{2}[-] vô tình phát hiện và truy kích đầu tiên. Sau cùng [fefe00]{3}[-] đã may mắn giết được Boss.", response.LastMiniBoss.Hour, response.LastMiniBoss.Minute, phatHien.Name, lastHit.Name);
					}
					else
					{
						lastBattleLbl.text = string.Format("{0:00}:{1:00} boss xuất hiện. [fefe00]{2}[-] vô tình phát hiện và truy kích đầu tiên.", response.LastMiniBoss.Hour, response.LastMiniBoss.Minute, phatHien.Name);
					}
					
				}
				else
				{
					lastBattleLbl.gameObject.SetActive (false);
				}
				
				// Each of the five rank blocks has the same shape: the title prefers the last-hit
				// marker, then the discoverer marker, then the plain rank, and rows beyond the
				// list's length are hidden.
				if (0 < response.lastTop10.Count)
				{
					//first top
					topsList[0].SetActive(true);
					string title = "[ac0101]Top 1.[-]\n";
					if (response.lastTop10[0].IsLastHit)
					{
						title = "[ac0101]Truy sát cuối.[-]\n";
					}
					else if (response.lastTop10[0].IsPhatHien)
					{
						title = "[ac0101]Phát Hiện.[-]\n";
					}
					
					top0Name.text = title + response.lastTop10[0].Name;
					top0Level.text = response.lastTop10[0].Level.ToString();
					top0SatThuong.text = response.lastTop10[0].TotalThuongTon.ToString();
				}
				else
				{
					topsList[0].SetActive(false);
				}
				
				if (1 < response.lastTop10.Count)
				{
					//second top
					topsList[1].SetActive(true);
					string title = "[ac0101]Top 2.[-]\n";
					if (response.lastTop10[1].IsLastHit)
					{
						title = "[ac0101]Truy sát cuối.[-]\n";
					}
					else if (response.lastTop10[1].IsPhatHien)
					{
						title = "[ac0101]Phát Hiện.[-]\n";
					}
					
					top1Name.text = title + response.lastTop10[1].Name;
					top1Level.text = response.lastTop10[1].Level.ToString();
					top1SatThuong.text = response.lastTop10[1].TotalThuongTon.ToString();
				}
				else
				{
					topsList[1].SetActive(false);
				}
				
				if (2 < response.lastTop10.Count)
				{
					//Top3
					topsList[2].SetActive(true);
					
					string title = "[ac0101]Top 3.[-]\n";
					if (response.lastTop10[2].IsLastHit)
					{
						title = "[ac0101]Truy sát cuối.[-]\n";
					}
					else if (response.lastTop10[2].IsPhatHien)
					{
						title = "[ac0101]Phát Hiện.[-]\n";
					}
					
					top2Name.text = title + response.lastTop10[2].Name;
					top2Level.text = response.lastTop10[2].Level.ToString();
					top2SatThuong.text = response.lastTop10[2].TotalThuongTon.ToString();
				}
				else
				{
					topsList[2].SetActive(false);
				}
				
				if (3 < response.lastTop10.Count)
				{
					//Top4
					topsList[3].SetActive(true);
					string title = "[ac0101]Top 4.[-]\n";
					if (response.lastTop10[3].IsLastHit)
					{
						title = "[ac0101]Truy sát cuối.[-]\n";
					}
					else if (response.lastTop10[3].IsPhatHien)
					{
						title = "[ac0101]Phát Hiện.[-]\n";
					}
					
					top3Name.text = title + response.lastTop10[3].Name;
					top3Level.text = response.lastTop10[3].Level.ToString();
					top3SatThuong.text = response.lastTop10[3].TotalThuongTon.ToString();
				}
				else
				{
					topsList[3].SetActive(false);
				}
				
				if (4 < response.lastTop10.Count)
				{
					//Top5
					topsList[4].SetActive(true);
					
					string title = "[ac0101]Top 5.[-]\n";
					if (response.lastTop10[4].IsLastHit)
					{
						title = "[ac0101]Truy sát cuối.[-]\n";
					}
					else if (response.lastTop10[4].IsPhatHien)
					{
						title = "[ac0101]Phát Hiện.[-]\n";
					}
					
					top4Name.text = title + response.lastTop10[4].Name;
					top4Level.text = response.lastTop10[4].Level.ToString();
					top4SatThuong.text = response.lastTop10[4].TotalThuongTon.ToString();
				}
				else
				{
					topsList[4].SetActive(false);
				}
				
			}
			else
			{
				lastBattleLbl.gameObject.SetActive (true);
				lastBattleLbl.text = "Boss chưa xuất hiện";

				// Hides every rank row, not just the first five, because it loops over the whole
				// array.
				for (int i=0;i< topsList.Length;i++)
				{
					topsList[i].SetActive(false);
				}

			}
		}
	}

	void OnChienBtnClick()
	{
		// Sends the newest hit id this page has seen along with the attack request.
		HTTP.Instance.DanhMiniBoss(HTTP.Instance.WaitForDanhMiniBoss, queueMaxId);
	}


}
