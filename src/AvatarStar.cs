/*
 * Fills one reward slot from a HTTPDanhSachPhanThuongResponse.PhanThuong: the reward's Loai picks
 * which one of six avatar widgets is shown, and that widget and m_nameLabel are filled from pt's
 * Name, Level and Count plus display names read from ConfigManager.instance. SetNeed also searches
 * the user data held by HTTP.Instance.UserInfo for an unequipped item that meets the reward. It
 * calls the widget's SetActive with whether one was found, and returns that item's ID or 0. Set
 * fills the same widgets with little inventory lookup and takes the widget's active state from
 * isActive. Both read ConfigManager and the user data directly, so those must be ready before
 * either is called.
 */
using UnityEngine;
using System;

public class AvatarStar : MonoBehaviour
{
	/// <summary>
	/// One widget per reward kind; every branch of SetNeed and Set that does not return early
	/// enables exactly one of these GameObjects and disables the other five.
	/// </summary>
	public NhanVatAvatar m_nhanVatAvatar;
	public OtherAvatar m_otherAvatar;
	public KimChamAvatar m_kimChamAvatar;
	public ChanKhiItem m_chanKhiAvatar;
	public LongChauItem m_longChauItem;
	public AmKhiItem m_amKhiItem;
	/// <summary>
	/// Single label shared by every reward kind; a branch that finds no display name and has no
	/// fallback leaves the text from an earlier call in place.
	/// </summary>
	public UILabel m_nameLabel;
	
	void Start (){}
	void Update () {}
	
