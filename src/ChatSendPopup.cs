/*
 * Collects one line of text and, when OK is pressed, routes it by ChatType to the matching server
 * request or page action. Create records the chat type. OnOkClick checks the input for that type,
 * and may report a problem through MessagePopup and stay open; otherwise it closes the popup after
 * dispatching. For VanTieu, both sending and closing bring LuyenCongForm back to its VanTieu page.
 */
using UnityEngine;

public class ChatSendPopup : MonoBehaviour
{
    /// <summary>
    /// Set once by Create and read by both click handlers.
    /// </summary>
    private ChatType chatType;
    [SerializeField] public UIInput contentInput;
    /// <summary>
    /// Cooldown in seconds written into TroChuyenForm.DelayTimeChatLienSV after each LienServer
    /// message. The form holds the countdown, so it outlives this popup.
    /// </summary>
    private const float DELAY_CHAT_LIENSV = 10f;
    #region MonoBehaviour functions
    public static ChatSendPopup instance = null;
    void Start()
    {
    }
    void Update()
    {
    }
    #endregion
    #region OnClick
    public static void Release()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
            instance = null;
        }
    }
    void OnCloseClick()
    {
        if (chatType == ChatType.VanTieu)
        {
            LuyenCongForm form = GameManager.Instance.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
            if (form != null)
            {
                form.GoToVanTieuPage();
            }
        }
        Release();
    }
    #endregion

    public static void Create(ChatType chatType)
    {
        Release();
        instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/ChatSendPopup"))).GetComponent<ChatSendPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        instance.transform.localPosition = new Vector3(0.0f, 0.0f, -50.0f);
        instance.chatType = chatType;
    }
    /// <summary>
    /// The TinTuc and LienMinh checks are separate ifs, while VanTieu starts an if/else-if chain
    /// over the remaining types. TinTuc sends without an empty-text check. Any early return leaves
    /// the popup open so the player can edit the text, and every path that reaches the end closes
    /// it.
    /// </summary>
    public void OnOkClick()
    {
        if (chatType == ChatType.TinTuc)
        {
            HTTP.Instance.ChatSend(HTTP.Instance.WaitForChatSend, contentInput.text);
        }
        if (chatType == ChatType.LienMinh)
        {
            if (string.IsNullOrEmpty(contentInput.text))
            {
                MessagePopup.Create("Hãy nhập nội dung chát");
                return;
            }
            HTTP.Instance.ChatSendLienMinh(HTTP.Instance.WaitForLienMinhChatSend, contentInput.text);
        }
        if (chatType == ChatType.VanTieu)
        {
            if (string.IsNullOrEmpty(contentInput.text))
            {
                MessagePopup.Create("Hãy nhập nội dung chát");
                return;
            }
            HTTP.Instance.ChatSendLienSv(contentInput.text, HTTP.Instance.WaitForChatLienSv);
            LuyenCongForm form = GameManager.Instance.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
            if (form != null)
            {
                form.GoToVanTieuPage();
            }
        }
        else if (chatType == ChatType.LienServer)
        {
            if (string.IsNullOrEmpty(contentInput.text))
            {
                MessagePopup.Create("Hãy nhập nội dung chát");
                return;
            }
            TroChuyenForm form = GameManager.Instance.FormDictionary[FormName.TroChuyenForm] as TroChuyenForm;
            if (form != null)
            {
                // The remaining time is cast to int for display, so 3.7 seconds shows as 3, and
                // nothing is sent. If TroChuyenForm is absent, no cooldown applies at all.
                if (form.DelayTimeChatLienSV > 0)
                {
                    MessagePopup.Create("Có thể chát tiếp sau " + (int)(form.DelayTimeChatLienSV) + " giây");
                    return;
                }
                // The cooldown starts as soon as the message is sent, whatever the server then
                // answers.
                form.DelayTimeChatLienSV = DELAY_CHAT_LIENSV;
            }
            HTTP.Instance.ChatSendLienSv(contentInput.text, HTTP.Instance.WaitForChatLienSv);
        }
        else if (chatType == ChatType.DoiTenChuaDao)
        {
            if (string.IsNullOrEmpty(contentInput.text))
            {
                MessagePopup.Create("Hãy nhập tên cần đổi");
                return;
            }
            // Names are limited to 20 characters, and text of exactly 20 passes.
            if (contentInput.text.Length > 20)
            {
                MessagePopup.Create("Không thể nhiều hơn 20 ký tự");
                return;
            }
            KyNgoForm form = GameManager.Instance.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
            if (form != null)
            {
                GameObject page = form.GetObjPage(KyNgoButton.EKyNgoBtnType.EKN_CHUA_DAO);
                // The rename goes through ChuaDaoPage only when the KyNgo page object exists.
                // Otherwise nothing is sent, but the popup still closes.
                if (page)
                {
                    ChuaDaoPage chuaDao = page.GetComponent<ChuaDaoPage>();
                    chuaDao.SendSuaDaoName(contentInput.text);
                }
            }
        }
        else if (chatType == ChatType.SuaThongBaoChuaDao)
        {
            if (string.IsNullOrEmpty(contentInput.text))
            {
                MessagePopup.Create("Hãy nhập tên cần đổi");
                return;
            }
            // Descriptions are limited to 90 characters, counted as string length.
            if (contentInput.text.Length > 90)
            {
                MessagePopup.Create("Không thể nhiều hơn 90 ký tự");
                return;
            }
            KyNgoForm form = GameManager.Instance.FormDictionary[FormName.KyNgoForm] as KyNgoForm;
            if (form != null)
            {
                GameObject page = form.GetObjPage(KyNgoButton.EKyNgoBtnType.EKN_CHUA_DAO);
                if (page)
                {
                    ChuaDaoPage chuaDao = page.GetComponent<ChuaDaoPage>();
                    chuaDao.SendSuaDaoDesc(contentInput.text);
                }
            }

        }
        Release();
    }
}
