/*
 * Drives a three-tab orb screen, and m_iTab picks which tab Update, SyncWithNetworkData and the
 * tab handlers act on. Tab 1 lays the player's orbs out in a grid five wide and recycles a pool of
 * 30 item views a row at a time as the panel scrolls. Tab 3 shows a sorted one-column list through
 * a pool of 15 views recycled one at a time. Tab 2 builds its entries from config.
 * listChanKhiData, itemList and startItemGUI_Idx are shared by tabs 1 and 3, and
 * SyncWithNetworkData rebuilds them whenever the active tab changes. A training request ends in
 * OnLuyenKhiSuccess, which runs the VisualKetQua coroutine with the buttons disabled until it
 * finishes.
 */
using System.Collections;
using UnityEngine;

public class ChanKhiForm : BaseForm {
  /// <summary>
  /// Orb data behind tabs 1 and 3; entry startItemGUI_Idx is the one shown by itemList[0].
  /// </summary>
  private System.Collections.Generic.List<HTTPGetUserInfoResponse.orb> listChanKhiData = new System.Collections.Generic.List<HTTPGetUserInfoResponse.orb>();
  /// <summary>
  /// Pooled item views in display order, so index 0 is the top item (tab 3) or the top row's first
  /// column (tab 1); the swap methods rotate this list to recycle views.
  /// </summary>
  private System.Collections.Generic.List<ChanKhiItem> itemList = new System.Collections.Generic.List<ChanKhiItem>();
  /// <summary>
  /// Tab 1 pool size: 6 rows of 5 columns.
  /// </summary>
  private const int maxLuyenKhiCount = 30;
  /// <summary>
  /// Tab 3 pool size: views beyond the first 15 data entries are filled in by SwapDragListDown
  /// while scrolling.
  /// </summary>
  private const int maxItemCount = 15;
  public UICheckbox boquaHieuUng;
  public UnityEngine.GameObject LuyenKhiItemRoot;
  public UnityEngine.GameObject LuyenKhiItemPrefab;
  public UnityEngine.GameObject LuyenKhiTongHopPrefab;
  public UILabel LuyenKhiTimerLabel;
  public UILabel LuyenKhiBacLabel;
  public UIButton LuyenKhiBtn;
  public UIButton LuyenKhi10Btn;
  public UIButton LuyenKhiCaocapBtn;
  public UnityEngine.GameObject LuyenKhiCost;
  public UILabel LuyenKhiCanhGioiLabel;
  public UnityEngine.GameObject[] LuyenKhiCanhGioiGroup;
  public UIDraggablePanel dragPanel;
  private UIPanel LuyenKhiClipPanel;
  
  public UnityEngine.GameObject ChanNguyenItemRoot;
  public UnityEngine.GameObject ChanNguyenItemPrefab;
  public UILabel ChanNguyenCount;

  public UnityEngine.GameObject KhiHaiItemRoot;
  public UnityEngine.GameObject KhiHaiItemPrefab;
  public UnityEngine.GameObject LuyenKhiGroup;
  public UnityEngine.GameObject ChanNguyenGroup;
  public UnityEngine.GameObject KhiHaiGroup;
  public UnityEngine.GameObject gameFrame;
  private UIDraggablePanel KhaiHaiDragPanel;
  private UIPanel KhaiHaiDragClipPanel;
  /// <summary>
  /// The handlers below compare against this value and return early on a match, so it must stay in
  /// step with which group is visible.
  /// </summary>
  int m_iTab = 1; // 1: LuyenKhi, 2: ChanNguyen, 3: KhiHai
  /// <summary>
  /// Data index of the entry in itemList[0]; on tab 1 it moves in steps of 5, on tab 3 in steps of
  /// 1.
  /// </summary>
  int startItemGUI_Idx = 0; 
  int m_TotalChanKhi = 0;
  int m_LuyenKhiCanhGioi = 0;
  /// <summary>
  /// Updated only by Update while tab 1 is active; it picks the free or paid request type in
  /// OnLuyenKhiClick.
  /// </summary>
  bool m_isFreeLuyenKhi = false;
  /// <summary>
  /// Result read by VisualKetQua; set only in OnLuyenKhiSuccess before the coroutine starts.
  /// </summary>
  HTTPLuyenChanKhiResponse ketQuaLuyenKhi = null;

  /// <summary>
  /// Only stores the tab; for tabs 2 and 3 the matching OnSelect handler then returns before
  /// switching groups, because m_iTab already matches.
  /// </summary>
  public void SetTab(int tab) {
    m_iTab = tab;
  }

