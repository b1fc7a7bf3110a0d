/*
 * Guild raid screen: it requests the raid info on activation, then SyncWithNetworkData fills it
 * from HTTP.Instance.KhauTacResponse. If no response is present, it returns to the guild form.
 * Until 30 minutes before the start time, Grp1 shows the start day and time and the three
 * descriptions; from then on, Grp2 replaces it.
 */
using System;
using UnityEngine;

public class KhauTacForm : BaseForm
{
    public UIWidget GameFrame;

    public UILabel TimeKhaiChienLbl;

    public UILabel KhauTac4DescLbl;

    public UILabel KhauTac6DescLbl;

    public UILabel KhauTac8DescLbl;

    public GameObject Grp1;

    public GameObject Grp2;
    private void Awake()
    {
        if (this.GameFrame == null)
        {
            UIWidget value = GameObject.Find("GameFrame").GetComponent<UIWidget>();
            this.SetGameFrame(value);
        }
        else
        {
            this.SetGameFrame(this.GameFrame);
        }
    }

    public void SetGameFrame(UIWidget gameFrame)
    {
        this.GameFrame = gameFrame;
        UIAnchor[] componentsInChildren = base.GetComponentsInChildren<UIAnchor>(true);
        UIAnchor[] array = componentsInChildren;
        for (int i = 0; i < array.Length; i++)
        {
            UIAnchor uIAnchor = array[i];
            uIAnchor.widgetContainer = gameFrame;
        }
    }

    public override void OnActive()
    {
        base.OnActive();
        HTTP.Instance.GetKhauTacInfo(new HTTP.OnRequest(HTTP.Instance.WaitForGetKhauTacInfo));
    }

    public override void OnDeactive()
    {
        base.OnDeactive();
    }

    /// <summary>
    /// Maps a weekday to its Vietnamese name. Any value outside the seven days gives an empty
    /// string.
    /// </summary>
    public static string DayOfWeekToVietnamese(DayOfWeek dayOfWeek)
    {
        switch (dayOfWeek)
        {
            case DayOfWeek.Friday:
                return "Thứ sáu";
            case DayOfWeek.Monday:
                return "Thứ hai";
            case DayOfWeek.Saturday:
                return "Thứ bảy";
            case DayOfWeek.Sunday:
                return "Chủ nhật";
            case DayOfWeek.Thursday:
                return "Thứ năm";
            case DayOfWeek.Tuesday:
                return "Thứ ba";
            case DayOfWeek.Wednesday:
                return "Thứ tư";
            default:
                return string.Empty;
        }
    }

    public void SyncWithNetworkData()
    {
        if (HTTP.Instance.KhauTacResponse == null)
        {
            Gm.ActiveForm = FormName.LienMinhForm;
            return;
        }
        DateTime timeDietKhauTac = HTTP.Instance.KhauTacResponse.TimeDietKhauTac;
        DateTime serverTimeNow = HTTP.Instance.UserInfo.GetServerTimeNow();
        // For example, with a start time of Saturday 20:00, the cutoff is 19:30. At 19:00 Grp1
        // shows "Thứ bảy, 20:00 khai chiến"; at 19:40 Grp2 is shown.
        if (serverTimeNow < HTTP.Instance.KhauTacResponse.TimeDietKhauTac - TimeSpan.FromMinutes(30.0))
        {
            Grp1.SetActive(true);
            Grp2.SetActive(false);
            TimeKhaiChienLbl.text = string.Format("{0}, {1:00}:{2:00} khai chiến", DayOfWeekToVietnamese(timeDietKhauTac.DayOfWeek), timeDietKhauTac.Hour, timeDietKhauTac.Minute);
            // An empty description leaves the label with whatever text it already had.
            if (!string.IsNullOrEmpty(HTTP.Instance.KhauTacResponse.KhauTac4Desc))
            {
                KhauTac4DescLbl.text = HTTP.Instance.KhauTacResponse.KhauTac4Desc;
            }
            if (!string.IsNullOrEmpty(HTTP.Instance.KhauTacResponse.KhauTac6Desc))
            {
                KhauTac6DescLbl.text = HTTP.Instance.KhauTacResponse.KhauTac6Desc;
            }
            if (!string.IsNullOrEmpty(HTTP.Instance.KhauTacResponse.KhauTac8Desc))
            {
                KhauTac8DescLbl.text = HTTP.Instance.KhauTacResponse.KhauTac8Desc;
            }
        }
        else
        {
            Grp1.SetActive(false);
            Grp2.SetActive(true);
        }
    }

    private void OnBackBtnClick()
    {
        Gm.ActiveForm = FormName.LienMinhForm;
    }

    private void OnXepHangBtnClick()
    {
        Gm.ActiveForm = FormName.XepHangKhauTacForm;
    }

    private void OnLienMinhYetBangBtnClick()
    {
        MessagePopup.Create("OnLienMinhYetBangBtnClick");
    }

    public void OnDietKhauTacBtnClick()
    {
        Gm.ActiveForm = FormName.DoiThuKhauTacForm;
    }

    private void AutoKhauTacClick()
    {
        AutoKhauTacPopup.Create();
    }
}
