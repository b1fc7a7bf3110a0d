/*
 * Drives the bond-forging screen by switching among three pages, with only one active at a time:
 * the bond chooser (ChonDuyenPage), the forging page (EpDuyenPage) and the result page
 * (KetQuaEpDuyenPage). It keeps the chosen character ID, a list whose first entry is the bond
 * being worked on, and the last info response with costs and help text. SyncWithNetworkData picks
 * the page: stored EpDuyen JSON longer than 5 characters, or a bond already picked, leads to
 * forging, and anything else to the chooser. Button handlers send HTTP requests, and the public
 * Update methods take the responses and move between pages.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class EpDuyenForm : BaseForm
{
    public ChonDuyenPage m_chonDuyenPage;
    public EpDuyenPage m_epDuyenPage;
    public KetQuaEpDuyenPage m_ketQuaPage;
    /// <summary>
    /// -1 means no character is chosen, and the sync and choose paths return early in that case.
    /// </summary>
    private int m_nhanVatID = -1;
    /// <summary>
    /// Only index 0 is ever read. It holds either the bond being forged or the one just picked.
    /// </summary>
    private List<NhanVatCfg.NhanVatDuyenPhanCfg> m_listDuyenEpCfg = new List<NhanVatCfg.NhanVatDuyenPhanCfg>();
    private NhanVatCfg.NhanVatDuyenPhanCfg m_duyenEpCfgMoi = new NhanVatCfg.NhanVatDuyenPhanCfg();
    private HTTPEpDuyenGetInfoResponse m_epDuyenInfo = new HTTPEpDuyenGetInfoResponse();
        
    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {	
	}

    public override void OnActive()
    {
        base.OnActive();
        m_ketQuaPage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clearing the pick makes the next sync fall back to the chooser, unless the character has
    /// saved bond data.
    /// </summary>
    public void SetNhanVatID(int nhanvatID)
    {
        m_nhanVatID = nhanvatID;
        m_listDuyenEpCfg.Clear();
    }

    public void SetEpDuyenInfo(HTTPEpDuyenGetInfoResponse epDuyenInfo)
    {
        m_epDuyenInfo = epDuyenInfo;
        SyncWithNetworkData();
    }

    public void SyncWithNetworkData()
    {
        if (HTTP.Instance.UserInfo.Data == null)
        {
            return;
        }

        // The account widget is refreshed before the character checks, so it updates even when no
        // character is chosen.
        var accountInfoGUI = gameObject.GetComponent<AccountInfoGUI>();
        accountInfoGUI.SyncWithNetworkData();

        if (m_nhanVatID == -1)
        {
            return;
        }

        var nhanVat = HTTP.Instance.UserInfo.Data.NhanVat.Find(e => e.Id == m_nhanVatID);
        if (nhanVat == null)
        {
            return;
        }

        // Saved JSON replaces any local pick. Without saved JSON, a pick made by ChonDuyenEp keeps
        // the forging page open.
        if (nhanVat.EpDuyen.Length > 5 || m_listDuyenEpCfg.Count > 0)
        {
            if (nhanVat.EpDuyen.Length > 5)
            {
                m_listDuyenEpCfg = JsonMapper.ToObject<List<NhanVatCfg.NhanVatDuyenPhanCfg>>(nhanVat.EpDuyen);
            }
            SetupGuiEpDuyen();
        }
        else
        {
            m_epDuyenPage.gameObject.SetActive(false);
            m_chonDuyenPage.gameObject.SetActive(true);
            m_ketQuaPage.gameObject.SetActive(false);
            m_chonDuyenPage.SetupGUI(m_nhanVatID);
        }
    }

    /// <summary>
    /// Takes the display name from a chooser row, picks the first config entry with that TenHienThi
    /// and opens the forging page. A name with no match leaves the list empty and the page
    /// unchanged.
    /// </summary>
    public void ChonDuyenEp(string duyenName)
    {
        if (m_nhanVatID == -1)
        {
            return;
        }

        var nhanVat = HTTP.Instance.UserInfo.Data.NhanVat.Find(e => e.Id == m_nhanVatID);
        if (nhanVat == null)
        {
            return;
        }

        m_listDuyenEpCfg.Clear();
        var nhanVatCfg = ConfigManager.instance.nhanVatCfgs[nhanVat.Name];        
        foreach (var duyenCfg in nhanVatCfg.DuyenPhan)
        {
            if (duyenCfg.TenHienThi == duyenName)
            {
                m_listDuyenEpCfg.Add(duyenCfg);
                SetupGuiEpDuyen();
                return;
            }
        }
    }

    public void SetupGuiEpDuyen()
    {
        m_epDuyenPage.gameObject.SetActive(true);
        m_chonDuyenPage.gameObject.SetActive(false);
        m_ketQuaPage.gameObject.SetActive(false);
        // Reads index 0, so the list must hold an entry before this runs.
        m_epDuyenPage.SetupGUI(m_nhanVatID, m_listDuyenEpCfg[0], m_epDuyenInfo);
    }

    void EpDuyenBtClick()
    {
        var vpEpDuyenModel = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e=> e.Name == "VP_EpDuyen");

        // The held count must reach GiaEpDuyen, and a player without the item is treated as
        // holding none.
        if (vpEpDuyenModel == null || vpEpDuyenModel.Quantity < m_epDuyenInfo.GiaEpDuyen)
        {
            MessagePopup.Create("Chưởng môn không đủ vật phẩm ép duyên");
            return;
        }

        var req = new HTTPEpDuyenRequest();
        req.DuyenName = m_listDuyenEpCfg[0].TenHienThi;
        req.NhanVatID = m_nhanVatID;
        req.VPEpDuyenID = vpEpDuyenModel.ID;
        HTTP.Instance.RequestStartEpDuyenNhanVat(req, HTTP.Instance.WaitForStartEpDuyenNhanVat);
    }

    public void UpdateEpDuyenStart(HTTPEpDuyenResponse response)
    {
        m_epDuyenPage.gameObject.SetActive(false);
        m_chonDuyenPage.gameObject.SetActive(false);
        m_ketQuaPage.gameObject.SetActive(true);
        // Shows the current bond beside the new roll (DuyenPhanCfgMoi) from the response so the
        // two can be compared.
        m_ketQuaPage.SetupGUI(m_nhanVatID, m_listDuyenEpCfg[0], response.DuyenPhanCfgMoi);
    }

    void ChapNhanEpDuyenBtClick()
    {
        var req = new HTTPChanNhanEpDuyenRequest();
        req.DuyenName = m_listDuyenEpCfg[0].TenHienThi;
        req.NhanVatID = m_nhanVatID;
        HTTP.Instance.RequestEndEpDuyenNhanVat(req, HTTP.Instance.WaitForEndEpDuyenNhanVat);
    }

    public void UpdateEpDuyenEnd(HTTPChanNhanEpDuyenResponse response)
    {
        // Replaces the current bond with the accepted roll and returns to the forging page.
        m_listDuyenEpCfg[0] = response.DuyenPhanCfgMoi;
        SetupGuiEpDuyen();
    }

    void BoQuaEpDuyenBtClick()
    {
        // Discarding a roll only re-syncs, which leaves the result page for either forging or the
        // chooser.
        SyncWithNetworkData();
    }

    void DoiDuyenEpBtClick()
    {
        var nhanVat = HTTP.Instance.UserInfo.Data.NhanVat.Find(e => e.Id == m_nhanVatID);
        if (nhanVat == null)
        {
            return;
        }

        // With saved bond data and enough gold for GiaDoiDuyen, the player confirms and the change
        // is sent. Otherwise the local pick is dropped and the page is re-synced.
        if (nhanVat.EpDuyen.Length > 5 && HTTP.Instance.UserInfo.CheckVang(m_epDuyenInfo.GiaDoiDuyen))
        {
            MessageYNPopup.Create("Chưởng môn có muốn đổi duyên?\nDuyên đã ép sẽ quay về mặc định", "Đồng ý", "Hủy",
                () =>
                {
                    var req = new HTTPDoiDuyenRequest();
                    req.DuyenName = m_listDuyenEpCfg[0].TenHienThi;
                    req.NhanVatID = m_nhanVatID;
                    HTTP.Instance.RequestDoiDuyenEp(req, HTTP.Instance.WaitForDoiDuyenEp);
                }, null);
        }
        else
        {
            m_listDuyenEpCfg.Clear();
            SyncWithNetworkData();
        }
    }

    public void UpdateDoiDuyenEp()
    {
        // Drops the local pick so the sync chooses the page from fresh player data.
        m_listDuyenEpCfg.Clear();
        SyncWithNetworkData();
    }

    void HuongDanEpDuyenBtClick()
    {
        LongMessageOKPopup.Create("Hướng dẫn ép duyên", m_epDuyenInfo.HuongDanEpDuyen);        
    }

    public void OnBackClick()
    {
        GameManager.Instance.ActiveForm = FormName.NhanVatForm;
    }
}