	/// <summary>
	/// Caches the clip panels that Update reads to decide when to recycle views.
	/// </summary>
	void Start () {
    KhaiHaiDragPanel = KhiHaiItemRoot.GetComponent<UIDraggablePanel>();
    KhaiHaiDragClipPanel = KhiHaiItemRoot.GetComponent<UIPanel>();
    LuyenKhiClipPanel = LuyenKhiItemRoot.GetComponent<UIPanel>();
  }
	
  void Awake() {
  }

	/// <summary>
	/// Each frame on tab 1 it refreshes the cooldown display and recycles grid rows; on tab 3 it
	/// recycles list items; tab 2 needs nothing per frame.
	/// </summary>
	void Update () {
    if (m_iTab == 1) {
      // A negative remainder means the cooldown has run out, so the next normal training is free
      // and the cost widget is hidden.
      System.TimeSpan time_left = HTTP.Instance.UserInfo.Data.GiaTriThoiGian.LuyenKhiTime - HTTP.Instance.UserInfo.GetServerTimeNow();
      if (time_left.TotalMilliseconds < 0.0) {
        if (NGUITools.GetActive(LuyenKhiCost)) {
          NGUITools.SetActive(LuyenKhiCost, false);
        }
        m_isFreeLuyenKhi = true;
      } else {
        if (!NGUITools.GetActive(LuyenKhiCost)) {
          NGUITools.SetActive(LuyenKhiCost, true);
        }
        LuyenKhiBacLabel.text = ConfigManager.GetBacLuyenKhi(HTTP.Instance.UserInfo.Data.GiaTriThoiGian.LuyenKhiType).ToString();
        // Hours are printed as a total, not wrapped at 24, so 26h 5m 3s shows as 26:05:03s.
        LuyenKhiTimerLabel.text = string.Format("{0}:{1}:{2}s", ((int)time_left.TotalHours).ToString("00"), time_left.Minutes.ToString("00"), time_left.Seconds.ToString("00"));
        m_isFreeLuyenKhi = false;
      }
      // Recycle check: if the bottom row's y is within 150 below the clip range y (for example
      // clip y -500 and last row -600 gives -100 > -150), move the top row to the bottom;
      // otherwise, if the top row comes within 150 above it, move the bottom row back up.
      if (itemList.Count > 0) {
        var clipcord = LuyenKhiClipPanel.clipRange;
        var lastItem = itemList[itemList.Count - 1];
        float last_y = lastItem.transform.localPosition.y;
        var firstItem = itemList[0];
        float first_y = firstItem.transform.localPosition.y;
        // At most one swap a frame, so a fast fling catches up over several frames.
        if (last_y - clipcord.y > -150) {
          LuyenKhiSwapDragListDown();
        }
        else if (first_y - clipcord.y < 150) {
          LuyenKhiSwapDragListUp();
        }
      }
    } else if(m_iTab == 3) {
      // Same check for the single-column list, with a 700 margin.
      if (itemList.Count > 0) {
        var clipcord = KhaiHaiDragClipPanel.clipRange;
        var lastItem = itemList[itemList.Count - 1];
        float last_y = lastItem.transform.localPosition.y;
        var firstItem = itemList[0];
        float first_y = firstItem.transform.localPosition.y;
        if (last_y - clipcord.y > -700) {
          SwapDragListDown();
        } else if (first_y - clipcord.y < 700) {
          SwapDragListUp();
        }
      }
    }
  }

  /// <summary>
  /// Moves the top view to the bottom of the list, 155 below the current last view, and shows the
  /// next data entry in it.
  /// </summary>
  public void SwapDragListDown() {
    int idx = startItemGUI_Idx + maxItemCount;
    // idx is the first entry not yet shown; stopping at the end keeps the pool from running past
    // the data.
    if (idx >= listChanKhiData.Count) return;
    var firstItemOffset = new UnityEngine.Vector3(0, 300, 0);
    var itemOffset = new UnityEngine.Vector3(0, -155, 0);
    ChanKhiItem currentFirstItem = itemList[0];
    ChanKhiItem currentLastItem = itemList[itemList.Count - 1];
    itemList.RemoveAt(0);
    itemList.Add(currentFirstItem);
    // The position is taken before the view is reused, from the old last view.
    currentFirstItem.transform.localPosition = currentLastItem.transform.localPosition + itemOffset;
    currentFirstItem.Set(listChanKhiData[idx]);
    startItemGUI_Idx++;
  }

