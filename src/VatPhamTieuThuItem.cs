/*
 * Drives one row of a Unity/NGUI list and can fill it in three ways: as an owned consumable (Set),
 * as a shop listing with its gold price (SetForShop), or as a bundle with an expiry countdown
 * (SetGoiVatPham and SetLongDao). What the row stores decides how its click handlers behave. Set
 * stores m_VatPham and m_cfg, SetForShop stores m_cfg, and both bundle setters store m_GoiVatPham.
 * No setter clears the fields the others store. Update keeps the countdown label current once a
 * bundle is stored. The use buttons reach SuDungVatPham, which picks a server request, form or
 * popup by the entry's name. OnDoiLenhBaiClick asks for confirmation, then OnDoiConfirm finds the
 * required payment in the user's inventory and sends an exchange request.
 */
using UnityEngine;

public class VatPhamTieuThuItem : MonoBehaviour {

    /// <summary>
    /// Main icon widget. SetLongDao makes this, LCItem or AKItem the only visible one of the three.
    /// </summary>
    public OtherAvatar avatar;
    public LongChauItem LCItem;
    public AmKhiItem AKItem;
    public UILabel vatPhamName;
    public UILabel vatPhamDesc;
    public UILabel vatPhamSoLuong;
    public UILabel vatPhamGiaVang;
    public UIButton suDungBtn;
    public UIButton suDung10LanBtn;
    /// <summary>
    /// Optional countdown label. Every write to it is null-checked, so a row without it still
    /// works.
    /// </summary>
    public UILabel thoiGianConLai;
    public UILabel tongGiaTriLabel;
    /// <summary>
    /// Shows the cost of a SetLongDao exchange. OnDoiLenhBaiClick also reads its m_nameLabel text
    /// to build the confirmation prompt.
    /// </summary>
    public AvatarStar VPCanAvatar;
    /// <summary>
    /// Set only by SetGoiVatPham and SetLongDao. While it is non-null, Update redraws the
    /// countdown, OnMuaClick can fall back to it, and the show/exchange handlers read its item list
    /// and cost.
    /// </summary>
    private HTTPLeVat m_GoiVatPham;
    /// <summary>
    /// Set by Set and SetForShop. OnMuaClick checks it before m_GoiVatPham, so a row that received
    /// both buys by this config's gold price.
    /// </summary>
    private VatPhamTieuThuCfg m_cfg;
    /// <summary>
    /// Read-only view of the entry given to Set. It stays null until Set passes its config check.
    /// </summary>
    public HTTPGetUserInfoResponse.vatphamtieuthu VatPham
    {
        get { return m_VatPham; }
    }
    private HTTPGetUserInfoResponse.vatphamtieuthu m_VatPham;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        // Runs only after a bundle setter has stored m_GoiVatPham and only when the label exists.
        // Other rows do nothing per frame.
        if (m_GoiVatPham != null && thoiGianConLai != null)
        {
            // Remaining time is the expiry minus the server clock from UserInfo, not the device
            // clock.
            System.TimeSpan delta = m_GoiVatPham.ThoiGianTonTai - HTTP.Instance.UserInfo.GetServerTimeNow();
            // More than 100 days left is shown as no expiry, so the label is blanked.
            if (delta.TotalDays > 100)
            {
                if (thoiGianConLai != null)
                {
                    thoiGianConLai.text = string.Empty;
                }
                return;
            }
            else
            {
                if (thoiGianConLai != null)
                {
                    // Whole days come from truncated TotalDays, and the other parts are padded to
                    // two digits. For example, 2 days 3 h 4 min 5 s left gives "Tồn tại trong 2
                    // Ngày 03:04:05s".
                    thoiGianConLai.text = string.Format("Tồn tại trong {0} Ngày {1}:{2}:{3}s", ((int)delta.TotalDays).ToString(), delta.Hours.ToString("00"), delta.Minutes.ToString("00"), delta.Seconds.ToString("00"));
                }
            }
        }
	}

    /// <summary>
    /// Fills the row from an owned entry. If ConfigManager has no config under vp.Name, it returns
    /// before touching anything, so the previous display, m_cfg and m_VatPham all stay as they
    /// were.
    /// </summary>
    public void Set(HTTPGetUserInfoResponse.vatphamtieuthu vp)
    {
        if(!ConfigManager.instance.vatPhamTieuThuCfgs.ContainsKey(vp.Name))
        {
            return;
        }

        avatar.Set(vp.Name, true, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);

        // The config supplies the display name, the description, the type that decides the use
        // buttons, and the Dung10Lan flag.
        VatPhamTieuThuCfg cfg = ConfigManager.instance.vatPhamTieuThuCfgs[vp.Name];
        m_cfg = cfg;
        vatPhamName.text = cfg.TenHienThi;
        vatPhamDesc.text = cfg.MoTa;
        if (vatPhamSoLuong != null) vatPhamSoLuong.text = "Số lượng : " + vp.Quantity;
        // Only DUNG_ONJECT entries get use buttons. SuDungVatPham checks the same type and ignores
        // any other.
        if(cfg.Loai == VatPhamTieuThuConst.VPTieuThuType.DUNG_ONJECT)
        {
            if (suDungBtn != null)
            {
                NGUITools.SetActive(suDungBtn.gameObject, true); 
            }
            if (suDung10LanBtn != null)
            {
                // The x10 button needs both the config flag and at least ten in this entry. For
                // example, Quantity 9 hides it even when Dung10Lan is true.
                if (m_cfg.Dung10Lan && vp.Quantity >= 10)
                {
                    suDung10LanBtn.gameObject.SetActive(true); 
                }
                else
                {
                    suDung10LanBtn.gameObject.SetActive(false); 
                }
            }
        }
        else
        {
            if (suDungBtn != null)
            {
                NGUITools.SetActive(suDungBtn.gameObject, false); 
            }
            if (suDung10LanBtn != null)
            {
                suDung10LanBtn.gameObject.SetActive(false); 
            }
        }
        // Stored only after the config lookup succeeds, so SuDungVatPham never sees an entry
        // without a matching m_cfg from this call.
        m_VatPham = vp;
    }

    /// <summary>
    /// Shop mode. Sets m_cfg but not m_VatPham, so the use path returns early for this row, and
    /// buying goes through m_cfg in OnMuaClick.
    /// </summary>
    public void SetForShop(VatPhamTieuThuCfg cfg)
    {
        int count = 0;
        // Adds up every inventory entry with the config's code name, because the same item can sit
        // in several entries. For example, entries of 3 and 5 pass 8 to the avatar.
        foreach(HTTPGetUserInfoResponse.vatphamtieuthu vp in HTTP.Instance.UserInfo.Data.VatPhamTieuThu)
        {
            if(cfg.CodeName == vp.Name)
            {
                count += vp.Quantity;
            }
        }
        avatar.Set(cfg.CodeName,true,0,0,-1,-1,-1,count,0,0,0,0);
        vatPhamName.text = cfg.TenHienThi;
        vatPhamDesc.text = cfg.MoTa;
        vatPhamGiaVang.text = cfg.GiaVang.ToString();
        m_cfg = cfg;
    }

    /// <summary>
    /// Bundle purchase mode: fills the icon, name, description, gold price, optional total value
    /// and the first countdown value, then stores the bundle for Update and OnMuaClick.
    /// </summary>
    public void SetGoiVatPham(HTTPLeVat goiVatPham)
    {
        avatar.Set(goiVatPham.IconName, true, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);
        vatPhamName.text = goiVatPham.TenHienThi;
        // A description containing "{0}" is a template: {0} gets TongGiaTri and {1} gets GiaMua.
        // For example, TongGiaTri 500 and GiaMua 100 fill those two slots. Text without "{0}" is
        // shown unchanged.
        if(goiVatPham.MoTa.Contains("{0}"))
        {
            vatPhamDesc.text = string.Format(goiVatPham.MoTa,goiVatPham.TongGiaTri,goiVatPham.GiaMua);
        }
        else
        {
            vatPhamDesc.text = goiVatPham.MoTa;    
        }
        
        vatPhamGiaVang.text = goiVatPham.GiaMua.ToString();
        m_GoiVatPham = goiVatPham;
        // Uses the same 100-day rule and format as Update, so the label is right before the first
        // frame runs.
        System.TimeSpan delta = goiVatPham.ThoiGianTonTai - HTTP.Instance.UserInfo.GetServerTimeNow();
        if (delta.TotalDays > 100)
        {
            if (thoiGianConLai != null)
            {
                thoiGianConLai.text = string.Empty;
            }
        }
        else
        {
            if (thoiGianConLai != null)
            {
                thoiGianConLai.text = string.Format("Tồn tại trong {0} Ngày {1}:{2}:{3}s", ((int)delta.TotalDays).ToString(), delta.Hours.ToString("00"), delta.Minutes.ToString("00"), delta.Seconds.ToString("00"));
            }
        }
        
        // The total-value label is optional and is written only when present.
        if (tongGiaTriLabel != null)
        {
            tongGiaTriLabel.text = goiVatPham.TongGiaTri.ToString();
        }
        
    }
    
    /// <summary>
    /// Exchange-bundle mode. The picture comes from IconName when it is set; otherwise the first
    /// entry of DanhSachItem decides which of the three icon widgets shows it. The cost item goes
    /// to VPCanAvatar, and the bundle is stored for the countdown and OnDoiConfirm.
    /// </summary>
    public void SetLongDao(HTTPLeVat goiVatPham)
    {
        if (string.IsNullOrEmpty(goiVatPham.IconName))
        {
            // Only the first reward is shown, so DanhSachItem must hold at least one entry when
            // IconName is empty.
            HTTPDanhSachPhanThuongResponse.PhanThuong phanThuong = goiVatPham.DanhSachItem[0];
            if (phanThuong.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.TRANG_BI)
            {
                avatar.gameObject.SetActive(true);
                LCItem.gameObject.SetActive(false);
                AKItem.gameObject.SetActive(false);
                // Equipment is drawn with its level and false as the second argument, unlike the
                // other avatar calls in this class.
                avatar.Set(phanThuong.Name, false, phanThuong.Level, 0, -1, -1, -1, -1, 0, 0, 0, 0);
            }
            else if (phanThuong.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.LONG_CHAU)
            {
                LCItem.gameObject.SetActive(true);
                AKItem.gameObject.SetActive(false);
                avatar.gameObject.SetActive(false);
                LCItem.Set(phanThuong.Name, phanThuong.Level);
            }
            else if (phanThuong.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.AM_KHI)
            {
                LCItem.gameObject.SetActive(false);
                AKItem.gameObject.SetActive(true);
                avatar.gameObject.SetActive(false);
                AKItem.Set(phanThuong.Name, phanThuong.Level);
            }
            else
            {
                // Any other reward type falls back to the plain avatar icon.
                avatar.gameObject.SetActive(true);
                LCItem.gameObject.SetActive(false);
                AKItem.gameObject.SetActive(false);
                avatar.Set(phanThuong.Name, true, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);
            }
            
        }
        else
        {
            avatar.gameObject.SetActive(true);
            LCItem.gameObject.SetActive(false);
            AKItem.gameObject.SetActive(false);
            avatar.Set(goiVatPham.IconName, true, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);
        }
        
        string countStr = string.Empty;
        // Gold, silver and HON_NHAN_VAT costs get a single space instead of a count. Every other
        // type gets " x" plus the count, so Count 3 gives " x3".
        if (goiVatPham.VPCan.Loai != HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.HON_NHAN_VAT
            && goiVatPham.VPCan.Loai != HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VANG
            && goiVatPham.VPCan.Loai != HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.BAC)
        {
            countStr = " x" + goiVatPham.VPCan.Count;
        }
        else
        {
            countStr = " ";
        }
        VPCanAvatar.Set(goiVatPham.VPCan, countStr, true, false, true);
        vatPhamName.text = goiVatPham.TenHienThi;
        vatPhamDesc.text = goiVatPham.MoTa;
        // Storing the bundle here lets Update keep the countdown running and gives OnDoiConfirm
        // the cost to check.
        m_GoiVatPham = goiVatPham;
        System.TimeSpan delta = goiVatPham.ThoiGianTonTai - HTTP.Instance.UserInfo.GetServerTimeNow();
        if (delta.TotalDays > 100)
        {
            if (thoiGianConLai != null)
            {
                thoiGianConLai.text = string.Empty;
            }
        }
        else
        {
            if (thoiGianConLai != null)
            {
                thoiGianConLai.text = string.Format("Tồn tại trong {0} Ngày {1}:{2}:{3}s", ((int)delta.TotalDays).ToString(), delta.Hours.ToString("00"), delta.Minutes.ToString("00"), delta.Seconds.ToString("00"));
            }
        }
    }
    /// <summary>
    /// Buy button. A stored config wins over a stored bundle. In both cases the purchase popup
    /// opens only when CheckVang approves the price.
    /// </summary>
    public void OnMuaClick()
    {
        if (m_cfg != null)
        {
            if (HTTP.Instance.UserInfo.CheckVang(m_cfg.GiaVang))
            {
                MuaVatPhamPopup.Create("Mua Vật phẩm", m_cfg);
            }
        }
        else if(m_GoiVatPham != null)
        {
            if (HTTP.Instance.UserInfo.CheckVang(m_GoiVatPham.GiaMua))
            {
                // Bundles coded "GV_VIP<n>" need VIP level n. For example, "GV_VIP5" becomes "5"
                // and then 5. Int32.Parse throws if what is left after removing "GV_VIP" is not an
                // integer.
                if (m_GoiVatPham.CodeName.StartsWith("GV_VIP"))
                {
                    string s = m_GoiVatPham.CodeName.Replace("GV_VIP", string.Empty);
                    int vip = System.Int32.Parse(s);
                    // When VIP is too low, the player gets a message and the top-up popup, and no
                    // purchase popup opens.
                    if (HTTP.Instance.UserInfo.Data.Account.Vip < vip)
                    {
                        MessagePopup.Create("Cấp độ VIP không đủ");
                        NapScoinPopup.Create();
                        return;
                    }
                }
                MuaVatPhamPopup.Create("Mua Lễ bao", m_GoiVatPham);
            }
        }
    }

    /// <summary>
    /// Wraps the bundle's item list in a new response object so DanhSachPhanThuongPopup can show
    /// it. The same list instance is handed over. Does nothing without a stored bundle.
    /// </summary>
    public void OnShowGoiVatPham()
    {
        if(m_GoiVatPham == null)
        {
            return;
        }
        HTTPDanhSachPhanThuongResponse danhSachPhanThuong = new HTTPDanhSachPhanThuongResponse();
        danhSachPhanThuong.PhanThuongList = m_GoiVatPham.DanhSachItem;
        DanhSachPhanThuongPopup.Create("Thông tin lễ bao", "Lễ bao bao gồm :",danhSachPhanThuong);
    }

    /// <summary>
    /// Same as OnShowGoiVatPham but with the exchange-bundle titles.
    /// </summary>
    public void OnShowLongDaoGoi()
    {
        if (m_GoiVatPham == null)
        {
            return;
        }
        HTTPDanhSachPhanThuongResponse danhSachPhanThuong = new HTTPDanhSachPhanThuongResponse();
        danhSachPhanThuong.PhanThuongList = m_GoiVatPham.DanhSachItem;
        DanhSachPhanThuongPopup.Create("Thông tin vật phẩm", "Gói vật phẩm này bao gồm :", danhSachPhanThuong);
    }

    /// <summary>
    /// Checks whether the player holds the bundle's VPCan cost. id becomes 0 when the cost is gold
    /// or silver (or a CAO_NHAN_CHI_DIEM_SINGLE), becomes the matching inventory entry's ID for
    /// items, and stays -1 when the check fails.
    /// </summary>
    public void OnDoiConfirm()
    {
        int id = -1;
        switch (m_GoiVatPham.VPCan.Loai)
        {
            case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.BAC:
                // Silver is compared directly with the account balance, while gold goes through
                // CheckVang.
                if (HTTP.Instance.UserInfo.Data.Account.Bac >= m_GoiVatPham.VPCan.Count)
                {
                    id = 0;
                }
                else
                {
                    MessagePopup.Create("Chưởng môn không đủ bạc");
                }
                break;
            case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VANG:
                if (HTTP.Instance.UserInfo.CheckVang(m_GoiVatPham.VPCan.Count))
                {
                    id = 0;
                }
                else
                {
                    MessagePopup.Create("Chưởng môn không đủ vàng");
                }
                break;
            case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.TRANG_BI:
                // Sorts the user's shared equipment list in place with CompareTrangBi, so Find
                // takes the first match in that order. The list keeps the new order for every
                // other reader.
                HTTP.Instance.UserInfo.Data.TrangBi.Sort((x, y) =>
                {
                    return ConfigManager.instance.CompareTrangBi(x.Name, x.Level, x.CapHoangKim, y.Name, y.Level, y.CapHoangKim);
                });
                // A required level of 0 accepts any level, and only unequipped pieces
                // (EquipNhanVatID 0) qualify.
                HTTPGetUserInfoResponse.trangbi tbi = HTTP.Instance.UserInfo.Data.TrangBi.Find(e => e.Name == m_GoiVatPham.VPCan.Name && (e.Level == m_GoiVatPham.VPCan.Level || m_GoiVatPham.VPCan.Level == 0) && e.EquipNhanVatID == 0);
                if (tbi != null)
                {
                    id = tbi.ID;
                }
                else
                {
                    MessagePopup.Create("Chưởng môn không đủ trang bị");
                }
                break;
            case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VO_CONG:
                // Martial arts, orbs and needles below need an exact name and level match and must
                // be unequipped. Count is not checked for them.
                HTTPGetUserInfoResponse.vocong vocong = HTTP.Instance.UserInfo.Data.VoCong.Find(e => e.Name == m_GoiVatPham.VPCan.Name && e.Level == m_GoiVatPham.VPCan.Level && e.EquipNhanVatID == 0);
                if (vocong != null)
                {
                    id = vocong.ID;
                }
                else
                {
                    MessagePopup.Create("Chưởng môn không đủ võ công");
                }
                break;
            case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU:
                // Only the first entry with the required name is compared with Count. For example,
                // entries of 2 and 3 against a cost of 4 fail, because only the first is checked.
                HTTPGetUserInfoResponse.vatphamtieuthu vp = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == m_GoiVatPham.VPCan.Name);
                if (vp != null && vp.Quantity >= m_GoiVatPham.VPCan.Count)
                {
                    id = vp.ID;
                }
                else
                {
                    MessagePopup.Create("Chưởng môn không đủ vật phẩm");
                }
                break;
            case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.ORB:
                HTTPGetUserInfoResponse.orb orb = HTTP.Instance.UserInfo.Data.Orb.Find(e => e.Name == m_GoiVatPham.VPCan.Name && e.Level == m_GoiVatPham.VPCan.Level && e.EquipNhanVatID == 0);
                if (orb != null)
                {
                    id = orb.ID;
                }
                else
                {
                    MessagePopup.Create("Chưởng môn không đủ chân khí");
                }
                break;
            case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.HON_NHAN_VAT:
                // Matched by name, and that entry's quantity must cover Count. Its key is read
                // from Id rather than ID.
                HTTPGetUserInfoResponse.honNV honnhanvat = HTTP.Instance.UserInfo.Data.HonNhanVat.Find(e => e.Name == m_GoiVatPham.VPCan.Name);
                if (honnhanvat != null && honnhanvat.Quantity >= m_GoiVatPham.VPCan.Count)
                {
                    id = honnhanvat.Id;
                }
                else
                {
                    MessagePopup.Create("Chưởng môn không đủ hồn nhân vật");
                }
                break;
            case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.CAO_NHAN_CHI_DIEM_SINGLE:
                // Needs no inventory check, so the request always goes out with id 0.
                id = 0;
                break;
            case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.KIM_CHAM:
                HTTPGetUserInfoResponse.kimcham kim = HTTP.Instance.UserInfo.Data.KimCham.Find(e => e.Name == m_GoiVatPham.VPCan.Name && e.Level == m_GoiVatPham.VPCan.Level && e.EquipNhanVatID == 0);
                if (kim != null)
                {
                    id = kim.Id;
                }
                else
                {
                    MessagePopup.Create("Chưởng môn không đủ kim châm");
                }
                break;
            case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.LONG_CHAU:
                // Long châu and ám khí are matched by Hang against the required Level. The name is
                // ignored, and only unequipped ones count.
                HTTPGetUserInfoResponse.longchau longChau = HTTP.Instance.UserInfo.Data.LongChau.Find(
                    e => e.Hang == m_GoiVatPham.VPCan.Level && e.EquipNhanVatID == 0);
                if (longChau != null)
                {
                    id = longChau.ID;
                }
                else
                {
                    MessagePopup.Create("Chưởng môn không đủ Long châu");
                }
                break;
            case HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.AM_KHI:
                HTTPGetUserInfoResponse.amkhi _amkhi = HTTP.Instance.UserInfo.Data.AmKhi.Find(
                    e => e.Hang == m_GoiVatPham.VPCan.Level && e.EquipNhanVatID == 0);
                if (_amkhi != null)
                {
                    id = _amkhi.ID;
                }
                else
                {
                    MessagePopup.Create("Chưởng môn không đủ Ám khí");
                }
                break;
            // Types not listed keep id at -1 and show no message, so nothing is sent.
            default:
                id = -1;
                break;
        }

        // The server receives the bundle code and the chosen entry ID, with 0 when the cost is
        // gold or silver.
        if (id >= 0)
        {
            HTTP.Instance.DoiThanLongLenh(new HTTP.OnRequest(HTTP.Instance.WaitForDoiThanLongLenh), m_GoiVatPham.CodeName, id);
        }
    }
    /// <summary>
    /// Builds the prompt from the cost name VPCanAvatar shows, so SetLongDao must run first.
    /// OnDoiConfirm runs only if the player agrees.
    /// </summary>
    public void OnDoiLenhBaiClick()
    {
        MessageYNPopup.Create(string.Format("Chưởng môn có chắc chắn muốn sử dụng {0} để đổi gói vật phẩm này không?", VPCanAvatar.m_nameLabel.text), "Đúng", "Không",OnDoiConfirm);
    }
    /// <summary>
    /// Single use and x10 both arrive here. isX10 reaches the server only in the four chest names,
    /// VP_BitTat and VP_RuongHaiTac. Returns at once unless Set has stored both an entry and a
    /// DUNG_ONJECT config.
    /// </summary>
    private void SuDungVatPham(bool isX10 = false)
    {
        if (m_VatPham == null || m_cfg == null)
        {
            return;
        }

        if (m_cfg.Loai != VatPhamTieuThuConst.VPTieuThuType.DUNG_ONJECT)
        {
            return;
        }

        // These four chests each need a key entry named after the config code plus "_Key". For
        // example, CodeName "VP_HopVang" looks for "VP_HopVang_Key".
        if (m_VatPham.Name == "VP_HopVang" || m_VatPham.Name == "VP_HopBac" || m_VatPham.Name == "VP_HopSat" || m_VatPham.Name == "VP_HopGo")
        {
            /// su dung rương
            int boxID = m_VatPham.ID;
            string key_code_name = m_cfg.CodeName + "_Key";
            HTTPGetUserInfoResponse.vatphamtieuthu key = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == key_code_name);
            // The key is checked before the chest count, so a player short of both sees only the
            // key message.
            if (key == null || key.Quantity <= 0)
            {
                MessagePopup.Create("Không đủ chìa khóa");
                return;
            }
            if (m_VatPham.Quantity <= 0)
            {
                MessagePopup.Create("Không đủ " + m_cfg.TenHienThi);
                return;
            }
            // Sends the chest ID and the key ID, then plays the "ruong" sound without waiting for
            // the reply.
            HTTP.Instance.OpenHop(new HTTP.OnRequest(HTTP.Instance.WaitForOpenHop), boxID, key.ID,isX10);
            NGUITools.PlaySound(GameManager.Instance.GetAudioClip("ruong"));
        }
        else if (m_VatPham.Name == "VP_HoangKim")
        {
            // With zero in stock this branch does nothing and shows no message.
            if (m_VatPham.Quantity > 0)
            {
                // The form's data is reset before it is shown, so it opens fresh each time.
                HoangKimTrangBiForm f = (HoangKimTrangBiForm)GameManager.Instance.FormDictionary[FormName.HoangKimTrangBiForm];
                f.ResetData();
                GameManager.Instance.ActiveForm = FormName.HoangKimTrangBiForm;
            }
        }
        else if (m_VatPham.Name == "VP_BoiDuongDan")
        {
            GameManager.Instance.ActiveForm = FormName.NhanVatForm;
        }
        else if (m_VatPham.Name.StartsWith("VP_TinhLuyen"))
        {
            GameManager.Instance.ActiveForm = FormName.TrangBiForm;
        }
        else if (m_VatPham.Name == "VP_DoiTenMonPhai")
        {
            DatTenMonPhaiPopup.Create(m_VatPham.ID);
        }
        else if (m_VatPham.Name == "VP_GaQuay"
            || m_VatPham.Name == "VP_KhiDan"
            || m_VatPham.Name == "VP_LuanKiemLenh"
            || m_VatPham.Name == "VP_BanhChung"
            || m_VatPham.Name == "VP_BanhDay")
        {
            // Sent with an empty string and no local quantity check.
            HTTP.Instance.UseVatPhamTangLuot(new HTTP.OnRequest(HTTP.Instance.WaitForUseVatPhamTangLuot), m_VatPham.ID, string.Empty);
        }
        else if (m_VatPham.Name == "VP_ThatTinhTran")
        {
            HTTP.Instance.OpenThatTinhTranSlot(new HTTP.OnRequest(HTTP.Instance.WaitForOpenThatTinhTranSlot), m_VatPham.ID);
        }
        else if (m_VatPham.Name == "VP_BeQuanQuyenTruc")
        {
            GameManager.Instance.ActiveForm = FormName.KyNgoForm;
            // The form is activated first and then moved to the right page. VP_HuaNguyenBaoDiep
            // below does the same with another page.
            KyNgoForm kyNgoForm = (KyNgoForm)GameManager.Instance.FormDictionary[FormName.KyNgoForm];
            kyNgoForm.GoToPage(KyNgoButton.EKyNgoBtnType.EKN_BE_QUAN);
        }
        else if (m_VatPham.Name == "VP_HuaNguyenBaoDiep")
        {
            GameManager.Instance.ActiveForm = FormName.KyNgoForm;
            KyNgoForm kyNgoForm = (KyNgoForm)GameManager.Instance.FormDictionary[FormName.KyNgoForm];
            kyNgoForm.GoToPage(KyNgoButton.EKyNgoBtnType.EKN_HUA_NGUYEN);
        }
        else if (m_VatPham.Name == "VP_TruyenCong1"
            || m_VatPham.Name == "VP_TruyenCong2"
            || m_VatPham.Name == "VP_TruyenCong3"
            || m_VatPham.Name == "VP_TruyenCong4")
        {
            GameManager.Instance.ActiveForm = FormName.NhanVatForm;
        }
        else if (m_VatPham.Name == "VP_ChanNguyen")
        {
            // Here the tab is set before the form is activated.
            ChanKhiForm f = (ChanKhiForm)GameManager.Instance.FormDictionary[FormName.ChanKhiForm];
            f.SetTab(2);
            GameManager.Instance.ActiveForm = FormName.ChanKhiForm;
        }
        else if (m_VatPham.Name == "VP_HacMocLenh")
        {
            // Counts as not in an alliance when LienMinh is null or when either of its two ids is
            // 0.
            if (HTTP.Instance.UserInfo.Data.LienMinh == null || HTTP.Instance.UserInfo.Data.LienMinh.Aid == 0 || HTTP.Instance.UserInfo.Data.LienMinh.LienMinhID == 0)
            {
                MessagePopup.Create("Cần gia nhập liên minh để sử dụng");
            }
            else
            {
                GameManager.Instance.ActiveForm = FormName.LienMinhForm;
            }
        }
        else if (m_VatPham.Name == "VP_HacMocRuong"
            || m_VatPham.Name == "VP_HopBaoThieuLam"
            || m_VatPham.Name == "VP_Item_A"
            || m_VatPham.Name == "VP_Item_C"
            || m_VatPham.Name == "VP_Item_U"
            || m_VatPham.Name == "VP_Item_D"
            || m_VatPham.Name == "VP_Item_i"
            || m_VatPham.Name == "VP_Item_M"
            || m_VatPham.Name == "VP_Item_R"
            || m_VatPham.Name == "VP_Item_T"
            || m_VatPham.Name == "VP_ThiepNgayCuaCha"
            )
        {
            // These names are opened on the server through UseCustomItem and need no key, unlike
            // the four chests above.
            int boxID = m_VatPham.ID;
            if (m_VatPham.Quantity <= 0)
            {
                MessagePopup.Create("Không đủ " + m_cfg.TenHienThi);
                return;
            }
            HTTP.Instance.UseCustomItem(new HTTP.OnRequest(HTTP.Instance.WaitForUseCustomItem), boxID);
            NGUITools.PlaySound(GameManager.Instance.GetAudioClip("ruong"));
        }
        else if (m_VatPham.Name == "VP_TruTacBaoRuong")
        {
            int boxID = m_VatPham.ID;
            if (m_VatPham.Quantity <= 0)
            {
                MessagePopup.Create("Không đủ " + m_cfg.TenHienThi);
                return;
            }
            HTTP.Instance.UseCustomItem(new HTTP.OnRequest(HTTP.Instance.WaitForUseCustomItem), boxID);
            NGUITools.PlaySound(GameManager.Instance.GetAudioClip("ruong"));
        }
        else if (m_VatPham.Name == "VP_RuouTrangNguyenHong")
        {
            // Any exception in this branch, such as bad event JSON, is only logged, and the player
            // sees nothing.
            try
            {
                string ruou = HTTP.Instance.UserInfo.Data.ServerInfo.MoiRuou;
                // Event JSON shorter than 5 characters is treated as no event, and the branch
                // returns with no message.
                if (ruou.Length < 5)
                {
                    return;
                }
                HTTPEventMoiRuou moiRuou = LitJson.JsonMapper.ToObject<HTTPEventMoiRuou>(ruou);
                if (moiRuou == null)
                {
                    return;
                }
                System.TimeSpan spanStart = moiRuou.ThoiGianBatDau - HTTP.Instance.UserInfo.GetServerTimeNow();
                System.TimeSpan spanEnd = moiRuou.ThoiGianTonTai - HTTP.Instance.UserInfo.GetServerTimeNow();
                // Open only when the start time has passed and the end time has not. Then the
                // request is sent; otherwise the player is told the event is over.
                if (spanStart.TotalSeconds <= 0 && spanEnd.TotalSeconds > 0)
                {
                    HTTP.Instance.RequestDanhSachUongRuou(new HTTP.OnRequest(HTTP.Instance.WaitForRequestDanhSachUongRuou));
                }
                else
                {
                    MessagePopup.Create("Đã hết thời gian sự kiện");
                }
            }
            catch (System.Exception)
            {
                Debug.Log("OnSuDungClick Ruou trang nguyen error");
            }
            
        }
        else if (m_VatPham.Name == "VP_CuuThienHuyenNgoc")
        {
            GameManager.Instance.ActiveForm = FormName.CuaHangForm;
        }
        else if (m_VatPham.Name == "VP_DungLuyenHapHuyet"
            || m_VatPham.Name == "VP_DungLuyenPhaChan"
            || m_VatPham.Name == "VP_DungLuyenCangKhi"
            || m_VatPham.Name == "VP_DungLuyenPhanChan"
            || m_VatPham.Name == "VP_DungLuyenKhiHuyet"
            || m_VatPham.Name == "VP_DungLuyenHoThe"
            || m_VatPham.Name == "VP_DungLuyenHoTro")
        {
            // Seven refining items share this rule: level below 30 gets a message, and 30 or
            // higher opens the equipment form.
            if(HTTP.Instance.UserInfo.Data.Account.Level < 30)
            {
                MessagePopup.Create("Môn phái cấp 30 trở lên mới có thể dung luyện trang bị");
            }
            else
            {
                GameManager.Instance.ActiveForm = FormName.TrangBiForm;
            }
            
        }
        else if (m_VatPham.Name == "VP_EpDuyen")
        {
            // Same kind of gate at level 32, leading to the character form.
            if (HTTP.Instance.UserInfo.Data.Account.Level < 32)
            {
                MessagePopup.Create("Môn phái cấp 32 trở lên mới có thể sử dụng tính năng ép duyên");
            }
            else
            {
                GameManager.Instance.ActiveForm = FormName.NhanVatForm;
            }
        }
        else if (m_VatPham.Name == "VP_BoHuyetDan")
        {
            if (m_VatPham.Quantity <= 0)
            {
                MessagePopup.Create("Không đủ " + m_cfg.TenHienThi);
                return;
            }
            UseBoHuyetDanPopup.Create();
        }
        else if (m_VatPham.Name == "VP_ThienThach")
        {
            if (m_VatPham.Quantity <= 0)
            {
                MessagePopup.Create("Không đủ " + m_cfg.TenHienThi);
                return;
            }
            LuyenAmKhiPopup.Create(0);
        }
        else if (m_VatPham.Name == "VP_TinhThachHanThiet")
        {
            if (m_VatPham.Quantity <= 0)
            {
                MessagePopup.Create("Không đủ " + m_cfg.TenHienThi);
                return;
            }
            // Uses an as-cast with Unity's implicit bool check, so if the entry is missing or of
            // another type nothing happens.
            AmKhiForm amkhiForm = GameManager.Instance.FormDictionary[FormName.AmKhiForm] as AmKhiForm;
            if (amkhiForm)
            {
                amkhiForm.SelectStyle = AmKhiForm.ESelectStyle.ES_NONE;
                amkhiForm.IsSelect = false;
                GameManager.Instance.ActiveForm = FormName.AmKhiForm;
            }
        }
        else if (m_VatPham.Name == "VP_TienDan")
        {
            // su dụng tiên đàn
            if (m_VatPham.Quantity <= 0)
            {
                MessagePopup.Create("Không đủ " + m_cfg.TenHienThi);
                return;
            }
            GameManager.Instance.ActiveForm = FormName.SelectIntoDoiHinhForm;
        }
        else if (m_VatPham.Name == "VP_ThanDan")
        {
            if (m_VatPham.Quantity <= 0)
            {
                MessagePopup.Create("Không đủ " + m_cfg.TenHienThi);
                return;
            }
            // VP_ThanDan, VP_TanDan and VP_BaoRuong always send false for x10, while VP_BitTat
            // forwards isX10.
            HTTP.Instance.RequestUseVatPham("VP_ThanDan", 0, false, new HTTP.OnRequest(HTTP.Instance.WaitForUseVatPham));
        }
        else if (m_VatPham.Name == "VP_TanDan")
        {
            if (m_VatPham.Quantity <= 0)
            {
                MessagePopup.Create("Không đủ " + m_cfg.TenHienThi);
                return;
            }
            HTTP.Instance.RequestUseVatPham("VP_TanDan", 0, false, new HTTP.OnRequest(HTTP.Instance.WaitForUseVatPham));
        }
        else if (m_VatPham.Name == "VP_BitTat")
        {
            if (m_VatPham.Quantity <= 0)
            {
                MessagePopup.Create("Không đủ " + m_cfg.TenHienThi);
                return;
            }
            HTTP.Instance.RequestUseVatPham("VP_BitTat", 0, isX10, new HTTP.OnRequest(HTTP.Instance.WaitForUseVatPham));
        }
        else if (m_VatPham.Name == "VP_BaoRuong")
        {
            if (m_VatPham.Quantity <= 0)
            {
                MessagePopup.Create("Không đủ " + m_cfg.TenHienThi);
                return;
            }
            HTTP.Instance.RequestUseVatPham("VP_BaoRuong", 0, false, new HTTP.OnRequest(HTTP.Instance.WaitForUseVatPham));
        }
        else if (m_VatPham.Name == "VP_RuongHaiTac")
        {
            if (m_VatPham.Quantity <= 0)
            {
                MessagePopup.Create("Không đủ " + m_cfg.TenHienThi);
                return;
            }
            // One chest spins the treasure wheel; ten are opened at once.
            if (!isX10)
            {
                VongQuayBaoRuongPopup.Create();
                return;
            }
            // Ten chests at once go to the server as one request carrying the entry ID and the x10
            // flag.
            HTTPUseRuongHaiTacRequest request = new HTTPUseRuongHaiTacRequest();
            request.VatPhamID = m_VatPham.ID;
            request.IsX10 = isX10;
            HTTP.Instance.RequestUseRuongHaiTac(request, new HTTP.OnRequest(HTTP.Instance.WaitForUseRuongHaiTac));
        }
        else if (m_VatPham.Name == "VP_RuongMayMan")
        {
            if (m_VatPham.Quantity <= 0)
            {
                MessagePopup.Create("Không đủ " + m_cfg.TenHienThi);
                return;
            }
            string ruongMayMan = HTTP.Instance.UserInfo.Data.ServerInfo.RuongMayMan;
            // Short event JSON means no event. The same message is reused when the current time is
            // outside the event window.
            if (ruongMayMan.Length < 5)
            {
                MessagePopup.Create("Sự kiện chưa diễn ra");
                return;
            }
            EventRuongMayMan eventRuongMayMan = LitJson.JsonMapper.ToObject<EventRuongMayMan>(ruongMayMan);
            // Rejects a time before ThoiGianBatDau or after ThoiGianKetThuc. Both boundary
            // instants count as open.
            if (eventRuongMayMan.ThoiGianBatDau > HTTP.Instance.UserInfo.GetServerTimeNow() || eventRuongMayMan.ThoiGianKetThuc < HTTP.Instance.UserInfo.GetServerTimeNow())
            {
                MessagePopup.Create("Sự kiện chưa diễn ra");
                return;
            }
            VongQuayPopup.Create();
        }
        else if (m_VatPham.Name == "VP_HoiDoBen")
        {
            if (m_VatPham.Quantity <= 0)
            {
                MessagePopup.Create("Không đủ " + m_cfg.TenHienThi);
                return;
            }
            HTTPMoVPQuanLuongRequest req = new HTTPMoVPQuanLuongRequest();
            req.VpId = m_VatPham.ID;
            // The ship index is always sent as 1.
            req.TauIndex = 1;
            HTTP.Instance.RequestUseVPThuyChien(req, new HTTP.OnRequest(HTTP.Instance.WaitForUseVPThuyChien));
        }
        else if (m_VatPham.Name == "VP_LongNguyen")
        {
            if (m_VatPham.Quantity <= 0)
            {
                MessagePopup.Create("Không đủ " + m_cfg.TenHienThi);
                return;
            }
            LongChauForm LCForm = GameManager.Instance.FormDictionary[FormName.LongChauForm] as LongChauForm;
            // Clears the form's selection mode before showing it.
            LCForm.IsSelect = false;
            GameManager.Instance.ActiveForm = FormName.LongChauForm;
        }
        else if (m_VatPham.Name == "VP_ChiaKhoaBatMon")
        {
            if (m_VatPham.Quantity <= 0)
            {
                MessagePopup.Create("Không đủ " + m_cfg.TenHienThi);
                return;
            }
            // Activated before GoToBatMonPage is called on it.
            GameManager.Instance.ActiveForm = FormName.LuyenCongForm;
            LuyenCongForm lcForm = GameManager.Instance.FormDictionary[FormName.LuyenCongForm] as LuyenCongForm;
            lcForm.GoToBatMonPage();
        }
    }

    /// <summary>
    /// Single use: goes through the same dispatcher with the x10 flag off.
    /// </summary>
    private void OnSuDungClick()
    {
        SuDungVatPham(false);
    }
    /// <summary>
    /// Ten-at-once use. The button is visible only when the config allows x10 and at least ten are
    /// owned.
    /// </summary>
    private void OnSuDung10LanClick()
    {
        SuDungVatPham(true);
    }
}
