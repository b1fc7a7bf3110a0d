using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;

/// <summary>
/// Every page field stays null until CreateEvent instantiates its prefab. Pages are tested with
/// Unity's object-to-bool conversion, which is false both for null and for objects that have
/// already been destroyed.
/// </summary>
public class KyNgoForm : BaseForm
{
    #region Define
    //---------------------------
    public EGGUIList m_sliderPanel;
    /// <summary>
    /// Parent of the page contents. Its PageSelected index is the key used in m_dictionaryKyNgo, so
    /// pages must be added here in the same order as the indices CreateEvent hands out.
    /// </summary>
    public EGGUIPagingPanel m_pagingPanel;
    /// <summary>
    /// When left empty, Awake looks up a scene object named GameFrame. SetGameFrame then makes
    /// every UIAnchor beneath this form anchor to it.
    /// </summary>
    public UIWidget m_gameFrame;
    public UIDraggablePanel m_dragPanel;
    //---------------------------

    AnGaPage m_anGaPage;
    DapDauPage m_dapDauPage;
    OanTuTyPage m_oanTuTiPage;
    ThanTaiPage m_thanTaiPage;
    BeQuanPage m_beQuanPage;
    HiepKhachPage m_hiepKhachPage;
    TanThuLenCapPage m_tanthuPage;
    UongTraPage m_uongTraPage;
    HuaNguyenPage m_huaNguyenPage;
    LongMachPage m_longMachPage;
    BatQuaiPage m_batQuaiPage;
    ThachSanhPage m_thachSanhPage;
    NhatTamNhiDungPage m_nhatTamNhiDungPage;
    DocCoPage m_docCoPage;
    MeCungPage m_meCungPage;
    TomCuaCaPage m_tomCuaCaPage;
    CuoiVNYPage m_cuoiVNYPage;
    ThuongHoiPage m_thuongHoiPage;
    TyVoPage m_tyVoPage;
    GiuongHanNgocPage m_giuongHanNgocPage;
    ThuyChienPage m_thuyChienPage;
    WorldCupPage m_worldCupPage;
    TichLuyPage m_tichLuyPage;
    ChuaDaoPage m_chuaDaoPage;
    TrungThuPage m_trungThuPage;
    ThuongNhanPage m_thuongNhanPage;
    ThuongTetPage m_thuongTetPage;
    TichTieuPage m_tichTieuPage;
    /// <summary>
    /// Only read and written through the LastActivePage property.
    /// </summary>
    KyNgoButton.EKyNgoBtnType m_lastActivePage;
    /// <summary>
    /// True once a real KyNgo110 response is cached. RequestKyNgo110Info clears it, and ChangePage
    /// sends a new request for the four dependent pages for as long as it stays false.
    /// </summary>
    private bool m_daLayKyNgo110Info = false;
    /// <summary>
    /// Set only by CreateCaoNhanSinglePage, and nulled by CreateUI and ReCreateForm so a fresh
    /// single page gets built.
    /// </summary>
    CaoNhanSinglePage m_caoNhanSinglePage;
    DaiLyHoangCungPage m_daiLyHoangCungPage;

    /// <summary>
    /// One entry per Cao Nhan record of type 0. The list is cleared and refilled on every CreateUI,
    /// and ReSyncIdxForCaoNhanAllPage shifts the indices these pages hold.
    /// </summary>
    List<CaoNhanAllPage> m_caoNhanAllPages = new List<CaoNhanAllPage>();
    /// <summary>
    /// True only during the check pass of CreateUI. Builders then never call CreateEvent; they only
    /// fill the dictionary or set m_createNew.
    /// </summary>
    bool m_isCheckCreateNew = false;
    /// <summary>
    /// Set during the check pass when a builder would create a page, or finds an existing page that
    /// no longer qualifies. CreateUI answers it by calling ReCreateForm.
    /// </summary>
    bool m_createNew = false;

    public DaiLyHoangCungPage DaiLyHoangCungPage
    {
        get { return m_daiLyHoangCungPage; }
    }

    public WorldCupPage WorldCup
    {
        get { return m_worldCupPage; }
    }

    public CaoNhanSinglePage CaoNhanSinglePage
    {
        get { return m_caoNhanSinglePage; }
    }

    /// <summary>
    /// Selection sent by OnCaoNhanSingleSelect. The setter replaces the list object instead of
    /// copying entries into it.
    /// </summary>
    List<HTTPCaoNhanTypeSingleFinishRequest.CaoNhanDataRequest> m_listCaoNhanRequest = new List<HTTPCaoNhanTypeSingleFinishRequest.CaoNhanDataRequest>();
    public List<HTTPCaoNhanTypeSingleFinishRequest.CaoNhanDataRequest> ListCaoNhanRequest
    {
        get { return m_listCaoNhanRequest; }
        set { m_listCaoNhanRequest = value; }
    }

    /// <summary>
    /// Page index (equal to m_pagingPanel.PageSelected) to button type. It is cleared and rebuilt
    /// from 0 on every CreateNormalPage pass, and read by ChangePage, GoToPage and GetPageSelected.
    /// </summary>
    Dictionary<int, KyNgoButton.EKyNgoBtnType> m_dictionaryKyNgo = new Dictionary<int, KyNgoButton.EKyNgoBtnType>();
    /// <summary>
    /// True before the first CreateUI and again after ReCreateForm. While true, CreateUI destroys
    /// all children of both panels and CreateEvent skips renaming old children.
    /// </summary>
    private bool m_firstActive = true;

    /// <summary>
    /// Queued jump. Update moves the paging panel to m_requestPage and runs ChangePage the next
    /// time it sees this flag.
    /// </summary>
    bool m_requestGoToPage = false;
    int m_requestPage;

    #endregion

    public KyNgoForm()
    {
    }

    void Start()
    {
        // move panel to original position
        m_dragPanel.ResetPosition();
    }

    /// <summary>
    /// Set at the end of CreateUI so that layout of the newly created children is redone in Update
    /// rather than inside the rebuild call.
    /// </summary>
    bool m_updateAfterCreateGUI = false;
    /// <summary>
    /// Page index Update last acted on. A difference from PageSelected means the user or MoveToPage
    /// changed the page, which triggers ChangePage.
    /// </summary>
    int m_currentPageIdx = 0;
    /// <summary>
    /// Page to come back to after a rebuild. OnActive, OnActivatePage and GoToPage update it, and
    /// CreateEvent checks the button of this index.
    /// </summary>
    int m_lastPage = 0;
    void Update()
    {
        // Polling instead of an event: any change of selection, by dragging or by MoveToPage, is
        // picked up here one frame later at most.
        if (m_currentPageIdx != m_pagingPanel.PageSelected)
        {
            m_currentPageIdx = m_pagingPanel.PageSelected;
            ChangePage();
        }
        // This block runs before the layout block below, so a jump that block queues is carried
        // out in the next frame, after the buttons and pages have been laid out.
        if (m_requestGoToPage)
        {
            m_requestGoToPage = false;
            m_pagingPanel.ResetPosition();
            m_pagingPanel.MoveToPage(m_requestPage);
            ChangePage();
        }
        if (m_updateAfterCreateGUI)
        {
            // CreateEvent places every new button and page at local position zero, so the list and
            // the paging panel must be laid out again before any page can be shown.
            m_updateAfterCreateGUI = false;
            // update panel
            m_sliderPanel.sorted = true;
            m_sliderPanel.Reposition();
            // pagging panel too
            m_pagingPanel.Pagging();
            // back to original posion
            m_pagingPanel.ResetPosition();
            // Returns to the page remembered before OnActive reset the panel to page 0. The jump
            // and the resulting ChangePage happen on the next Update.
            m_requestGoToPage = true;
            m_requestPage = m_lastPage;
        }
    }