  /// <summary>
  /// Reverse of SwapDragListDown: moves the bottom view to the top, 155 above the current first
  /// view, and fills it with the entry just before the window.
  /// </summary>
  public void SwapDragListUp() {
    if (startItemGUI_Idx == 0) return;
    startItemGUI_Idx--;
    int idx = startItemGUI_Idx;
    if (idx < 0) return;
    var firstItemOffset = new UnityEngine.Vector3(0, 300, 0);
    var itemOffset = new UnityEngine.Vector3(0, -155, 0);
    ChanKhiItem currentFirstItem = itemList[0];
    ChanKhiItem currentLastItem = itemList[itemList.Count - 1];
    itemList.RemoveAt(itemList.Count - 1);
    itemList.Insert(0, currentLastItem);
    // Subtracting the downward offset places it above the first view.
    currentLastItem.transform.localPosition = currentFirstItem.transform.localPosition - itemOffset;
    currentLastItem.Set(listChanKhiData[idx]);
  }

  /// <summary>
  /// Moves the top grid row under the bottom row and fills it with the next five entries. This
  /// relies on itemList holding whole rows in row-major order, which the 30-view builds in
  /// SyncWithNetworkData and GoToEndLuyenKhi provide.
  /// </summary>
  public void LuyenKhiSwapDragListDown() {
    int idx = startItemGUI_Idx + maxLuyenKhiCount;
    // Example with 42 entries from start 0: idx 30 fills 30 to 34 and start becomes 5, then 35 to
    // 39, then 40 and 41 with three slots hidden; at start 15, idx 45 returns.
    if (idx >= listChanKhiData.Count) return;
    var itemOffset = new UnityEngine.Vector3(0, -160, 0);

    ChanKhiItem currentTopItem = itemList[0];
    ChanKhiItem currentTopItem2 = itemList[1];
    ChanKhiItem currentTopItem3 = itemList[2];
    ChanKhiItem currentTopItem4 = itemList[3];
    ChanKhiItem currentTopItem5 = itemList[4];

    // Each top view is matched to the bottom view in the same column, so columns keep their x
    // position.
    ChanKhiItem currentLastItem = itemList[itemList.Count - 5];
    ChanKhiItem currentLastItem2 = itemList[itemList.Count - 4];
    ChanKhiItem currentLastItem3 = itemList[itemList.Count - 3];
    ChanKhiItem currentLastItem4 = itemList[itemList.Count - 2];
    ChanKhiItem currentLastItem5 = itemList[itemList.Count - 1];
    // After this rotation the moved row is at the end of itemList, so itemList stays in display
    // order.
    itemList.RemoveRange(0, 5);
    itemList.Add(currentTopItem);
    itemList.Add(currentTopItem2);
    itemList.Add(currentTopItem3);
    itemList.Add(currentTopItem4);
    itemList.Add(currentTopItem5);

    currentTopItem.transform.localPosition = currentLastItem.transform.localPosition + itemOffset;
    currentTopItem2.transform.localPosition = currentLastItem2.transform.localPosition + itemOffset;
    currentTopItem3.transform.localPosition = currentLastItem3.transform.localPosition + itemOffset;
    currentTopItem4.transform.localPosition = currentLastItem4.transform.localPosition + itemOffset;
    currentTopItem5.transform.localPosition = currentLastItem5.transform.localPosition + itemOffset;
    // startItemGUI_Idx moves before the fills below, which use idx computed from the old value.
    startItemGUI_Idx += 5;
    if (idx < listChanKhiData.Count) {
      currentTopItem.Set(listChanKhiData[idx]);
      NGUITools.SetActive(currentTopItem.gameObject, true);
    } else {
      NGUITools.SetActive(currentTopItem.gameObject, false);
    }
    // Slots past the end of the data are hidden rather than removed, so the pool keeps exactly 30
    // views and whole rows.
    if ((idx + 1) < listChanKhiData.Count) {
      currentTopItem2.Set(listChanKhiData[idx + 1]);
      NGUITools.SetActive(currentTopItem2.gameObject, true);
    } else {
      NGUITools.SetActive(currentTopItem2.gameObject, false);
    }
    if ((idx + 2) < listChanKhiData.Count) {
      currentTopItem3.Set(listChanKhiData[idx + 2]);
      NGUITools.SetActive(currentTopItem3.gameObject, true);
    } else {
      NGUITools.SetActive(currentTopItem3.gameObject, false);
    }
    if ((idx + 3) < listChanKhiData.Count) {
      currentTopItem4.Set(listChanKhiData[idx + 3]);
      NGUITools.SetActive(currentTopItem4.gameObject, true);
    } else {
      NGUITools.SetActive(currentTopItem4.gameObject, false);
    }
    if ((idx + 4) < listChanKhiData.Count) {
      currentTopItem5.Set(listChanKhiData[idx + 4]);
      NGUITools.SetActive(currentTopItem5.gameObject, true);
    } else {
      NGUITools.SetActive(currentTopItem5.gameObject, false);
    }
  }

