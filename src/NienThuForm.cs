/*
 * Drives the NienThu screen: four NienThuItem rows, the LuotDanh and total labels, the top MonPhai
 * labels, a rolling log of queued hits, and a battle replay panel. SetGUI copies
 * HTTP.Instance.NienThuResponse into the rows and labels and rebuilds the hit queue. Update then
 * moves queued hits into the log, one at least two seconds after the last. The three button
 * handlers send DanhNienThu requests carrying queueMaxId. PlayGame plays each KetQuaTranDau in
 * turn on the panel. UpdateEndBattle then removes the panel and either refreshes this form or
 * returns to LuyenCongForm, depending on the four Mau values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class NienThuForm : BaseForm
{
    public NienThuItem m_longItem;
    public NienThuItem m_lanItem;
    public NienThuItem m_quyItem;
    public NienThuItem m_phungItem;
    List<KetQuaTranDau> _battleReplay;
    public UILabel LuotDanh;
    public UILabel TotalThuongTon;
    public UILabel QueueHitLabel;
    public UILabel LabelDonVi;
    public UILabel NameTopMonPhai;
    public UILabel LevelTopMonPhai;
    public UILabel ThuongTonTopMonPhai;
    public UIWidget GameFrame;
    public NienThuBattlePanel m_nienThuBattlePanel;
    /// <summary>
    /// Hits still waiting to be shown in the log. Only SetGUI fills it and only Update drains it;
    /// it stays null until a response arrives with a newer hit.
    /// </summary>
    Queue<HTTPNienThuResponse.NienThuQuanAnhHit> queueHits;
    public GameObject m_GUIPanel;

    /// <summary>
    /// Text lines currently shown in QueueHitLabel, oldest first, capped at four by Update.
    /// </summary>
    private Queue<string> logsHits = new Queue<string>();
    /// <summary>
    /// Id of the last entry in the latest non-empty QueueHits, or -1 after a response with an empty
    /// list. It gates Update and is sent with every DanhNienThu request.
    /// </summary>
    private int queueMaxId = -1;
    /// <summary>
    /// Id of the last hit Update moved into the log. SetGUI keeps only ids above it when rebuilding
    /// the queue, so a hit is not logged twice.
    /// </summary>
    private int lastPlayHitId = -1;
    /// <summary>
    /// Index into _battleReplay of the replay currently on the panel.
    /// </summary>
    private int gamePlaying = 0;

    void Awake()
    {
        if (GameFrame == null)
        {
            // Fallback lookup by the object name GameFrame. GetComponent is called on the result,
            // so the scene must contain such an object.
            UIWidget gameFrame = GameObject.Find("GameFrame").GetComponent<UIWidget>();
            SetGameFrame(gameFrame);
        }
        else
        {
            SetGameFrame(GameFrame);
        }
        // each row's beast, as the scene sets it
        m_longItem.m_nienThuType = ENienThuType.ENT_LONG;
        m_lanItem.m_nienThuType = ENienThuType.ENT_LAN;
        m_quyItem.m_nienThuType = ENienThuType.ENT_QUY;
        m_phungItem.m_nienThuType = ENienThuType.ENT_PHUNG;
    }

    public void SetGameFrame(UIWidget gameFrame)
    {
        GameFrame = gameFrame;
        // Passing true also returns anchors on inactive children, so hidden parts are retargeted
        // too.
        UIAnchor[] rootAnchorys = GetComponentsInChildren<UIAnchor>(true);
        foreach (UIAnchor rootAnchor in rootAnchorys)
        {
            rootAnchor.widgetContainer = gameFrame;
        }
    }

    void Start()
    {
    }

    /// <summary>
    /// Seconds since the last log line. It starts at 0, so the first hit appears about two seconds
    /// after the form starts updating.
    /// </summary>
    private float updateHitInterval;

    void Update()
    {
        // Shows at most one hit per pass. It needs the newest known id to be beyond the last shown
        // one, so once SetGUI sets queueMaxId to -1 the remaining queue waits.
        if (queueHits != null && queueHits.Count > 0
            && queueMaxId > lastPlayHitId
            && updateHitInterval > 2.0f)
        {
            HTTPNienThuResponse.NienThuQuanAnhHit hit = queueHits.Dequeue();
            lastPlayHitId = hit.Id;
            logsHits.Enqueue(
                string.Format(Localization.instance.Get("NienThuFormLogLine"), hit.Name, hit.HitCount, hit.TotalThuongTon));
            // Keeps only the four newest lines; for example, the fifth hit pushes out the first.
            if (logsHits.Count > 4)
            {
                logsHits.Dequeue();
            }

            StringBuilder builder = new StringBuilder();
            foreach (string log in logsHits)
            {
                builder.AppendLine(log);
            }

            QueueHitLabel.text = builder.ToString();
            updateHitInterval = 0.0f;
        }

        // Grows every frame while nothing is shown, so a newly queued hit appears on the next
        // frame.
        updateHitInterval += Time.deltaTime;
    }

    public override void OnActive()
    {
        base.OnActive();
        // Hides the shared menu group while this form is active; OnDeactive shows it again.
        Gm.menuGroup.SetActive(false);
        SyncWithNetworkData();
    }

    public override void OnDeactive()
    {
        base.OnDeactive();
        Gm.menuGroup.SetActive(true);
    }

    public void SyncWithNetworkData()
    {
        SetGUI(HTTP.Instance.NienThuResponse);
    }

    public void SetGUI(HTTPNienThuResponse response)
    {
        // Always returns to the main GUI first, hiding any battle panel that is still present.
        m_GUIPanel.SetActive(true);
        if (m_nienThuBattlePanel)
            m_nienThuBattlePanel.gameObject.SetActive(false);

        m_longItem.SetGUI(response);
        m_lanItem.SetGUI(response);
        m_quyItem.SetGUI(response);
        m_phungItem.SetGUI(response);

        // The three labels are shown only when LuotDanh is positive; otherwise all three are
        // hidden together.
        if (response.LuotDanh > 0)
        {
            LuotDanh.gameObject.SetActive(true);
            LuotDanh.text = string.Format(Localization.instance.Get("NienThuFormLabel1"), response.LuotDanh);

            TotalThuongTon.gameObject.SetActive(true);
            TotalThuongTon.text = "" + response.TotalThuongTon;

            LabelDonVi.gameObject.SetActive(true);
        }
        else
        {
            LuotDanh.gameObject.SetActive(false);
            TotalThuongTon.gameObject.SetActive(false);
            LabelDonVi.gameObject.SetActive(false);
        }

        // When TopHits is null, the top labels keep whatever text they had.
        if (response.TopHits != null)
        {
            NameTopMonPhai.text = response.TopHits.Name;
            LevelTopMonPhai.text = "" + response.TopHits.Level;
            ThuongTonTopMonPhai.text = "" + response.TopHits.TotalThuongTon;
        }

        // QueueHits is used without a null check. Its last element's Id is taken as the newest, so
        // the list is read as ordered by Id.
        int queueCount = response.QueueHits.Count;
        if (queueCount < 1)
        {
            queueMaxId = -1;
        }
        else
        {
            int respMaxId = response.QueueHits[queueCount - 1].Id;
            // Rebuilds the queue only when a newer hit arrived, replacing any hits not yet shown.
            // Example: lastPlayHitId 7, queueMaxId 8 and response ids 5 to 10 give a queue of 8,
            // 9, 10 and a queueMaxId of 10.
            if (respMaxId > queueMaxId)
            {
                queueHits = new Queue<HTTPNienThuResponse.NienThuQuanAnhHit>(response.QueueHits.FindAll(queuedHit => queuedHit.Id > lastPlayHitId));
                queueMaxId = respMaxId;
            }
        }
    }

    /// <summary>
    /// Switches to LuyenCongForm, opens its NienThu page and fills that page from the current
    /// response.
    /// </summary>
    void OnBackButton()
    {
        Gm.ActiveForm = FormName.LuyenCongForm;

        LuyenCongForm form = (Gm.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm);
        form.GoToNienThuPage();
        form.UpdateNienThuPage(HTTP.Instance.NienThuResponse);
    }

    int costRapidRespawn;
    int costRapidRespawnAndBuffAttack;
    /// <summary>
    /// Plain request with RespawnEnum.Norm and no Vang check, passing queueMaxId and the row's
    /// nienThuType.
    /// </summary>
    public void OnPhaTranBtnClick(ENienThuType nienThuType)
    {
        HTTP.Instance.DanhNienThu(new HTTP.OnRequest(HTTP.Instance.WaitForDanhNienThu),
            HTTPDanhNienThuRequest.RespawnEnum.Norm, queueMaxId, nienThuType);
    }

    /// <summary>
    /// Sends the request only if CheckVang accepts the cost. NienThuItem checks the same cost
    /// before calling here.
    /// </summary>
    public void OnRapidRespawnBtnClick(int costRapidRespawn, ENienThuType nienThuType)
    {
        if (HTTP.Instance.UserInfo.CheckVang(costRapidRespawn))
        {
            HTTP.Instance.DanhNienThu(new HTTP.OnRequest(HTTP.Instance.WaitForDanhNienThu),
                HTTPDanhNienThuRequest.RespawnEnum.RapidRespawn, queueMaxId, nienThuType);
        }
    }

    public void OnRespawnAndBuffAttackBtnClick(int costRapidRespawnAndBuffAttack, ENienThuType nienThuType)
    {
        if (HTTP.Instance.UserInfo.CheckVang(costRapidRespawnAndBuffAttack))
        {
            HTTP.Instance.DanhNienThu(new HTTP.OnRequest(HTTP.Instance.WaitForDanhNienThu),
                HTTPDanhNienThuRequest.RespawnEnum.RespawnAndBuffUpAttack, queueMaxId, nienThuType);
        }
    }

    /// <summary>
    /// Returns the cached panel, or loads the prefab from Resources, parents it under this form
    /// with unit scale, no rotation and zero offset, and caches it.
    /// </summary>
    private NienThuBattlePanel InstantiateBattlePanel()
    {
        if (m_nienThuBattlePanel != null)
            return m_nienThuBattlePanel;

        GameObject battlePanelObject = (GameObject)Instantiate(Resources.Load("Prefab/GUI/NienThu/NienThuBattlePanel"));
        battlePanelObject.transform.parent = transform;
        battlePanelObject.transform.localScale = Vector3.one;
        battlePanelObject.transform.localRotation = Quaternion.identity;
        battlePanelObject.transform.localPosition = Vector3.zero;

        m_nienThuBattlePanel = battlePanelObject.GetComponent<NienThuBattlePanel>();
        return m_nienThuBattlePanel;
    }

    /// <summary>
    /// Swaps the main GUI for the panel and starts the first replay. With an empty list the panel
    /// is shown but nothing plays.
    /// </summary>
    public void PlayGame(List<KetQuaTranDau> replayData)
    {
        if (m_nienThuBattlePanel == null)
        {
            m_nienThuBattlePanel = InstantiateBattlePanel();
        }
        m_nienThuBattlePanel.gameObject.SetActive(true);
        m_GUIPanel.SetActive(false);
        // Plain assignment, so repeated calls on the same panel keep a single skip callback.
        m_nienThuBattlePanel.onSkipVisual = OnSkipVisual;
        m_nienThuBattlePanel.gameObject.SetActive(true);

        gamePlaying = 0;
        _battleReplay = replayData;
        if (replayData.Count > gamePlaying)
        {
            m_nienThuBattlePanel.SetKetQua(_battleReplay, gamePlaying);
            // Subscribed once per PlayGame call. UpdateEndBattle destroys the panel, so the next
            // PlayGame builds a fresh one through InstantiateBattlePanel.
            m_nienThuBattlePanel.onGameFinished += OnGameFinished;
            m_nienThuBattlePanel.PlayGame();
        }
    }

    /// <summary>
    /// Plays the next replay with PlayGame2(true, false); after the last one it ends the battle.
    /// Example: with three replays, the third call raises gamePlaying to 3 and ends.
    /// </summary>
    public void OnGameFinished()
    {
        gamePlaying++;
        if (gamePlaying < _battleReplay.Count)
        {
            m_nienThuBattlePanel.SetKetQua(_battleReplay, gamePlaying);
            m_nienThuBattlePanel.PlayGame2(true, false);
        }
        else if (m_nienThuBattlePanel != null)
        {
            UpdateEndBattle(false);
        }
    }

    private void OnSkipVisual()
    {
        UpdateEndBattle(false);
    }

    /// <summary>
    /// If any of the four Mau values is positive, it refreshes the form and, unless fromAuto, shows
    /// the PhanThuong popup and applies its UpdateUserInfo. Otherwise it goes to LuyenCongForm and
    /// shows the last top 10 when present.
    /// </summary>
    public void UpdateEndBattle(bool fromAuto = false)
    {
        if (m_nienThuBattlePanel != null)
        {
            Destroy(m_nienThuBattlePanel.gameObject);
        }
        m_nienThuBattlePanel = null;
        m_GUIPanel.SetActive(true);

        if (HTTP.Instance.NienThuResponse.MauLong > 0
            || HTTP.Instance.NienThuResponse.MauLan > 0
            || HTTP.Instance.NienThuResponse.MauQuy > 0
            || HTTP.Instance.NienThuResponse.MauPhung > 0)
        {
            SetGUI(HTTP.Instance.NienThuResponse);

            if (HTTP.Instance.DanhNienThuResponse.PhanThuong != null && !fromAuto)
            {
                string description = string.Format(Localization.instance.Get("NienThuThuongPopupDesc"), HTTP.Instance.DanhNienThuResponse.LastThuongTon);
                DanhSachPhanThuongPopup.Create(Localization.instance.Get("NienThuThuongPopupLabel"),
                    description, HTTP.Instance.DanhNienThuResponse.PhanThuong);

                HTTP.Instance.UserInfo.UpdateData(HTTP.Instance.DanhNienThuResponse.PhanThuong.UpdateUserInfo);
            }
        }
        else
        {
            GameManager.Instance.ActiveForm = FormName.LuyenCongForm;
            LuyenCongForm form = (GameManager.Instance.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm);

            if (form != null)
            {
                form.UpdateNienThuPage(HTTP.Instance.NienThuResponse);
            }

            if (HTTP.Instance.NienThuResponse.lastTop10 != null && HTTP.Instance.NienThuResponse.lastTop10.Count > 0)
            {
                NienThuTopPopup.Create(HTTP.Instance.NienThuResponse.lastTop10);
            }
        }
    }

    private void StartAutoClick()
    {
        AutoTuLinhPopup.Create();
    }

}