	/// <summary>
	/// Returns the ID of a matching inventory entry, or 0. id starts at 0 and is assigned only
	/// inside a branch that found an entry. showMyQuantity and showPTQuantity only matter for the
	/// silver, Vang and VAT_PHAM_TIEU_THU kinds.
	/// </summary>
	public int SetNeed(HTTPDanhSachPhanThuongResponse.PhanThuong pt, string nameAdd = "", bool showMyQuantity = false, bool showPTQuantity = false)
	{
		int id = 0;
		if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.HON_NHAN_VAT)
		{
			// The reward count is passed to the widget here. Unlike Set, this branch makes no
			// inventory lookup and never calls the inner widget's SetActive.
			m_nhanVatAvatar.Set(pt.Name, false, pt.Count, -1, 0);
			
			// Name
			if(ConfigManager.instance.nhanVatCfgs.ContainsKey(pt.Name))
			{
				// The suffix is appended to the configured display name; if nhanVatCfgs has no
				// entry for pt.Name, the label keeps its previous text.
				m_nameLabel.text = ConfigManager.instance.nhanVatCfgs[pt.Name].TenHienThi +" tàn hồn";
			}
			NGUITools.SetActive(m_chanKhiAvatar.gameObject, false);
			NGUITools.SetActive(m_nhanVatAvatar.gameObject, true);					
			NGUITools.SetActive(m_otherAvatar.gameObject, false);					
			NGUITools.SetActive(m_kimChamAvatar.gameObject, false);	
			NGUITools.SetActive(m_longChauItem.gameObject, false);
			NGUITools.SetActive(m_amKhiItem.gameObject, false);
		}
		else if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.CAO_NHAN_CHI_DIEM_SINGLE)
		{
			// Uses a fixed avatar name; only the level reaches the label, e.g. Level 3 ends the
			// text with "Cấp 3".
			m_nhanVatAvatar.Set("Avatar_CaoNhan1", true, -1, -1, 0);
			m_nameLabel.text = "Đệ nhất kiếm chỉ điểm - Cấp " + pt.Level;
			NGUITools.SetActive(m_chanKhiAvatar.gameObject, false);
			NGUITools.SetActive(m_nhanVatAvatar.gameObject, true);					
			NGUITools.SetActive(m_otherAvatar.gameObject, false);					
			NGUITools.SetActive(m_kimChamAvatar.gameObject, false);	
			NGUITools.SetActive(m_longChauItem.gameObject, false);	
			NGUITools.SetActive(m_amKhiItem.gameObject, false);
		}
		else if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.KIM_CHAM)
		{
			// Needs the same name and exact level, and an EquipNhanVatID of zero or below, so
			// equipped pieces never count.
			HTTPGetUserInfoResponse.kimcham kc = HTTP.Instance.UserInfo.Data.KimCham.Find(
				e => (e.Name == pt.Name && e.Level == pt.Level && e.EquipNhanVatID <= 0));
			// Both outcomes call Set with the same arguments; only the SetActive flag and whether
			// id is filled differ.
			if (kc != null)
			{
				m_kimChamAvatar.Set(pt.Name, pt.Level, -1, -1, -1, true);				
				m_kimChamAvatar.SetActive(true);
				id = kc.Id;
			}
			else
			{
				m_kimChamAvatar.Set(pt.Name, pt.Level, -1, -1, -1, true);		
				m_kimChamAvatar.SetActive(false);
			}
			
			if(ConfigManager.instance.kimChamCfgs.ContainsKey(pt.Name))
			{
				m_nameLabel.text = ConfigManager.instance.kimChamCfgs[pt.Name].TenHienThi;
			}
			
			NGUITools.SetActive(m_chanKhiAvatar.gameObject, false);
			NGUITools.SetActive(m_nhanVatAvatar.gameObject, false);					
			NGUITools.SetActive(m_otherAvatar.gameObject, false);					
			NGUITools.SetActive(m_kimChamAvatar.gameObject, true);	
			NGUITools.SetActive(m_longChauItem.gameObject, false);
			NGUITools.SetActive(m_amKhiItem.gameObject, false);
		}
		else if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.ORB)
		{
			// Same search as KIM_CHAM except the equip test is == 0, so a negative EquipNhanVatID
			// does not match here.
			HTTPGetUserInfoResponse.orb o = HTTP.Instance.UserInfo.Data.Orb.Find(
				e => (e.Name == pt.Name && e.Level == pt.Level && e.EquipNhanVatID == 0));
			if (o != null)
			{
				m_chanKhiAvatar.Set(pt.Name, pt.Level);	
				m_chanKhiAvatar.SetActive(true);	
				id = o.ID;
			}
			else
			{
				m_chanKhiAvatar.Set(pt.Name, pt.Level);		
				m_chanKhiAvatar.SetActive(false);						
			}

			if(ConfigManager.instance.chanKhiCfgs.ContainsKey(pt.Name))
			{
				m_nameLabel.text = ConfigManager.instance.chanKhiCfgs[pt.Name].TenHienThi;
			}
			
			NGUITools.SetActive(m_chanKhiAvatar.gameObject, true);				
			NGUITools.SetActive(m_nhanVatAvatar.gameObject, false);					
			NGUITools.SetActive(m_otherAvatar.gameObject, false);					
			NGUITools.SetActive(m_kimChamAvatar.gameObject, false);		
			NGUITools.SetActive(m_longChauItem.gameObject, false);
			NGUITools.SetActive(m_amKhiItem.gameObject, false);
		}		
		else if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.LONG_CHAU) // Long chau.
		{
			// Returning here skips every NGUITools.SetActive call below, so whatever widgets were
			// visible before stay visible, and 0 is returned.
			if (this.m_longChauItem == null)
			{
				EGDebug.Log("AvatarStar: m_longChauItem = null");
				return 0;
			}
			
			// Matches on Hang alone, not on name, and additionally requires IsLCInThienLongTran to
			// return -1 for the entry.
			HTTPGetUserInfoResponse.longchau lc = HTTP.Instance.UserInfo.Data.LongChau.Find(
				e => (e.Hang == pt.Level && e.EquipNhanVatID == 0 && HTTP.Instance.UserInfo.IsLCInThienLongTran(e.ID) == -1));
			if (lc != null)
			{
				// A found entry is drawn with its own Name and Hang, which can differ from
				// pt.Name, while the label below is still looked up by pt.Name.
				m_longChauItem.Set(lc.Name, lc.Hang);	
				m_longChauItem.SetActive(true);	
				id = lc.ID;
			}
			else
			{
				m_longChauItem.Set(pt.Name, pt.Level);		
				m_longChauItem.SetActive(false);						
			}
			
			if (this.m_nameLabel != null)
			{
				// The configured display name wins; the level-based text is only a fallback.
				if(ConfigManager.instance.longChauCfgs.DLongChau.ContainsKey(pt.Name))
				{
					m_nameLabel.text = ConfigManager.instance.longChauCfgs.DLongChau[pt.Name].TenHienThi;
				}
				else if (pt.Level > 0)
				{
					// The suffix is chosen by pt.Level and concatenated onto the prefix, e.g.
					// Level 2 gives the prefix plus " Bính", and any Level of 5 or more gives "
					// Hoàng kim". Level 0 or below never reaches this block, so the label stays
					// unchanged.
					String tmp = "Long châu ";
					if (pt.Level == 1)
						tmp+= " Đinh";
					else if (pt.Level == 2)
						tmp+= " Bính";
					else if (pt.Level == 3)
						tmp+= " Ất";
					else if (pt.Level == 4)
						tmp+= " Giáp";
					else if (pt.Level >= 5)
						tmp+= " Hoàng kim";
					m_nameLabel.text = tmp;
				}
			}
			
			NGUITools.SetActive(m_chanKhiAvatar.gameObject, false);				
			NGUITools.SetActive(m_nhanVatAvatar.gameObject, false);					
			NGUITools.SetActive(m_otherAvatar.gameObject, false);					
			NGUITools.SetActive(m_kimChamAvatar.gameObject, false);		
			NGUITools.SetActive(m_longChauItem.gameObject, true);
			NGUITools.SetActive(m_amKhiItem.gameObject, false);
		}		
		else if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.AM_KHI) // Am khi.
		{
			// Same early return as the LONG_CHAU branch: no widgets are toggled and 0 is returned.
			if (this.m_amKhiItem == null)
			{
				EGDebug.Log("AvatarStar: m_amKhiItem = null");
				return 0;
			}
			
			// Matches by Hang and unequipped state only, without the IsLCInThienLongTran test used
			// for LONG_CHAU.
			HTTPGetUserInfoResponse.amkhi lc = HTTP.Instance.UserInfo.Data.AmKhi.Find(
				e => (e.Hang == pt.Level && e.EquipNhanVatID == 0));
			if (lc != null)
			{
				m_amKhiItem.Set(lc.Name, lc.Hang);	
				m_amKhiItem.SetActive(true);	
				id = lc.ID;
			}
			else
			{
				m_amKhiItem.Set(pt.Name, pt.Level);		
				m_amKhiItem.SetActive(false);								
			}		
			
			if (this.m_nameLabel != null)
			{
				OtherCfg.AmKhiConfig.AmKhiConfigData amKhiConfig = null;
				// TryGetValue leaves amKhiConfig null on a miss, which sends control to the level
				// fallback.
				if(ConfigManager.instance.otherCfg.AmKhiCfg.DAmKhi.TryGetValue(pt.Name, out amKhiConfig))
				{
					m_nameLabel.text = amKhiConfig.TenHienThi;
				}
				else if (pt.Level > 0)
				{
					// Same level-to-suffix table as LONG_CHAU, e.g. Level 4 appends " Giáp".
					String tmp = "Ám khí ";
					if (pt.Level == 1)
						tmp+= " Đinh";
					else if (pt.Level == 2)
						tmp+= " Bính";
					else if (pt.Level == 3)
						tmp+= " Ất";
					else if (pt.Level == 4)
						tmp+= " Giáp";
					else if (pt.Level >= 5)
						tmp+= " Hoàng kim";
					m_nameLabel.text = tmp;
				}
			}
			
			NGUITools.SetActive(m_chanKhiAvatar.gameObject, false);				
			NGUITools.SetActive(m_nhanVatAvatar.gameObject, false);					
			NGUITools.SetActive(m_otherAvatar.gameObject, false);					
			NGUITools.SetActive(m_kimChamAvatar.gameObject, false);		
			NGUITools.SetActive(m_longChauItem.gameObject, false);
			NGUITools.SetActive(m_amKhiItem.gameObject, true);
		}		
		else
		{
			// Every remaining kind is drawn by m_otherAvatar, so the other five are hidden first
			// and the sub-branches below only fill it.
			NGUITools.SetActive(m_chanKhiAvatar.gameObject, false);				
			NGUITools.SetActive(m_nhanVatAvatar.gameObject, false);					
			NGUITools.SetActive(m_kimChamAvatar.gameObject, false);
			NGUITools.SetActive(m_longChauItem.gameObject, false);
			NGUITools.SetActive(m_amKhiItem.gameObject, false);	
			m_otherAvatar.gameObject.SetActive(true);
			if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.TRANG_BI) // Trang bi.
			{	
				// Sorts the shared TrangBi list in place, so the new order persists for every
				// later reader of that list. The parameters are named (y, x) and passed to
				// CompareTrangBi as (x, y), which reverses its order. Find below therefore returns
				// the match that CompareTrangBi ranks highest.
				HTTP.Instance.UserInfo.Data.TrangBi.Sort(
				delegate(HTTPGetUserInfoResponse.trangbi y, HTTPGetUserInfoResponse.trangbi x)
				{
					return ConfigManager.instance.CompareTrangBi(x.Name, x.Level, x.CapHoangKim, y.Name, y.Level, y.CapHoangKim);
				});
				
				// Names starting with "TT_" compare level through GetHangThoiTrang on the item's
				// ChiSoThoiTrang rather than through its Level field.
				if (pt.Name.StartsWith("TT_"))
				{
					HTTPGetUserInfoResponse.trangbi tb = HTTP.Instance.UserInfo.Data.TrangBi.Find(
					e => (e.Name == pt.Name && ((int)TrangBi.GetHangThoiTrang(e.ChiSoThoiTrang) == pt.Level) && e.EquipNhanVatID == 0));
					if (tb != null)
					{
						m_otherAvatar.Set(tb.Name, false, tb.Level, tb.EnhanceLevel, -1, -1, -1, 0, 0, 0, tb.CapHoangKim, tb.ChiSoThoiTrang);			
						m_otherAvatar.SetActive(true);
						id = tb.ID;
					}
					else
					{
						// With no owned match, a ChiSoThoiTrang is built from pt.Level and
						// ChiSoCoBan.Mau and passed twice to GenerateChiSoThoiTrang. The resulting
						// value is what the widget receives in place of an item's stats.
						TrangBi.ChiSoThoiTrang csCoban = new TrangBi.ChiSoThoiTrang(pt.Level, ChiSoCoBan.Mau);
						int css = TrangBi.GenerateChiSoThoiTrang(csCoban, csCoban);
						
						m_otherAvatar.Set(pt.Name, false, 0, 0, -1, -1, -1, 0, 0, 0, 0, css);	
						m_otherAvatar.SetActive(false);
					}
				}
				else
				{
				    // Level >= pt.Level lets a higher-level owned item satisfy a lower-level
				    // reward.
				    HTTPGetUserInfoResponse.trangbi tb = HTTP.Instance.UserInfo.Data.TrangBi.Find(
				    e => (e.Name == pt.Name && e.Level >= pt.Level && e.EquipNhanVatID == 0));
				    if (tb != null)
				    {
						// An owned item passes its enhance, DungLuyen and CapHoangKim values; the
						// fallback below zeroes them all.
						m_otherAvatar.Set(tb.Name, false, tb.Level, tb.EnhanceLevel, -1, -1, -1, 0, tb.DungLuyen1Level, tb.DungLuyen2Level, tb.CapHoangKim, 0);			
						m_otherAvatar.SetActive(true);
						id = tb.ID;
				    }
				    else
				    {	
						m_otherAvatar.Set(pt.Name, false, 0, 0, -1, -1, -1, 0, 0, 0, 0, 0);	
						m_otherAvatar.SetActive(false);
				    }
				}
			
				if(ConfigManager.instance.trangBiCfgs.ContainsKey(pt.Name))
				{
					m_nameLabel.text = ConfigManager.instance.trangBiCfgs[pt.Name].TenHienThi;
				}
			}	
			else if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VO_CONG) // Vu cong.
			{	
			    // Same >= level rule as ordinary equipment, so any owned copy at or above the
			    // reward level counts.
			    HTTPGetUserInfoResponse.vocong vc = HTTP.Instance.UserInfo.Data.VoCong.Find(
			    e => (e.Name == pt.Name && e.Level >= pt.Level && e.EquipNhanVatID == 0));
			    if (vc != null)
			    {
					m_otherAvatar.Set(vc.Name, false, vc.Level, 0, -1, -1, -1, 0, 0, 0, 0, 0);			
					m_otherAvatar.SetActive(true);	
					id = vc.ID;
			    }
			    else
			    {	
					m_otherAvatar.Set(pt.Name, false, 0, 0, -1, -1, -1, 0, 0, 0, 0, 0);	
					m_otherAvatar.SetActive(false);
			    }
				
				if(ConfigManager.instance.voCongCfgs.ContainsKey(pt.Name))
				{
					m_nameLabel.text = ConfigManager.instance.voCongCfgs[pt.Name].TenHienThi;
				}
			}	
			else if ((int)pt.Loai == 0) // Silver.
			{	
				// Chooses the first threshold the count reaches, checked from the largest down:
				// 150000 fails 500000 but passes 100000, giving "OtherAvatar_Bac_2", and 19999
				// stays at "OtherAvatar_Bac_0".
				string rewardName = "OtherAvatar_Bac_0";
				if (pt.Count >= 500000)
					rewardName = "OtherAvatar_Bac_3";
				else if (pt.Count >= 100000)
					rewardName = "OtherAvatar_Bac_2";
				else if (pt.Count >= 20000)
					rewardName = "OtherAvatar_Bac_1";
				
				// The count is passed only when showPTQuantity is set, otherwise -1. This kind has
				// no inventory lookup, so id stays 0 and m_otherAvatar.SetActive is not called.
				if(showPTQuantity)
				{
					m_otherAvatar.Set(rewardName, true, 0, 0, -1, -1, -1, pt.Count, 0, 0, 0, 0);	
				}
				else
				{
					m_otherAvatar.Set(rewardName, true, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);	
				}
				// The label shows the raw count, not a configured name.
				m_nameLabel.text = pt.Count.ToString() + " Bạc";
			}
			else if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VANG) // Vang.
			{
				// Thresholds checked from the largest down: 45 fails 50 but passes 40, giving
				// "OtherAvatar_Vang_2"; 19 stays at "OtherAvatar_Vang_0".
				string rewardName = "OtherAvatar_Vang_0";
				if (pt.Count >= 50)
					rewardName = "OtherAvatar_Vang_3";
				else if (pt.Count >= 40)
					rewardName = "OtherAvatar_Vang_2";
				else if (pt.Count >= 20)
					rewardName = "OtherAvatar_Vang_1";
				
				if(showPTQuantity)
				{
					m_otherAvatar.Set(rewardName, true, 0, 0, -1, -1, -1, pt.Count, 0, 0, 0, 0);	
				}
				else
				{
					m_otherAvatar.Set(rewardName, true, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);	
				}
						
				m_nameLabel.text = pt.Count.ToString() + " KNB";
			}
			else if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU)
			{
				// Matches by name only, with no level or equip test.
				HTTPGetUserInfoResponse.vatphamtieuthu vp = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(
				e => (e.Name == pt.Name));
				// A found item fills id only when showMyQuantity is set; otherwise id stays 0 even
				// when the item exists.
				if(showMyQuantity && vp != null)
				{
					m_otherAvatar.Set(vp.Name, false, 0, 0, -1, -1, -1, vp.Quantity, 0, 0, 0, 0);			
					m_otherAvatar.SetActive(true);
					id = vp.ID;
				}
				else if(showPTQuantity)
				{
					m_otherAvatar.Set(pt.Name, true, 0, 0, -1, -1, -1, pt.Count, 0, 0, 0, 0);					
					m_otherAvatar.SetActive(false);
				}
				else
				{
					m_otherAvatar.Set(pt.Name, true, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);					
					m_otherAvatar.SetActive(false);
				}
				
				if(ConfigManager.instance.vatPhamTieuThuCfgs.ContainsKey(pt.Name))
				{
					m_nameLabel.text = ConfigManager.instance.vatPhamTieuThuCfgs[pt.Name].TenHienThi;
				}
			}
			else
			{
				// For any other kind, pt.Name is passed straight to the widget, the label is
				// cleared, and id stays 0.
				m_otherAvatar.Set(pt.Name, true, 0, 0, -1, -1, -1, 0, 0, 0, 0, 0);					
				m_nameLabel.text = string.Empty;
			}
		}
		
		if (this.name != string.Empty)
		{
			m_nameLabel.text += nameAdd;
		}
		
		// 0 here means one of several cases: no matching entry, an early return, or a kind with no
		// lookup (silver, Vang, VAT_PHAM_TIEU_THU without showMyQuantity, any other kind).
		return id;
	}
	
	/// <summary>
	/// Same branching as SetNeed, but the widget is filled from pt alone, except for the
	/// VAT_PHAM_TIEU_THU lookup. isActive replaces the found/not-found flag, and nothing is
	/// returned.
	/// </summary>
	public void Set(HTTPDanhSachPhanThuongResponse.PhanThuong pt, string nameAdd = "", bool showMyQuantity = false, bool showPTQuantity = false, bool isActive = true)
	{
		if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.HON_NHAN_VAT)
		{
			m_nhanVatAvatar.Set(pt.Name, false, pt.Count, -1, 0);
			
			// Name
			if(ConfigManager.instance.nhanVatCfgs.ContainsKey(pt.Name))
			{
				m_nameLabel.text = ConfigManager.instance.nhanVatCfgs[pt.Name].TenHienThi +" tàn hồn";
			}
			// isActive is applied to the inner widget, while its GameObject is still enabled just
			// below.
			m_nhanVatAvatar.SetActive(isActive);
			NGUITools.SetActive(m_chanKhiAvatar.gameObject, false);
			NGUITools.SetActive(m_nhanVatAvatar.gameObject, true);					
			NGUITools.SetActive(m_otherAvatar.gameObject, false);					
			NGUITools.SetActive(m_kimChamAvatar.gameObject, false);	
			NGUITools.SetActive(m_longChauItem.gameObject, false);
			NGUITools.SetActive(m_amKhiItem.gameObject, false);
		}
		else if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.CAO_NHAN_CHI_DIEM_SINGLE)
		{
			m_nhanVatAvatar.Set("Avatar_CaoNhan1", true, -1, -1, 0);
			m_nameLabel.text = "Đệ nhất kiếm chỉ điểm - Cấp " + pt.Level;
			m_nhanVatAvatar.SetActive(isActive);
			NGUITools.SetActive(m_chanKhiAvatar.gameObject, false);
			NGUITools.SetActive(m_nhanVatAvatar.gameObject, true);					
			NGUITools.SetActive(m_otherAvatar.gameObject, false);					
			NGUITools.SetActive(m_kimChamAvatar.gameObject, false);	
			NGUITools.SetActive(m_longChauItem.gameObject, false);	
			NGUITools.SetActive(m_amKhiItem.gameObject, false);
		}
		else if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.KIM_CHAM)
		{
			// Draws pt's name and level directly; whether the user owns a match is not checked
			// here.
			m_kimChamAvatar.Set(pt.Name, pt.Level, -1, -1, -1, true);
			m_kimChamAvatar.SetActive(isActive);
			if(ConfigManager.instance.kimChamCfgs.ContainsKey(pt.Name))
			{
				m_nameLabel.text = ConfigManager.instance.kimChamCfgs[pt.Name].TenHienThi;
			}
			
			NGUITools.SetActive(m_chanKhiAvatar.gameObject, false);
			NGUITools.SetActive(m_nhanVatAvatar.gameObject, false);					
			NGUITools.SetActive(m_otherAvatar.gameObject, false);					
			NGUITools.SetActive(m_kimChamAvatar.gameObject, true);	
			NGUITools.SetActive(m_longChauItem.gameObject, false);
			NGUITools.SetActive(m_amKhiItem.gameObject, false);
		}
		else if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.ORB)
		{
			m_chanKhiAvatar.Set(pt.Name, pt.Level);
			m_chanKhiAvatar.SetActive(isActive);
			if(ConfigManager.instance.chanKhiCfgs.ContainsKey(pt.Name))
			{
				m_nameLabel.text = ConfigManager.instance.chanKhiCfgs[pt.Name].TenHienThi;
			}
			
			NGUITools.SetActive(m_chanKhiAvatar.gameObject, true);				
			NGUITools.SetActive(m_nhanVatAvatar.gameObject, false);					
			NGUITools.SetActive(m_otherAvatar.gameObject, false);					
			NGUITools.SetActive(m_kimChamAvatar.gameObject, false);		
			NGUITools.SetActive(m_longChauItem.gameObject, false);
			NGUITools.SetActive(m_amKhiItem.gameObject, false);
		}		
		else if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.LONG_CHAU) // Long chau.
		{
			if (this.m_longChauItem == null)
			{
				EGDebug.Log("AvatarStar: m_longChauItem = null");
				// Returns before any GameObject is toggled, leaving the previous widget visibility
				// in place.
				return;
			}
			
			// Uses pt.Name and pt.Level, not an owned entry's values as SetNeed does.
			m_longChauItem.Set(pt.Name, pt.Level);	
			m_longChauItem.SetActive(isActive);	
			
			if (this.m_nameLabel != null)
			{
				if(ConfigManager.instance.longChauCfgs.DLongChau.ContainsKey(pt.Name))
				{
					m_nameLabel.text = ConfigManager.instance.longChauCfgs.DLongChau[pt.Name].TenHienThi;
				}
				else if (pt.Level > 0)
				{
					String tmp = "Long châu ";
					if (pt.Level == 1)
						tmp+= " Đinh";
					else if (pt.Level == 2)
						tmp+= " Bính";
					else if (pt.Level == 3)
						tmp+= " Ất";
					else if (pt.Level == 4)
						tmp+= " Giáp";
					else if (pt.Level >= 5)
						tmp+= " Hoàng kim";
					m_nameLabel.text = tmp;
				}
			}
			
			NGUITools.SetActive(m_chanKhiAvatar.gameObject, false);				
			NGUITools.SetActive(m_nhanVatAvatar.gameObject, false);					
			NGUITools.SetActive(m_otherAvatar.gameObject, false);					
			NGUITools.SetActive(m_kimChamAvatar.gameObject, false);		
			NGUITools.SetActive(m_longChauItem.gameObject, true);
			NGUITools.SetActive(m_amKhiItem.gameObject, false);
		}		
		else if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.AM_KHI) // Am khi.
		{
			if (this.m_amKhiItem == null)
			{
				EGDebug.Log("AvatarStar: m_amKhiItem = null");
				return;
			}
			
			// Same as LONG_CHAU: pt's own name and level, with isActive deciding the widget state.
			m_amKhiItem.Set(pt.Name, pt.Level);
			m_amKhiItem.SetActive(isActive);
			
			if (this.m_nameLabel != null)
			{
				OtherCfg.AmKhiConfig.AmKhiConfigData amKhiConfig = null;
				if(ConfigManager.instance.otherCfg.AmKhiCfg.DAmKhi.TryGetValue(pt.Name, out amKhiConfig))
				{
					m_nameLabel.text = amKhiConfig.TenHienThi;
				}
				else if (pt.Level > 0)
				{
					String tmp = "Ám khí ";
					if (pt.Level == 1)
						tmp+= " Đinh";
					else if (pt.Level == 2)
						tmp+= " Bính";
					else if (pt.Level == 3)
						tmp+= " Ất";
					else if (pt.Level == 4)
						tmp+= " Giáp";
					else if (pt.Level >= 5)
						tmp+= " Hoàng kim";
					m_nameLabel.text = tmp;
				}
			}
			
			NGUITools.SetActive(m_chanKhiAvatar.gameObject, false);				
			NGUITools.SetActive(m_nhanVatAvatar.gameObject, false);					
			NGUITools.SetActive(m_otherAvatar.gameObject, false);					
			NGUITools.SetActive(m_kimChamAvatar.gameObject, false);		
			NGUITools.SetActive(m_longChauItem.gameObject, false);
			NGUITools.SetActive(m_amKhiItem.gameObject, true);
		}		
		else
		{
			// In this method m_otherAvatar is filled first, and its SetActive call and the
			// GameObject toggles come after every sub-branch.
			if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.TRANG_BI) // Trang bi.
			{	
				if (pt.Name.StartsWith("TT_"))
				{
					// "TT_" names pass a fixed final argument instead of one generated from
					// pt.Level as SetNeed does.
					m_otherAvatar.Set(pt.Name, false, pt.Level, 0, -1, -1, -1, 0, 0, 0, 0, 65538);					
				}
				else
				{
					// pt.Level is passed as the item level, with enhance and the later values
					// zeroed.
					m_otherAvatar.Set(pt.Name, false, pt.Level, 0, -1, -1, -1, 0, 0, 0, 0, 0);
				}
				
				if(ConfigManager.instance.trangBiCfgs.ContainsKey(pt.Name))
				{
					m_nameLabel.text = ConfigManager.instance.trangBiCfgs[pt.Name].TenHienThi;
				}
			}	
			else if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VO_CONG) // Vu cong.
			{			
				m_otherAvatar.Set(pt.Name, false, pt.Level, 0, -1, -1, -1, 0, 0, 0, 0, 0);
				if(ConfigManager.instance.voCongCfgs.ContainsKey(pt.Name))
				{
					m_nameLabel.text = ConfigManager.instance.voCongCfgs[pt.Name].TenHienThi;
				}
			}	
			else if ((int)pt.Loai == 0) // Silver.
			{	
				string rewardName = "OtherAvatar_Bac_0";
				if (pt.Count >= 500000)
					rewardName = "OtherAvatar_Bac_3";
				else if (pt.Count >= 100000)
					rewardName = "OtherAvatar_Bac_2";
				else if (pt.Count >= 20000)
					rewardName = "OtherAvatar_Bac_1";
				
				// Unlike the Vang branch, this passes false as the second argument, and 0 rather
				// than -1 when the quantity is hidden.
				m_otherAvatar.Set(rewardName, false, 0, 0, -1, -1, -1, showPTQuantity ? pt.Count : 0, 0, 0, 0, 0);		
				m_nameLabel.text = pt.Count.ToString() + " Bạc";
			}
			else if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VANG) // Vang.
			{
				string rewardName = "OtherAvatar_Vang_0";
				if (pt.Count >= 50)
					rewardName = "OtherAvatar_Vang_3";
				else if (pt.Count >= 40)
					rewardName = "OtherAvatar_Vang_2";
				else if (pt.Count >= 20)
					rewardName = "OtherAvatar_Vang_1";
				
				if(showPTQuantity)
				{
					m_otherAvatar.Set(rewardName, true, 0, 0, -1, -1, -1, pt.Count, 0, 0, 0, 0);	
				}
				else
				{
					m_otherAvatar.Set(rewardName, true, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);	
				}
				
				m_nameLabel.text = pt.Count.ToString() + " KNB";
			}
			else if (pt.Loai == HTTPDanhSachPhanThuongResponse.LoaiPhanThuong.VAT_PHAM_TIEU_THU)
			{
				// This is the only branch in Set that reads inventory; the match still only
				// changes the name and quantity shown.
				HTTPGetUserInfoResponse.vatphamtieuthu vp = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == pt.Name);
				if(showMyQuantity && vp != null)
				{
					m_otherAvatar.Set(vp.Name, false, 0, 0, -1, -1, -1, vp.Quantity, 0, 0, 0, 0);	
				}
				else if(showPTQuantity)
				{
					m_otherAvatar.Set(pt.Name, true, 0, 0, -1, -1, -1, pt.Count, 0, 0, 0, 0);	
				}
				else
				{
					m_otherAvatar.Set(pt.Name, true, 0, 0, -1, -1, -1, -1, 0, 0, 0, 0);	
				}
				
				if(ConfigManager.instance.vatPhamTieuThuCfgs.ContainsKey(pt.Name))
				{
					m_nameLabel.text = ConfigManager.instance.vatPhamTieuThuCfgs[pt.Name].TenHienThi;
				}
			}
			else
			{
				m_otherAvatar.Set(pt.Name, true, 0, 0, -1, -1, -1, 0, 0, 0, 0, 0);					
				m_nameLabel.text = string.Empty;
			}
			
			// Applied after any sub-branch, including the unknown-kind fallback, so isActive
			// always decides m_otherAvatar's state here.
			m_otherAvatar.SetActive(isActive);
			
			NGUITools.SetActive(m_chanKhiAvatar.gameObject, false);				
			NGUITools.SetActive(m_nhanVatAvatar.gameObject, false);					
			NGUITools.SetActive(m_otherAvatar.gameObject, true);					
			NGUITools.SetActive(m_kimChamAvatar.gameObject, false);		
			NGUITools.SetActive(m_longChauItem.gameObject, false);
			NGUITools.SetActive(m_amKhiItem.gameObject, false);
		}
		
		if (this.name != string.Empty)
		{
			m_nameLabel.text += nameAdd;
		}
	}
}