  /// <summary>
  /// Moves the bottom grid row above the top row and fills it with the five entries just before the
  /// window.
  /// </summary>
  public void LuyenKhiSwapDragListUp() {
    // Below 5 there is no full row above the window.
    if (startItemGUI_Idx < 5) return;
    var itemOffset = new UnityEngine.Vector3(0, -160, 0);
    ChanKhiItem currentTopItem = itemList[0];
    ChanKhiItem currentTopItem2 = itemList[1];
    ChanKhiItem currentTopItem3 = itemList[2];
    ChanKhiItem currentTopItem4 = itemList[3];
    ChanKhiItem currentTopItem5 = itemList[4];

    ChanKhiItem currentLastItem = itemList[itemList.Count - 5];
    ChanKhiItem currentLastItem2 = itemList[itemList.Count - 4];
    ChanKhiItem currentLastItem3 = itemList[itemList.Count - 3];
    ChanKhiItem currentLastItem4 = itemList[itemList.Count - 2];
    ChanKhiItem currentLastItem5 = itemList[itemList.Count - 1];
    // The five views are inserted at 0 from last to first, which leaves them in column order at
    // the front.
    itemList.RemoveRange(itemList.Count - 5, 5);
    itemList.Insert(0, currentLastItem5);
    itemList.Insert(0, currentLastItem4);
    itemList.Insert(0, currentLastItem3);
    itemList.Insert(0, currentLastItem2);
    itemList.Insert(0, currentLastItem);

    currentLastItem.transform.localPosition = currentTopItem.transform.localPosition - itemOffset;
    currentLastItem2.transform.localPosition = currentTopItem2.transform.localPosition - itemOffset;
    currentLastItem3.transform.localPosition = currentTopItem3.transform.localPosition - itemOffset;
    currentLastItem4.transform.localPosition = currentTopItem4.transform.localPosition - itemOffset;
    currentLastItem5.transform.localPosition = currentTopItem5.transform.localPosition - itemOffset;
    startItemGUI_Idx -= 5;
    // These indices lie just below the old start, which never exceeds the data count, so all five
    // exist and are shown.
    currentLastItem.Set(listChanKhiData[startItemGUI_Idx]);
    currentLastItem2.Set(listChanKhiData[startItemGUI_Idx + 1]);
    currentLastItem3.Set(listChanKhiData[startItemGUI_Idx + 2]);
    currentLastItem4.Set(listChanKhiData[startItemGUI_Idx + 3]);
    currentLastItem5.Set(listChanKhiData[startItemGUI_Idx + 4]);
    NGUITools.SetActive(currentLastItem.gameObject, true);
    NGUITools.SetActive(currentLastItem2.gameObject, true);
    NGUITools.SetActive(currentLastItem3.gameObject, true);
    NGUITools.SetActive(currentLastItem4.gameObject, true);
    NGUITools.SetActive(currentLastItem5.gameObject, true);
  }

  /// <summary>
  /// Shows how many "VP_ChanNguyen" consumables the user holds, or 0 when there is no such entry.
  /// </summary>
  public void OnDoiChanNguyenSuccess() {
    int nguyenCount = 0;
    HTTPGetUserInfoResponse.vatphamtieuthu nguyenItem = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_ChanNguyen");
    if (nguyenItem != null) {
      nguyenCount = nguyenItem.Quantity;
    }
    ChanNguyenCount.text = nguyenCount.ToString();
  }

  /// <summary>
  /// The buttons are enabled and the groups toggled before the early return, so reselecting tab 1
  /// restores them even without a rebuild. This also re-enables buttons left disabled when
  /// VisualKetQua was stopped by leaving the tab.
  /// </summary>
  public void OnSelectLuyenKhiTab(bool isActive) {
    if (isActive == false) return;
    LuyenKhiBtn.isEnabled = true;
    LuyenKhi10Btn.isEnabled = true;
    LuyenKhiCaocapBtn.isEnabled = true;
    NGUITools.SetActive(LuyenKhiGroup, true);
    NGUITools.SetActive(ChanNguyenGroup, false);
    NGUITools.SetActive(KhiHaiGroup, false);
    if (m_iTab == 1) return;
    m_iTab = 1;
    SyncWithNetworkData();
  }
  
  /// <summary>
  /// Coroutines are stopped before the early return, which cuts VisualKetQua short when leaving tab
  /// 1; its final resync and button enable then do not run.
  /// </summary>
  public void OnSelectChanNguyenTab(bool isActive) {
    if (isActive == false) return;
    StopAllCoroutines();
    if (m_iTab == 2) return;
    m_iTab = 2;
    NGUITools.SetActive(LuyenKhiGroup, false);
    NGUITools.SetActive(ChanNguyenGroup, true);
    NGUITools.SetActive(KhiHaiGroup, false);
    SyncWithNetworkData();
  }
  
