/*
 * Fills a battle result panel from one HTTPDauHuyetChienResponse. It reads the last entry of the
 * battle replay list for the winner and the number of rounds, and reads the response's star count
 * for the title, the star row and the star reward line. Every widget is optional, so a prefab that
 * leaves a field unassigned just skips that part. Awake points the child anchors at a game frame
 * before any result is shown, and the two button handlers only forward clicks to whoever
 * subscribed to the events.
 */
using System;
using UnityEngine;

public class HuyetChienResultPanel : MonoBehaviour
{
    public UILabel WinLabel;
    public UILabel HiepDauLabel;
    public EGGUIList DanhGia;
    public EGGUIGrid squadGrid;
    public UILabel SoSaoThuDuoc;
    public UILabel congratulationLabel;

    public GameObject soHiepDauGrp;
    public GameObject saoAwardGrp;
    public GameObject totalSaoGrp;

    /// <summary>
    /// Indexes 0 to 2 are switched on by star count in SetResult, so all three must be assigned
    /// whenever DanhGia is.
    /// </summary>
    public UISprite[] stars = new UISprite[3];

    private readonly Color loseColor = new Color(196f / 255, 192f/255, 189f/255);
    private readonly Color winColor = new Color(226f/255, 116f/255, 33f/255);

    public UIWidget GameFrame;

    public event Action onClosePanel;
    public event Action onReplayLastGame;

    public void SetResult(HTTPDauHuyetChienResponse response)
    {
        // BattleReplay must hold at least one entry; only the last one, at replay_len - 1, decides
        // the winner and the round count.
        var replay_len = response.BattleReplay.Count;
        // The round, star-award and total-star groups are shown only when Team1 won the last
        // replay entry, and hidden otherwise.
        if (soHiepDauGrp != null)
            soHiepDauGrp.SetActive(response.BattleReplay[replay_len - 1].DoiThang == KetQuaTranDau.TeamEnum.Team1);
        if (saoAwardGrp != null)
            saoAwardGrp.SetActive(response.BattleReplay[replay_len - 1].DoiThang == KetQuaTranDau.TeamEnum.Team1);
        if (totalSaoGrp != null)
            totalSaoGrp.SetActive(response.BattleReplay[replay_len - 1].DoiThang == KetQuaTranDau.TeamEnum.Team1);

        if (WinLabel != null)
        {
            // A star value outside 0 to 3 matches no branch and leaves the label's previous text
            // and colour as they were.
            if (response.Star == 0)
            {
                WinLabel.text = Localization.instance.Get("BattleThua");
                WinLabel.color = loseColor;
            }
            else if (response.Star == 1)
            {
                WinLabel.text = Localization.instance.Get("BattleThang1Sao");
                WinLabel.color = winColor;
            }
            else if (response.Star == 2)
            {
                WinLabel.text = Localization.instance.Get("BattleThang2Sao");
                WinLabel.color = winColor;
            }
            else if (response.Star == 3)
            {
                WinLabel.text = Localization.instance.Get("BattleThang3Sao");
                WinLabel.color = winColor;
            }
        }

        if (HiepDauLabel != null)
        {
            // Rounds count from the highest filled one: a non-null Hiep3 gives "3", otherwise a
            // non-null Hiep2 gives "2", and anything else is shown as a single round.
            if (response.BattleReplay[replay_len - 1].Hiep3 != null)
            {
                HiepDauLabel.text = "3";
            }
            else if (response.BattleReplay[replay_len - 1].Hiep2 != null)
            {
                HiepDauLabel.text = "2";
            }
            else
            {
                HiepDauLabel.text = "1";
            }
        }

        if (DanhGia != null)
        {
            // Each star shows once Star passes its index, so Star 2 lights stars 0 and 1 and hides
            // star 2; Reposition then re-lays out the list around the visible ones.
            stars[0].gameObject.SetActive(response.Star > 0);
            stars[1].gameObject.SetActive(response.Star > 1);
            stars[2].gameObject.SetActive(response.Star > 2);

            DanhGia.Reposition();
        }

        if (SoSaoThuDuoc != null)
        {
            // Shows the stars earned times the multiplier for the opponent class, e.g. 2 stars
            // with multiplier 3 reads "2 x 3".
            SoSaoThuDuoc.text = string.Format("{0} x {1}", response.Star, ConfigManager.GetBoiSoSaoFromOpponentClass(response.OpponentClass));
        }

        if (congratulationLabel != null)
        {
            if (response.BattleReplay[replay_len - 1].DoiThang == KetQuaTranDau.TeamEnum.Team1)
                congratulationLabel.text = Localization.instance.Get("HuyetChienResultCongratulation");
            else
                congratulationLabel.text = Localization.instance.Get("HuyetChienResultSorry");
        }
    }

    private void Awake()
    {
        // With nothing assigned in the inspector, falls back to the scene object named
        // "GameFrame", which must exist and carry a UIWidget.
        if (GameFrame == null)
        {
            var frame = GameObject.Find("GameFrame").GetComponent<UIWidget>();
            SetGameFrame(frame);
        }
        else
        {
            SetGameFrame(GameFrame);
        }
    }

    public void SetGameFrame(UIWidget gameFrame)
    {
        this.GameFrame = gameFrame;
        // Passing true also collects anchors on inactive children, so parts that are switched on
        // later still follow the given frame.
        var anchors = GetComponentsInChildren<UIAnchor>(true);
        foreach (var anchor in anchors)
        {
            anchor.widgetContainer = gameFrame;
        }
    }

    private void OnCloseBtnClick()
    {
        // With no subscriber the click does nothing.
        if (onClosePanel != null)
        {
            onClosePanel();
        }
    }

    private void OnReplayBtnClick()
    {
        if (onReplayLastGame != null)
        {
            onReplayLastGame();
        }
    }
}
