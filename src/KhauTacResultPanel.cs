/*
 * Shows the result of one KhauTac battle and keeps counting down to the next battle. SetResult
 * reads the winner and rounds from a single replay, sets the star title and sprites, the silver
 * amount and the first reward item, and stores the next battle time. Update then rechecks that
 * stored time against server time every half second, so the countdown label keeps ticking and
 * hides itself once the time has passed. Awake retargets the child anchors to a game frame, and
 * the close handler only raises onClosePanel.
 */
using System;
using UnityEngine;

public class KhauTacResultPanel : MonoBehaviour
{
    /// <summary>
    /// Seconds of accumulated frame time between countdown refreshes, so the label is rebuilt about
    /// twice a second and not every frame.
    /// </summary>
    private const float interval = 0.5f;

    public UILabel winLbl;

    public UILabel timeNextBattleLbl;

    public UILabel numHiepDauLbl;

    public UILabel numBacLbl;

    public OtherAvatar phanThuongAvatar;

    public UILabel phanThuongLbl;

    public GameObject triGiaGrp;

    public UISprite[] saoSprites;

    public EGGUIList listSao;

    public GameObject hiepDauGrp;

    public GameObject phanThuongGrp;

    public UIWidget GameFrame;

    public event Action onClosePanel;

    /// <summary>
    /// Starts as DateTime.MinValue, which is never later than server time, so the countdown label
    /// stays hidden until SetResult stores a real time.
    /// </summary>
    private DateTime timeNextBattle = new DateTime();

    private float deltaTime = 0f;

    private readonly Color loseColor = new Color(196f / 255, 192f / 255, 189f / 255);
    private readonly Color winColor = new Color(226f / 255, 116f / 255, 33f / 255);

    private void Awake()
    {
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


    private void Update()
    {
        deltaTime += Time.deltaTime;
        // deltaTime is reset only after a refresh, so a long frame triggers a single refresh and
        // does not queue up extra ones.
        if (deltaTime > interval)
        {
            DateTime curTime = HTTP.Instance.UserInfo.GetServerTimeNow();
            TimeSpan remainTime = timeNextBattle - curTime;
            if (timeNextBattle > curTime)
            {
                timeNextBattleLbl.gameObject.SetActive(true);
                // Rounds the remaining time up, so 4.2 seconds left shows as 5 and the label never
                // reads 0 while time remains; the [f26060]...[-] tags colour the number in NGUI.
                timeNextBattleLbl.text = string.Format("Đội ngũ tiếp theo [f26060]{0}[-] giây", Mathf.CeilToInt((float)remainTime.TotalSeconds));   
            }
            else
            {
                timeNextBattleLbl.gameObject.SetActive(false);
            }
            deltaTime = 0;
        }
    }

    public void SetGameFrame(UIWidget gameFrame)
    {
        this.GameFrame = gameFrame;
        var anchors = GetComponentsInChildren<UIAnchor>(true);
        foreach (var anchor in anchors)
        {
            anchor.widgetContainer = gameFrame;
        }
    }

    public void SetResult(HTTPDietKhauTacResponse response)
    {
        // The round and value groups appear only when Team1 won this single replay.
        hiepDauGrp.SetActive(response.BattleReplay.DoiThang == KetQuaTranDau.TeamEnum.Team1);
        triGiaGrp.SetActive(response.BattleReplay.DoiThang == KetQuaTranDau.TeamEnum.Team1);

        if (response.Star==0)
        {
            winLbl.text = Localization.instance.Get("KhauTacThua");
            winLbl.color = loseColor;
        }
        else if (response.Star == 1)
        {
            winLbl.text = Localization.instance.Get("KhauTacThang1Sao");
            winLbl.color = winColor;
        }
        else if (response.Star == 2)
        {
            winLbl.text = Localization.instance.Get("KhauTacThang2Sao");
            winLbl.color = winColor;
        }
        else if (response.Star == 3)
        {
            winLbl.text = Localization.instance.Get("KhauTacThang3Sao");
            winLbl.color = winColor;
        }

        numBacLbl.text = response.Reward.Bac.ToString();

        // Only the first reward item is shown. If its code is not in the consumable config, the
        // name label keeps whatever text it had before.
        if (response.Reward.Items != null && response.Reward.Items.Count > 0)
        {
            phanThuongGrp.SetActive(true);
            var maVp = response.Reward.Items[0].Name;
            phanThuongAvatar.Set(maVp);
            var tenVp = string.Empty;
            VatPhamTieuThuCfg cfg = null;
            if (ConfigManager.instance.vatPhamTieuThuCfgs.TryGetValue(maVp, out cfg))
            {
                tenVp = cfg.TenHienThi;
            }
            if (!string.IsNullOrEmpty(tenVp))
            {
                phanThuongLbl.text = tenVp;
            }
        }
        else
        {
            phanThuongGrp.SetActive(false);
        }


        if (response.BattleReplay.Hiep3 != null)
        {
            numHiepDauLbl.text = "3";
        }
        else if (response.BattleReplay.Hiep2 != null)
        {
            numHiepDauLbl.text = "2";
        }
        else
        {
            numHiepDauLbl.text = "1";
        }

        saoSprites[0].gameObject.SetActive(response.Star > 0);
        saoSprites[1].gameObject.SetActive(response.Star > 1);
        saoSprites[2].gameObject.SetActive(response.Star > 2);

        listSao.Reposition();

        // Runs the same check as Update right away, so the label is correct before the first
        // half-second tick.
        timeNextBattle = response.KhauTacResponse.NextTimeBattle;
        DateTime curTime = HTTP.Instance.UserInfo.GetServerTimeNow();
        TimeSpan remainTime = timeNextBattle - curTime;
        if (timeNextBattle > curTime)
        {
            timeNextBattleLbl.gameObject.SetActive(true);
            timeNextBattleLbl.text = string.Format("Đội ngũ tiếp theo [f26060]{0}[-] giây", Mathf.CeilToInt((float)remainTime.TotalSeconds));
        }
        else
        {
            timeNextBattleLbl.gameObject.SetActive(false);
        }
    }

    private void OnCloseBtnClick()
    {
        if (onClosePanel != null)
        {
            onClosePanel();
        }
    }
}