  /// <summary>
  /// Same pattern as the other tabs: stop any result animation, then switch groups and rebuild only
  /// on a real change.
  /// </summary>
  public void OnSelectKhiHaiTab(bool isActive) {
    if (isActive == false) return;
    StopAllCoroutines();
    if (m_iTab == 3) return;
    m_iTab = 3;
    NGUITools.SetActive(LuyenKhiGroup, false);
    NGUITools.SetActive(ChanNguyenGroup, false);
    NGUITools.SetActive(KhiHaiGroup, true);
    SyncWithNetworkData();
  }

  /// <summary>
  /// Rebuilds the tab 1 grid from the current listChanKhiData without reloading it, with the window
  /// scrolled to the last rows. OnLuyenKhiSuccess uses it so the grid shows the old list while
  /// VisualKetQua adds results after it.
  /// </summary>
  public void GoToEndLuyenKhi() {
    // Destroy is deferred by Unity, so removing children while iterating the transform is allowed
    // here.
    foreach (Transform child in LuyenKhiItemRoot.transform) {
      Destroy(child.gameObject);
    }
    itemList.Clear();
    startItemGUI_Idx = 0;
    int i = 0;
    var itemOffset = new UnityEngine.Vector3(0, -80, 0);
    int itemOffset_y = -160;
    // Column spacing scales with gameFrame's x scale, with 757 giving 140; a scale of 1000 gives
    // 184.9, truncated to 184.
    int itemOffset_x = (int)(140 * (gameFrame.transform.localScale.x / 757f));
    int total_count = listChanKhiData.Count;
    // The window starts five whole rows before the last full row: with 42 entries, 42/5 = 8, minus
    // 5 is 3, so it starts at 15 and shows 15 to 41, with 42 to 44 hidden; with 25 or fewer it
    // starts at 0.
    int nguyen_offset = total_count / 5;
    nguyen_offset -= 5;
    if (nguyen_offset < 0) {
      nguyen_offset = 0;
    }
    int start_idx = nguyen_offset * 5;
    startItemGUI_Idx = start_idx;
    int end_idx = start_idx + maxLuyenKhiCount;
    for (int k = start_idx; k < end_idx; k++) {
      // Integer division gives the row (step -160 from y -80); modulo minus 2 gives columns -2 to
      // 2 centred on x 0.
      float _y = itemOffset.y + (k - start_idx) / 5 * itemOffset_y;
      float _x = itemOffset.x + ((k - start_idx) % 5 - 2) * itemOffset_x;
      ChanKhiItem newItem = ((GameObject)Instantiate(LuyenKhiItemPrefab)).GetComponent<ChanKhiItem>();
      newItem.transform.parent = LuyenKhiItemRoot.transform;
      newItem.transform.localScale = new Vector3(1, 1, 1);
      newItem.transform.localPosition = new Vector3(_x, _y, -5);
      if (k < total_count) {
        newItem.Set(listChanKhiData[k]);
      } else {
        NGUITools.SetActive(newItem.gameObject, false);
      }
      itemList.Add(newItem);
    }
    dragPanel.ResetPosition();
  }

