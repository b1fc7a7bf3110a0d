/*
 * Fills the forge result page, showing a character's stats with the old bond (dpCfgCu) on one side
 * and the new roll (dpCfgMoi) on the other. Both sides show the same base stats, taken from a
 * same-level copy that carries the live character's bonus values. What differs between the sides
 * is the bond's name, its percentage line and one bonus label for the stat that bond boosts. Each
 * bonus is the stat times HeSo percent, rounded down, and the other three bonus labels on that
 * side are hidden.
 */
using UnityEngine;

public class KetQuaEpDuyenPage : MonoBehaviour 
{
    /// <summary>
    /// Fields prefixed start show the old bond and end the new one. Their Bonus labels are toggled
    /// so that only one per side is visible.
    /// </summary>
    public NhanVatAvatar m_startNhanVatAvatar;
    public UISprite m_startHangIcon;
    public UILabel m_startLvlLabel;    
    public UILabel m_startMau;
    public UILabel m_startCong;
    public UILabel m_startThu;
    public UILabel m_startNoiLuc;

    public UILabel m_startMauBonus;
    public UILabel m_startCongBonus;
    public UILabel m_startThuBonus;
    public UILabel m_startNoiLucBonus;

    public UILabel m_startDuyenEpName;
    public UILabel m_startDuyenEpChiSo;

