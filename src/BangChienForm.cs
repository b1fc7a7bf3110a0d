/*
 * Draws a screen from one HTTPGetInfoBangChienResponse that SetupGUI stores in m_response, with
 * m_Tab choosing between two layouts. Tab 0 fills three line-up rows and two item counts, and
 * enables buttons by server date and by whether the account is the leader. Tab 1 builds one
 * selector entry per round, adds a result entry once the last round is decided, then calls
 * ChangeToVongDau for the newest entry. ChangeToVongDau rebuilds one round's match list and
 * inserts a detail panel under the match picked through SetShowNhiemVuIdx. SyncWithNetworkData
 * only sends a request, and the handlers read m_response, so SetupGUI must have run with a
 * response before they are used.
 */
using UnityEngine;
using System;

public class BangChienForm : BaseForm {

    public GameObject BoTranGroup;
    public GameObject DeNhatBangGroup;

    public GameObject VongDauSlider;
    public GameObject TranDauRoot;
    public BangChienTranDauItem TranDauItemPrefab;
    public BangChienTranDauItemDesc TranDauItemDescPrefab;
    public LienServerKetQuaItem KetQuaItemPrefab;
    public GameObject VongDauItemPrefab;
    
    public UILabel ThongBaoLabel;
    public UILabel QuanLenhLabel;
    public UILabel PhaQuanLenhLabel;

    public UIButton BoTranButton;
    public UIButton NopQuanLenhButton;
    public GameObject Hang1Root;
    public GameObject Hang2Root;
    public GameObject Hang3Root;
    public BangChienDoiHinhItem BoTranDoiHinhItem;

    /// <summary>
    /// 0 shows the line-up group and 1 shows the rounds group. It starts at 0, so the first
    /// SetupGUI builds the line-up view.
    /// </summary>
    private int m_Tab = 0;
    /// <summary>
    /// Last response given to SetupGUI. UpdateBoTran swaps in a new line-up part and rebuilds from
    /// it.
    /// </summary>
    private HTTPGetInfoBangChienResponse m_response;

    /// <summary>
    /// Index, within the shown round, of the match whose detail panel is open, or -1 for none. It
    /// is cleared whenever a different round is shown.
    /// </summary>
    private int m_currentShowNhiemVuIdx = -1;
    /// <summary>
    /// Round currently listed, or -1 before any. Comparing a new round against it decides whether
    /// the list scroll position resets.
    /// </summary>
    private int m_currentShowVongDau = -1;

    public override void OnActive()
    {
        base.OnActive();

        // Only starts the request. Nothing is redrawn here; the callback passed to the request
        // handles the reply.
        SyncWithNetworkData();
    }

    public override void OnDeactive()
    {
        base.OnDeactive();
    }

    void Start () {
    
    }

    void Update () {
    
    }
    public void OnSelectCaNhanTab(bool isActive)
    {
        // Toggle callbacks also fire on deselection, so only the activating call counts.
        // Reselecting the tab already shown skips a full rebuild.
        if (!isActive)
            return;

        if (m_Tab == 1)
        {
            return;
        }

        m_Tab = 1;
        SetupGUI(m_response);
    }

    public void OnSelectTapTheTab(bool isActive)
    {
        if (!isActive)
            return;

        // Same guard as OnSelectCaNhanTab, for tab 0.
        if (m_Tab == 0)
        {
            return;
        }

        m_Tab = 0;
        SetupGUI(m_response);
    }