	/// <summary>
	/// Rebuilds the active tab from user and config data and also refreshes the AccountInfoGUI on
	/// this object, which must be present.
	/// </summary>
	public void SyncWithNetworkData () {
    AccountInfoGUI accGUI = this.gameObject.GetComponent<AccountInfoGUI>();
    accGUI.SyncWithNetworkData();
    if (m_iTab == 1) {
      foreach (Transform child in LuyenKhiItemRoot.transform) {
        Destroy(child.gameObject);
      }
      itemList.Clear();
      listChanKhiData.Clear();
      startItemGUI_Idx = 0;
      int i = 0;
      var itemOffset = new UnityEngine.Vector3(0, -80, 0);
      int itemOffset_y = -160;
      int itemOffset_x = (int)(140 * (gameFrame.transform.localScale.x / 757f));
      // Tab 1 keeps the server order of the orbs; only tab 3 sorts them.
      foreach (var item in HTTP.Instance.UserInfo.Data.Orb) {
        listChanKhiData.Add(item);
      }
      int total_count = listChanKhiData.Count;
      int nguyen_offset = total_count / 5;
      nguyen_offset -= 5;
      if (nguyen_offset < 0) {
        nguyen_offset = 0;
      }
      int start_idx = nguyen_offset * 5;
      startItemGUI_Idx = start_idx;
      int end_idx = start_idx + maxLuyenKhiCount;
      for (int k = start_idx; k < end_idx; k++) {
        float _y = itemOffset.y + (k - start_idx) / 5 * itemOffset_y;
        float _x = itemOffset.x + ((k - start_idx) % 5 - 2) * itemOffset_x;
        ChanKhiItem newItem = ((GameObject)Instantiate(LuyenKhiItemPrefab)).GetComponent<ChanKhiItem>();
        newItem.transform.parent = LuyenKhiItemRoot.transform;
        newItem.transform.localScale = new Vector3(1, 1, 1);
        newItem.transform.localPosition = new Vector3(_x, _y, -5);
        if (k < total_count) {
          newItem.Set(listChanKhiData[k]);
        } else {
          NGUITools.SetActive(newItem.gameObject, false);
        }
        itemList.Add(newItem);
      }
      dragPanel.ResetPosition();
      SetVisualCanhGioi(HTTP.Instance.UserInfo.Data.GiaTriThoiGian.LuyenKhiType);
    } else if (m_iTab == 2) {
      foreach (Transform child in ChanNguyenItemRoot.transform) {
        Destroy(child.gameObject);
      }
      int i = 0;
      var itemOffset = new UnityEngine.Vector3(0, 300, 0);
      var itemOffsetDelta = new UnityEngine.Vector3(0, -165, 0);
      // Tab 2 has no pooling: every config entry with GiaChanNguyen of 999 or less gets a view,
      // from y 300 down in steps of 165.
      foreach (var onechankhi in ConfigManager.instance.chanKhiCfgs) {
        if (onechankhi.Value.GiaChanNguyen > 999) {
          continue;
        }
        ChanKhiItem newItem = ((GameObject)Instantiate(ChanNguyenItemPrefab)).GetComponent<ChanKhiItem>();
        newItem.transform.parent = ChanNguyenItemRoot.transform;
        newItem.transform.localScale = new Vector3(1, 1, 1);
        newItem.transform.localPosition = itemOffset; itemOffset += itemOffsetDelta;
        newItem.Set(onechankhi.Value.CodeName, 1);
        i++;
      }
      OnDoiChanNguyenSuccess();
    } else if (m_iTab == 3) {
      foreach (Transform child in KhiHaiItemRoot.transform) {
        Destroy(child.gameObject);
      }
      itemList.Clear();
      listChanKhiData.Clear();
      startItemGUI_Idx = 0;
      var itemOffset = new UnityEngine.Vector3(0, 300, 0);
      var itemOffsetDelta = new UnityEngine.Vector3(0, -165, 0);
      int count = 0;
      foreach (var item in HTTP.Instance.UserInfo.Data.Orb) {
        listChanKhiData.Add(item);
      }
      // Sorts by ConfigManager.CompareChanKhi on name and level, so the order depends on that
      // comparer.
      listChanKhiData.Sort((x, y) => ConfigManager.instance.CompareChanKhi(x.Name, x.Level, y.Name, y.Level));
      foreach (var item in listChanKhiData) {
        ChanKhiItem newItem = ((GameObject)Instantiate(KhiHaiItemPrefab)).GetComponent<ChanKhiItem>();
        newItem.transform.parent = KhiHaiItemRoot.transform;
        newItem.transform.localScale = new Vector3(1, 1, 1);
        newItem.transform.localPosition = itemOffset; itemOffset += itemOffsetDelta;
        newItem.Set(item);
        itemList.Add(newItem);
        count++;
        // Only the first 15 entries get views; the rest are shown through SwapDragListDown.
        if (count >= maxItemCount) break;
      }
      UIDraggablePanel dp = KhiHaiItemRoot.GetComponent<UIDraggablePanel>();
      dp.ResetPosition();
    }
	}

  /// <summary>
  /// Handles a training result: stores it, blocks further requests until VisualKetQua finishes,
  /// lays out the old grid at its end, then animates the results into the following slots.
  /// </summary>
  public void OnLuyenKhiSuccess(HTTPLuyenChanKhiResponse response) {
    ketQuaLuyenKhi = response;
    LuyenKhiBtn.isEnabled = false;
    LuyenKhi10Btn.isEnabled = false;
    LuyenKhiCaocapBtn.isEnabled = false;
    AccountInfoGUI accGUI = this.gameObject.GetComponent<AccountInfoGUI>();
    accGUI.SyncWithNetworkData();
    GoToEndLuyenKhi();
    StartCoroutine(VisualKetQua());
  }

