/*
 * Runs repeated automatic battles against the spirit beasts for as long as any of the four health
 * pools (MauLong, MauLan, MauQuy, MauPhung) in HTTP.Instance.NienThuResponse is above zero. Create
 * opens the single popup and requests the info. StartAuto is then called with that info: it starts
 * the loop at once if TimeStartNienThu has passed, and otherwise Update checks again every second.
 * The StartGame coroutine reads the response again on each pass and either fights for free once
 * the cooldown is over or pays Vang for a rapid respawn. HasResponse and WaitBattle share
 * m_waitResponse with the loop to space out paid respawns, and the popup releases itself when
 * every pool is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AutoTuLinhPopup : MonoBehaviour
{
    public static AutoTuLinhPopup instance = null;
    /// <summary>
    /// Number of seconds the loop waits after each attack or respawn request. It is also the
    /// minimum age of the last battle before a paid respawn is allowed, and how long WaitBattle
    /// keeps m_waitResponse set.
    /// </summary>
    private const float DELAY_BATTLE = 5.2f;
    /// <summary>
    /// Set once the StartGame coroutine begins, so Update stops polling and the loop is not started
    /// a second time.
    /// </summary>
    private bool m_autoStarted = false;
    /// <summary>
    /// Stays false until StartAuto runs, so Update does not poll before the info request has been
    /// answered.
    /// </summary>
    private bool m_isGetInfo = false;
    private float m_delayRefresh = 0f;
    private float m_delayUpdateInfo = 0f;
    /// <summary>
    /// Set just before each attack or respawn is triggered, and cleared DELAY_BATTLE seconds after
    /// HasResponse. While it is set, the paid rapid-respawn branch cannot run.
    /// </summary>
    private bool m_waitResponse = false;

    public static void Release()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
            instance = null;
        }
    }

    void OnCloseClick()
    {
        AutoTuLinhPopup.Release();
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Polls once per second, and only between StartAuto and the start of the loop, until the
        // server time passes TimeStartNienThu.
        if (m_isGetInfo && !m_autoStarted)
        {
            m_delayRefresh += Time.deltaTime;
            if (m_delayRefresh >= 1f)
            {
                m_delayRefresh = 0f;

                if (HTTP.Instance.NienThuResponse.TimeStartNienThu < HTTP.Instance.UserInfo.GetServerTimeNow())
                {
                    StartAutoNienThu();
                }
            }
        }
    }

    public static void Create()
    {
        // Any existing popup is destroyed first, so instance always refers to the only one.
        AutoTuLinhPopup.Release();

        instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/Popup/AutoTuLinhPopup"))).GetComponent<AutoTuLinhPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1f, 1f, 1f);
        instance.transform.localPosition = new Vector3(0f, 0f, -10f);

        HTTP.Instance.GetNienThuInfoAuto(new HTTP.OnRequest(HTTP.Instance.WaitForGetNienThuInfoAuto));
    }

    public void StartAutoNienThu()
    {
        // If every pool is empty, the loop would exit at once, so the info is requested again
        // instead of starting.
        if (HTTP.Instance.NienThuResponse.MauLong <= 0 && HTTP.Instance.NienThuResponse.MauLan <= 0 && HTTP.Instance.NienThuResponse.MauQuy <= 0 && HTTP.Instance.NienThuResponse.MauPhung <= 0)
        {
            HTTP.Instance.GetNienThuInfoAuto(new HTTP.OnRequest(HTTP.Instance.WaitForGetNienThuInfoAuto));
            return;
        }

        m_autoStarted = true;
        this.StartCoroutine(StartGame());
    }

    public static void StartAuto()
    {
        // Reads instance without a null check, so Create must have run before this.
        instance.m_isGetInfo = true;
        if (HTTP.Instance.NienThuResponse.TimeStartNienThu < HTTP.Instance.UserInfo.GetServerTimeNow())
        {
            instance.StartAutoNienThu();
        }
    }

    IEnumerator StartGame()
    {
        // WaitForSeconds counts scaled time, so resetting the time scale to 1 keeps the
        // DELAY_BATTLE waits at real seconds. The saved battle speed is reset to match.
        Time.timeScale = 1;
        PlayerPrefs.SetInt("battlespeed", 1);
        // Seeded from the response so the while condition holds on the first pass. Each iteration
        // reads them again, because the response changes between battles.
        long mauLong = HTTP.Instance.NienThuResponse.MauLong;
        long mauLan = HTTP.Instance.NienThuResponse.MauLan;
        long mauQuy = HTTP.Instance.NienThuResponse.MauQuy;
        long mauPhung = HTTP.Instance.NienThuResponse.MauPhung;
        long mauMin = 0;
        System.TimeSpan ts = new System.TimeSpan();

        ENienThuType nienThuType = ENienThuType.ENT_NONE;

        // Converting an enum value gives its name, which is used as the key into CostRespawn. If
        // CostRespawn is null, the cost falls back to 1.
        string k = System.Convert.ToString(HTTPDanhNienThuRequest.RespawnEnum.RapidRespawn);

        bool thongBaoFree = false;

        List<ENienThuType> listNienThu = new List<ENienThuType>();

        int costRapidRespawn = HTTP.Instance.NienThuResponse.CostRespawn != null ? HTTP.Instance.NienThuResponse.CostRespawn[k] : 1;

        while (mauLong > 0 || mauLan > 0 || mauQuy > 0 || mauPhung > 0)
        {
            mauLong = HTTP.Instance.NienThuResponse.MauLong;
            mauLan = HTTP.Instance.NienThuResponse.MauLan;
            mauQuy = HTTP.Instance.NienThuResponse.MauQuy;
            mauPhung = HTTP.Instance.NienThuResponse.MauPhung;

            // ts is the time since the last battle. It decides between the free branch (cooldown
            // over) and the paid branch.
            ts = HTTP.Instance.UserInfo.GetServerTimeNow() - HTTP.Instance.NienThuResponse.LastBattleTime;
            if (ts > ConfigManager.TimeBetweenDongNhanBattle)
            {
                // Checks again after the refresh at the top of the pass. If every pool is now
                // empty, the loop ends and the popup closes.
                if (mauLong <= 0 && mauLan <= 0 && mauQuy <= 0 && mauPhung <= 0)
                {
                    yield return null;
                    break;
                }

                listNienThu.Clear();
                if (mauLong > 0)
                    listNienThu.Add(ENienThuType.ENT_LONG);
                if (mauLan > 0)
                    listNienThu.Add(ENienThuType.ENT_LAN);
                if (mauQuy > 0)
                    listNienThu.Add(ENienThuType.ENT_QUY);
                if (mauPhung > 0)
                    listNienThu.Add(ENienThuType.ENT_PHUNG);

                // -1 means nothing has been chosen yet, so the first positive pool is always
                // taken. After that, a pool is chosen only if it is strictly lower. Example: Long
                // 300, Lan 0, Quy 120, Phung 500 gives the list [LONG, QUY, PHUNG]; LONG is taken
                // at 300, QUY replaces it at 120, and PHUNG (500) does not, so QUY is attacked.
                mauMin = -1;

                for (int i = 0; i < listNienThu.Count; ++i)
                {
                    if (listNienThu[i] == ENienThuType.ENT_LONG && (mauMin > mauLong || mauMin < 0))
                    {
                        mauMin = mauLong;
                        nienThuType = ENienThuType.ENT_LONG;
                    }
                    else if (listNienThu[i] == ENienThuType.ENT_LAN && (mauMin > mauLan || mauMin < 0))
                    {
                        mauMin = mauLan;
                        nienThuType = ENienThuType.ENT_LAN;
                    }
                    else if (listNienThu[i] == ENienThuType.ENT_QUY && (mauMin > mauQuy || mauMin < 0))
                    {
                        mauMin = mauQuy;
                        nienThuType = ENienThuType.ENT_QUY;
                    }
                    else if (listNienThu[i] == ENienThuType.ENT_PHUNG && (mauMin > mauPhung || mauMin < 0))
                    {
                        mauMin = mauPhung;
                        nienThuType = ENienThuType.ENT_PHUNG;
                    }
                }

                NienThuForm form = GameManager.Instance.FormDictionary[FormName.NienThuForm] as NienThuForm;
                if (form)
                {
                    // Ends the form's current battle state and marks a response as pending before
                    // triggering the free attack on the chosen beast.
                    form.UpdateEndBattle(true);
                    this.m_waitResponse = true;
                    form.OnPhaTranBtnClick(nienThuType);
                    yield return new WaitForSeconds(AutoTuLinhPopup.DELAY_BATTLE);
                }
                else
                {
                    yield return new WaitForSeconds(.1f);
                }
            }
            else if (ts.TotalSeconds > AutoTuLinhPopup.DELAY_BATTLE && !m_waitResponse && HTTP.Instance.UserInfo.Data.Account.Vang >= costRapidRespawn)
            {

                if (mauLong <= 0 && mauLan <= 0 && mauQuy <= 0 && mauPhung <= 0)
                {
                    yield return null;
                    break;
                }

                listNienThu.Clear();
                if (mauLong > 0)
                    listNienThu.Add(ENienThuType.ENT_LONG);
                if (mauLan > 0)
                    listNienThu.Add(ENienThuType.ENT_LAN);
                if (mauQuy > 0)
                    listNienThu.Add(ENienThuType.ENT_QUY);
                if (mauPhung > 0)
                    listNienThu.Add(ENienThuType.ENT_PHUNG);
                // Unlike the free path, the paid respawn picks a random living beast. Random.Range
                // with int arguments excludes its upper bound, so every index in the list can be
                // picked.
                nienThuType = listNienThu[UnityEngine.Random.Range(0, listNienThu.Count)];

                NienThuForm form = GameManager.Instance.FormDictionary[FormName.NienThuForm] as NienThuForm;
                if (form)
                {
                    form.UpdateEndBattle(true);
                    this.m_waitResponse = true;
                    form.OnRapidRespawnBtnClick(costRapidRespawn, nienThuType);
                    yield return new WaitForSeconds(AutoTuLinhPopup.DELAY_BATTLE);
                }
                else
                {
                    yield return new WaitForSeconds(.1f);
                }
            }
            else if (HTTP.Instance.UserInfo.Data.Account.Vang < costRapidRespawn && !thongBaoFree)
            {
                thongBaoFree = true;
                MessagePopup.Create("Chưởng môn đã hết KNB, tự động đánh miễn phí (" + ConfigManager.TimeBetweenDongNhanBattle.TotalSeconds + " giây một lần)");
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                // Nothing to do on this pass, so the loop checks again in 0.1 seconds.
                yield return new WaitForSeconds(.1f);
                continue;
            }
        }

        // Clears the form's battle state once the loop has ended, then closes the popup.
        NienThuForm nienThuForm = GameManager.Instance.FormDictionary[FormName.NienThuForm] as NienThuForm;
        if (nienThuForm)
        {
            nienThuForm.UpdateEndBattle(true);
        }

        Release();
    }

    /// <summary>
    /// Called when a battle response arrives. It keeps m_waitResponse set for another DELAY_BATTLE
    /// seconds before a paid respawn is allowed.
    /// </summary>
    public void HasResponse()
    {
        this.StartCoroutine(WaitBattle());
    }

    IEnumerator WaitBattle()
    {
        yield return new WaitForSeconds(AutoTuLinhPopup.DELAY_BATTLE);
        m_waitResponse = false;
    }

    void EndGame()
    {
        Release();
    }
}
