/*
 * Fills the forging page for one character and one bond config. It shows the avatar, rank icon and
 * level, the bond's name and percentage boost, and the change-bond fee when saved bond data
 * exists. It also shows the minimum and maximum forge percentages from config and the forging item
 * with the player's held quantity. The bond config and the item's ID are kept in fields.
 */
using UnityEngine;

public class EpDuyenPage : MonoBehaviour 
{
    public NhanVatAvatar m_startNhanVatAvatar;
    public UISprite m_startHangIcon;
    public UILabel m_startLvlLabel;    
    public UILabel m_ChiSoEpMin;
    public UILabel m_ChiSoEpMax;
    public UILabel m_startDuyenEpName;
    public UILabel m_startDuyenEpChiSo;

    public OtherAvatar m_VatPhamEpDuyen;

    public UILabel m_traPhiLabel;

    public GameObject m_traPhiGroup;

    private NhanVatCfg.NhanVatDuyenPhanCfg m_nvDuyenPhanCfg = new NhanVatCfg.NhanVatDuyenPhanCfg();

    private int m_vpEpDuyenID = -1;

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetupGUI(int nhanVatID, NhanVatCfg.NhanVatDuyenPhanCfg nvDuyenPhanCfg, HTTPEpDuyenGetInfoResponse epDuyenInfo)
    {
        var nhanVat = HTTP.Instance.UserInfo.Data.NhanVat.Find(e => e.Id == nhanVatID);
        if (nhanVat == null)
        {
            return;
        }

        var nhanVatCfg = ConfigManager.instance.nhanVatCfgs[nhanVat.Name];
        m_startNhanVatAvatar.Set(nhanVat.Name, false, -1, -1,nhanVat.CapHoangKimNhanVat);
        var hangIconName = string.Format("icon_hang{0}", nhanVatCfg.Hang);
        m_startHangIcon.spriteName = hangIconName;
        m_startLvlLabel.text = nhanVat.Level.ToString();

        // A saved string shorter than 5 characters hides the fee group. Otherwise the group is
        // shown with GiaDoiDuyen from the info response.
        if (nhanVat.EpDuyen.Length < 5)
        {
            m_traPhiGroup.SetActive(false);
        }
        else
        {
            m_traPhiGroup.SetActive(true);
            m_traPhiLabel.text = epDuyenInfo.GiaDoiDuyen.ToString();
        }

        var nhanVatCopy = new NhanVat(nhanVat.Name, nhanVat.Level, 0);
        nhanVatCopy.BoTroCong = nhanVat.Cong;
        nhanVatCopy.BoTroMau = nhanVat.Mau + nhanVat.DanDuocTiemLuc;
        nhanVatCopy.BoTroThu = nhanVat.Thu;
        nhanVatCopy.BoTroNoiLuc = nhanVat.Noicong;

        m_nvDuyenPhanCfg = nvDuyenPhanCfg;
        m_startDuyenEpName.text = m_nvDuyenPhanCfg.TenHienThi;
        // When LoaiPhuTro is none of the four cases, the stat label keeps its earlier text.
        if (m_nvDuyenPhanCfg.LoaiPhuTro == ChiSoCoBan.Cong)
        {
            m_startDuyenEpChiSo.text = "+ " + m_nvDuyenPhanCfg.HeSo + "% công";
        }
        else if (m_nvDuyenPhanCfg.LoaiPhuTro == ChiSoCoBan.NoiLuc)
        {
            m_startDuyenEpChiSo.text = "+ " + m_nvDuyenPhanCfg.HeSo + "% nội lực";
        }
        else if (m_nvDuyenPhanCfg.LoaiPhuTro == ChiSoCoBan.Thu )
        {
            m_startDuyenEpChiSo.text = "+ " + m_nvDuyenPhanCfg.HeSo + "% thủ";
        }
        else if (m_nvDuyenPhanCfg.LoaiPhuTro == ChiSoCoBan.Mau)
        {
            m_startDuyenEpChiSo.text = "+ " + m_nvDuyenPhanCfg.HeSo + "% máu";
        }

        // If the player lacks the item, m_vpEpDuyenID keeps its earlier value and the shown
        // quantity is 0.
        var vpEpDuyenModel = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e=> e.Name == "VP_EpDuyen");
        if (vpEpDuyenModel != null)
        {
            m_vpEpDuyenID = vpEpDuyenModel.ID;
        }
        var vpEpDuyenModelSortID = 0;
        if (vpEpDuyenModel != null)
        {
            vpEpDuyenModelSortID = vpEpDuyenModel.Quantity;
        }

        // The target count is clamped to 1..4 before the config lookups, so 0 targets become 1 and
        // 6 become 4. The minimum also depends on how many times the character has forged
        // (EpDuyenCount), while the maximum does not.
        int doiTuongCount = m_nvDuyenPhanCfg.DoiTuong.Count;
        if (doiTuongCount < 1)
        {
            doiTuongCount = 1;
        }
        if (doiTuongCount>4)
        {
            doiTuongCount = 4;
        }
        m_ChiSoEpMin.text = string.Format("Chỉ số tối thiểu : {0}%", ConfigManager.instance.GetMinChiSoEpDuyen(doiTuongCount,nhanVat.EpDuyenCount));
        m_ChiSoEpMax.text = string.Format("Chỉ số tối đa : {0}%", ConfigManager.instance.GetMaxChiSoEpDuyen(doiTuongCount));
        // vpEpDuyenModelSortID holds the held quantity, which is what gets passed into
        // OtherAvatar.Set here.
        m_VatPhamEpDuyen.Set("VP_EpDuyen", true, 0, 0, 0, 0, 0, vpEpDuyenModelSortID, 0,0,0,0);

    }
}
