/*
 * Chat screen with three channels, each kept in its own scroll root: the general list, the
 * alliance list and the cross-server list. Each channel keeps a running row position and the
 * highest message Index already drawn. The Sync methods therefore append only newer messages from
 * the matching HTTP chat list and never redraw old ones. Update re-requests the current channel
 * every 10 seconds and counts down the cross-server send delay. OnActive clears all three roots
 * and their counters and requests the channels again. The tab handlers switch which root is
 * visible, and OnSendChatClick checks the item count and the delay before opening the send popup.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Globalization;

public class TroChuyenForm : BaseForm
{

    /// <summary>
    /// Current channel; OnEnable and OnActive may change it, and the tab handlers set it when
    /// switching.
    /// </summary>
    public ChatType chatType;

	public UICheckbox allButton;
    public UICheckbox lienMinhButton;
    public UICheckbox lienSVButton;
    public GameObject loaSprite;

	public GameObject ItemRoot;
    public GameObject ItemRootLienMinh;
    public GameObject ItemRootLienSV;
	public GameObject ItemPrefab;
	
	public UILabel loaLabel;

    /// <summary>
    /// Where the next row of each channel goes; each new row moves it down by that row's height.
    /// </summary>
    Vector3 itemPos = new Vector3(0, 300, 0);
    Vector3 itemPosLienMinh = new Vector3(0, 300, 0);
    Vector3 itemPosLienSV = new Vector3(0, 300, 0);

    /// <summary>
    /// Highest message Index drawn per channel; 0 means nothing drawn, so every message with a
    /// positive Index is added.
    /// </summary>
    int lastChatIdx = 0;
    int lastChatLienMinhIdx = 0;
    int lastChatLienSVIdx = 0;

	float lastTimeRequestUpdate = 0;
    /// <summary>
    /// Seconds left before another cross-server message may be sent; Update lowers it each frame
    /// while it is positive, so it can end slightly below zero.
    /// </summary>
    float m_delayTimeChatLienSV = 0;
    public float DelayTimeChatLienSV
    {
        get { return m_delayTimeChatLienSV; }
        set { m_delayTimeChatLienSV = value; }
    }

    /// <summary>
    /// Tab handlers ignore calls made before Start has run.
    /// </summary>
    bool started;

	// Use this for initialization
	void Start () {
        started = true;

        // started is already true here, so the handler for the stored channel runs its full
        // switch, still only if that tab's checkbox is checked.
        if (chatType == ChatType.LienMinh)
        {
            OnSelectLienMinhTab();
        }
        else if (chatType == ChatType.All)
        {
            OnSelectAllTab();
        }
        else if (chatType == ChatType.LienServer)
        {
            OnSelectLienSVTab();
        }
	}
	
	void Awake () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Polls only the current channel; the other channels are not requested here.
		if (Time.time - lastTimeRequestUpdate > 10f)
		{
            if (chatType == ChatType.All)
            {
			    HTTP.Instance.ChatGet(HTTP.Instance.WaitForChatGet, false);
            }
            else if (chatType == ChatType.LienMinh)
            {
                HTTP.Instance.ChatGetLienMinh(HTTP.Instance.WaitForChatGetLienMinh, false);
            }
            else if (chatType == ChatType.LienServer)
            {
                HTTP.Instance.ChatGetLienSv(HTTP.Instance.WaitForChatLienSv, false);
            }
			lastTimeRequestUpdate = Time.time;
		}
        if (m_delayTimeChatLienSV > 0)
        {
            m_delayTimeChatLienSV -= Time.deltaTime;
        }
	}

    void OnEnable()
    {
        // Having an alliance means alliance data exists with a non-zero Status. Without one, the
        // alliance tab is hidden and a stored alliance channel falls back to general.
        bool isCoLienMinh = HTTP.Instance.UserInfo.GetLienMinhData() != null && HTTP.Instance.UserInfo.GetLienMinhData().Status != 0;
        if (!isCoLienMinh && chatType == ChatType.LienMinh)
        {
            chatType = ChatType.All;
        }
        lienMinhButton.gameObject.SetActive(isCoLienMinh);
    }

    public override void OnActive()
    {
        base.OnActive();

        if (chatType == ChatType.LienMinh && HTTP.Instance.UserInfo.GetLienMinhData().Status == 0)
        {
            chatType = ChatType.All;
        }

        // Checkboxes are set from chatType so the checked tab matches the channel.
        allButton.isChecked = chatType == ChatType.All;
        lienMinhButton.isChecked = chatType == ChatType.LienMinh;
        lienSVButton.isChecked = chatType == ChatType.LienServer;

        // Clearing every root together with the indices and positions below makes the next sync of
        // each channel redraw its whole list from y 300.
        foreach (Transform child in ItemRoot.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        foreach (Transform child in ItemRootLienMinh.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        foreach (Transform child in ItemRootLienSV.transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        lastChatIdx = 0;
        lastChatLienMinhIdx = 0;
        lastChatLienSVIdx = 0;
        itemPos.y = 300;
        itemPosLienMinh.y = 300;
        itemPosLienSV.y = 300;

        // loaLabel shows the quantity of VP_Loa, or 0 when the player has none; OnSendChatClick
        // reads the count back from this label.
        var itemData = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_Loa");
        if (itemData != null)
        {
            loaLabel.text = itemData.Quantity.ToString();
        }
        else
        {
            loaLabel.text = "0";
        }

        // The indices were just reset to 0, so these checks always request the general and
        // cross-server lists. The alliance list is requested when the player is in an alliance or
        // on that tab.
        if (chatType == ChatType.All || lastChatIdx == 0)
        {
            HTTP.Instance.ChatGet(HTTP.Instance.WaitForChatGet, true);
        }
        if (chatType == ChatType.LienMinh || (lastChatLienMinhIdx == 0 && HTTP.Instance.UserInfo.GetLienMinhData() != null && HTTP.Instance.UserInfo.GetLienMinhData().Status != 0))
        {
            HTTP.Instance.ChatGetLienMinh(HTTP.Instance.WaitForChatGetLienMinh, true);
        }
        if (chatType == ChatType.LienServer || lastChatLienSVIdx == 0)
        {
            HTTP.Instance.ChatGetLienSv(HTTP.Instance.WaitForChatLienSv, true);
        }

		// Restarts the 10 second poll timer so Update does not repeat these requests at once.
		lastTimeRequestUpdate = Time.time;
    }

    public override void OnDeactive()
    {
        base.OnDeactive();
    }

    public void SyncLienSVWithNetworkData()
    {
        // The -155 y is overwritten by each row's height before use.
        Vector3 itemDeltaPosition = new Vector3(0, -155, 0);
        int tempLastChatIdx = lastChatLienSVIdx;
        bool firstNewChat = false;
        foreach (HTTPChatUnit chat in HTTP.Instance.LienSVChatList)
        {
            if (chat.Index > lastChatLienSVIdx)
            {
                firstNewChat = true;
                GameObject newGo = GameObject.Instantiate(ItemPrefab) as GameObject;
                TroTruyenItem newItem = newGo.GetComponent<TroTruyenItem>();
                newItem.transform.parent = ItemRootLienSV.transform;
                newItem.transform.localScale = new Vector3(1, 1, 1);
                newItem.transform.localPosition = itemPosLienSV;

                // A SendTime of 5 characters or fewer gets this large age instead of being parsed.
                // Longer strings are parsed with en-US rules, and an unparsable one makes
                // Convert.ToDateTime throw FormatException out of this method.
                int publishTimeSecond = 10000000;
                if (chat.SendTime.Length > 5)
                {
                    Debug.Log(chat.SendTime);
                    DateTime sendTime = Convert.ToDateTime(chat.SendTime, new CultureInfo("en-US"));
                    TimeSpan distance = HTTP.Instance.UserInfo.GetServerTimeNow() - sendTime;
                    publishTimeSecond = (int)distance.TotalSeconds;
                }
                // Set returns the row's height, which moves the next position down; a row of
                // height 120 at y 300 puts the next row at 180.
                int deltaY = newItem.Set(chat.DisplayName, chat.Vip, chat.Content, publishTimeSecond);

                itemDeltaPosition.y = -deltaY;
                itemPosLienSV += itemDeltaPosition;

                // The new highest Index is stored only after the loop, so every message above the
                // old value is drawn even if the list is not sorted by Index.
                if (tempLastChatIdx < chat.Index)
                {
                    tempLastChatIdx = chat.Index;
                }
            }
        }

        // The panel is reset only when rows were added, so a poll with nothing new leaves the
        // scroll position alone.
        if (firstNewChat)
        {
            UIDraggablePanel dragPanel = ItemRootLienSV.GetComponent<UIDraggablePanel>();
            dragPanel.ResetPosition();
        }

        lastChatLienSVIdx = tempLastChatIdx;

        var itemData = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_Loa");
        if (itemData != null)
        {
            loaLabel.text = itemData.Quantity.ToString();
        }
        else
        {
            loaLabel.text = "0";
        }
    }

    /// <summary>
    /// Works like SyncLienSVWithNetworkData for the alliance list and root, but does not update the
    /// item label.
    /// </summary>
    public void SyncLienMinhWithNetworkData()
    {
        Vector3 itemDeltaPosition = new Vector3(0, -155, 0);
        int tempLastChatIdx = lastChatLienMinhIdx;
        bool firstNewChat = false;
        foreach (HTTPChatUnit chat in HTTP.Instance.LienMinhChatList)
        {
            if (chat.Index > lastChatLienMinhIdx)
            {
                firstNewChat = true;
                GameObject newGo = GameObject.Instantiate(ItemPrefab) as GameObject;
                TroTruyenItem newItem = newGo.GetComponent<TroTruyenItem>();
                newItem.transform.parent = ItemRootLienMinh.transform;
                newItem.transform.localScale = new Vector3(1, 1, 1);
                newItem.transform.localPosition = itemPosLienMinh;

                int publishTimeSecond = 10000000;
                if (chat.SendTime.Length > 5)
                {
                    Debug.Log(chat.SendTime);
                    DateTime sendTime = Convert.ToDateTime(chat.SendTime, new CultureInfo("en-US"));
                    TimeSpan distance = HTTP.Instance.UserInfo.GetServerTimeNow() - sendTime;
                    publishTimeSecond = (int)distance.TotalSeconds;
                }
                int deltaY = newItem.Set(chat.DisplayName, chat.Vip, chat.Content, publishTimeSecond);

                itemDeltaPosition.y = -deltaY;
                itemPosLienMinh += itemDeltaPosition;

                if (tempLastChatIdx < chat.Index)
                {
                    tempLastChatIdx = chat.Index;
                }
            }
        }

        if (firstNewChat)
        {
            UIDraggablePanel dragPanel = ItemRootLienMinh.GetComponent<UIDraggablePanel>();
            dragPanel.ResetPosition();
        }

        lastChatLienMinhIdx = tempLastChatIdx;
    }

    /// <summary>
    /// For the general channel, also refreshes the account info GUI on this object, then appends
    /// rows as the other sync methods do and updates the item label.
    /// </summary>
    public void SyncWithNetworkData()
    {
        AccountInfoGUI charInfoGUI = gameObject.GetComponent<AccountInfoGUI>();
        charInfoGUI.SyncWithNetworkData();

        Vector3 itemDeltaPosition = new Vector3(0, -155, 0);
        int tempLastChatIdx = lastChatIdx;
        bool firstNewChat = false;
        foreach (HTTPChatUnit chat in HTTP.Instance.ChatList)
        {
            if (chat.Index > lastChatIdx)
            {
                firstNewChat = true;
                GameObject newGo = GameObject.Instantiate(ItemPrefab) as GameObject;
                TroTruyenItem newItem = newGo.GetComponent<TroTruyenItem>();
                newItem.transform.parent = ItemRoot.transform;
                newItem.transform.localScale = new Vector3(1, 1, 1);
                newItem.transform.localPosition = itemPos;

                int publishTimeSecond = 10000000;
                if (chat.SendTime.Length > 5)
                {
                    Debug.Log(chat.SendTime);
                    DateTime sendTime = Convert.ToDateTime(chat.SendTime, new CultureInfo("en-US"));
                    TimeSpan distance = HTTP.Instance.UserInfo.GetServerTimeNow() - sendTime;
                    publishTimeSecond = (int)distance.TotalSeconds;
                }
                int deltaY = newItem.Set(chat.DisplayName, chat.Vip, chat.Content, publishTimeSecond);

                itemDeltaPosition.y = -deltaY;
                itemPos += itemDeltaPosition;

                if (tempLastChatIdx < chat.Index)
                {
                    tempLastChatIdx = chat.Index;
                }
            }
        }

        if (firstNewChat)
        {
            UIDraggablePanel dragPanel = ItemRoot.GetComponent<UIDraggablePanel>();
            dragPanel.ResetPosition();
        }

        lastChatIdx = tempLastChatIdx;

        var itemData = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_Loa");
        if (itemData != null)
        {
            loaLabel.text = itemData.Quantity.ToString();
        }
        else
        {
            loaLabel.text = "0";
        }
    }

    /// <summary>
    /// General and cross-server messages need at least one VP_Loa, counted from the loaLabel text;
    /// cross-server messages also wait for the delay to run out. Alliance messages skip both
    /// checks.
    /// </summary>
    public void OnSendChatClick()
    {
        if (chatType == ChatType.All)
        {
            int loaQuantity = int.Parse(loaLabel.text);
            if (loaQuantity <= 0)
            {
                MessagePopup.Create(string.Format("Không có {0}", ConfigManager.instance.vatPhamTieuThuCfgs["VP_Loa"].TenHienThi));
                return;
            }
        }
        else if (chatType == ChatType.LienServer)
        {
            int loaQuantity = int.Parse(loaLabel.text);
            if (loaQuantity <= 0)
            {
                MessagePopup.Create(string.Format("Không có {0}", ConfigManager.instance.vatPhamTieuThuCfgs["VP_Loa"].TenHienThi));
                return;
            }
            else
            {
                if (m_delayTimeChatLienSV > 0)
                {
                    // The remaining delay is cut to whole seconds, so 4.7 shows as 4.
                    MessagePopup.Create("Có thể chát tiếp sau " + ((int)m_delayTimeChatLienSV) + " giây");
                    return;
                }
            }
        }
        ChatSendPopup.Create(chatType);
    }

    /// <summary>
    /// Drops uncheck callbacks and calls made before Start. It then refuses the tab with a message
    /// when there is no alliance data or Status is 0.
    /// </summary>
    public void OnSelectLienMinhTab()
    {
        if (!lienMinhButton.isChecked)
        {
            return;
        }
        if (!started)
        {
            return;
        }

        if (HTTP.Instance.UserInfo.GetLienMinhData() == null)
        {
            MessagePopup.Create("Tính năng Liên Minh sẽ được mở trong phiên bản sắp tới");
            return;
        }
        else
        {
            if (HTTP.Instance.UserInfo.GetLienMinhData().Status == 0)
            {
                MessagePopup.Create("Chưởng môn chưa gia nhập liên minh nào");
                return;
            }
        }



        // Only the alliance root stays active; Refresh redraws its panel.
        if (!ItemRootLienMinh.activeSelf)
        {
            ItemRootLienMinh.SetActive(true);
        }
        ItemRoot.SetActive(false);
        ItemRootLienSV.SetActive(false);
        ItemRootLienMinh.GetComponent<UIPanel>().Refresh();

        chatType = ChatType.LienMinh;
        // chatType is LienMinh here, so the item icon and count are hidden on the alliance
        // channel.
        loaSprite.gameObject.SetActive(chatType == ChatType.All);
        loaLabel.gameObject.SetActive(chatType == ChatType.All);

        UIDraggablePanel dragPanel = ItemRootLienMinh.GetComponent<UIDraggablePanel>();
        dragPanel.ResetPosition();
    }

    /// <summary>
    /// Unlike the other tabs, the root switch runs before the started check, so before Start the
    /// general root is shown even though chatType is left unchanged.
    /// </summary>
    public void OnSelectAllTab()
    {
        if (!allButton.isChecked)
        {
            return;
        }
        
        if (!ItemRoot.activeSelf)
        {
            ItemRoot.SetActive(true);
        }
        ItemRootLienMinh.SetActive(false);
        ItemRootLienSV.SetActive(false);
        ItemRoot.GetComponent<UIPanel>().Refresh();

        if (!started)
        {
            return;
        }

        chatType = ChatType.All;
        loaSprite.gameObject.SetActive(chatType == ChatType.All);
        loaLabel.gameObject.SetActive(chatType == ChatType.All);

        UIDraggablePanel dragPanel = ItemRoot.GetComponent<UIDraggablePanel>();
        dragPanel.ResetPosition();
    }

    public void OnSelectLienSVTab()
    {
        if (!lienSVButton.isChecked)
        {
            return;
        }

        if (!started)
        {
            return;
        }

        if (!ItemRootLienSV.activeSelf)
        {
            ItemRootLienSV.SetActive(true);
        }
        ItemRoot.SetActive(false);
        ItemRootLienMinh.SetActive(false);
        ItemRootLienSV.GetComponent<UIPanel>().Refresh();

        chatType = ChatType.LienServer;
        // The item icon and count stay visible on the cross-server tab, whose sends also check the
        // item count.
        loaSprite.gameObject.SetActive(chatType == ChatType.LienServer);
        loaLabel.gameObject.SetActive(chatType == ChatType.LienServer);

        UIDraggablePanel dragPanel = ItemRootLienSV.GetComponent<UIDraggablePanel>();
        dragPanel.ResetPosition();
    }
}
