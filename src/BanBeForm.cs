/*
 * Lists the player's friend records under three tabs (BangHuu, CuuDich, ChuY) and shows how many
 * BangHuu friends there are against the VIP-based limit. A tab checkbox's state change clears the
 * list, creates one friendInfoPrefab row per matching record, passes a tab code of 1, 2 or 3 to
 * FriendInfo.SetInfo, then repositions the rows. Awake wires the tab handlers and points every
 * child UIAnchor at a shared GameFrame widget. SyncWithNetworkData refreshes only the header and
 * count; rows change only through the tabs or RefreshList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BanBeForm : BaseForm {

    /// <summary>
    /// Sprite names swapped onto each tab's child UISprite to mark it checked or unchecked.
    /// </summary>
    private const string activeTabSpriteName = "tab_20";
    private const string deactiveTabSpriteName = "tab_18";
    private AccountInfoGUI account_gui;

    public UICheckbox tabBangHuu;
    public UICheckbox tabCuuDich;
    public UICheckbox tabChuY;
    public EGGUIList list;
    public UILabel soBangHuu;
    public Object friendInfoPrefab;

    public UIWidget GameFrame;

    /// <summary>
    /// Wires the three tab handlers. If GameFrame isn't assigned, a scene object named "GameFrame"
    /// is used instead.
    /// </summary>
    void Awake()
    {
        account_gui = GetComponent<AccountInfoGUI>();
        if (tabBangHuu != null)
        {
            tabBangHuu.onStateChange = this.OnTabBangHuuActivate;
        }
        if (tabCuuDich != null)
        {
            tabCuuDich.onStateChange = this.OnTabCuuDichActivate;
        }
        if (tabChuY != null)
        {
            tabChuY.onStateChange = this.OnTabChuYActivate;
        }

        if (GameFrame == null)
        {
            UIWidget gameFrame = GameObject.Find("GameFrame").GetComponent<UIWidget>();
            SetGameFrame(gameFrame);
        }
        else
        {
            SetGameFrame(GameFrame);
        }
    }

    /// <summary>
    /// Inactive children are included (true), so anchors in hidden panels also follow the frame.
    /// </summary>
    public void SetGameFrame(UIWidget gameFrame)
    {
        GameFrame = gameFrame;

        UIAnchor[] anchors = GetComponentsInChildren<UIAnchor>(true);

        foreach (UIAnchor anchor in anchors)
        {
            anchor.widgetContainer = gameFrame;
        }
    }



    public override void OnActive()
    {
        base.OnActive();
        SyncWithNetworkData();
    }

    public override void OnDeactive()
    {
        base.OnDeactive();
    }

    /// <summary>
    /// Children are first gathered into a separate list so that destroying them doesn't change the
    /// transform while it is being enumerated. DestroyImmediate removes them before new rows are
    /// added and Reposition runs.
    /// </summary>
    private void ClearList()
    {
        if (list != null)
        {
            List<GameObject> childlList = new List<GameObject>();

            IEnumerator item = list.transform.GetEnumerator();
            while (item.MoveNext())
            {
                Transform child = (Transform)item.Current;
                childlList.Add(child.gameObject);
            }

            childlList.ForEach((child) => GameObject.DestroyImmediate(child));
        }
    }

    /// <summary>
    /// Updates the account header and the friend count only; the rows are left as they are.
    /// </summary>
    public void SyncWithNetworkData()
    {
        if (account_gui != null)
        {
            account_gui.SyncWithNetworkData();
        }


        if (soBangHuu != null)
        {
            // Only BangHuu status counts; 12 such records with a limit of 30 show "12/30".
            int BangHuuCount = HTTP.Instance.UserInfo.Data.BanBe.FindAll(e => e.Status == HTTPGetUserInfoResponse.banbe.FriendStatus.BangHuu).Count;
            int maxBangHuu = ConfigManager.GetMaxBangHuuByVip(HTTP.Instance.UserInfo.Data.Account.Vip);
            soBangHuu.text = string.Format("{0}/{1}", BangHuuCount, maxBangHuu);
        }

    }

    /// <summary>
    /// Tabs are checked in order (BangHuu, ChuY, CuuDich) and the first checked one is rebuilt; if
    /// none is checked, nothing happens.
    /// </summary>
    public void RefreshList()
    {
        if (tabBangHuu.isChecked == true)
        {
            RefreshBangHuuList();
        }
        else
            if (tabChuY.isChecked == true)
            {
                RefreshChuYList();
            }
            else
                if (tabCuuDich.isChecked == true)
                {
                    RefreshCuuDichList();
                }
    }

    /// <summary>
    /// Includes confirmed friends and records still waiting for confirmation, with tab code 1.
    /// </summary>
    public void RefreshBangHuuList()
    {
        ClearList();

        // The list is cleared before this check, so missing user data leaves it empty.
        if (HTTP.Instance == null
                || HTTP.Instance.UserInfo == null
                || HTTP.Instance.UserInfo.Data == null)
        {
            return;
        }

        List<HTTPGetUserInfoResponse.banbe> banbeList = HTTP.Instance.UserInfo.Data.BanBe;

        foreach (HTTPGetUserInfoResponse.banbe banbe in banbeList)
        {
            if (banbe.IsFriend() == true
                 || banbe.IsWaitingForConfirmFriend() == true)
            {
                // Each row is parented under the list, and its local scale, rotation and position
                // are reset so it starts neutral; Reposition then lays the rows out.
                GameObject go = Instantiate(friendInfoPrefab) as GameObject;
                if (go != null)
                {
                    go.transform.parent = list.transform;
                    go.transform.localScale = Vector3.one;
                    go.transform.localRotation = Quaternion.identity;
                    go.transform.localPosition = Vector3.zero;

                    FriendInfo friend = go.GetComponent<FriendInfo>();
                    friend.SetInfo(banbe, 1);
                }
            }
        }

        list.Reposition();
    }

    public void RefreshCuuDichList()
    {
        ClearList();
        if (HTTP.Instance == null
                || HTTP.Instance.UserInfo == null
                || HTTP.Instance.UserInfo.Data == null)
        {
            return;
        }


        List<HTTPGetUserInfoResponse.banbe> banbeList = HTTP.Instance.UserInfo.Data.BanBe;

        foreach (HTTPGetUserInfoResponse.banbe banbe in banbeList)
        {
            // Every record whose Status is not BangHuu is shown, with tab code 2.
            if (banbe.Status != HTTPGetUserInfoResponse.banbe.FriendStatus.BangHuu)
            {
                GameObject go = Instantiate(friendInfoPrefab) as GameObject;
                if (go != null)
                {
                    go.transform.parent = list.transform;
                    go.transform.localScale = Vector3.one;
                    go.transform.localRotation = Quaternion.identity;
                    go.transform.localPosition = Vector3.zero;

                    FriendInfo friend = go.GetComponent<FriendInfo>();
                    friend.SetInfo(banbe, 2);
                }
            }
        }

        list.Reposition();
    }

    public void RefreshChuYList()
    {
        ClearList();
        if (HTTP.Instance == null
              || HTTP.Instance.UserInfo == null
              || HTTP.Instance.UserInfo.Data == null)
        {
            return;
        }


        List<HTTPGetUserInfoResponse.banbe> banbeList = HTTP.Instance.UserInfo.Data.BanBe;

        foreach (HTTPGetUserInfoResponse.banbe banbe in banbeList)
        {
            // Records with a nonzero ChuY are shown, with tab code 3.
            if (banbe.ChuY != 0)
            {
                GameObject go = Instantiate(friendInfoPrefab) as GameObject;
                if (go != null)
                {
                    go.transform.parent = list.transform;
                    go.transform.localScale = Vector3.one;
                    go.transform.localRotation = Quaternion.identity;
                    go.transform.localPosition = Vector3.zero;

                    FriendInfo friend = go.GetComponent<FriendInfo>();
                    friend.SetInfo(banbe, 3);
                }
            }
        }

        list.Reposition();
    }

    /// <summary>
    /// The list is rebuilt only on activation, but the sprite is set on both activation and
    /// deactivation, so only the checked tab shows the active sprite.
    /// </summary>
    private void OnTabBangHuuActivate(bool isActive)
    {
        if (isActive == true)
        {
            this.RefreshBangHuuList();
        }
        if (tabBangHuu != null)
        {
            tabBangHuu.GetComponentInChildren<UISprite>().spriteName = isActive ? activeTabSpriteName : deactiveTabSpriteName;
        }
    }

    private void OnTabCuuDichActivate(bool isActive)
    {
        if (isActive == true)
        {
            this.RefreshCuuDichList();
        }
        if (tabCuuDich != null)
        {
            tabCuuDich.GetComponentInChildren<UISprite>().spriteName = isActive ? activeTabSpriteName : deactiveTabSpriteName;
        }
    }

    private void OnTabChuYActivate(bool isActive)
    {
        if (isActive == true)
        {
            this.RefreshChuYList();
        }
        if (tabChuY != null)
        {
            tabChuY.GetComponentInChildren<UISprite>().spriteName = isActive ? activeTabSpriteName : deactiveTabSpriteName;
        }
    }

    /// <summary>
    /// Switches to ThemBanForm, then starts a search using the player's level as text.
    /// </summary>
    void OnThemBanBtnClick()
    {
        Gm.ActiveForm = FormName.ThemBanForm;
        ThemBanForm themban = Gm.FormDictionary[FormName.ThemBanForm] as ThemBanForm;
        themban.SearchFriend(HTTP.Instance.UserInfo.Data.Account.Level.ToString());
    }
}
