/*
 * Hosts the ladder screen's two tab panels and keeps them in sync. OnActive calls
 * SyncWithNetworkData, which has the account info, the ladder panel and the reward panel each
 * reload from the network responses. Awake wires each tab checkbox to show its panel and swap the
 * tab sprite, and attaches every child UIAnchor to a GameFrame widget. RefreshPhanThuong and
 * RefreshDiemTichLuy forward partial updates to the panels, and OnDoiBoiDuongDanSuccess plays a
 * two-stage effect.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LuanKiemForm : BaseForm
{
	const string activeTabSpriteName = "tab_20";
	const string deactiveTabSpriteName = "tab_18";

    public LinhThuongQuay LinhThuongPanel;
    public LuanKiemBang LuanKiemPanel;
	public GameObject TabLuanKiem;
	public GameObject TabLinhThuong;
	public GameObject TabTapThe;
	public GameObject TabCaNhan;

	AccountInfoGUI account_info;
    public UIWidget GameFrame;

    void Awake() {
        account_info = GetComponent<AccountInfoGUI>();

		if (TabLuanKiem != null) {
			TabLuanKiem.GetComponent<UICheckbox>().onStateChange = OnTabLuanKiemActivate;
		}

		if (TabLinhThuong != null) {
			TabLinhThuong.GetComponent<UICheckbox>().onStateChange = OnTabLinhThuongActivate;
		}

        // Without an assigned frame, the scene object named GameFrame supplies the widget.
        if (GameFrame == null) {
            UIWidget gameFrame = GameObject.Find("GameFrame").GetComponent<UIWidget>();
            SetGameFrame(gameFrame);
        } else {
            SetGameFrame(GameFrame);
        }
    }

    /// <summary>
    /// Can be called again later to re-anchor: every UIAnchor below this form, inactive ones
    /// included, takes gameFrame as its container.
    /// </summary>
    public void SetGameFrame(UIWidget gameFrame) {
        GameFrame = gameFrame;

        UIAnchor[] uiAnchors = GetComponentsInChildren<UIAnchor>(true);
        foreach (UIAnchor anchor in uiAnchors) {
            anchor.widgetContainer = gameFrame;
        }
    }

    public override void OnActive() {
        base.OnActive();
        SyncWithNetworkData();
    }

    override public void OnDeactive() {
        base.OnDeactive();
    }

    public void SyncWithNetworkData() {
        if (account_info != null) {
            account_info.SyncWithNetworkData();
        }
        
        if (LuanKiemPanel != null) {
            LuanKiemPanel.SyncWithNetworkData();
        }

        if (LinhThuongPanel != null) {
            LinhThuongPanel.SyncWithNetworkData();
        }
    }

    public void RefreshPhanThuong() {
        if (LinhThuongPanel != null) {
            LinhThuongPanel.RefreshPhanThuong();
        }
    }

    /// <summary>
    /// Passes both arguments to the reward panel, which restarts its countdown. Only the points go
    /// to the ladder panel, which updates the player's own row.
    /// </summary>
    public void RefreshDiemTichLuy(int diemTichLuy, DateTime lastTimeGetDiem) {
        if (LinhThuongPanel != null) {
            LinhThuongPanel.RefreshDiemTichLuy(diemTichLuy, lastTimeGetDiem);
        }

        if (LuanKiemPanel != null) {
            LuanKiemPanel.RefreshDiemTichLuy(diemTichLuy);
        }
    }

    private void OnTabLuanKiemActivate(bool isActive) {
        if (LuanKiemPanel != null) {
            LuanKiemPanel.gameObject.SetActive(isActive);
        }

		if (TabLuanKiem != null) {
			TabLuanKiem.GetComponentInChildren<UISprite>().spriteName = isActive ? activeTabSpriteName : deactiveTabSpriteName;
		}
    }

    private void OnTabLinhThuongActivate(bool isActive) {
        if (LinhThuongPanel != null) {
            LinhThuongPanel.gameObject.SetActive(isActive);
        }

		if (TabLinhThuong != null) {
			TabLinhThuong.GetComponentInChildren<UISprite>().spriteName = isActive ? activeTabSpriteName : deactiveTabSpriteName;
		}
	}

    public void OnDoiBoiDuongDanSuccess() {
        StartCoroutine(DoiBoiDuongDanVisual());
    }

	/// <summary>
	/// Spawns the first effect under popupRoot at z -400. After 1 s it adds the second effect 100
	/// units higher, then after another 1.6 s destroys both, so the first lives 2.6 s and the
	/// second 1.6 s.
	/// </summary>
	public IEnumerator DoiBoiDuongDanVisual() {
        var visual_panel = (GameObject)Instantiate(Resources.Load("FX/Prefabs/GUI/BoiDuongDan"));
        visual_panel.transform.parent = GameManager.Instance.popupRoot.transform;
        visual_panel.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        visual_panel.transform.localPosition = new Vector3(0f, 0f, -400f);

        yield return new WaitForSeconds(1f);

        var visual_panel2 = (GameObject)Instantiate(Resources.Load("FX/Prefabs/GUI/GhepVoCong"));
        visual_panel2.transform.parent = GameManager.Instance.popupRoot.transform;
        visual_panel2.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        visual_panel2.transform.localPosition = new Vector3(0f, 100f, -400f);

        yield return new WaitForSeconds(1.6f);

        Destroy(visual_panel);
        Destroy(visual_panel2);
    }
}
