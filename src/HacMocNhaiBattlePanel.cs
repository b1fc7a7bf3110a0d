/*
 * Plays back a finished three-round battle result as a UI animation. SetKetQua stores the result
 * and fills the header labels. PlayGame or PlayGame2 then starts a coroutine that lays out paired
 * slots, flies the fighters in, plays BuaChu and buff effects, and replays each round's turn list.
 * SetDoiHinh builds or reuses one CapDauHacMocNhai slot per row and fills the fighter lists that
 * all later playback indexes by row, so it must run before any fly-in or turn playback. Between
 * rounds only the right side is refreshed, with doi2Previous keeping unchanged rows in place, and
 * onGameFinished fires at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Needs ListCapDau to carry an EGGUIList component and the three labels to be assigned before
/// SetKetQua is called.
/// </summary>
public class HacMocNhaiBattlePanel : MonoBehaviour
{
    /*============================================================================*/

    #region public params

    public GameObject ListCapDau;

    /// <summary>
    /// Parent for the single-target and multi-target cut-scene instances. They are placed at local
    /// z -10 and destroyed once their Play coroutine ends.
    /// </summary>
    public UIPanel SkillCutScenePanel;

    public UILabel MonPhaiLbl;

    public UILabel WaveLbl;
    public UILabel HacMocLenhBuffLbl;

    /// <summary>
    /// Raised once at the end of PlayGameVisual or PlayGameVisual2, one frame after the last round
    /// present in the result. It is skipped when nothing is subscribed.
    /// </summary>
    public event System.Action onGameFinished;

    /// <summary>
    /// Set by SetKetQua. If it is still null, both playback coroutines skip every round and only
    /// raise onGameFinished.
    /// </summary>
    private HacMocNhaiBattle _ketQua;

    private int wave;

    /// <summary>
    /// Left-side fighter widgets in row order. Entry k is capDauList[k].Team1, so list indexes
    /// match DoiHinh1 indexes and LuotDau.NguoiTanCong.
    /// </summary>
    private List<BattleNhanVat> NhanVatTeam1 = new List<BattleNhanVat>();
    /// <summary>
    /// Right-side fighter widgets, built the same way from each slot's Team2. It is indexed by the
    /// same row numbers as DoiHinh2.
    /// </summary>
    private List<BattleNhanVat> HacMocNhaiDeTu = new List<BattleNhanVat>();

    /// <summary>
    /// Wait1 widgets, one for each row that has a waiting left entry. Because rows are visited from
    /// 0, entry k belongs to row k.
    /// </summary>
    private List<BattleNhanVat> NhanVatTeam1Next = new List<BattleNhanVat>();
    /// <summary>
    /// Wait2 widgets, filled the same way from the right waiting lineup.
    /// </summary>
    private List<BattleNhanVat> HacMocNhaiDeTuNext = new List<BattleNhanVat>();

    /// <summary>
    /// Slot cache kept across SetDoiHinh calls. It only grows: entries are appended, or replaced
    /// when the stored object has been destroyed.
    /// </summary>
    private List<CapDauHacMocNhai> capDauList = new List<CapDauHacMocNhai>();

    /// <summary>
    /// Shallow copy of the right lineup from the most recent fly-in. It stays null until the first
    /// fly-in, and PlayGameVisual2 uses it to choose NhanVatFlyIn2.
    /// </summary>
    private List<HacMocNhaiBattle.VoGiaHacMocNhai> doi2Previous;
    #endregion

    /*============================================================================*/

    #region public methods

    public GameObject skipButton;

    /// <summary>
    /// Container handed to every UIAnchor under this panel. If it is not assigned in the inspector,
    /// Awake looks it up.
    /// </summary>
    public UIWidget GameFrame;

    void Awake()
    {
        // Requires an active scene object named GameFrame with a UIWidget. Otherwise Find returns
        // null and the GetComponent call throws.
        if (GameFrame == null)
        {
            UIWidget frame = GameObject.Find("GameFrame").GetComponent<UIWidget>();
            SetGameFrame(frame);       
        }
    }

    /// <summary>
    /// Anchors are collected including inactive children, so hidden parts of the panel are
    /// re-anchored too. Only anchors that exist at call time are updated; slots that SetDoiHinh
    /// creates later are not touched here.
    /// </summary>
    public void SetGameFrame(UIWidget gameFrame)
    {
        GameFrame = gameFrame;
        UIAnchor[] uiAnchors = GetComponentsInChildren<UIAnchor>(true);
        if (uiAnchors != null)
        {
            foreach (UIAnchor uiAnchor in uiAnchors)
            {
                uiAnchor.widgetContainer = gameFrame;
            }
        }
    }

    /// <summary>
    /// Shows or hides skipButton. Does nothing when the button is not assigned.
    /// </summary>
    private void OnActivateButton(bool isActivate)
    {
        if (skipButton != null)
        {
            skipButton.gameObject.SetActive(isActivate);
        }
    }
    

    /// <summary>
    /// Must run before PlayGame or PlayGame2, because playback reads _ketQua.Hiep1 to Hiep3 from
    /// the stored result.
    /// </summary>
    public void SetKetQua(HTTPHacMocNhaiBattleResponse.HTTPHacMocNhaiBattle battle)
    {
        _ketQua = battle.KetQua;
        MonPhaiLbl.text = battle.KetQua.Team1.Name;
        WaveLbl.text = battle.Wave.ToString();
        // The buff value comes from ConfigManager for the number of HacMocLenh used and is shown
        // with a percent sign. For example, a returned 20 displays as "20 %".
        HacMocLenhBuffLbl.text = string.Format("{0} %", ConfigManager.GetBuffPropPerHacMocLenh(battle.HacMocLenhUsed));
    }

    #endregion

    /*============================================================================*/

    #region private methods

    public void SetDoiHinh(List<KetQuaTranDau.VoGia> team1, List<HacMocNhaiBattle.VoGiaHacMocNhai> team2, List<KetQuaTranDau.VoGia> wait1, List<HacMocNhaiBattle.VoGiaHacMocNhai> wait2)
    {
        // Loaded up front but only instantiated for rows that have no live slot.
        var capDauPref = Resources.Load("Prefab/GUI/Battle/CapDauHacMocNhai");

        // The four lists are rebuilt from scratch so their indexes match the new lineup, while the
        // slot objects in capDauList are reused.
        NhanVatTeam1.Clear();
        HacMocNhaiDeTu.Clear();

        NhanVatTeam1Next.Clear();
        HacMocNhaiDeTuNext.Clear();


        // The row count follows the left side only. For example, team1 of 3 and wait1 of 5 gives 5
        // rows, and team2 entries at index 5 or above get no slot. team1 must not be null.
        int maxNum = 0;
        if (wait1 != null)
        {
            maxNum = team1.Count > wait1.Count ? team1.Count : wait1.Count;
        }
        else
        {
            maxNum = team1.Count;
        }

        for (int i = 0; i < maxNum; i++)
        {
            KetQuaTranDau.VoGia vogia1 = null;
            HacMocNhaiBattle.VoGiaHacMocNhai vogia2 = null;

            KetQuaTranDau.VoGia vogia1Next = null;
            HacMocNhaiBattle.VoGiaHacMocNhai vogia2Next = null;

            CapDauHacMocNhai capdau = null;

            // A slot destroyed by PlayGame still sits in capDauList. Unity's overloaded == reports
            // destroyed objects as null, so the next check replaces it with a fresh instance at
            // the same index.
            if (i < capDauList.Count)
            {
                capdau = capDauList[i];
            }
            if (capdau == null)
            {
                GameObject capdauObj = GameObject.Instantiate(capDauPref) as GameObject;
                capdau = capdauObj.GetComponent<CapDauHacMocNhai>();
                // Parented under ListCapDau with a reset local transform, so EGGUIList alone
                // decides where the row sits.
                capdauObj.transform.parent = ListCapDau.transform;
                capdauObj.transform.localScale = Vector3.one;
                capdauObj.transform.localPosition = Vector3.zero;
                capdauObj.transform.localRotation = Quaternion.identity;

                if (i < capDauList.Count)
                {
                    capDauList[i] = capdau;
                }
                else
                {
                    capDauList.Add(capdau);
                }
            }

            // Each row below maxNum starts with both fighters hidden, whether or not the row is
            // used. Rows cached beyond maxNum are not visited by this loop.
            capdau.Team1.gameObject.SetActive(false);
            capdau.Team2.gameObject.SetActive(false);
            // A widget is added only when that side has an entry at this row. Since rows run from
            // 0 upward, NhanVatTeam1[k] always pairs with team1[k].
            if (i < team1.Count)
            {
                NhanVatTeam1.Add(capdau.Team1);
            }
            if (i < team2.Count)
            {
                HacMocNhaiDeTu.Add(capdau.Team2);
            }

            capdau.Wait1.gameObject.SetActive(false);
            capdau.Wait2.gameObject.SetActive(false);
            if (wait1 != null && i < wait1.Count)
            {
                NhanVatTeam1Next.Add(capdau.Wait1);
            }
            if (wait2 != null && i < wait2.Count)
            {
                HacMocNhaiDeTuNext.Add(capdau.Wait2);
            }
        }
        // Tells the list how many rows are in use before Reposition lays them out.
        ListCapDau.GetComponent<EGGUIList>().numOfPlayer = maxNum;
        ListCapDau.GetComponent<EGGUIList>().Reposition();
    }

    

    /// <summary>
    /// Starts one left and one right animation per cached slot, all in parallel, then waits a fixed
    /// 0.5 s instead of waiting for them. Rows past a list's end pass null for that side.
    /// </summary>
    private IEnumerator NhanVatFlyIn(List<KetQuaTranDau.VoGia> team1, List<HacMocNhaiBattle.VoGiaHacMocNhai> team2, List<KetQuaTranDau.VoGia> wait1, List<HacMocNhaiBattle.VoGiaHacMocNhai> wait2)
    {
        float outRange = 340.0f;
        float duration = 0.4f;
        float delay = 0.1f;

        // new List copies the references, so later changes to the caller's team2 list do not alter
        // the remembered lineup. team2 must not be null here.
        doi2Previous = new List<HacMocNhaiBattle.VoGiaHacMocNhai>(team2);

        for (int i = 0; i < capDauList.Count; i++)
        {
            CapDauHacMocNhai capdau = capDauList[i];
            if (capdau != null)
            {
                KetQuaTranDau.VoGia vogia1 = null;
                KetQuaTranDau.VoGia vogia1Next = null;

                HacMocNhaiBattle.VoGiaHacMocNhai vogia2 = null;
                HacMocNhaiBattle.VoGiaHacMocNhai vogia2Next = null;

                if (i < team1.Count)
                {
                    vogia1 = team1[i];
                }
                if (i < team2.Count)
                {
                    vogia2 = team2[i];
                }
                if (wait1 != null && i < wait1.Count)
                {
                    vogia1Next = wait1[i];
                }
                if (wait2 != null && i < wait2.Count)
                {
                    vogia2Next = wait2[i];
                }

                // Started without yield so every row animates at the same time.
                StartCoroutine(capdau.FlyNextLeft(vogia1, vogia1Next));
                StartCoroutine(capdau.FlyNextRight(vogia2, vogia2Next));
            }
        }

        // The caller resumes after this fixed wait, however long the individual fly animations
        // run.
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Same as NhanVatFlyIn for the left side. On the right side, a row whose enemy has the same
    /// Wave as in team2Previous is shown in place instead of being animated.
    /// </summary>
    private IEnumerator NhanVatFlyIn2(List<KetQuaTranDau.VoGia> team1, List<HacMocNhaiBattle.VoGiaHacMocNhai> team2, List<KetQuaTranDau.VoGia> wait1, List<HacMocNhaiBattle.VoGiaHacMocNhai> wait2, List<HacMocNhaiBattle.VoGiaHacMocNhai> team2Previous)
    {
        // Overwriting the field does not affect team2Previous. When PlayGameVisual2 passes
        // doi2Previous, the parameter still points at the old list object.
        doi2Previous = new List<HacMocNhaiBattle.VoGiaHacMocNhai>(team2);

        float outRange = 340.0f;
        float duration = 0.4f;
        float delay = 0.1f;

        for (int i = 0; i < capDauList.Count; i++)
        {
            CapDauHacMocNhai capdau = capDauList[i];
            if (capdau != null)
            {
                KetQuaTranDau.VoGia vogia1 = null;
                KetQuaTranDau.VoGia vogia1Next = null;

                HacMocNhaiBattle.VoGiaHacMocNhai vogia2 = null;
                HacMocNhaiBattle.VoGiaHacMocNhai vogia2Next = null;

                if (i < team1.Count)
                {
                    vogia1 = team1[i];
                }
                if (i < team2.Count)
                {
                    vogia2 = team2[i];
                }
                if (wait1 != null && i < wait1.Count)
                {
                    vogia1Next = wait1[i];
                }
                if (wait2 != null && i < wait2.Count)
                {
                    vogia2Next = wait2[i];
                }

                StartCoroutine(capdau.FlyNextLeft(vogia1, vogia1Next));

                // The length checks come first so the indexers never run out of range. Example:
                // team2 has 3 entries and team2Previous has 2. Row 2 flies in because there is no
                // previous entry, and row 0 stays if both entries have Wave 1.
                if (team2.Count <= i || team2Previous.Count <= i || team2[i].Wave != team2Previous[i].Wave)
                {
                    StartCoroutine(capdau.FlyNextRight(vogia2, vogia2Next));
                }
                else
                {
                    // Unchanged row: both right-side widgets are simply made visible, with no
                    // animation.
                    capdau.Team2.gameObject.SetActive(true);
                    capdau.Wait2.gameObject.SetActive(true);
                }
            }
        }

        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Refreshes only the right side between rounds, leaving left fighters untouched. It uses the
    /// same Wave comparison as NhanVatFlyIn2, and team2Previous must not be null.
    /// </summary>
    private IEnumerator HacMocNhaiDeTuFlyIn(List<HacMocNhaiBattle.VoGiaHacMocNhai> team2, List<HacMocNhaiBattle.VoGiaHacMocNhai> wait2, List<HacMocNhaiBattle.VoGiaHacMocNhai> team2Previous)
    {
        doi2Previous = new List<HacMocNhaiBattle.VoGiaHacMocNhai>(team2);

        float outRange = 340.0f;
        float duration = 0.4f;
        float delay = 0.1f;

        for (int i = 0; i < capDauList.Count; i++)
        {
            // Reuse applies only when both lineups have an entry at row i and the Wave values
            // match. Any other row gets a FlyNextRight animation.
            if (team2.Count > i && team2Previous.Count > i && team2[i].Wave == team2Previous[i].Wave)
            {
                capDauList[i].Team2.gameObject.SetActive(true);
                capDauList[i].Wait2.gameObject.SetActive(true);
            }
            else
            {
                CapDauHacMocNhai capdau = capDauList[i];
                if (capdau != null)
                {
                    HacMocNhaiBattle.VoGiaHacMocNhai vogia2 = null;
                    HacMocNhaiBattle.VoGiaHacMocNhai vogia2Next = null;

                    if (i < team2.Count)
                    {
                        vogia2 = team2[i];
                    }
                    if (wait2 != null && i < wait2.Count)
                    {
                        vogia2Next = wait2[i];
                    }

                    StartCoroutine(capdau.FlyNextRight(vogia2, vogia2Next));
                }
            }
        }

        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Plays left-side buffs in three passes, where pass k plays each fighter's k-th buff with one
    /// frame between fighters. A pass that played anything is followed by 1 s. Example: A has 2
    /// buffs and B has 1. Pass 1 plays A then B and waits 1 s, pass 2 plays A and waits 1 s, and
    /// pass 3 adds no wait. Buffs past the third are never shown.
    /// </summary>
    private IEnumerator PlayBuffs()
    {
        // NhanVatTeam1 is indexed by DoiHinh1 positions, so SetDoiHinh must already have run with
        // Hiep1.DoiHinh1.
        int numTeam1 = _ketQua.Hiep1.DoiHinh1.Count;

        int maxNum = numTeam1;
        bool shouldWaitForNewTurn = false;

        #region //---------------Buff Turn 1

        for (int i = 0; i < maxNum; i++)
        {
            var haveEffect = false;

            if (i < numTeam1 && _ketQua.Hiep1.DoiHinh1[i].Buffs.Count > 0)
            {
                var buffProp = _ketQua.Hiep1.DoiHinh1[i].Buffs[0].BuffProp;
                var vcName = _ketQua.Hiep1.DoiHinh1[i].Buffs[0].VoCongName;
                VoCongCfg cfg = null;
                if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
                {
                    NhanVatTeam1[i].PlayBuff(buffProp, cfg.TenHienThi);
                }
                // Set even when the VoCong name is not in the config, so a missing entry still
                // costs a frame and triggers the 1 s pause.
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
            yield return new WaitForSeconds(1.0f);
        }
        #endregion
        #region //---------------Buff Turn 2

        shouldWaitForNewTurn = false;
        for (int i = 0; i < maxNum; i++)
        {
            var haveEffect = false;

            if (i < numTeam1 && _ketQua.Hiep1.DoiHinh1[i].Buffs.Count > 1)
            {
                var buffProp = _ketQua.Hiep1.DoiHinh1[i].Buffs[1].BuffProp;
                var vcName = _ketQua.Hiep1.DoiHinh1[i].Buffs[1].VoCongName;
                VoCongCfg cfg = null;
                if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
                {
                    NhanVatTeam1[i].PlayBuff(buffProp, cfg.TenHienThi);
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
            yield return new WaitForSeconds(1.0f);
        }
        #endregion
        #region //---------------Buff Turn 3
        shouldWaitForNewTurn = false;

        for (int i = 0; i < maxNum; i++)
        {
            var haveEffect = false;

            if (i < numTeam1 && _ketQua.Hiep1.DoiHinh1[i].Buffs.Count > 2)
            {
                var buffProp = _ketQua.Hiep1.DoiHinh1[i].Buffs[2].BuffProp;
                var vcName = _ketQua.Hiep1.DoiHinh1[i].Buffs[2].VoCongName;
                VoCongCfg cfg = null;
                if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
                {
                    NhanVatTeam1[i].PlayBuff(buffProp, cfg.TenHienThi);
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
            yield return new WaitForSeconds(1.0f);
        }

        #endregion
    }

    /// <summary>
    /// Plays BuaChu in three passes. Pass k plays each left fighter's k-th entry on that fighter
    /// and on every right fighter, then waits 1 s. The waits are sequential, so two fighters with
    /// one entry each take 2 s in pass 1. No wait happens when the config lookup fails.
    /// </summary>
    private IEnumerator PlayBuaChu()
    {
        int numTeam1 = _ketQua.Hiep1.DoiHinh1.Count;
        int maxNum = numTeam1;
        #region Bua Chu lan 1
        for (int i = 0; i < maxNum; i++)
        {
            if (i < numTeam1)
            {
                KetQuaTranDau.VoGia vogia1 = _ketQua.Hiep1.DoiHinh1[i];
                if (vogia1.BuaChu.Count > 0)
                {
                    var buffProp = vogia1.BuaChu[0].BuffProp;
                    var vcName = vogia1.BuaChu[0].VoCongName;
                    VoCongCfg cfg = null;
                    if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
                    {
                        this.NhanVatTeam1[i].PlayBuaChu(cfg.TenHienThi, buffProp);
                        // Indexes HacMocNhaiDeTu by DoiHinh2 positions. This requires DoiHinh2 to
                        // have no more entries than the row count SetDoiHinh used.
                        for (int k = 0; k < _ketQua.Hiep1.DoiHinh2.Count; k++)
                        {
                            this.HacMocNhaiDeTu[k].PlayBiBuaChu(buffProp, cfg.TenHienThi);
                        }
                        yield return new WaitForSeconds(1.0f);
                    }
                }
            }
        }
        #endregion


        #region Bua Chu lan 2
        for (int i = 0; i < maxNum; i++)
        {
            if (i < numTeam1)
            {
                KetQuaTranDau.VoGia vogia1 = _ketQua.Hiep1.DoiHinh1[i];
                if (vogia1.BuaChu.Count > 1)
                {
                    var buffProp = vogia1.BuaChu[1].BuffProp;
                    var vcName = vogia1.BuaChu[1].VoCongName;
                    VoCongCfg cfg = null;
                    if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
                    {
                        this.NhanVatTeam1[i].PlayBuaChu(cfg.TenHienThi, buffProp);
                        for (int k = 0; k < this._ketQua.Hiep1.DoiHinh2.Count; k++)
                        {
                            this.HacMocNhaiDeTu[k].PlayBiBuaChu(buffProp, cfg.TenHienThi);
                        }
                        yield return new WaitForSeconds(1.0f);
                    }
                }
            }
        }
        #endregion


        #region Bua Chu lan 3
        for (int i = 0; i < maxNum; i++)
        {
            if (i < numTeam1)
            {
                KetQuaTranDau.VoGia vogia1 = _ketQua.Hiep1.DoiHinh1[i];
                if (vogia1.BuaChu.Count > 2)
                {
                    var buffProp = vogia1.BuaChu[2].BuffProp;
                    var vcName = vogia1.BuaChu[2].VoCongName;
                    VoCongCfg cfg = null;
                    if (ConfigManager.instance.voCongCfgs.TryGetValue(vcName, out cfg))
                    {
                        this.NhanVatTeam1[i].PlayBuaChu(cfg.TenHienThi, buffProp);
                        for (int k = 0; k < this._ketQua.Hiep1.DoiHinh2.Count; k++)
                        {
                            this.HacMocNhaiDeTu[k].PlayBiBuaChu(buffProp, cfg.TenHienThi);
                        }
                        yield return new WaitForSeconds(1.0f);
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Clones both avatars onto the slot's avatar transforms and fades them in. It plays the attack
    /// and impact, fades the clones out, applies damage to the real victim, then destroys the
    /// clones.
    /// </summary>
    private IEnumerator playVC34Visual(BattleNhanVat attacker, BattleNhanVat victim, string voCong, KetQuaTranDau.ThuongTon thuongTon, Transform parent1, Transform parent2)
    {
        HeroBattleAvatar avatar1 = attacker.HeroAvatar;

        HeroBattleAvatar avatar2 = victim.HeroAvatar;


        GameObject ava1Go = Instantiate(avatar1.gameObject) as GameObject;
        ava1Go.transform.parent = parent1;
        // The world position is set after parenting so the clone keeps its on-screen x and y. Then
        // local z is forced to -1 to layer it in front.
        ava1Go.transform.position = avatar1.transform.position;
        Vector3 orig1Pos = ava1Go.transform.localPosition;
        ava1Go.transform.localPosition = new Vector3(orig1Pos.x, orig1Pos.y, -1.0f);
        ava1Go.transform.localScale = avatar1.transform.localScale;
        HeroBattleAvatar ava1 = ava1Go.GetComponent<HeroBattleAvatar>();
        GameObject ava2Go = Instantiate(avatar2.gameObject) as GameObject;
        ava2Go.transform.parent = parent2;
        ava2Go.transform.position = avatar2.transform.position;
        Vector3 orig2Pos = ava2Go.transform.localPosition;
        ava2Go.transform.localPosition = new Vector3(orig2Pos.x, orig2Pos.y, -1.0f);
        ava2Go.transform.localScale = avatar2.transform.localScale;
        HeroBattleAvatar ava2 = ava2Go.GetComponent<HeroBattleAvatar>();
        //----------------------------------------------
        TweenAlpha ta1 = TweenAlpha.Begin(ava1Go, 0.1f, 1);
        TweenAlpha ta2 = TweenAlpha.Begin(ava2Go, 0.1f, 1);

        yield return new WaitForSeconds(0.2f);

        NGUITools.PlaySound(GameManager.Instance.GetAudioClip("hit0" + UnityEngine.Random.Range(1, 4)));
        attacker.PlayAvatarAttack(ava1Go, 0.2f);


        bool tranhNe = false;
        bool baoKich = false;


        if (thuongTon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.PhanKich))
        {
        }

        // Any of the three dodge states means the victim takes no damage, both on the clone number
        // and on the real victim.
        if (thuongTon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NeDon)
            || thuongTon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NePhanChuong)
            || thuongTon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.NeLongChau))
        {
            //Né đòn
            tranhNe = true;
        }

        if (thuongTon.TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.BaoKich))
        {

            baoKich = true;
        }

        //================================================================================


        yield return new WaitForSeconds(0.1f);
        // Started without waiting, so the impact effect overlaps the damage number that follows.
        StartCoroutine(ava2.PlayImpact(voCong, 1.0f, thuongTon));

        if (tranhNe)
        {
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            // A BaoKich hit uses the other damage-number coroutine. Either way the coroutine is
            // awaited before the fade-out.
            if(baoKich)
            { 
                yield return StartCoroutine(ava2.nhanBaoKichDamage(thuongTon.Value, 0.5f));
            }
            else
            { 
                yield return StartCoroutine(ava2.nhanSkillDamage(thuongTon.Value, 0.5f));
            }
        }
        // Plays the fade tweens backward, returning the clones toward the alpha they had when
        // Begin was called.
        ta1.Play(false);
        ta2.Play(false);

        yield return new WaitForSeconds(0.2f);

        if (!tranhNe)
        {
            // A lethal hit is awaited so the death settles before the turn ends, while a
            // non-lethal hit runs in the background. Example: with Mau 100, Value 120 is awaited
            // and Value 50 is not. With HoThe, the wait is on playHoThe instead.
            if (thuongTon.Value >= victim.Mau)
            {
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
            else
            {
                StartCoroutine(victim.ThuongTonVisual(thuongTon.Value, 0.2f));
            }
        }
        // Only the clones are destroyed. A damage visual still running on the real victim
        // continues.
        Destroy(ava1Go);
        Destroy(ava2Go);
    }

    /// <summary>
    /// Uses only the first damage entry of the turn. The call waits for the victim's BiTanCong
    /// sequence.
    /// </summary>
    private IEnumerator playNormalAttack(BattleNhanVat attacker, BattleNhanVat victim, KetQuaTranDau.LuotDau luotDau)
    {
        NGUITools.PlaySound(GameManager.Instance.GetAudioClip("hit0" + UnityEngine.Random.Range(1, 4)));
        attacker.AttackVisual(0.2f);


        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(victim.BiTanCong(luotDau.DanhSachThuongTon[0], luotDau.VoCong));
    }

    /// <summary>
    /// Loads the prefab on every call. If it is missing, nothing plays and no damage visual is
    /// applied. After the cut scene, damage is awaited only when it reaches the victim's Mau, for
    /// example Mau 80 against 80. With hoThe, the wait is on playHoThe.
    /// </summary>
    private IEnumerator playCutSceneVoCongDonThe(BattleNhanVat attacker, BattleNhanVat victim, VoCongCfg cfg, long thuongTon, bool team2, bool hoThe = false)
    {
        GameObject cutScenePref = Resources.Load("Prefab/GUI/Battle/SkillCutScene") as GameObject;
        if (cutScenePref != null)
        {
            GameObject cutSceneObj = Instantiate(cutScenePref) as GameObject;
            cutSceneObj.transform.parent = this.SkillCutScenePanel.transform;
            cutSceneObj.transform.localPosition = new Vector3(0, 0, -10.0f);
            cutSceneObj.transform.localScale = Vector3.one;

            SkillCutScene skillCutScene = cutSceneObj.GetComponent<SkillCutScene>();
            skillCutScene.team2 = team2;
            yield return StartCoroutine(skillCutScene.Play(cfg.CodeName, attacker.CodeName, victim.CodeName, thuongTon));
            Destroy(cutSceneObj);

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
    /// victims and thuongTon are parallel lists that must have the same length. playLuotDau builds
    /// them that way. Only NeDon skips a victim here; the other dodge states still apply damage.
    /// </summary>
    private IEnumerator playCutSceneVoCongDaThe(BattleNhanVat attacker, List<BattleNhanVat> victims, VoCongCfg cfg, List<KetQuaTranDau.ThuongTon> thuongTon, bool team2)
    {
        GameObject cutScenePref = Resources.Load("Prefab/GUI/Battle/SkillCutSceneAoe") as GameObject;
        if (cutScenePref != null)
        {
            GameObject cutSceneObj = Instantiate(cutScenePref) as GameObject;
            cutSceneObj.transform.parent = this.SkillCutScenePanel.transform;
            cutSceneObj.transform.localPosition = new Vector3(0, 0, -10.0f);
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

                // nếu né đòn thì ko phải làm gì cả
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

                // A hit with HoThe never counts as a death, even when its value reaches Mau.
                if (vict.Mau <= thuongTon[i].Value && !hoThe)
                {
                    someoneDeath = true;
                }
                StartCoroutine(vict.ThuongTonVisual(thuongTon[i].Value, 0.2f, hoThe));
            }

            // Final pause: 0.3 s if anyone died, else 0.5 s if any HoThe played, else 0.1 s.
            // Example: one death plus one HoThe gives 0.3 s, because the death check wins.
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
    /// Overload for playLuotCuoi, where the attacker is given only as a code name, not as a fighter
    /// on the board. The damage and pause rules are the same.
    /// </summary>
    private IEnumerator playCutSceneVoCongDaThe(string attackerCodeName, List<BattleNhanVat> victims, VoCongCfg cfg, List<KetQuaTranDau.ThuongTon> thuongTon, bool team2)
    {
        GameObject cutScenePref = Resources.Load("Prefab/GUI/Battle/SkillCutSceneAoe") as GameObject;
        if (cutScenePref != null)
        {
            GameObject cutSceneObj = Instantiate(cutScenePref) as GameObject;
            cutSceneObj.transform.parent = this.SkillCutScenePanel.transform;
            cutSceneObj.transform.localPosition = new Vector3(0, 0, -10.0f);
            cutSceneObj.transform.localScale = Vector3.one;

            SkillCutSceneAoe skillCutScene = cutSceneObj.GetComponent<SkillCutSceneAoe>();
            skillCutScene.team2 = team2;
            yield return StartCoroutine(skillCutScene.Play(cfg.CodeName, attackerCodeName, victims, thuongTon));
            Destroy(cutSceneObj);

            bool someoneDeath = false;
            bool coHoThe = false;
            for (int i = 0; i < victims.Count; i++)
            {
                BattleNhanVat vict = victims[i];

                // nếu né đòn thì ko phải làm gì cả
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
    /// Replays one turn. An empty damage list does nothing. DoiTanCong must be Team1 or Team2,
    /// since any other value leaves both team lists null. The victim is always the defender in the
    /// attacker's row (NguoiTanCong).
    /// </summary>
    private IEnumerator playLuotDau(KetQuaTranDau.LuotDau luotdau)
    {
        if (luotdau.DanhSachThuongTon.Count <= 0)
        {
            yield break;
        }


        List<BattleNhanVat> teamTanCong = null;
        List<BattleNhanVat> teamPhongNgu = null;

        if (luotdau.DoiTanCong == KetQuaTranDau.TeamEnum.Team1)
        {
            teamTanCong = this.NhanVatTeam1;
            teamPhongNgu = this.HacMocNhaiDeTu;
        }
        else if (luotdau.DoiTanCong == KetQuaTranDau.TeamEnum.Team2)
        {
            teamTanCong = this.HacMocNhaiDeTu;
            teamPhongNgu = this.NhanVatTeam1;
        }

        // No VoCong means a plain attack. A VoCong missing from the config plays nothing at all.
        if (string.IsNullOrEmpty(luotdau.VoCong))
        {
            yield return StartCoroutine(this.playNormalAttack(teamTanCong[luotdau.NguoiTanCong], teamPhongNgu[luotdau.NguoiTanCong], luotdau));
        }
        else
        {
            VoCongCfg cfg = null;
            if (ConfigManager.instance.voCongCfgs.TryGetValue(luotdau.VoCong, out cfg))
            {
                // Hang above 2 takes the VC34 path: sound, slot intro, then cloned avatars. Lower
                // ranks use a cut scene chosen by LoaiVoCong, and any other LoaiVoCong plays
                // nothing.
                if (cfg.Hang > 2)
                {
                    NGUITools.PlaySound(GameManager.Instance.GetAudioClip("tuyetchieu"));

                    // The slot is found through the attacker's parent. If that is not a
                    // CapDauHacMocNhai, only the sound plays.
                    CapDauHacMocNhai cd = teamTanCong[luotdau.NguoiTanCong].transform.parent.GetComponent<CapDauHacMocNhai>();


                    BattleNhanVat attacker = teamTanCong[luotdau.NguoiTanCong];
                    BattleNhanVat victim = teamPhongNgu[luotdau.NguoiTanCong];

                    if (cd != null)
                    {
                        yield return StartCoroutine(cd.startVC34(cfg.TenHienThi, attacker.direction));
                        // A Team1 attacker's clone goes on AvatarTrai and the victim's on
                        // AvatarPhai; for Team2 they are swapped.
                        Transform ava1 = luotdau.DoiTanCong == KetQuaTranDau.TeamEnum.Team1 ? cd.AvatarTrai.transform : cd.AvatarPhai.transform;
                        Transform ava2 = luotdau.DoiTanCong == KetQuaTranDau.TeamEnum.Team1 ? cd.AvatarPhai.transform : cd.AvatarTrai.transform;
                        yield return StartCoroutine(playVC34Visual(attacker, victim, luotdau.VoCong, luotdau.DanhSachThuongTon[0], ava1, ava2));

                    }
                }
                else
                {
                    CapDauHacMocNhai cd = teamTanCong[luotdau.NguoiTanCong].transform.parent.GetComponent<CapDauHacMocNhai>();


                    BattleNhanVat attacker = teamTanCong[luotdau.NguoiTanCong];
                    BattleNhanVat victim = teamPhongNgu[luotdau.NguoiTanCong];

                    // Tells the cut scene which side is attacking.
                    bool team2 = luotdau.DoiTanCong == KetQuaTranDau.TeamEnum.Team2;
                    if (cfg.LoaiVoCong == LoaiVoCong.DonThe)
                    {
                        yield return StartCoroutine(this.playCutSceneVoCongDonThe(attacker, victim, cfg, luotdau.DanhSachThuongTon[0].Value, team2,
                            luotdau.DanhSachThuongTon[0].TrangThaiThuongTon.Contains(KetQuaTranDau.ThuongTon.TrangThai.HoThe)));
                    }
                    else if (cfg.LoaiVoCong == LoaiVoCong.DaThe)
                    {

                        // Keeps only defenders whose Mau is above 0, dropping their damage entries
                        // too so both lists stay parallel. Example: 3 entries with defender 1 at
                        // Mau 0 gives victims [0,2] and damage [e0,e2]. teamPhongNgu needs at
                        // least as many entries as DanhSachThuongTon.
                        List<BattleNhanVat> victims = new List<BattleNhanVat>();
                        List<KetQuaTranDau.ThuongTon> thuongTon = new List<KetQuaTranDau.ThuongTon>();
                        for (int i = 0; i < luotdau.DanhSachThuongTon.Count; i++)
                        {
                            KetQuaTranDau.ThuongTon tt = luotdau.DanhSachThuongTon[i];
                            if (teamPhongNgu[i].Mau > 0)
                            {
                                thuongTon.Add(tt);
                                victims.Add(teamPhongNgu[i]);
                            }
                        }

                        yield return StartCoroutine(this.playCutSceneVoCongDaThe(attacker, victims, cfg, thuongTon, team2));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Round-3 variant for Team2 turns. It always plays a multi-target cut scene with a fixed
    /// attacker code name, and a VoCong missing from the config plays nothing.
    /// </summary>
    private IEnumerator playLuotCuoi(KetQuaTranDau.LuotDau luotdau)
    {
        if (luotdau.DanhSachThuongTon.Count <= 0)
        {
            yield break;
        }

        List<BattleNhanVat> teamTanCong = null;
        List<BattleNhanVat> teamPhongNgu = null;

        if (luotdau.DoiTanCong == KetQuaTranDau.TeamEnum.Team1)
        {
            teamTanCong = this.NhanVatTeam1;
            teamPhongNgu = this.HacMocNhaiDeTu;
        }
        else if (luotdau.DoiTanCong == KetQuaTranDau.TeamEnum.Team2)
        {
            teamTanCong = this.HacMocNhaiDeTu;
            teamPhongNgu = this.NhanVatTeam1;
        }

        VoCongCfg cfg = null;
        bool team2 = luotdau.DoiTanCong == KetQuaTranDau.TeamEnum.Team2;
        if (ConfigManager.instance.voCongCfgs.TryGetValue(luotdau.VoCong, out cfg))
        {

            List<BattleNhanVat> victims = new List<BattleNhanVat>();
            List<KetQuaTranDau.ThuongTon> thuongTon = new List<KetQuaTranDau.ThuongTon>();
            // Same filtering as playLuotDau: dead defenders and their damage entries are dropped
            // together.
            for (int i = 0; i < luotdau.DanhSachThuongTon.Count; i++)
            {
                KetQuaTranDau.ThuongTon tt = luotdau.DanhSachThuongTon[i];
                if (teamPhongNgu[i].Mau > 0)
                {
                    thuongTon.Add(tt);
                    victims.Add(teamPhongNgu[i]);
                }
            }

            // The attacker code name depends only on whether VoCong equals this exact string.
            if (luotdau.VoCong == "VC_NhuLaiThanChuong")
            {
                yield return StartCoroutine(this.playCutSceneVoCongDaThe("NV_TaoDiaTang", victims, cfg, thuongTon, team2));
            }
            else
            {
                yield return StartCoroutine(this.playCutSceneVoCongDaThe("NV_DongPhuongBatBai", victims, cfg, thuongTon, team2));
            }
        }
    }

    /// <summary>
    /// Phase one starts turns without waiting while the next turn is a Team1 attack, then awaits
    /// the turn just before the first Team2 attack. After 1 s, phase two starts the remaining turns
    /// together and awaits only the last one. Example with [T1,T1,T2,T1]: turn 0 is started, turn 1
    /// awaited, turn 2 started, turn 3 awaited.
    /// </summary>
    private IEnumerator playHiepDau(List<KetQuaTranDau.LuotDau> hiepDau)
    {
        int luotIndex = 0;

        #region Miễn sát lần 1

        luotIndex = 0;
        // The loop checks the next turn, so the current one is started only when a Team1 turn
        // follows it. With [T2,T1], turn 0 is started and turn 1 is awaited.
        while (luotIndex < hiepDau.Count - 1)
        {
            if (hiepDau[luotIndex + 1].DoiTanCong == KetQuaTranDau.TeamEnum.Team2)
            {
                break;
            }

            StartCoroutine(playLuotDau(hiepDau[luotIndex]));
            luotIndex++;
        }
        // The turn that stopped the loop, or the last turn, is awaited. An empty list skips this
        // but still costs both 1 s waits.
        if (luotIndex < hiepDau.Count)
        {
            yield return StartCoroutine(playLuotDau(hiepDau[luotIndex]));
            luotIndex++;
        }

        yield return new WaitForSeconds(1.0f);
        #endregion

        // Every remaining turn but the last is started in parallel. Only the last one is awaited,
        // so overlapping turns may still be playing when it ends.
        while (luotIndex < hiepDau.Count - 1)
        {
            StartCoroutine(playLuotDau(hiepDau[luotIndex]));
            luotIndex++;
        }
        if (luotIndex < hiepDau.Count)
        {
            yield return StartCoroutine(playLuotDau(hiepDau[luotIndex]));
        }

        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Plays every turn in order and waits for each, with a 0.2 s gap. Team2 turns go through
    /// playLuotCuoi and the others through playLuotDau.
    /// </summary>
    private IEnumerator playHiep3(List<KetQuaTranDau.LuotDau> hiepDau)
    {
        for (int i = 0; i < hiepDau.Count; i++)
        {
            if (hiepDau[i].DoiTanCong == KetQuaTranDau.TeamEnum.Team2)
            {
                yield return StartCoroutine(playLuotCuoi(hiepDau[i]));
            }
            else
            {
                yield return StartCoroutine(playLuotDau(hiepDau[i]));
            }

            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Runs the rounds that are present in order. Round 1 does the layout, fly-in, BuaChu, buffs
    /// and turns. Rounds 2 and 3 refresh the right side against the previous round's lineup, so
    /// Hiep3 requires Hiep2 to be present.
    /// </summary>
    private IEnumerator PlayGameVisual()
    {

        #region hiep 1

        if (_ketQua != null && _ketQua.Hiep1 != null)
        {
            // The layout must come first, because the fly-in, BuaChu, buffs and turns all index
            // the lists it fills.
            this.SetDoiHinh(
                this._ketQua.Hiep1.DoiHinh1, 
                this._ketQua.Hiep1.DoiHinh2, 
                this._ketQua.Hiep1.WaitingDoiHinh1, 
                this._ketQua.Hiep1.WaitingDoiHinh2);

            yield return StartCoroutine(this.NhanVatFlyIn(this._ketQua.Hiep1.DoiHinh1, this._ketQua.Hiep1.DoiHinh2, this._ketQua.Hiep1.WaitingDoiHinh1, this._ketQua.Hiep1.WaitingDoiHinh2));

            yield return null;

            yield return StartCoroutine(this.PlayBuaChu());
            yield return StartCoroutine(this.PlayBuffs());

            yield return StartCoroutine(this.playHiepDau(this._ketQua.Hiep1.LuotDau));
        }
        #endregion
        #region hiep 2

        if (_ketQua != null && _ketQua.Hiep2 != null)
        {
            // Compares against the round-1 right lineup so that unchanged enemies stay in place.
            yield return StartCoroutine(this.HacMocNhaiDeTuFlyIn(
                this._ketQua.Hiep2.DoiHinh2, 
                this._ketQua.Hiep2.WaitingDoiHinh2, 
                this._ketQua.Hiep1.DoiHinh2));

            yield return StartCoroutine(this.playHiepDau(this._ketQua.Hiep2.LuotDau));
        }
        #endregion
        #region hiep 3

        if (_ketQua != null && _ketQua.Hiep3 != null)
        {
            // Reads Hiep2.DoiHinh2 directly, which throws if Hiep3 exists without Hiep2.
            yield return StartCoroutine(this.HacMocNhaiDeTuFlyIn(
                this._ketQua.Hiep3.DoiHinh2, 
                this._ketQua.Hiep3.WaitingDoiHinh2, 
                this._ketQua.Hiep2.DoiHinh2));

            yield return StartCoroutine(this.playHiep3(this._ketQua.Hiep3.LuotDau));
        }
        #endregion
        // One extra frame passes before listeners are told the playback is over.
        yield return null;
        if (this.onGameFinished != null)
        {
            this.onGameFinished();
        }
    }

    /// <summary>
    /// Same sequence as PlayGameVisual except in round 1. When an earlier playback on this panel
    /// left doi2Previous set, unchanged enemy rows stay in place through NhanVatFlyIn2.
    /// </summary>
    private IEnumerator PlayGameVisual2()
    {

        #region hiep 1

        if (_ketQua != null && _ketQua.Hiep1 != null)
        {
            this.SetDoiHinh(
                this._ketQua.Hiep1.DoiHinh1,
                this._ketQua.Hiep1.DoiHinh2,
                this._ketQua.Hiep1.WaitingDoiHinh1,
                this._ketQua.Hiep1.WaitingDoiHinh2);
            if (this.doi2Previous != null)
            {
                yield return StartCoroutine(this.NhanVatFlyIn2(this._ketQua.Hiep1.DoiHinh1, this._ketQua.Hiep1.DoiHinh2, this._ketQua.Hiep1.WaitingDoiHinh1, this._ketQua.Hiep1.WaitingDoiHinh2, this.doi2Previous));
            }
            else
            {
                yield return StartCoroutine(this.NhanVatFlyIn(this._ketQua.Hiep1.DoiHinh1, this._ketQua.Hiep1.DoiHinh2, this._ketQua.Hiep1.WaitingDoiHinh1, this._ketQua.Hiep1.WaitingDoiHinh2));
            }

            yield return null;

            yield return StartCoroutine(this.PlayBuaChu());
            yield return StartCoroutine(this.PlayBuffs());

            yield return StartCoroutine(this.playHiepDau(this._ketQua.Hiep1.LuotDau));
        }
        #endregion
        #region hiep 2

        if (_ketQua != null && _ketQua.Hiep2 != null)
        {
            yield return StartCoroutine(this.HacMocNhaiDeTuFlyIn(
                this._ketQua.Hiep2.DoiHinh2,
                this._ketQua.Hiep2.WaitingDoiHinh2,
                this._ketQua.Hiep1.DoiHinh2));

            yield return StartCoroutine(this.playHiepDau(this._ketQua.Hiep2.LuotDau));
        }
        #endregion
        #region hiep 3

        if (_ketQua != null && _ketQua.Hiep3 != null)
        {
            yield return StartCoroutine(this.HacMocNhaiDeTuFlyIn(
                this._ketQua.Hiep3.DoiHinh2,
                this._ketQua.Hiep3.WaitingDoiHinh2,
                this._ketQua.Hiep2.DoiHinh2));

            yield return StartCoroutine(this.playHiep3(this._ketQua.Hiep3.LuotDau));
        }
        #endregion
        yield return null;
        if (this.onGameFinished != null)
        {
            this.onGameFinished();
        }
    }
    #endregion

    /*============================================================================*/

    #region public methods

    public void PlayGame()
    {
        // Only slots on active objects are found. DestroyImmediate is used because Destroy waits
        // until the end of the frame, and SetDoiHinh runs during this same call, before the first
        // yield, where it must see the old slots as null and rebuild them.
        var cds = ListCapDau.GetComponentsInChildren<CapDauHacMocNhai>();
        if(cds != null)
        { 
            foreach(var cd in cds)
            {
                if(cd != null)
                {
                    DestroyImmediate(cd.gameObject);
                }
            }
        }
        // Always uses the plain fly-in, even when doi2Previous is set from an earlier run.
        StartCoroutine(PlayGameVisual());
    }

    /// <summary>
    /// Keeps the existing slot objects and doi2Previous, so a follow-up battle can reuse rows and
    /// keep unchanged enemies in place.
    /// </summary>
    public void PlayGame2()
    {
        StartCoroutine(PlayGameVisual2());
    }
    #endregion

    /// <summary>
    /// Callback run by OnSkipButtonClick. Nothing in this class stops the playback coroutines when
    /// it fires.
    /// </summary>
    public System.Action onSkipVisual;

    /// <summary>
    /// Forwards the click to onSkipVisual when one is assigned, and otherwise does nothing.
    /// </summary>
    public void OnSkipButtonClick()
    {
        if (onSkipVisual != null)
        {
            onSkipVisual();
        }
    }
}
