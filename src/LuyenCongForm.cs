/*
 * Builds and runs a tabbed activity screen: each time the form becomes active it tears down and
 * recreates a row of tab buttons under TopSlider and a matching set of pages under pagingPanel.
 * Which pages exist depends on the user's level, server info and account data held by
 * HTTP.Instance. Every page gets exactly one EventButton whose ButtonIdx equals the page's
 * zero-based position, so ButonsList, the panel's page order and the stored page-index fields all
 * share one numbering. Tab clicks arrive in OnActivatePage and panel swipes in OnPanelChangePage;
 * both keep _selectedPage in step and refresh the selected page's data. The Update and GoTo
 * forwarding methods pass network responses and navigation requests to whichever pages were built,
 * and do nothing for pages that do not exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;

/// <summary>
/// Relies on BaseForm calling OnActive and OnDeactive; pages and buttons exist only between a
/// rebuild and the next release.
/// </summary>
public class LuyenCongForm : BaseForm
{
    public enum PageType
    {
        TanChuongPage, HuyetChienPage
    }

    /// <summary>
    /// Parent of the tab buttons; its EGGUIList lays them out after each rebuild.
    /// </summary>
    public GameObject TopSlider;
    /// <summary>
    /// Holds one child per page in build order; ChangePage reports swipes and MoveToPage scrolls to
    /// a zero-based page index.
    /// </summary>
    public EGGUIPagingPanel pagingPanel;
    /// <summary>
    /// Page prefabs cloned by reCreateUI; the VanTieu page does not use a field here and is loaded
    /// by Resources path instead.
    /// </summary>
    public GameObject TanChuongPagePrefab;
    public GameObject HuyetChienPagePrefab;
    public GameObject DongNhanPagePrefab;
    public GameObject DanhSonPagePrefab;
    public GameObject MiniBossPagePrefab;
    public GameObject FlappyPagePrefab;
    public GameObject NienThuPagePrefab;
    public GameObject NhiemVuHangNgayPagePrefab;
    public GameObject TongKimPagePrefab;
    public GameObject BatMonPagePrefab;
    public GameObject NguNhacPagePrefab;

    private EventButton _miniBossBtn;
    private MiniBossPage _miniBossPage;
    /// <summary>
    /// Zero-based page positions recorded when each optional page is built and compared with
    /// _selectedPage to pick the page to refresh. They are not reset between rebuilds, so each is
    /// meaningful only while its page field is non-null, which is why every comparison also checks
    /// that field.
    /// </summary>
    private int _miniBossPageIdx = 0;

    private EventButton _huyetChienBtn;
    private HuyetChienPage _huyetChienPage;
    
    private EventButton _dongNhanBtn;
    private DongNhanPage _dongNhanPage;

    private EventButton _danhSonBtn;
    private DanhSonPage _danhSonPage;

    private int _danhSonPageIndex;

    private EventButton _vanTieuBtn;
    private VanTieuPage _vanTieuPage;
    private int _vanTieuPageIndex;
    
    private EventButton _nhiemVuHangNgayBtn;
    private NhiemVuHangNgayPage _nhiemVuHangNgayPage;
    private int _nhiemVuHangNgayPageIndex;
    
    private EventButton _tongKimBtn;
    private TongKimPage _tongKimPage;
    private int _tongKimPageIndex;

    private EventButton _batMonBtn;
    private BatMonPage _batMonPage;
    private int _batMonPageIndex;

    private EventButton _nienThuBtn;
    private NienThuPage _nienThuPage;

    private EventButton _flappyBtn;
    private FlappyPage _flappyPage;
    /// <summary>
    /// -1 keeps every page from matching the Flappy index until a Flappy page has been built.
    /// </summary>
    private int _flappyPageIndex = -1;

    private EventButton _nguNhacBtn;
    private NguNhacPaging _nguNhacPage;
    private int _nguNhacPageIndex;

    /// <summary>
    /// One button per page in page order, so ButonsList[i] is the tab for page i.
    /// </summary>
    private List<EventButton> ButonsList = new List<EventButton>();
    /// <summary>
    /// Maps each VoCongName shown on a TanChuong page to the zero-based index of the page holding
    /// it; filled in reCreateUI and read by GoToPageTanChuong.
    /// </summary>
    private Dictionary<string, int> TanChuongPageDictionary = new Dictionary<string, int>();

    /// <summary>
    /// Current zero-based page, -1 before any selection. ReleaseObjects leaves it untouched, so
    /// after a rebuild the user returns to the same position if it still exists.
    /// </summary>
    private int _selectedPage = -1;
    /// <summary>
    /// Index of the first TanChuong page; equals the total page count when no TanChuong entry
    /// qualifies.
    /// </summary>
    private int _firstTanChuongPage = -1;
    /// <summary>
    /// Total pages built by the last reCreateUI; equals ButonsList.Count because each page adds
    /// exactly one button.
    /// </summary>
    private int _pageCount;

    public UIWidget GameFrame;

    public LuyenCongForm()
    {
    }

    public override void OnActive()
    {
        base.OnActive();
        // Every activation rebuilds all pages from the data currently cached in HTTP.Instance.
        SyncWithNetworkData();
    }

    public override void OnDeactive()
    {
        // Tears down pages and buttons before the base class deactivates the form; they are
        // recreated on the next OnActive.
        ReleaseObjects();
        base.OnDeactive();
    }
    
    private void Awake()
    {
        // When no frame was assigned in the inspector, the scene object named GameFrame is looked
        // up and its UIWidget is used.
        if (GameFrame == null)
        {
            var gameFrameObject = GameObject.Find("GameFrame");
            var gameFrame = gameFrameObject.GetComponent<UIWidget>();
            SetGameFrame(gameFrame);
        }
        else
        {
            SetGameFrame(GameFrame);
        }

        // Swipes in the paging panel are routed to OnPanelChangePage so the tab row follows the
        // visible page.
        pagingPanel.ChangePage = OnPanelChangePage;
    }

    public void SetGameFrame(UIWidget gameFrame)
    {
        GameFrame = gameFrame;
        // The true argument includes inactive children, so anchors under hidden objects are
        // retargeted as well.
        var anchores = GetComponentsInChildren<UIAnchor>(true);
        foreach (var anchor in anchores)
        {
            anchor.widgetContainer = gameFrame;
        }
    }

    /// <summary>
    /// Comparison for List.Sort that orders TanChuong entries by the Hang of their VoCong config,
    /// lowest first. Example: Hang 3 against Hang 1 gives 2, so the second entry sorts first. If
    /// either VoCongName has no config the pair counts as equal, and since List.Sort is not stable
    /// such entries may land in any order relative to each other.
    /// </summary>
    private static int SortTanChuongTheoHangVoCong(HTTPGetUserInfoResponse.tanchuong tc1, HTTPGetUserInfoResponse.tanchuong tc2)
    {
        VoCongCfg voCong1 = null;
        VoCongCfg voCong2 = null;
        if (ConfigManager.instance.voCongCfgs.TryGetValue(tc1.VoCongName, out voCong1)
            && ConfigManager.instance.voCongCfgs.TryGetValue(tc2.VoCongName, out voCong2))
        {
            return voCong1.Hang - voCong2.Hang;
        }
        return 0;
    }
    /// <summary>
    /// Clears per-build state: the name-to-page map, the button list and the button and page
    /// references below, then removes every child of TopSlider and pagingPanel. _selectedPage and
    /// the stored page indices are kept.
    /// </summary>
    private void ReleaseObjects()
    {
        TanChuongPageDictionary.Clear();
        ButonsList.Clear();

        _danhSonBtn = null;
        _danhSonPage = null;
        
        _huyetChienBtn = null;
        _huyetChienPage = null;

        _dongNhanBtn = null;
        _dongNhanPage = null;

        _miniBossBtn = null;
        _miniBossPage = null;

        _vanTieuBtn = null;
        _vanTieuPage = null;

        _nienThuBtn = null;
        _nienThuPage = null;

        _nhiemVuHangNgayBtn = null;
        _nhiemVuHangNgayPage = null;

        _tongKimBtn = null;
        _tongKimPage = null;

        _batMonBtn = null;
        _batMonPage = null;

        _nguNhacBtn = null;
        _nguNhacPage = null;
        
        foreach (Transform child in TopSlider.transform)
        {
            // Destroy only takes effect at the end of the frame, so children are deactivated first
            // to hide them at once while reCreateUI adds new ones in the same call.
            child.gameObject.SetActive(false);
            Destroy(child.gameObject);
        }
        
        foreach (Transform child in pagingPanel.transform)
        {
            child.gameObject.SetActive(false);
            Destroy(child.gameObject);
        }
    }

    public void SyncWithNetworkData()
    {
        // Rebuilds the whole screen rather than updating individual pages in place.
        reCreateUI();
    }

    public void OnGhepTanChuongSuccess()
    {
        // Runs the merge effect on a coroutine so the caller returns at once while the effect
        // waits to be removed.
        StartCoroutine(TanChuongVisual());
    }

    public IEnumerator TanChuongVisual()
    {
        // The effect is placed under the shared popup root, not under this form, at local depth
        // -400, and is destroyed after 1.7 seconds.
        GameObject visual_panel = (GameObject)Instantiate(Resources.Load("FX/Prefabs/GUI/GhepVoCong"));
        visual_panel.transform.parent = GameManager.Instance.popupRoot.transform;
        visual_panel.transform.localScale = new Vector3(1f, 1f, 1f);
        visual_panel.transform.localPosition = new Vector3(0f, 0f, -400f);
        yield return new WaitForSeconds(1.7f);
        Destroy(visual_panel);
    }

    public void GetHuyetChienInfo()
    {
        // The request is only sent when the user info reports the feature as open; the reply goes
        // to the WaitForGetHuyetChienInfo callback on HTTP.
        if (HTTP.Instance.UserInfo.CheckMoHuyetChien())
        {
            HTTP.Instance.GetHuyetChienInfo(HTTP.Instance.WaitForGetHuyetChienInfo);
        }
    }

    public void GetDongNhanInfo()
    {
        // Same gate-then-request pattern as GetHuyetChienInfo, with the reply going to
        // WaitForGetDongNhanInfo.
        if (HTTP.Instance.UserInfo.CheckMoDongNhan())
        {
            HTTP.Instance.GetDongNhanInfo(HTTP.Instance.WaitForGetDongNhanInfo);
        }
    }

    public void GetMiniBossInfo()
    {
        // Sent with no gate; callers decide when MiniBoss data is needed.
        HTTP.Instance.GetMiniBossInfo(HTTP.Instance.WaitForGetMiniBossInfo);
    }

    /// <summary>
    /// True only while the MiniBoss tab exists and is checked; false before a build or when the
    /// MiniBoss page was not created. The three methods below follow the same rule for their tabs.
    /// </summary>
    public bool IsOnMiniBossInfo()
    {
        if (_miniBossBtn != null)
        {
            return _miniBossBtn.GetComponent<UICheckbox>().isChecked;
        }

        return false;
    }

    public bool IsOnDongNhanPage()
    {
        if (_dongNhanBtn != null)
        {
            return _dongNhanBtn.GetComponent<UICheckbox>().isChecked;
        }
        
        return false;
    }

    public bool IsOnHuyetChienPage()
    {
        if (_huyetChienBtn != null)
        {
            return _huyetChienBtn.GetComponent<UICheckbox>().isChecked;
        }
        
        return false;
    }

    public bool IsOnVanTieuPage()
    {
        if (_vanTieuBtn != null)
        {
            return _vanTieuBtn.GetComponent<UICheckbox>().isChecked;
        }
        
        return false;   
    }

    /// <summary>
    /// Rebuilds every page in a fixed order, each optional page only when its condition holds.
    /// pageCount is incremented before a page is created, so the new page has index pageCount - 1
    /// and is named Page_ with the one-based count. Example for a level 12 user with no MiniBoss,
    /// no DanhSon, no Flappy, no daily quests and a BatMon entry: HuyetChien is 0, NguNhac 1,
    /// BatMon 2, and TanChuong pages start at 3.
    /// </summary>
    private void reCreateUI()
    {
        // At most eight TanChuong entries go on one page; tanChuongCount starts at that limit so
        // the first qualifying entry opens a new page.
        int pageSize = 8;
        int pageCount = 0;
        GameObject pagePrefab = null;
        int tanChuongCount = pageSize;
        EGGUIGrid grid = null;

        // Clears the previous build before any new page or button is added.
        ReleaseObjects();

        int userLevel = HTTP.Instance.UserInfo.Data.Account.Level;
        
        // A non-empty MiniBoss value from the server adds the MiniBoss page; it is checked first,
        // so when present its index is always 0.
        if (string.IsNullOrEmpty(HTTP.Instance.UserInfo.Data.ServerInfo.MiniBoss) == false)
        {
            // Recorded before the increment, which equals pageCount - 1 after it, the value given
            // to ButtonIdx below.
            _miniBossPageIdx = pageCount;
            pageCount++;
            pagePrefab = (GameObject)Instantiate(MiniBossPagePrefab);
            pagePrefab.name = string.Format("Page_{0}", pageCount);
            pagePrefab.transform.parent = pagingPanel.transform;
            pagePrefab.transform.localScale = Vector3.one;
            pagePrefab.transform.localRotation = Quaternion.identity;
            pagePrefab.transform.localPosition = Vector3.zero;

            var bien = Instantiate(Resources.Load("Prefab/GUI/EventButton")) as GameObject;
            bien.transform.parent = TopSlider.transform;
            bien.transform.localScale = Vector3.one;
            bien.transform.localRotation = Quaternion.identity;
            bien.transform.localPosition = Vector3.zero;
            // Sharing TopSlider as radioButtonRoot makes the tabs a radio group, so checking this
            // tab unchecks the previously checked one.
            bien.GetComponent<UICheckbox>().radioButtonRoot = TopSlider.transform;
            
            var eventButton = bien.GetComponent<EventButton>();
            eventButton.Type = EventButton.EventBtnType.MiniBoss;
            // ButtonIdx matches the page position, and OnActivatePage receives it back as its page
            // argument.
            eventButton.ButtonIdx = pageCount - 1;
            eventButton.OnActivateEvent = OnActivatePage;
            ButonsList.Add(eventButton);

            _miniBossBtn = eventButton;
            _miniBossPage = pagePrefab.GetComponent<MiniBossPage>();
        }

        // HuyetChien records no index field; it is reached through _huyetChienBtn and
        // _huyetChienPage instead.
        if (userLevel >= 11)
        {
            pageCount++;
            pagePrefab = (GameObject)Instantiate(HuyetChienPagePrefab);
            pagePrefab.name = string.Format("Page_{0}", pageCount);
            pagePrefab.transform.parent = pagingPanel.transform;
            pagePrefab.transform.localScale = Vector3.one;
            pagePrefab.transform.localRotation = Quaternion.identity;
            pagePrefab.transform.localPosition = Vector3.zero;

            var bien = Instantiate(Resources.Load("Prefab/GUI/EventButton")) as GameObject;
            bien.transform.parent = TopSlider.transform;
            bien.transform.localScale = Vector3.one;
            bien.transform.localRotation = Quaternion.identity;
            bien.transform.localPosition = Vector3.zero;
            bien.GetComponent<UICheckbox>().radioButtonRoot = TopSlider.transform;
            
            var eventButton = bien.GetComponent<EventButton>();
            eventButton.Type = EventButton.EventBtnType.HuyetChien;
            eventButton.ButtonIdx = pageCount - 1;
            eventButton.OnActivateEvent = OnActivatePage;
            ButonsList.Add(eventButton);

            _huyetChienBtn = eventButton;
            _huyetChienPage = pagePrefab.GetComponent<HuyetChienPage>();
        }

        if (userLevel >= 13)
        {
            pageCount++;
            pagePrefab = (GameObject)Instantiate(DongNhanPagePrefab);
            pagePrefab.name = string.Format("Page_{0}", pageCount);
            pagePrefab.transform.parent = pagingPanel.transform;
            pagePrefab.transform.localScale = Vector3.one;
            pagePrefab.transform.localRotation = Quaternion.identity;
            pagePrefab.transform.localPosition = Vector3.zero;

            var bien = Instantiate(Resources.Load("Prefab/GUI/EventButton")) as GameObject;
            bien.transform.parent = TopSlider.transform;
            bien.transform.localScale = Vector3.one;
            bien.transform.localRotation = Quaternion.identity;
            bien.transform.localPosition = Vector3.zero;
            bien.GetComponent<UICheckbox>().radioButtonRoot = TopSlider.transform;

            var eventButton = bien.GetComponent<EventButton>();
            eventButton.Type = EventButton.EventBtnType.DongNhan;
            eventButton.ButtonIdx = pageCount - 1;
            eventButton.OnActivateEvent = OnActivatePage;
            ButonsList.Add(eventButton);

            _dongNhanBtn = eventButton;
            _dongNhanPage = pagePrefab.GetComponent<DongNhanPage>();
        }

        // Finds the highest GiangHoIndx among completed entries (HoanThanh > 0), or 0 when none is
        // completed. Example: completed 3 and 4 with an uncompleted 5 give 4.
        int gianghoIndx = 0;
        List<HTTPGetUserInfoResponse.giangho> listGiangHo = HTTP.Instance.UserInfo.Data.GiangHo;
        for (int i = 0; i < listGiangHo.Count; i++)
        {
            if (listGiangHo[i].HoanThanh > 0 && listGiangHo[i].GiangHoIndx > gianghoIndx)
            {
                gianghoIndx = listGiangHo[i].GiangHoIndx;
            }
        }

        // A negative result from the config means no DanhSon page is built for this progress.
        var danhSonIndex = ConfigManager.GetDanhSonIndexFromGiangHoIndex(gianghoIndx);
        if (danhSonIndex >= 0)
        {
            _danhSonPageIndex = pageCount;
            pageCount++;
            pagePrefab = (GameObject)Instantiate(DanhSonPagePrefab);
            pagePrefab.name = string.Format("Page_{0}", pageCount);
            pagePrefab.transform.parent = pagingPanel.transform;
            pagePrefab.transform.localScale = Vector3.one;
            pagePrefab.transform.localRotation = Quaternion.identity;
            pagePrefab.transform.localPosition = Vector3.zero;

            var bien = Instantiate(Resources.Load("Prefab/GUI/EventButton")) as GameObject;
            bien.transform.parent = TopSlider.transform;
            bien.transform.localScale = Vector3.one;
            bien.transform.localRotation = Quaternion.identity;
            bien.transform.localPosition = Vector3.zero;
            bien.GetComponent<UICheckbox>().radioButtonRoot = TopSlider.transform;
            
            var eventButton = bien.GetComponent<EventButton>();
            eventButton.Type = EventButton.EventBtnType.DanhSonTamBao;
            eventButton.ButtonIdx = pageCount - 1;
            eventButton.OnActivateEvent = OnActivatePage;
            ButonsList.Add(eventButton);

            _danhSonBtn = eventButton;
            _danhSonPage = pagePrefab.GetComponent<DanhSonPage>();
        }
        
        if (HTTP.Instance.UserInfo.Data.Account.Level >= 10)
        {
            _nguNhacPageIndex = pageCount;
            pageCount++;
            pagePrefab = (GameObject)Instantiate(NguNhacPagePrefab);
            pagePrefab.name = string.Format("Page_{0}", pageCount);
            pagePrefab.transform.parent = pagingPanel.transform;
            pagePrefab.transform.localScale = Vector3.one;
            pagePrefab.transform.localRotation = Quaternion.identity;
            pagePrefab.transform.localPosition = Vector3.zero;

            var bien = Instantiate(Resources.Load("Prefab/GUI/EventButton")) as GameObject;
            bien.transform.parent = TopSlider.transform;
            bien.transform.localScale = Vector3.one;
            bien.transform.localRotation = Quaternion.identity;
            bien.transform.localPosition = Vector3.zero;
            bien.GetComponent<UICheckbox>().radioButtonRoot = TopSlider.transform;
            
            var eventButton = bien.GetComponent<EventButton>();
            eventButton.Type = EventButton.EventBtnType.NguNhac;
            eventButton.ButtonIdx = pageCount - 1;
            eventButton.OnActivateEvent = OnActivatePage;
            ButonsList.Add(eventButton);

            _nguNhacBtn = eventButton;
            // The NguNhacPaging component is searched on the root and its descendants, as with the
            // Flappy, daily-quest, TongKim and BatMon pages.
            _nguNhacPage = pagePrefab.GetComponentInChildren<NguNhacPaging>();
        }

        if (userLevel >= 30)
        {
            _vanTieuPageIndex = pageCount;
            pageCount++;
            // Unlike the other pages, this one is loaded by Resources path rather than from an
            // inspector prefab field.
            pagePrefab = (GameObject)Instantiate(Resources.Load("Prefab/GUI/VanTieuPaging"));
            pagePrefab.name = string.Format("Page_{0}", pageCount);
            pagePrefab.transform.parent = pagingPanel.transform;
            pagePrefab.transform.localScale = Vector3.one;
            pagePrefab.transform.localRotation = Quaternion.identity;
            pagePrefab.transform.localPosition = Vector3.zero;

            var bien = Instantiate(Resources.Load("Prefab/GUI/EventButton")) as GameObject;
            bien.transform.parent = TopSlider.transform;
            bien.transform.localScale = Vector3.one;
            bien.transform.localRotation = Quaternion.identity;
            bien.transform.localPosition = Vector3.zero;
            bien.GetComponent<UICheckbox>().radioButtonRoot = TopSlider.transform;
            
            var eventButton = bien.GetComponent<EventButton>();
            eventButton.Type = EventButton.EventBtnType.VanTieu;
            eventButton.ButtonIdx = pageCount - 1;
            eventButton.OnActivateEvent = OnActivatePage;
            ButonsList.Add(eventButton);

            _vanTieuBtn = eventButton;
            _vanTieuPage = pagePrefab.GetComponent<VanTieuPage>();
        }

        // The Flappy page exists only while the server's FlappyDieuTime is later than the current
        // server time.
        if (HTTP.Instance.UserInfo.Data.ServerInfo.FlappyDieuTime > HTTP.Instance.UserInfo.GetServerTimeNow())
        {
            _flappyPageIndex = pageCount;
            pageCount++;
            pagePrefab = (GameObject)Instantiate(FlappyPagePrefab);
            pagePrefab.name = string.Format("Page_{0}", pageCount);
            pagePrefab.transform.parent = pagingPanel.transform;
            pagePrefab.transform.localScale = Vector3.one;
            pagePrefab.transform.localRotation = Quaternion.identity;
            pagePrefab.transform.localPosition = Vector3.zero;

            var bien = Instantiate(Resources.Load("Prefab/GUI/EventButton")) as GameObject;
            bien.transform.parent = TopSlider.transform;
            bien.transform.localScale = Vector3.one;
            bien.transform.localRotation = Quaternion.identity;
            bien.transform.localPosition = Vector3.zero;
            bien.GetComponent<UICheckbox>().radioButtonRoot = TopSlider.transform;

            var eventButton = bien.GetComponent<EventButton>();
            eventButton.Type = EventButton.EventBtnType.FlappyBird;
            eventButton.ButtonIdx = pageCount - 1;
            eventButton.OnActivateEvent = OnActivatePage;
            ButonsList.Add(eventButton);

            _flappyBtn = eventButton;
            _flappyPage = pagePrefab.GetComponentInChildren<FlappyPage>();
        }

        if (userLevel >= 13)
        {
            pageCount++;
            pagePrefab = (GameObject)Instantiate(NienThuPagePrefab);
            pagePrefab.name = string.Format("Page_{0}", pageCount);
            pagePrefab.transform.parent = pagingPanel.transform;
            pagePrefab.transform.localScale = Vector3.one;
            pagePrefab.transform.localRotation = Quaternion.identity;
            pagePrefab.transform.localPosition = Vector3.zero;

            var bien = Instantiate(Resources.Load("Prefab/GUI/EventButton")) as GameObject;
            bien.transform.parent = TopSlider.transform;
            bien.transform.localScale = Vector3.one;
            bien.transform.localRotation = Quaternion.identity;
            bien.transform.localPosition = Vector3.zero;
            bien.GetComponent<UICheckbox>().radioButtonRoot = TopSlider.transform;
            
            var eventButton = bien.GetComponent<EventButton>();
            eventButton.Type = EventButton.EventBtnType.NienThu;
            eventButton.ButtonIdx = pageCount - 1;
            eventButton.OnActivateEvent = OnActivatePage;
            ButonsList.Add(eventButton);

            _nienThuBtn = eventButton;
            _nienThuPage = pagePrefab.GetComponent<NienThuPage>();
        }

        // The daily-quest field is JSON text; a string of five characters or fewer, such as "[]",
        // is not parsed and gives no page, and a parsed list must also be non-empty.
        if (HTTP.Instance.UserInfo.Data.Account.NhiemVuHangNgay.Length > 5)
        {
            var nhiemVuData = JsonMapper.ToObject<List<NhiemVuInfo>>(HTTP.Instance.UserInfo.Data.Account.NhiemVuHangNgay);
            if (nhiemVuData != null && nhiemVuData.Count > 0)
            {
                _nhiemVuHangNgayPageIndex = pageCount;
                pageCount++;
                pagePrefab = (GameObject)Instantiate(NhiemVuHangNgayPagePrefab);
                pagePrefab.name = string.Format("Page_{0}", pageCount);
                pagePrefab.transform.parent = pagingPanel.transform;
                pagePrefab.transform.localScale = Vector3.one;
                pagePrefab.transform.localRotation = Quaternion.identity;
                pagePrefab.transform.localPosition = Vector3.zero;

                var bien = Instantiate(Resources.Load("Prefab/GUI/EventButton")) as GameObject;
                bien.transform.parent = TopSlider.transform;
                bien.transform.localScale = Vector3.one;
                bien.transform.localRotation = Quaternion.identity;
                bien.transform.localPosition = Vector3.zero;
                bien.GetComponent<UICheckbox>().radioButtonRoot = TopSlider.transform;
            
                var eventButton = bien.GetComponent<EventButton>();
                eventButton.Type = EventButton.EventBtnType.NhiemVuHangNgay;
                eventButton.ButtonIdx = pageCount - 1;
                eventButton.OnActivateEvent = OnActivatePage;
                ButonsList.Add(eventButton);

                _nhiemVuHangNgayBtn = eventButton;
                _nhiemVuHangNgayPage = pagePrefab.GetComponentInChildren<NhiemVuHangNgayPage>();
            }
        }

        if (HTTP.Instance.UserInfo.Data.Account.Level >= 28)
        {
            _tongKimPageIndex = pageCount;
            pageCount++;
            pagePrefab = (GameObject)Instantiate(TongKimPagePrefab);
            pagePrefab.name = string.Format("Page_{0}", pageCount);
            pagePrefab.transform.parent = pagingPanel.transform;
            pagePrefab.transform.localScale = Vector3.one;
            pagePrefab.transform.localRotation = Quaternion.identity;
            pagePrefab.transform.localPosition = Vector3.zero;

            var bien = Instantiate(Resources.Load("Prefab/GUI/EventButton")) as GameObject;
            bien.transform.parent = TopSlider.transform;
            bien.transform.localScale = Vector3.one;
            bien.transform.localRotation = Quaternion.identity;
            bien.transform.localPosition = Vector3.zero;
            bien.GetComponent<UICheckbox>().radioButtonRoot = TopSlider.transform;

            var eventButton = bien.GetComponent<EventButton>();
            eventButton.Type = EventButton.EventBtnType.TongKim;
            eventButton.ButtonIdx = pageCount - 1;
            eventButton.OnActivateEvent = OnActivatePage;
            ButonsList.Add(eventButton);

            _tongKimBtn = eventButton;
            _tongKimPage = pagePrefab.GetComponentInChildren<TongKimPage>();
        }

        // batMonInfo starts non-null, so a short DanhHieuBatMon string still yields the page; it
        // is skipped only if parsing returns null. The parsed value is used only for that test
        // here.
        var batMonInfo = new BatMonInfo();
        if (HTTP.Instance.UserInfo.Data.Account.DanhHieuBatMon.Length > 5)
        {
            batMonInfo = JsonMapper.ToObject<BatMonInfo>(HTTP.Instance.UserInfo.Data.Account.DanhHieuBatMon);
        }

        if (batMonInfo != null)
        {
            _batMonPageIndex = pageCount;
            pageCount++;
            pagePrefab = (GameObject)Instantiate(BatMonPagePrefab);
            pagePrefab.name = string.Format("Page_{0}", pageCount);
            pagePrefab.transform.parent = pagingPanel.transform;
            pagePrefab.transform.localScale = Vector3.one;
            pagePrefab.transform.localRotation = Quaternion.identity;
            pagePrefab.transform.localPosition = Vector3.zero;

            var bien = Instantiate(Resources.Load("Prefab/GUI/EventButton")) as GameObject;
            bien.transform.parent = TopSlider.transform;
            bien.transform.localScale = Vector3.one;
            bien.transform.localRotation = Quaternion.identity;
            bien.transform.localPosition = Vector3.zero;
            bien.GetComponent<UICheckbox>().radioButtonRoot = TopSlider.transform;
            
            var eventButton = bien.GetComponent<EventButton>();
            eventButton.Type = EventButton.EventBtnType.BatMon;
            eventButton.ButtonIdx = pageCount - 1;
            eventButton.OnActivateEvent = OnActivatePage;
            ButonsList.Add(eventButton);

            _batMonBtn = eventButton;
            _batMonPage = pagePrefab.GetComponentInChildren<BatMonPage>();
        }

        // Sorts a copy so the order of the cached user data stays unchanged.
        List<HTTPGetUserInfoResponse.tanchuong> listTanChuong = new List<HTTPGetUserInfoResponse.tanchuong>(HTTP.Instance.UserInfo.Data.TanChuong);

        listTanChuong.Sort(SortTanChuongTheoHangVoCong);

        // Recorded before any TanChuong page is made, so it is the index the first one will get,
        // or equal to the total count when none qualify.
        _firstTanChuongPage = pageCount;
        foreach (HTTPGetUserInfoResponse.tanchuong tc in listTanChuong)
        {
            // Only entries with SoLuongBanGoc above zero are shown.
            if (tc.SoLuongBanGoc > 0)
            {
                // When the current page holds eight entries a new one is opened. Example: ten
                // qualifying entries give a first page with eight and a second with two.
                if (tanChuongCount >= pageSize)
                {
                    //create new tanChuong page
                    pageCount++;
                    tanChuongCount = 0;
                    pagePrefab = (GameObject)Instantiate(TanChuongPagePrefab);
                    pagePrefab.name = string.Format("Page_{0}", pageCount);
                    pagePrefab.transform.parent = pagingPanel.transform;
                    pagePrefab.transform.localScale = Vector3.one;
                    pagePrefab.transform.localRotation = Quaternion.identity;
                    pagePrefab.transform.localPosition = Vector3.zero;

                    //reposition grid
                    if (grid != null)
                    {
                        // The filled previous grid is laid out before grid is pointed at the new
                        // page; the last grid is laid out after the loop.
                        grid.Reposition();
                    }
                    //create new event 
                    var bien = Instantiate(Resources.Load("Prefab/GUI/EventButton")) as GameObject;
                    bien.transform.parent = TopSlider.transform;
                    bien.transform.localScale = Vector3.one;
                    bien.transform.localRotation = Quaternion.identity;
                    bien.transform.localPosition = Vector3.zero;
                    bien.GetComponent<UICheckbox>().radioButtonRoot = TopSlider.transform;
                    
                    var eventButton = bien.GetComponent<EventButton>();
                    // TanChuong buttons receive no Type, only their index and the activation
                    // callback.
                    eventButton.ButtonIdx = pageCount - 1;
                    eventButton.OnActivateEvent = OnActivatePage;

                    grid = pagePrefab.GetComponentInChildren<EGGUIGrid>();
                    ButonsList.Add(eventButton);
                }

                //create infoLabel
                var info = Instantiate(Resources.Load("Prefab/GUI/TanChuongVoCongInfo")) as GameObject;
                // grid is set by this point because the first qualifying entry always passes
                // through the page-opening branch above.
                info.transform.parent = grid.transform;
                info.transform.localScale = Vector3.one;
                info.transform.localRotation = Quaternion.identity;
                info.transform.localPosition = new Vector3(0, 0, -1f);

                // Counts the owned VoCong entries whose Name equals this entry's VoCongName; the
                // count is shown next to the TanChuong amount.
                int soluongvocong = HTTP.Instance.UserInfo.Data.VoCong.FindAll(e => e.Name == tc.VoCongName).Count;
                info.GetComponent<TanChuongVoCongInfo>().SetInfo(tc.VoCongName, tc.SoLuongTanChuong, soluongvocong);
                // Dictionary.Add throws ArgumentException when a VoCongName repeats, so names must
                // be unique across qualifying entries.
                TanChuongPageDictionary.Add(tc.VoCongName, pageCount - 1);

                tanChuongCount++;
            }
        }
        if (grid != null)
        {
            grid.Reposition();
        }

        // For DongNhan, HuyetChien, MiniBoss and NienThu the cached response is applied when it
        // was already fetched; otherwise a request is sent and its callback fills the page later.
        if (_dongNhanPage != null)
        {
            if (HTTP.Instance.getDongNhanInfo == false)
            {
                GetDongNhanInfo();
            }
            else
            {
                UpdateDongNhanPage(HTTP.Instance.DongNhanResponse);
            }
        }
        if (_huyetChienPage != null)
        {
            if (HTTP.Instance.getHuyetChienInfo == false)
            {
                GetHuyetChienInfo();
            }
            else
            {
                UpdateHuyetChienPage(HTTP.Instance.GetHuyetChienInfoResponse);
            }
        }

        if (_miniBossPage != null)
        {
            if (HTTP.Instance.getMiniBossInfo == false)
            {
                GetMiniBossInfo();
            }
            else
            {
                UpdateMiniBossPage(HTTP.Instance.MiniBossResponse);
            }
        }

        // The other pages are refreshed only when they sit at the index that was selected before
        // the rebuild, which works because _selectedPage survives ReleaseObjects.
        if (_vanTieuPage != null && _selectedPage == _vanTieuPageIndex)
        {
            _vanTieuPage.SyncWithNetworkData();
        }

        if (_tongKimPage != null && _selectedPage == _tongKimPageIndex)
        {
            _tongKimPage.SyncWithNetworkData();
        }

        if (_nguNhacPage != null && _selectedPage == _nguNhacPageIndex)
        {
            _nguNhacPage.SyncWithNetworkData();
        }
        
        if (_nhiemVuHangNgayPage != null && _selectedPage == _nhiemVuHangNgayPageIndex)
        {
            _nhiemVuHangNgayPage.SetupGUI();
        }

        if (_batMonPage != null && _selectedPage == _batMonPageIndex)
        {
            _batMonPage.SetupGUI();
        }

        if (_danhSonPage != null && _selectedPage == _danhSonPageIndex)
        {
            _danhSonPage.SetupGUI();
        }

        if (_nienThuPage != null)
        {
            if (HTTP.Instance.getNienThuInfo == false)
            {
                GetNienThuInfo();
            }
            else
            {
                UpdateNienThuPage(HTTP.Instance.NienThuResponse);
            }
        }

        // Stored before Pagging and the coroutine so GoToPage and the panel callbacks check
        // against the new count.
        _pageCount = pageCount;

        //must call before move to page
        if (pagingPanel != null)
        {
            pagingPanel.Pagging();
        }

        TopSlider.GetComponent<EGGUIList>().Reposition();

        // The move to the selected page is deferred to a coroutine rather than done in this call.
        StartCoroutine(DelayMoveToPage());
    }

    /// <summary>
    /// Restores the selected page after the rebuild. Nothing happens when no page was built. A
    /// stored page that is negative or not below the new count falls back to 0, for example page 5
    /// after a rebuild with 3 pages.
    /// </summary>
    private IEnumerator DelayMoveToPage()
    {
        if (_pageCount < 1 || ButonsList.Count == 0)
        {
            yield break;
        }

        if (_selectedPage >= _pageCount
            || _selectedPage < 0)
        {
            _selectedPage = 0;
        }

        // Waits for three frame ends; by then the objects destroyed in ReleaseObjects are gone,
        // since Destroy completes at the end of a frame.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        GoToPage(_selectedPage);
    }

    /// <summary>
    /// Called by the paging panel after a swipe. _selectedPage is set before the tab is checked, so
    /// if checking reaches OnActivatePage its page-changed test fails and the panel is not moved a
    /// second time, while the page refresh still runs.
    /// </summary>
    private void OnPanelChangePage(int page)
    {
        if (page < _pageCount)
        {
            _selectedPage = page;
            ButonsList[page].GetComponent<UICheckbox>().isChecked = true;
        }
    }

    /// <summary>
    /// Called by a tab button with its ButtonIdx. The panel is scrolled only when the page changes,
    /// but the selected page's data is refreshed on every activation; calls with isActive false do
    /// nothing.
    /// </summary>
    private void OnActivatePage(int page, bool isActive)
    {
        if (isActive && _selectedPage != page)
        {
            _selectedPage = page;
            pagingPanel.MoveToPage(page);
        }
        if (isActive)
        {
            if (_flappyPage != null && _selectedPage == _flappyPageIndex)
            {
                // The Flappy score is requested again each time its tab is activated.
                HTTP.Instance.GetScoreFlappyDieu(HTTP.Instance.WaitForGetScoreFlappyDieu);
            }

            if (_miniBossPage != null && _selectedPage == _miniBossPageIdx)
            {
                GetMiniBossInfo();
            }
            
            if (_selectedPage == _vanTieuPageIndex && _vanTieuPage != null)
            {
                _vanTieuPage.SyncWithNetworkData();
            }
            
            if (_selectedPage == _nhiemVuHangNgayPageIndex && _nhiemVuHangNgayPage != null)
            {
                _nhiemVuHangNgayPage.SetupGUI();
            }

            if (_selectedPage == _tongKimPageIndex && _tongKimPage != null)
            {
                _tongKimPage.SyncWithNetworkData();
            }

            if (_selectedPage == _nguNhacPageIndex && _nguNhacPage != null)
            {
                _nguNhacPage.SyncWithNetworkData();
            }
            
            if (_selectedPage == _batMonPageIndex && _batMonPage != null)
            {
                _batMonPage.SetupGUI();
            }

            if (_selectedPage == _danhSonPageIndex && _danhSonPage != null)
            {
                _danhSonPage.SetupGUI();
            }
        }
    }
    
    /// <summary>
    /// Scrolls to page, records it and checks its tab. page must be non-negative; only the upper
    /// bound against _pageCount is tested, and ButonsList has an entry for every index below that
    /// bound.
    /// </summary>
    public void GoToPage(int page)
    {
        if (page < _pageCount)
        {
            var btn = ButonsList[page].GetComponent<UICheckbox>();
            if (btn != null)
            {
                if (_flappyPage != null && page == _flappyPageIndex)
                {
                    HTTP.Instance.GetScoreFlappyDieu(HTTP.Instance.WaitForGetScoreFlappyDieu);
                }
                
                pagingPanel.MoveToPage(page);
                _selectedPage = page;
                btn.isChecked = true;
            }
        }
    }

    /// <summary>
    /// Opens the TanChuong page holding the named VoCong. A stored page at or past the current
    /// count is clamped to the last page; an unknown name falls back to the first TanChuong page,
    /// or to page 0 when there is none, because _firstTanChuongPage then equals _pageCount.
    /// </summary>
    public void GoToPageTanChuong(string name)
    {
        int page = 0;
        if (TanChuongPageDictionary.TryGetValue(name, out page))
        {
            if(page >= _pageCount)
            {
                page = _pageCount - 1;
            }
            GoToPage(page);
        }
        else
        {
            if (_firstTanChuongPage < 0 || _firstTanChuongPage >= _pageCount)
            {
                GoToPage(0);
            }
            else
            {
                GoToPage(_firstTanChuongPage);
            }
        }
    }

    /// <summary>
    /// Switches tabs only by checking the button, leaving page movement to the button's activation
    /// handling; does nothing when the DanhSon page was not built.
    /// </summary>
    public void GoToDanhSonPage()
    {
        if (_danhSonBtn != null)
        {
            _danhSonBtn.GetComponent<UICheckbox>().isChecked = true;
        }
    }

    public void GoToDongNhanPage()
    {
        if(_dongNhanBtn != null)
        {
            _dongNhanBtn.GetComponent<UICheckbox>().isChecked = true;
        }
    }

    public void UpdateDongNhanPage(HTTPDongNhanResponse response)
    {
        if(_dongNhanPage != null)
        {
            _dongNhanPage.SetGUI(response);
        }
    }

    public void GoToHuyetChienPage()
    {
        if(_huyetChienBtn != null)
        {
            _huyetChienBtn.GetComponent<UICheckbox>().isChecked = true;
        }
    }

    public void UpdateHuyetChienPage(HTTPGetHuyetChienInfoResponse response)
    {
        if(_huyetChienPage != null)
        {
            _huyetChienPage.SetGUI(response);
        }
    }

    /// <summary>
    /// After checking the tab, fresh MiniBoss info is also requested.
    /// </summary>
    public void GoToMiniBossPage()
    {
        if (_miniBossBtn != null)
        {
            _miniBossBtn.GetComponent<UICheckbox>().isChecked = true;
            GetMiniBossInfo();
        }
    }

    public void UpdateMiniBossPage(HTTPMiniBossResponse response)
    {
        if (_miniBossPage != null)
        {
            _miniBossPage.SetGUI(response);
        }
    }

    /// <summary>
    /// A tab that is already checked is not set again; the panel is moved directly instead. The
    /// page data is synced in both cases.
    /// </summary>
    public void GoToVanTieuPage()
    {
        if (_vanTieuBtn != null)
        {
            if(_vanTieuBtn.GetComponent<UICheckbox>().isChecked == false)
                _vanTieuBtn.GetComponent<UICheckbox>().isChecked = true;
            else
            {
                pagingPanel.MoveToPage(_vanTieuPageIndex);
            }
        }
        if (_vanTieuPage != null)
        {
            _vanTieuPage.SyncWithNetworkData();
        }
    }

    /// <summary>
    /// Forwards a VanTieu response to the page; this and the following VanTieu methods do nothing
    /// while the page is absent.
    /// </summary>
    public void UpdateVanTieuInfo(HTTPGetVanTieuInfoResponse response)
    {
        if (_vanTieuPage != null)
        {
            _vanTieuPage.UpdateVanTieuPage(response);
        }
    }

    public void StartVanTieu(HTTPStartVanTieuResponse response)
    {
        if (_vanTieuPage != null)
        {
            _vanTieuPage.UpdateVanTieu(response);
        }
    }
    
    public void FinishVanTieu(HTTPFinishVanTieuResponse response)
    {
        if (_vanTieuPage != null)
        {
            _vanTieuPage.UpdateFinishTieu(response);
        }
    }

    public void UpdateListCuopTieu(HTTPGetListTieuDeCuopResponse response)
    {
        if (_vanTieuPage != null)
        {
            _vanTieuPage.UpdateCuopTieuPage(response);
        }
    }

    public void ShowDSPTCuopTieu(bool isWin)
    {
        if (_vanTieuPage != null)
        {
            _vanTieuPage.ShowDSPTCuopTieu(isWin);
        }
    }
    
    public void UpdateChatLienServer()
    {
        if (_vanTieuPage != null)
        {
            _vanTieuPage.SynChat();
        }
    }

    public void StartFlappyDieu()
    {
        if (_flappyPage == null)
        {
            return;
        }
        _flappyPage.startFlappyDieu();
    }

    /// <summary>
    /// Ends the Flappy round, then passes the messages on only when at least one of them is
    /// non-empty.
    /// </summary>
    public void EndFlappyDieu(string message1, string message2)
    {
        if (_flappyPage == null)
        {
            return;
        }
        _flappyPage.endFlappyDieu();
        if (string.IsNullOrEmpty(message1) && string.IsNullOrEmpty(message2))
        {
            return;
        }
        _flappyPage.updateFlappyDieu(message1, message2);
    }

    public void UpdateFlappyDieu(string message1, string message2)
    {
        if (_flappyPage == null)
        {
            return;
        }
        _flappyPage.updateFlappyDieu(message1, message2);
    }

    public void ResendKetquaFlappyDieu()
    {
        if(_flappyPage != null)
        {
            _flappyPage.SendEndRequest();
        }
    }

    /// <summary>
    /// Uses the same level 13 threshold that decides whether the NienThu page is built.
    /// </summary>
    public void GetNienThuInfo()
    {
        if (HTTP.Instance.UserInfo.Data.Account.Level >= 13)
        {
            HTTP.Instance.GetNienThuInfo(HTTP.Instance.WaitForGetNienThuInfo);
        }
    }

    public void GoToNienThuPage()
    {
        if (_nienThuBtn != null)
        {
            _nienThuBtn.GetComponent<UICheckbox>().isChecked = true;
        }
    }

    public void UpdateNienThuPage(HTTPNienThuResponse response)
    {
        if (_nienThuPage != null)
        {
            _nienThuPage.SetGUI(response);
        }
    }

    public void UpdateTongKimInfo(HTTPGetTongKimResponse response)
    {
        if (_tongKimPage != null)
        {
            _tongKimPage.SetGUI(response);
        }
    }

    #region Nguòi Nhạc
    /// <summary>
    /// Two overloads accept different NguNhac responses and both hand them to the page's SetGUI.
    /// </summary>
    public void NguNhacUpdateInfo(HTTPGetNguNhacInfoResponse response)
    {
        if (_nguNhacPage != null)
        {
            _nguNhacPage.SetGUI(response);
        }
    }

    public void NguNhacUpdateInfo(HTTPNguNhacMuaLuotResponse response)
    {
        if (_nguNhacPage != null)
        {
            _nguNhacPage.SetGUI(response);
        }
    }

    public void NguNhacVuotAi(HTTPVuotNguNhacResponse response)
    {
        if (_nguNhacPage != null)
        {
            _nguNhacPage.UpdateVuotNguNhac(response);
        }
    }

    public void NguNhacMuaBiBao(HTTPMuaBiBaoResponse response)
    {
        if (_nguNhacPage != null)
        {
            _nguNhacPage.UpdateMuaBiBao(response);
        }
    }

    #endregion
    
    /// <summary>
    /// Same tab-checking approach as the other GoTo methods; does nothing when the BatMon page was
    /// not built.
    /// </summary>
    public void GoToBatMonPage()
    {
        if (_batMonBtn != null)
        {
            _batMonBtn.GetComponent<UICheckbox>().isChecked = true;
        }
    }
}
