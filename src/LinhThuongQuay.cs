/*
 * Drives the reward panel of the ladder screen. SyncWithNetworkData reads
 * HTTP.Instance.LuanKiemBangResponse and fills the points label, the two NPC exchange offers and
 * seven rank-tier reward entries, then repositions the list. Update turns nextRefreshTime, which
 * is the response's lastTimeGetDiem plus ConfigManager.TimeToUpdateDiemTichLuy, into a countdown
 * each frame once that time has been set. RefreshDiemTichLuy and RefreshPhanThuong are narrower
 * updates: the first touches only the points label and the countdown, the second only tier
 * visibility. The click handlers check points locally where needed and forward requests to
 * HTTP.Instance with its matching WaitFor callbacks.
 */
using UnityEngine;
using System;

public class LinhThuongQuay : MonoBehaviour
{
	/// <summary>
	/// DateTime(0) marks the countdown as unset: Update shows nothing until SyncWithNetworkData or
	/// RefreshDiemTichLuy replaces it.
	/// </summary>
	private DateTime nextRefreshTime = new DateTime(0);
	/// <summary>
	/// Last remaining time written to the countdown label; Update rewrites the text only when the
	/// new value differs from it.
	/// </summary>
	TimeSpan _lastTs = new TimeSpan(0);

    public UILabel DiemThuongDatDuoc;
    public UILabel ThoiGianCapNhatTiepTheo;

	public NhanVatAvatar npc1Avatar;
	public UILabel npc1Name;
    public UILabel giaDoiThuong1;
	public UILabel npc1Desc;

	public NhanVatAvatar npc2Avatar;
	public UILabel npc2Name;
	public UILabel giaDoiThuong2;
	public UILabel npc2Desc;

	public UILabel LanDauTop1000Name;
	public UILabel LanDauTop1000Desc;
    public GameObject top1000Object;
	public UISprite LinhThuongTop1000Btn;

	public UILabel LanDauTop500Name;
	public UILabel LanDauTop500Desc;
    public GameObject top500Object;
	public UISprite LinhThuongTop500Btn;

	public UILabel LanDauTop200Name;
	public UILabel LanDauTop200Desc;
	public GameObject top200Object;
	public UISprite LinhThuongTop200Btn;

	public UILabel LanDauTop100Name;
	public UILabel LanDauTop100Desc;
    public GameObject top100Object;
	public UISprite LinhThuongTop100Btn;

	public UILabel LanDauTop50Name;
	public UILabel LanDauTop50Desc;
    public GameObject top50Object;
	public UISprite LinhThuongTop50Btn;

	public UILabel LanDauTop10Name;
	public UILabel LanDauTop10Desc;
	public GameObject top10Object;
	public UISprite LinhThuongTop10Btn;

	public UILabel LanDauTop1Name;
	public UILabel LanDauTop1Desc;
    public GameObject top1Object;
	public UISprite LinhThuongTop1Btn;

	public EGGUIList list;

	/// <summary>
	/// Claim buttons swap between these two sprites in step with enabling their parent collider, so
	/// a button looks pressable exactly when it accepts clicks.
	/// </summary>
	private string activeBtnSprite = "button1_46";
	private string inactiveBtnSprite = "button1_94";

