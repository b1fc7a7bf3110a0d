/*
 * Replays a precomputed battle result on screen as a chain of Unity coroutines. SetKetQua stores
 * the result and fills the header labels, and PlayGame or PlayGameDongNhan then starts the
 * playback coroutine together with the skip-button timer. Playback rebuilds the fighter rows with
 * SetDoiHinh, flies them in, and plays team-wide techniques, buffs, the first-attacker flag and
 * then each turn in order. Round two is played the same way if present, and round three is played
 * as an animated contest of summed health and internal force. The row lists
 * NhanVatTeam1/NhanVatTeam2 are indexed by lineup position in every effect, and luotdauIndex
 * counts finished turns against the pauseIndex/pauseTime queues; onGameFinished fires when
 * playback ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleReplayPanel : MonoBehaviour
{
	/// <summary>
	/// Parent of the CapDau rows; each row pairs the team 1 and team 2 fighters at the same index.
	/// SetDoiHinh rebuilds the rows, and the EGGUIList on this object lays them out.
	/// </summary>
	public GameObject ListCapDau;
	public UILabel MonPhai1Name;
	public UILabel MonPhai2Name;
	public UILabel DanhVong1Label;
	public UILabel DanhVong2Label;
	public Transform TienThuParent;
	public BarNoiLucMau mauNoiLucTeam1;
	public BarNoiLucMau mauNoiLucTeam2;
	public EGSpritesEffect hiep3Sprites;
	public GameObject Hiep3Panel;
	public HiepDauFlyIn hiepDauFlyIn;
	public UIPanel SkillCutScenePanel;

	/// <summary>
	/// Number of turns finished so far. It rises after each turn that has damage entries and once
	/// after round three, and it is compared with pauseIndex[0] to decide when to pause.
	/// </summary>
	int luotdauIndex = 0;
	/// <summary>
	/// pauseIndex and pauseTime work as parallel queues read from the front. When luotdauIndex
	/// equals pauseIndex[0], a chat popup is shown, playback waits pauseTime[0] seconds, and both
	/// heads are removed. Only the head is ever compared, so an entry below a turn already passed
	/// never matches and holds back every entry behind it.
	/// </summary>
	public List<int> pauseIndex;
	public List<float> pauseTime;
	/// <summary>
	/// Result set by SetKetQua and read by every playback coroutine, so SetKetQua has to run before
	/// PlayGame or PlayGameDongNhan.
	/// </summary>
	KetQuaTranDau _ketQua;
	/// <summary>
	/// Raised at the end of either playback coroutine and also by OnSkipButtonClick.
	/// </summary>
	public event System.Action onGameFinished;

	/// <summary>
	/// Fighter views in row order, filled by SetDoiHinh. Index i in each list is lineup entry i of
	/// the current round, and that is how turns, buffs and techniques find their targets.
	/// </summary>
	List<BattleNhanVat> NhanVatTeam1 = new List<BattleNhanVat>();
	List<BattleNhanVat> NhanVatTeam2 = new List<BattleNhanVat>();

	public UIWidget GameFrame;

	/// <summary>
	/// Replaces all rows with one row per index up to the longer lineup. For example, with 3
	/// fighters on team 1 and 2 on team 2 it builds 3 rows, the third row shows only its team 1
	/// side, and the lists end with 3 and 2 entries.
	/// </summary>
	public void SetDoiHinh(List<KetQuaTranDau.VoGia> team1, List<KetQuaTranDau.VoGia> team2)
	{
		// Loaded once and instantiated for each row.
		Object capDauPrefab = Resources.Load("Prefab/GUI/Battle/CapDau");

		// clear player
		NhanVatTeam1.Clear();
		NhanVatTeam2.Clear();
		// Old rows are removed with DestroyImmediate because Destroy would keep them alive until
		// the end of the frame, and Reposition below would still lay them out with the new ones.
		CapDau[] capDaus = ListCapDau.GetComponentsInChildren<CapDau>();
		foreach (CapDau item in capDaus)
		{
			if (item != null)
			{
				GameObject.DestroyImmediate(item.gameObject);
			}
		}

		// Row count is the larger lineup size.
		int numberPlayer = team1.Count > team2.Count ? team1.Count : team2.Count;

		for (int i = 0; i < numberPlayer; i++)
		{
			KetQuaTranDau.VoGia vogiat1 = null;
			KetQuaTranDau.VoGia vogiat2 = null;

			GameObject capDauGO = Instantiate(capDauPrefab) as GameObject;
			CapDau capDau = capDauGO.GetComponent<CapDau>();
			capDauGO.transform.parent = ListCapDau.transform;
			capDauGO.transform.localScale = Vector3.one;
			capDauGO.transform.localPosition = Vector3.zero;
			capDauGO.transform.localRotation = Quaternion.identity;
            
            // Both sides are hidden first, so a row past the end of the shorter team stays empty
            // on that side.
            capDau.Team1.gameObject.SetActive(false);
            capDau.Team2.gameObject.SetActive(false);

			if (i < team1.Count)
			{
				capDau.Team1.gameObject.SetActive(true);
				vogiat1 = team1[i];
				string tenhienthi = ConfigManager.instance.nhanVatCfgs[vogiat1.Name].TenHienThi;
				// Health is rounded to the nearest whole number for display; the character name is
				// passed alongside the display name.
				capDau.Team1.SetData(tenhienthi, Mathf.RoundToInt(vogiat1.Mau), vogiat1.Name);
				NhanVatTeam1.Add(capDau.Team1);
			}

			if(i < team2.Count)
			{
				capDau.Team2.gameObject.SetActive(true);
				vogiat2 = team2[i];
				string tenhienthi = ConfigManager.instance.nhanVatCfgs[vogiat2.Name].TenHienThi;
				capDau.Team2.SetData(tenhienthi, Mathf.RoundToInt(vogiat2.Mau), vogiat2.Name);
				NhanVatTeam2.Add(capDau.Team2);
			}
		}

		// The list is given the row count before Reposition lays out the new children.
		ListCapDau.GetComponent<EGGUIList>().numOfPlayer = numberPlayer;
		ListCapDau.GetComponent<EGGUIList>().Reposition();
	}

	/// <summary>
	/// Flies each row in from 500 units away over 0.4 s, with both sides of a row starting together
	/// and each row starting 0.1 s after the previous one. With 3 rows the coroutine returns after
	/// 0.3 s, while the last row (started at 0.2 s) is still moving until 0.6 s.
	/// </summary>
	IEnumerator NhanVatFlyIn()
	{
		int numRow = NhanVatTeam1.Count < NhanVatTeam2.Count ? NhanVatTeam2.Count : NhanVatTeam1.Count;
		float outRange = 500;
		float duration = 0.4f;
		float delay = 0.1f;
		for (int i = 0; i < numRow; i++)
		{
			if (i < NhanVatTeam1.Count)
			{
				NhanVatTeam1[i].FlyIn(outRange, duration);
			}

			if (i < NhanVatTeam2.Count)
			{
				NhanVatTeam2[i].FlyIn(outRange, duration);
			}

			yield return new WaitForSeconds(delay);
		}
	}

	/// <summary>
	/// Picks a skip-button delay in seconds from how many rounds the result holds: 30 when there is
	/// a round three, 15 when there is a round two but no round three, and 5 otherwise.
	/// </summary>
	public float DanhGiaTranDauToEnableSkip(KetQuaTranDau ketqua)
	{
		if (ketqua.Hiep3 != null)
			return 30;
		else if (ketqua.Hiep2 != null)
			return 15;
		else return 5;
	}

	public GameObject skipButton;
	/// <summary>
	/// Cached in Awake. While it is null, DelayEnableSkipButton changes nothing.
	/// </summary>
	BoxCollider skipButtonCollider;
	/// <summary>
	/// Disables the skip button's collider so it can't be clicked, waits the given time, then
	/// re-enables it and refreshes every UIButton on it to its enabled colour. A time of zero or
	/// less enables it again in the same frame.
	/// </summary>
	IEnumerator DelayEnableSkipButton(float time)
	{
		if (skipButtonCollider != null)
		{
			skipButtonCollider.enabled = false;
		}

		if (time > 0)
			yield return new WaitForSeconds(time);

		if (skipButtonCollider != null)
		{
			skipButtonCollider.enabled = true;

			UIButton[] btnTween = skipButton.GetComponents<UIButton>();
			foreach (UIButton btn in btnTween)
			{
				btn.UpdateColor(true, true);
			}
		}
	}

	/// <summary>
	/// Stores the result and shows both team names and reputations taken from the result itself.
	/// </summary>
	public void SetKetQua(KetQuaTranDau ketqua)
	{
		_ketQua = ketqua;
		MonPhai1Name.text = ketqua.Team1.Name;
		MonPhai2Name.text = ketqua.Team2.Name;
		DanhVong1Label.text = ketqua.Team1.DanhVong.ToString();
		DanhVong2Label.text = ketqua.Team2.DanhVong.ToString();

		LogVoLamPho(ketqua);
	}

	/// <summary>
	/// Sets status 1 in VoLamPhoForm for every fighter in round one's team 2 lineup. It reads Hiep1
	/// without a null check, so the result must have a round one.
	/// </summary>
	public void LogVoLamPho(KetQuaTranDau kq)
	{
		foreach (KetQuaTranDau.VoGia vogia in kq.Hiep1.DoiHinh2)
		{
			VoLamPhoForm.SetVoLamPhoStatus(vogia.Name, 1);
		}
	}

	/// <summary>
	/// Same as the other overload, but the reputations come from the caller. A negative danhVong2
	/// is shown as "????" instead of a number.
	/// </summary>
	public void SetKetQua(KetQuaTranDau ketqua, int danhVong1, int danhVong2)
	{
		_ketQua = ketqua;
		MonPhai1Name.text = ketqua.Team1.Name;
		MonPhai2Name.text = ketqua.Team2.Name;
		DanhVong1Label.text = danhVong1.ToString();
		if(danhVong2 < 0)
		{
			DanhVong2Label.text = "????";
		} else {
			DanhVong2Label.text = danhVong2.ToString();
		}

		LogVoLamPho(ketqua);
	}

	/// <summary>
	/// Spawns the first-attacker flag under TienThuParent at y 60, with x -110 for team 1 and +110
	/// for any other value.
	/// </summary>
	void TienThu(KetQuaTranDau.TeamEnum tienthu)
	{
		GameObject tienThuGO = Instantiate(Resources.Load("Prefab/GUI/TienThuFlag")) as GameObject;
		tienThuGO.transform.parent = TienThuParent;
		tienThuGO.transform.localScale = Vector3.one;
		tienThuGO.transform.localRotation = Quaternion.identity;

		if (tienthu == KetQuaTranDau.TeamEnum.Team1)
		{
			tienThuGO.transform.localPosition = new Vector3(-110, 60, 0);
		}
		else
		{
			tienThuGO.transform.localPosition = new Vector3(110, 60, 0);
		}
	}

	/// <summary>
	/// Shows up to three buffs per round-one fighter in three passes, one pass per buff index. Pass
	/// k plays buff k on every row that has one, with one frame between rows, then waits 1 s if
	/// anything was shown. For example, team 1 buff counts [2, 0] with team 2 [1]: pass 0 shows row
	/// 0 on both sides and waits, pass 1 shows team 1 row 0 and waits, and pass 2 shows nothing and
	/// does not wait. Buffs past the third are never shown.
	/// </summary>
	IEnumerator PlayBuffs()
	{
		int numTeam1 = _ketQua.Hiep1.DoiHinh1.Count;
		int numTeam2 = _ketQua.Hiep1.DoiHinh2.Count;
		int maxNum = numTeam1 > numTeam2 ? numTeam1 : numTeam2;

		bool shouldWaitForNewTurn = false;

		for (int i = 0; i < maxNum; i++)
		{
			bool haveEffect = false;
			if (i < numTeam1)
			if (_ketQua.Hiep1.DoiHinh1[i].Buffs.Count > 0)
			{
				ChiSoCoBan buffProp = _ketQua.Hiep1.DoiHinh1[i].Buffs[0].BuffProp;
				string vcName = _ketQua.Hiep1.DoiHinh1[i].Buffs[0].VoCongName;
				VoCongCfg cfg = null;
				// A technique name missing from the config skips the animation but still counts as
				// an effect, so the row still takes a frame and the pass still ends with the 1 s
				// wait.
				if(ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
				{
					NhanVatTeam1[i].PlayBuff(buffProp, cfg.TenHienThi);
				}
				haveEffect = true;
			}

			if (i < numTeam2)
			if (_ketQua.Hiep1.DoiHinh2[i].Buffs.Count > 0)
			{
				ChiSoCoBan buffProp = _ketQua.Hiep1.DoiHinh2[i].Buffs[0].BuffProp;
				string vcName = _ketQua.Hiep1.DoiHinh2[i].Buffs[0].VoCongName;
				VoCongCfg cfg = null;
				if(ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
				{
					NhanVatTeam2[i].PlayBuff(buffProp, cfg.TenHienThi);
				}
				haveEffect = true;
			}

			if (haveEffect)
			{
				shouldWaitForNewTurn = true;
				yield return null;
			}
		}

		if (shouldWaitForNewTurn)
			yield return new WaitForSeconds(1f);
		shouldWaitForNewTurn = false;

		for (int i = 0; i < maxNum; i++)
		{
			bool haveEffect = false;
			if (i < numTeam1)
			if (_ketQua.Hiep1.DoiHinh1[i].Buffs.Count > 1)
			{
				ChiSoCoBan buffProp = _ketQua.Hiep1.DoiHinh1[i].Buffs[1].BuffProp;
				string vcName = _ketQua.Hiep1.DoiHinh1[i].Buffs[1].VoCongName;
				VoCongCfg cfg = null;
				if(ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
				{
					NhanVatTeam1[i].PlayBuff(buffProp, cfg.TenHienThi);
				}
				haveEffect = true;
			}

			if (i < numTeam2)
			if (_ketQua.Hiep1.DoiHinh2[i].Buffs.Count > 1)
			{
				ChiSoCoBan buffProp = _ketQua.Hiep1.DoiHinh2[i].Buffs[1].BuffProp;
				string vcName = _ketQua.Hiep1.DoiHinh2[i].Buffs[1].VoCongName;
				VoCongCfg cfg = null;
				if(ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
				{
					NhanVatTeam2[i].PlayBuff(buffProp, cfg.TenHienThi);
				}
				haveEffect = true;
			}

			if (haveEffect)
			{
				shouldWaitForNewTurn = true;
				yield return null;
			}
		}

		if (shouldWaitForNewTurn)
			yield return new WaitForSeconds(1f);
		shouldWaitForNewTurn = false;

		for (int i = 0; i < maxNum; i++)
		{
			bool haveEffect = false;
			if (i < numTeam1)
			{
				if (_ketQua.Hiep1.DoiHinh1[i].Buffs.Count > 2)
				{
					ChiSoCoBan buffProp = _ketQua.Hiep1.DoiHinh1[i].Buffs[2].BuffProp;
					string vcName = _ketQua.Hiep1.DoiHinh1[i].Buffs[2].VoCongName;
					VoCongCfg cfg = null;
					if(ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
                    {
					    NhanVatTeam1[i].PlayBuff(buffProp, cfg.TenHienThi);
                    }
					haveEffect = true;
				}
			}

			if (i < numTeam2)
			{
				if (_ketQua.Hiep1.DoiHinh2[i].Buffs.Count > 2)
				{
					ChiSoCoBan buffProp = _ketQua.Hiep1.DoiHinh2[i].Buffs[2].BuffProp;
					string vcName = _ketQua.Hiep1.DoiHinh2[i].Buffs[2].VoCongName;
					VoCongCfg cfg = null;

					if(ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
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
			yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// Plays up to three secret arts per round-one fighter in three passes by index, one at a time.
	/// For each art, the caster's animation plays, then 0.5 s later every fighter on the caster's
	/// own team shows the effect, then there is a 1 s wait. Arts whose names are not in the config
	/// take no time.
	/// </summary>
	IEnumerator PlayBiThuat()
	{
		int numTeam1 = _ketQua.Hiep1.DoiHinh1.Count;
		int numTeam2 = _ketQua.Hiep1.DoiHinh2.Count;
		int maxNum = numTeam1 > numTeam2 ? numTeam1 : numTeam2;

		for (int i = 0; i < maxNum; i++)
		{
			if (i < numTeam1)
			{
				KetQuaTranDau.VoGia vogia = _ketQua.Hiep1.DoiHinh1[i];
				if (vogia.BiThuat.Count > 0)
				{
					ChiSoCoBan buffProp = vogia.BiThuat[0].BuffProp;
					string vcName = vogia.BiThuat[0].VoCongName;
					VoCongCfg cfg = null;

					if(ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
					{
						NhanVatTeam1[i].PlayBiThuat(cfg.TenHienThi, buffProp);
						yield return new WaitForSeconds(0.5f);
						// The loop bound comes from the lineup count but it indexes the row list;
						// the two match only while the rows were built from round one's lineups.
						for (int k = 0; k < _ketQua.Hiep1.DoiHinh1.Count; k++)
						{
							NhanVatTeam1[k].PlayBiBiThuat(buffProp, cfg.CodeName);
						}
						yield return new WaitForSeconds(1);
					}
				}
			}

			if (i < numTeam2)
			{
				KetQuaTranDau.VoGia vogia = _ketQua.Hiep1.DoiHinh2[i];
				if (vogia.BiThuat.Count > 0)
				{
					ChiSoCoBan buffProp = vogia.BiThuat[0].BuffProp;
					string vcName = vogia.BiThuat[0].VoCongName;
					VoCongCfg cfg = null;

					if(ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
                    {
					NhanVatTeam2[i].PlayBiThuat(cfg.TenHienThi, buffProp);
                    yield return new WaitForSeconds(0.5f);
					for (int k = 0; k < _ketQua.Hiep1.DoiHinh2.Count; k++)
					{
						NhanVatTeam2[k].PlayBiBiThuat(buffProp, cfg.CodeName);
					}
					yield return new WaitForSeconds(1);
                    }
				}
			}
		}

		for (int i = 0; i < maxNum; i++)
		{
			if (i < numTeam1)
			{
				KetQuaTranDau.VoGia vogia = _ketQua.Hiep1.DoiHinh1[i];
				if (vogia.BiThuat.Count > 1)
				{
					ChiSoCoBan buffProp = vogia.BiThuat[1].BuffProp;
					string vcName = vogia.BiThuat[1].VoCongName;
					VoCongCfg cfg = null;

					if(ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
					{
						NhanVatTeam1[i].PlayBiThuat(cfg.TenHienThi, buffProp);
						yield return new WaitForSeconds(0.5f);
						for (int k = 0; k < _ketQua.Hiep1.DoiHinh1.Count; k++)
						{
							NhanVatTeam1[k].PlayBiBiThuat(buffProp, cfg.CodeName);
						}
						yield return new WaitForSeconds(1);
					}
				}
			}

			if (i < numTeam2)
			{
				KetQuaTranDau.VoGia vogia = _ketQua.Hiep1.DoiHinh2[i];
				if (vogia.BiThuat.Count > 1)
				{
					ChiSoCoBan buffProp = vogia.BiThuat[1].BuffProp;
					string vcName = vogia.BiThuat[1].VoCongName;
					VoCongCfg cfg = null;

					if(ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
					{
						NhanVatTeam2[i].PlayBiThuat(cfg.TenHienThi, buffProp);
						yield return new WaitForSeconds(0.5f);
						for (int k = 0; k < _ketQua.Hiep1.DoiHinh2.Count; k++)
						{
							NhanVatTeam2[k].PlayBiBiThuat(buffProp, cfg.CodeName);
						}
						yield return new WaitForSeconds(1);
					}
                }
			}
		}

		for (int i = 0; i < maxNum; i++)
		{
			if (i < numTeam1)
			{
				KetQuaTranDau.VoGia vogia = _ketQua.Hiep1.DoiHinh1[i];
				if (vogia.BiThuat.Count > 2)
				{
					ChiSoCoBan buffProp = vogia.BiThuat[2].BuffProp;
					string vcName = vogia.BiThuat[2].VoCongName;
					VoCongCfg cfg = null;

					if(ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
					{
						NhanVatTeam1[i].PlayBiThuat(cfg.TenHienThi, buffProp);
						yield return new WaitForSeconds(0.5f);
						for (int k = 0; k < _ketQua.Hiep1.DoiHinh1.Count; k++)
						{
							NhanVatTeam1[k].PlayBiBiThuat(buffProp, cfg.CodeName);
						}
						yield return new WaitForSeconds(1);
					}
				}
			}

			if (i < numTeam2)
			{
				KetQuaTranDau.VoGia vogia = _ketQua.Hiep1.DoiHinh2[i];
				if (vogia.BiThuat.Count > 2)
				{
					ChiSoCoBan buffProp = vogia.BiThuat[2].BuffProp;
					string vcName = vogia.BiThuat[2].VoCongName;
					VoCongCfg cfg = null;

					if(ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
					{
						NhanVatTeam2[i].PlayBiThuat(cfg.TenHienThi, buffProp);
						yield return new WaitForSeconds(0.5f);
						for (int k = 0; k < _ketQua.Hiep1.DoiHinh2.Count; k++)
						{
							NhanVatTeam2[k].PlayBiBiThuat(buffProp, cfg.CodeName);
						}
						yield return new WaitForSeconds(1);
					}
                }
            }
		}
	}

	/// <summary>
	/// Plays the team-wide techniques from BuaChuBiThuatMP1 and then from BuaChuBiThuatMP2, each
	/// shown by row 0 of its own side. BuaChu and GocBuaChu hit every fighter of the opposing team,
	/// while BiThuat and GocBiThuat affect the caster's own team. Each item takes 1.5 s: 0.5 s
	/// after the caster animation, then 1 s after the targets. Other types, and names missing from
	/// the config, play nothing and take no time.
	/// </summary>
	IEnumerator PlayBuaChuBiThuat()
	{
		int numTeam1 = _ketQua.Hiep1.DoiHinh1.Count;
		int numTeam2 = _ketQua.Hiep1.DoiHinh2.Count;
		int maxNum = numTeam1 > numTeam2 ? numTeam1 : numTeam2;
		if (_ketQua.BuaChuBiThuatMP1 != null)
			foreach (KetQuaTranDau.VoCongBuffAll vc in _ketQua.BuaChuBiThuatMP1)
		{
			// Null entries in the first list are skipped.
			if (vc == null)
				continue;

			VoCongCfg cfg = null;

			if(ConfigManager.instance.voCongCfgs.TryGetValue(vc.VoCongName, out cfg))
			{
			if (vc.VoCongType == LoaiVoCong.BuaChu || vc.VoCongType == LoaiVoCong.GocBuaChu)
			{
				NhanVatTeam1[0].PlayBuaChu(cfg.TenHienThi, cfg.LoaiPhuTro);
				yield return new WaitForSeconds(0.5f);
				for (int k = 0; k < NhanVatTeam2.Count; k++)
				{
					NhanVatTeam2[k].PlayBiBuaChu(cfg.LoaiPhuTro, cfg.CodeName);
				}
				yield return new WaitForSeconds(1);
			}
			else if (vc.VoCongType == LoaiVoCong.BiThuat || vc.VoCongType == LoaiVoCong.GocBiThuat)
			{
				NhanVatTeam1[0].PlayBiThuat(cfg.TenHienThi, cfg.LoaiPhuTro);
				yield return new WaitForSeconds(0.5f);
				for (int k = 0; k < NhanVatTeam1.Count; k++)
				{
					NhanVatTeam1[k].PlayBiBiThuat(cfg.LoaiPhuTro, cfg.CodeName);
				}
				yield return new WaitForSeconds(1);
			}
			}
		}

		if(_ketQua.BuaChuBiThuatMP2 != null)
			foreach (KetQuaTranDau.VoCongBuffAll vc in _ketQua.BuaChuBiThuatMP2)
		{
			VoCongCfg cfg = null;

			if(ConfigManager.instance.voCongCfgs.TryGetValue(vc.VoCongName, out cfg))
			{
			if (vc.VoCongType == LoaiVoCong.BuaChu || vc.VoCongType == LoaiVoCong.GocBuaChu)
			{
				NhanVatTeam2[0].PlayBuaChu(cfg.TenHienThi, cfg.LoaiPhuTro);
				yield return new WaitForSeconds(0.5f);
				for (int k = 0; k < NhanVatTeam1.Count; k++)
				{
					NhanVatTeam1[k].PlayBiBuaChu(cfg.LoaiPhuTro, cfg.CodeName);
				}
				yield return new WaitForSeconds(1);
			}
			else if (vc.VoCongType == LoaiVoCong.BiThuat || vc.VoCongType == LoaiVoCong.GocBiThuat)
			{
				NhanVatTeam2[0].PlayBiThuat(cfg.TenHienThi, cfg.LoaiPhuTro);
				yield return new WaitForSeconds(0.5f);
				for (int k = 0; k < NhanVatTeam2.Count; k++)
				{
					NhanVatTeam2[k].PlayBiBiThuat(cfg.LoaiPhuTro, cfg.CodeName);
				}
				yield return new WaitForSeconds(1);
			}
			}
		}
	}

	/// <summary>
	/// Plays a close-up of one hit using copies of both avatars placed over the given parents. It
	/// fades them in over 0.1 s, plays the attack and then the impact. If any of NeDon,
	/// NePhanChuong or NeLongChau is set, it only waits 0.5 s. Otherwise it shows the damage number
	/// as a critical hit for BaoKich or as skill damage, fades the copies out, and applies the
	/// damage to the real victim row. The copies are destroyed at the end.
	/// </summary>
	IEnumerator playVC34Visual(BattleNhanVat attacker, BattleNhanVat victim, string voCong, KetQuaTranDau.ThuongTon thuongTon, Transform parent1, Transform parent2)
	{
		HeroBattleAvatar avatar1 = attacker.HeroAvatar;
		HeroBattleAvatar avatar2 = victim.HeroAvatar;

		// Copies are animated instead of the row avatars, and they are destroyed once the hit is
		// over.
		GameObject ava1Go = Instantiate(avatar1.gameObject) as GameObject;
		ava1Go.transform.parent = parent1;
		ava1Go.transform.position = avatar1.transform.position;
		// World position is copied first, and then only local z is set to -1, so each copy stays
		// at the same spot on screen but sits in front.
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

		TweenAlpha ta1 = TweenAlpha.Begin(ava1Go, 0.1f, 1);
		TweenAlpha ta2 = TweenAlpha.Begin(ava2Go, 0.1f, 1);

		yield return new WaitForSeconds(0.2f);
		// Random.Range with integers excludes the upper bound, so the clip is hit01, hit02 or
		// hit03.
		NGUITools.PlaySound(GameManager.Instance.GetAudioClip("hit0" + Random.Range(1, 4)));
		attacker.PlayAvatarAttack(ava1Go, 0.2f);
		bool tranhNe = false;
		bool baoKich = false;
		if(thuongTon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.PhanKich))
		{

		}
		if (thuongTon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NeDon))
		{
			tranhNe = true;
		}
		if (thuongTon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NePhanChuong))
		{
			tranhNe = true;
		}
		if (thuongTon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NeLongChau))
		{
			tranhNe = true;
		}

		if (thuongTon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.BaoKich))
		{
			baoKich = true;
		}

		yield return new WaitForSeconds(0.1f);
		// The impact effect is started without waiting, so it runs alongside the damage number.
		StartCoroutine(ava2.PlayImpact(voCong, 1.0f, thuongTon));
		if (tranhNe)
		{
			yield return new WaitForSeconds(0.5f);
		}
		else if (baoKich)
		{
			yield return StartCoroutine(ava2.nhanBaoKichDamage(thuongTon.Value, 0.5f));
		}
		else
		{
			yield return StartCoroutine(ava2.nhanSkillDamage(thuongTon.Value, 0.5f));
		}

		// Playing the tweens in reverse fades both copies back out.
		ta1.Play(false);
		ta2.Play(false);
		yield return new WaitForSeconds(0.2f);
		if (!tranhNe)
		{
		// With HoThe the damage visual runs in parallel and the turn waits on the protection
		// effect; otherwise it waits on the damage visual.
		if (thuongTon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.HoThe))
		{
			StartCoroutine(victim.ThuongTonVisual(thuongTon.Value, 0.2f, true));
			yield return StartCoroutine(victim.playHoThe());
		}
		else
		{
			yield return StartCoroutine(victim.ThuongTonVisual(thuongTon.Value, 0.2f));
		}
		}

		Destroy(ava1Go);
		Destroy(ava2Go);
	}

	/// <summary>
	/// This and the next four wrappers log the fighter name and wait for that fighter's own
	/// animation; none of them involves a target.
	/// </summary>
	IEnumerator PlayNeLongChau(BattleNhanVat player)
	{
		EGDebug.Log(string.Format("PlayNeLongChau {0}", player.name));
		yield return StartCoroutine(player.playNeLongChau());
	}

	IEnumerator PlayGiamDamLongChau(BattleNhanVat player)
	{
		EGDebug.Log(string.Format("PlayGiamDamLongChau {0}", player.name));
		yield return StartCoroutine(player.playGiamDamLongChau());
	}

	IEnumerator PlayDongQuyAmKhi(BattleNhanVat player)
	{
		EGDebug.Log(string.Format("PlayDongQuyAmKhi {0}", player.name));
		yield return StartCoroutine(player.playDongQuyAmKhi());
	}

	IEnumerator PlayNeTangXacSuatAmKhi(BattleNhanVat player)
	{
		EGDebug.Log(string.Format("PlayNeTangXacSuatAmKhi {0}", player.name));
		yield return StartCoroutine(player.playNeTangXacSuatAmKhi());
	}

	IEnumerator PlayChoangAmKhi(BattleNhanVat player)
	{
		EGDebug.Log(string.Format("PlayChoangAmKhi {0}", player.name));
		yield return StartCoroutine(player.playChoang());
	}

	/// <summary>
	/// Plays on the attacker, using the value of the turn's first damage entry.
	/// </summary>
	IEnumerator playHapHuyet(BattleNhanVat attacker, BattleNhanVat victim, KetQuaTranDau.ThuongTon thuongTon)
	{
		EGDebug.Log(string.Format("Hap huyet {0}", attacker.name)); 
		yield return StartCoroutine(attacker.playHapHuyet(thuongTon.Value));
	}

	/// <summary>
	/// Plays on the victim, using the value of the turn's first damage entry.
	/// </summary>
	IEnumerator playPhanChan(BattleNhanVat attacker, BattleNhanVat victim, KetQuaTranDau.ThuongTon thuongTon)
	{
		EGDebug.Log(string.Format("Phan Chan {0} to {1}", attacker.name, victim.name)); 
		yield return StartCoroutine(victim.playPhanChan(thuongTon.Value));
	}

	/// <summary>
	/// The attacker animation is started, and after 0.1 s the turn waits for the victim's reaction
	/// to the first damage entry.
	/// </summary>
	IEnumerator playNormalAttack(BattleNhanVat attacker, BattleNhanVat victim, KetQuaTranDau.LuotDau luotDau)
	{
		NGUITools.PlaySound(GameManager.Instance.GetAudioClip("hit0" + Random.Range(1, 4)));
		attacker.AttackVisual(0.2f);
		yield return new WaitForSeconds(0.1f);
		yield return StartCoroutine(victim.BiTanCong(luotDau.DanhSachThuongTon[0], luotDau.VoCong));
	}

	/// <summary>
	/// Shows a full-screen single-target cutscene under SkillCutScenePanel, mirrored when team2 is
	/// true. It waits for the cutscene to finish, destroys it, and then applies the damage to the
	/// victim row. If the prefab can't be loaded, nothing plays and no damage is shown.
	/// </summary>
	IEnumerator playCutSceneVoCongDonThe(BattleNhanVat attacker, BattleNhanVat victim, VoCongCfg cfg, long thuongTon, bool team2, bool hoThe=false, bool neLongChau=false)
	{
		GameObject cutScenePref = Resources.Load("Prefab/GUI/Battle/SkillCutScene") as GameObject;
		if (cutScenePref != null)
		{
			GameObject cutSceneObj = Instantiate(cutScenePref) as GameObject;
			cutSceneObj.transform.parent = SkillCutScenePanel.transform;
			cutSceneObj.transform.localPosition = new Vector3(0, 0, -10);
			cutSceneObj.transform.localScale = Vector3.one;
			SkillCutScene skillCutScene = cutSceneObj.GetComponent<SkillCutScene>();
			skillCutScene.team2 = team2;
			yield return StartCoroutine(skillCutScene.Play(cfg.CodeName, attacker.CodeName, victim.CodeName, thuongTon));
			Destroy(cutSceneObj);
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
	}

	/// <summary>
	/// Multi-target version. After the cutscene, each victim without NeDon gets its damage visual,
	/// plus the protection effect when HoThe is set, all started in parallel. Entry i of thuongTon
	/// belongs to victims[i]. The closing wait is 0.5 s if anyone was protected, 0.3 s if anyone
	/// unprotected would drop to zero health, and 0.1 s otherwise.
	/// </summary>
	IEnumerator playCutSceneVoCongDaThe(BattleNhanVat attacker, List<BattleNhanVat> victims, VoCongCfg cfg, List<KetQuaTranDau.ThuongTon> thuongTon, bool team2)
	{
		GameObject cutScenePref = Resources.Load("Prefab/GUI/Battle/SkillCutSceneAoe") as GameObject;
		if (cutScenePref != null)
		{
			GameObject cutSceneObj = Instantiate(cutScenePref) as GameObject;
			cutSceneObj.transform.parent = SkillCutScenePanel.transform;
			cutSceneObj.transform.localPosition = new Vector3(0, 0, -10);
			cutSceneObj.transform.localScale = Vector3.one;
			SkillCutSceneAoe skillCutScene = cutSceneObj.GetComponent<SkillCutSceneAoe>();
			skillCutScene.team2 = team2;
			yield return StartCoroutine(skillCutScene.Play(cfg.CodeName, attacker.CodeName, victims, thuongTon));
			Destroy(cutSceneObj);

			bool someoneDeath = false;
			bool coHoThe = false;

			for (int i = 0; i < victims.Count; i++)
			{
				BattleNhanVat vict = victims[i];
				if (thuongTon[i].TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NeDon))
					continue;
				
				bool hoThe = false;
				if (thuongTon[i].TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.HoThe))
				{
					hoThe = true;
					coHoThe = true;
					StartCoroutine(vict.playHoThe());
				}

				// Health is read before the damage visual starts, so this checks whether the
				// damage will kill the victim.
				if (vict.Mau <= thuongTon[i].Value && !hoThe)
				{
					someoneDeath = true;
				}

				StartCoroutine(vict.ThuongTonVisual(thuongTon[i].Value, 0.2f, hoThe));
			}

			if (coHoThe)
			{
				yield return new WaitForSeconds(0.5f);
			}
			else if (someoneDeath)
			{
				yield return new WaitForSeconds(0.3f);
			}
			else
			{
				yield return new WaitForSeconds(0.1f);
			}
		}
	}

	/// <summary>
	/// Plays one turn. A turn with no damage entries returns at once without advancing
	/// luotdauIndex, so it never counts toward a pause.
	/// </summary>
	IEnumerator playLuotDau(KetQuaTranDau.LuotDau luotdau)
	{
		if (luotdau.DanhSachThuongTon.Count <= 0)
			yield break;

		List<BattleNhanVat> teamTanCong = null;
		List<BattleNhanVat> teamPhongNgu = null;

		// Any DoiTanCong other than Team1 or Team2 leaves both lists null.
		if(luotdau.DoiTanCong == KetQuaTranDau.TeamEnum.Team1)
        {
            teamTanCong = NhanVatTeam1;
            teamPhongNgu = NhanVatTeam2;
        } 
        else if (luotdau.DoiTanCong == KetQuaTranDau.TeamEnum.Team2)
        {
            teamTanCong = NhanVatTeam2;
            teamPhongNgu = NhanVatTeam1;
        }

		// An empty technique means a normal attack. In every branch the victim is the defender row
		// with the attacker's own index.
		if(string.IsNullOrEmpty(luotdau.VoCong))
		{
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
		else if (luotdau.VoCong == "NeLongChau")
		{
			yield return StartCoroutine(PlayNeLongChau(teamTanCong[luotdau.NguoiTanCong]));
		}
		else if (luotdau.VoCong == "GiamDamLongChau")
		{
			yield return StartCoroutine(PlayGiamDamLongChau(teamTanCong[luotdau.NguoiTanCong]));
		}
		else if (luotdau.VoCong == "DongQuyAmKhi")
		{
			yield return StartCoroutine(PlayDongQuyAmKhi(teamTanCong[luotdau.NguoiTanCong]));
		}
		else if (luotdau.VoCong == "ChoangAmKhi")
		{
			yield return StartCoroutine(PlayChoangAmKhi(teamTanCong[luotdau.NguoiTanCong]));
		}
		else if (luotdau.VoCong == "NeTangXacSuatAmKhi")
		{
			yield return StartCoroutine(PlayNeTangXacSuatAmKhi(teamTanCong[luotdau.NguoiTanCong]));
		}
		else
		{
			// Any other name is looked up in the config. An unknown name plays nothing but still
			// counts as a turn below.
			VoCongCfg cfg = null;
			if(ConfigManager.instance.voCongCfgs.TryGetValue(luotdau.VoCong, out cfg))
			{
				// Techniques above rank 2 play the close-up inside the attacker's own row. If the
				// attacker's parent has no CapDau, nothing is shown.
				if (cfg.Hang > 2)
				{
					NGUITools.PlaySound(GameManager.Instance.GetAudioClip("tuyetchieu"));
					CapDau cd = teamTanCong[luotdau.NguoiTanCong].transform.parent.GetComponent<CapDau>();
					BattleNhanVat attacker = teamTanCong[luotdau.NguoiTanCong];
					BattleNhanVat victim = teamPhongNgu[luotdau.NguoiTanCong];
					if (cd != null)
					{
						yield return StartCoroutine(cd.startVC34(cfg.TenHienThi, attacker.direction));
						// For a team 1 attacker, the attacker copy goes under AvatarTrai and the
						// victim copy under AvatarPhai; for team 2 it is the other way round.
						Transform ava1 = (luotdau.DoiTanCong == KetQuaTranDau.TeamEnum.Team1) ? cd.AvatarTrai.transform : cd.AvatarPhai.transform;
						Transform ava2 = (luotdau.DoiTanCong == KetQuaTranDau.TeamEnum.Team1) ? cd.AvatarPhai.transform : cd.AvatarTrai.transform;
						yield return StartCoroutine(playVC34Visual(attacker, victim, luotdau.VoCong, luotdau.DanhSachThuongTon[0], ava1, ava2));
					}
				}
				else
				{
					CapDau cd = teamTanCong[luotdau.NguoiTanCong].transform.parent.GetComponent<CapDau>();
					BattleNhanVat attacker = teamTanCong[luotdau.NguoiTanCong];
					BattleNhanVat victim = teamPhongNgu[luotdau.NguoiTanCong];
					bool team2 = luotdau.DoiTanCong == KetQuaTranDau.TeamEnum.Team2;
					// Only DonThe and DaThe are played here; other types show nothing.
					if (cfg.LoaiVoCong == LoaiVoCong.DonThe)
					{
						bool hoThe = luotdau.DanhSachThuongTon[0].TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.HoThe);
						bool neLongChau = luotdau.DanhSachThuongTon[0].TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NeLongChau);
						yield return StartCoroutine(playCutSceneVoCongDonThe(attacker, victim, cfg, luotdau.DanhSachThuongTon[0].Value, team2, hoThe, neLongChau));
					}
					else if (cfg.LoaiVoCong == LoaiVoCong.DaThe)
					{
						List<BattleNhanVat> victims = new List<BattleNhanVat>();
						List<KetQuaTranDau.ThuongTon> thuongTon = new List<KetQuaTranDau.ThuongTon>();
						// Damage entry i is paired with defender row i. Rows with no health left
						// are dropped along with their entry, so the two lists stay aligned. For
						// example, with 3 entries and defender row 1 dead, the cutscene gets rows
						// 0 and 2 with entries 0 and 2.
						for (int i = 0; i < luotdau.DanhSachThuongTon.Count; i++)
						{
							KetQuaTranDau.ThuongTon tt = luotdau.DanhSachThuongTon[i];
							if (teamPhongNgu[i].Mau > 0)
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

		// Every played turn advances the counter before the pause queue is checked.
		luotdauIndex++;
		if (pauseIndex != null && pauseIndex.Count > 0)
		{
			if (pauseIndex[0] == luotdauIndex)
			{
				float time = pauseTime[0];
				if (BeginCutsceneForm.instance != null)
				{
					BeginCutsceneForm.instance.ShowBattleChatPopup(pauseIndex[0]);
				}
				pauseIndex.RemoveAt(0);
				pauseTime.RemoveAt(0);
				yield return new WaitForSeconds(time);
			}
		}
	}

	/// <summary>
	/// Plays the turns one after another, with 0.2 s between them.
	/// </summary>
	IEnumerator playHiepDau(List<KetQuaTranDau.LuotDau> hiepDau)
	{
		for (int i = 0; i < hiepDau.Count; i++)
		{
			KetQuaTranDau.LuotDau luotdau = hiepDau[i];
			yield return StartCoroutine(playLuotDau(luotdau));
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Team 1 turns are awaited, but team 2 turns are only started, so they overlap the turns that
	/// follow; the last turn in the list is always awaited. For example, in [T1, T2, T1, T2] the
	/// second turn is still running when the third starts a frame later. Overlapping turns advance
	/// luotdauIndex whenever each one finishes.
	/// </summary>
	IEnumerator playHiepDauDongNhan(List<KetQuaTranDau.LuotDau> hiepDau)
	{
		int count = 0;
		foreach (KetQuaTranDau.LuotDau luotdau in hiepDau)
		{
			count++;
			if(luotdau.DoiTanCong == KetQuaTranDau.TeamEnum.Team1)
			{
				yield return StartCoroutine(playLuotDau(luotdau));
			}
			else
			{//tan cong doi 2
				if(count < hiepDau.Count)
				{
					StartCoroutine(playLuotDau(luotdau));
				}
				else
				{
					yield return StartCoroutine(playLuotDau(luotdau));
				}
			}

			yield return null;
		}
	}

	/// <summary>
	/// Full playback: round one with setup, team-wide techniques, buffs and the flag, then round
	/// two and round three if the result has them, and finally onGameFinished.
	/// </summary>
	IEnumerator PlayGameVisual()
	{
		if (_ketQua != null && _ketQua.Hiep1 != null)
		{
			SetDoiHinh(_ketQua.Hiep1.DoiHinh1, _ketQua.Hiep1.DoiHinh2);
			yield return null;
			yield return StartCoroutine(NhanVatFlyIn());
			yield return StartCoroutine(PlayBuaChuBiThuat());
			yield return StartCoroutine(PlayBuffs());
			// The first turn's attacking side decides where the flag drops. This needs at least
			// one turn in round one and a row 0 on that side.
			if(_ketQua.Hiep1.LuotDau[0].DoiTanCong == KetQuaTranDau.TeamEnum.Team1)
			{
				yield return StartCoroutine(NhanVatTeam1[0].TienThuDropBySide());
				TienThu(KetQuaTranDau.TeamEnum.Team1);
			}
			else
			{
				yield return StartCoroutine(NhanVatTeam2[0].TienThuDropBySide());
				TienThu(KetQuaTranDau.TeamEnum.Team2);
			}
			yield return StartCoroutine(playHiepDau(_ketQua.Hiep1.LuotDau));
		}

		// Round two rebuilds the rows from its own lineups and skips team-wide techniques, buffs
		// and the flag.
		if (_ketQua != null && _ketQua.Hiep2 != null)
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
			yield return StartCoroutine(NhanVatFlyIn());
			yield return new WaitForSeconds(1);
			yield return StartCoroutine(playHiepDau(_ketQua.Hiep2.LuotDau));
		}

		// Round three has no turn list; it is played entirely by Hiep3Visual.
		if (_ketQua != null && _ketQua.Hiep3 != null)
		{
			if(hiepDauFlyIn != null)
			{
				hiepDauFlyIn.gameObject.SetActive(true);
				hiepDauFlyIn.Label2.text = "Ba";
				yield return StartCoroutine(hiepDauFlyIn.FlyIn(0.2f));
				yield return null;
				hiepDauFlyIn.gameObject.SetActive(false);
			}
			yield return StartCoroutine(Hiep3Visual());
		}

		yield return null;

		if (onGameFinished != null)
		{
			onGameFinished();
		}
	}

	/// <summary>
	/// Shorter playback: round one only, with no team-wide techniques and with overlapping team 2
	/// turns. Rounds two and three are not played even if the result has them.
	/// </summary>
	IEnumerator PlayGameDongNhanVisual()
	{
		if (_ketQua != null && _ketQua.Hiep1 != null)
		{
			SetDoiHinh(_ketQua.Hiep1.DoiHinh1, _ketQua.Hiep1.DoiHinh2);
			yield return null;
			yield return StartCoroutine(NhanVatFlyIn());
			yield return StartCoroutine(PlayBuffs());
			if(_ketQua.Hiep1.LuotDau[0].DoiTanCong == KetQuaTranDau.TeamEnum.Team1)
			{
				yield return StartCoroutine(NhanVatTeam1[0].TienThuDropBySide());
				TienThu(KetQuaTranDau.TeamEnum.Team1);
			}
			else
			{
				yield return StartCoroutine(NhanVatTeam2[0].TienThuDropBySide());
				TienThu(KetQuaTranDau.TeamEnum.Team2);
			}

			yield return StartCoroutine(playHiepDauDongNhan(_ketQua.Hiep1.LuotDau));
		}

		if (onGameFinished != null)
		{
			onGameFinished();
		}
	}

	/// <summary>
	/// Spawns the two ranking panels at x -100 and +100 (z -5) with the names from round three's
	/// lineups, and schedules each one's destruction after its liveTime. It waits the left panel's
	/// timeXepHang, then gives hiep3Sprites the remaining lifetime and shows them. For example,
	/// liveTime 3 with timeXepHang 2 leaves 1 s, and Hiep3Visual then waits 0.9 s.
	/// </summary>
	IEnumerator XepHangNhanVat()
	{
		List<KetQuaTranDau.VoGia> vogia1 = _ketQua.Hiep3.DoiHinh1;
		List<KetQuaTranDau.VoGia> vogia2 = _ketQua.Hiep3.DoiHinh2;

		System.Collections.ArrayList nvList1 = new System.Collections.ArrayList();
		System.Collections.ArrayList nvList2 = new System.Collections.ArrayList();

		for (int i = 0; i < vogia1.Count; i++)
		{
			nvList1.Add(vogia1[i].Name);
		}

		for (int i = 0; i < vogia2.Count; i++)
		{
			nvList2.Add(vogia2[i].Name);
		}

		GameObject go1 = Instantiate(Resources.Load("Prefab/GUI/Battle/XepHangTrai")) as GameObject;
		GameObject go2 = Instantiate(Resources.Load("Prefab/GUI/Battle/XepHangPhai")) as GameObject;
		go1.transform.parent = Hiep3Panel.transform;
		go1.transform.localPosition = new Vector3(-100, 0, -5);
		go1.transform.localScale = Vector3.one;
		go1.transform.localRotation = Quaternion.identity;

		go2.transform.parent = Hiep3Panel.transform;
		go2.transform.localPosition = new Vector3(100, 0, -5);
		go2.transform.localScale = Vector3.one;
		go2.transform.localRotation = Quaternion.identity;

		XepHangNhanVat xephang1 = go1.GetComponent<XepHangNhanVat>();
		XepHangNhanVat xephang2 = go2.GetComponent<XepHangNhanVat>();

		xephang1.SetInfo(nvList1);
		xephang2.SetInfo(nvList2);

		Destroy(go1, xephang1.liveTime);
		Destroy(go2, xephang2.liveTime);

		yield return new WaitForSeconds(xephang1.timeXepHang);
		hiep3Sprites.thoiGianTuCongLuc = xephang1.liveTime - xephang1.timeXepHang;
		hiep3Sprites.gameObject.SetActive(true);
	}

	/// <summary>
	/// Round three contest. Each team's total is summed health plus internal force, and stepVal is
	/// the smaller total divided by 75. On each frame both teams lose stepVal of force, and once a
	/// team's force is used up it loses health instead. After 75 steps the weaker team's bars are
	/// at or near zero. For example, totals of 150 against 300 give a step of 2.
	/// </summary>
	IEnumerator Hiep3Visual()
	{
		if (Hiep3Panel != null)
		{
			Hiep3Panel.SetActive(true);
		}

		float totalMau1 = 0;
		float totalNoiLuc1 = 0;
		float totalMau2 = 0;
		float totalNoiLuc2 = 0;

		// 75 steps at 0.04 s each take about 3 s, plus any pauses.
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

		float minVal = (total1 > total2) ? total2 : total1;
		float stepVal = minVal / numFrame;

		float mau1 = totalMau1;
		float noiluc1 = totalNoiLuc1;
		float mau2 = totalMau2;
		float noiluc2 = totalNoiLuc2;

		hiep3Sprites.gameObject.SetActive(false);
		mauNoiLucTeam1.gameObject.SetActive(false);
		mauNoiLucTeam2.gameObject.SetActive(false);

		// First particle lives 4 s; the other contest particles are removed by hand.
		CreateParticle("DauNoiCong_A", 4);

		yield return StartCoroutine(XepHangNhanVat());
		// Waits until 0.1 s before the ranking panels expire, as set by XepHangNhanVat.
		yield return new WaitForSeconds(hiep3Sprites.thoiGianTuCongLuc - 0.1f);
		GameObject noicongBObj = CreateParticle("DauNoiCong_B", 0);
		GameObject noicongCObj = null;
		Hiep3Panel.animation.Play();
		yield return StartCoroutine(hiep3Sprites.StartDauNoiCong());
		Hiep3Panel.animation.Stop();
		// Once the panel animation stops, the panel is put back at x 0 and y 0, keeping its z.
		Hiep3Panel.transform.localPosition = new Vector3(0, 0, Hiep3Panel.transform.localPosition.z);

		mauNoiLucTeam1.gameObject.SetActive(true);
		mauNoiLucTeam2.gameObject.SetActive(true);

		for (int frame = 0; frame < numFrame; frame++)
		{
			//bar 1
			noiluc1 -= stepVal;
			// When a side's force runs out, the leftover below zero is dropped and a step is taken
			// from health instead. The block below runs only while particle B still exists: it
			// swaps B for particle C and replays the sprite clash.
			if (noiluc1 < 0)
			{
				noiluc1 = 0;
				mau1 -= stepVal;
				if (noicongBObj != null)
				{
					Destroy(noicongBObj);
					noicongCObj = CreateParticle("DauNoiCong_C", 0);
					Hiep3Panel.animation.Play();
					yield return StartCoroutine(hiep3Sprites.RestartDauNoiCong());
					Hiep3Panel.animation.Stop();
					Hiep3Panel.transform.localPosition = new Vector3(0, 0, Hiep3Panel.transform.localPosition.z);
				}
			}

			bool shouldbreak = false;

			// Per-fighter force is drained from the last fighter with force left, one step per
			// frame. When that fighter reaches zero the frame gets an extra 0.3 s pause. These
			// lists only drive the pause; the bars use the totals.
			for (int i = noiLucList1.Count - 1; i >= 0; i--)
			{
				if (noiLucList1[i] > 0)
				{
					noiLucList1[i] -= stepVal;
					if (noiLucList1[i] <= 0)
					{
						shouldbreak = true;
					}
					break;
				}
			}

			for (int i = noiLucList2.Count - 1; i >= 0; i--)
			{
				if (noiLucList2[i] > 0)
				{
					noiLucList2[i] -= stepVal;
					if (noiLucList2[i] <= 0)
					{
						shouldbreak = true;
					}
					break;
				}
			}

			// Bars show the remaining share of each starting total, from 1 down toward 0.
			mauNoiLucTeam1.SetData(mau1 / totalMau1, noiluc1 / totalNoiLuc1);

			//bar 2
			noiluc2 -= stepVal;
			if (noiluc2 < 0)
			{
				noiluc2 = 0;
				mau2 -= stepVal;
				if (noicongBObj != null)
				{
					Destroy(noicongBObj);
					noicongCObj = CreateParticle("DauNoiCong_C", 0);
					Hiep3Panel.animation.Play();
					yield return StartCoroutine(hiep3Sprites.RestartDauNoiCong());
					Hiep3Panel.animation.Stop();
					Hiep3Panel.transform.localPosition = new Vector3(0, 0, Hiep3Panel.transform.localPosition.z);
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

		// The side with the larger total wins, and a tie goes to team 1.
		bool team1Win = true;
		if (total1 < total2)
			team1Win = false;

		if (noicongCObj != null)
		{
			Destroy(noicongCObj);
		}
		Hiep3Panel.animation.Play();
		yield return StartCoroutine(PlayEndNoiCongEffect(team1Win));
		Hiep3Panel.animation.Stop();
		Hiep3Panel.transform.localPosition = new Vector3(0, 0, Hiep3Panel.transform.localPosition.z);

		if (Hiep3Panel != null)
		{
			Hiep3Panel.SetActive(false);
		}

		// Round three counts as one turn for pause matching. Whenever the pause queue is not
		// empty, a damage visual is also started on team 1 row 0, whether or not this turn
		// matches.
		luotdauIndex++;
		if (pauseIndex != null && pauseIndex.Count > 0)
		{
			StartCoroutine(NhanVatTeam1[0].ThuongTonVisual(700, 0.1f));
			if (pauseIndex[0] == luotdauIndex)
			{
				float time = pauseTime[0];
				if (BeginCutsceneForm.instance != null)
				{
					BeginCutsceneForm.instance.ShowBattleChatPopup(pauseIndex[0]);
				}
				pauseIndex.RemoveAt(0);
				pauseTime.RemoveAt(0);

				yield return new WaitForSeconds(time);
			}
		}
	}

	/// <summary>
	/// Starts full playback and the skip-button timer together; SetKetQua must have been called
	/// first.
	/// </summary>
	public void PlayGame(float delaySkipTime)
	{
		StartCoroutine(PlayGameVisual());
		StartCoroutine(DelayEnableSkipButton(delaySkipTime));
	}

	/// <summary>
	/// Same as PlayGame but for the shorter playback, with a default skip delay of 5 s.
	/// </summary>
	public void PlayGameDongNhan(float delaySkipTime = 5)
	{
		StartCoroutine(DelayEnableSkipButton(delaySkipTime));
		StartCoroutine(PlayGameDongNhanVisual());
	}

	/// <summary>
	/// Only raises onGameFinished; the playback coroutines keep running.
	/// </summary>
	public void OnSkipButtonClick()
	{
		if (onGameFinished != null)
		{
			onGameFinished();
		}
	}

	public UICheckbox cbButton;

	/// <summary>
	/// Finds the object named "GameFrame" when none is assigned, hides the round three panel, links
	/// the checkbox to the skip button's visibility, and caches the skip button's collider.
	/// </summary>
	void Awake()
	{
		if(GameFrame == null)
			{
				UIWidget gmf = GameObject.Find("GameFrame").GetComponent<UIWidget>();
				SetGameFrame(gmf);
			}

		if (Hiep3Panel != null)
		{
			Hiep3Panel.gameObject.SetActive(false);
		}
		
		if(cbButton != null)
		{
		cbButton.onStateChange = OnActivateButton;
		}

		if (skipButton != null)
		{
			skipButtonCollider = skipButton.GetComponent<BoxCollider>();
		}
	}

	/// <summary>
	/// The checkbox state shows or hides the skip button.
	/// </summary>
	void OnActivateButton(bool isActivate)
	{
		if (skipButton != null)
		{
			skipButton.gameObject.SetActive(isActivate);
		}
	}

	/// <summary>
	/// Points every UIAnchor under this panel, including inactive ones, at the given widget.
	/// </summary>
	public void SetGameFrame(UIWidget gameFrame)
	{
		GameFrame = gameFrame;
		UIAnchor[] anchorList = GetComponentsInChildren<UIAnchor>(true);
		foreach (UIAnchor item in anchorList)
		{
			item.widgetContainer = gameFrame;
		}
	}

	/// <summary>
	/// Loads FX/Prefabs/GUI/&lt;name&gt; and places it under Hiep3Panel at z -20. A liveTime of
	/// zero or less leaves it alive until the caller destroys it.
	/// </summary>
	GameObject CreateParticle(string name, float liveTime)
	{
		GameObject prefab = Resources.Load("FX/Prefabs/GUI/" + name) as GameObject;
		GameObject obj = Instantiate(prefab) as GameObject;
		obj.transform.parent = Hiep3Panel.transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = new Vector3(0, 0, -20);
		if (liveTime > 0)
			Destroy(obj, liveTime);

		return obj;
	}

	/// <summary>
	/// Plays the closing sound and particle D, which is turned 180 degrees about Y when team 1
	/// wins. It then starts the sprite explosion and waits the same 1.9 s that the particle lives.
	/// </summary>
	IEnumerator PlayEndNoiCongEffect(bool team1Win)
	{
		NGUITools.PlaySound(GameManager.Instance.GetAudioClip("noicong"));

		float endTime = 1.9f;
		GameObject endParObj = CreateParticle("DauNoiCong_D", endTime);
		if (team1Win)
		{
			endParObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
		}
		hiep3Sprites.PlayExplosion(team1Win);
		yield return new WaitForSeconds(endTime);
	}
}
