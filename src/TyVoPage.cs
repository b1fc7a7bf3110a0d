/*
 * A Unity page for a timed event that shows a countdown, a champion name and the remaining reward
 * turns, and replays a server-sent series of one-on-one fights. SetGUI fills the labels and starts
 * the countdown that Update refreshes each second. When the countdown ends, a popup shows and
 * KyNgoForm is rebuilt four seconds later. PlayGame takes a match response, swaps the GUI panel
 * for a battle panel and plays fight 0. OnGameFinished advances the line-ups and plays each next
 * fight. UpdateEndBattle, reached after the last fight or by skipping, destroys the battle panel
 * and shows rewards or a result message.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class TyVoPage : MonoBehaviour
{
    private const float DELAY_END_EVENT = 4f;
    public UILabel m_timeLabel;
    public UILabel m_secondLabel;
    public UILabel m_voDichNameLabel;
    public UILabel m_luotNhanThuongLabel;

    public UIPanel m_GUIPanel;
    public OneVSOneBattlePanel m_battlePanel;
    private float m_timeUpdateRefresh = 0f;
    private float m_delayEndEvent;
    private float m_delayTimeStart = 0f;
    /// <summary>
    /// Index into _battleReplay of the fight currently playing.
    /// </summary>
    private int gamePlaying;
    /// <summary>
    /// Index of the next waiting fighter in each line-up. Both start at 1, and after each fight the
    /// losing side's index advances.
    /// </summary>
    private int m_voGiaTeam1WaitIndex;
    private int m_voGiaTeam2WaitIndex;
    private bool m_hasSetupGUI = false;

    /// <summary>
    /// Starts as an empty response so UpdateGUI has an object. SetGUI copies only two fields into
    /// it, while PlayGame replaces it with the whole match response.
    /// </summary>
    private HTTPTyVoResponse m_tyVoResponse = new HTTPTyVoResponse();
    private DateTime m_timeKetThucTyVo;
    
    private List<KetQuaTranDau> _battleReplay;

    // Use this for initialization
    void Start()
    {
        // Under alpha clipping, the clip width is multiplied by the x scale of the object named
        // GameFrame and divided by 757. That object must exist with a UIWidget.
        if (m_GUIPanel.clipping == UIDrawCall.Clipping.AlphaClip)
        {
            Vector4 clipRange = m_GUIPanel.clipRange;
            UIWidget uiGameFrame = GameObject.Find("GameFrame").GetComponent<UIWidget>();
            clipRange.z = clipRange.z * uiGameFrame.transform.localScale.x / 757;
            m_GUIPanel.clipRange = clipRange;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_hasSetupGUI && m_delayEndEvent <= 0)
        {
            m_timeUpdateRefresh += Time.deltaTime;
            // Subtracting 1 keeps the leftover fraction so ticks stay one second apart.
            if (m_timeUpdateRefresh >= 1)
            {
                // reset timeUpdateRefresh
                m_timeUpdateRefresh--;
                
                System.TimeSpan time = m_timeKetThucTyVo - HTTP.Instance.UserInfo.GetServerTimeNow();
                // Reaching zero starts the end delay, which also stops this branch, so the popup
                // appears once.
                if (time.TotalSeconds <= 0)
                {
                    m_delayEndEvent = DELAY_END_EVENT;
                    MessagePopup.Create("Sự kiện tỷ võ đã kết thúc");
                }

                m_timeLabel.text = string.Format("{0} ngày {1} giờ {2} phút", time.Days, time.Hours, time.Minutes);
                m_secondLabel.text = time.Seconds.ToString(); 
            }
        }

        // After the delay, KyNgoForm is rebuilt only if its dictionary entry is a KyNgoForm.
        if (m_delayEndEvent > 0)
        {
            m_delayEndEvent -= Time.deltaTime;
            if (m_delayEndEvent <= 0)
            {
                KyNgoForm kyngoForm = GameManager.Instance.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
                if (kyngoForm)
                {
                    kyngoForm.ReCreateForm();
                }
            }
        }
    }

    public void SyncWithNetworkData()
    {
        // Show tyvo request
        HTTP.Instance.RequestTyVoInfo(HTTP.Instance.WaitForRequestTyVoInfo);
    }

    /// <summary>
    /// The end time comes from the server info, not from the response. The main panel is shown and
    /// any battle panel hidden.
    /// </summary>
    public void SetGUI(HTTPTyVoGetInfoResponse response)
    {
        m_timeKetThucTyVo = HTTP.Instance.UserInfo.Data.ServerInfo.TimeTyVo;

        m_GUIPanel.gameObject.SetActive(true);
        if (m_battlePanel)
        {
            m_battlePanel.gameObject.SetActive(false);
        }

        m_tyVoResponse.FreeCount = response.FreeCount;
        m_tyVoResponse.VoDichName = response.VoDichName;

        m_voDichNameLabel.text = response.VoDichName;
        m_luotNhanThuongLabel.text = "Còn " + response.FreeCount + " lượt nhận thưởng";

        m_hasSetupGUI = true;
    }

    /// <summary>
    /// Redraws from m_tyVoResponse, so after a match the labels show that match response's values.
    /// </summary>
    private void UpdateGUI()
    {
        m_GUIPanel.gameObject.SetActive(true);
        if (m_battlePanel)
        {
            m_battlePanel.gameObject.SetActive(false);
        }

        m_voDichNameLabel.text = m_tyVoResponse.VoDichName;
        m_luotNhanThuongLabel.text = "Còn " + m_tyVoResponse.FreeCount + " lượt nhận thưởng";
    }

    private void TyVoButtonClick()
    {
        HTTP.Instance.RequestTyVoLoiDai(HTTP.Instance.WaitForRequestTyVoLoiDai);
    }

    /// <summary>
    /// Reuses an existing panel. Otherwise it loads the prefab, parents it under this page, resets
    /// scale and rotation, and places it at z -100.
    /// </summary>
    private OneVSOneBattlePanel InstantiateBattlePanel()
    {
        if (m_battlePanel != null)
        {
            return m_battlePanel;
        }

        GameObject battleFrame = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/Battle/OneVSOneBattlePanel"));
        battleFrame.transform.parent = transform;
        battleFrame.transform.localScale = Vector3.one;
        battleFrame.transform.localRotation = Quaternion.identity;
        battleFrame.transform.localPosition = new Vector3(0, 0, -100);
        m_battlePanel = battleFrame.GetComponent<OneVSOneBattlePanel>();

        return m_battlePanel;
    }

    /// <summary>
    /// A null waiting fighter is passed when a line-up has one member or fewer. Play starts only if
    /// the replay list has at least one fight.
    /// </summary>
    public void PlayGame(HTTPTyVoResponse response)
    {
        m_tyVoResponse = response;
        if (m_battlePanel == null) { m_battlePanel = InstantiateBattlePanel(); }

        m_battlePanel.gameObject.SetActive(true);
        m_GUIPanel.gameObject.SetActive(false);
        m_battlePanel.onSkipVisual = OnSkipVisual;

        gamePlaying = 0;
        m_voGiaTeam1WaitIndex = 1;
        m_voGiaTeam2WaitIndex = 1;

        NhanVat lastVG1 = null;
        NhanVat lastVG2 = null;

        if (m_voGiaTeam1WaitIndex < m_tyVoResponse.DoiHinhTyVo.Count)
        {
            lastVG1 = m_tyVoResponse.DoiHinhTyVo[m_voGiaTeam1WaitIndex];
        }
        if (m_voGiaTeam2WaitIndex < m_tyVoResponse.DoiHinhVoDich.Count)
        {
            lastVG2 = m_tyVoResponse.DoiHinhVoDich[m_voGiaTeam2WaitIndex];
        }

        _battleReplay = m_tyVoResponse.ListBattleReplay;
        if (_battleReplay.Count > gamePlaying)
        {
            m_battlePanel.SetKetQua(_battleReplay, gamePlaying, lastVG1, lastVG2);
            // After this, OnGameFinished is called back as each fight ends.
            m_battlePanel.onGameFinished += OnGameFinished;
            m_battlePanel.PlayGame();
        }
    }

    /// <summary>
    /// Example: after fight 0 is won by Team1, gamePlaying becomes 1, the Team2 index goes from 1
    /// to 2, and DoiHinhVoDich[2] is the next waiting fighter. After the last fight it falls
    /// through to UpdateEndBattle.
    /// </summary>
    public void OnGameFinished()
    {
        gamePlaying++;

        if (gamePlaying < _battleReplay.Count)
        {
            NhanVat lastVG1 = null;
            NhanVat lastVG2 = null;

            if (_battleReplay[gamePlaying - 1].DoiThang == KetQuaTranDau.TeamEnum.Team1)
            {
                m_voGiaTeam2WaitIndex++;
            }
            else
            {
                m_voGiaTeam1WaitIndex++;
            }

            if (m_voGiaTeam2WaitIndex < m_tyVoResponse.DoiHinhVoDich.Count)
            {
                lastVG2 = m_tyVoResponse.DoiHinhVoDich[m_voGiaTeam2WaitIndex];
            }
            if (m_voGiaTeam1WaitIndex < m_tyVoResponse.DoiHinhTyVo.Count)
            {
                lastVG1 = m_tyVoResponse.DoiHinhTyVo[m_voGiaTeam1WaitIndex];
            }

            m_battlePanel.SetKetQua(_battleReplay, gamePlaying, lastVG1, lastVG2);
            m_battlePanel.PlayGame2(true, false);
        }
        else if (m_battlePanel != null)
        {
            UpdateEndBattle();
        }
    }
    
    /// <summary>
    /// Skipping ends the whole replay at once, with no further fights.
    /// </summary>
    private void OnSkipVisual()
    {
        UpdateEndBattle();
    }

    /// <summary>
    /// Destroying the panel makes the next PlayGame create a fresh one. With no rewards, the result
    /// comes from the winner of the last replayed fight, which needs at least one entry.
    /// </summary>
    public void UpdateEndBattle()
    {
        if (m_battlePanel != null)
        {
            Destroy(m_battlePanel.gameObject);
        }
        m_battlePanel = null;
        m_GUIPanel.gameObject.SetActive(true);

        UpdateGUI();

        if (m_tyVoResponse.DanhSachPhanThuong.PhanThuongList.Count > 0)
        {
            DanhSachPhanThuongPopup.Create("Phần thưởng tỷ võ", "Chúc mừng chưởng môn tỷ võ chiến thắng", m_tyVoResponse.DanhSachPhanThuong);
        }
        else
        {
            if (m_tyVoResponse.ListBattleReplay[m_tyVoResponse.ListBattleReplay.Count - 1].DoiThang == KetQuaTranDau.TeamEnum.Team1)
            {
                MessagePopup.Create("Tỷ võ chiến thắng");
            }
            else
            {
                MessagePopup.Create("Tỷ võ thất bại");
            }
        }
    }

    private void QuyTacButtonClick()
    {
        // Both title and rule text come from localization keys.
        LongMessageOKPopup.Create(Localization.instance.Get("KNTyVoLabel"), Localization.instance.Get("KNTyVoDesc"));
    }
}