    /// <summary>
    /// Does nothing on tab 0. On tab 1, indices 0 to Count-1 list that round's matches. Index
    /// Count, when above 0, shows one result entry for the last round. Any other value leaves
    /// TranDauRoot empty.
    /// </summary>
    public void ChangeToVongDau(int vong_dau)
    {
        if (m_Tab == 0)
        { 
        
        }
        else
        {
            // Items stack downward from y 245. A plain match takes 130 units; an expanded one
            // takes 145 down to its detail panel and 245 after it. Example with match 1 of three
            // expanded: match 0 sits at y 245, match 1 at 115, the detail at -30 and match 2 at
            // -275.
            Vector3 curPos = new Vector3(0, 245.0f, -2.0f);
            Vector3 posOffsetTranDauItem = new Vector3(0, -130.0f, 0);
            Vector3 posOffsetTranDauItemDetail = new Vector3(0, -245.0f, 0);
            bool isResetPosition = false;
            // A different valid round clears the open detail and requests a scroll reset. Showing
            // the same round again, as SetShowNhiemVuIdx does, keeps the expanded index and the
            // scroll. A negative index changes neither.
            if (vong_dau >= 0 && vong_dau != m_currentShowVongDau)
            {
                m_currentShowVongDau = vong_dau;
                m_currentShowNhiemVuIdx = -1;

                isResetPosition = true;
            }

            // Destroy is deferred to the end of the frame, so for this frame the old children
            // still sit under TranDauRoot beside the new ones.
            foreach (Transform child in TranDauRoot.transform)
                GameObject.Destroy(child.gameObject);

            if (vong_dau >= 0 && vong_dau < m_response.GiaiBangChien.ListVongDau.Count)
            {
                int tranDauIdx = 0;
                HTTPVongDauBangChien vongDau = m_response.GiaiBangChien.ListVongDau[vong_dau];

                foreach (HTTPTranDauBangChien tranDau in vongDau.ListTranDau)
                {

                    BangChienTranDauItem tranDauItem = (BangChienTranDauItem)GameObject.Instantiate(TranDauItemPrefab);
                    tranDauItem.transform.parent = TranDauRoot.transform;
                    tranDauItem.transform.localScale = new Vector3(1, 1, 1);
                    tranDauItem.transform.localPosition = curPos;
                    tranDauItem.name = "Tran" + tranDauIdx;
                    tranDauItem.Set(tranDau, vong_dau, tranDauIdx);

                    if (tranDauIdx == m_currentShowNhiemVuIdx)
                    {
                        curPos += new Vector3(0, -145.0f, 0);

                        BangChienTranDauItemDesc tranDauItemDesc = (BangChienTranDauItemDesc)GameObject.Instantiate(TranDauItemDescPrefab);
                        tranDauItemDesc.transform.parent = TranDauRoot.transform;
                        tranDauItemDesc.transform.localScale = new Vector3(1, 1, 1);
                        tranDauItemDesc.transform.localPosition = curPos;
                        tranDauItemDesc.Set(tranDau);
                        curPos += posOffsetTranDauItemDetail;
                    }
                    else
                    {
                        curPos += posOffsetTranDauItem;
                    }
                    tranDauIdx++;
                }
            }
            else if(vong_dau > 0 && vong_dau == m_response.GiaiBangChien.ListVongDau.Count)
            {
                HTTPVongDauBangChien vongDau = m_response.GiaiBangChien.ListVongDau[m_response.GiaiBangChien.ListVongDau.Count - 1];
                string ketQua = string.Empty;

                // A winner text is built only when the last round holds exactly one match and one
                // side won. Otherwise ketQua stays empty and an entry with no text is shown.
                if (vongDau.ListTranDau.Count == 1)
                {
                    if (vongDau.ListTranDau[0].StatusChinh == KetQuaTranDauLienServer.PLAYER1_WIN)
                    {
                        ketQua = string.Format("s{0}.{1} vô địch", vongDau.ListTranDau[0].Server1, vongDau.ListTranDau[0].LienMinh1Name);
                    }
                    else if(vongDau.ListTranDau[0].StatusChinh == KetQuaTranDauLienServer.PLAYER2_WIN)
                    {
                        ketQua = string.Format("s{0}.{1} vô địch", vongDau.ListTranDau[0].Server2, vongDau.ListTranDau[0].LienMinh2Name);
                    }
                }

                LienServerKetQuaItem KetQuaItem = (LienServerKetQuaItem)GameObject.Instantiate(KetQuaItemPrefab);
                KetQuaItem.transform.parent = TranDauRoot.transform;
                KetQuaItem.transform.localScale = new Vector3(1, 1, 1);
                KetQuaItem.transform.localPosition = new Vector3(0, 0, 0);
                KetQuaItem.Set(ketQua, false);
            }

            // When the round changed, the list scrolls back to its start. Otherwise MoveRelative
            // by zero leaves the current scroll offset in place.
            UIDraggablePanel panel = TranDauRoot.GetComponent<UIDraggablePanel>();

            if (isResetPosition)
            {
                panel.ResetPosition();
            }
            else
            {
                panel.MoveRelative(Vector3.zero);
            }
        }
    }

    public void OnTheLeClick()
    {
        // Reads m_response, so SetupGUI must have run first.
        LongMessageOKPopup.Create("Thể lệ Thiên Hạ Đệ Nhất Bang", m_response.GiaiBangChien.TheLe);
    }

