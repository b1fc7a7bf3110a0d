/*
 * Shows NienThu status on the LuyenCongForm page. Before TimeStartNienThu it shows grp1 with the
 * level, start time and a summary line of the last top list. Once the start time has passed it
 * shows grp2 with the minutes elapsed since then. Update refreshes the TimeToStart countdown twice
 * a second and calls SetGUI again when the start passes, which switches the groups.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NienThuPage : MonoBehaviour 
{
    public UILabel Label1;
    public UILabel Label2;
    public UILabel Label3;
    public UILabel Label4;
    public UILabel Label5;
    public UILabel Label6;

    public UILabel StartTime;
    public UILabel TimeToStart;
    public UILabel Level;
    public GameObject grp1;
    public GameObject grp2;

    /// <summary>
    /// Start time saved by the last SetGUI; the countdown in Update measures against it.
    /// </summary>
    DateTime _timeStart = DateTime.Today;
    float updateInterval = 0;

    public void SetGUI(HTTPNienThuResponse response)
    {
        int nienThuLvl = response.LevelNienThu;
        DateTime timeStart = response.TimeStartNienThu;
        int lastBattleDuration = response.DurationLastBattle;

        DateTime timeNow = HTTP.Instance.UserInfo.GetServerTimeNow();
        _timeStart = timeStart;
        if (timeNow < timeStart)
        {
            grp1.gameObject.SetActive(true);
            grp2.gameObject.SetActive(false);
            if(Level != null)
                Level.text = nienThuLvl.ToString();
            if(StartTime != null)
                StartTime.text = timeStart.ToString("HH:mm");
            // Taken from HTTP.Instance.NienThuResponse rather than from the response argument.
            List<HTTPNienThuResponse.MonPhaiTop> lastTop10 = HTTP.Instance.NienThuResponse.lastTop10;
            if (lastTop10 != null && lastTop10.Count > 0)
            {
                string lastHitName = string.Empty;
                // The first entry flagged IsLastHit supplies the name checked below; without one,
                // Label5 is hidden.
                HTTPNienThuResponse.MonPhaiTop hitter = lastTop10.Find(
                    delegate(HTTPNienThuResponse.MonPhaiTop e)
                    {
                        return e.IsLastHit;
                    });
                if (hitter != null)
                {
                    lastHitName = hitter.Name;
                }

                string name1 = string.Empty;
                string name2 = string.Empty;
                string name3 = string.Empty;
                if (lastTop10.Count > 0)
                {
                    name1 = lastTop10[0].Name;
                }
                if (lastTop10.Count > 1)
                {
                    name2 = lastTop10[1].Name;
                }
                if (lastTop10.Count > 2)
                {
                    name3 = lastTop10[2].Name;
                }
                // Label5 is shown only with at least three named entries and a named last hitter.
                // The last hitter's name is checked but not passed to the format.
                if (string.IsNullOrEmpty(name1) || string.IsNullOrEmpty(name2)
                    || string.IsNullOrEmpty(name3) || string.IsNullOrEmpty(lastHitName))
                {
                    Label5.gameObject.SetActive(false);
                }
                else
                {
                    Label5.gameObject.SetActive(true);
                    Label5.text =
                        string.Format(Localization.instance.Get("NienThuPageLabel5"),
                            name1, name2, name3, lastBattleDuration);
                }
            }
            else
            {
                Label5.gameObject.SetActive(false);
            }
        }
        else
        {
            grp1.gameObject.SetActive(false);
            grp2.gameObject.SetActive(true);
            if(Level != null)
                Level.text = nienThuLvl.ToString();
            if (Label6 != null)
            {
                // Whole minutes since the start, truncated; for example, 90.5 minutes shows 90.
                TimeSpan last = (timeNow - _timeStart);
                Label6.text = string.Format(Localization.instance.Get("NienThuPageLabel6"), (int)last.TotalMinutes);
            }
        }
    }

    void OnXepHangClick()
    {
        if (HTTP.Instance.NienThuResponse.lastTop10 != null && HTTP.Instance.NienThuResponse.lastTop10.Count > 0)
        {
            NienThuTopPopup.Create(HTTP.Instance.NienThuResponse.lastTop10);
        }
    }

    void Update()
    {
        if (TimeToStart != null && updateInterval > 0.5f)
        {
            DateTime timeNow = HTTP.Instance.UserInfo.GetServerTimeNow();
            // After the start passes, SetGUI switches to grp2. The return skips the reset, so this
            // repeats every frame while TimeToStart is set.
            if (_timeStart < timeNow)
            {
                SetGUI(HTTP.Instance.NienThuResponse);
                return;
            }
            TimeSpan remain = (_timeStart - timeNow);
            // TotalHours is used so that waits over a day keep counting hours; for example, 26 h 5
            // min 3 s shows 26 : 05 : 03.
            TimeToStart.text = string.Format("{0:00} : {1:00} : {2:00}",
                (int)remain.TotalHours,
                remain.Minutes,
                remain.Seconds);
            updateInterval = 0.0f;
        }
        updateInterval += Time.deltaTime;
    }

    void OnThamChienBtnClick()
    {
        GameManager.Instance.ActiveForm = FormName.NienThuForm;
    }

    void StartAutoClick()
    {
        AutoTuLinhPopup.Create();
    }
}
