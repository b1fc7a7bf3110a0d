/*
 * Screen for raising a longchau by one rank. Set(id) picks the piece from user data and clears the
 * material picks, and OnActive then runs SyncWithNetworkData. That method shows the piece, a
 * preview at rank + 1, and either two same-rank longchau material slots (rank below 4) or
 * equipment materials listed in config (rank 4). Clicking a slot opens LongChauForm in selection
 * mode, which calls back Set or SetLongChauNguyenLieu. LuyenChauBtnClick checks the materials and
 * sends an HTTPLuyenChauRequest, and rank 5 or above gets no upgrade.
 */
using UnityEngine;
using System.Collections.Generic;

public class LuyenChauForm : BaseForm
{
    public LongChauItem m_lcItemCu;
    public LongChauItem m_lcItemMoi;
    public LongChauItem m_lcItemNguyenLieu1;
    public LongChauItem m_lcItemNguyenLieu2;
    public List<OtherAvatar> m_listNguyenLieuDacBiet;

    public GameObject m_nguyenLieuGroup;
    public GameObject m_nguyenLieuThuongGroup;
    public GameObject m_nguyenLieuDacBietGroup;

    private int m_longChauNguyenLieuSet = 0; // 0: non set, 1: set 1st NL, 2: set 2nd NL

    private HTTPGetUserInfoResponse.longchau m_longChauData;
    public HTTPGetUserInfoResponse.longchau LongChauData { get { return m_longChauData; } }

    /// <summary>
    /// Read by LongChauForm to hide materials that are already picked; Set resets both to 0.
    /// </summary>
    private int m_longChauNL1ID;
    public int LongChauNL1ID { get { return m_longChauNL1ID; } }
    private int m_longChauNL2ID;
    public int LongChauNL2ID { get { return m_longChauNL2ID; } }

    /// <summary>
    /// One entry per config material name, holding the chosen equipment ID or 0 when none is owned;
    /// LuyenChauBtnClick sends this list as it is.
    /// </summary>
    private List<int> m_listTrangBiNL = new List<int>();
    public override void OnActive()
    {
        base.OnActive();
        SyncWithNetworkData();
    }
    
    public override void OnDeactive()
    {
        base.OnDeactive();
    }

    void Start()
    {
    
    }

    void Update()
    {
    
    }