    public void SyncAccountInfo()
    {
        AccountInfoGUI accGui = gameObject.GetComponent<AccountInfoGUI>();
        accGui.SyncWithNetworkData();
    }

    public void SyncWithNetworkData()
    {
        HTTP.Instance.GetInfoBangChien(new HTTP.OnRequest(HTTP.Instance.WaitForGetInfoBangChien));
    }

    /// <summary>
    /// Stores the response and redraws the active tab from scratch. It runs on tab changes, from
    /// UpdateBoTran, and with each response passed in. The account info component is refreshed on
    /// every call.
    /// </summary>
    public void SetupGUI(HTTPGetInfoBangChienResponse response)
    {
        m_response = response;
        AccountInfoGUI accGui = gameObject.GetComponent<AccountInfoGUI>();
        accGui.SyncWithNetworkData();

        if (m_Tab == 0)
        {
            NGUITools.SetActive(BoTranGroup, true);
            NGUITools.SetActive(DeNhatBangGroup, false);

            // Counts are looked up by item name in the account's consumable list. A missing entry
            // shows 0.
            HTTPGetUserInfoResponse.vatphamtieuthu quanLenh = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_QuanLenh");
            if (quanLenh != null)
            {
                QuanLenhLabel.text = quanLenh.Quantity.ToString();
            }
            else
            {
                QuanLenhLabel.text = "0";
            }

            HTTPGetUserInfoResponse.vatphamtieuthu phaQuanLenh = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_PhaQuanLenh");
            if (phaQuanLenh != null)
            {
                PhaQuanLenhLabel.text = phaQuanLenh.Quantity.ToString();
            }
            else
            {
                PhaQuanLenhLabel.text = "0";
            }

            // Enabled only when server time falls on the calendar day of TimeBangChien. Day, month
            // and year are compared separately, so the time of day is ignored.
            DateTime serverTime = HTTP.Instance.UserInfo.GetServerTimeNow();
            if (serverTime.Day == m_response.TimeBangChien.Day &&
                serverTime.Month == m_response.TimeBangChien.Month &&
                serverTime.Year == m_response.TimeBangChien.Year)
            {
                NopQuanLenhButton.isEnabled = true;
            }
            else
            {
                NopQuanLenhButton.isEnabled = false;
            }

            // Only the account whose AID equals the alliance's MinhChuId gets an enabled button.
            // BoTranClick checks the same condition again when clicked.
            if (HTTP.Instance.UserInfo.AID == HTTP.Instance.lienMinhInfo.MinhChuId)
            {
                BoTranButton.isEnabled = true;
            }
            else
            {
                BoTranButton.isEnabled = false;
            }

            // The rows are emptied first because each call rebuilds every entry.
            foreach (Transform child in Hang1Root.transform)
                GameObject.Destroy(child.gameObject);
            foreach (Transform child in Hang2Root.transform)
                GameObject.Destroy(child.gameObject);
            foreach (Transform child in Hang3Root.transform)
                GameObject.Destroy(child.gameObject);

            // Entries in a row go down 70 units each from y -30, so the third entry (idx 2) lands
            // at y -170. The same start is reused for all three rows.
            Vector3 curPos = new Vector3(0.0f, -30f, -2.0f);
            Vector3 posOffsetBoTran = new Vector3(0, -70.0f, 0);

            int idx = 0;
            foreach (HTTPBoTranBangChienInfo.BCPlayerInfo bcPlayer in m_response.BoTranBangChien.ListBoTranHang1)
            {
                BangChienDoiHinhItem boTranItem = (BangChienDoiHinhItem)GameObject.Instantiate(BoTranDoiHinhItem);
                boTranItem.transform.parent = Hang1Root.transform;
                boTranItem.transform.localScale = new Vector3(1, 1, 1);
                boTranItem.transform.localPosition = curPos + posOffsetBoTran * idx;
                boTranItem.name = "Hang1.Player " + (idx + 1);

                // The row number given here (1, 2 or 3) is the one the entry's click passes back.
                boTranItem.Set(bcPlayer, 1, false, false);

                ++idx;
            }

            idx = 0;
            foreach (HTTPBoTranBangChienInfo.BCPlayerInfo bcPlayer in m_response.BoTranBangChien.ListBoTranHang2)
            {
                BangChienDoiHinhItem boTranItem = (BangChienDoiHinhItem)GameObject.Instantiate(BoTranDoiHinhItem);
                boTranItem.transform.parent = Hang2Root.transform;
                boTranItem.transform.localScale = new Vector3(1, 1, 1);
                boTranItem.transform.localPosition = curPos + posOffsetBoTran * idx;
                boTranItem.name = "Hang2.Player " + (idx + 1);

                boTranItem.Set(bcPlayer, 2, false, false);

                ++idx;
            }

            idx = 0;
            foreach (HTTPBoTranBangChienInfo.BCPlayerInfo bcPlayer in m_response.BoTranBangChien.ListBoTranHang3)
            {
                BangChienDoiHinhItem boTranItem = (BangChienDoiHinhItem)GameObject.Instantiate(BoTranDoiHinhItem);
                boTranItem.transform.parent = Hang3Root.transform;
                boTranItem.transform.localScale = new Vector3(1, 1, 1);
                boTranItem.transform.localPosition = curPos + posOffsetBoTran * idx;
                boTranItem.name = "Hang3.Player " + (idx + 1);

                boTranItem.Set(bcPlayer, 3, false, false);

                ++idx;
            }
        }
        else
        {
            NGUITools.SetActive(BoTranGroup, false);
            NGUITools.SetActive(DeNhatBangGroup, true);
            ThongBaoLabel.text = m_response.GiaiBangChien.ThongTinTiepTheo;

            // Selector entries run left to right from x -250, 160 units apart. Entry i is labelled
            // with i+1 but carries index i, which is the value ChangeToVongDau expects.
            foreach (Transform child in VongDauSlider.transform)
                GameObject.Destroy(child.gameObject);

            int iVongDauIdx = 0;
            Vector3 curPos = new Vector3(-250.0f, 0, -2.0f);
            Vector3 posOffset = new Vector3(160.0f, 0, 0);
            foreach (HTTPVongDauBangChien vd in m_response.GiaiBangChien.ListVongDau)
            { 
                string vongDauStr = "Vòng " + (iVongDauIdx+1);
                GameObject vongDauObj = (GameObject)GameObject.Instantiate(VongDauItemPrefab);

                UILabel label = vongDauObj.GetComponentInChildren<UILabel>();
                label.text = vongDauStr;

                vongDauObj.transform.parent = VongDauSlider.transform;
                vongDauObj.transform.localScale = new Vector3(1, 1, 1);
                vongDauObj.transform.localPosition = curPos + posOffset * iVongDauIdx;
                vongDauObj.name = "Vong" + iVongDauIdx;

                // Giving every entry the slider as radioButtonRoot makes the checkboxes behave as
                // one radio group.
                UICheckbox cb = vongDauObj.GetComponentInChildren<UICheckbox>();
                if(cb != null)
                    cb.radioButtonRoot = VongDauSlider.transform;                

                BangChienVongDauSliderItem vongDauItem = vongDauObj.GetComponent<BangChienVongDauSliderItem>();
                vongDauItem.m_iVongDauIdx = iVongDauIdx;
                
                iVongDauIdx++;
            }

            // The extra entry appears only when the last round has exactly one match and its
            // StatusChinh is no longer CHUA_DAU. Its index equals ListVongDau.Count, which
            // ChangeToVongDau treats as the result view. For example, with three rounds the result
            // entry gets index 3 and sits at x 230.
            if (m_response.GiaiBangChien.ListVongDau.Count > 0)
            {
                HTTPVongDauBangChien cuoiCung = m_response.GiaiBangChien.ListVongDau[m_response.GiaiBangChien.ListVongDau.Count - 1];
                if (cuoiCung.ListTranDau.Count == 1 && cuoiCung.ListTranDau[0].StatusChinh != KetQuaTranDauLienServer.CHUA_DAU)
                {
                    string vongDauStr = "Kết quả";

                    GameObject vongDauObj = (GameObject)GameObject.Instantiate(VongDauItemPrefab);

                    UILabel label = vongDauObj.GetComponentInChildren<UILabel>();
                    label.text = vongDauStr;

                    vongDauObj.transform.parent = VongDauSlider.transform;
                    vongDauObj.transform.localScale = new Vector3(1, 1, 1);
                    vongDauObj.transform.localPosition = curPos + posOffset * iVongDauIdx;
                    vongDauObj.name = "Vong KetQua";

                    UICheckbox cb = vongDauObj.GetComponentInChildren<UICheckbox>();
                    if (cb != null)
                        cb.radioButtonRoot = VongDauSlider.transform;                   

                    BangChienVongDauSliderItem vongDauItem = vongDauObj.GetComponent<BangChienVongDauSliderItem>();
                    vongDauItem.m_iVongDauIdx = iVongDauIdx;

                    iVongDauIdx++;
                }
            }

            UIDraggablePanel panel = VongDauSlider.GetComponent<UIDraggablePanel>();
            // Resetting with relative position (1, 0) scrolls to the right end, where the newest
            // entries sit.
            panel.relativePositionOnReset = new Vector2(1, 0);
            panel.ResetPosition();

            // Shows the last selector entry: the result view if it was added, otherwise the last
            // round. With no rounds this passes -1, which leaves the match list empty.
            ChangeToVongDau(iVongDauIdx - 1);
        }
    }