    public void SyncWithNetworkData() {
        var LKBResponse = HTTP.Instance.LuanKiemBangResponse;

        if (DiemThuongDatDuoc != null) {
            DiemThuongDatDuoc.text = string.Format(Localization.instance.Get("DiemTichLuyLabel"), LKBResponse.DiemTichLuy.ToString());
        }
        // Countdown target: if lastTimeGetDiem is 10:00 and TimeToUpdateDiemTichLuy is two hours,
        // Update counts down to 12:00 server time.
        nextRefreshTime = HTTP.Instance.LuanKiemBangResponse.lastTimeGetDiem + ConfigManager.TimeToUpdateDiemTichLuy;
        
        NhanVatCfg npc1Config = null;
        // TryGetValue leaves npc1Config null when the CodeName has no entry in nhanVatCfgs; the
        // name label is then left as it was, while the avatar, price and description still update.
        ConfigManager.instance.nhanVatCfgs.TryGetValue(LKBResponse.NPC1.CodeName, out npc1Config);

        if (npc1Avatar != null) {
            npc1Avatar.Set(LKBResponse.NPC1.CodeName, false, -1, -1, 0);
        }

        if (npc1Name != null && npc1Config != null) {
            npc1Name.text = string.Format(Localization.instance.Get("NPC1DoiThuongName"), npc1Config.TenHienThi);
        }

        if (giaDoiThuong1 != null) {
            giaDoiThuong1.text = LKBResponse.NPC1.DiemThuongCanDoi.ToString();
		}

        if (npc1Desc != null) {
            // The localized template gets the exchange price as {0} and BoiDuongDan as {1}.
            npc1Desc.text = string.Format(Localization.instance.Get("NPC1DoiThuongDesc"), LKBResponse.NPC1.DiemThuongCanDoi, LKBResponse.NPC1.BoiDuongDan);
        }

        // The second NPC repeats the first one's steps against NPC2 and the NPC2 localization
        // keys.
        NhanVatCfg npc2Config = null;
        ConfigManager.instance.nhanVatCfgs.TryGetValue(LKBResponse.NPC2.CodeName, out npc2Config);

        if (npc2Avatar != null) {
            npc2Avatar.Set(LKBResponse.NPC2.CodeName, false, -1, -1, 0);
        }

        if (npc2Name != null && npc2Config != null) {
            npc2Name.text = string.Format(Localization.instance.Get("NPC2DoiThuongName"), npc2Config.TenHienThi);
        }

        if (giaDoiThuong2 != null) {
            giaDoiThuong2.text = LKBResponse.NPC2.DiemThuongCanDoi.ToString();
        }

        if (npc2Desc != null) {
            npc2Desc.text = string.Format(Localization.instance.Get("NPC2DoiThuongDesc"), LKBResponse.NPC2.DiemThuongCanDoi, LKBResponse.NPC2.BoiDuongDan);
        }

        // Each tier follows the same rule on its GetRewardTop value: below 2 the entry is shown,
        // and only at exactly 1 is its claim button enabled and given the active sprite. For
        // example 0 shows a disabled button, 1 a claimable one, and 2 hides the whole entry.
        if (top1000Object != null) {
            top1000Object.gameObject.SetActive(LKBResponse.GetRewardTop1000 < 2);
		}

        if (LinhThuongTop1000Btn != null) {
			var isActive = LKBResponse.GetRewardTop1000 == 1;
			// The clickable collider sits on the sprite's parent, so disabling it there blocks
			// clicks on the whole button.
			LinhThuongTop1000Btn.transform.parent.collider.enabled = isActive;
			LinhThuongTop1000Btn.spriteName = isActive ? activeBtnSprite : inactiveBtnSprite;
		}

        if (LanDauTop1000Name != null) {
			LanDauTop1000Name.text = string.Format(Localization.instance.Get("ThuongTopLuanKiemName"), ConfigManager.GetLuanKiemRewardTop1000());
		}

        if (LanDauTop1000Desc != null) {
            // The tier description takes the rank threshold as {0} and the configured reward as
            // {1}; the name template takes only the reward.
            LanDauTop1000Desc.text = string.Format(Localization.instance.Get("ThuongTopLuanKiemDesc"), 1000, ConfigManager.GetLuanKiemRewardTop1000());
		}

        top500Object.gameObject.SetActive(LKBResponse.GetRewardTop500 < 2);
		
        if (LinhThuongTop500Btn != null) {
			var isActive = LKBResponse.GetRewardTop500 == 1;
			LinhThuongTop500Btn.transform.parent.collider.enabled = isActive;
			LinhThuongTop500Btn.spriteName = isActive ? activeBtnSprite : inactiveBtnSprite;
		}

        if (LanDauTop500Name != null) {
			LanDauTop500Name.text = string.Format(Localization.instance.Get("ThuongTopLuanKiemName"), ConfigManager.GetLuanKiemRewardTop500());
		}

        if (LanDauTop500Desc != null) {
            LanDauTop500Desc.text = string.Format(Localization.instance.Get("ThuongTopLuanKiemDesc"), 500, ConfigManager.GetLuanKiemRewardTop500());
		}

        top200Object.gameObject.SetActive(LKBResponse.GetRewardTop200 < 2);
		
        if (LinhThuongTop200Btn != null) {
			var isActive = LKBResponse.GetRewardTop200 == 1;
			LinhThuongTop200Btn.transform.parent.collider.enabled = isActive;
			LinhThuongTop200Btn.spriteName = isActive ? activeBtnSprite : inactiveBtnSprite;
		}

        if (LanDauTop200Name != null) {
			LanDauTop200Name.text = string.Format(Localization.instance.Get("ThuongTopLuanKiemName"), ConfigManager.GetLuanKiemRewardTop200());
		}

        if (LanDauTop200Desc != null) {
            LanDauTop200Desc.text = string.Format(Localization.instance.Get("ThuongTopLuanKiemDesc"), 200, ConfigManager.GetLuanKiemRewardTop200());
		}

        top100Object.gameObject.SetActive(LKBResponse.GetRewardTop100 < 2);
		
        if (LinhThuongTop100Btn != null) {
			var isActive = LKBResponse.GetRewardTop100 == 1;
			LinhThuongTop100Btn.transform.parent.collider.enabled = isActive;
			LinhThuongTop100Btn.spriteName = isActive ? activeBtnSprite : inactiveBtnSprite;
		}

        if (LanDauTop100Name != null) {
			LanDauTop100Name.text = string.Format(Localization.instance.Get("ThuongTopLuanKiemName"), ConfigManager.GetLuanKiemRewardTop100());
		}

        if (LanDauTop100Desc != null) {
            LanDauTop100Desc.text = string.Format(Localization.instance.Get("ThuongTopLuanKiemDesc"), 100, ConfigManager.GetLuanKiemRewardTop100());
		}

        top50Object.gameObject.SetActive(LKBResponse.GetRewardTop50 < 2);
		
        if (LinhThuongTop50Btn != null) {
			var isActive = LKBResponse.GetRewardTop50 == 1;
			LinhThuongTop50Btn.transform.parent.collider.enabled = isActive;
			LinhThuongTop50Btn.spriteName = isActive ? activeBtnSprite : inactiveBtnSprite;
		}

        if (LanDauTop50Name != null) {
			LanDauTop50Name.text = string.Format(Localization.instance.Get("ThuongTopLuanKiemName"), ConfigManager.GetLuanKiemRewardTop50());
		}

        if (LanDauTop50Desc != null) {
            LanDauTop50Desc.text = string.Format(Localization.instance.Get("ThuongTopLuanKiemDesc"), 50, ConfigManager.GetLuanKiemRewardTop50());
		}

		top10Object.gameObject.SetActive(LKBResponse.GetRewardTop10 < 2);
		
        if (LinhThuongTop10Btn != null) {
			var isActive = LKBResponse.GetRewardTop10 == 1;
			LinhThuongTop10Btn.transform.parent.collider.enabled = isActive;
			LinhThuongTop10Btn.spriteName = isActive ? activeBtnSprite : inactiveBtnSprite;
		}

        if (LanDauTop10Name != null) {
			LanDauTop10Name.text = string.Format(Localization.instance.Get("ThuongTopLuanKiemName"), ConfigManager.GetLuanKiemRewardTop10());
		}

        if (LanDauTop10Desc != null) {
            LanDauTop10Desc.text = string.Format(Localization.instance.Get("ThuongTopLuanKiemDesc"), 10, ConfigManager.GetLuanKiemRewardTop10());
		}

        top1Object.gameObject.SetActive(LKBResponse.GetRewardTop1 < 2);
		
        if (LinhThuongTop1Btn != null) {
			var isActive = LKBResponse.GetRewardTop1 == 1;
			LinhThuongTop1Btn.transform.parent.collider.enabled = isActive;
			LinhThuongTop1Btn.spriteName = isActive ? activeBtnSprite : inactiveBtnSprite;
		}

        if (LanDauTop1Name != null) {
			LanDauTop1Name.text = string.Format(Localization.instance.Get("ThuongTopLuanKiemName"), ConfigManager.GetLuanKiemRewardTop1());
		}

        if (LanDauTop1Desc != null) {
            // Top 1 uses its own description key and passes only the reward, with no rank number.
            LanDauTop1Desc.text = string.Format(Localization.instance.Get("ThuongTop1LuanKiemDesc"), ConfigManager.GetLuanKiemRewardTop1());
		}

        // Runs after all the tier visibility changes, so the list is laid out against the final
        // set of shown entries.
        if(list != null)
            list.Reposition();
    }

