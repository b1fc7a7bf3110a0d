/*
 * Server picker shown after login, driven by HTTP.Instance.LoginResponse. When it opens it picks a
 * default server from, in order: the id saved for the user, the user's played servers, a random
 * server whose Status is "new", or the highest server id. It shows that choice in the compact
 * view. The all-servers view lays out played servers first and then the rest in descending id
 * order, in a two-column grid. Connecting sends CheckUser with the chosen server's Url; on success
 * the id is saved, added to the user's list if it is new, and loading of user info starts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class SelectServerForm : BaseForm
{
    public GameObject selectServerGroup;
    public GameObject allServerGroup;
    public UILabel selectServer_ServerName;
    public GameObject AllItemRoot;
    public GameObject AllItemPrefab;
    public GameObject AllLabelPrefab;
    public UISprite[] tilingSprite;

    private float mDelayHideDranetec;
    
    public HTTPLoginResponse.ServerInfo SelectServerInfo;

    // Use this for initialization
    void Start()
    {
        
    }

    void Awake()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void OnActive()
    {
        base.OnActive();

        HTTPLoginResponse response = HTTP.Instance.LoginResponse;

        // Saved per user by OnLobbyLoginSuccess, under a key that includes the user name; -1 means
        // nothing is saved.
        int saveSelectServerId = PlayerPrefs.GetInt("SaveServerId" + HTTP.Instance.UserInfo.User, -1);
        int select_server_id = -1;
        if (saveSelectServerId > -1)
            select_server_id = saveSelectServerId;
        else
        {
            if (response.ListUserServer.Count > 0)
            {
                if (response.ListUserServer.Contains(saveSelectServerId))
                    select_server_id = saveSelectServerId;
                else
                    select_server_id = response.ListUserServer[0];
            }
        }
        
        // If nothing is chosen yet, pick at random among servers with Status "new"; Random.Range
        // with int bounds excludes the upper bound.
        if (select_server_id == -1)
        {
            List<HTTPLoginResponse.ServerInfo> newServers = new List<HTTPLoginResponse.ServerInfo>();
            foreach (HTTPLoginResponse.ServerInfo server in response.Servers)
            {
                if (server.Status == "new")
                    newServers.Add(server);
            }

            if (newServers.Count > 0)
            {
                int randomIdx = UnityEngine.Random.Range(0, newServers.Count);
                select_server_id = newServers[randomIdx].ServerID;
            }
        }

        HTTPLoginResponse.ServerInfo selectServer = response.Servers.Find(e => e.ServerID == select_server_id);
        // Reached when the chosen id matches no server, or when nothing was chosen. The shared
        // Servers list is then sorted in place by descending id and its first entry, the highest
        // id, is used.
        if (selectServer == null)
        {
            HTTP.Instance.LoginResponse.Servers.Sort((x, y) => { return CompareServer(y.ServerID, x.ServerID); });
            selectServer = HTTP.Instance.LoginResponse.Servers[0];
        }

        SelectServer(selectServer);

        NGUITools.SetActive(selectServerGroup, true);
        NGUITools.SetActive(allServerGroup, false);
    }

    /// <summary>
    /// Stores the choice read by the login handlers and shows it as "id - name", for example "12 -
    /// Name", then switches back to the compact view.
    /// </summary>
    public void SelectServer(HTTPLoginResponse.ServerInfo selectServer)
    {
        this.SelectServerInfo = selectServer;

        string serverName = string.Format("{0} - {1}", selectServer.ServerID, selectServer.Name);

        selectServer_ServerName.text = serverName;

        NGUITools.SetActive(selectServerGroup, true);
        NGUITools.SetActive(allServerGroup, false);
    }

    public override void OnDeactive()
    {
        base.OnDeactive();
    }

    public void OnLobbyLoginBtnClick()
    {
        HTTPLoginResponse response = HTTP.Instance.LoginResponse;
        // Nothing is sent without a selected server.
        if (SelectServerInfo == null)
        {
            Debug.LogError("Chua chon. server?");
            return;
        }

        HTTP.Instance.CheckUser(HTTP.Instance.WaitForCheckUser, SelectServerInfo.Url);
    }

    /// <summary>
    /// Compares ids in ascending order. Callers pass (y, x) to sort descending, so ids 3, 7, 5
    /// become 7, 5, 3.
    /// </summary>
    public int CompareServer(int id1, int id2)
    {
        if (id1 == id2)
            return 0;
        if (id1 > id2)
            return 1;
        return -1;
    }

    public void OnShowAllServerBtnClick()
    {
        NGUITools.SetActive(selectServerGroup, false);
        NGUITools.SetActive(allServerGroup, true);

        // Clears items left from an earlier opening; Unity's Destroy takes effect at the end of
        // the frame.
        foreach (Transform child in AllItemRoot.transform)
        {
            Destroy(child.gameObject);
        }

        List<int> loginedServers = HTTP.Instance.LoginResponse.ListUserServer;
        // The grid has two columns at x -160 and 160, with rows 120 apart; headers sit at x -280.
        Vector3 initPosition = new Vector3(-280, 250, -5);
        if (loginedServers.Count > 0)
        {
            UILabel lbLoginedServers = ((GameObject)Instantiate(AllLabelPrefab)).GetComponent<UILabel>();
            lbLoginedServers.transform.parent = AllItemRoot.transform;
            lbLoginedServers.transform.localScale = new Vector3(70, 70, 1);
            lbLoginedServers.transform.localPosition = initPosition;

            lbLoginedServers.text = "Máy chủ đã chơi";
            
            initPosition.Set(-160, 160, -5);;

            int i = 0;
            int j = 0;
            // j counts only placed items, so ids with no matching server leave no gap. Three
            // placed items land at (-160,160), (160,160) and (-160,40), leaving the cursor at
            // (160,40).
            for (i = 0; i < loginedServers.Count; i++)
            {
                int server_idx = loginedServers[i];
                HTTPLoginResponse.ServerInfo server = HTTP.Instance.LoginResponse.Servers.Find(e => e.ServerID == server_idx);
                if (server == null)
                    continue;

                SelectServerItem item = ((GameObject)Instantiate(AllItemPrefab)).GetComponent<SelectServerItem>();
                item.transform.parent = AllItemRoot.transform;
                item.transform.localScale = new Vector3(1, 1, 1);
                item.transform.localPosition = initPosition;
                item.Set(server);

                if (j % 2 == 0)
                {
                    initPosition += new Vector3(320, 0, 0);
                }
                else
                {
                    initPosition += new Vector3(0, -120, 0);
                    initPosition.x = -160;
                }
                j++;
            }

            // An odd count leaves a half-filled row, so move down one more row. In the three-item
            // case y becomes -80 and the next header sits 40 higher, at (-280,-40).
            if (j % 2 == 1)
                initPosition += new Vector3(0, -120, 0);

            initPosition.Set(-280, initPosition.y + 40, -5);
        }

        // With no played servers, this header stays at the starting position (-280,250).
        UILabel lb = ((GameObject)Instantiate(AllLabelPrefab)).GetComponent<UILabel>();
        lb.transform.parent = AllItemRoot.transform;
        lb.transform.localScale = new Vector3(70, 70, 1);
        lb.transform.localPosition = initPosition;

        lb.text = "Máy chủ chưa chơi";
        

        // Sorts the shared Servers list in place, which also changes its order for every other
        // reader.
        HTTP.Instance.LoginResponse.Servers.Sort((x, y) => { return CompareServer(y.ServerID, x.ServerID); });

        // The first unplayed item sits 90 below the header, in the left column.
        initPosition += new Vector3(0, -90, 0);
        initPosition.x = -160;
        int k = 0;
        for (int h = 0; h < HTTP.Instance.LoginResponse.Servers.Count; h++)
        {
            HTTPLoginResponse.ServerInfo server = HTTP.Instance.LoginResponse.Servers[h];
            if (loginedServers.Contains(server.ServerID))
                continue;

            SelectServerItem item = ((GameObject)Instantiate(AllItemPrefab)).GetComponent<SelectServerItem>();
            item.transform.parent = AllItemRoot.transform;
            item.transform.localScale = new Vector3(1, 1, 1);
            item.transform.localPosition = initPosition;
            item.Set(server);

            if (k % 2 == 0)
            {
                initPosition += new Vector3(320, 0, 0);
            }
            else
            {
                initPosition += new Vector3(0, -120, 0);
                initPosition.x = -160;
            }

            k++;
        }
    }

    public void OnLobbyLoginSuccess()
    {
        // Saves the id that OnActive reads back the next time this user opens the form.
        PlayerPrefs.SetInt("SaveServerId" + HTTP.Instance.UserInfo.User, SelectServerInfo.ServerID);
        // Only servers not yet in ListUserServer are reported through UserAppendServer.
        if (!HTTP.Instance.LoginResponse.ListUserServer.Contains(SelectServerInfo.ServerID))
        {
            HTTP.Instance.UserAppendServer(HTTP.Instance.WaitForUserAppendServer, SelectServerInfo.ServerID);
        }
        GameManager.Instance.LoadAllUserInfo(HTTP.Instance.WaitForGetUserInfo);
    }
}