    /// <summary>
    /// Picking the open match closes its panel, and picking any other match opens that one instead.
    /// vongDau must be the round already shown; otherwise ChangeToVongDau resets the index to -1
    /// and the pick is lost.
    /// </summary>
    public void SetShowNhiemVuIdx(int nvIdx, int vongDau)
    {
        if (m_currentShowNhiemVuIdx == nvIdx)
        {
            m_currentShowNhiemVuIdx = -1;
        }
        else
        {
            m_currentShowNhiemVuIdx = nvIdx;
        }

        ChangeToVongDau(vongDau);
    }

    /// <summary>
    /// With no contributions yet, the message depends on whether today, by server time, is
    /// TimeBangChien's day. Otherwise the popup opens with the line-up data.
    /// </summary>
    void TongQuanLenhClick()
    {
        if (m_response.BoTranBangChien.ListDongGopQuanLenh.Count == 0)
        {
            DateTime serverTime = HTTP.Instance.UserInfo.GetServerTimeNow();
            if (serverTime.Day == m_response.TimeBangChien.Day &&
            serverTime.Month == m_response.TimeBangChien.Month &&
            serverTime.Year == m_response.TimeBangChien.Year)
            {
                MessagePopup.Create("Chưa có thành viên nào đóng góp quân lệnh");
            }
            else
            {
                MessagePopup.Create("Chưa đến ngày bang chiến");
            }
        }
        else
            BangChienQuanLenhPopup.Create(m_response.BoTranBangChien);
    }