    /// <summary>
    /// Countdown display. Subtracting the server clock from nextRefreshTime gives the time left.
    /// The hours field uses TotalHours cast to int so it does not wrap at a day; for example 26 h 5
    /// min 3 s shows as "26 : 05 : 03".
    /// </summary>
    void Update() {
        if (!nextRefreshTime.Equals(new DateTime(0))) {
		    TimeSpan ts = nextRefreshTime - HTTP.Instance.UserInfo.GetServerTimeNow();
	        // Comparing with _lastTs skips rewriting the label on frames where the value has not
	        // changed.
	        if ((ThoiGianCapNhatTiepTheo != null) && (ts != _lastTs)) {
				_lastTs  = ts;
				ThoiGianCapNhatTiepTheo.text = string.Format("{0:00} : {1:00} : {2:00}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
	        }
	    }
    }

    private void OnRefreshDiemBtnClick() {
		// Asks the server for a points refresh; the result is handled through
		// WaitForRefreshDiemLuanKiem, not here.
		HTTP.Instance.RefreshDiemLuanKiem(HTTP.Instance.WaitForRefreshDiemLuanKiem);
    }

    /// <summary>
    /// Takes the points and timestamp as arguments instead of re-reading LuanKiemBangResponse. It
    /// restarts the countdown from lastTimeGetDiem and updates only the points label.
    /// </summary>
    public void RefreshDiemTichLuy(int diemTichLuy, DateTime lastTimeGetDiem) {
        
		nextRefreshTime = lastTimeGetDiem + ConfigManager.TimeToUpdateDiemTichLuy;
		
		if (DiemThuongDatDuoc != null) {
            DiemThuongDatDuoc.text = string.Format(Localization.instance.Get("DiemTichLuyLabel"), diemTichLuy.ToString());
        }
    }

    /// <summary>
    /// Lighter refresh after a claim: it reapplies only the below-2 visibility rule for each tier
    /// from the current response, leaving claim buttons and texts as the last SyncWithNetworkData
    /// set them.
    /// </summary>
    public void RefreshPhanThuong() {
        var LKBResponse = HTTP.Instance.LuanKiemBangResponse;

        if (top1000Object != null) {
            top1000Object.gameObject.SetActive(LKBResponse.GetRewardTop1000 < 2);
		}
        
        if (top500Object != null) {
            top500Object.gameObject.SetActive(LKBResponse.GetRewardTop500 < 2);
		}

        if (top200Object != null) {
            top200Object.gameObject.SetActive(LKBResponse.GetRewardTop200 < 2);
		}

        if (top100Object != null) {
            top100Object.gameObject.SetActive(LKBResponse.GetRewardTop100 < 2);
		}
		
		if (top50Object != null) {
            top50Object.gameObject.SetActive(LKBResponse.GetRewardTop50 < 2);
		}
		
		if (top10Object != null) {
            top10Object.gameObject.SetActive(LKBResponse.GetRewardTop10 < 2);
		}
        
        if (top1Object != null) {
            top1Object.gameObject.SetActive(LKBResponse.GetRewardTop1 < 2);
		}

        if(list != null)
            list.Reposition();
    }

    /// <summary>
    /// Checks points locally before calling the server. With DiemTichLuy 80 and a price of 100,
    /// only the popup naming 100 points is shown; with 100 or more points, the exchange request is
    /// sent with NPC1's CodeName.
    /// </summary>
    private void OnDoiThuongNPC1() {
        var LKBResponse = HTTP.Instance.LuanKiemBangResponse;

        if (LKBResponse.DiemTichLuy < LKBResponse.NPC1.DiemThuongCanDoi) {
            MessagePopup.Create(string.Format("Tích đủ {0} điểm, lão phu sẽ giúp ngươi luyện đan.",
            LKBResponse.NPC1.DiemThuongCanDoi));
        } else {
            HTTP.Instance.DoiThuongNPC(HTTP.Instance.WaitForDoiThuongNPC, LKBResponse.NPC1.CodeName);
        }
    }

	/// <summary>
	/// Same check and request as OnDoiThuongNPC1, using NPC2's price and CodeName.
	/// </summary>
	private void OnDoiThuongNPC2() {
        var LKBResponse = HTTP.Instance.LuanKiemBangResponse;

        if (LKBResponse.DiemTichLuy < LKBResponse.NPC2.DiemThuongCanDoi) {
            MessagePopup.Create(string.Format("Tích đủ {0} điểm, lão phu sẽ giúp ngươi luyện đan.",
            LKBResponse.NPC2.DiemThuongCanDoi));
        } else {
            HTTP.Instance.DoiThuongNPC(HTTP.Instance.WaitForDoiThuongNPC, LKBResponse.NPC2.CodeName);
        }
    }

    /// <summary>
    /// Each tier claim handler only sends its request with the matching WaitFor callback; no button
    /// state changes here.
    /// </summary>
    private void OnLinhThuongTop1000() {
		HTTP.Instance.LinhThuongLuanKiemTop1000(HTTP.Instance.WaitForLinhThuongLuanKiemTop1000);
    }

    private void OnLinhThuongTop500() {
		HTTP.Instance.LinhThuongLuanKiemTop500(HTTP.Instance.WaitForLinhThuongLuanKiemTop500);
    }

    private void OnLinhThuongTop200() {
		HTTP.Instance.LinhThuongLuanKiemTop200(HTTP.Instance.WaitForLinhThuongLuanKiemTop200);
    }

    private void OnLinhThuongTop100() {
		HTTP.Instance.LinhThuongLuanKiemTop100(HTTP.Instance.WaitForLinhThuongLuanKiemTop100);
    }

    private void OnLinhThuongTop50() {
		HTTP.Instance.LinhThuongLuanKiemTop50(HTTP.Instance.WaitForLinhThuongLuanKiemTop50);
    }

    private void OnLinhThuongTop10() {
		HTTP.Instance.LinhThuongLuanKiemTop10(HTTP.Instance.WaitForLinhThuongLuanKiemTop10);
    }

    private void OnLinhThuongTop1() {
		HTTP.Instance.LinhThuongLuanKiemTop1(HTTP.Instance.WaitForLinhThuongLuanKiemTop1);
    }
}
