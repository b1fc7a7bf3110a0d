/*
 * Replays one precomputed match result on screen as a scripted animation and does no fighting
 * logic of its own. SetKetQua must run first: it stores the chosen result in _ketQua, fills the
 * waiting-fighter lists and sets the team labels. PlayGame or PlayGame2 then starts a coroutine
 * chain. For round one it builds rows with SetDoiHinh, flies the fighters in, and plays BuaChu,
 * then buffs, then each turn through playLuotDau. Round two rebuilds the rows and replays its
 * turns, and round three runs the DauNoiCong bar contest. At the end onGameFinished is raised. The
 * index-aligned NhanVatTeam lists and the pooled capDauList rows are the shared state all these
 * coroutines read.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class OneVSOneBattlePanel : MonoBehaviour 
{
	/// <summary>
	/// Parent of the row objects; SetDoiHinh and PlayGame destroy its CapDauHacMocNhai children,
	/// and its EGGUIList lays the rows out.
	/// </summary>
	public GameObject ListCapDau;

    /// <summary>
    /// Parent transform for the skill cut-scene prefabs spawned by the DonThe and DaThe coroutines.
    /// </summary>
    public UIPanel SkillCutScenePanel;
	
	// Doi ngu
    public UILabel MonPhai1Lbl;
    public UILabel KhiThe1Lbl;
    public UILabel MonPhai2Lbl;
    public UILabel KhiThe2Lbl;
	
	// Mau noi luc
	public BarNoiLucMau mauNoiLucTeam1;
	public BarNoiLucMau mauNoiLucTeam2;
	
	// skip button object
	public GameObject skipButton;
	/// <summary>
	/// Cached in Awake; DelayEnableSkipButton toggles this collider so the button cannot be clicked
	/// before the delay ends.
	/// </summary>
	private BoxCollider skipButtonCollider;
	
	/// <summary>
	/// Optional banner shown between round one and round two; null skips the banner.
	/// </summary>
	public HiepDauFlyIn hiepDauFlyIn;
	
	// Noi cong event
	public EGSpritesEffect dauNoiCongSprites;
	
	// Callback when requested skip visual
	public Action onSkipVisual;
	
    /// <summary>
    /// Result being replayed, set by SetKetQua; every playback coroutine reads its Hiep1, Hiep2 and
    /// Hiep3.
    /// </summary>
    KetQuaTranDau _ketQua;
	
	
	/// <summary>
	/// Fighters waiting to enter next, built by SetKetQua; an empty list means no next fighter is
	/// shown on that side.
	/// </summary>
	List<KetQuaTranDau.VoGia> doi1Next = new List<KetQuaTranDau.VoGia>();
	List<KetQuaTranDau.VoGia> doi2Next = new List<KetQuaTranDau.VoGia>();
	
	public GameObject DauNoiCongPanel;

    private bool flyInTeam1 = false;
    private bool flyInTeam2 = false;

    /// <summary>
    /// Slots registered by SetDoiHinh so that index i here matches index i of the round's DoiHinh
    /// lists; turns, buffs and BuaChu index into these.
    /// </summary>
    List<BattleNhanVat> NhanVatTeam1 = new List<BattleNhanVat>();
    List<BattleNhanVat> NhanVatTeam2 = new List<BattleNhanVat>();
    List<BattleNhanVat> NhanVatTeam1Next = new List<BattleNhanVat>();
    List<BattleNhanVat> NhanVatTeam2Next = new List<BattleNhanVat>();

	/// <summary>
	/// Row pool reused across rounds; entries destroyed elsewhere compare equal to null under
	/// Unity's overloaded ==, so SetDoiHinh replaces them in place.
	/// </summary>
	List<CapDauHacMocNhai> capDauList = new List<CapDauHacMocNhai>();
	public event System.Action onGameFinished;

    /// <summary>
    /// Points every UIAnchor under this panel, inactive ones included, at the GameFrame widget so
    /// the layout anchors to it; a GameFrame object must exist when this runs.
    /// </summary>
    void Awake()
    {
        UIWidget gameFrame = GameObject.Find("GameFrame").GetComponent<UIWidget>();
        UIAnchor[] anchors = this.GetComponentsInChildren<UIAnchor>(true);
        foreach(var anchor in anchors)
        {
            anchor.widgetContainer = gameFrame;
        }
		
		if (skipButton != null)
		{
			skipButtonCollider = skipButton.GetComponent<BoxCollider>();
		}
    }
	/// <summary>
	/// Shows or hides the whole skip button object, unlike DelayEnableSkipButton, which only
	/// toggles its collider.
	/// </summary>
	void OnActivateButton(bool isActivate)
	{
		if (skipButton != null)
		{
			skipButton.gameObject.SetActive(isActivate);
		}
	}
    /// <summary>
    /// Returns a one-element list with Name set to the character's CodeName and Mau set to 1, or an
    /// empty list when the config entry is null; the fly-in uses this entry for the waiting
    /// fighter.
    /// </summary>
    List<KetQuaTranDau.VoGia> GetVoGia(NhanVat nv)
    {
        List<KetQuaTranDau.VoGia> voGias = new List<KetQuaTranDau.VoGia>();
        KetQuaTranDau.VoGia vg = new KetQuaTranDau.VoGia();

        NhanVatCfg nvCfg = ConfigManager.instance.nhanVatCfgs[nv.CodeName];
        if (nvCfg != null)
        {
            vg.Name = nv.CodeName;
            vg.Mau = 1;
            voGias.Add(vg);
        }

        return voGias;
    }

    /// <summary>
    /// Must be called before PlayGame or PlayGame2. A waiting fighter is prepared for a side only
    /// when a next result exists, that result has a Hiep1, and a waiting character was passed.
    /// Otherwise that side's next list is reset to empty so an earlier match cannot leak into this
    /// one.
    /// </summary>
    public void SetKetQua(List<KetQuaTranDau> ketqua, int index, NhanVat waitTeam1, NhanVat waitTeam2)
    {
		_ketQua = ketqua[index];
		
        KetQuaTranDau.VoGia vogia1 = new KetQuaTranDau.VoGia();
        KetQuaTranDau.VoGia vogia2 = new KetQuaTranDau.VoGia();

        if (index + 1 < ketqua.Count && ketqua[index + 1].Hiep1 != null && waitTeam1 != null)
        {
            doi1Next = GetVoGia(waitTeam1);
        }
        else
        {
            doi1Next = new List<KetQuaTranDau.VoGia>();
        }
        if (index + 1 < ketqua.Count && ketqua[index + 1].Hiep1 != null && waitTeam2 != null) 
        {
            doi2Next = GetVoGia(waitTeam2);
        }
        else
        {
            doi2Next = new List<KetQuaTranDau.VoGia>();
        }

		// Labels always come from the current result's teams; DanhVong is shown as its plain
		// ToString form.
		MonPhai1Lbl.text = ketqua[index].Team1.Name;
        MonPhai2Lbl.text = ketqua[index].Team2.Name;
        KhiThe1Lbl.text = ketqua[index].Team1.DanhVong.ToString();
        KhiThe2Lbl.text = ketqua[index].Team2.DanhVong.ToString();
    }
    /// <summary>
    /// Rebuilds the rows for one round. It clears the four slot lists, destroys old rows, then
    /// takes enough rows for the largest of the two lineups and the waiting lists. Example: team1
    /// has 3, doi1Next has 1, team2 has 2 and doi2Next is empty, so maxCount is 3 and three rows
    /// are made.
    /// </summary>
    public void SetDoiHinh(List<KetQuaTranDau.VoGia> team1, List<KetQuaTranDau.VoGia> team2)
    {
        UnityEngine.Object capDauPref = Resources.Load("Prefab/GUI/Battle/CapDauHacMocNhai");
        NhanVatTeam1.Clear();
        NhanVatTeam2.Clear();
        NhanVatTeam1Next.Clear();
        NhanVatTeam2Next.Clear();
		// Clear cap dau
        var clearCapDauList = ListCapDau.GetComponentsInChildren<CapDauHacMocNhai>();
        foreach (var clcapdau in clearCapDauList)
        {
            if (clcapdau != null)
            {
                // DestroyImmediate removes the rows at once, so the loop below sees their
                // capDauList entries as null and spawns fresh rows in the same frame.
                DestroyImmediate(clcapdau.gameObject);
            }
        }
        int maxCount = 0;
		if (doi1Next != null)
		{
			maxCount = team1.Count > doi1Next.Count ? team1.Count : doi1Next.Count;
		}
		else
		{
			maxCount = team1.Count;
		}
		if (doi2Next != null)
        	maxCount = maxCount > doi2Next.Count ? maxCount : doi2Next.Count;	
        maxCount = maxCount > team2.Count ? maxCount : team2.Count;
        for (int i = 0; i < maxCount; ++i)
        {
            KetQuaTranDau.VoGia vogia1 = null;
            KetQuaTranDau.VoGia vogia1Next = null;
            KetQuaTranDau.VoGia vogia2 = null;
            KetQuaTranDau.VoGia vogia2Next = null;
    
            CapDauHacMocNhai capdau = null;
    
            if (i < capDauList.Count)
            {
                capdau = capDauList[i];
            }
    
            // Both an unfilled pool slot and one destroyed above land here; either way a new row
            // is made and stored at the same index.
            if (capdau == null)
            {
                GameObject go = Instantiate(capDauPref) as GameObject;
                capdau = go.GetComponent<CapDauHacMocNhai>();
                go.transform.parent = ListCapDau.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                
                if (i < capDauList.Count)
                {
                    capDauList[i] = capdau;
                }
                else
                {
                    capDauList.Add(capdau);
                }
            }
    
            // All sides start hidden; NhanVatFlyIn later shows them or flies them in.
            capdau.Team1.gameObject.SetActive(false);
            capdau.Team2.gameObject.SetActive(false);
            // A slot is registered only while i is inside that team's lineup, which keeps
            // NhanVatTeam1[i] aligned with DoiHinh1[i] even when the other team has more rows.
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
        }
        // The list layout is told the row count before Reposition, so rows beyond the pool's old
        // size are placed too.
        ListCapDau.GetComponent<EGGUIList>().numOfPlayer = maxCount;
        ListCapDau.GetComponent<EGGUIList>().Reposition();
    }
	
	/// <summary>
	/// Walks every pooled row, pairing the current and next fighter for each side, with null past a
	/// list's end. The fly animations are started without waiting, so the single 0.5 s wait at the
	/// end is the only pause. A side not flown in is simply made visible.
	/// </summary>
	IEnumerator NhanVatFlyIn(List<KetQuaTranDau.VoGia> team1, List<KetQuaTranDau.VoGia> team2, bool flyInTeam1, bool flyInTeam2)
	{
		float outRange = 340;
		float duration = 0.4f;
		float delay = 0.1f;
		for (int i = 0; i < capDauList.Count; ++i)
		{
			var capdau = capDauList[i];
			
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

        yield return new WaitForSeconds(0.5f);
    }
	
	/// <summary>
	/// Plays up to three buff waves, handling wave k as Buffs[k] of every fighter. Example: slot 0
	/// has two buffs and slot 1 has one. Wave 0 plays both, one frame apart, then waits 1 s; wave 1
	/// plays slot 0's second buff and waits 1 s; wave 2 finds nothing and skips its wait. A side
	/// whose flag is false plays no buffs.
	/// </summary>
	IEnumerator PlayBuffs(bool flyInTeam1, bool flyInTeam2)
	{
		int numTeam1 = _ketQua.Hiep1.DoiHinh1.Count;
		int numTeam2 = _ketQua.Hiep1.DoiHinh2.Count;
		int maxNum = numTeam1 > numTeam2 ? numTeam1 : numTeam2;
		
		bool shouldWaitForNewTurn = false;
		
		for (int i = 0; i < maxNum; ++i)
        {
			bool haveEffect = false;
			// haveEffect is set even when the VoCong name is missing from config, so an unknown
			// buff still costs a frame and the 1 s wave wait.
			if (i < numTeam1 && flyInTeam1 && _ketQua.Hiep1.DoiHinh1[i].Buffs.Count > 0)
			{
				ChiSoCoBan buffProp = _ketQua.Hiep1.DoiHinh1[i].Buffs[0].BuffProp;	
			    string vcName = _ketQua.Hiep1.DoiHinh1[i].Buffs[0].VoCongName;
				VoCongCfg cfg = null;
				if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
				{
                    NhanVatTeam1[i].PlayBuff(buffProp, cfg.TenHienThi);
				}
                haveEffect = true;
        	}
			if (i < numTeam2 && flyInTeam2 && _ketQua.Hiep1.DoiHinh2[i].Buffs.Count > 0)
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
			
			if (haveEffect)
			{
				shouldWaitForNewTurn = true;
                yield return null;
            }
		}
		
		// The 1 s pause is paid once per wave, and only if at least one buff in that wave played.
		if (shouldWaitForNewTurn)
		{
			yield return new WaitForSeconds(1f);
		}
		shouldWaitForNewTurn = false;
        // Second wave: the same rule applied to Buffs[1].
        for (int i = 0; i < maxNum; ++i)
        {
			bool haveEffect = false;
			if (i < numTeam1 && flyInTeam1 && _ketQua.Hiep1.DoiHinh1[i].Buffs.Count > 1)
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
			if (i < numTeam2 && flyInTeam2 && _ketQua.Hiep1.DoiHinh2[i].Buffs.Count > 1)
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
		shouldWaitForNewTurn = false;
        // Third wave: Buffs[2]; any buff past the third is never shown.
        for (int i = 0; i < maxNum; ++i)
        {
			bool haveEffect = false;
			if (i < numTeam1 && flyInTeam1 && _ketQua.Hiep1.DoiHinh1[i].Buffs.Count > 2)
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
			if (i < numTeam2 && flyInTeam2 && _ketQua.Hiep1.DoiHinh2[i].Buffs.Count > 2)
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
	}
	
	/// <summary>
	/// Plays up to three BuaChu waves, handling wave k as BuaChu[k]. Within a wave, slot i of team1
	/// casts before slot i of team2. Unlike buffs, each cast waits its own 1 s, so casts run one
	/// after another. The fly-in flags are not consulted here.
	/// </summary>
	IEnumerator PlayBuaChu()
	{
		int numTeam1 = _ketQua.Hiep1.DoiHinh1.Count;
		int numTeam2 = _ketQua.Hiep1.DoiHinh2.Count;
		int maxNum = numTeam1 > numTeam2 ? numTeam1 : numTeam2;
		
        for (int i = 0; i < maxNum; ++i)
        {
			if (i < numTeam1)
			{
				KetQuaTranDau.VoGia vogia1 = _ketQua.Hiep1.DoiHinh1[i];
				if (vogia1.BuaChu.Count > 0)
				{
					ChiSoCoBan buffProp = vogia1.BuaChu[0].BuffProp;	
				    string vcName = vogia1.BuaChu[0].VoCongName;
					VoCongCfg cfg = null;
					if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
					{
                        // Only a caster whose Mau is still above 0 casts; when it casts, every
                        // opposing slot with Mau above 0 shows the hit.
                        if (NhanVatTeam1[i].Mau > 0)
						{
							NhanVatTeam1[i].PlayBuaChu(cfg.TenHienThi, buffProp);
							// The loop bound comes from the result's lineup count, while
							// NhanVatTeam2[j] is the slot list built by SetDoiHinh, so the two
							// must have the same length.
							for (int j = 0; j < _ketQua.Hiep1.DoiHinh2.Count; ++j)
							{
                                if (NhanVatTeam2[j].Mau > 0)
                                {
							        NhanVatTeam2[j].PlayBiBuaChu(buffProp, cfg.TenHienThi);
                                }
							}
							yield return new WaitForSeconds(1f);
						}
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
					if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
					{
                        if (NhanVatTeam2[i].Mau > 0)
						{
							NhanVatTeam2[i].PlayBuaChu(cfg.TenHienThi, buffProp);
							for (int j = 0; j < _ketQua.Hiep1.DoiHinh1.Count; ++j)
							{
                                if (NhanVatTeam1[j].Mau > 0)
                                {
							        NhanVatTeam1[j].PlayBiBuaChu(buffProp, cfg.TenHienThi);
                                }
							}
							yield return new WaitForSeconds(1f);
						}
					}
				}
			}
		}
		
		// Second wave, using BuaChu[1] with the same casting and targeting rules.
		for (int i = 0; i < maxNum; ++i)
        {
			if (i < numTeam1)
			{
				KetQuaTranDau.VoGia vogia1 = _ketQua.Hiep1.DoiHinh1[i];
				if (vogia1.BuaChu.Count > 1)
				{
					ChiSoCoBan buffProp = vogia1.BuaChu[1].BuffProp;	
				    string vcName = vogia1.BuaChu[1].VoCongName;
					VoCongCfg cfg = null;
					if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
					{
                        if (NhanVatTeam1[i].Mau > 0)
						{
							NhanVatTeam1[i].PlayBuaChu(cfg.TenHienThi, buffProp);
							for (int j = 0; j < _ketQua.Hiep1.DoiHinh2.Count; ++j)
							{
                                if (NhanVatTeam2[j].Mau > 0)
                                {
							        NhanVatTeam2[j].PlayBiBuaChu(buffProp, cfg.TenHienThi);
                                }
							}
							yield return new WaitForSeconds(1f);
						}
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
					if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
					{
                        if (NhanVatTeam2[i].Mau > 0)
						{
							NhanVatTeam2[i].PlayBuaChu(cfg.TenHienThi, buffProp);
							for (int j = 0; j < _ketQua.Hiep1.DoiHinh1.Count; ++j)
							{
                                if (NhanVatTeam1[j].Mau > 0)
                                {
							        NhanVatTeam1[j].PlayBiBuaChu(buffProp, cfg.TenHienThi);
                                }
							}
							yield return new WaitForSeconds(1f);
						}
					}
				}
			}
		}
		
		// Third wave, using BuaChu[2]; entries past the third are not shown.
		for (int i = 0; i < maxNum; ++i)
        {
			if (i < numTeam1)
			{
				KetQuaTranDau.VoGia vogia1 = _ketQua.Hiep1.DoiHinh1[i];
				if (vogia1.BuaChu.Count > 2)
				{
					ChiSoCoBan buffProp = vogia1.BuaChu[2].BuffProp;	
				    string vcName = vogia1.BuaChu[2].VoCongName;
					VoCongCfg cfg = null;
					if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
					{
                        if (NhanVatTeam1[i].Mau > 0)
						{
							NhanVatTeam1[i].PlayBuaChu(cfg.TenHienThi, buffProp);
							for (int j = 0; j < _ketQua.Hiep1.DoiHinh2.Count; ++j)
							{
                                if (NhanVatTeam2[j].Mau > 0)
                                {
							        NhanVatTeam2[j].PlayBiBuaChu(buffProp, cfg.TenHienThi);
                                }
							}
							yield return new WaitForSeconds(1f);
						}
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
					if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
					{
                        if (NhanVatTeam2[i].Mau > 0)
						{
							NhanVatTeam2[i].PlayBuaChu(cfg.TenHienThi, buffProp);
							for (int j = 0; j < _ketQua.Hiep1.DoiHinh1.Count; ++j)
							{
                                if (NhanVatTeam1[j].Mau > 0)
                                {
							        NhanVatTeam1[j].PlayBiBuaChu(buffProp, cfg.TenHienThi);
                                }
							}
							yield return new WaitForSeconds(1f);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Shows a high-rank move on temporary copies of both avatars placed under the given parents.
	/// The copies fade in, the attacker strikes, and the defender's copy plays the impact. The
	/// copies fade out again, the real victim's damage visual runs, and the copies are destroyed.
	/// The originals are never moved.
	/// </summary>
	IEnumerator playVC34Visual(BattleNhanVat attacker, BattleNhanVat victim, string voCong, KetQuaTranDau.ThuongTon thuongTon, Transform parent1, Transform parent2)
	{
		HeroBattleAvatar avatar1 = attacker.HeroAvatar;
        HeroBattleAvatar avatar2 = victim.HeroAvatar;
		GameObject ava1Go = Instantiate(avatar1.gameObject) as GameObject;
		ava1Go.transform.parent = parent1;
		// World position is copied first, then local z is forced to -1 so the copy draws in front
		// while keeping its on-screen x and y.
		ava1Go.transform.position = avatar1.transform.position;
        var orig1Pos = ava1Go.transform.localPosition;
		ava1Go.transform.localPosition = new Vector3(orig1Pos.x, orig1Pos.y, -1);
		ava1Go.transform.localScale = avatar1.transform.localScale;
		HeroBattleAvatar ava1 = ava1Go.GetComponent<HeroBattleAvatar>();
		GameObject ava2Go = Instantiate(avatar2.gameObject) as GameObject;
		ava2Go.transform.parent = parent2;
		ava2Go.transform.position = avatar2.transform.position;
        var orig2Pos = ava2Go.transform.localPosition;
		ava2Go.transform.localPosition = new Vector3(orig2Pos.x, orig2Pos.y, -1);
		ava2Go.transform.localScale = avatar2.transform.localScale;
		HeroBattleAvatar ava2 = ava2Go.GetComponent<HeroBattleAvatar>();
		
		TweenAlpha ta1 = TweenAlpha.Begin(ava1Go, 0.1f, 1.0f);
        TweenAlpha ta2 = TweenAlpha.Begin(ava2Go, 0.1f, 1.0f);
        
        yield return new WaitForSeconds(0.2f);
        
        // Random.Range with int bounds excludes the upper bound, so this picks one of the clips
        // hit01 to hit03.
        NGUITools.PlaySound(GameManager.Instance.GetAudioClip("hit0" + UnityEngine.Random.Range(1, 4)));
        attacker.PlayAvatarAttack(ava1Go, 0.2f);
        
        bool tranhNe = false;
        bool baoKich = false;
		if (thuongTon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.PhanKich))
		{
		}
		// Any of the three dodge states counts as a dodge: the damage number is skipped and only a
		// 0.5 s wait is kept for timing.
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
        
        // The impact runs alongside whichever damage display follows, so both animate on the copy
        // together.
        StartCoroutine(ava2.PlayImpact(voCong, 1f, thuongTon));
        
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
        
        // Play(false) runs the fade tweens backward, fading the copies out before they are
        // destroyed.
        ta1.Play(false);
        ta2.Play(false);
        
        yield return new WaitForSeconds(0.2f);
		
		if (!tranhNe)
		{
			// A lethal hit (Value at least Mau) is waited on so the next turn cannot start before
			// the fall shows. With HoThe the damage visual and playHoThe run together and only
			// playHoThe is awaited. A non-lethal hit is started without waiting.
			if (thuongTon.Value >= victim.Mau)
			{
				if (thuongTon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.HoThe))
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
        
        Destroy(ava1Go);
        Destroy(ava2Go);
	}

    /// <summary>
    /// Plays the attacker's move and sound, then waits for the victim's hit reaction using only the
    /// first entry of DanhSachThuongTon.
    /// </summary>
    IEnumerator playNormalAttack(BattleNhanVat attacker, BattleNhanVat victim, KetQuaTranDau.LuotDau luotDau)
    {
		NGUITools.PlaySound(GameManager.Instance.GetAudioClip("hit0" + UnityEngine.Random.Range(1, 4)));
        attacker.AttackVisual(0.2f);
        yield return new WaitForSeconds(0.1f);
		yield return StartCoroutine(victim.BiTanCong(luotDau.DanhSachThuongTon[0], luotDau.VoCong));
    }

    /// <summary>
    /// Spawns the single-target cut-scene at z -10 under SkillCutScenePanel, waits for it, destroys
    /// it, then shows damage on the victim. If the prefab fails to load, no damage visual is shown.
    /// A lethal amount (Mau at most thuongTon) is waited on; a smaller one is fire-and-forget.
    /// </summary>
    IEnumerator playCutSceneVoCongDonThe(BattleNhanVat attacker, BattleNhanVat victim, VoCongCfg cfg, long thuongTon, bool team2, bool hoThe = false)
    {
        UnityEngine.Object cutScenePref = Resources.Load("Prefab/GUI/Battle/SkillCutScene");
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
            if (victim.Mau <= thuongTon)
            {
                if (hoThe)
                {
                    // With hoThe the damage visual starts without waiting and playHoThe is what
                    // holds the turn.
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
	/// Area cut-scene for one attacker and several victims; thuongTon[i] must belong to victims[i],
	/// which playLuotDau ensures by building the two lists together. Here only the NeDon state
	/// skips a victim's damage. HoThe on any victim starts its own visual and keeps that victim out
	/// of the death check.
	/// </summary>
	IEnumerator playCutSceneVoCongDaThe(BattleNhanVat attacker, List<BattleNhanVat> victims, VoCongCfg cfg, List<KetQuaTranDau.ThuongTon> thuongTon, bool team2)
	{
		UnityEngine.Object cutScenePref = Resources.Load("Prefab/GUI/Battle/SkillCutSceneAoe");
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
			for (int i = 0; i < victims.Count; ++i)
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
			// The closing pause is picked in this order: 0.3 s if a victim without HoThe took
			// lethal damage, otherwise 0.5 s if any HoThe played, otherwise 0.1 s.
			if (someoneDeath)
			{
				yield return new WaitForSeconds(0.3f);
			}
			else if (coHoThe)
			{
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				yield return new WaitForSeconds(0.1f);
			}
        }
	}
	
	/// <summary>
	/// Same area cut-scene flow as the overload above, but the attacker is given only as a code
	/// name instead of a slot.
	/// </summary>
	IEnumerator playCutSceneVoCongDaThe(string attackerCodeName, List<BattleNhanVat> victims, VoCongCfg cfg, List<KetQuaTranDau.ThuongTon> thuongTon, bool team2)
	{
		UnityEngine.Object cutScenePref = Resources.Load("Prefab/GUI/Battle/SkillCutSceneAoe");
        if (cutScenePref != null)
        {
            GameObject cutSceneObj = Instantiate(cutScenePref) as GameObject;
            cutSceneObj.transform.parent = SkillCutScenePanel.transform;
            cutSceneObj.transform.localPosition = new Vector3(0, 0, -10);
            cutSceneObj.transform.localScale = Vector3.one;
            SkillCutSceneAoe skillCutScene = cutSceneObj.GetComponent<SkillCutSceneAoe>();
			skillCutScene.team2 = team2;
            yield return StartCoroutine(skillCutScene.Play(cfg.CodeName, attackerCodeName, victims, thuongTon));
            Destroy(cutSceneObj);
			
			bool someoneDeath = false;
			bool coHoThe = false;
			for (int i = 0; i < victims.Count; ++i)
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
			{
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				yield return new WaitForSeconds(0.1f);
			}
        }
	}

    /// <summary>
    /// Plays one turn. An empty damage list plays nothing. The acting side is picked from
    /// DoiTanCong, and the defender is always the opposing slot at the same index NguoiTanCong, the
    /// other half of the same row. A VoCong name missing from config also plays nothing.
    /// </summary>
    IEnumerator playLuotDau(KetQuaTranDau.LuotDau luotdau)
    {
        if (luotdau.DanhSachThuongTon.Count <= 0) { yield break; }

        List<BattleNhanVat> teamTanCong = null;
        List<BattleNhanVat> teamPhongNgu = null;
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
		
		// A null or empty VoCong means a plain attack with no cut-scene.
		if (string.IsNullOrEmpty(luotdau.VoCong))
        {
            yield return StartCoroutine(playNormalAttack(teamTanCong[luotdau.NguoiTanCong], teamPhongNgu[luotdau.NguoiTanCong], luotdau));
        }
        else
        {
			VoCongCfg cfg = null;
			if (ConfigManager.instance.voCongCfgs.TryGetValue(luotdau.VoCong, out cfg))
			{
				// Hang above 2 uses the in-row avatar sequence. The row is found as the attacker
				// slot's parent, and nothing plays if that parent has no CapDauHacMocNhai.
				if (cfg.Hang > 2)
				{
					NGUITools.PlaySound(GameManager.Instance.GetAudioClip("tuyetchieu"));
					CapDauHacMocNhai cd = ((CapDauHacMocNhai)teamTanCong[luotdau.NguoiTanCong].transform.parent.GetComponent<CapDauHacMocNhai>());
					BattleNhanVat attacker = teamTanCong[luotdau.NguoiTanCong];
					BattleNhanVat victim = teamPhongNgu[luotdau.NguoiTanCong];
					if (cd != null)
					{
						yield return StartCoroutine(cd.startVC34(cfg.TenHienThi, attacker.direction));
						// The attacking side's avatar transform becomes parent1 and the other
						// side's becomes parent2; for a Team1 attacker that means left, then
						// right.
						Transform ava1 = luotdau.DoiTanCong == KetQuaTranDau.TeamEnum.Team1 ? cd.AvatarTrai.transform : cd.AvatarPhai.transform;
						Transform ava2 = luotdau.DoiTanCong == KetQuaTranDau.TeamEnum.Team1 ? cd.AvatarPhai.transform : cd.AvatarTrai.transform;
						yield return StartCoroutine(playVC34Visual(attacker, victim, luotdau.VoCong, luotdau.DanhSachThuongTon[0], ava1, ava2));
					}
				}
				else
				{
					CapDau cd = ((CapDau)teamTanCong[luotdau.NguoiTanCong].transform.parent.GetComponent<CapDau>());
					BattleNhanVat attacker = teamTanCong[luotdau.NguoiTanCong];
					BattleNhanVat victim = teamPhongNgu[luotdau.NguoiTanCong];
					bool team2 = luotdau.DoiTanCong == KetQuaTranDau.TeamEnum.Team2;
				    if (cfg.LoaiVoCong == LoaiVoCong.DonThe)
				    {
						KetQuaTranDau.ThuongTon ttDon = luotdau.DanhSachThuongTon[0];
						bool neDon = ttDon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NeDon)
							|| ttDon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NePhanChuong)
							|| ttDon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NeLongChau);
						bool hoTheDon = ttDon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.HoThe);
						// A dodged single-target hit is passed as damage 0, so the cut-scene and
						// damage visual show no loss.
						yield return StartCoroutine(playCutSceneVoCongDonThe(attacker, victim, cfg, neDon ? 0 : ttDon.Value, team2, hoTheDon));
				    }
					else if (cfg.LoaiVoCong == LoaiVoCong.DaThe)
					{
						List<BattleNhanVat> victims = new List<BattleNhanVat>();
						List<KetQuaTranDau.ThuongTon> thuongTon = new List<KetQuaTranDau.ThuongTon>();
						// Damage entry i is matched to defender slot i, and defenders whose Mau is
						// 0 or less are left out of both lists so the pairs stay aligned.
						for (int i = 0; i < luotdau.DanhSachThuongTon.Count; ++i)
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
    }

	/// <summary>
	/// Turns run strictly in list order, each fully finished and followed by a 0.2 s gap before the
	/// next.
	/// </summary>
	IEnumerator playHiepDau(List<KetQuaTranDau.LuotDau> hiepDau)
	{
		for (int i = 0; i < hiepDau.Count; ++i)
        {
			KetQuaTranDau.LuotDau luotdau = hiepDau[i];
			yield return StartCoroutine(playLuotDau(luotdau));
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	/// <summary>
	/// Lists the names of round-three fighters whose Mau is above 0. It shows them in left and
	/// right ranking prefabs at x -100 and +100 and schedules both for destruction after their
	/// liveTime. After timeXepHang it hands the rest of that lifetime to the sprites. Example:
	/// liveTime 3 and timeXepHang 1 give thoiGianTuCongLuc 2.
	/// </summary>
	IEnumerator XepHangNhanVat()
	{
		var vogia1 = _ketQua.Hiep3.DoiHinh1;
		var vogia2 = _ketQua.Hiep3.DoiHinh2;
		
		var nvList1 = new System.Collections.ArrayList();
		var nvList2 = new System.Collections.ArrayList();
		
		for (int i = 0; i < vogia1.Count; ++i)
		{
			if (vogia1[i].Mau > 0)
			{
				nvList1.Add(vogia1[i].Name);
			}
		}
		
		for (int i = 0; i < vogia2.Count; ++i)
		{
			if (vogia2[i].Mau > 0)
			{
				nvList2.Add(vogia2[i].Name);
			}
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
		// Only xephang1's timings drive the wait and the handoff; the right prefab's liveTime
		// affects only when it is destroyed.
		Destroy(go1, xephang1.liveTime);
		Destroy(go2, xephang2.liveTime);
		yield return new WaitForSeconds(xephang1.timeXepHang);
		
		dauNoiCongSprites.thoiGianTuCongLuc = xephang1.liveTime - xephang1.timeXepHang;
		dauNoiCongSprites.gameObject.SetActive(true);
		dauNoiCongSprites.ResetAnimation();
	}
	
	/// <summary>
	/// Runs the round-three contest. Each team's total is the sum of Mau and NoiLuc over its
	/// lineup, and both sides drain by the same step, set so the weaker total empties in 75 steps.
	/// Example: team1 has Mau 200 and NoiLuc 100, team2 has Mau 100 and NoiLuc 50. The step is 150
	/// / 75 = 2. Team2's NoiLuc is gone after 25 steps and its Mau after 75; team1's NoiLuc lasts
	/// 50 steps and it ends with Mau 150 of 200.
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
		
		int numFrame = 75;
		
		List<float> noiLucList1 = new List<float>();
		List<float> noiLucList2 = new List<float>();
		List<float> mauList1 = new List<float>();
		List<float> mauList2 = new List<float>();
		
		foreach(var vogia in _ketQua.Hiep3.DoiHinh1)
		{
			totalMau1 += vogia.Mau;
			totalNoiLuc1 += vogia.NoiLuc;
			noiLucList1.Add(vogia.NoiLuc);
			mauList1.Add(vogia.Mau);
		}
		foreach(var vogia in _ketQua.Hiep3.DoiHinh2)
		{
			totalMau2 += vogia.Mau;
			totalNoiLuc2 += vogia.NoiLuc;
			noiLucList2.Add(vogia.NoiLuc);
			mauList2.Add(vogia.Mau);
		}
		float total1 = totalMau1 + totalNoiLuc1;
		float total2 = totalMau2 + totalNoiLuc2;
		float minVal = total1 > total2 ? total2 : total1;
		float stepVal = minVal / numFrame;
		
		float mau1 = totalMau1;
		float noiluc1 = totalNoiLuc1;
		float mau2 = totalMau2;
		float noiluc2 = totalNoiLuc2;
		
		// Sprites and both bars stay hidden until XepHangNhanVat and the opening effect have
		// played.
		dauNoiCongSprites.gameObject.SetActive(false);
		mauNoiLucTeam1.gameObject.SetActive(false);
		mauNoiLucTeam2.gameObject.SetActive(false);
		
		CreateParticle("DauNoiCong_A", 4f);
		
		yield return StartCoroutine(XepHangNhanVat());
		
		// XepHangNhanVat sets thoiGianTuCongLuc before this line, so the wait matches the ranking
		// display's remaining life, minus 0.1 s.
		yield return new WaitForSeconds(dauNoiCongSprites.thoiGianTuCongLuc - 0.1f);
		
		GameObject noicongBObj = CreateParticle("DauNoiCong_B", 0);
		GameObject noicongCObj = null;
		
		// The panel animation runs only during each sprite sequence; afterwards x and y are reset
		// to 0 with z kept, so whatever offset the animation left is undone.
		DauNoiCongPanel.animation.Play();
		yield return StartCoroutine(dauNoiCongSprites.StartDauNoiCong());
		DauNoiCongPanel.animation.Stop();
		DauNoiCongPanel.transform.localPosition = new Vector3(0, 0, DauNoiCongPanel.transform.localPosition.z);
		
		mauNoiLucTeam1.gameObject.SetActive(true);
		mauNoiLucTeam2.gameObject.SetActive(true);
		int frame = 0;
		while (frame < numFrame)
		{
			// NoiLuc drains first; once it would go below 0 it is clamped to 0 and the same step
			// comes out of Mau instead.
			noiluc1 -= stepVal;
			if (noiluc1 < 0)
			{
				noiluc1 = 0;
				mau1 -= stepVal;
				// The first time either side's NoiLuc runs out while the B effect still exists, B
				// is replaced by the C effect and the restart sequence plays. The loop waits for
				// it, pausing the drain.
				if (noicongBObj != null)
				{
					Destroy(noicongBObj);
					
					noicongCObj = CreateParticle("DauNoiCong_C", 0);
					
					DauNoiCongPanel.animation.Play();
					yield return StartCoroutine(dauNoiCongSprites.RestartDauNoiCong());
					DauNoiCongPanel.animation.Stop();
					DauNoiCongPanel.transform.localPosition = new Vector3(0, 0, DauNoiCongPanel.transform.localPosition.z);
				}
			}
			bool shouldbreak = false;
			// Per-fighter NoiLuc values drain from the last fighter backward, one fighter per
			// step; they only decide when to add the extra 0.3 s pause after a fighter's share is
			// used up.
			for (int i = noiLucList1.Count - 1; i >= 0; --i)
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
			for (int i = noiLucList2.Count - 1; i >= 0; --i)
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
			// Bars get fractions of each team's starting totals, such as 150 / 200 = 0.75 for
			// team1's Mau at the end of the example.
			mauNoiLucTeam1.SetData(mau1/totalMau1, noiluc1/totalNoiLuc1);
			noiluc2 -= stepVal;
			if (noiluc2 < 0)
			{
				noiluc2 = 0;
				mau2 -= stepVal;
				if (noicongBObj != null)
				{
					Destroy(noicongBObj);
					
					noicongCObj = CreateParticle("DauNoiCong_C", 0);
					
					DauNoiCongPanel.animation.Play();
					yield return StartCoroutine(dauNoiCongSprites.RestartDauNoiCong());
					DauNoiCongPanel.animation.Stop();
					DauNoiCongPanel.transform.localPosition = new Vector3(0, 0, DauNoiCongPanel.transform.localPosition.z);
				}
			}
			mauNoiLucTeam2.SetData(mau2/totalMau2, noiluc2/totalNoiLuc2);
			
			yield return new WaitForSeconds(0.04f);
			if (shouldbreak)
			{
				yield return new WaitForSeconds(0.3f);
			}
			frame += 1;
		}
		
		yield return new WaitForSeconds(0.2f);
		
		// The winner compares the starting totals, not the drained values; a tie counts as a team1
		// win.
		bool team1Win = true;
		if (total1 < total2)
		{
			team1Win = false;
		}
		
		if (noicongCObj != null)
		{
			Destroy(noicongCObj);
		}
		
		DauNoiCongPanel.animation.Play();
		// The end effect is waited on so the panel is hidden only after the explosion's full
		// duration.
		yield return StartCoroutine(PlayEndNoiCongEffect(team1Win));
		DauNoiCongPanel.animation.Stop();
		DauNoiCongPanel.transform.localPosition = new Vector3(0, 0, DauNoiCongPanel.transform.localPosition.z);
		
		if (DauNoiCongPanel != null)
		{
			DauNoiCongPanel.SetActive(false);
		}
	}

	/// <summary>
	/// Full replay with both sides flying in. Each round is played only if it is present in
	/// _ketQua. BuaChu and buffs play only in round one; round two rebuilds the rows and replays
	/// turns; round three runs the NoiLuc contest. onGameFinished is raised once everything has
	/// finished.
	/// </summary>
	IEnumerator PlayGameVisual()
	{
		if (_ketQua != null && _ketQua.Hiep1 != null)
		{
			SetDoiHinh(_ketQua.Hiep1.DoiHinh1, _ketQua.Hiep1.DoiHinh2);
			yield return StartCoroutine(NhanVatFlyIn(_ketQua.Hiep1.DoiHinh1, _ketQua.Hiep1.DoiHinh2, true, true));
			// One extra frame between the fly-in and BuaChu; the fly-in wait has already covered
			// the start of the flight animations.
			yield return null;
			yield return StartCoroutine(PlayBuaChu());
			yield return StartCoroutine(PlayBuffs(true, true));
			yield return StartCoroutine(playHiepDau(_ketQua.Hiep1.LuotDau));
		}
		
		if (_ketQua != null && _ketQua.Hiep2 != null)
		{
			if (hiepDauFlyIn != null)
			{
				hiepDauFlyIn.gameObject.SetActive(true);
				// Sets the banner's second label before its fly-in; the banner is hidden again
				// once FlyIn returns.
				hiepDauFlyIn.Label2.text = "Hai";
				yield return StartCoroutine(hiepDauFlyIn.FlyIn(0.2f));
				yield return null;
				hiepDauFlyIn.gameObject.SetActive(false);
			}
			
			SetDoiHinh(_ketQua.Hiep2.DoiHinh1, _ketQua.Hiep2.DoiHinh2);
			yield return StartCoroutine(NhanVatFlyIn(_ketQua.Hiep2.DoiHinh1, _ketQua.Hiep2.DoiHinh2, true, true));
			yield return StartCoroutine(playHiepDau(_ketQua.Hiep2.LuotDau));
		}
		
		if (_ketQua != null && _ketQua.Hiep3 != null)
		{
			yield return StartCoroutine(DauNoiCongVisual());
		}
		yield return null;
		
		if (onGameFinished != null)
		{
			onGameFinished();
		}
	}
    /// <summary>
    /// Same sequence as PlayGameVisual, but the caller's flags decide which sides fly in and
    /// receive buffs in round one; round two always flies in both sides.
    /// </summary>
    IEnumerator PlayGameVisual2(bool flyInTeam1, bool flyInTeam2)
    {
        if (_ketQua != null && _ketQua.Hiep1 != null)
        {
            SetDoiHinh(_ketQua.Hiep1.DoiHinh1, _ketQua.Hiep1.DoiHinh2);
            yield return StartCoroutine(NhanVatFlyIn(_ketQua.Hiep1.DoiHinh1, _ketQua.Hiep1.DoiHinh2, flyInTeam1, flyInTeam2));
            yield return null;
            yield return StartCoroutine(PlayBuaChu());
            yield return StartCoroutine(PlayBuffs(flyInTeam1, flyInTeam2));
            yield return StartCoroutine(playHiepDau(_ketQua.Hiep1.LuotDau));
        }

        if (_ketQua != null && _ketQua.Hiep2 != null)
        {
            if (hiepDauFlyIn != null)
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

        if (_ketQua != null && _ketQua.Hiep3 != null)
        {
            yield return StartCoroutine(DauNoiCongVisual());
        }
        yield return null;

        if (onGameFinished != null)
        {
            onGameFinished();
        }
    }
	
	/// <summary>
	/// Loads a prefab from FX/Prefabs/GUI by name and places it under DauNoiCongPanel at z -20, in
	/// front of the panel content. A liveTime of 0 or less schedules no destruction, so the caller
	/// owns the object; the B and C effects are removed explicitly in DauNoiCongVisual.
	/// </summary>
	GameObject CreateParticle(string name, float liveTime)
	{
		UnityEngine.Object pref = Resources.Load("FX/Prefabs/GUI/" + name) as UnityEngine.Object;
        GameObject go = Instantiate(pref) as GameObject;
        go.transform.parent = DauNoiCongPanel.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(0, 0, -20);
		if (liveTime > 0)
		{
	        Destroy(go, liveTime);
		}
		return go;
	}
	
    /// <summary>
    /// Entry point after SetKetQua. Existing rows are destroyed immediately before the replay
    /// starts. The skip button stays unclickable for the first 5 s.
    /// </summary>
    public void PlayGame()
    {
        var clearCapDauList = ListCapDau.GetComponentsInChildren<CapDauHacMocNhai>();
        foreach (var clcapdau in clearCapDauList)
        {
            if (clcapdau != null)
            {
                DestroyImmediate(clcapdau.gameObject);
            }
        }
        StartCoroutine(PlayGameVisual());
		StartCoroutine(DelayEnableSkipButton(5));
    }
    /// <summary>
    /// Starts the flag-driven replay without clearing rows first or delaying the skip button;
    /// SetDoiHinh still clears rows when round one begins.
    /// </summary>
    public void PlayGame2(bool flyInTeam1, bool flyInTeam2)
    {
        StartCoroutine(PlayGameVisual2(flyInTeam1, flyInTeam2));
    }
	
	/// <summary>
	/// Only raises onSkipVisual; the running replay coroutines are not stopped here, so any
	/// stopping is left to the handler.
	/// </summary>
	public void OnSkipButtonClick()
	{
		if (onSkipVisual != null)
		{
			onSkipVisual();
		}
	}

	/// <summary>
	/// Disables the skip collider, waits the given seconds (none when time is 0 or less), then
	/// re-enables it. After that it refreshes every UIButton on the skip button to its enabled
	/// color at once, so the look matches the clickable state.
	/// </summary>
	IEnumerator DelayEnableSkipButton(float time)
	{
		if (skipButtonCollider != null)
		{
			skipButtonCollider.enabled = false;
		}
		if (time > 0) { yield return new WaitForSeconds(time); }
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
	/// Plays the sound and the D effect, which destroys itself after 1.9 s, and waits the same 1.9
	/// s so the caller resumes when it ends. On a team1 win the effect is turned 180 degrees about
	/// Y so it points the other way.
	/// </summary>
	IEnumerator PlayEndNoiCongEffect(bool team1Win)
	{
		NGUITools.PlaySound(GameManager.Instance.GetAudioClip("noicong"));
		float endTime = 1.9f;
		var endParObj = CreateParticle("DauNoiCong_D", endTime);
		if (team1Win)
		{
			endParObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
		}
		dauNoiCongSprites.PlayExplosion(team1Win);
		yield return new WaitForSeconds(endTime);
	}
}
