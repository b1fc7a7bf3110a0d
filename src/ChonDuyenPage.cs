/*
 * Fills the bond-choosing page for one character. SetupGUI finds the character in the player's
 * data by ID and shows its avatar, rank icon, level and four stats. It then rebuilds one row per
 * DuyenPhan entry in the character's config. Each row is an EpDuyenItem cloned from a prefab and
 * stacked downward under a root object. GetDescDuyenPhan builds each row's text from the bond
 * type, its targets and the stat it boosts, and the row's own click handler passes the chosen name
 * on to EpDuyenForm.
 */
using UnityEngine;
using System.Text;

public class ChonDuyenPage : MonoBehaviour 
{
    public NhanVatAvatar m_startNhanVatAvatar;
    public UISprite m_startHangIcon;
    public UILabel m_startLvlLabel;    
    public UILabel m_startMau;
    public UILabel m_startCong;
    public UILabel m_startThu;    
    public UILabel m_startNoiLuc;

    public GameObject m_duyenItemRoot;
    public GameObject m_duyenPhanEpDuyenItem;

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetupGUI(int nhanVatID)
    {
        // An ID with no matching character returns before anything changes, so every widget keeps
        // what it showed before, including rows from an earlier call.
        var nhanVat = HTTP.Instance.UserInfo.Data.NhanVat.Find(e => e.Id == nhanVatID);
        if (nhanVat == null)
        {
            return;
        }

        // The config table is indexed by the character's name, so that name must be present in
        // nhanVatCfgs.
        var nhanVatCfg = ConfigManager.instance.nhanVatCfgs[nhanVat.Name];
        m_startNhanVatAvatar.Set(nhanVat.Name, false, -1, -1,nhanVat.CapHoangKimNhanVat);
        var hangIconName = string.Format("icon_hang{0}", nhanVatCfg.Hang);
        m_startHangIcon.spriteName = hangIconName;
        m_startLvlLabel.text = nhanVat.Level.ToString();

        // The shown stats come from a fresh object at the same level. Its bonus fields carry the
        // live character's Cong, Mau plus DanDuocTiemLuc, Thu and Noicong, and each getter's
        // result is truncated to int for display.
        var nhanVatCopy = new NhanVat(nhanVat.Name, nhanVat.Level, 0);
        nhanVatCopy.BoTroCong = nhanVat.Cong;
        nhanVatCopy.BoTroMau = nhanVat.Mau + nhanVat.DanDuocTiemLuc;
        nhanVatCopy.BoTroThu = nhanVat.Thu;
        nhanVatCopy.BoTroNoiLuc = nhanVat.Noicong;
        m_startMau.text = ((int)nhanVatCopy.GetMau()).ToString();
        m_startCong.text = ((int)nhanVatCopy.GetCong()).ToString();
        m_startThu.text = ((int)nhanVatCopy.GetThu()).ToString();
        m_startNoiLuc.text = ((int)nhanVatCopy.GetNoiLuc()).ToString();

        // Old rows are destroyed first so that a second call does not stack rows from two
        // characters.
        foreach (Transform child in m_duyenItemRoot.transform)
        {
            DestroyObject(child.gameObject);
        }
        float itemHeight = 90.0f;
        int itemCount = 0;
        foreach (var duyenCfg in nhanVatCfg.DuyenPhan)
        {
            var itemObj = (GameObject)Instantiate(m_duyenPhanEpDuyenItem);
            var item = itemObj.GetComponent<EpDuyenItem>();
            item.gameObject.transform.parent = m_duyenItemRoot.transform;
            item.gameObject.transform.localScale = new Vector3(1,1,1);
            // Rows step down 90 units each. The third row (itemCount 2) sits at y = -180, and
            // every row is placed at z = -1.
            item.gameObject.transform.localPosition = new Vector3(0,-itemCount*itemHeight,-1);
            item.Set(duyenCfg.TenHienThi, GetDescDuyenPhan(duyenCfg));
            itemCount++;

        }
    }

    /// <summary>
    /// Builds the row text in three parts: an action prefix, the comma-joined target names, then
    /// the boost, with names and boost wrapped in green NGUI colour tags. For example, CungDoi with
    /// targets A and B boosting Cong at HeSo 10 gives "Ra trận cùng " + green A + "," + green B + "
    /// được " + green "+10% công".
    /// </summary>
    string GetDescDuyenPhan(NhanVatCfg.NhanVatDuyenPhanCfg duyenCfg)
    {
        var desc = new StringBuilder();
        switch (duyenCfg.LoaiDuyenPhan)
        {
            case LoaiDuyenPhan.CungDoi:
                desc.Append("Ra trận cùng ");            
                break;
            case LoaiDuyenPhan.TrangBiDo:
            case LoaiDuyenPhan.TrangBiVoCong:
                desc.Append("Trang bị ");
                break;
        }
        // Each target ID is looked up in the config table that matches the bond type, so the ID
        // must exist in that table. A bond type outside the three cases adds no prefix and no
        // names, only the commas.
        for (int indexDoiTuong = 0; indexDoiTuong < duyenCfg.DoiTuong.Count; indexDoiTuong++)
        {
            if (duyenCfg.LoaiDuyenPhan == LoaiDuyenPhan.CungDoi)
            {
                var npcCfg = ConfigManager.instance.nhanVatCfgs[duyenCfg.DoiTuong[indexDoiTuong]];                
                desc.AppendFormat("[00ff00]{0}[-]",npcCfg.TenHienThi);
            }
            else if (duyenCfg.LoaiDuyenPhan == LoaiDuyenPhan.TrangBiDo)
            {
                var tbCfg = ConfigManager.instance.trangBiCfgs[duyenCfg.DoiTuong[indexDoiTuong]];
                desc.AppendFormat("[00ff00]{0}[-]",tbCfg.TenHienThi);
            }
            else if (duyenCfg.LoaiDuyenPhan == LoaiDuyenPhan.TrangBiVoCong)
            {
                var vcCfg = ConfigManager.instance.voCongCfgs[duyenCfg.DoiTuong[indexDoiTuong]];
                desc.AppendFormat("[00ff00]{0}[-]", vcCfg.TenHienThi);
            }

            // The comma goes after every target except the last, so a single target gets none.
            if (indexDoiTuong != duyenCfg.DoiTuong.Count - 1)
            {
                desc.Append(",");
            }
        }

        // A LoaiPhuTro outside the four cases leaves the text ending in " được ".
        desc.Append(" được ");
        switch (duyenCfg.LoaiPhuTro)
        {
            case ChiSoCoBan.Cong:
                desc.AppendFormat("[00ff00]+{0}% công[-]",duyenCfg.HeSo);
                break;
            case ChiSoCoBan.Thu:
                desc.AppendFormat("[00ff00]+{0}% thủ[-]", duyenCfg.HeSo);
                break;
            case ChiSoCoBan.Mau:
                desc.AppendFormat("[00ff00]+{0}% máu[-]", duyenCfg.HeSo);
                break;
            case ChiSoCoBan.NoiLuc:
                desc.AppendFormat("[00ff00]+{0}% nội lực[-]", duyenCfg.HeSo);
                break;
        }
        
        return desc.ToString();
    }
}