    public UILabel m_endMau;
    public UILabel m_endCong;
    public UILabel m_endThu;
    public UILabel m_endNoiLuc;
    public UILabel m_endMauBonus;
    public UILabel m_endCongBonus;
    public UILabel m_endThuBonus;
    public UILabel m_endNoiLucBonus;
    public UILabel m_endDuyenEpName;
    public UILabel m_endDuyenEpChiSo;



    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetupGUI(int nhanVatID , NhanVatCfg.NhanVatDuyenPhanCfg dpCfgCu, NhanVatCfg.NhanVatDuyenPhanCfg dpCfgMoi)
    {
        // An unknown ID returns early, leaving every widget as the previous showing left it.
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

        var nhanVatCopy = new NhanVat(nhanVat.Name, nhanVat.Level, 0);
        nhanVatCopy.BoTroCong = nhanVat.Cong;
        // Mau carries DanDuocTiemLuc on top of the character's Mau, the same way the chooser and
        // forging pages compute it.
        nhanVatCopy.BoTroMau = nhanVat.Mau + nhanVat.DanDuocTiemLuc;
        nhanVatCopy.BoTroThu = nhanVat.Thu;
        nhanVatCopy.BoTroNoiLuc = nhanVat.Noicong;
        m_startMau.text = ((int)nhanVatCopy.GetMau()).ToString();
        m_startCong.text = ((int)nhanVatCopy.GetCong()).ToString();
        m_startThu.text = ((int)nhanVatCopy.GetThu()).ToString();
        m_startNoiLuc.text = ((int)nhanVatCopy.GetNoiLuc()).ToString();

        // The end column repeats the start values, so the bond itself changes only the bonus
        // labels.
        m_endMau.text = ((int)nhanVatCopy.GetMau()).ToString();
        m_endCong.text = ((int)nhanVatCopy.GetCong()).ToString();
        m_endThu.text = ((int)nhanVatCopy.GetThu()).ToString();
        m_endNoiLuc.text = ((int)nhanVatCopy.GetNoiLuc()).ToString();

        m_startDuyenEpName.text = dpCfgCu.TenHienThi;
        // Exactly one bonus label per side is enabled. A LoaiPhuTro outside the four cases changes
        // no label and leaves visibility as it was.
        if(dpCfgCu.LoaiPhuTro == ChiSoCoBan.Cong)
        {
            m_startDuyenEpChiSo.text = "+ " + dpCfgCu.HeSo + "% công";
            // For example, Cong of 1234 at HeSo 15 gives 1234 * 15 * 0.01 = 185.1, floored to 185
            // and shown as "+185".
            m_startCongBonus.text = "+" + Mathf.FloorToInt(nhanVatCopy.GetCong()*dpCfgCu.HeSo*0.01f);
            m_startCongBonus.gameObject.SetActive(true);
            m_startNoiLucBonus.gameObject.SetActive(false);
            m_startThuBonus.gameObject.SetActive(false);
            m_startMauBonus.gameObject.SetActive(false);
        }
        else if(dpCfgCu.LoaiPhuTro == ChiSoCoBan.NoiLuc)
        {
            m_startDuyenEpChiSo.text = "+ " + dpCfgCu.HeSo + "% nội lực";
            // Because the result is floored, small bases can round to nothing: NoiLuc 50 at HeSo 1
            // gives 0.5, shown as "+0".
            m_startNoiLucBonus.text = "+" + Mathf.FloorToInt(nhanVatCopy.GetNoiLuc()*dpCfgCu.HeSo*0.01f);
            m_startCongBonus.gameObject.SetActive(false);
            m_startNoiLucBonus.gameObject.SetActive(true);
            m_startThuBonus.gameObject.SetActive(false);
            m_startMauBonus.gameObject.SetActive(false);
        }
        else if(dpCfgCu.LoaiPhuTro == ChiSoCoBan.Thu )
        {
            m_startDuyenEpChiSo.text = "+ " + dpCfgCu.HeSo + "% thủ";
            m_startThuBonus.text = "+" + Mathf.FloorToInt(nhanVatCopy.GetThu()*dpCfgCu.HeSo*0.01f);
            m_startCongBonus.gameObject.SetActive(false);
            m_startNoiLucBonus.gameObject.SetActive(false);
            m_startThuBonus.gameObject.SetActive(true);
            m_startMauBonus.gameObject.SetActive(false);
        }
        else if(dpCfgCu.LoaiPhuTro == ChiSoCoBan.Mau)
        {
            m_startDuyenEpChiSo.text = "+ " + dpCfgCu.HeSo + "% máu";
            m_startMauBonus.text = "+" + Mathf.FloorToInt(nhanVatCopy.GetMau()*dpCfgCu.HeSo*0.01f);
            m_startCongBonus.gameObject.SetActive(false);
            m_startNoiLucBonus.gameObject.SetActive(false);
            m_startThuBonus.gameObject.SetActive(false);
            m_startMauBonus.gameObject.SetActive(true);
        }

        m_endDuyenEpName.text = dpCfgMoi.TenHienThi;
        // Follows the same rules as the old-bond block, applied to the new roll with the same base
        // stats, so the two bonuses can be compared directly.
        if(dpCfgMoi.LoaiPhuTro == ChiSoCoBan.Cong)
        {
            m_endDuyenEpChiSo.text = "+ " + dpCfgMoi.HeSo + "% công";
            m_endCongBonus.text = "+" + Mathf.FloorToInt(nhanVatCopy.GetCong()*dpCfgMoi.HeSo*0.01f);
            m_endCongBonus.gameObject.SetActive(true);
            m_endNoiLucBonus.gameObject.SetActive(false);
            m_endThuBonus.gameObject.SetActive(false);
            m_endMauBonus.gameObject.SetActive(false);
        }
        else if(dpCfgMoi.LoaiPhuTro == ChiSoCoBan.NoiLuc)
        {
            m_endDuyenEpChiSo.text = "+ " + dpCfgMoi.HeSo + "% nội lực";
            m_endNoiLucBonus.text = "+" + Mathf.FloorToInt(nhanVatCopy.GetNoiLuc()*dpCfgMoi.HeSo*0.01f);
            m_endCongBonus.gameObject.SetActive(false);
            m_endNoiLucBonus.gameObject.SetActive(true);
            m_endThuBonus.gameObject.SetActive(false);
            m_endMauBonus.gameObject.SetActive(false);
        }
        else if(dpCfgMoi.LoaiPhuTro == ChiSoCoBan.Thu )
        {
            m_endDuyenEpChiSo.text = "+ " + dpCfgMoi.HeSo + "% thủ";
            m_endThuBonus.text = "+" + Mathf.FloorToInt(nhanVatCopy.GetThu()*dpCfgMoi.HeSo*0.01f);
            m_endCongBonus.gameObject.SetActive(false);
            m_endNoiLucBonus.gameObject.SetActive(false);
            m_endThuBonus.gameObject.SetActive(true);
            m_endMauBonus.gameObject.SetActive(false);
        }
        else if(dpCfgMoi.LoaiPhuTro == ChiSoCoBan.Mau)
        {
            m_endDuyenEpChiSo.text = "+ " + dpCfgMoi.HeSo + "% máu";
            m_endMauBonus.text = "+" + Mathf.FloorToInt(nhanVatCopy.GetMau()*dpCfgMoi.HeSo*0.01f);
            m_endCongBonus.gameObject.SetActive(false);
            m_endNoiLucBonus.gameObject.SetActive(false);
            m_endThuBonus.gameObject.SetActive(false);
            m_endMauBonus.gameObject.SetActive(true);
        }
    }
}