  /// <summary>
  /// Sets the realm label for values 0 to 4 and moves the five realm groups so the chosen one is
  /// centred at full size. Other values leave the label unchanged and shrink all five.
  /// </summary>
  public void SetVisualCanhGioi(int canhGioi) {
    switch(canhGioi) {
      case 0: LuyenKhiCanhGioiLabel.text = "Tâm Phù Khí Táo"; LuyenKhiCanhGioiLabel.color = new Color(0.5f, 0.5f, 0.5f); break;
      case 1: LuyenKhiCanhGioiLabel.text = "Tâm Bình Khí Hòa"; LuyenKhiCanhGioiLabel.color = new Color(0.7f, 0.95f, 0.5f); break;
      case 2: LuyenKhiCanhGioiLabel.text = "Tâm Tĩnh Như Thủy"; LuyenKhiCanhGioiLabel.color = new Color(0.4f, 0.91f, 0.96f); break;
      case 3: LuyenKhiCanhGioiLabel.text = "Tâm Vô Bàng Vụ"; LuyenKhiCanhGioiLabel.color = new Color(0.8f, 0.35f, 0.99f); break;
      case 4: LuyenKhiCanhGioiLabel.text = "Vật Ngã Lưỡng Vong"; LuyenKhiCanhGioiLabel.color = new Color(0.99f, 0.99f, 0f); break;
      default: break;
    }

    // The divisor keeps the farthest neighbour near x 250: 170/4 = 42 gives 4*42+80 = 248, 170/3 =
    // 56 gives 3*56+80 = 248, 170/2 = 85 gives 2*85+80 = 250.
    int _offsetSquare = 4;
    if (canhGioi == 0 || canhGioi == 4) {
      _offsetSquare = 4;
    }
    else if (canhGioi == 1 || canhGioi == 3) {
      _offsetSquare = 3;
    }
    else if (canhGioi == 2) {
      _offsetSquare = 2;
    }

    // LuyenKhiCanhGioiGroup needs at least five entries, each with a TweenPosition.
    for (int i = 0; i < 5; i++) {
      if (i != canhGioi) {
        int delta = (i - canhGioi);
        float scale = 0.6f;
        LuyenKhiCanhGioiGroup[i].transform.localScale = new Vector3(scale, scale, scale);
        int newX = delta * (170 / _offsetSquare); 
        if (delta > 0) newX += 80;
        if (delta < 0) newX -= 80;
        // Child tweeners of unselected groups are turned off, and only the position tween is
        // restarted by UITweener.Begin.
        var allTweener = LuyenKhiCanhGioiGroup[i].GetComponentsInChildren<UITweener>();
        foreach (var anim in allTweener) {
          anim.enabled = false;
        }
        TweenPosition twPos = LuyenKhiCanhGioiGroup[i].GetComponent<TweenPosition>();
        // Starting from the current position lets a new selection continue smoothly from a tween
        // that is still running.
        twPos.from = LuyenKhiCanhGioiGroup[i].transform.localPosition;
        twPos.to = new Vector3(newX, 0, 0);
        UITweener.Begin<TweenPosition>(twPos.gameObject, 0.3f);
      } else {
        var allTweener = LuyenKhiCanhGioiGroup[i].GetComponentsInChildren<UITweener>();
        foreach (var anim in allTweener) {
          anim.enabled = true;
        }
        LuyenKhiCanhGioiGroup[i].transform.localScale = new Vector3(1, 1, 1);
        TweenPosition twPos = LuyenKhiCanhGioiGroup[i].GetComponent<TweenPosition>();
        twPos.from = LuyenKhiCanhGioiGroup[i].transform.localPosition;
        twPos.to = new Vector3(0, 0, 0);
        UITweener.Begin<TweenPosition>(twPos.gameObject, 0.3f);
      } 
    }
  }