    /// <summary>
    /// Tells the page at m_currentPageIdx to refresh from server data. An index with no entry in
    /// m_dictionaryKyNgo does nothing. It is called from Update on a change or queued jump, and
    /// from UpdateKyNgo110Info once the shared data has arrived.
    /// </summary>
    private void ChangePage()
    {
        // ThanTai notification requests are switched off on every page change and switched on
        // again only in the EKN_THAN_TAI case, so they run only while that page is selected.
        if (m_thanTaiPage)
        {
            m_thanTaiPage.EnableRequestThongBao = false;
        }
        KyNgoButton.EKyNgoBtnType button_type;

        if (m_dictionaryKyNgo.TryGetValue(m_currentPageIdx, out button_type))
        {
            switch (button_type)
            {
                case KyNgoButton.EKyNgoBtnType.EKN_AN_GA:
                    if (m_anGaPage)
                    {
                       m_anGaPage.SyncWithNetworkData();
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_BE_QUAN:
                    if (m_beQuanPage)
                    {
                        // The character ID stored through SetNhanVatBeQuanID is passed only when
                        // the previous form was SelectIntoDoiHinhForm; coming from anywhere else
                        // passes 0. UongTra and HuaNguyen below use the same rule with their own
                        // IDs.
                        if(GameManager.Instance.LastForm == FormName.SelectIntoDoiHinhForm)
                        {
                            m_beQuanPage.SyncWithNetworkData(m_nhanVatBeQuanID);
                        }
                        else
                        {
                            m_beQuanPage.SyncWithNetworkData(0);
                        }
                    }
                    break;
                // All-pages for Cao Nhan receive their data when they are created in
                // CreateCaoNhanAllPage, so there is nothing to sync on selection.
                case KyNgoButton.EKyNgoBtnType.EKN_CAO_NHAN_ALL:
                    {
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_CAO_NHAN_SINGLE:
                    if (m_caoNhanSinglePage)
                    {
                        m_caoNhanSinglePage.SyncWithNetworkData();
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_DAI_LY_HOANG_CUNG:
                    if (m_daiLyHoangCungPage)
                    {
                        // This page is rebuilt through CreateUI from the server JSON on each
                        // visit, rather than through a SyncWithNetworkData call.
                        String json = HTTP.Instance.UserInfo.Data.ServerInfo.PhieuLuuDoanDu;
                        HTTPDanhSachPhanThuongDoanDuDatMoc data = JsonMapper.ToObject<HTTPDanhSachPhanThuongDoanDuDatMoc>(json);
                        m_daiLyHoangCungPage.CreateUI(data);
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_DAP_DAU:
                    if (m_dapDauPage)
                    {
                        m_dapDauPage.SyncWithNetworkData();
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_HIEP_KHACH:
                    if (m_hiepKhachPage)
                    {
                        m_hiepKhachPage.SyncWithNetworkData();
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_HUA_NGUYEN:
                    if (m_huaNguyenPage)
                    {
                        if (GameManager.Instance.LastForm == FormName.SelectIntoDoiHinhForm)
                        {
                            m_huaNguyenPage.SyncWithNetworkData(m_nhanVatHuaNguyenID);
                        }
                        else
                        {
                            m_huaNguyenPage.SyncWithNetworkData(0);
                        }
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_LONG_MACH:
                    if (m_longMachPage)
                    {
                        m_longMachPage.SyncWithNetworkData();
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_OAN_TU_TY:
                    if (m_oanTuTiPage)
                    {
                        m_oanTuTiPage.SyncWithNetworkData();
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_TAN_THU:
                    if (m_tanthuPage)
                    {
                        m_tanthuPage.SyncWithNetworkData();
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_THAN_TAI:
                    if (m_thanTaiPage)
                    {
                        m_thanTaiPage.SyncWithNetworkData();
                        m_thanTaiPage.EnableRequestThongBao = true;
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_UONG_TRA:
                    if (m_uongTraPage)
                    {
                        if (GameManager.Instance.LastForm == FormName.SelectIntoDoiHinhForm)
                        {
                            m_uongTraPage.SyncWithNetworkData(m_nhanVatUongTraID);
                        }
                        else
                        {
                            m_uongTraPage.SyncWithNetworkData(0);
                        }
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_BAT_QUAI:
                    if (m_batQuaiPage)
                    {
                        // BatQuai, ThachSanh, NhatTamNhiDung and DocCo all read the cached
                        // KyNgo110 response. When it has not arrived, a request is sent instead,
                        // and UpdateKyNgo110Info calls ChangePage again once the response is
                        // stored.
                        if(m_daLayKyNgo110Info)
                        {
                            m_batQuaiPage.SyncWithNetworkData(m_kyNgo110Response);    
                        }
                        else
                        {
                            RequestKyNgo110Info();
                        }
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_THU_LOI:
                    if (m_thachSanhPage)
                    {
                        if (m_daLayKyNgo110Info)
                        {
                            m_thachSanhPage.SyncWithNetworkData(m_kyNgo110Response);
                        }
                        else
                        {
                            RequestKyNgo110Info();
                        }
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_NHAT_TAM_NHI_DUNG:
                    if (m_nhatTamNhiDungPage)
                    {
                        if (m_daLayKyNgo110Info)
                        {
                            m_nhatTamNhiDungPage.SyncWithNetworkData(m_kyNgo110Response);
                        }
                        else
                        {
                            RequestKyNgo110Info();
                        }
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_DOC_CO:
                    if (m_docCoPage)
                    {
                        if (m_daLayKyNgo110Info)
                        {
                            m_docCoPage.SyncWithNetworkData(m_kyNgo110Response);
                        }
                        else
                        {
                            RequestKyNgo110Info();
                        }

                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_ME_CUNG:
                    {
                        if (m_meCungPage)
                        {
                            // Passes true only when the previous form was BattleForm; otherwise
                            // the parameterless sync is used.
                            if (GameManager.Instance.LastForm == FormName.BattleForm)
                            {
                                m_meCungPage.SyncWithNetworkData(true);
                            }
                            else
                            {
                                m_meCungPage.SyncWithNetworkData();
                            }
                        }
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_TOM_CUA_CA:
                    if (m_tomCuaCaPage)
                    {
                        m_tomCuaCaPage.SyncWithNetworkData();
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_CUOI_VNY:
                    if (m_cuoiVNYPage)
                    {
                        String json = HTTP.Instance.UserInfo.Data.ServerInfo.VuongNguYen;
                        // The short-string and null checks return from ChangePage itself. This
                        // switch is its last step, so they end the refresh without touching the
                        // page.
                        if (json.Length < 5)
                            return;
                        HTTPCuoiVuongNguYen networkVariable = JsonMapper.ToObject<HTTPCuoiVuongNguYen>(json);
                        if (networkVariable == null)
                            return;
                        m_cuoiVNYPage.SyncWithNetworkData(networkVariable);
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_THUONG_HOI:
                    if (m_thuongHoiPage)
                    {
                        m_thuongHoiPage.SyncWithNetworkData();
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_TY_VO:
                    if (m_tyVoPage)
                    {
                        m_tyVoPage.SyncWithNetworkData();
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_GIUONG_HAN_NGOC:
                    if (m_giuongHanNgocPage)
                    {
                        m_giuongHanNgocPage.SyncWithNetworkData();
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_WORLDCUP:
                    if (m_worldCupPage)
                    {
                        m_worldCupPage.SyncWithNetworkData();
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_THUY_CHIEN:
                    if (m_thuyChienPage)
                    {
                        m_thuyChienPage.SyncWithNetworkData();
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_CHUA_DAO:
                    if (m_chuaDaoPage)
                    {
                        m_chuaDaoPage.SyncWithNetworkData();
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_TICH_LUY:
                    if (m_tichLuyPage)
                    {
                        String json = HTTP.Instance.UserInfo.Data.ServerInfo.NapXuNhanThuong;
                        if (json.Length < 5)
                            return;
                        HTTPEventTieuVang networkVariable = JsonMapper.ToObject<HTTPEventTieuVang>(json);
                        if (networkVariable == null)
                            return;
                        m_tichLuyPage.SyncWithNetworkData(networkVariable);
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_TRUNG_THU:
                    if (m_trungThuPage)
                    {
                        // Same guards as in CreateTrungThuPage. The page refreshes only when the
                        // event JSON is at least 5 characters long and parses to a value.
                        String json = HTTP.Instance.UserInfo.Data.ServerInfo.EventTrungThu;
                        if (json.Length < 5)
                            return;
                        EventTrungThu networkVariable = JsonMapper.ToObject<EventTrungThu>(json);
                        if (networkVariable == null)
                            return;
                        m_trungThuPage.SyncWithNetworkData();
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_THUONG_NHAN:
                    if (m_thuongNhanPage)
                    {
                        // This event's JSON comes from the account data, not the server info, and
                        // the page is refreshed through SetupGUI.
                        String json = HTTP.Instance.UserInfo.Data.Account.ThuongNhanThanBi;
                        if (json.Length < 5)
                            return;
                        ThuongNhanInfo networkVariable = JsonMapper.ToObject<ThuongNhanInfo>(json);
                        if (networkVariable == null)
                            return;
                        m_thuongNhanPage.SetupGUI();
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_THUONG_TET:
                    if (m_thuongTetPage)
                    {
                        String json = HTTP.Instance.UserInfo.Data.ServerInfo.EventThuongTet;
                        if (json.Length < 5)
                            return;
                        EventNhanThuongTet networkVariable = JsonMapper.ToObject<EventNhanThuongTet>(json);
                        if (networkVariable == null)
                            return;
                        m_thuongTetPage.SyncWithNetworkData();
                    }
                    break;
                case KyNgoButton.EKyNgoBtnType.EKN_TICH_TIEU:
                    if (m_tichTieuPage)
                    {
                        String json = HTTP.Instance.UserInfo.Data.ServerInfo.TichLuyTieu;
                        if (json.Length < 5)
                            return;
                        HTTPEventTieuVang networkVariable = JsonMapper.ToObject<HTTPEventTieuVang>(json);
                        if (networkVariable == null)
                            return;
                        m_tichTieuPage.SyncWithNetworkData(networkVariable);
                    }
                    break;
                // A type with no case here sends the view back to index 0 and runs ChangePage once
                // more. At index 0 the guard stops any further recursion, so the loop runs at most
                // twice.
                default:
                    {
                        if (m_currentPageIdx != 0)
                        {
                            m_currentPageIdx = 0;
                            ChangePage();
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Passes the frame to SetGameFrame, using the scene object named GameFrame when the inspector
    /// field is empty.
    /// </summary>
    void Awake()
    {
        if (m_gameFrame == null)
        {
            UIWidget gameframe = GameObject.Find("GameFrame").GetComponent<UIWidget>();
            SetGameFrame(gameframe);
        }
        else
        {
            SetGameFrame(m_gameFrame);
        }
    }

    #region CreateEvent
    /// <summary>
    /// Shows the World Cup page while its end time lies in the future. JSON shorter than 4
    /// characters counts as no event. Only the end time is checked, so the page appears as soon as
    /// the data exists.
    /// </summary>
    private void CreateWorldCupPage(ref int index)
    {
        string json = HTTP.Instance.UserInfo.Data.ServerInfo.EventWorldCup;
        if (json.Length < 4)
            return;
        WorldCupEvent cupEvent = JsonMapper.ToObject<WorldCupEvent>(json);
        // Example: end at 20:00 with server time 18:30 gives 5400 seconds, which is above 0, so
        // the page is kept or created. At 20:00 exactly the difference is 0 and the page is
        // treated as ended.
        if ((cupEvent.ThoiGianKetThuc - HTTP.Instance.UserInfo.GetServerTimeNow()).TotalSeconds > 0)
        {
            // This is the pattern of every Create* builder. A missing page is created, or during
            // the check pass only flagged through m_createNew. An existing page just gets the
            // current index in the dictionary and advances it, exactly as CreateEvent would.
            if (m_worldCupPage == null)
            {
                if (m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
                GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_WORLDCUP, ref index, "Prefab/GUI/WorldCup/WorldCupPaging");
                m_worldCupPage = obj.GetComponent<WorldCupPage>();
            }
            else
            {
                m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_WORLDCUP);
                index++;
            }
        }
        else
        {
            // An existing page whose event has ended flags a rebuild in the check pass, so
            // CreateUI recreates the form without it.
            if (m_worldCupPage != null && m_isCheckCreateNew)
            {
                m_createNew = true;
                return;
            }
        }
    }

    /// <summary>
    /// Calls every page builder in a fixed order, and that order becomes the page order: each
    /// builder that qualifies takes the current index and increments it. Example: if DaiLyHoangCung
    /// and ThuongNhan do not qualify, AnGa gets index 0 and BeQuan, when shown, gets 1. CreateUI
    /// adds Cao Nhan pages after all of these.
    /// </summary>
    private void CreateNormalPage(ref int index)
    {
        CreateDaiLyHoangCung(ref index);
        CreateThuongNhanPage(ref index);
        CreateAnGaPage(ref index);
        CreateBeQuanPage(ref index);
        CreateDapDauPage(ref index);
        CreateHiepKhachPage(ref index);
        CreateOanTuTiPage(ref index);
        CreateTanThuPage(ref index);
        CreateThanTaiPage(ref index);
        CreateUongTraPage(ref index);
        CreateHuaNguyenPage(ref index);
        CreateLongMachPage(ref index);
        CreateMeCungPage(ref index);
        CreateBatQuaiPage(ref index);
        CreateThachSanhPage(ref index);
        CreateNhatTamNhiDungPage(ref index);
        CreateDocCoPage(ref index);
        CreateTomCuaCaPage(ref index);
        CreateCuoiVNYPage(ref index);
        CreateThuongHoiPage(ref index);
        CreateTyVoPage(ref index);
        CreateGiuongHanNgocPage(ref index);
        CreateWorldCupPage(ref index);
        CreateThuyChienPage(ref index);
        CreateChuaDaoPage(ref index);
        CreateTichLuyPage(ref index);
        CreateTrungThuPage(ref index);
        CreateThuongTetPage(ref index);
        CreateTichTieuPage(ref index);
    }

    #endregion

    /// <summary>
    /// Rebuilds the page set from current user data. On the first run, or after ReCreateForm, it
    /// destroys all buttons and pages and builds everything. On later runs a check pass looks for
    /// pages to add or remove; if one is found, ReCreateForm rebuilds from scratch. Otherwise the
    /// Cao Nhan objects are destroyed, and the normal pass only refills m_dictionaryKyNgo before
    /// new Cao Nhan pages are added.
    /// </summary>
    private void CreateUI()
    {
        int index;
        if (m_firstActive)
        {
            // Unity carries out Destroy at the end of the frame, so the old children still exist
            // while the new ones are created below.
            ReleaseObjects();
            m_isCheckCreateNew = false;
            m_createNew = false;
        }
        else
        {
            m_isCheckCreateNew = true;
            m_createNew = false;
            // Dry run: every would-be creation returns before CreateEvent, so the builders only
            // fill the dictionary and set m_createNew. A builder's return leaves only that
            // builder, and the rest still run.
            index = 0;
            m_dictionaryKyNgo.Clear();
            CreateNormalPage(ref index);
            if (m_createNew)
            {
                // ReCreateForm nulls every page field, sets m_firstActive and calls CreateUI
                // again, so this outer call must stop here.
                ReCreateForm();
                return;
            }
            m_isCheckCreateNew = false;

            // Cao Nhan pages never survive a rebuild. Every page child with either Cao Nhan
            // component, and every button of those two types, is removed so the block below can
            // recreate them from current account data.
            if (m_caoNhanAllPages.Count > 0 || m_caoNhanSinglePage != null)
            {
                foreach (Transform child in m_pagingPanel.transform)
                {
                    CaoNhanAllPage tmp = child.gameObject.GetComponent<CaoNhanAllPage>();
                    if (tmp)
                    {
                        // Deactivated first because Destroy only completes at the end of the
                        // frame; this hides the object immediately.
                        child.gameObject.SetActive(false);
                        GameObject.Destroy(child.gameObject);
                    }

                    CaoNhanSinglePage cnsp = child.gameObject.GetComponent<CaoNhanSinglePage>();
                    if (cnsp)
                    {
                        child.gameObject.SetActive(false);
                        GameObject.Destroy(child.gameObject);
                    }
                }
                foreach (Transform child in m_sliderPanel.transform)
                {
                    KyNgoButton button = child.gameObject.GetComponent<KyNgoButton>();
                    if (button != null)
                    {
                        if (button.Type == KyNgoButton.EKyNgoBtnType.EKN_CAO_NHAN_ALL 
                            || button.Type == KyNgoButton.EKyNgoBtnType.EKN_CAO_NHAN_SINGLE)
                        {
                            child.gameObject.SetActive(false);
                            GameObject.Destroy(child.gameObject);
                        }
                    }
                }
                // Nulled so CreateCaoNhanSinglePage builds a new single page instead of only
                // assigning an index to the destroyed one.
                m_caoNhanSinglePage = null;
            }

        }
        // Real pass. With m_isCheckCreateNew false, every qualifying page that is missing is
        // created, and the dictionary is rebuilt from index 0.
        index = 0;
        m_dictionaryKyNgo.Clear();
        CreateNormalPage(ref index);

        #region Create Cao Nhan

        try
        {
            m_caoNhanAllPages.Clear();

            // Account data of 5 characters or fewer is treated as having no Cao Nhan entries.
            if (HTTP.Instance.UserInfo.Data.Account.CaoNhan.Length > 5)
            {
                List<HTTPCaoNhanData> caoNhan_data = JsonMapper.ToObject<List<HTTPCaoNhanData>>(HTTP.Instance.UserInfo.Data.Account.CaoNhan);

                bool need_create_caonhan_single = false;
                // Each entry with T equal to 0 gets its own all-page and passes its list position
                // i as its Cao Nhan index. Any other entry with C above 0 only marks that the
                // single shared page is needed. Example: entries (T,C) = (0,x), (1,0), (1,2) give
                // one all-page with index 0 and one single page.
                for (int i = 0; i < caoNhan_data.Count; i++)
                {
                    if ((int)caoNhan_data[i].T == 0)
                    {
                        CreateCaoNhanAllPage(ref index, caoNhan_data[i], i);
                    }
                    else
                    {
                        if (caoNhan_data[i].C > 0)
                        {
                            need_create_caonhan_single = true;
                        }
                    }
                }
                if (need_create_caonhan_single)
                {
                    CreateCaoNhanSinglePage(ref index);
                }
            }
        }
        catch (System.Exception ex)
        {
            // A parse failure is only logged with the raw string. Pages created before it remain,
            // and the rest of CreateUI still runs.
            Debug.Log("KyNgoFrom:CreateUI: Error parse CaoNhan data :" + HTTP.Instance.UserInfo.Data.Account.CaoNhan);
        }

        #endregion

        // Any of the four pages that read the shared KyNgo110 response causes a fresh request.
        // Until it arrives, m_daLayKyNgo110Info stays false.
        if (m_batQuaiPage != null
            || m_thachSanhPage != null
            || m_nhatTamNhiDungPage != null
            || m_docCoPage != null)
        {
            RequestKyNgo110Info();
        }

        // From here on, CreateUI starts with the check pass.
        m_firstActive = false;

        // Layout and the return to m_lastPage are left to the next Update.
        m_updateAfterCreateGUI = true;
    }

    /// <summary>
    /// Marks the cached response as stale, then sends the request with
    /// HTTP.Instance.WaitForGetKyNgo110Info as its callback. UpdateKyNgo110Info is the method in
    /// this form that stores such a response.
    /// </summary>
    private void RequestKyNgo110Info()
    {
        m_daLayKyNgo110Info = false;
        HTTP.Instance.GetKyNgo110Info(new HTTP.OnRequest(HTTP.Instance.WaitForGetKyNgo110Info), false);
    }

    #region Create Event

    /// <summary>
    /// Adds one page. It records buttonIndex in m_dictionaryKyNgo, instantiates the button and page
    /// prefabs under the two panels, names both from the index, wires the button back to
    /// OnActivatePage and advances buttonIndex by one. It returns the page object so the caller can
    /// take its page component.
    /// </summary>
    GameObject CreateEvent(KyNgoButton.EKyNgoBtnType buttonType, ref int buttonIndex, string pageName)
    {
        // Dictionary.Add throws ArgumentException on a duplicate key, so each index may be used
        // once per pass. That is why every pass clears m_dictionaryKyNgo and starts at 0.
        m_dictionaryKyNgo.Add(buttonIndex, buttonType);
        // create kyngo button
        GameObject go = (GameObject)Instantiate(Resources.Load("Prefab/GUI/KyNgoButton"));
        // Two-digit, zero-padded index: index 3 gives Page03btn and index 12 gives Page12btn.
        string obj_name = string.Format("Page{0}btn", buttonIndex.ToString("00"));
        // rename the old object with the same name
        if (!m_firstActive)
        {
            foreach (Transform child in m_sliderPanel.transform)
            {
                if (child.gameObject.name == obj_name)
                {
                    child.gameObject.name = obj_name + "x";
                    break;
                }
            }
        }

        go.name = obj_name;
        go.transform.parent = m_sliderPanel.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localPosition = Vector3.zero;
        // All buttons share the slider panel as radio root, so at most one of them is checked at a
        // time.
        go.GetComponent<UICheckbox>().radioButtonRoot = m_sliderPanel.transform;
        // Only the button of the remembered page starts checked.
        if (buttonIndex == m_lastPage)
        {
            go.GetComponent<UICheckbox>().isChecked = true;
        }
        else
        {
            go.GetComponent<UICheckbox>().isChecked = false;
        }
        KyNgoButton kyngo_button = go.GetComponent<KyNgoButton>();
        kyngo_button.Type = buttonType;
        kyngo_button.ButtonIdx = buttonIndex;
        // The button reports activation and clicks to OnActivatePage together with its ButtonIdx.
        kyngo_button.OnActivateEvent = OnActivatePage;
        // create page
        GameObject page = null;
        page = (GameObject)Instantiate(Resources.Load(pageName));
        // Content objects use the same index scheme, for example Page03Content, and the same
        // renaming rule as the buttons.
        obj_name = string.Format("Page{0}Content", buttonIndex.ToString("00"));
        // rename the old object with the same name
        if (!m_firstActive)
        {
            foreach (Transform child in m_pagingPanel.transform)
            {
                if (child.gameObject.name == obj_name)
                {
                    child.gameObject.name = obj_name + "x";
                    break;
                }
            }
        }

        page.name = obj_name;
        page.transform.parent = m_pagingPanel.transform;
        page.transform.localScale = Vector3.one;
        page.transform.localRotation = Quaternion.identity;
        page.transform.localPosition = Vector3.zero;
        // Advanced only after both objects exist, so the next builder gets the following index.
        buttonIndex++;
        return page;
    }

    /// <summary>
    /// Shows the page only inside the event window: started (start minus now at or below zero) and
    /// not yet ended (end minus now above zero). Example: a start one hour ago gives -3600 seconds
    /// and an end in two hours gives 7200, so the page is shown. Any exception, such as a parse
    /// error, is logged and no page is built.
    /// </summary>
    void CreateThuongTetPage(ref int index)
    {
        try
        {
            String json = HTTP.Instance.UserInfo.Data.ServerInfo.EventThuongTet;
            if (json.Length < 5)
                return;
            EventNhanThuongTet networkVariable = JsonMapper.ToObject<EventNhanThuongTet>(json);
            if (networkVariable == null)
                return;

            var startTimeEvent = networkVariable.ThoiGianBatDau - HTTP.Instance.UserInfo.GetServerTimeNow();
            var endTimeEvent = networkVariable.ThoiGianKetThuc - HTTP.Instance.UserInfo.GetServerTimeNow();
            if (startTimeEvent.TotalSeconds <= 0 && endTimeEvent.TotalSeconds > 0)
            {
                if (m_thuongTetPage == null)
                {
                    if (m_isCheckCreateNew)
                    {
                        m_createNew = true;
                        return;
                    }
                    GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_THUONG_TET, ref index, "Prefab/GUI/ThuongTetPaging");
                    m_thuongTetPage = obj.GetComponent<ThuongTetPage>();
                }
                else
                {
                    m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_THUONG_TET);
                    index++;
                }
            }
            else
            {
                if (m_thuongTetPage != null && m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log("CreateThuongTetPage error: " + ex.Message);
        }
    }

    /// <summary>
    /// Reads the event from account data. The end time is a string parsed with the invariant
    /// culture, and only the end is checked, so the page shows from the moment the data exists
    /// until that time.
    /// </summary>
    void CreateThuongNhanPage(ref int index)
    {
        try
        {
            String json = HTTP.Instance.UserInfo.Data.Account.ThuongNhanThanBi;
            if (json.Length < 5)
                return;
            ThuongNhanInfo networkVariable = JsonMapper.ToObject<ThuongNhanInfo>(json);
            if (networkVariable == null)
                return;

            // DateTime.Parse throws FormatException on a string it cannot read; the catch below
            // logs it and no page is built.
            var endTimeEvent = DateTime.Parse(networkVariable.ThoiGianKetThuc, System.Globalization.CultureInfo.InvariantCulture) - HTTP.Instance.UserInfo.GetServerTimeNow();
            if (endTimeEvent.TotalSeconds > 0)
            {
                if (m_thuongNhanPage == null)
                {
                    if (m_isCheckCreateNew)
                    {
                        m_createNew = true;
                        return;
                    }
                    GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_THUONG_NHAN, ref index, "Prefab/GUI/ThuongNhanThanBiPaging");
                    m_thuongNhanPage = obj.GetComponent<ThuongNhanPage>();
                }
                else
                {
                    m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_THUONG_NHAN);
                    index++;
                }
            }
            else
            {
                if (m_thuongNhanPage != null && m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log("CreateThuongNhanPage error");
        }
    }

    /// <summary>
    /// Same start-and-end window as the other timed events, except that the end is pushed back.
    /// </summary>
    void CreateTrungThuPage(ref int index)
    {
        try
        {
            String json = HTTP.Instance.UserInfo.Data.ServerInfo.EventTrungThu;
            if (json.Length < 5)
                return;
            EventTrungThu networkVariable = JsonMapper.ToObject<EventTrungThu>(json);
            if (networkVariable == null)
                return;

            var startTimeEvent = networkVariable.ThoiGianBatDau - HTTP.Instance.UserInfo.GetServerTimeNow();
            // The page stays three days past the event end. Example: an end at day 10, 00:00 keeps
            // the page until day 13, 00:00.
            var endTimeEvent = (networkVariable.ThoiGianKetThuc.AddDays(3)) - HTTP.Instance.UserInfo.GetServerTimeNow();
            if (startTimeEvent.TotalSeconds <= 0 && endTimeEvent.TotalSeconds > 0)
            {
                if (m_trungThuPage == null)
                {
                    if (m_isCheckCreateNew)
                    {
                        m_createNew = true;
                        return;
                    }
                    GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_TRUNG_THU, ref index, "Prefab/GUI/TrungThuPaging");
                    m_trungThuPage = obj.GetComponent<TrungThuPage>();
                }
                else
                {
                    m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_TRUNG_THU);
                    index++;
                }
            }
            else
            {
                if (m_trungThuPage != null && m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log("CreateTrungThuPage error");
        }
    }

    /// <summary>
    /// Reads the NapXuNhanThuong event and uses the same started-and-not-ended window as
    /// CreateThuongTetPage.
    /// </summary>
    void CreateTichLuyPage(ref int index)
    {
        try
        {
            String json = HTTP.Instance.UserInfo.Data.ServerInfo.NapXuNhanThuong;
            if (json.Length < 5)
                return;
            HTTPEventTieuVang networkVariable = JsonMapper.ToObject<HTTPEventTieuVang>(json);
            if (networkVariable == null)
                return;

            var startTimeEvent = networkVariable.ThoiGianBatDau - HTTP.Instance.UserInfo.GetServerTimeNow();
            var endTimeEvent = networkVariable.ThoiGianKetThuc - HTTP.Instance.UserInfo.GetServerTimeNow();
            if (startTimeEvent.TotalSeconds <= 0 && endTimeEvent.TotalSeconds > 0)
            {
                if (m_tichLuyPage == null)
                {
                    if (m_isCheckCreateNew)
                    {
                        m_createNew = true;
                        return;
                    }
                    GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_TICH_LUY, ref index, "Prefab/GUI/TichLuyPaging");
                    m_tichLuyPage = obj.GetComponent<TichLuyPage>();
                }
                else
                {
                    m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_TICH_LUY);
                    index++;
                }
            }
            else
            {
                if (m_tichLuyPage != null && m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log("CreateTichLuyPage error");
        }
    }

    /// <summary>
    /// Parses the TichLuyTieu data into the same HTTPEventTieuVang type used by CreateTichLuyPage
    /// and applies the same time window.
    /// </summary>
    void CreateTichTieuPage(ref int index)
    {
        try
        {
            String json = HTTP.Instance.UserInfo.Data.ServerInfo.TichLuyTieu;
            // This event requires at least 20 characters of JSON before parsing is tried; shorter
            // strings count as no event.
            if (json.Length < 20)
                return;
            HTTPEventTieuVang networkVariable = JsonMapper.ToObject<HTTPEventTieuVang>(json);
            if (networkVariable == null)
                return;

            var startTimeEvent = networkVariable.ThoiGianBatDau - HTTP.Instance.UserInfo.GetServerTimeNow();
            var endTimeEvent = networkVariable.ThoiGianKetThuc - HTTP.Instance.UserInfo.GetServerTimeNow();
            if (startTimeEvent.TotalSeconds <= 0 && endTimeEvent.TotalSeconds > 0)
            {
                if (m_tichTieuPage == null)
                {
                    if (m_isCheckCreateNew)
                    {
                        m_createNew = true;
                        return;
                    }
                    GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_TICH_TIEU, ref index, "Prefab/GUI/TichTieuPaging");
                    m_tichTieuPage = obj.GetComponent<TichTieuPage>();
                }
                else
                {
                    m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_TICH_TIEU);
                    index++;
                }
            }
            else
            {
                if (m_tichTieuPage != null && m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log("CreateTichTieuPage error");
        }
    }
    /// <summary>
    /// Shown for players at or above level FunctionLevel.EBanTau while the server lock list does
    /// not contain "ThuyChien;". CreateThuyChienPage uses the identical condition, so the two pages
    /// appear and disappear together.
    /// </summary>
    void CreateChuaDaoPage(ref int index)
    {
        try
        {
            // Plain substring test on the lock list, trailing semicolon included.
            bool isThuyChienLocked = HTTP.Instance.UserInfo.Data.ServerInfo.LockTinhNang.Contains("ThuyChien;");
            int playerLevel = HTTP.Instance.UserInfo.Data.Account.Level;
            if (!isThuyChienLocked && playerLevel >= (int)FunctionLevel.EBanTau)
            {
                if (m_chuaDaoPage == null)
                {
                    if (m_isCheckCreateNew)
                    {
                        m_createNew = true;
                        return;
                    }
                    GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_CHUA_DAO, ref index, "Prefab/GUI/ChuaDaoPaging");
                    m_chuaDaoPage = obj.GetComponent<ChuaDaoPage>();
                }
                else
                {
                    m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_CHUA_DAO);
                    index++;
                }
            }
            else
            {
                if (m_chuaDaoPage != null && m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log("CreateChuaDaoPage error");
        }
    }
    /// <summary>
    /// Same level and lock-list condition as CreateChuaDaoPage; only the page type and prefab
    /// differ.
    /// </summary>
    void CreateThuyChienPage(ref int index)
    {
        try
        {
            bool isThuyChienLocked = HTTP.Instance.UserInfo.Data.ServerInfo.LockTinhNang.Contains("ThuyChien;");
            int playerLevel = HTTP.Instance.UserInfo.Data.Account.Level;
            if (!isThuyChienLocked && playerLevel >= (int)FunctionLevel.EBanTau)
            {
                if (m_thuyChienPage == null)
                {
                    if (m_isCheckCreateNew)
                    {
                        m_createNew = true;
                        return;
                    }
                    GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_THUY_CHIEN, ref index, "Prefab/GUI/ThuyChienPaging");
                    m_thuyChienPage = obj.GetComponent<ThuyChienPage>();
                }
                else
                {
                    m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_THUY_CHIEN);
                    index++;
                }
            }
            else
            {
                if (m_thuyChienPage != null && m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log("CreateThuyChienPage error");
        }
    }


    /// <summary>
    /// Same started-and-not-ended window as the other timed events, read from the BauCua JSON.
    /// </summary>
    void CreateTomCuaCaPage(ref int index)
    {
        try
        {
            String json = HTTP.Instance.UserInfo.Data.ServerInfo.BauCua;
            if (json.Length < 5)
                return;
            HTTPEventBauCua networkVariable = JsonMapper.ToObject<HTTPEventBauCua>(json);
            if (networkVariable == null)
                return;

            var startTimeEvent = networkVariable.ThoiGianBatDau - HTTP.Instance.UserInfo.GetServerTimeNow();
            var endTimeEvent = networkVariable.ThoiGianKetThuc - HTTP.Instance.UserInfo.GetServerTimeNow();
            if (startTimeEvent.TotalSeconds <= 0 && endTimeEvent.TotalSeconds > 0)
            {
                if (m_tomCuaCaPage == null)
                {
                    if (m_isCheckCreateNew)
                    {
                        m_createNew = true;
                        return;
                    }
                    GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_TOM_CUA_CA, ref index, "Prefab/GUI/TomCuaCaPaging");
                    m_tomCuaCaPage = obj.GetComponent<TomCuaCaPage>();
                }
                else
                {
                    m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_TOM_CUA_CA);
                    index++;
                }
            }
            else
            {
                if (m_tomCuaCaPage != null && m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log("CreateTomCuaCaPage error");
        }
    }

    /// <summary>
    /// Uses a plain end time from the server info, with no start check and no JSON to parse.
    /// </summary>
    void CreateTyVoPage(ref int index)
    {
        try
        {
            DateTime data = HTTP.Instance.UserInfo.Data.ServerInfo.TimeTyVo;
            TimeSpan endTimeEvent = data - HTTP.Instance.UserInfo.GetServerTimeNow();
            if (endTimeEvent.TotalSeconds > 0)
            {
                if (m_tyVoPage == null)
                {
                    if (m_isCheckCreateNew)
                    {
                        m_createNew = true;
                        return;
                    }
                    GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_TY_VO, ref index, "Prefab/GUI/TyVoPaging");
                    m_tyVoPage = obj.GetComponent<TyVoPage>();
                }
                else
                {
                    m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_TY_VO);
                    index++;
                }
            }
            else
            {
                if (m_tyVoPage != null && m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log("CreateTyVoPage error: " + ex.Message);
        }
    }

    /// <summary>
    /// Same end-time-only rule as CreateTyVoPage, based on TimeHanNgoc.
    /// </summary>
    void CreateGiuongHanNgocPage(ref int index)
    {
        try
        {
            DateTime data = HTTP.Instance.UserInfo.Data.ServerInfo.TimeHanNgoc;
            TimeSpan endTimeEvent = data - HTTP.Instance.UserInfo.GetServerTimeNow();
            if (endTimeEvent.TotalSeconds > 0)
            {
                if (m_giuongHanNgocPage == null)
                {
                    if (m_isCheckCreateNew)
                    {
                        m_createNew = true;
                        return;
                    }
                    GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_GIUONG_HAN_NGOC, ref index, "Prefab/GUI/GiuongHanNgocPaging");
                    m_giuongHanNgocPage = obj.GetComponent<GiuongHanNgocPage>();
                }
                else
                {
                    m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_GIUONG_HAN_NGOC);
                    index++;
                }
            }
            else
            {
                if (m_giuongHanNgocPage != null && m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log("CreateTyVoPage error: " + ex.Message);
        }
    }

    /// <summary>
    /// Same started-and-not-ended window as the other timed events, read from the VuongNguYen JSON.
    /// </summary>
    void CreateCuoiVNYPage(ref int index)
    {
        try
        {
            String json = HTTP.Instance.UserInfo.Data.ServerInfo.VuongNguYen;
            if (json.Length < 5)
                return;
            HTTPCuoiVuongNguYen networkVariable = JsonMapper.ToObject<HTTPCuoiVuongNguYen>(json);
            if (networkVariable == null)
                return;

            var startTimeEvent = networkVariable.ThoiGianBatDau - HTTP.Instance.UserInfo.GetServerTimeNow();
            var endTimeEvent = networkVariable.ThoiGianKetThuc - HTTP.Instance.UserInfo.GetServerTimeNow();
            if (startTimeEvent.TotalSeconds <= 0 && endTimeEvent.TotalSeconds > 0)
            {
                if (m_cuoiVNYPage == null)
                {
                    if (m_isCheckCreateNew)
                    {
                        m_createNew = true;
                        return;
                    }
                    GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_CUOI_VNY, ref index, "Prefab/GUI/CuoiVNYPaging");
                    m_cuoiVNYPage = obj.GetComponent<CuoiVNYPage>();
                }
                else
                {
                    m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_CUOI_VNY);
                    index++;
                }
            }
            else
            {
                if (m_cuoiVNYPage != null && m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log("CreateCuoiVNYPage error");
        }
    }

    /// <summary>
    /// Shown until RuongThachSanhTime. There is no try/catch here, so an exception thrown while
    /// reading the data leaves CreateNormalPage and CreateUI.
    /// </summary>
    void CreateThachSanhPage(ref int index)
    {
        if (((HTTP.Instance.UserInfo.Data.ServerInfo.RuongThachSanhTime
            - HTTP.Instance.UserInfo.GetServerTimeNow()).TotalSeconds > 0) )
        {
            if (m_thachSanhPage == null)
            {
                if (m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
                GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_THU_LOI, ref index, "Prefab/GUI/ThachSanhPaging");
                m_thachSanhPage = obj.GetComponent<ThachSanhPage>();
            }
            else
            {
                m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_THU_LOI);
                index++;
            }
        }
        else
        {
            if (m_thachSanhPage != null && m_isCheckCreateNew)
            {
                m_createNew = true;
                return;
            }
        }
    }

    /// <summary>
    /// Keeps the page until the EventKhieuChienInfo end time. Comparing the TimeSpan with
    /// TimeSpan.Zero works the same as testing TotalSeconds above 0.
    /// </summary>
    void CreateDocCoPage(ref int index)
    {
        String json = HTTP.Instance.UserInfo.Data.ServerInfo.EventKhieuChienInfo;
        if (json.Length < 5)
            return;
        HTTPEventKhieuChienInfo networkVariable = JsonMapper.ToObject<HTTPEventKhieuChienInfo>(json);
        if (networkVariable == null)
            return;

        if (networkVariable.ThoiGianKetThuc - HTTP.Instance.UserInfo.GetServerTimeNow() > TimeSpan.Zero)
        {
            if (m_docCoPage == null)
            {
                if (m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
                GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_DOC_CO, ref index, "Prefab/GUI/DocCoPaging");
                m_docCoPage = obj.GetComponent<DocCoPage>();
            }
            else
            {
                m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_DOC_CO);
                index++;
            }
        }
        else
        {
            if (m_docCoPage != null && m_isCheckCreateNew)
            {
                m_createNew = true;
                return;
            }
        }
    }

    /// <summary>
    /// Parses before the length test, then requires more than 5 characters and a ThoiGian still in
    /// the future. With no start check, the page shows as soon as valid data exists.
    /// </summary>
    void CreateNhatTamNhiDungPage(ref int index)
    {
        HTTPEventNhatTamNhiDung nhatTamNhiDung = LitJson.JsonMapper.ToObject<HTTPEventNhatTamNhiDung>(HTTP.Instance.UserInfo.Data.ServerInfo.EventNhatTamNhiDung);
        if (nhatTamNhiDung != null
                && (HTTP.Instance.UserInfo.Data.ServerInfo.EventNhatTamNhiDung.Length > 5) 
                && (nhatTamNhiDung.ThoiGian - HTTP.Instance.UserInfo.GetServerTimeNow()).TotalSeconds > 0)
                
        {
            if (m_nhatTamNhiDungPage == null)
            {
                if (m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
                GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_NHAT_TAM_NHI_DUNG, ref index, "Prefab/GUI/NhatTamNhiDungPaging");
                m_nhatTamNhiDungPage = obj.GetComponent<NhatTamNhiDungPage>();
            }
            else
            {
                m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_NHAT_TAM_NHI_DUNG);
                index++;
            }
        }
        else
        {
            if (m_nhatTamNhiDungPage != null && m_isCheckCreateNew)
            {
                m_createNew = true;
                return;
            }
        }
    }

    /// <summary>
    /// Unlike the other timed builders, this one flags a rebuild both when the window has closed
    /// and when the data is missing or too short.
    /// </summary>
    void CreateThuongHoiPage(ref int index)
    {
        try
        {
            HTTPKyNgoDoiVatPham kyNgoDoiVatPham = LitJson.JsonMapper.ToObject<HTTPKyNgoDoiVatPham>(HTTP.Instance.UserInfo.Data.ServerInfo.KyNgoDoiVatPham);
            // Parsing happens before the length test. && short-circuits, so a null result skips
            // reading Length.
            if (kyNgoDoiVatPham != null && (HTTP.Instance.UserInfo.Data.ServerInfo.KyNgoDoiVatPham.Length > 5))
            {
                var startTimeEvent = kyNgoDoiVatPham.ThoiGianBatDau - HTTP.Instance.UserInfo.GetServerTimeNow();
                var endTimeEvent = kyNgoDoiVatPham.ThoiGianKetThuc - HTTP.Instance.UserInfo.GetServerTimeNow();
                if (startTimeEvent.TotalSeconds <= 0 && endTimeEvent.TotalSeconds > 0)
                {
                    if (m_thuongHoiPage == null)
                    {
                        if (m_isCheckCreateNew)
                        {
                            m_createNew = true;
                            return;
                        }
                        GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_THUONG_HOI, ref index, "Prefab/GUI/ThuongHoiPaging");
                        m_thuongHoiPage = obj.GetComponent<ThuongHoiPage>();
                    }
                    else
                    {
                        m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_THUONG_HOI);
                        index++;
                    }
                }
                else
                {
                    if (m_thuongHoiPage != null && m_isCheckCreateNew)
                    {
                        m_createNew = true;
                        return;
                    }
                }
            }
            else
            {
                if (m_thuongHoiPage != null && m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log("CreateThuongHoiPage error");
        }
    }
    /// <summary>
    /// Shown while at least one of the eight listed tutorial bits is unset. A TanThuFlag of 0 has
    /// no bits set and shows the page directly. Example: once all eight bits are set, the page is
    /// hidden, and an existing page triggers a rebuild in the check pass.
    /// </summary>
    void CreateBatQuaiPage(ref int index)
    {
        bool createBatQuai = false;
        if (HTTP.Instance.UserInfo.Data.Account.TanThuFlag == 0)
        {
            createBatQuai = true;
        }
        else if (!(CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.BatQuaiTayDu)
            && CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.BatQuaiBachCot)
            && CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.BatQuaiTieuCap)
            && CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.BatQuaiHoanGia)
            && CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.BatQuaiBachToan)
            && CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.KhieuChien)
            && CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.TanApDocCo)
            && CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.RuongThachSanh)))
        {
            createBatQuai = true;
        }
        if (createBatQuai)
        {
            if (m_batQuaiPage == null)
            {
                if (m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
                GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_BAT_QUAI, ref index, "Prefab/GUI/BatQuaiPaging");
                m_batQuaiPage = obj.GetComponent<BatQuaiPage>();
            }
            else
            {
                m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_BAT_QUAI);
                index++;
            }
        }
        else
        {
            if (m_batQuaiPage != null && m_isCheckCreateNew)
            {
                m_createNew = true;
                return;
            }
        }
    }

    /// <summary>
    /// Level-only gate with no else branch, so an existing page is never flagged for removal here.
    /// </summary>
    void CreateMeCungPage(ref int index)
    {
        if (HTTP.Instance.UserInfo.Data.Account.Level >= (int)FunctionLevel.MeCung)
        {
            if (m_meCungPage == null)
            {
                if (m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
                GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_ME_CUNG, ref index, "Prefab/GUI/MeCungPaging");
                m_meCungPage = obj.GetComponent<MeCungPage>();
            }
            else
            {
                m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_ME_CUNG);
                index++;
            }
        }
    }

    /// <summary>
    /// Level-only gate against FunctionLevel.KyNgoLongMach; like CreateMeCungPage, it never flags
    /// an existing page for removal.
    /// </summary>
    void CreateLongMachPage(ref int index)
    {
        if (HTTP.Instance.UserInfo.Data.Account.Level >= (int)FunctionLevel.KyNgoLongMach)
        {
            if (m_longMachPage == null)
            {
                if(m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
                GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_LONG_MACH, ref index, "Prefab/GUI/LongMachPaging");
                m_longMachPage = obj.GetComponent<LongMachPage>();
            }
            else
            {
                m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_LONG_MACH);
                index++;
            }
        }
    }

    /// <summary>
    /// Level-only gate against FunctionLevel.KyNgoHuaNguyen, with no removal branch.
    /// </summary>
    void CreateHuaNguyenPage(ref int index)
    {
        if (HTTP.Instance.UserInfo.Data.Account.Level >= (int)FunctionLevel.KyNgoHuaNguyen)
        {
            if (m_huaNguyenPage == null)
            {
                if (m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
                GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_HUA_NGUYEN, ref index, "Prefab/GUI/HuaNguyenPaging");
                m_huaNguyenPage = obj.GetComponent<HuaNguyenPage>();
            }
            else
            {
                m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_HUA_NGUYEN);
                index++;
            }
        }
    }

    /// <summary>
    /// Level-only gate against FunctionLevel.KyNgoUongTra, with no removal branch.
    /// </summary>
    void CreateUongTraPage(ref int index)
    {
        if (HTTP.Instance.UserInfo.Data.Account.Level >= (int)FunctionLevel.KyNgoUongTra)
        {
            if (m_uongTraPage == null)
            {
                if (m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
                GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_UONG_TRA, ref index, "Prefab/GUI/UongTraPaging");
                m_uongTraPage = obj.GetComponent<UongTraPage>();
            }
            else
            {
                m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_UONG_TRA);
                index++;
            }
        }
    }

    /// <summary>
    /// Shown while any of the four listed tutorial bits is unset and the account is less than 10
    /// whole days old. TimeSpan.Days truncates, so 9 days 23 hours counts as 9 and the page still
    /// shows; from 10 days on, an existing page is dropped on the next check pass.
    /// </summary>
    void CreateHiepKhachPage(ref int index)
    {
        bool createThanTai = false;
        if (HTTP.Instance.UserInfo.Data.Account.TanThuFlag == 0)
        {
            createThanTai = true;
        }
        else if (!(CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.GapMangCuopThanKiem)))
        {
            createThanTai = true;
        }
        else if (!(CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.GapMangCuopThanDao)))
        {
            createThanTai = true;
        }
        else if (!(CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.GapMangCuopThanThuong)))
        {
            createThanTai = true;
        }
        else if (!(CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.GapMangCuopThanCung)))
        {
            createThanTai = true;
        }

        if (createThanTai)
        {
            if ((HTTP.Instance.UserInfo.GetServerTimeNow() - HTTP.Instance.UserInfo.Data.Account.RegisterTime).Days < 10)
            {
                if (m_hiepKhachPage == null)
                {
                    if (m_isCheckCreateNew)
                    {
                        m_createNew = true;
                        return;
                    }
                    GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_HIEP_KHACH, ref index, "Prefab/GUI/HiepKhachHanhPaging");
                    m_hiepKhachPage = obj.GetComponent<HiepKhachPage>();
                }
                else
                {
                    m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_HIEP_KHACH);
                    index++;
                }
            }
            else if (m_hiepKhachPage != null && m_isCheckCreateNew)
            {
                m_createNew = true;
                return;
            }
        }
        else
        {
            // Once all four bits are set, an existing page forces a rebuild so it disappears.
            if (m_hiepKhachPage != null)
            {
                if (m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Character IDs chosen for BeQuan, UongTra and HuaNguyen. ChangePage passes them to their
    /// pages only when returning from SelectIntoDoiHinhForm.
    /// </summary>
    int m_nhanVatBeQuanID = 0;
    int m_nhanVatUongTraID = 0;
    int m_nhanVatHuaNguyenID = 0;
    void CreateBeQuanPage(ref int index)
    {
        // && binds tighter than ||. The page shows when the VP_BeQuanQuyenTruc item exists with a
        // positive quantity, or when a BeQuan character ID above 0 is stored, whatever the item
        // count. Find yields null when no item matches.
        HTTPGetUserInfoResponse.vatphamtieuthu kyLanBeQuanCompetingResult = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_BeQuanQuyenTruc");
        if (kyLanBeQuanCompetingResult != null
            && kyLanBeQuanCompetingResult.Quantity > 0
            || HTTP.Instance.UserInfo.Data.GiaTriThoiGian.NhanVatBeQuanID > 0)
        {
            if (m_beQuanPage == null)
            {
                if (m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
                GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_BE_QUAN, ref index, "Prefab/GUI/BeQuanPaging");
                m_beQuanPage = obj.GetComponent<BeQuanPage>();
            }
            else
            {
                m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_BE_QUAN);
                index++;
            }
        }
        else
        {
            if (m_beQuanPage != null && m_isCheckCreateNew)
            {
                m_createNew = true;
                return;
            }
        }
    }

    /// <summary>
    /// Always shown: with no eligibility test, it is never flagged for removal.
    /// </summary>
    void CreateAnGaPage(ref int index)
    {
        if (m_anGaPage == null)
        {
            if (m_isCheckCreateNew)
            {
                m_createNew = true;
                return;
            }
            GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_AN_GA, ref index, "Prefab/GUI/AnGaPaging");
            m_anGaPage = obj.GetComponent<AnGaPage>();
        }
        else
        {
            m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_AN_GA);
            index++;
        }
    }

    /// <summary>
    /// Always shown, like AnGa, so it only takes an index or is created once.
    /// </summary>
    void CreateDapDauPage(ref int index)
    {
        if (m_dapDauPage == null)
        {
            if (m_isCheckCreateNew)
            {
                m_createNew = true;
                return;
            }
            GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_DAP_DAU, ref index, "Prefab/GUI/DapDauPaging");
            m_dapDauPage = obj.GetComponent<DapDauPage>();
        }
        else
        {
            m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_DAP_DAU);
            index++;
        }
    }

    /// <summary>
    /// Level-only gate against FunctionLevel.OanTuTy, with no removal branch.
    /// </summary>
    void CreateOanTuTiPage(ref int index)
    {
        if (HTTP.Instance.UserInfo.Data.Account.Level >= (int) FunctionLevel.OanTuTy)
        {
            if (m_oanTuTiPage == null)
            {
                if (m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
                GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_OAN_TU_TY, ref index, "Prefab/GUI/OanTuTyPaging");
                m_oanTuTiPage = obj.GetComponent<OanTuTyPage>();
            }
            else
            {
                m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_OAN_TU_TY);
                index++;
            }
        }
    }

    /// <summary>
    /// Shown while any of the five listed tutorial bits is unset and the account is less than 5
    /// whole days old. Example: registered 4 days 20 hours ago gives Days = 4, so the page is
    /// shown. An existing page is flagged for removal when either condition fails.
    /// </summary>
    void CreateThanTaiPage(ref int index)
    {

        bool createThanTai = false;
        if (HTTP.Instance.UserInfo.Data.Account.TanThuFlag == 0)
        {
            createThanTai = true;
        }
        else if (!(CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.GapThanTai1)))
        {
            createThanTai = true;
        }
        else if (!(CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.GapThanTai2)))
        {
            createThanTai = true;
        }
        else if (!(CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.GapThanTai3)))
        {
            createThanTai = true;
        }
        else if (!(CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.RuongQuynhHoa)))
        {
            createThanTai = true;
        }

        if (createThanTai)
        {
            if ((HTTP.Instance.UserInfo.GetServerTimeNow()- HTTP.Instance.UserInfo.Data.Account.RegisterTime).Days < 5)
            {
                if (m_thanTaiPage == null)
                {
                    if (m_isCheckCreateNew)
                    {
                        m_createNew = true;
                        return;
                    }
                    GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_THAN_TAI, ref index, "Prefab/GUI/ThanTaiPaging");
                    m_thanTaiPage = obj.GetComponent<ThanTaiPage>();
                }
                else
                {
                    m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_THAN_TAI);
                    index++;
                }
            }
            else if (m_thanTaiPage != null && m_isCheckCreateNew)
            {
                m_createNew = true;
                return;
            }
        }
        else if (m_thanTaiPage != null && m_isCheckCreateNew)
        {
            m_createNew = true;
            return;
        }
    }

    /// <summary>
    /// Shown while any of the four listed tutorial bits is unset. It has no age limit, and an
    /// existing page is dropped once all four are set.
    /// </summary>
    void CreateTanThuPage(ref int index)
    {
        bool createTanThu = false;
        if (HTTP.Instance.UserInfo.Data.Account.TanThuFlag == 0)
        {
            createTanThu = true;
        }
        else if (!CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.GapThuVuong))
        {
            createTanThu = true;
        }
        else if (!CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.GapKiemTinh))
        {
            createTanThu = true;
        }
        else if (!CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.GapVuVuongGiaNho))
        {
            createTanThu = true;
        }
        else if (!CheckFlag(HTTP.Instance.UserInfo.Data.Account.TanThuFlag, (int)TanThuFlagEnum.GapTruongThachQuyen))
        {
            createTanThu = true;
        }

