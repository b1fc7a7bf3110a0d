/*
 * Replays a finished battle result as a timed animation on a two-column board, with one row of
 * characters per lineup index. SetKetQua must run first: it stores the result, copies the waiting
 * lists and fills the header labels. PlayGame or PlayGame2 then starts a coroutine that handles
 * each hiep in turn: it rebuilds the rows with SetDoiHinh, flies characters in, plays side-wide
 * effects, buffs and turns, and for Hiep3 runs the noi cong bar contest before raising
 * onGameFinished. Every later step looks characters up in NhanVatTeam1/NhanVatTeam2 by lineup
 * index, so SetDoiHinh must have run with the same lineups first. Playback speed is stored in
 * PlayerPrefs and applied through Time.timeScale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TapTheBattlePanel : MonoBehaviour
{
	/// <summary>
	/// Parent of the CapDauHacMocNhai rows. SetDoiHinh destroys its row children and rebuilds them,
	/// and it must also carry an EGGUIList that lays the rows out.
	/// </summary>
	public GameObject ListCapDau;
	/// <summary>
	/// Parent for the skill cut-scene objects, which are created at local z -10 and destroyed when
	/// their animation ends.
	/// </summary>
	public UIPanel SkillCutScenePanel;
	
	public UILabel MonPhai1Lbl;
	public UILabel KhiThe1Lbl;
	public UILabel MonPhai2Lbl;
	public UILabel KhiThe2Lbl;
	
	/// <summary>
	/// Bars hidden at the start of DauNoiCongVisual, then shown and fed the remaining Mau and
	/// NoiLuc ratios on each frame of the contest.
	/// </summary>
	public BarNoiLucMau mauNoiLucTeam1;
	public BarNoiLucMau mauNoiLucTeam2;
	
	/// <summary>
	/// Raised once at the end of PlayGameVisual or PlayGameVisual2, after all present hiep have
	/// played; it is raised even when no result was set.
	/// </summary>
	public event Action onGameFinished;
	
	
	/// <summary>
	/// Row i's Team1 character, added only while i is below the lineup count, so NhanVatTeam1[i]
	/// lines up with DoiHinh1[i] for the buff, bua chu and turn code.
	/// </summary>
	private List<BattleNhanVat> NhanVatTeam1 = new List<BattleNhanVat>();
	private List<BattleNhanVat> NhanVatTeam2 = new List<BattleNhanVat>();
	
	/// <summary>
	/// Wait slots of the rows that have a waiting entry at that index; filled by SetDoiHinh
	/// together with the lists above.
	/// </summary>
	private List<BattleNhanVat> NhanVatTeam1Next = new List<BattleNhanVat>();
	private List<BattleNhanVat> NhanVatTeam2Next = new List<BattleNhanVat>();
	
	/// <summary>
	/// Row components cached by row index. A row destroyed elsewhere compares equal to null under
	/// Unity's overloaded ==, which makes SetDoiHinh instantiate a new one in its place.
	/// </summary>
	private List<CapDauHacMocNhai> capDauList = new List<CapDauHacMocNhai>();
	
	/// <summary>
	/// Result set by SetKetQua and read by every playback coroutine; when it is null, playback only
	/// raises onGameFinished.
	/// </summary>
	private CapDauTapThe _ketQua = null;
	/// <summary>
	/// Copies of the result's waiting lists, replaced with empty lists when those are null, so
	/// after SetKetQua they are never null. They count toward the row total and supply the second
	/// entry for each fly-in.
	/// </summary>
	private List<KetQuaTranDau.VoGia> doi1Next;
	private List<KetQuaTranDau.VoGia> doi2Next;
	private bool flyInTeam1;
	private bool flyInTeam2;
	
	public GameObject skipButton;
	public HiepDauFlyIn hiepDauFlyIn;
	
	/// <summary>
	/// Toggles between 1X and 2X: a stored 1 becomes 2, and any other stored value becomes 1.
	/// </summary>
	public void OnChangeSpeed()
	{
		int curSpeed = PlayerPrefs.GetInt("battlespeed", 1);
		int newSpeed = 1;
		if (curSpeed == 1) 
		{
			newSpeed = 2;
		}
		
		// The playback coroutines time themselves with WaitForSeconds, which follows timeScale, so
		// at 2 every pause in the replay takes half as long.
		Time.timeScale = newSpeed;
		
		// Saved so that Awake restores the same speed the next time a battle opens.
		PlayerPrefs.SetInt("battlespeed", newSpeed);
		
		SpeedLabel.text = string.Format("{0}X", newSpeed);
	}
	
	/// <summary>
	/// Points every UIAnchor under this panel, inactive ones included, at the given widget so that
	/// they anchor to the game frame.
	/// </summary>
	public void SetGameFrame(UIWidget gameFrame)
	{
		this.GameFrame = gameFrame;
		
		UIAnchor[] anchors = this.GetComponentsInChildren<UIAnchor>(true);
		foreach (UIAnchor anchor in anchors)
		{
			anchor.widgetContainer = gameFrame;
		}
	}
	
	private void Awake()
	{
		// With no frame assigned in the inspector, an object named "GameFrame" is looked up; if
		// none exists, Find returns null and the GetComponent call throws.
		if(GameFrame == null)
		{
			UIWidget gameFrame = GameObject.Find("GameFrame").GetComponent<UIWidget>();
			this.SetGameFrame(gameFrame);
		}
		
		// Defaults to 1 on first run; the label shows the factor, for example "2X".
		int battleSpeed = PlayerPrefs.GetInt("battlespeed", 1);
		Time.timeScale = battleSpeed;
		
		SpeedLabel.text = string.Format("{0}X", battleSpeed);
	}
	
	/// <summary>
	/// Shows or hides the skip button when one is assigned and does nothing otherwise.
	/// </summary>
	private void OnActivateButton(bool isActivate)
	{
		if(skipButton != null)
		{
			skipButton.gameObject.SetActive(isActivate);
		}
	}
	
	/// <summary>
	/// Must be called before PlayGame or PlayGame2. The waiting lists are copied into new lists, so
	/// later changes to the result's own lists don't affect the rows, and a null list becomes an
	/// empty one.
	/// </summary>
	public void SetKetQua(CapDauTapThe ketqua, int khiThe1, int khiThe2)
	{
		_ketQua  = ketqua;
		
		if (ketqua.WaitDoiHinh1 != null)
		{
			doi1Next = new List<KetQuaTranDau.VoGia>(ketqua.WaitDoiHinh1);
		}
		else
		{
			doi1Next = new List<KetQuaTranDau.VoGia>();
		}
		
		if (ketqua.WaitDoiHinh2 != null)
		{
			doi2Next = new List<KetQuaTranDau.VoGia>(ketqua.WaitDoiHinh2);
		}
		else
		{
			doi2Next = new List<KetQuaTranDau.VoGia>();
		}

		
		// The team names go to the header labels and the two khiThe numbers are written as plain
		// integers; Team1 and Team2 must be non-null.
		MonPhai1Lbl.text = ketqua.Team1.Name;
		MonPhai2Lbl.text = ketqua.Team2.Name;
		KhiThe1Lbl.text = khiThe1.ToString();
		KhiThe2Lbl.text = khiThe2.ToString();
	}	
	
	/// <summary>
	/// Rebuilds one row per index up to the longest of the four lists. For example, team1 3, team2
	/// 2, doi1Next 4 and doi2Next 0 give 4 rows; NhanVatTeam1 then gets 3 entries, NhanVatTeam2 2,
	/// NhanVatTeam1Next 4 and NhanVatTeam2Next none. All slots start hidden, and NhanVatFlyIn
	/// reveals them.
	/// </summary>
	public void SetDoiHinh(List<KetQuaTranDau.VoGia> team1, List<KetQuaTranDau.VoGia> team2)
	{
		GameObject capDauObj = Resources.Load("Prefab/GUI/Battle/CapDauHacMocNhai") as GameObject;
		
		NhanVatTeam1.Clear();
		NhanVatTeam2.Clear();
		NhanVatTeam1Next.Clear();
		NhanVatTeam2Next.Clear();

		// dat lai teams vo mp
		CapDauHacMocNhai[] capDaus = ListCapDau.GetComponentsInChildren<CapDauHacMocNhai>();
		foreach (CapDauHacMocNhai capdau in capDaus)
		{
			if(capdau != null)
			{
				GameObject.DestroyImmediate(capdau.gameObject);
			}
		}
		
		// maxVG is the largest of team1, doi1Next, doi2Next and team2 counts, so every entry in
		// any of them gets a row.
		int maxVG = 0;
		if (doi1Next != null)
		{
			maxVG = team1.Count > doi1Next.Count ? team1.Count : doi1Next.Count;
		}
		else
		{
			maxVG = team1.Count;
		}
		
		if (doi2Next != null)
		{
			maxVG = maxVG > doi2Next.Count ? maxVG : doi2Next.Count;
		}
		
		maxVG = maxVG > team2.Count ? maxVG : team2.Count;
		
		for (int i = 0 ; i < maxVG ; i++)
		{
			KetQuaTranDau.VoGia vogia1 = null;
			KetQuaTranDau.VoGia vogia1Next = null;
			KetQuaTranDau.VoGia vogia2 = null;
			KetQuaTranDau.VoGia vogia2Next = null;
			CapDauHacMocNhai capdau = null;
			
			// A row at this index is reused when the cache still holds a live one.
			if (i < capDauList.Count)
			{
				capdau = capDauList[i];
			}
			
			if(capdau == null)
			{
				// The local transform is reset so that EGGUIList alone decides where the row sits.
				GameObject capDauGo = (GameObject)Instantiate(capDauObj);
				capDauGo.transform.parent = this.ListCapDau.transform;
				capDauGo.transform.localScale = Vector3.one;
				capDauGo.transform.localPosition = Vector3.zero;
				capDauGo.transform.localRotation = Quaternion.identity;
				
				capdau = capDauGo.GetComponent<CapDauHacMocNhai>();
				// The cache keeps row i at index i, overwriting a destroyed entry instead of
				// appending, so later index lookups stay aligned.
				if (i < capDauList.Count)
				{
					capDauList[i] = capdau;
				}
				else
				{
					capDauList.Add(capdau);
				}
			}
			
			// Both sides start hidden; NhanVatFlyIn either animates them in or switches them on.
			capdau.Team1.gameObject.SetActive(false);
			capdau.Team2.gameObject.SetActive(false);
			
			if (i < team1.Count)
			{
				NhanVatTeam1.Add(capdau.Team1);
			}
			
			if (i < team2.Count)
			{
				NhanVatTeam2.Add(capdau.Team2);
			}
			
			capdau.Wait1.gameObject.SetActive(false);
			capdau.Wait2.gameObject.SetActive(false);
			
			if (doi1Next != null && i < doi1Next.Count)
			{
				NhanVatTeam1Next.Add(capdau.Wait1);
			}
			
			if (doi2Next != null && i < doi2Next.Count)
			{
				NhanVatTeam2Next.Add(capdau.Wait2);
			}
			
		}
		
		// The layout is told the row count before Reposition so that it spaces exactly maxVG rows.
		ListCapDau.GetComponent<EGGUIList>().numOfPlayer = maxVG;
		
		ListCapDau.GetComponent<EGGUIList>().Reposition();
	}
	
	/// <summary>
	/// For each live cached row, takes the entries at that index from the given lineups and the
	/// waiting lists, using null past the end of a list. Then, per side, it starts the row's fly-in
	/// or just switches the slots on. Rows destroyed by SetDoiHinh and not recreated compare null
	/// and are skipped.
	/// </summary>
	IEnumerator NhanVatFlyIn(List<KetQuaTranDau.VoGia> team1, List<KetQuaTranDau.VoGia> team2, bool flyInTeam1, bool flyInTeam2)
	{
		float outRange = 340;
		float duration = 0.4f;
		float delay = 0.1f;
		
		for (int i = 0 ; i < capDauList.Count ; i++)
		{
			CapDauHacMocNhai capdau = capDauList[i];
			if (capdau != null)
			{
				KetQuaTranDau.VoGia vogia1 = null;
				KetQuaTranDau.VoGia vogia1Next = null;
				
				KetQuaTranDau.VoGia vogia2 = null;
				KetQuaTranDau.VoGia vogia2Next = null;
				
				if (i < team1.Count)
				{
					vogia1 = team1[i];
				}
				if (i < team2.Count)
				{
					vogia2 = team2[i];
				}
				
				if (doi1Next != null && i < doi1Next.Count)
				{
					vogia1Next = doi1Next[i];
				}
				if (doi2Next != null && i < doi2Next.Count)
				{
					vogia2Next = doi2Next[i];
				}
				
				if (flyInTeam1)
				{
					// Started without waiting, so all rows fly in at the same time.
					StartCoroutine(capdau.FlyNextLeft(vogia1, vogia1Next));
				}
				else
				{
					capdau.Team1.gameObject.SetActive(true);
					capdau.Wait1.gameObject.SetActive(true);
				}
				
				if (flyInTeam2)
				{
					StartCoroutine(capdau.FlyNextRight(vogia2, vogia2Next));
				}
				else
				{
					capdau.Team2.gameObject.SetActive(true);
					capdau.Wait2.gameObject.SetActive(true);
				}
				
			}
		}
		// A fixed 0.5 s pause; the fly-ins started above are not awaited, so playback goes on
		// after 0.5 s whether or not they have finished.
		yield return new WaitForSeconds(0.5f);
		
	}
	
	/// <summary>
	/// Plays Hiep1 buffs in three passes, pass k showing Buffs[k] of each row on the sides whose
	/// flag is set. A row that shows a buff costs one frame, and a pass with any buff ends with a 1
	/// s pause. For example, if DoiHinh1[0] has 2 buffs and DoiHinh2[0] has 1, pass 1 shows both
	/// plus 1 s, pass 2 shows team 1 only plus 1 s, and pass 3 shows nothing and doesn't pause.
	/// Buffs past the third are never shown.
	/// </summary>
	IEnumerator PlayBuffs(bool flyInTeam1, bool flyInTeam2)
	{
		// Sizes come from the Hiep1 lineups, so NhanVatTeam1/NhanVatTeam2 must have been built
		// from those same lineups for the indices to match.
		int numTeam1 = _ketQua.Hiep1.DoiHinh1.Count;
		int numTeam2 = _ketQua.Hiep1.DoiHinh2.Count;
		int maxNum = numTeam1 > numTeam2 ? numTeam1 : numTeam2;
		bool shouldWaitForNewTurn = false;
		
		#region Buff lan 1
		for (int i = 0 ; i < maxNum ; i++)
		{
			bool haveEffect = false;
			
			if (i < numTeam1 && flyInTeam1)
			{
				if(_ketQua.Hiep1.DoiHinh1[i].Buffs.Count > 0)
				{
					ChiSoCoBan buffProp = _ketQua.Hiep1.DoiHinh1[i].Buffs[0].BuffProp;
					string vcName = _ketQua.Hiep1.DoiHinh1[i].Buffs[0].VoCongName;
					VoCongCfg cfg = null;
					
					// A buff whose name has no config plays no animation, but haveEffect is still
					// set, so the frame and the 1 s pause still happen.
					if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
					{
						NhanVatTeam1[i].PlayBuff(buffProp, cfg.TenHienThi);
					}
					
					haveEffect = true;
				}
			}
			
			if(i < numTeam2 && flyInTeam2)
			{
				if(_ketQua.Hiep1.DoiHinh2[i].Buffs.Count > 0)
				{
					ChiSoCoBan buffProp = _ketQua.Hiep1.DoiHinh2[i].Buffs[0].BuffProp;
					string vcName = _ketQua.Hiep1.DoiHinh2[i].Buffs[0].VoCongName;
					VoCongCfg cfg = null;
					
					if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
					{
						NhanVatTeam2[i].PlayBuff(buffProp, cfg.TenHienThi);
					}
					
					haveEffect = true;
				}
			}
			
			if (haveEffect)
			{
				shouldWaitForNewTurn = true;
				yield return null;
			}
		}
		
		if (shouldWaitForNewTurn)
		{
			yield return new WaitForSeconds(1f);
		}
		
		#endregion
		
		#region Buff lan 2
		
		shouldWaitForNewTurn = false;
		for (int i = 0 ; i < maxNum ; i++)
		{
			bool haveEffect = false;
			if (i < numTeam1 && flyInTeam1)
			{
				if(_ketQua.Hiep1.DoiHinh1[i].Buffs.Count > 1)
				{
					ChiSoCoBan buffProp = _ketQua.Hiep1.DoiHinh1[i].Buffs[1].BuffProp;
					string vcName = _ketQua.Hiep1.DoiHinh1[i].Buffs[1].VoCongName;
					VoCongCfg cfg = null;
					
					if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
					{
						NhanVatTeam1[i].PlayBuff(buffProp, cfg.TenHienThi);
					}
					
					haveEffect = true;
				}
			}
			
			if(i < numTeam2 && flyInTeam2)
			{
				if(_ketQua.Hiep1.DoiHinh2[i].Buffs.Count > 1)
				{
				
					ChiSoCoBan buffProp = _ketQua.Hiep1.DoiHinh2[i].Buffs[1].BuffProp;
					string vcName = _ketQua.Hiep1.DoiHinh2[i].Buffs[1].VoCongName;
					VoCongCfg cfg = null;
					
					if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
					{
						NhanVatTeam2[i].PlayBuff(buffProp, cfg.TenHienThi);
					}
					
					haveEffect = true;
				}
			}
			
			if (haveEffect)
			{
				shouldWaitForNewTurn = true;
				yield return null;
			}
		}
		
		if (shouldWaitForNewTurn)
		{
			yield return new WaitForSeconds(1f);
		}
		#endregion
		
		#region Buff lan 3
		
		shouldWaitForNewTurn = false;
		for (int i = 0 ; i < maxNum ; i++)
		{
			bool haveEffect = false;
			if (i < numTeam1 && flyInTeam1)
			{
				if(_ketQua.Hiep1.DoiHinh1[i].Buffs.Count > 2)
				{
					ChiSoCoBan buffProp = _ketQua.Hiep1.DoiHinh1[i].Buffs[2].BuffProp;
					string vcName = _ketQua.Hiep1.DoiHinh1[i].Buffs[2].VoCongName;
					VoCongCfg cfg = null;
					
					if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
					{
						NhanVatTeam1[i].PlayBuff(buffProp, cfg.TenHienThi);
					}
					
					haveEffect = true;
				}
			}
			
			if(i < numTeam2 && flyInTeam2)
			{
				if(_ketQua.Hiep1.DoiHinh2[i].Buffs.Count > 2)
				{
					ChiSoCoBan buffProp = _ketQua.Hiep1.DoiHinh2[i].Buffs[2].BuffProp;
					string vcName = _ketQua.Hiep1.DoiHinh2[i].Buffs[2].VoCongName;
					VoCongCfg cfg = null;
					
					if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
					{
						NhanVatTeam2[i].PlayBuff(buffProp, cfg.TenHienThi);
					}
					
					haveEffect = true;
				}
			}
			
			if (haveEffect)
			{
				shouldWaitForNewTurn = true;
				yield return null;
			}
		}
		
		if (shouldWaitForNewTurn)
		{
			yield return new WaitForSeconds(1f);
		}
		
		#endregion
	}
	
	/// <summary>
	/// Plays the first three BuaChu entries of each Hiep1 row in three passes, alternating team 1
	/// row i and then team 2 row i. A cast shows on the caster and on every opposing character with
	/// Mau above 0, followed by a 1 s pause.
	/// </summary>
	IEnumerator PlayBuaChu()
	{
		int numTeam1 = _ketQua.Hiep1.DoiHinh1.Count;
		int numTeam2 = _ketQua.Hiep1.DoiHinh2.Count;
		int maxNum = numTeam1 > numTeam2 ? numTeam1 : numTeam2;
		
		#region Buachu lan 1
		for (int i = 0 ; i < maxNum ; i++)
		{
			if (i < numTeam1)
			{
				KetQuaTranDau.VoGia vogia1 = _ketQua.Hiep1.DoiHinh1[i];
				
				if (vogia1.BuaChu.Count > 0)
				{
					ChiSoCoBan buffProp = vogia1.BuaChu[0].BuffProp;
					string vcName = vogia1.BuaChu[0].VoCongName;
					VoCongCfg cfg = null;
					
					// Both a config entry and a caster with Mau above 0 are needed; otherwise the
					// entry is skipped with no pause.
					if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg) && NhanVatTeam1[i].Mau > 0)
					{
						NhanVatTeam1[i].PlayBuaChu(cfg.TenHienThi, buffProp);
						for(int j = 0 ; j < _ketQua.Hiep1.DoiHinh2.Count ; j ++)
						{
							if (NhanVatTeam2[j].Mau > 0) 
							{
								NhanVatTeam2[j].PlayBiBuaChu(buffProp, cfg.TenHienThi);
							}
						}
						yield return new WaitForSeconds(1);
					}
				}
			}
			
			if (i < numTeam2)
			{
				KetQuaTranDau.VoGia vogia2 = _ketQua.Hiep1.DoiHinh2[i];
				
				if (vogia2.BuaChu.Count > 0)
				{
					ChiSoCoBan buffProp = vogia2.BuaChu[0].BuffProp;
					string vcName = vogia2.BuaChu[0].VoCongName;
					VoCongCfg cfg = null;
					
					if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg) && NhanVatTeam2[i].Mau > 0)
					{
						NhanVatTeam2[i].PlayBuaChu(cfg.TenHienThi, buffProp);
						for(int j = 0 ; j < _ketQua.Hiep1.DoiHinh1.Count ; j ++)
						{
							if (NhanVatTeam1[j].Mau > 0) 
							{
								NhanVatTeam1[j].PlayBiBuaChu(buffProp, cfg.TenHienThi);
							}
						}
						
						yield return new WaitForSeconds(1);
					}
				}
			}
			
		}
		#endregion
		
		#region Buachu lan 2
		
		for (int i = 0 ; i < maxNum ; i++)
		{
			if (i < numTeam1)
			{
				KetQuaTranDau.VoGia vogia1 = _ketQua.Hiep1.DoiHinh1[i];
				
				if (vogia1.BuaChu.Count > 1)
				{
					ChiSoCoBan buffProp = vogia1.BuaChu[1].BuffProp;
					string vcName = vogia1.BuaChu[1].VoCongName;
					VoCongCfg cfg = null;
					
					if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg) && NhanVatTeam1[i].Mau > 0)
					{
						NhanVatTeam1[i].PlayBuaChu(cfg.TenHienThi, buffProp);
						for(int j = 0 ; j < _ketQua.Hiep1.DoiHinh2.Count ; j ++)
						{
							if (NhanVatTeam2[j].Mau > 0) 
							{
								NhanVatTeam2[j].PlayBiBuaChu(buffProp, cfg.TenHienThi);
							}
						}
					
						yield return new WaitForSeconds(1);
					}
				}
			}
			
			if (i < numTeam2)
			{
				KetQuaTranDau.VoGia vogia2 = _ketQua.Hiep1.DoiHinh2[i];
				
				if (vogia2.BuaChu.Count > 1)
				{
					ChiSoCoBan buffProp = vogia2.BuaChu[1].BuffProp;
					string vcName = vogia2.BuaChu[1].VoCongName;
					VoCongCfg cfg = null;
					
					if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg) && NhanVatTeam2[i].Mau > 0)
					{
						NhanVatTeam2[i].PlayBuaChu(cfg.TenHienThi, buffProp);
						for(int j = 0 ; j < _ketQua.Hiep1.DoiHinh1.Count ; j ++)
						{
							if (NhanVatTeam1[j].Mau > 0) 
							{
								NhanVatTeam1[j].PlayBiBuaChu(buffProp, cfg.TenHienThi);
							}
						}
					
						yield return new WaitForSeconds(1);
					}
				}
			}
			
		}
		
		#endregion
		
		#region Buachu lan 3
		
		for (int i = 0 ; i < maxNum ; i++)
		{
			if (i < numTeam1)
			{
				KetQuaTranDau.VoGia vogia1 = _ketQua.Hiep1.DoiHinh1[i];
				
				if (vogia1.BuaChu.Count > 2)
				{
					ChiSoCoBan buffProp = vogia1.BuaChu[2].BuffProp;
					string vcName = vogia1.BuaChu[2].VoCongName;
					VoCongCfg cfg = null;
					
					if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg) && NhanVatTeam1[i].Mau > 0)
					{
						NhanVatTeam1[i].PlayBuaChu(cfg.TenHienThi, buffProp);
						for(int j = 0 ; j < _ketQua.Hiep1.DoiHinh2.Count ; j ++)
						{
							if (NhanVatTeam2[j].Mau > 0) 
							{
								NhanVatTeam2[j].PlayBiBuaChu(buffProp, cfg.TenHienThi);
							}
						}
					
						yield return new WaitForSeconds(1);
					}
				}
			}
			
			if (i < numTeam2)
			{
				KetQuaTranDau.VoGia vogia2 = _ketQua.Hiep1.DoiHinh2[i];
				
				if (vogia2.BuaChu.Count > 2)
				{
					ChiSoCoBan buffProp = vogia2.BuaChu[2].BuffProp;
					string vcName = vogia2.BuaChu[2].VoCongName;
					VoCongCfg cfg = null;
					
					if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg) && NhanVatTeam2[i].Mau > 0)
					{
						NhanVatTeam2[i].PlayBuaChu(cfg.TenHienThi, buffProp);
						for(int j = 0 ; j < _ketQua.Hiep1.DoiHinh1.Count ; j ++)
						{
							if (NhanVatTeam1[j].Mau > 0) 
							{
								NhanVatTeam1[j].PlayBiBuaChu(buffProp, cfg.TenHienThi);
							}
						}
					
						yield return new WaitForSeconds(1);
					}
				}
			}
			
		}
		
		#endregion

	}
	
	/// <summary>
	/// Plays the side-wide effects, all of team 1's list and then all of team 2's. BuaChu types are
	/// cast by the side's row 0 and hit every opposing character; BiThuat types are cast by row 0
	/// and land on the caster's own side. Each takes 0.5 s plus 1 s. Null entries, names with no
	/// config and other types are skipped with no pause.
	/// </summary>
	IEnumerator PlayBuaChuBiThuat()
	{
		int numTeam1 = _ketQua.Hiep1.DoiHinh1.Count;
		int numTeam2 = _ketQua.Hiep1.DoiHinh2.Count;
		int maxNum = numTeam1 > numTeam2 ? numTeam1 : numTeam2;
		
		if (_ketQua.BuaChuBiThuatMP1 != null)
		{
			foreach (KetQuaTranDau.VoCongBuffAll vc in _ketQua.BuaChuBiThuatMP1)
			{
				if (vc == null)
				{
					continue;
				}
				
				VoCongCfg cfg = null;
				if (ConfigManager.instance.voCongCfgs.TryGetValue(vc.VoCongName, out cfg))
				{
					if (vc.VoCongType == LoaiVoCong.BuaChu || vc.VoCongType == LoaiVoCong.GocBuaChu)
					{
						// A non-empty effect list therefore needs at least one character on that
						// side, because row 0 is always the caster.
						NhanVatTeam1[0].PlayBuaChu(cfg.TenHienThi, cfg.LoaiPhuTro);
						yield return new WaitForSeconds(0.5f);
						for (int i = 0 ; i < NhanVatTeam2.Count ; i++)
						{
							NhanVatTeam2[i].PlayBiBuaChu(cfg.LoaiPhuTro, cfg.CodeName);
						}
						yield return new WaitForSeconds(1);
					}
					else if (vc.VoCongType == LoaiVoCong.BiThuat || vc.VoCongType == LoaiVoCong.GocBiThuat)
					{
						NhanVatTeam1[0].PlayBiThuat(cfg.TenHienThi, cfg.LoaiPhuTro);
						yield return new WaitForSeconds(0.5f);
						for (int i = 0 ; i < NhanVatTeam1.Count ; i++)
						{
							NhanVatTeam1[i].PlayBiBiThuat(cfg.LoaiPhuTro, cfg.CodeName);
						}
						yield return new WaitForSeconds(1);
					}
				}
			}
		}
		
		if (_ketQua.BuaChuBiThuatMP2 != null)
		{
			foreach (KetQuaTranDau.VoCongBuffAll vc in _ketQua.BuaChuBiThuatMP2)
			{
				if (vc == null)
				{
					continue;
				}
				
				VoCongCfg cfg = null;
				if (ConfigManager.instance.voCongCfgs.TryGetValue(vc.VoCongName, out cfg))
				{
					if (vc.VoCongType == LoaiVoCong.BuaChu || vc.VoCongType == LoaiVoCong.GocBuaChu)
					{
						NhanVatTeam2[0].PlayBuaChu(cfg.TenHienThi, cfg.LoaiPhuTro);
						yield return new WaitForSeconds(0.5f);
						for (int i = 0 ; i < NhanVatTeam1.Count ; i++)
						{
							NhanVatTeam1[i].PlayBiBuaChu(cfg.LoaiPhuTro, cfg.CodeName);
						}
						yield return new WaitForSeconds(1);
					}
					else if (vc.VoCongType == LoaiVoCong.BiThuat || vc.VoCongType == LoaiVoCong.GocBiThuat)
					{
						NhanVatTeam2[0].PlayBiThuat(cfg.TenHienThi, cfg.LoaiPhuTro);
						yield return new WaitForSeconds(0.5f);
						for (int i = 0 ; i < NhanVatTeam2.Count ; i++)
						{
							NhanVatTeam2[i].PlayBiBiThuat(cfg.LoaiPhuTro, cfg.CodeName);
						}
						yield return new WaitForSeconds(1);
						
					}
				}
			}
		}
		
	}
	
	/// <summary>
	/// Clones both avatars under the row's left and right avatar holders at their current world
	/// positions, with local z -1 and the same scale, and fades them in. It plays the attack, then
	/// an impact and either a damage number or a dodge pause. After fading out, it applies the hit
	/// to the real victim. The clones are destroyed at the end; effects started on the victim keep
	/// running.
	/// </summary>
	IEnumerator playVC34Visual(BattleNhanVat attacker, BattleNhanVat victim, string voCong, KetQuaTranDau.ThuongTon thuongTon, Transform parent1, Transform parent2)
	{
		HeroBattleAvatar avatar1 = attacker.HeroAvatar;
		HeroBattleAvatar avatar2 = victim.HeroAvatar;
		GameObject ava1Go = Instantiate(avatar1.gameObject) as GameObject;
		ava1Go.transform.parent = parent1;
		ava1Go.transform.position = avatar1.transform.position;
		
		Vector3 orig1Pos = ava1Go.transform.localPosition;
		ava1Go.transform.localPosition = new Vector3(orig1Pos.x, orig1Pos.y, -1);
		
		ava1Go.transform.localScale = avatar1.transform.localScale;
		HeroBattleAvatar ava1 = ava1Go.GetComponent<HeroBattleAvatar>();
		
		GameObject ava2Go = Instantiate(avatar2.gameObject) as GameObject;
		ava2Go.transform.parent = parent2;
		ava2Go.transform.position = avatar2.transform.position;
		
		Vector3 orig2Pos = ava2Go.transform.localPosition;
		ava2Go.transform.localPosition = new Vector3(orig2Pos.x, orig2Pos.y, -1);
		
		ava2Go.transform.localScale = avatar2.transform.localScale;
		HeroBattleAvatar ava2 = ava2Go.GetComponent<HeroBattleAvatar>();
		
		// The tweens are kept so that Play(false) can run them backwards later to fade the clones
		// out.
		TweenAlpha ta1 = TweenAlpha.Begin(ava1Go, 0.1f, 1);
		TweenAlpha ta2 = TweenAlpha.Begin(ava2Go, 0.1f, 1);
		yield return new WaitForSeconds(0.2f);
				
		// Random.Range with ints excludes its upper bound, so the clip name is one of "hit01",
		// "hit02" or "hit03".
		NGUITools.PlaySound(GameManager.Instance.GetAudioClip("hit0" + UnityEngine.Random.Range(1, 4)));
		
		attacker.PlayAvatarAttack(ava1Go, 0.2f);
		
		bool tranhNe = false;
		bool baoKich = false;
		if (thuongTon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.PhanKich))
		{
		}
		
		// Any of the three dodge states counts as a dodge, which skips the damage number and the
		// hit on the victim.
		if (thuongTon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NeDon)
			|| thuongTon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NePhanChuong)
			|| thuongTon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NeLongChau))
		{
			tranhNe = true;
		}
		
		if (thuongTon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.BaoKich))
		{
			baoKich = true;
		}
		
		yield return new WaitForSeconds(0.1f);
		// The impact is started without waiting, so it runs alongside the damage number below.
		StartCoroutine(ava2.PlayImpact(voCong, 1, thuongTon));
		
		
		if(tranhNe)
		{
			yield return new WaitForSeconds(0.5f);
		}
		else
		{
			if (baoKich)
			{
				yield return StartCoroutine(ava2.nhanBaoKichDamage(thuongTon.Value, 0.5f));
			}
			else
			{
				yield return StartCoroutine(ava2.nhanSkillDamage(thuongTon.Value, 0.5f));
			}
		}
		
		ta1.Play(false);
		ta2.Play(false);
		yield return new WaitForSeconds(0.2f);
		
		if(!tranhNe)
		{
			// When the hit takes all of the victim's Mau (for example Value 120 against Mau 100),
			// the damage visual or the HoThe animation is awaited; a non-lethal hit is started and
			// the method goes straight on.
			if (thuongTon.Value >= victim.Mau)
			{
				if(thuongTon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.HoThe))
				{
					StartCoroutine(victim.ThuongTonVisual(thuongTon.Value, 0.2f, true));
					yield return StartCoroutine(victim.playHoThe());
				}
				else
				{
					yield return StartCoroutine(victim.ThuongTonVisual(thuongTon.Value, 0.2f, false));
				}
			}
			else
			{
				StartCoroutine(victim.ThuongTonVisual(thuongTon.Value, 0.2f, false));
			}
		}
		
		UnityEngine.Object.Destroy(ava1Go);
		UnityEngine.Object.Destroy(ava2Go);
		
	}
	
	/// <summary>
	/// The attacker's swing isn't awaited; after 0.1 s the victim's reaction to the first damage
	/// entry is awaited. playLuotDau only calls this for turns with at least one damage entry.
	/// </summary>
	IEnumerator playNormalAttack(BattleNhanVat attacker, BattleNhanVat victim, KetQuaTranDau.LuotDau luotDau)
	{
		NGUITools.PlaySound(GameManager.Instance.GetAudioClip("hit0" + UnityEngine.Random.Range(1, 4)));
		
		attacker.AttackVisual(0.2f);
		
		yield return new WaitForSeconds(0.1f);
		
		yield return StartCoroutine(victim.BiTanCong(luotDau.DanhSachThuongTon[0], luotDau.VoCong));
	}
	
	/// <summary>
	/// Plays the single-target cut scene under SkillCutScenePanel, waits for it and destroys it,
	/// then applies the damage. If the prefab fails to load, nothing at all is shown, including the
	/// damage.
	/// </summary>
	IEnumerator playCutSceneVoCongDonThe(BattleNhanVat attacker, BattleNhanVat victim, VoCongCfg cfg, long thuongTon, bool team2, bool hoThe)
	{
		GameObject cutScenePref = Resources.Load("Prefab/GUI/Battle/SkillCutScene") as GameObject;
		if (cutScenePref != null)
		{
			GameObject cutSceneObj = Instantiate(cutScenePref) as GameObject;
			cutSceneObj.transform.parent = this.SkillCutScenePanel.transform;
			cutSceneObj.transform.localPosition = new Vector3(0, 0, -10);
			cutSceneObj.transform.localScale = Vector3.one;
			
			SkillCutScene skillCutScene = cutSceneObj.GetComponent<SkillCutScene>();
			skillCutScene.team2 = team2;
			
			yield return StartCoroutine(skillCutScene.Play(cfg.CodeName, attacker.CodeName, victim.CodeName, thuongTon));
			
			UnityEngine.Object.Destroy(cutSceneObj);
			// Here a hit equal to the Mau already counts as lethal (Mau 50, damage 50 takes this
			// branch), and the lethal visual or the HoThe animation is awaited.
			if (victim.Mau <= thuongTon)
			{
				if (hoThe)
				{
					StartCoroutine(victim.ThuongTonVisual(thuongTon, 0.2f, hoThe));
					yield return StartCoroutine(victim.playHoThe());
				}
				else
				{
					yield return StartCoroutine(victim.ThuongTonVisual(thuongTon, 0.2f, hoThe));
				}
			}
			else
			{
				StartCoroutine(victim.ThuongTonVisual(thuongTon, 0.2f, hoThe));
			}
		}
	}
	
	/// <summary>
	/// Plays the area cut scene, then applies each damage entry to the victim at the same index;
	/// the two lists must have the same length and order. Victims with NeDon are skipped. HoThe
	/// starts its animation, and every damage visual is started without waiting.
	/// </summary>
	IEnumerator playCutSceneVoCongDaThe(BattleNhanVat attacker, List<BattleNhanVat> victims, VoCongCfg cfg, List<KetQuaTranDau.ThuongTon> thuongTon, bool team2)
	{
		GameObject cutScenePref = Resources.Load("Prefab/GUI/Battle/SkillCutSceneAoe") as GameObject;
		if (cutScenePref != null)
		{
			GameObject cutSceneObj = Instantiate(cutScenePref) as GameObject;
			cutSceneObj.transform.parent = this.SkillCutScenePanel.transform;
			cutSceneObj.transform.localPosition = new Vector3(0, 0, -10);
			cutSceneObj.transform.localScale = Vector3.one;
			
			SkillCutSceneAoe skillCutScene = cutSceneObj.GetComponent<SkillCutSceneAoe>();
			skillCutScene.team2 = team2;
			
			yield return StartCoroutine(skillCutScene.Play(cfg.CodeName, attacker.CodeName, victims, thuongTon));
			
			UnityEngine.Object.Destroy(cutSceneObj);
			
			bool someoneDeath = false;
			bool coHoThe = false;
			for (int i = 0 ; i < victims.Count ; i ++)
			{
				BattleNhanVat vict = victims[i];
				if (thuongTon[i].TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NeDon))
				{
					continue;
				}
				
				bool hoThe = false;
				
				if (thuongTon[i].TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.HoThe))
				{
					hoThe = true;
					coHoThe = true;
					StartCoroutine(vict.playHoThe());
				}
				
				if (vict.Mau <= thuongTon[i].Value && !hoThe)
				{
					someoneDeath = true;
				}
				
				StartCoroutine(vict.ThuongTonVisual(thuongTon[i].Value, 0.2f, hoThe));
				
			}
			
			// One wait covers all victims: 0.3 s if anyone fell, otherwise 0.5 s if any HoThe
			// played, otherwise 0.1 s. With one HoThe and one lethal victim the wait is 0.3 s.
			if (someoneDeath)
			{
				yield return new WaitForSeconds(0.3f);
			}
			else if (coHoThe)
				yield return new WaitForSeconds(0.5f);
			else
			{
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
	
	/// <summary>
	/// Follows the same steps as the overload above, but hands the given code name straight to the
	/// cut scene instead of reading it from an attacking character.
	/// </summary>
	IEnumerator playCutSceneVoCongDaThe(string attackerCodeName, List<BattleNhanVat> victims, VoCongCfg cfg, List<KetQuaTranDau.ThuongTon> thuongTon, bool team2)
	{
		GameObject cutScenePref = Resources.Load("Prefab/GUI/Battle/SkillCutSceneAoe") as GameObject;
		if (cutScenePref != null)
		{
			GameObject cutSceneObj = Instantiate(cutScenePref) as GameObject;
			cutSceneObj.transform.parent = this.SkillCutScenePanel.transform;
			cutSceneObj.transform.localPosition = new Vector3(0, 0, -10);
			cutSceneObj.transform.localScale = Vector3.one;
			
			SkillCutSceneAoe skillCutScene = cutSceneObj.GetComponent<SkillCutSceneAoe>();
			skillCutScene.team2 = team2;
			
			yield return StartCoroutine(skillCutScene.Play(cfg.CodeName, attackerCodeName , victims, thuongTon));
			
			UnityEngine.Object.Destroy(cutSceneObj);
			
			bool someoneDeath = false;
			bool coHoThe = false;
			for (int i = 0 ; i < victims.Count ; i ++)
			{
				BattleNhanVat vict = victims[i];
				if (thuongTon[i].TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NeDon))
				{
					continue;
				}
				
				bool hoThe = false;
				
				if (thuongTon[i].TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.HoThe))
				{
					hoThe = true;
					coHoThe = true;
					StartCoroutine(vict.playHoThe());
				}
				
				if (vict.Mau <= thuongTon[i].Value && !hoThe)
				{
					someoneDeath = true;
				}
				
				StartCoroutine(vict.ThuongTonVisual(thuongTon[i].Value, 0.2f, hoThe));
				
			}
			
			if (someoneDeath)
			{
				yield return new WaitForSeconds(0.3f);
			}
			else if (coHoThe)
				yield return new WaitForSeconds(0.5f);
			else
			{
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
	
	/// <summary>
	/// Like the four methods after it, logs the character's name and then waits for that
	/// character's own animation to finish.
	/// </summary>
	IEnumerator PlayNeLongChau (BattleNhanVat player)
	{
		EGDebug.Log(string.Format("PlayNeLongChau {0}", player.name));
		yield return StartCoroutine(player.playNeLongChau());
	}
	
	IEnumerator PlayGiamDamLongChau (BattleNhanVat player)
	{
		EGDebug.Log(string.Format("PlayGiamDamLongChau {0}", player.name));
		yield return StartCoroutine(player.playGiamDamLongChau());
	}
	
	IEnumerator PlayDongQuyAmKhi (BattleNhanVat player)
	{
		EGDebug.Log(string.Format("PlayPhanChuongAmKhi {0}", player.name));
		yield return StartCoroutine(player.playDongQuyAmKhi());
	}
	
	IEnumerator PlayNeTangXacSuatAmKhi (BattleNhanVat player)
	{
		EGDebug.Log(string.Format("PlayNeTangXacSuatAmKhi {0}", player.name));
		yield return StartCoroutine(player.playNeTangXacSuatAmKhi());
	}
	
	IEnumerator PlayChoangAmKhi (BattleNhanVat player)
	{
		EGDebug.Log(string.Format("PlayChoangAmKhi {0}", player.name));
		yield return StartCoroutine(player.playChoang());
	}
	
	/// <summary>
	/// Only the attacker plays the animation, with the damage value of the turn's first entry.
	/// </summary>
	IEnumerator playHapHuyet(BattleNhanVat attacker, BattleNhanVat victim, KetQuaTranDau.ThuongTon thuongTon)
	{
		EGDebug.Log(string.Format("Hap huyet {0}", attacker.name));
		yield return StartCoroutine(attacker.playHapHuyet(thuongTon.Value));
	}
	
	/// <summary>
	/// The animation plays on the victim, with the damage value of the turn's first entry.
	/// </summary>
	IEnumerator playPhanChan(BattleNhanVat attacker, BattleNhanVat victim, KetQuaTranDau.ThuongTon thuongTon)
	{
		EGDebug.Log(string.Format("Phan Chan {0} to {1}", attacker.name, victim.name));
		yield return StartCoroutine(victim.playPhanChan(thuongTon.Value));
	}
	
	/// <summary>
	/// Plays one turn. An empty VoCong name means a normal attack, a set of fixed names go to their
	/// own handlers, and any other name is looked up in the config. A name missing from the config
	/// plays nothing and adds no pause. A turn with no damage entries is skipped entirely.
	/// </summary>
	IEnumerator playLuotDau(KetQuaTranDau.LuotDau luotdau)
	{
		if (luotdau.DanhSachThuongTon.Count <= 0)
		{
			yield break;
		}
		
		List<BattleNhanVat> teamTanCong = null;
		List<BattleNhanVat> teamPhongNgu = null;		
		// The attacking side picks which list supplies the attacker and which the defender; any
		// other enum value leaves both lists null.
		if (luotdau.DoiTanCong == KetQuaTranDau.TeamEnum.Team1)
		{
			teamTanCong = NhanVatTeam1;
			teamPhongNgu = NhanVatTeam2;
		}
		else if (luotdau.DoiTanCong == KetQuaTranDau.TeamEnum.Team2)
		{
			teamTanCong = NhanVatTeam2;
			teamPhongNgu = NhanVatTeam1;
		}
		
		
		if(string.IsNullOrEmpty(luotdau.VoCong))
		{
			// The defender is the opposing character at the same row index as the attacker.
			yield return StartCoroutine(playNormalAttack(teamTanCong[luotdau.NguoiTanCong], teamPhongNgu[luotdau.NguoiTanCong], luotdau));
		}
		else if(luotdau.VoCong == "PhanChan")
		{
			yield return StartCoroutine(playPhanChan(teamTanCong[luotdau.NguoiTanCong], teamPhongNgu[luotdau.NguoiTanCong], luotdau.DanhSachThuongTon[0]));
		}
		else if(luotdau.VoCong == "HapHuyet")
		{
			yield return StartCoroutine(playHapHuyet(teamTanCong[luotdau.NguoiTanCong], teamPhongNgu[luotdau.NguoiTanCong], luotdau.DanhSachThuongTon[0]));	
		}
		else if(luotdau.VoCong == "NeLongChau")
		{
			// These handlers take only the attacking character; the defending side isn't touched.
			yield return StartCoroutine(PlayNeLongChau(teamTanCong[luotdau.NguoiTanCong]));
		}
		else if(luotdau.VoCong == "GiamDamLongChau")
		{
			yield return StartCoroutine(PlayGiamDamLongChau(teamTanCong[luotdau.NguoiTanCong]));
		}
		else if(luotdau.VoCong == "DongQuyAmKhi")
		{
			yield return StartCoroutine(PlayDongQuyAmKhi(teamTanCong[luotdau.NguoiTanCong]));
		}
		else if(luotdau.VoCong == "ChoangAmKhi")
		{
			yield return StartCoroutine(PlayChoangAmKhi(teamTanCong[luotdau.NguoiTanCong]));
		}
		else if(luotdau.VoCong == "NeTangXacSuatAmKhi")
		{
			yield return StartCoroutine(PlayNeTangXacSuatAmKhi(teamTanCong[luotdau.NguoiTanCong]));
		}
		else
		{
			
			VoCongCfg cfg = null;
			
			if (ConfigManager.instance.voCongCfgs.TryGetValue(luotdau.VoCong, out cfg))
			{
				// Skills with Hang above 2 play the row's own full animation. The attacker's
				// parent must carry CapDauHacMocNhai; when it doesn't, cd is null and nothing is
				// shown for the turn.
				if (cfg.Hang > 2)
				{
					NGUITools.PlaySound(GameManager.Instance.GetAudioClip("tuyetchieu"));
					CapDauHacMocNhai cd = teamTanCong[luotdau.NguoiTanCong].transform.parent.GetComponent<CapDauHacMocNhai>();
					BattleNhanVat attacker = teamTanCong[luotdau.NguoiTanCong];
					BattleNhanVat victim = teamPhongNgu[luotdau.NguoiTanCong];
					if (cd != null)
					{
						// The row intro is awaited first. The attacker's clone then goes under the
						// left avatar holder when Team1 attacks and under the right one when Team2
						// attacks, and the victim's clone goes under the other.
						yield return StartCoroutine(cd.startVC34(cfg.TenHienThi, attacker.direction));
						Transform ava1 = luotdau.DoiTanCong == KetQuaTranDau.TeamEnum.Team1 ? cd.AvatarTrai.transform : cd.AvatarPhai.transform;
						Transform ava2 = luotdau.DoiTanCong == KetQuaTranDau.TeamEnum.Team1 ? cd.AvatarPhai.transform : cd.AvatarTrai.transform;
							
						yield return StartCoroutine(playVC34Visual(attacker, victim, luotdau.VoCong, luotdau.DanhSachThuongTon[0], ava1, ava2));
					}
				}
				else
				{
					CapDau cd = teamTanCong[luotdau.NguoiTanCong].transform.parent.GetComponent<CapDau>();
					BattleNhanVat attacker = teamTanCong[luotdau.NguoiTanCong];
					BattleNhanVat victim = teamPhongNgu[luotdau.NguoiTanCong];
					
					bool team2 = luotdau.DoiTanCong == KetQuaTranDau.TeamEnum.Team2;
					
					// For single-target skills, only the first damage entry is used, and its HoThe
					// state decides how the hit is shown.
					if (cfg.LoaiVoCong == LoaiVoCong.DonThe)
					{
						bool hoThe = luotdau.DanhSachThuongTon[0].TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.HoThe);
						yield return StartCoroutine(playCutSceneVoCongDonThe(attacker, victim, cfg, luotdau.DanhSachThuongTon[0].Value, team2, hoThe));
						
					}
					else if (cfg.LoaiVoCong == LoaiVoCong.DaThe)
					{
						// Damage entry i belongs to defender row i, and only defenders with Mau
						// above 0 are kept. For example, with 3 entries and defender 1 at 0 Mau,
						// the victims are rows 0 and 2 with entries 0 and 2. Other LoaiVoCong
						// values show nothing.
						List<BattleNhanVat> victims = new List<BattleNhanVat>();
						List<KetQuaTranDau.ThuongTon> thuongTon = new List<KetQuaTranDau.ThuongTon>();
						for (int i = 0 ; i < luotdau.DanhSachThuongTon.Count ; i++)
						{
							KetQuaTranDau.ThuongTon tt = luotdau.DanhSachThuongTon[i];
							if (teamPhongNgu[i].Mau>0)
							{
								thuongTon.Add(tt);
								victims.Add(teamPhongNgu[i]);
							}
						}
						yield return StartCoroutine(playCutSceneVoCongDaThe(attacker, victims, cfg, thuongTon, team2));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Plays the turns in list order, waiting for each one to finish and then adding a 0.2 s gap.
	/// </summary>
	IEnumerator playHiepDau(List<KetQuaTranDau.LuotDau> hiepDau)
	{
		for (int i = 0 ; i < hiepDau.Count ; i++ )
		{
			KetQuaTranDau.LuotDau luotdau = hiepDau[i];
			yield return StartCoroutine(playLuotDau(luotdau));
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	/// <summary>
	/// The widget that every UIAnchor under the panel is pointed at; see SetGameFrame and Awake.
	/// </summary>
	public UIWidget GameFrame;
	
	/// <summary>
	/// XepHangNhanVat sets its thoiGianTuCongLuc, and DauNoiCongVisual then waits on that value, so
	/// the order of those two calls matters.
	/// </summary>
	public EGSpritesEffect dauNoiCongSprites;
	public GameObject DauNoiCongPanel;
	/// <summary>
	/// Lists the names of the Hiep3 characters with Mau above 0 and shows them on left and right
	/// ranking objects at x -100 and 100, which Unity destroys after liveTime. It waits
	/// timeXepHang, then stores the rest of the left object's lifetime in the sprites: liveTime 3
	/// and timeXepHang 1.2 give 1.8. The left object's timings are used for both sides.
	/// </summary>
	IEnumerator XepHangNhanVat()
	{
		List<KetQuaTranDau.VoGia> vogia1 = _ketQua.Hiep3.DoiHinh1;
		List<KetQuaTranDau.VoGia> vogia2 = _ketQua.Hiep3.DoiHinh2;
		
		ArrayList nvList1 = new ArrayList();
		ArrayList nvList2 = new ArrayList();
		
		for (int i = 0 ; i < vogia1.Count ; i++)
		{
			if (vogia1[i].Mau > 0)
				nvList1.Add(vogia1[i].Name);
		}
		
		for (int i = 0 ; i < vogia2.Count ; i++)
		{
			if (vogia2[i].Mau > 0)
				nvList2.Add(vogia2[i].Name);
		}
		
		GameObject go1 = Instantiate(Resources.Load("Prefab/GUI/Battle/XepHangTrai")) as GameObject;
		GameObject go2 = Instantiate(Resources.Load("Prefab/GUI/Battle/XepHangPhai")) as GameObject;
		go1.transform.parent = DauNoiCongPanel.transform;
		go1.transform.localPosition = new Vector3(-100, 0, -5);
		go1.transform.localScale = Vector3.one;
		go1.transform.localRotation = Quaternion.identity;
		
		go2.transform.parent = DauNoiCongPanel.transform;
		go2.transform.localPosition = new Vector3(100, 0, -5);
		go2.transform.localScale = Vector3.one;
		go2.transform.localRotation = Quaternion.identity;
		
		XepHangNhanVat xephang1 = go1.GetComponent<XepHangNhanVat>();
		XepHangNhanVat xephang2 = go2.GetComponent<XepHangNhanVat>();
		xephang1.SetInfo(nvList1);
		xephang2.SetInfo(nvList2);
		
		Destroy(go1, xephang1.liveTime);
		Destroy(go2, xephang2.liveTime);
		
		yield return new WaitForSeconds(xephang1.timeXepHang);//bang thoi gian bung pháo hoa
		
		dauNoiCongSprites.thoiGianTuCongLuc = xephang1.liveTime - xephang1.timeXepHang;
		dauNoiCongSprites.gameObject.SetActive(true);
		dauNoiCongSprites.ResetAnimation();
		
	}
	
	/// <summary>
	/// Runs the Hiep3 contest. Each side's NoiLuc drains by the same step for 75 frames, and once
	/// it is empty the Mau drains instead; the step is the smaller side total divided by 75. Team 1
	/// with Mau 100 and NoiLuc 50 against team 2 with 60 and 30 gives a step of 1.2. Team 2's
	/// NoiLuc clamps to 0 on frame 26, and 50 more steps leave its Mau near 0. Team 1 ends with
	/// about 59 Mau.
	/// </summary>
	IEnumerator DauNoiCongVisual()
	{
		if (DauNoiCongPanel != null)
		{
			DauNoiCongPanel.SetActive(true);
		}
		
		float totalMau1 = 0;
		float totalNoiLuc1 = 0;
		float totalMau2 = 0;
		float totalNoiLuc2 = 0;
		// 75 frames of 0.04 s each come to about 3 s, plus any pauses.
		int numFrame = 75;
		
		List<float> noiLucList1 = new List<float>();
		List<float> noiLucList2 = new List<float>();
		
		List<float> mauList1 = new List<float>();
		List<float> mauList2 = new List<float>();
		
		foreach (KetQuaTranDau.VoGia vogia in _ketQua.Hiep3.DoiHinh1)
		{
			totalMau1 += vogia.Mau;
			totalNoiLuc1 += vogia.NoiLuc;
			noiLucList1.Add(vogia.NoiLuc);
			mauList1.Add(vogia.Mau);
		}
		
		foreach (KetQuaTranDau.VoGia vogia in _ketQua.Hiep3.DoiHinh2)
		{
			totalMau2 += vogia.Mau;
			totalNoiLuc2 += vogia.NoiLuc;
			noiLucList2.Add(vogia.NoiLuc);
			mauList2.Add(vogia.Mau);
		}
		
		
		
		float total1 = totalMau1 + totalNoiLuc1;
		float total2 = totalMau2 + totalNoiLuc2;
		
		
		// Because the step is derived from the smaller total, only the weaker side reaches about
		// zero by the last frame.
		float minVal = total1 > total2 ? total2 : total1;
		float stepVal = minVal / numFrame;
		float mau1 = totalMau1;
		float noiluc1 = totalNoiLuc1;
		
		float mau2 = totalMau2;
		float noiluc2 = totalNoiLuc2;
		
		// The sprites and bars stay hidden while the ranking intro runs.
		dauNoiCongSprites.gameObject.SetActive(false);
		mauNoiLucTeam1.gameObject.SetActive(false);
		mauNoiLucTeam2.gameObject.SetActive(false);
		
		// The 4 passed here makes Unity destroy this particle on its own after 4 s.
		CreateParticle("DauNoiCong_A", 4);
		
		yield return StartCoroutine(XepHangNhanVat());
		
		// This wait only lines up with the sprites if XepHangNhanVat has just stored
		// thoiGianTuCongLuc.
		yield return new WaitForSeconds(dauNoiCongSprites.thoiGianTuCongLuc - 0.1f);//bang vs khoang thoi gian hoa lua chay vao dau noi cong
				
		// With 0 the particle isn't auto-destroyed; it is replaced by DauNoiCong_C when the first
		// side's NoiLuc runs out.
		GameObject noicongBObj = CreateParticle("DauNoiCong_B", 0);
		GameObject noicongCObj = null;
		
		DauNoiCongPanel.GetComponent<Animation>().Play();
		yield return StartCoroutine(dauNoiCongSprites.StartDauNoiCong());
		// Stopping an Animation doesn't rewind it, so the panel's x and y are reset to 0
		// afterwards while its z is kept.
		DauNoiCongPanel.GetComponent<Animation>().Stop();
		
		DauNoiCongPanel.transform.localPosition = new Vector3(0, 0, DauNoiCongPanel.transform.localPosition.z);
		
		mauNoiLucTeam1.gameObject.SetActive(true);
		mauNoiLucTeam2.gameObject.SetActive(true);
		
		for (int frame = 0 ; frame < numFrame ; frame ++)
		{
			noiluc1 -= stepVal;
			// Once NoiLuc would go negative it is held at 0 and the step comes out of Mau instead.
			if (noiluc1 < 0)
			{
				noiluc1 = 0;
				mau1 -= stepVal;
				
				// A destroyed object compares null on later frames, so the swap from B to C runs
				// only for the first side whose NoiLuc runs out.
				if (noicongBObj != null)
				{
					Destroy(noicongBObj);
					noicongCObj = CreateParticle("DauNoiCong_C", 0);
					DauNoiCongPanel.GetComponent<Animation>().Play();
					yield return StartCoroutine(dauNoiCongSprites.RestartDauNoiCong());
					DauNoiCongPanel.GetComponent<Animation>().Stop();
					DauNoiCongPanel.transform.localPosition = new Vector3(0, 0, DauNoiCongPanel.transform.localPosition.z);
				}
			}
			
			bool shouldbreak = false;
			// Only the last member with NoiLuc left is drained each frame, from the end of the
			// list backwards. When that member reaches zero, shouldbreak adds a 0.3 s pause. For
			// example, with [20, 10] and a step of 1.2, member 1 empties on frame 9. These
			// per-member lists affect only the pacing, not the bars.
			for (int i = noiLucList1.Count - 1 ; i >=0 ; i--)
			{
				if (noiLucList1[i] > 0)
				{
					noiLucList1[i] -= stepVal;
					if (noiLucList1[i] <=0)
					{
						shouldbreak = true;
					}
					break;
				}
			}
			
			for (int i = noiLucList2.Count - 1 ; i >=0 ; i--)
			{
				if (noiLucList2[i] > 0)
				{
					noiLucList2[i] -= stepVal;
					if (noiLucList2[i] <=0)
					{
						shouldbreak = true;
					}
					break;
				}
			}
			
			
			// The bar takes fractions of the starting totals, for example 59.2/100 Mau and 0/50
			// NoiLuc.
			mauNoiLucTeam1.SetData(mau1 / totalMau1, noiluc1 / totalNoiLuc1);
			
			noiluc2 -= stepVal;
			if (noiluc2 < 0)
			{
				noiluc2 = 0;
				mau2 -= stepVal;
				
				if (noicongBObj != null)
				{
					Destroy(noicongBObj);
					noicongCObj = CreateParticle("DauNoiCong_C", 0);
					DauNoiCongPanel.GetComponent<Animation>().Play();
					yield return StartCoroutine(dauNoiCongSprites.RestartDauNoiCong());
					DauNoiCongPanel.GetComponent<Animation>().Stop();
					
					DauNoiCongPanel.transform.localPosition = new Vector3(0, 0, DauNoiCongPanel.transform.localPosition.z);
				}
			}
			
			mauNoiLucTeam2.SetData(mau2 / totalMau2, noiluc2 / totalNoiLuc2);
			
			yield return new WaitForSeconds(0.04f);
			
			if (shouldbreak)
			{
				yield return new WaitForSeconds(0.3f);
			}
		}
		
		yield return new WaitForSeconds(0.2f);
		
		bool team1Win = true;
		
		// A tie in the totals counts as a team 1 win.
		if (total1 < total2)
		{
			team1Win = false;
		}
		
		// The C particle is removed before the closing effect, which brings its own particle.
		if (noicongCObj != null)
		{
			Destroy(noicongCObj);
		}
		DauNoiCongPanel.GetComponent<Animation>().Play();
		yield return StartCoroutine(PlayEndNoiCongEffect(team1Win));
		DauNoiCongPanel.GetComponent<Animation>().Stop();
		DauNoiCongPanel.transform.localPosition = new Vector3(0, 0, DauNoiCongPanel.transform.localPosition.z);
		
		// The panel is hidden again once the closing effect has finished.
		if (DauNoiCongPanel != null)
		{
			DauNoiCongPanel.SetActive(false);
		}
	}
	
	/// <summary>
	/// Hiep1 gets the full sequence: rows, both sides flying in, side-wide effects, buffs and
	/// turns. Hiep2 shows the round banner, rebuilds the rows from its own lineups, flies them in
	/// and plays its turns, without effects or buffs. Hiep3 only runs the bar contest. One frame
	/// later onGameFinished is raised.
	/// </summary>
	IEnumerator PlayGameVisual()
	{
		if (_ketQua != null)
		{
			if (_ketQua.Hiep1 != null)
			{
				// Runs before everything else in the hiep, because the later steps index the
				// character lists that it fills.
				SetDoiHinh(_ketQua.Hiep1.DoiHinh1, _ketQua.Hiep1.DoiHinh2);
				
				yield return StartCoroutine(NhanVatFlyIn(_ketQua.Hiep1.DoiHinh1, _ketQua.Hiep1.DoiHinh2, true, true));
				
				yield return null;
				yield return StartCoroutine(PlayBuaChuBiThuat());
				
				yield return StartCoroutine(PlayBuffs(true, true));
			
				yield return StartCoroutine(playHiepDau(_ketQua.Hiep1.LuotDau));
			}
			
			if (_ketQua.Hiep2 != null)
			{
				if(hiepDauFlyIn != null)
				{
					hiepDauFlyIn.gameObject.SetActive(true);
					hiepDauFlyIn.Label2.text = "Hai";
					// The banner's fly-in is awaited and then hidden one frame later, before the
					// Hiep2 rows are built.
					yield return StartCoroutine(hiepDauFlyIn.FlyIn(0.2f));
					
					yield return null;
								
					hiepDauFlyIn.gameObject.SetActive(false);
				}
				
				// Rebuilding destroys the Hiep1 rows, so Hiep2 starts with fresh characters.
				SetDoiHinh(_ketQua.Hiep2.DoiHinh1, _ketQua.Hiep2.DoiHinh2);
				
				yield return StartCoroutine(NhanVatFlyIn(_ketQua.Hiep2.DoiHinh1, _ketQua.Hiep2.DoiHinh2, true, true));
			
				yield return StartCoroutine(playHiepDau(_ketQua.Hiep2.LuotDau));
			}
			
			if (_ketQua.Hiep3 != null)
			{
				yield return StartCoroutine(DauNoiCongVisual());
			}
		}
		
		yield return null;
		
		if (onGameFinished != null)
		{
			onGameFinished();
		}
		
	}
	
	/// <summary>
	/// Same as PlayGameVisual, except that in Hiep1 the flags choose, per side, between flying in
	/// and appearing in place, and only the flagged sides show buffs. Hiep2 always flies both sides
	/// in.
	/// </summary>
	IEnumerator PlayGameVisual2(bool flyInTeam1, bool flyInTeam2)
	{
		if (_ketQua != null)
		{
			if (_ketQua.Hiep1 != null)
			{
				SetDoiHinh(_ketQua.Hiep1.DoiHinh1, _ketQua.Hiep1.DoiHinh2);
				
				yield return StartCoroutine(NhanVatFlyIn(_ketQua.Hiep1.DoiHinh1, _ketQua.Hiep1.DoiHinh2, flyInTeam1, flyInTeam2));
				
				yield return null;
				yield return StartCoroutine(PlayBuaChuBiThuat());
				
				yield return StartCoroutine(PlayBuffs(flyInTeam1, flyInTeam2));
			
				yield return StartCoroutine(playHiepDau(_ketQua.Hiep1.LuotDau));
			}
			
			if (_ketQua.Hiep2 != null)
			{
				if(hiepDauFlyIn != null)
				{
					hiepDauFlyIn.gameObject.SetActive(true);
					hiepDauFlyIn.Label2.text = "Hai";
					yield return StartCoroutine(hiepDauFlyIn.FlyIn(0.2f));
					
					yield return null;
								
					hiepDauFlyIn.gameObject.SetActive(false);
				}
				
				SetDoiHinh(_ketQua.Hiep2.DoiHinh1, _ketQua.Hiep2.DoiHinh2);
				
				yield return StartCoroutine(NhanVatFlyIn(_ketQua.Hiep2.DoiHinh1, _ketQua.Hiep2.DoiHinh2, true, true));
			
				yield return StartCoroutine(playHiepDau(_ketQua.Hiep2.LuotDau));
			}
			
			if (_ketQua.Hiep3 != null)
			{
				yield return StartCoroutine(DauNoiCongVisual());
			}
		}
		
		yield return null;
		
		if (onGameFinished != null)
		{
			onGameFinished();
		}
		
	}
	
	
	
	
	/// <summary>
	/// Loads the named prefab from FX/Prefabs/GUI and places it under DauNoiCongPanel at local z
	/// -20. A liveTime above 0 makes Unity destroy it after that many seconds; with 0 the caller
	/// must destroy it. If the prefab isn't found, Instantiate throws.
	/// </summary>
	private GameObject CreateParticle(string name, float liveTime)
	{
		GameObject particlePrefab = Resources.Load("FX/Prefabs/GUI/" + name) as GameObject;
		GameObject particleObj = Instantiate(particlePrefab) as GameObject;
		particleObj.transform.parent = DauNoiCongPanel.transform;
		particleObj.transform.localScale = Vector3.one;
		particleObj.transform.localPosition = new Vector3(0, 0, -20);
		
		if (liveTime > 0)
		{
			Destroy(particleObj, liveTime);
		}
		
		return particleObj;
	}
	
	/// <summary>
	/// Removes the existing row objects before starting playback; SetKetQua must already have set
	/// the result.
	/// </summary>
	public void PlayGame()
	{
		
		CapDauHacMocNhai[] capDaus = ListCapDau.GetComponentsInChildren<CapDauHacMocNhai>();
		foreach (CapDauHacMocNhai capdau in capDaus)
		{
			if(capdau != null)
			{
				GameObject.DestroyImmediate(capdau.gameObject);
			}
		}
		
		StartCoroutine(PlayGameVisual());
	}
	
	/// <summary>
	/// Starts playback with per-side fly-in flags for Hiep1 without clearing rows first; SetDoiHinh
	/// clears them when the first hiep begins.
	/// </summary>
	public void PlayGame2(bool flyInTeam1, bool flyInTeam2)
	{
		StartCoroutine(PlayGameVisual2(flyInTeam1, flyInTeam2));
	}
	
	/// <summary>
	/// Called by OnSkipButtonClick; nothing in this class stops the running coroutines when the
	/// button is clicked.
	/// </summary>
	public Action onSkipVisual = null;
	
	public UILabel SpeedLabel;
	
	public void OnSkipButtonClick()
	{
		if (onSkipVisual != null)
		{
			onSkipVisual();
		}
	}
	
	/// <summary>
	/// Plays the closing sound and the D particle, which is rotated 180 degrees about Y when team 1
	/// wins. It then waits the same 1.9 s after which the particle destroys itself, so it returns
	/// once the particle is gone.
	/// </summary>
	private IEnumerator PlayEndNoiCongEffect(bool team1Win)
	{
		NGUITools.PlaySound(GameManager.Instance.GetAudioClip("noicong"));
		
		float endTime = 1.9f;
		
		GameObject endParObj = CreateParticle("DauNoiCong_D", endTime);
		if (team1Win)
		{
			endParObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
		}
		
		dauNoiCongSprites.PlayExplosion(team1Win);
		
		yield return new WaitForSeconds(endTime);
	}
}