  /// <summary>
  /// Plays each training result into the grid one by one, then rebuilds tab 1 from user data and
  /// re-enables the buttons.
  /// </summary>
  public IEnumerator VisualKetQua() {
    // Read once, so ticking the box mid-animation has no effect until the next result.
    bool isBoquaHieuUng = boquaHieuUng.isChecked;
    if (!isBoquaHieuUng) {
      int total_count = listChanKhiData.Count;
      int nguyen_offset = total_count / 5;
      nguyen_offset -= 5;
      if (nguyen_offset < 0) {
        nguyen_offset = 0;
      }
      int start_idx = nguyen_offset * 5;
      // le_total is the count of entries in the window, which is also the slot just after the last
      // one; with 42 entries and start 15 it is 27, giving row 5, column 2, at x 0, y -880.
      int le_total = total_count - start_idx;
      float wait_time = 1.5f;
      // More than two results shorten each step from 1.5 to 0.5 seconds.
      if (ketQuaLuyenKhi.KetQua.Count > 2) wait_time = 0.5f;
      foreach (var kq in ketQuaLuyenKhi.KetQua) {
        int itemOffset_y = -160;
        int itemOffset_x = (int)(140 * (gameFrame.transform.localScale.x / 757f));
        var itemOffset = new UnityEngine.Vector3(0, -80, 0);
        float _y = itemOffset.y + le_total / 5 * itemOffset_y;
        float _x = itemOffset.x + ((le_total) % 5 - 2) * itemOffset_x;
        GameObject tongHopItem = (GameObject)Instantiate(LuyenKhiTongHopPrefab);
        tongHopItem.transform.parent = LuyenKhiItemRoot.transform;
        tongHopItem.transform.localScale = new Vector3(1, 1, 1);
        tongHopItem.transform.localPosition = new Vector3(_x, _y, -5);
        SetVisualCanhGioi(kq.LuyenCanhGioi);
        dragPanel.ResetPosition();
        yield return new WaitForSeconds(wait_time);
        Destroy(tongHopItem);
        // A result with an empty ChanKhiName adds no orb, so le_total stays put and the next
        // result reuses the same slot. These views are not in itemList, so recycling never moves
        // them, and the final rebuild destroys them.
        if (kq.ChanKhiName.Length > 0) {
          ChanKhiItem new_item = ((GameObject)Instantiate(LuyenKhiItemPrefab)).GetComponent<ChanKhiItem>();
          new_item.transform.parent = LuyenKhiItemRoot.transform;
          new_item.transform.localScale = new Vector3(1, 1, 1);
          new_item.transform.localPosition = new Vector3(_x, _y, -5);
          new_item.Set(kq.ChanKhiName, 1);
          le_total++;
        }
      }
    }
    // The grid is rebuilt from user data even when the animation was skipped.
    SyncWithNetworkData();
    SetVisualCanhGioi(HTTP.Instance.UserInfo.Data.GiaTriThoiGian.LuyenKhiType);
    // The panel is reset again once the frame has ended, after the rebuild's deferred Destroy
    // calls have taken effect.
    yield return new WaitForEndOfFrame();
    dragPanel.ResetPosition();
    LuyenKhiBtn.isEnabled = true;
    LuyenKhi10Btn.isEnabled = true;
    LuyenKhiCaocapBtn.isEnabled = true;
  }

  /// <summary>
  /// Re-enables the training buttons, in case a previous VisualKetQua was stopped by OnDeactive,
  /// and rebuilds the current tab.
  /// </summary>
  public override void OnActive() {
    base.OnActive();
    LuyenKhiBtn.isEnabled = true;
    LuyenKhi10Btn.isEnabled = true;
    LuyenKhiCaocapBtn.isEnabled = true;
    // Sets the relative drag position that ResetPosition uses for the grid panel.
    dragPanel.relativePositionOnReset = new Vector2(0, 1);
    this.SyncWithNetworkData();
  }

  /// <summary>
  /// Stops VisualKetQua; the buttons it leaves disabled are re-enabled by OnActive.
  /// </summary>
  public override void OnDeactive() {
    base.OnDeactive();
    this.StopAllCoroutines();
  }

  /// <summary>
  /// Sends NormalFree while the cooldown has run out, as last seen by Update on tab 1, and Normal
  /// otherwise.
  /// </summary>
  public void OnLuyenKhiClick() {
    HTTP.Instance.LuyenChanKhi(new HTTP.OnRequest(HTTP.Instance.WaitForLuyenChanKhi),
      (m_isFreeLuyenKhi) ? HTTPLuyenChanKhiRequest.LuyenChanKhiType.NormalFree
        : HTTPLuyenChanKhiRequest.LuyenChanKhiType.Normal);
  }

  public void OnLuyenKhi10Click() {
    HTTP.Instance.LuyenChanKhi(new HTTP.OnRequest(HTTP.Instance.WaitForLuyenChanKhi),
      HTTPLuyenChanKhiRequest.LuyenChanKhiType.Normal10x);
  }

  /// <summary>
  /// Sends the Caocap request type.
  /// </summary>
  public void OnLuyenKhi100Click() {
    HTTP.Instance.LuyenChanKhi(new HTTP.OnRequest(HTTP.Instance.WaitForLuyenChanKhi),
      HTTPLuyenChanKhiRequest.LuyenChanKhiType.Caocap);
  }

  /// <summary>
  /// Switches the active form to DanTranForm.
  /// </summary>
  public void OnSuDungClick() {
    GameManager.Instance.ActiveForm = FormName.DanTranForm;
  }
}