        if (createTanThu)
        {
            if (m_tanthuPage == null)
            {
                if (m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
                GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_TAN_THU, ref index, "Prefab/GUI/TanThuLenCapPaging");
                m_tanthuPage = obj.GetComponent<TanThuLenCapPage>();
            }
            else
            {
                m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_TAN_THU);
                index++;
            }
        }
        else
        {
            if (m_tanthuPage != null)
            {
                if (m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Always creates a new page, since CreateUI has removed the old ones. The page gets its data
    /// entry and its list position right away, which is why ChangePage has nothing to sync for this
    /// type.
    /// </summary>
    void CreateCaoNhanAllPage(ref int index, HTTPCaoNhanData dt, int cao_nhan_idx)
    {
        GameObject go = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_CAO_NHAN_ALL, ref index, "Prefab/GUI/CaoNhanAllPaging");
        CaoNhanAllPage page = go.GetComponent<CaoNhanAllPage>();
        m_caoNhanAllPages.Add(page);
        page.CreateUI(dt, cao_nhan_idx);
    }

    /// <summary>
    /// Keeps at most one single page. The else branch only assigns an index while
    /// m_caoNhanSinglePage still refers to a page.
    /// </summary>
    void CreateCaoNhanSinglePage(ref int index)
    {
        if (m_caoNhanSinglePage == null)
        {
            GameObject go = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_CAO_NHAN_SINGLE, ref index, "Prefab/GUI/CaoNhanSinglePaging");
            m_caoNhanSinglePage = go.GetComponent<CaoNhanSinglePage>();
        }
        else
        {
            m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_CAO_NHAN_SINGLE);
            index++;
        }
    }

    /// <summary>
    /// Shown once the start time has passed and until three days after ThoiGianTonTai. Example:
    /// ThoiGianTonTai two days ago gives TotalDays -2, which is at least -3, so the page is shown;
    /// four days ago gives -4 and the page is dropped.
    /// </summary>
    void CreateDaiLyHoangCung(ref int index, bool checkNew = false)
    {
        try
        {
            String json = HTTP.Instance.UserInfo.Data.ServerInfo.PhieuLuuDoanDu;
            if (json.Length < 5)
                return;
            HTTPDanhSachPhanThuongDoanDuDatMoc data = JsonMapper.ToObject<HTTPDanhSachPhanThuongDoanDuDatMoc>(json);
            DateTime nowTime = HTTP.Instance.UserInfo.GetServerTimeNow();
            // Strictly after the start: at the exact start instant the page is not shown yet.
            if (nowTime > data.ThoiGianBatDau)
            {
                if ((data.ThoiGianTonTai - nowTime).TotalDays >= -3)
                {
                    if (m_daiLyHoangCungPage == null)
                    {
                        if (m_isCheckCreateNew)
                        {
                            m_createNew = true;
                            return;
                        }
                        GameObject obj = CreateEvent(KyNgoButton.EKyNgoBtnType.EKN_DAI_LY_HOANG_CUNG, ref index, "Prefab/GUI/DaiLyHoangCungPaging");
                        m_daiLyHoangCungPage = obj.GetComponent<DaiLyHoangCungPage>();
                    }
                    else
                    {
                        m_dictionaryKyNgo.Add(index, KyNgoButton.EKyNgoBtnType.EKN_DAI_LY_HOANG_CUNG);
                        index++;
                    }
                }
                else if (m_daiLyHoangCungPage != null && m_isCheckCreateNew)
                {
                    m_createNew = true;
                    return;
                }
            }
            else if (m_daiLyHoangCungPage != null && m_isCheckCreateNew)
            {
                m_createNew = true;
                return;
            }
        }
        catch (System.Exception ex)
        {
            // A parse failure only logs the raw JSON; no page is built and the builders after this
            // one still run.
            Debug.Log("KyNgoFrom:CreateUI: Error parse DaiLyHoangCung data :" + HTTP.Instance.UserInfo.Data.ServerInfo.PhieuLuuDoanDu);
        }
    }
    #endregion

    /// <summary>
    /// Closes the gap left after the Cao Nhan entry at target_idx was removed: every page with a
    /// higher index moves down by one. Example: indices 0,1,2,3 with target 1 become 0,1,1,2; the
    /// page holding 1 itself is not changed.
    /// </summary>
    public void ReSyncIdxForCaoNhanAllPage(int target_idx)
    {
        for (int i = 0; i < m_caoNhanAllPages.Count; i++)
        {
            if (m_caoNhanAllPages[i].CaoNhanIdx > target_idx)
            {
                m_caoNhanAllPages[i].CaoNhanIdx = m_caoNhanAllPages[i].CaoNhanIdx - 1;
            }
        }
    }

    #region Check
    // bit indexes of a maze tile (MeCungPage): open, its left/right/top/bottom walls, then what lies on it
    public enum TILE_STYLE { ACTIVE = 0, WALL_LEFT = 1, WALL_RIGHT = 2, WALL_TOP = 3, WALL_DOWN = 4, S_GIFT = 5, M_GIFT = 6, H_GIFT = 7, HP_S_CUP = 8, HP_M_CUP = 9,
        HP_H_CUP = 10, S_TRAP = 11, M_TRAP = 12, H_TRAP = 13, AMBUSH_S = 14, AMBUSH_M = 15, AMBUSH_H = 16, STEP_S_CUP = 17, STEP_M_CUP = 18 }
    /// <summary>
    /// Tests bit flag_idx of giatri. Example: giatri 5 (binary 101) with flag_idx 2 gives 5 &amp; 4
    /// = 4, so true; with flag_idx 1 it gives 5 &amp; 2 = 0, so false.
    /// </summary>
    static public bool CheckFlag(int giatri, int flag_idx)
    {
        return (((giatri & (1 << flag_idx)) != 0));
    }

    #endregion

    /// <summary>
    /// Callback from every KyNgoButton. Activation only remembers the page for the next rebuild,
    /// while a click also scrolls the paging panel, which Update then turns into ChangePage.
    /// </summary>
    void OnActivatePage(int page, bool isActive, bool isClick)
    {
        if (isActive)
        {
            m_lastPage = page;
        }
        if (isClick)
        {
            m_pagingPanel.MoveToPage(page);
        }
    }

    #region FormBase

    /// <summary>
    /// Single entry point for building, used by OnActive and ReCreateForm; all the work is done in
    /// CreateUI.
    /// </summary>
    public void SyncWithNetworkData()
    {
        CreateUI();
    }

    public void SetGameFrame(UIWidget gameFrame)
    {
        m_gameFrame = gameFrame;
		// true includes inactive children, so anchors on hidden objects are retargeted as well.
		UIAnchor[] anchorNodes = GetComponentsInChildren<UIAnchor>(true);
		foreach (UIAnchor anchor in anchorNodes)
		{
			anchor.widgetContainer = gameFrame;
		}
    }

    /// <summary>
    /// Remembers the current page, moves the panel to page 0 and rebuilds. After the rebuild,
    /// Update jumps back to m_lastPage.
    /// </summary>
    public override void OnActive()
    {
        base.OnActive();
        m_lastPage = m_pagingPanel.PageSelected;
        if (m_lastPage != 0)
        {
            m_pagingPanel.MoveToPage(0);
        }
        SyncWithNetworkData();
    }

    public override void OnDeactive()
    {
        base.OnDeactive();
    }

    /// <summary>
    /// Page fields are not nulled here. Unity's bool test reports destroyed objects as false, and
    /// ReCreateForm nulls the fields before the first-run path calls this.
    /// </summary>
    void ReleaseObjects()
    {
        // clear all child
        foreach (Transform child in m_sliderPanel.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        foreach (Transform child in m_pagingPanel.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Takes the first index found for the type while enumerating the dictionary; for
    /// EKN_CAO_NHAN_ALL that is one of possibly several pages. A type with no page changes nothing.
    /// The jump is carried out in Update.
    /// </summary>
    public void GoToPage(KyNgoButton.EKyNgoBtnType buttonType)
    {
        foreach (KeyValuePair<int, KyNgoButton.EKyNgoBtnType> item in m_dictionaryKyNgo)
        {
            if (buttonType == item.Value)
            {
                m_lastPage = item.Key;
                m_requestPage = item.Key;
                m_requestGoToPage = true;

                break;
            }
        }
    }

    /// <summary>
    /// Forgets every page and index, then runs CreateUI with m_firstActive set. That call destroys
    /// all existing children through ReleaseObjects and builds the current set of pages.
    /// </summary>
    public void ReCreateForm()
    {
        // reset local bien form
        m_anGaPage = null;
        m_beQuanPage = null;
        m_caoNhanAllPages.Clear();
        m_caoNhanSinglePage = null;
        m_daiLyHoangCungPage = null;
        m_dapDauPage = null;
        m_hiepKhachPage = null;
        m_huaNguyenPage = null;
        m_longMachPage = null;
        m_meCungPage = null;
        m_oanTuTiPage = null;
        m_tanthuPage = null;
        m_thanTaiPage = null;
        m_uongTraPage = null;
        m_batQuaiPage = null;
        m_nhatTamNhiDungPage = null;
        m_docCoPage = null;
        m_thachSanhPage = null;
        m_tomCuaCaPage = null;
        m_cuoiVNYPage = null;
        m_thuongHoiPage = null;
        m_tyVoPage = null;
        m_giuongHanNgocPage = null;
        m_thuyChienPage = null;
        m_chuaDaoPage = null;
        m_worldCupPage = null;
        m_tichLuyPage = null;
        m_trungThuPage = null;
        m_thuongNhanPage = null;
        m_thuongTetPage = null;
        m_tichTieuPage = null;
        m_dictionaryKyNgo.Clear();
        // reset ky ngo
        m_lastPage = 0;
        m_currentPageIdx = 0;
        m_pagingPanel.MoveToPage(0);
        m_firstActive = true;
        // create ui
        SyncWithNetworkData();
    }

    /// <summary>
    /// Returns the page object for a type, or null when that page does not exist. EKN_CAO_NHAN_ALL
    /// always yields null; those pages are only reachable through m_caoNhanAllPages.
    /// </summary>
    public GameObject GetObjPage(KyNgoButton.EKyNgoBtnType buttonType)
    {
        GameObject tmp = null;

        switch (buttonType)
        {
            case KyNgoButton.EKyNgoBtnType.EKN_AN_GA:
                {
                    if (m_anGaPage)
                    {
                        tmp = m_anGaPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_BE_QUAN:
                {
                    if (m_beQuanPage)
                    {
                        tmp = m_beQuanPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_CAO_NHAN_ALL:
                {
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_CAO_NHAN_SINGLE:
                {
                    if (m_caoNhanSinglePage)
                    {
                        tmp = m_caoNhanSinglePage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_DAI_LY_HOANG_CUNG:
                {
                    if (m_daiLyHoangCungPage)
                    {
                        tmp = m_daiLyHoangCungPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_DAP_DAU:
                {
                    if (m_dapDauPage)
                    {
                        tmp = m_dapDauPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_HIEP_KHACH:
                {
                    if (m_hiepKhachPage)
                    {
                        tmp = m_hiepKhachPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_HUA_NGUYEN:
                {
                    if (m_huaNguyenPage)
                    {
                        tmp = m_huaNguyenPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_LONG_MACH:
                {
                    if (m_longMachPage)
                    {
                        tmp = m_longMachPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_OAN_TU_TY:
                {
                    if (m_oanTuTiPage)
                    {
                        tmp = m_oanTuTiPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_TAN_THU:
                {
                    if (m_tanthuPage)
                    {
                        tmp = m_tanthuPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_THAN_TAI:
                {
                    if (m_thanTaiPage)
                    {
                        tmp = m_thanTaiPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_UONG_TRA:
                {
                    if (m_uongTraPage)
                    {
                        tmp = m_uongTraPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_BAT_QUAI:
                {
                    if (m_batQuaiPage)
                    {
                        tmp = m_batQuaiPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_THU_LOI:
                {
                    if (m_thachSanhPage)
                    {
                        tmp = m_thachSanhPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_NHAT_TAM_NHI_DUNG:
                {
                    if (m_nhatTamNhiDungPage)
                    {
                        tmp = m_nhatTamNhiDungPage.gameObject;
                    }

                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_DOC_CO:
                {
                    if (m_docCoPage)
                    {
                        tmp = m_docCoPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_ME_CUNG:
                {
                    if (m_meCungPage)
                    {
                        tmp = m_meCungPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_TOM_CUA_CA:
                {
                    if (m_tomCuaCaPage)
                    {
                        tmp = m_tomCuaCaPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_CUOI_VNY:
                {
                    if (m_cuoiVNYPage)
                    {
                        tmp = m_cuoiVNYPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_THUONG_HOI:
                {
                    if (m_thuongHoiPage)
                    {
                        tmp = m_thuongHoiPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_TY_VO:
                {
                    if (m_tyVoPage)
                    {
                        tmp = m_tyVoPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_GIUONG_HAN_NGOC:
                {
                    if (m_giuongHanNgocPage)
                    {
                        tmp = m_giuongHanNgocPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_THUY_CHIEN:
                {
                    if (m_thuyChienPage)
                    {
                        tmp = m_thuyChienPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_CHUA_DAO:
                {
                    if (m_chuaDaoPage)
                    {
                        tmp = m_chuaDaoPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_TICH_LUY:
                {
                    if (m_tichLuyPage)
                    {
                        tmp = m_tichLuyPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_TRUNG_THU:
                {
                    if (m_trungThuPage)
                    {
                        tmp = m_trungThuPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_THUONG_NHAN:
                {
                    if (m_thuongNhanPage)
                    {
                        tmp = m_thuongNhanPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_THUONG_TET:
                {
                    if (m_thuongTetPage)
                    {
                        tmp = m_thuongTetPage.gameObject;
                    }
                }
                break;
            case KyNgoButton.EKyNgoBtnType.EKN_TICH_TIEU:
                {
                    if (m_tichTieuPage)
                    {
                        tmp = m_tichTieuPage.gameObject;
                    }
                }
                break;
            default:
                tmp = null;
                break;
        }
        return tmp;
    }
    public void UpdateDapDauGUI(int today, int count, int max)
    {
        if (m_dapDauPage)
        {
            m_dapDauPage.SetGUI(today, count, max);
        }
    }

    public void UpdateAnGaGUI()
    {
        if (m_anGaPage)
        {
            m_anGaPage.SetGUI();
        }
    }

    /// <summary>
    /// A response arriving while the OanTuTy page is absent, for example below its level gate, is
    /// ignored.
    /// </summary>
    public void UpdateOanTuTiGUI(HTTPGetEventOanTuTiResponse response)
    {
        if (m_oanTuTiPage)
        {
            m_oanTuTiPage.UpdateGUI(response);
        }
    }

    public void UpdateDanhCuop(HTTPEventOanTuTiDanhCuopResponse response)
    {
        if (m_oanTuTiPage)
        {
            m_oanTuTiPage.UpdateDanhCuop(response);
        }
    }

    public void ShowPhanThuongDanhCuop()
    {
        if (m_oanTuTiPage)
        {
            m_oanTuTiPage.ShowPhanThuongDanhCuop();
        }
    }

    public void ShowOanTuTi(HTTPGetEventOanTuTiResponse response)
    {
        if (m_oanTuTiPage)
        {
            m_oanTuTiPage.ShowOanTuTi(response);
        }
    }

    public void UpdateTanThuPage(TanThuFlagEnum tanThuFlag)
    {
        if (m_tanthuPage)
        {
            m_tanthuPage.UpdateGUI(tanThuFlag);
        }
    }

    public void UpdateThanTaiPage(HTTPEventTanThuLenCapRespone response)
    {
        if (m_thanTaiPage)
        {
            m_thanTaiPage.UpdateGUI(response);
        }
    }

    public void UpdateThanTaiChat(HTTPGetEventThanTaiResponse response)
    {
        if (m_thanTaiPage)
        {
            m_thanTaiPage.UpdateChat(response);
        }
    }

    /// <summary>
    /// Stored until ChangePage passes it to the BeQuan page after a return from
    /// SelectIntoDoiHinhForm.
    /// </summary>
    public void SetNhanVatBeQuanID(int id)
    {
        m_nhanVatBeQuanID = id;
    }

    /// <summary>
    /// Always syncs with ID 0, that is without the stored character.
    /// </summary>
    public void UpdateBeQuan()
    {
        if (m_beQuanPage)
        {
            m_beQuanPage.SyncWithNetworkData(0);
        }
    }

    /// <summary>
    /// Clears the stored character. While items remain, only the page is refreshed.
    /// </summary>
    public void UpdateBeQuanFinish()
    {
        m_nhanVatBeQuanID = 0;
        HTTPGetUserInfoResponse.vatphamtieuthu kyLanBeQuanCompetingResult = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_BeQuanQuyenTruc");
        if (kyLanBeQuanCompetingResult != null
            && kyLanBeQuanCompetingResult.Quantity > 0)
        {
            if (m_beQuanPage)
            {
                m_beQuanPage.SyncWithNetworkData(0);
            }
        }
        else
        {
            // With no item left, OnActive runs CreateUI again. Its check pass rebuilds the form if
            // the BeQuan page no longer qualifies.
            OnActive();
        }
    }

    public void UpdateHiepKhachHanh()
    {
        if (m_hiepKhachPage)
        {
            m_hiepKhachPage.SyncWithNetworkData();
        }
    }

    /// <summary>
    /// Stored until ChangePage passes it to the UongTra page after a return from
    /// SelectIntoDoiHinhForm.
    /// </summary>
    public void SetNhanVatUongTraID(int id)
    {
        m_nhanVatUongTraID = id;
    }

    public void UpdateChonTra()
    {
        if (m_uongTraPage)
        {
            m_uongTraPage.UpdateChonTra();
        }
    }

    public void UpdateUongTra()
    {
        if (m_uongTraPage)
        {
            m_uongTraPage.UpdateUongTra();
        }
    }

    public void UpdateDoiTra()
    {
        if (m_uongTraPage)
        {
            m_uongTraPage.UpdateDoiTra();
        }
    }

    /// <summary>
    /// Kept in memory for ChangePage and also written to PlayerPrefs under NhanVatHuaNguyenID.
    /// </summary>
    public void SetNhanVatHuaNguyenID(int id)
    {
        m_nhanVatHuaNguyenID = id;
        PlayerPrefs.SetInt("NhanVatHuaNguyenID", m_nhanVatHuaNguyenID);
    }

    /// <summary>
    /// Sends the Cao Nhan request only when at least one entry has been selected; with an empty
    /// list a message popup is shown and nothing is sent.
    /// </summary>
    public void OnCaoNhanSingleSelect(int activeDeTuID)
    {
        if (ListCaoNhanRequest.Count > 0)
        {
            HTTP.Instance.FinishCaoNhanChiDiemSingle(new HTTP.OnRequest(HTTP.Instance.WaitForFinishCaoNhanChiDiemSingle), ListCaoNhanRequest, activeDeTuID);
        }
        else{
            MessagePopup.Create("Chưởng môn cần lựa chọn cao nhân chỉ điểm");
        }
    }

    public void UpdateHuaNguyen(HTTPDanhSachPhanThuongResponse response)
    {
        if (m_huaNguyenPage)
        {
            m_huaNguyenPage.UpdateHuaNguyen(response);
        }
    }

    public KyNgoButton.EKyNgoBtnType LastActivePage
    {
        get{
            return m_lastActivePage;
        }
        set{
            m_lastActivePage = value;
        }
    }

    public void OnDaiLyHoangCungTamBaoSuccess(HTTPPhieuLuuCungDoanDuResponse re)
    {
        if (m_daiLyHoangCungPage)
        {
            m_daiLyHoangCungPage.Replay(re);
        }
    }

    public void UpdateLongMachInfo(HTTPLongMachGetInfoResponse respone)
    {
        if(m_longMachPage)
        {
            m_longMachPage.SetupGUI( respone.LongMachInfo);
        }
    }

    public void UpdateLongMachGo(HTTPLongMachGoResponse respone)
    {
        if (m_longMachPage)
        {
            m_longMachPage.UpdateLongMachGo(respone);
        }
    }

    /// <summary>
    /// Starts as an empty response so the field is never null before the first answer.
    /// m_daLayKyNgo110Info tells whether it holds real data.
    /// </summary>
    HTTPKyNgo110Response m_kyNgo110Response = new HTTPKyNgo110Response();

    /// <summary>
    /// Stores the shared response, then runs ChangePage so that whichever of the four dependent
    /// pages is selected syncs from it now.
    /// </summary>
    public void UpdateKyNgo110Info(HTTPKyNgo110Response respone)
    {
        m_kyNgo110Response = respone;
        m_daLayKyNgo110Info = true;

        ChangePage();
    }

    /// <summary>
    /// These action responses carry an updated KyNgo110 block, which replaces the cache and marks
    /// it as fetched. Switching to any of the four dependent pages afterwards then needs no new
    /// request.
    /// </summary>
    public void UpdateBatQuaiInfo(HTTPNhanThuongBatQuaiResponse respone)
    {
        m_kyNgo110Response = respone.UpdateKyNgo110Info;
        m_daLayKyNgo110Info = true;
        if (m_batQuaiPage)
        {
            m_batQuaiPage.UpdateBatQuaiInfo(m_kyNgo110Response);    
        }
    }

    /// <summary>
    /// Same caching as UpdateBatQuaiInfo, then a full resync of the ThachSanh page.
    /// </summary>
    public void UpdateThachSanhInfo(HTTPNhanThuongRuongThachSanhResponse respone)
    {
        m_kyNgo110Response = respone.UpdateKyNgo110Info;
        m_daLayKyNgo110Info = true;
        if (m_thachSanhPage)
        {
            m_thachSanhPage.SyncWithNetworkData(m_kyNgo110Response);
        }
    }

    public void UpdateNTNDInfo(HTTPNhanThuongNhatTamNhiDungResponse respone)
    {
        m_kyNgo110Response = respone.UpdateKyNgo110Info;
        m_daLayKyNgo110Info = true;
        if (m_nhatTamNhiDungPage)
        {
            m_nhatTamNhiDungPage.SyncWithNetworkData(m_kyNgo110Response);
        }
    }

    /// <summary>
    /// Caches the embedded KyNgo110 block, shows a popup for the current challenge target and
    /// resyncs the DocCo page.
    /// </summary>
    public void UpdateTranApDocCo(HTTPTranApDocCoCauBaiResponse respone)
    {
        m_kyNgo110Response = respone.UpdateKyNgo110Info;
        m_daLayKyNgo110Info = true;
        String json = HTTP.Instance.UserInfo.Data.ServerInfo.EventKhieuChienInfo;
        HTTPEventKhieuChienInfo networkVariable = JsonMapper.ToObject<HTTPEventKhieuChienInfo>(json);
        // The NV_DocCoCauBai code name gets a localized popup. Any other code name is looked up in
        // the character config, and its display name goes into the message.
        if (networkVariable.CodeName == "NV_DocCoCauBai")
        {
            MessagePopup.Create(Localization.instance.Get("KNDocCoTranApPopup"));
        }
        else
        {
            NhanVatCfg nhanVat = ConfigManager.instance.nhanVatCfgs[networkVariable.CodeName];
            string content = string.Format("Đã trấn áp thành công, {0} bị suy yếu nhiều", nhanVat.TenHienThi);
            MessagePopup.Create(content);
        }
        if (m_docCoPage)
        {
            m_docCoPage.SyncWithNetworkData(m_kyNgo110Response);
        }
    }

    /// <summary>
    /// Caches the embedded KyNgo110 block before passing the whole response to the DocCo page.
    /// </summary>
    public void UpdateKhieuChienDocCo(HTTPDanhDocCoCauBaiResponse respone)
    {
        m_kyNgo110Response = respone.UpdateKyNgo110Info;
        m_daLayKyNgo110Info = true;
        if (m_docCoPage)
        {
            m_docCoPage.UpdateKhieuChien(respone);
        }
    }

    public void ShowPhanThuongDocCo()
    {
        if (m_docCoPage)
        {
            m_docCoPage.ShowPhanThuongKhieuChien();
        }
    }

    /// <summary>
    /// The maze forwarders below pass data only to an existing MeCung page; the page is built only
    /// when the player level reaches FunctionLevel.MeCung.
    /// </summary>
    public void UpdateMeCungInfo(HTTPMeCungInfo meCungInfo)
    {
        if (m_meCungPage)
        {
            m_meCungPage.UpdateGUI(meCungInfo);
        }
    }

    public void UpdateMoveMeCung(HTTPMoveMeCungResponse response)
    {
        if (m_meCungPage)
        {
            m_meCungPage.HandleMove(response);
        }
    }

    public void UpdateNhanThuongMeCung(HTTPMoveMeCungResponse response)
    {
        if (m_meCungPage)
        {
            m_meCungPage.HandleNhanThuong(response);
        }
    }

    public void UpdateEndBattleMeCung()
    {
        if (m_meCungPage)
        {
            m_meCungPage.UpdateEndBattleMeCung();
        }
    }

    /// <summary>
    /// Responses for TomCuaCa arrive only while its event window keeps the page alive; otherwise
    /// they are dropped.
    /// </summary>
    public void UpdateBauCuaInfo(HTTPGetInfoBauCuaResponse response)
    {
        if (m_tomCuaCaPage)
        {
            m_tomCuaCaPage.UpdateBauCuaInfo(response);
        }

    }

    public void UpdateChoiBauCua(HTTPChoiBauCuaResponse response)
    {
        if (m_tomCuaCaPage)
        {
            m_tomCuaCaPage.PlayEffect(response);
        }
    }

    public void ShowTopBauCua(HTTPGetTopBauCuaResponse response)
    {
        if (m_tomCuaCaPage)
        {
            m_tomCuaCaPage.ShowBangXepHang(response);
        }
    }

    /// <summary>
    /// Rebuilds the CuoiVNY page from the server response; this is separate from the JSON
    /// ChangePage reads.
    /// </summary>
    public void UpdateCuoiVNYPage(HTTPGetCuoiVuongNguYenResponse response)
    {
        if (m_cuoiVNYPage)
        {
            m_cuoiVNYPage.CreateUI(response);
        }
    }

    public void ShowXepHangVNYPopup(HTTPGetTopCuoiVuongNguYenResponse response)
    {
        if (m_cuoiVNYPage)
        {
            m_cuoiVNYPage.ShowXepHangPopup(response);
        }
    }

    public void UpdateThuongHoiGUI()
    {
        if (m_thuongHoiPage)
        {
            m_thuongHoiPage.SyncWithNetworkData();
        }
    }

    public void UpdateTyVoGUI(HTTPTyVoGetInfoResponse response)
    {
        if (m_tyVoPage)
        {
            m_tyVoPage.SetGUI(response);
        }
    }

    public void UpdateBattleTyVo(HTTPTyVoResponse response)
    {
        if (m_tyVoPage)
        {
            m_tyVoPage.PlayGame(response);
        }
    }

    /// <summary>
    /// The chosen character goes straight to the page; nothing is stored in this form, so the ID is
    /// lost when the page is absent.
    /// </summary>
    public void SetNhanVatTrenGiuongID(int id)
    {
        if (m_giuongHanNgocPage)
        {
            m_giuongHanNgocPage.SetNhanVatID(id);
        }
    }

    public void UpdateGiuongHanNgocInfo(HTTPHanNgocGetInfoRespone response)
    {
        if (m_giuongHanNgocPage)
        {
            m_giuongHanNgocPage.SetEventInfo(response);
        }
    }

    public void UpdateTuLuyenGiuongHanNgoc(HTTPEventGiuongHanNgocResponse response)
    {
        if (m_giuongHanNgocPage)
        {
            m_giuongHanNgocPage.UpdateTuLuyen(response);
        }
    }

    /// <summary>
    /// Returns a freshly constructed empty response when the page does not exist, rather than null.
    /// </summary>
    public HTTPHanNgocGetInfoRespone GetGiuongHanNgocInfo()
    {
        if (m_giuongHanNgocPage)
        {
            return m_giuongHanNgocPage.GetEventInfo();
        }
        return new HTTPHanNgocGetInfoRespone();
    }

    public void LuyenThuongGiuongHanNgoc()
    {
        if (m_giuongHanNgocPage)
        {
            m_giuongHanNgocPage.LuyenThuongClick();
        }
    }

    /// <summary>
    /// IDs of 0 or below are ignored.
    /// </summary>
    public void SetNhanVatThamChienID(int nhanVatID)
    {
        if (m_thuyChienPage && nhanVatID > 0)
        {
            m_thuyChienPage.SetNhanVatThamChien(nhanVatID);
        }
    }

    public void SetThuyChienInfo(HTTPBanTauInfoResponse response)
    {
        if (m_thuyChienPage)
        {
            m_thuyChienPage.SetInfo(response);
        }
    }

    public void ThuyChienXepDH(HTTPBanTauInfoResponse response)
    {
        if (m_thuyChienPage)
        {
            m_thuyChienPage.XepDHThuyChien(response);
        }
    }

    public void StartThuyChien(HTTPBanTauInfoResponse response)
    {
      if (m_thuyChienPage)
      {
          m_thuyChienPage.StartThuyChien(response);
      }
    }


    public void ThuyChienBanTau(HTTPBanTauFireResponse response)
    {
        if (m_thuyChienPage)
        {
            m_thuyChienPage.UpdateBanTau(response);
        }
    }

    /// <summary>
    /// Both the TichLuy and the TichTieu page are refreshed, since either may be open.
    /// </summary>
    public void UpdateTichLuyNapKNB()
    {
        if (m_tichLuyPage)
        {
            m_tichLuyPage.SetupGUI();
        }

        if (m_tichTieuPage)
        {
            m_tichTieuPage.SetupGUI();
        }
    }

    /// <summary>
    /// The ChuaDao forwarders need the page created by CreateChuaDaoPage, which depends on level
    /// and the feature lock list.
    /// </summary>
    public void UpdateDHTInfo(HTTPGetDaiHaiTrinhInfoResponse response)
    {
        if (m_chuaDaoPage)
        {
            m_chuaDaoPage.SetDHTInfo(response);
        }
    }

    public void HandleLenDao(HTTPLenDaoResponse response)
    {
        if (m_chuaDaoPage)
        {
            m_chuaDaoPage.HandleLenDao(response);
        }
    }
    public void HandleKhaiThac(HTTPKhaiThacResponse response)
    {
        if (m_chuaDaoPage)
        {
            m_chuaDaoPage.HandleKhaiThacClick(response);
        }
    }

    /// <summary>
    /// Returns the type of the currently selected page, or EKN_AN_GA when the current index has no
    /// entry in m_dictionaryKyNgo.
    /// </summary>
    public KyNgoButton.EKyNgoBtnType GetPageSelected()
    {
        KyNgoButton.EKyNgoBtnType button_type = KyNgoButton.EKyNgoBtnType.EKN_DAP_DAU;
        
        if (m_dictionaryKyNgo.TryGetValue(m_currentPageIdx, out button_type))
        {
            return button_type;
        }
        return KyNgoButton.EKyNgoBtnType.EKN_AN_GA;
    }
    #endregion
}
