/*
 * Search form for adding friends. SearchFriend sends a TimBanBe request for a non-empty keyword,
 * and SyncWithNetworkData rebuilds the result list from HTTP.Instance.TimBanResponse. It also
 * shows the BangHuu count against the VIP limit. Awake binds every UIAnchor below the form,
 * including inactive ones, to the GameFrame widget, and Update resizes the search field's collider
 * to its sprite every frame.
 */
using UnityEngine;

public class ThemBanForm : BaseForm
{
    private AccountInfoGUI account_gui;

    public EGGUIList list;
    public UILabel soBangHuu;

    public UIInput searchKeyWord;

    public UnityEngine.Object friendInfoPrefab;

    public UIWidget GameFrame;

    public override void OnActive()
    {
        base.OnActive();
        SyncWithNetworkData();
    }

    public override void OnDeactive()
    {
        base.OnDeactive();
    }

    private void Update()
    {
		UISprite sprite = searchKeyWord.GetComponentInChildren<UISprite>();
        Vector3 size = sprite.transform.localScale;
		BoxCollider box = searchKeyWord.GetComponent<BoxCollider>();
        box.size = size;
        // Centre x is half the sprite's width, so the box spans rightward from the input's origin;
        // a z of -6 puts it in front of the field.
        box.center = new Vector3(size.x / 2, 0, -6);
    }

	private void Awake()
    {
        account_gui = this.GetComponent<AccountInfoGUI>();
        if (GameFrame == null)
        {
            // If the field is unassigned, the scene is searched for an object named GameFrame.
            UIWidget w = GameObject.Find("GameFrame").GetComponent<UIWidget>();
            SetGameFrame(w);
        }
        else
        {
            SetGameFrame(GameFrame);
        }
    }

    public void SetGameFrame(UIWidget gameFrame)
    {
        GameFrame = gameFrame;
        var anchors = this.GetComponentsInChildren<UIAnchor>(true);
        foreach (var a in anchors)
        {
            a.widgetContainer = gameFrame;
        }
    }

    public void SyncWithNetworkData()
    {
        if (account_gui != null)
        {
            account_gui.SyncWithNetworkData();
        }
        RefreshList(HTTP.Instance.TimBanResponse);
        
        if (soBangHuu != null)
        {
			// Only entries whose Status is BangHuu count; for example, 12 of them under a limit of
			// 20 shows 12/20.
			int count = HTTP.Instance.UserInfo.Data.BanBe.FindAll(e => e.Status == HTTPGetUserInfoResponse.banbe.FriendStatus.BangHuu).Count;
			int max = ConfigManager.GetMaxBangHuuByVip(HTTP.Instance.UserInfo.Data.Account.Vip);
			
			soBangHuu.text = string.Format("{0}/{1}", count, max);
        }
    }

    private void ClearList()
    {
        if (list != null)
        {
            // Children are collected first and destroyed afterwards, so the transform is not
            // changed while it is being iterated. DestroyImmediate removes them before new rows
            // are added and Reposition runs.
            var children = new System.Collections.Generic.List<GameObject>();
            foreach (Transform child in list.transform)
            {
                children.Add(child.gameObject);
            }
            children.ForEach(child => DestroyImmediate(child));
        }
    }

    public void RefreshList(HTTPTimBanBeResponse response)
    {
        ClearList();
		
		// A null response still clears the list, leaving the form empty.
		if (response == null)
		{
			return;
		}
        
		foreach (HTTPTimBanBeResponse.BanBeInfo banbeInfo in response.ListBanBe)
        {
            var go = Instantiate(friendInfoPrefab) as GameObject;
            if (go != null)
            {
                go.transform.parent = list.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localPosition = Vector3.zero;

                BanInfo friendInfo = go.GetComponent<BanInfo>();
                friendInfo.SetInfo(banbeInfo);
            }
        }
        list.Reposition();
    }

    private void OnBackBtnClick()
    {
        Gm.ActiveForm = FormName.BanBeForm;
    }

    public void SearchFriend(string keyWord)
    {
        if (string.IsNullOrEmpty(keyWord))
            return;

        // Results arrive through WaitForTimBanBe; the list is only rebuilt when
        // SyncWithNetworkData or RefreshList runs.
        HTTP.Instance.TimBanBe(HTTP.Instance.WaitForTimBanBe, keyWord);            
    }

    private void FindFriendBtnClick()
    {
        SearchFriend(this.searchKeyWord.text);
    }
}