    void BoTranClick()
    {
        if (HTTP.Instance.UserInfo.AID == HTTP.Instance.lienMinhInfo.MinhChuId)
        {
            BangChienBoTranPopup.Create(m_response.BoTranBangChien);
        }
        else
        {
            MessagePopup.Create("Chỉ có bang chủ mới được bố trận");
        }
    }

    /// <summary>
    /// Replaces only the line-up part of the stored response and redraws the current tab.
    /// m_response must already be set.
    /// </summary>
    public void UpdateBoTran(HTTPBoTranBangChienInfo boTranBangChien)
    {
        m_response.BoTranBangChien = boTranBangChien;
        SetupGUI(m_response);
    }

    void NopQuanLenhClick()
    {
        // An item the account does not hold is sent with ID -1.
        int idQuanLenh = -1;
        int idPhaQuanLenh = -1;
        int soQuanLenh = 0;
        int soPhaQuanLenh = 0;

        HTTPGetUserInfoResponse.vatphamtieuthu quanLenh = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_QuanLenh");
        if (quanLenh != null)
        {
            idQuanLenh = quanLenh.ID;
            soQuanLenh = quanLenh.Quantity;
        }

        HTTPGetUserInfoResponse.vatphamtieuthu phaQuanLenh = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_PhaQuanLenh");
        if (phaQuanLenh != null)
        {
            idPhaQuanLenh = phaQuanLenh.ID;
            soPhaQuanLenh = phaQuanLenh.Quantity;
        }

        // The request goes out when the two quantities together are above 0. For example, 0 and 2
        // still sends, with QuanLenhID -1.
        if (soQuanLenh + soPhaQuanLenh <= 0)
        {
            MessagePopup.Create("Chưởng môn đã hết Quân lệnh và Phá quân lệnh");
            return;
        }

        HTTPNopQuanLenhBangChienRequest sendObj = new HTTPNopQuanLenhBangChienRequest();
        sendObj.LienMinhID = HTTP.Instance.UserInfo.Data.LienMinh.LienMinhID;
        sendObj.QuanLenhID = idQuanLenh;
        sendObj.PhaQuanLenhID = idPhaQuanLenh;

        HTTP.Instance.RequestNopQuanLenhBangChien(sendObj, new HTTP.OnRequest(HTTP.Instance.WaitForNopQuanLenhBangChien));

    }
}