    public void SyncWithNetworkData()
    {
        AccountInfoGUI accountInfoGUI = gameObject.GetComponent<AccountInfoGUI>();
        accountInfoGUI.SyncWithNetworkData();

        if (m_longChauData == null)
        {
            m_nguyenLieuGroup.SetActive(false);
            m_lcItemMoi.gameObject.SetActive(false);
            return;
        }

        m_lcItemCu.Set(m_longChauData);
        // Removing before adding keeps exactly one subscription however often the sync runs.
        m_lcItemCu.OnClick -= SelectLongChauLuyen;
        m_lcItemCu.OnClick += SelectLongChauLuyen;

        if (m_longChauData.Hang >= 5 || m_longChauData.Hang <= 0)
        {
            m_nguyenLieuGroup.SetActive(false);
            m_lcItemMoi.gameObject.SetActive(false);
        }
        else
        {
            m_nguyenLieuGroup.SetActive(true);
            m_lcItemMoi.gameObject.SetActive(true);

            // The copy constructor keeps the rank and ID changes off the user's record. ID 0 keeps
            // the preview at full colour, since LongChauItem dims only entries with ID > 0.
            HTTPGetUserInfoResponse.longchau newLoyChauData = new HTTPGetUserInfoResponse.longchau(m_longChauData);
            newLoyChauData.Hang = m_longChauData.Hang + 1;
            newLoyChauData.ID = 0;
            m_lcItemMoi.Set(newLoyChauData);

            if (m_longChauData.Hang < 4)
            {
                m_nguyenLieuThuongGroup.SetActive(true);
                m_nguyenLieuDacBietGroup.SetActive(false);

                // Empty slots get a placeholder of the same rank, and slots that already hold a
                // chosen material are left alone.
                if (m_lcItemNguyenLieu1.LongChauData.ID == 0)
                {
                    HTTPGetUserInfoResponse.longchau lcData = new HTTPGetUserInfoResponse.longchau();
                    lcData.Hang = m_longChauData.Hang;
                    m_lcItemNguyenLieu1.Set(lcData);
                }
                if (m_lcItemNguyenLieu2.LongChauData.ID == 0)
                {
                    HTTPGetUserInfoResponse.longchau lcData = new HTTPGetUserInfoResponse.longchau();
                    lcData.Hang = m_longChauData.Hang;
                    m_lcItemNguyenLieu2.Set(lcData);
                }

                m_lcItemNguyenLieu1.OnClick -= SelectLongChauNguyenLieu;
                m_lcItemNguyenLieu2.OnClick -= SelectLongChauNguyenLieu;
                m_lcItemNguyenLieu1.OnClick += SelectLongChauNguyenLieu;
                m_lcItemNguyenLieu2.OnClick += SelectLongChauNguyenLieu;
            }
            else
            {
                m_nguyenLieuThuongGroup.SetActive(false);
                m_nguyenLieuDacBietGroup.SetActive(true);
                m_listTrangBiNL.Clear();

                // For each config material name, the lowest-level piece of owned equipment that is
                // unequipped and has CapHoangKim <= 0 is chosen. FindAll runs at once, so the
                // lambda reads the current i. m_listNguyenLieuDacBiet needs at least as many
                // entries as there are names.
                List<string> listNLName = ConfigManager.instance.LongChauGetListNguyenLieu(m_longChauData.Name);
                for (int i = 0; i < listNLName.Count; i++)
                {
                    List<HTTPGetUserInfoResponse.trangbi> listTrangBi =
                        HTTP.Instance.UserInfo.Data.TrangBi.FindAll((e) => { return (e.Name == listNLName[i] && e.EquipNhanVatID == 0 && e.CapHoangKim <= 0); });
                    if(listTrangBi != null && listTrangBi.Count > 0)
                    {
                        listTrangBi.Sort((x, y) =>
                        {
                            return CompareTrangBiByLevel(x.Level, y.Level);
                        });
                        m_listTrangBiNL.Add(listTrangBi[0].ID);
                        m_listNguyenLieuDacBiet[i].Set(listTrangBi[0].Name, false, (int)listTrangBi[0].Level, listTrangBi[0].EnhanceLevel, -1, -1, listTrangBi[0].ID
                        , -1, listTrangBi[0].DungLuyen1Level, listTrangBi[0].DungLuyen2Level, listTrangBi[0].CapHoangKim, 0);
                        m_listNguyenLieuDacBiet[i].SetActive(true);
                    }
                    else
                    {
                        // A missing material is recorded as 0, which makes LuyenChauBtnClick
                        // refuse the request.
                        m_listTrangBiNL.Add(0);
                        m_listNguyenLieuDacBiet[i].Set(listNLName[i], false, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);
                        m_listNguyenLieuDacBiet[i].SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ascending comparator: a lower level sorts first, so index 0 after sorting is the lowest
    /// level.
    /// </summary>
    public int CompareTrangBiByLevel(int levelTB1, int levelTB2)
    {
        if(levelTB1 > levelTB2)
        {
            return 1;
        }
        else if(levelTB1 < levelTB2)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// Re-reads the piece by ID, which also clears the material picks; the display itself is
    /// redrawn by SyncWithNetworkData on the next activation.
    /// </summary>
    public void UpdateGUI(bool showPopup = false)
    {
        if(m_longChauData != null)
        {
            Set(m_longChauData.ID);

            if (showPopup)
            {
                LongChauPopup.Create(m_longChauData.ID, true);
            }
        }
    }

    /// <summary>
    /// m_longChauData becomes null when the ID is not found, and SyncWithNetworkData then hides the
    /// upgrade groups. A max-rank piece is still assigned after the message.
    /// </summary>
    public void Set(int longChauID)
    {
        m_longChauData = HTTP.Instance.UserInfo.Data.LongChau.Find((e) => { return e.ID == longChauID; });
        if(m_longChauData != null && m_longChauData.Hang >= 5)
        {
            MessagePopup.Create("Long châu đã luyện lên cấp tối đa");
        }
        m_lcItemNguyenLieu1.Clear();
        m_lcItemNguyenLieu2.Clear();
        m_listTrangBiNL.Clear();
        m_longChauNL1ID = 0;
        m_longChauNL2ID = 0;
    }

    /// <summary>
    /// Opens LongChauForm in selection mode with no filter; its OkBtnClick then calls Set with the
    /// chosen ID.
    /// </summary>
    private void SelectLongChauLuyen(LongChauItem lcItem)
    {
        var longChauForm = GameManager.Instance.FormDictionary[FormName.LongChauForm] as LongChauForm;
        if (longChauForm)
        {
            longChauForm.SelectStyle = LongChauForm.ESelectStyle.ES_NONE;
            longChauForm.IsSelect = true;
            GameManager.Instance.ActiveForm = FormName.LongChauForm;
        }
    }

    /// <summary>
    /// Records which slot is being filled and filters to the current rank; LongChauForm's
    /// OkBtnClick then calls SetLongChauNguyenLieu.
    /// </summary>
    private void SelectLongChauNguyenLieu(LongChauItem lcItem)
    {
        if( lcItem == m_lcItemNguyenLieu1)
        {
            m_longChauNguyenLieuSet = 1;
        }
        else
        {
            m_longChauNguyenLieuSet = 2;
        }
        var longChauForm = GameManager.Instance.FormDictionary[FormName.LongChauForm] as LongChauForm;
        if( longChauForm )
        {
            longChauForm.SelectStyle = LongChauForm.ESelectStyle.ES_THEO_HANG;
            longChauForm.IsSelect = true;
            longChauForm.HangSelect = m_longChauData.Hang;
            GameManager.Instance.ActiveForm = FormName.LongChauForm;
        }
    }

    /// <summary>
    /// Does nothing while no slot has been chosen (0); the slot marker is not reset afterwards.
    /// </summary>
    public void SetLongChauNguyenLieu(HTTPGetUserInfoResponse.longchau longChauData)
    {
        if(m_longChauNguyenLieuSet == 1)
        {
            m_lcItemNguyenLieu1.Set(longChauData);
            m_longChauNL1ID = longChauData.ID;
        }
        else if( m_longChauNguyenLieuSet == 2)
        {
            m_lcItemNguyenLieu2.Set(longChauData);
            m_longChauNL2ID = longChauData.ID;
        }
    }

    /// <summary>
    /// Rank 1 to 3 needs both material slots filled with real IDs, rank 4 needs at least six
    /// equipment entries with none equal to 0, and rank 5 or above only shows a message.
    /// </summary>
    private void LuyenChauBtnClick()
    {
        if(m_longChauData == null || m_longChauData.Hang <= 0)
        {
            MessagePopup.Create("Chưa chọn long châu luyện");
            return;
        }
        if(m_longChauData.Hang < 4)
        {
            if(m_lcItemNguyenLieu1.LongChauData.ID == 0 || m_lcItemNguyenLieu2.LongChauData.ID == 0)
            {
                MessagePopup.Create("Chưa chọn long châu nguyên liệu");
                return;
            }

            HTTPLuyenChauRequest request = new HTTPLuyenChauRequest();
            request.LongChauID = m_longChauData.ID;
            request.NguyenLieuID.Add(m_lcItemNguyenLieu1.LongChauData.ID);
            request.NguyenLieuID.Add(m_lcItemNguyenLieu2.LongChauData.ID);
            HTTP.Instance.RequestLuyenChau(request, HTTP.Instance.WaitForLuyenChau);
        }
        else if(m_longChauData.Hang == 4)
        {
            if(m_listTrangBiNL.Count < 6 || m_listTrangBiNL.Contains(0))
            {
                MessagePopup.Create("Chưởng môn không đủ nguyên liệu luyện châu");
                return;
            }

            HTTPLuyenChauRequest request = new HTTPLuyenChauRequest();
            request.LongChauID = m_longChauData.ID;
            request.NguyenLieuID = m_listTrangBiNL;

            HTTP.Instance.RequestLuyenChau(request, HTTP.Instance.WaitForLuyenChau);
        }
        else
        {
            MessagePopup.Create("Long châu đã luyện lên cấp tối đa");
        }
    }

    private void OnBackClick()
    {
        GameManager.Instance.ActiveForm = GameManager.Instance.LastForm;
    }
}
