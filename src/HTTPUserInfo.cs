/*
 * Rebuilds NhanVat objects from a parsed HTTPGetUserInfoResponse. A nhanvat entry holds only
 * numeric IDs for its slotted items. Each ID is resolved by a linear List.Find over the matching
 * pool in the same response (VoCong, TrangBi, Orb, KimCham, LongChau, AmKhi) and turned into the
 * game-side type stored at a fixed array index. GetNhanVat starts from an entry the caller already
 * holds, while GetNhanVatFromId first finds the entry by Id and then repeats the same assembly
 * steps. GetBattleNhanVatFromDoiHinh turns a position 1 to 8 into the id stored in the matching
 * DoiHinh slot, and BuildDoiHinhBattle calls it for each position to collect the filled ones in
 * order. No state is kept between calls, so every call builds new NhanVat objects.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;

public partial class HTTP : MonoBehaviour
{
	public partial class HTTPUserInfo
	{
		/// <summary>
		/// Returns null only when nv is null; otherwise slot 0 of DanhSachVoCong and
		/// DanhSachDuyenEp are set, and each other slot is filled only when its ID is positive and
		/// a matching entry exists in userInfo. IDs are searched only in userInfo's own pools, so
		/// userInfo should be the response that nv came from.
		/// </summary>
		public static NhanVat GetNhanVat(HTTPGetUserInfoResponse userInfo, HTTPGetUserInfoResponse.nhanvat nv)
		{
			NhanVat nhanVat = null;

			if (nv != null)
			{
				// The constructor takes name, level and KyNgoCocLevel; the stat fields that follow
				// are copied straight from the entry with no range checks.
				nhanVat = new NhanVat(nv.Name, nv.Level, nv.KyNgoCocLevel);
				nhanVat.BoTroCong = nv.Cong;
				nhanVat.BoTroThu = nv.Thu;
				// BoTroMau is the sum of two response fields, so Mau 300 with DanDuocTiemLuc 50
				// gives 350.
				nhanVat.BoTroMau = nv.Mau + nv.DanDuocTiemLuc;
				nhanVat.BoTroNoiLuc = nv.Noicong;
				nhanVat.CapHoangKimVoCong = nv.CapHoangKimVoCong;
				nhanVat.CapHoangKimNhanVat = nv.CapHoangKimNhanVat;

				// Set bo vo cong mac dinh cho nhan vat
				VoCong voCongMacDinh = new VoCong(ConfigManager.instance.nhanVatCfgs[nhanVat.CodeName].VoCongMacDinh, nv.VoCong1Level + nv.CapHoangKimNhanVat, nv.CapHoangKimVoCong);
				// Slot 0 never comes from the VoCong pool. Its name is VoCongMacDinh from the
				// config entry keyed by nhanVat.CodeName, so CodeName must already be set by the
				// constructor. Its level is VoCong1Level plus CapHoangKimNhanVat: VoCong1Level 10
				// with CapHoangKimNhanVat 2 builds a level 12 VoCong.
				nhanVat.DanhSachVoCong[0] = voCongMacDinh;

				// An ID of zero or below marks an empty slot, so no lookup is made and
				// DanhSachVoCong[1] keeps the value the NhanVat constructor gave it.
				if (nv.VoCong2ID > 0)
				{
					// Find returns the first entry whose ID matches, or null when none does, so a
					// duplicate ID in the pool resolves to its earliest entry.
					HTTPGetUserInfoResponse.vocong vc = userInfo.VoCong.Find(delegate(HTTPGetUserInfoResponse.vocong vcg)
					{
						return vcg.ID == nv.VoCong2ID;
					});
					// A positive ID missing from the pool is skipped without error, leaving the
					// slot as it was.
					if (vc != null)
					{
						// Unlike slot 0, these slots take level and CapHoangKim unchanged from the
						// pool entry, with no CapHoangKimNhanVat added.
						VoCong voCong = new VoCong(vc.Name, vc.Level, vc.CapHoangKim);
						nhanVat.DanhSachVoCong[1] = voCong;
					}
				}

				// Vo cong 3
				if (nv.VoCong3ID > 0)
				{
					HTTPGetUserInfoResponse.vocong vc = userInfo.VoCong.Find(delegate(HTTPGetUserInfoResponse.vocong vcg)
					{
						return vcg.ID == nv.VoCong3ID;
					});
					if (vc != null)
					{
						VoCong voCong = new VoCong(vc.Name, vc.Level, vc.CapHoangKim);
						// Each block writes a hard-coded index, so VoCong3ID lands in index 2 and
						// VoCong4ID in index 3 whatever the order of entries in userInfo.VoCong.
						nhanVat.DanhSachVoCong[2] = voCong;
					}
				}

				// Vo cong 4
				if (nv.VoCong4ID > 0)
				{
					HTTPGetUserInfoResponse.vocong vc = userInfo.VoCong.Find(delegate(HTTPGetUserInfoResponse.vocong vcg)
					{
						return vcg.ID == nv.VoCong4ID;
					});
					if (vc != null)
					{
						VoCong voCong = new VoCong(vc.Name, vc.Level, vc.CapHoangKim);
						nhanVat.DanhSachVoCong[3] = voCong;
					}
				}

				// Vu khi
				if (nv.VuKhiID > 0)
				{
					// The four TrangBi slots share the userInfo.TrangBi pool and map VuKhiID,
					// AoGiapID, TrangSucID and ThoiTrangID to indexes 0 to 3 in that order.
					HTTPGetUserInfoResponse.trangbi tb = userInfo.TrangBi.Find(delegate(HTTPGetUserInfoResponse.trangbi tbi)
					{
						return tbi.ID == nv.VuKhiID;
					});
					if (tb != null)
					{
						TrangBi trangBi = new TrangBi(tb.Name, tb.Level, tb.CapHoangKim);
						// EnhanceLevel from the response is stored as CapTinhLuyen, while the two
						// DungLuyen levels are copied under their own names.
						trangBi.CapTinhLuyen = tb.EnhanceLevel;
						trangBi.DungLuyen1Level = tb.DungLuyen1Level;
						trangBi.DungLuyen2Level = tb.DungLuyen2Level;
						trangBi.CapHoangKim = tb.CapHoangKim;
						nhanVat.DanhSachTrangBi[0] = trangBi;
					}
				}

				// Ao Giap
				if (nv.AoGiapID > 0)
				{
					HTTPGetUserInfoResponse.trangbi tb = userInfo.TrangBi.Find(delegate(HTTPGetUserInfoResponse.trangbi tbi)
					{
						return tbi.ID == nv.AoGiapID;
					});
					if (tb != null)
					{
						TrangBi trangBi = new TrangBi(tb.Name, tb.Level, tb.CapHoangKim);
						trangBi.CapTinhLuyen = tb.EnhanceLevel;
						trangBi.DungLuyen1Level = tb.DungLuyen1Level;
						trangBi.DungLuyen2Level = tb.DungLuyen2Level;
						trangBi.CapHoangKim = tb.CapHoangKim;
						nhanVat.DanhSachTrangBi[1] = trangBi;
					}
				}

				// Trang sức
				if (nv.TrangSucID > 0)
				{
					HTTPGetUserInfoResponse.trangbi tb = userInfo.TrangBi.Find(delegate(HTTPGetUserInfoResponse.trangbi tbi)
					{
						return tbi.ID == nv.TrangSucID;
					});
					if (tb != null)
					{
						TrangBi trangBi = new TrangBi(tb.Name, tb.Level, tb.CapHoangKim);
						trangBi.CapTinhLuyen = tb.EnhanceLevel;
						trangBi.DungLuyen1Level = tb.DungLuyen1Level;
						trangBi.DungLuyen2Level = tb.DungLuyen2Level;
						trangBi.CapHoangKim = tb.CapHoangKim;
						nhanVat.DanhSachTrangBi[2] = trangBi;
					}
				}

				// Thoi Trang
				if (nv.ThoiTrangID > 0)
				{
					HTTPGetUserInfoResponse.trangbi tb = userInfo.TrangBi.Find(delegate(HTTPGetUserInfoResponse.trangbi tbi)
					{
						return tbi.ID == nv.ThoiTrangID;
					});
					if (tb != null)
					{
						TrangBi trangBi = new TrangBi(tb.Name, tb.Level, tb.CapHoangKim);
						trangBi.CapTinhLuyen = tb.EnhanceLevel;
						trangBi.DungLuyen1Level = tb.DungLuyen1Level;
						trangBi.DungLuyen2Level = tb.DungLuyen2Level;
						trangBi.CapHoangKim = tb.CapHoangKim;
						// Only the ThoiTrang slot passes ChiSoThoiTrang on; the other three
						// TrangBi blocks never call SetChiSoThoiTrang.
						trangBi.SetChiSoThoiTrang(tb.ChiSoThoiTrang);
						nhanVat.DanhSachTrangBi[3] = trangBi;
					}
				}

				// Orb1
				if (nv.Orb1ID > 0)
				{
					// Orb1ID to Orb8ID map to DanhSachChanKhi indexes 0 to 7. Each is resolved in
					// userInfo.Orb and turned into a ChanKhi built from name and level.
					HTTPGetUserInfoResponse.orb ob = userInfo.Orb.Find(delegate(HTTPGetUserInfoResponse.orb obt)
					{
						return obt.ID == nv.Orb1ID;
					});
					if (ob != null)
					{
						ChanKhi ck = new ChanKhi(ob.Name, ob.Level);
						// The entry's ChiSoSongThuocTinh value is handed over as received; this
						// file does no parsing or checking of it.
						ck.SetChiSoSongThuocTinh(ob.ChiSoSongThuocTinh);
						nhanVat.DanhSachChanKhi[0] = ck;
					}
				}

				// Orb 2
				if (nv.Orb2ID > 0)
				{
					HTTPGetUserInfoResponse.orb ob = userInfo.Orb.Find(delegate(HTTPGetUserInfoResponse.orb obt)
					{
						return obt.ID == nv.Orb2ID;
					});
					if (ob != null)
					{
						ChanKhi ck = new ChanKhi(ob.Name, ob.Level);
						ck.SetChiSoSongThuocTinh(ob.ChiSoSongThuocTinh);
						nhanVat.DanhSachChanKhi[1] = ck;
					}
				}

				// Orb 3
				if (nv.Orb3ID > 0)
				{
					HTTPGetUserInfoResponse.orb ob = userInfo.Orb.Find(delegate(HTTPGetUserInfoResponse.orb obt)
					{
						return obt.ID == nv.Orb3ID;
					});
					if (ob != null)
					{
						ChanKhi ck = new ChanKhi(ob.Name, ob.Level);
						ck.SetChiSoSongThuocTinh(ob.ChiSoSongThuocTinh);
						nhanVat.DanhSachChanKhi[2] = ck;
					}
				}

				// Orb 4
				if (nv.Orb4ID > 0)
				{
					HTTPGetUserInfoResponse.orb ob = userInfo.Orb.Find(delegate(HTTPGetUserInfoResponse.orb obt)
					{
						return obt.ID == nv.Orb4ID;
					});
					if (ob != null)
					{
						ChanKhi ck = new ChanKhi(ob.Name, ob.Level);
						ck.SetChiSoSongThuocTinh(ob.ChiSoSongThuocTinh);
						nhanVat.DanhSachChanKhi[3] = ck;
					}
				}

				// Orb 5
				if (nv.Orb5ID > 0)
				{
					HTTPGetUserInfoResponse.orb ob = userInfo.Orb.Find(delegate(HTTPGetUserInfoResponse.orb obt)
					{
						return obt.ID == nv.Orb5ID;
					});
					if (ob != null)
					{
						ChanKhi ck = new ChanKhi(ob.Name, ob.Level);
						ck.SetChiSoSongThuocTinh(ob.ChiSoSongThuocTinh);
						nhanVat.DanhSachChanKhi[4] = ck;
					}
				}

				// Orb 6
				if (nv.Orb6ID > 0)
				{
					HTTPGetUserInfoResponse.orb ob = userInfo.Orb.Find(delegate(HTTPGetUserInfoResponse.orb obt)
					{
						return obt.ID == nv.Orb6ID;
					});
					if (ob != null)
					{
						ChanKhi ck = new ChanKhi(ob.Name, ob.Level);
						ck.SetChiSoSongThuocTinh(ob.ChiSoSongThuocTinh);
						nhanVat.DanhSachChanKhi[5] = ck;
					}
				}

				// Orb 7
				if (nv.Orb7ID > 0)
				{
					HTTPGetUserInfoResponse.orb ob = userInfo.Orb.Find(delegate(HTTPGetUserInfoResponse.orb obt)
					{
						return obt.ID == nv.Orb7ID;
					});
					if (ob != null)
					{
						ChanKhi ck = new ChanKhi(ob.Name, ob.Level);
						ck.SetChiSoSongThuocTinh(ob.ChiSoSongThuocTinh);
						nhanVat.DanhSachChanKhi[6] = ck;
					}
				}

				// Orb 8
				if (nv.Orb8ID > 0)
				{
					HTTPGetUserInfoResponse.orb ob = userInfo.Orb.Find(delegate(HTTPGetUserInfoResponse.orb obt)
					{
						return obt.ID == nv.Orb8ID;
					});
					if (ob != null)
					{
						ChanKhi ck = new ChanKhi(ob.Name, ob.Level);
						ck.SetChiSoSongThuocTinh(ob.ChiSoSongThuocTinh);
						// Index 7 is the last ChanKhi slot written, and no Orb ID beyond Orb8ID is
						// read.
						nhanVat.DanhSachChanKhi[7] = ck;
					}
				}

				// Kim cham
				if (userInfo.KimCham != null)
				{
					// Only this pool is null-checked first, so a response with no KimCham list
					// leaves all eight DanhSachKimCham slots untouched while the rest of the
					// NhanVat is still built.
					if (nv.KimCham1ID > 0)
					{
						HTTPGetUserInfoResponse.kimcham kc = userInfo.KimCham.Find(delegate(HTTPGetUserInfoResponse.kimcham kmc)
						{
							// KimCham entries are matched on the Id member rather than the ID
							// member used by the other pools.
							return kmc.Id == nv.KimCham1ID;
						});
						if (kc != null)
						{
							// KimCham is built from name and level only; no other field of the
							// entry is read.
							nhanVat.DanhSachKimCham[0] = new KimCham(kc.Name, kc.Level);
						}
					}

					if (nv.KimCham2ID > 0)
					{
						HTTPGetUserInfoResponse.kimcham kc = userInfo.KimCham.Find(delegate(HTTPGetUserInfoResponse.kimcham kmc)
						{
							return kmc.Id == nv.KimCham2ID;
						});
						if (kc != null)
						{
							nhanVat.DanhSachKimCham[1] = new KimCham(kc.Name, kc.Level);
						}
					}

					if (nv.KimCham3ID > 0)
					{
						HTTPGetUserInfoResponse.kimcham kc = userInfo.KimCham.Find(delegate(HTTPGetUserInfoResponse.kimcham kmc)
						{
							return kmc.Id == nv.KimCham3ID;
						});
						if (kc != null)
						{
							nhanVat.DanhSachKimCham[2] = new KimCham(kc.Name, kc.Level);
						}
					}

					if (nv.KimCham4ID > 0)
					{
						HTTPGetUserInfoResponse.kimcham kc = userInfo.KimCham.Find(delegate(HTTPGetUserInfoResponse.kimcham kmc)
						{
							return kmc.Id == nv.KimCham4ID;
						});
						if (kc != null)
						{
							nhanVat.DanhSachKimCham[3] = new KimCham(kc.Name, kc.Level);
						}
					}

					if (nv.KimCham5ID > 0)
					{
						HTTPGetUserInfoResponse.kimcham kc = userInfo.KimCham.Find(delegate(HTTPGetUserInfoResponse.kimcham kmc)
						{
							return kmc.Id == nv.KimCham5ID;
						});
						if (kc != null)
						{
							nhanVat.DanhSachKimCham[4] = new KimCham(kc.Name, kc.Level);
						}
					}

					if (nv.KimCham6ID > 0)
					{
						HTTPGetUserInfoResponse.kimcham kc = userInfo.KimCham.Find(delegate(HTTPGetUserInfoResponse.kimcham kmc)
						{
							return kmc.Id == nv.KimCham6ID;
						});
						if (kc != null)
						{
							nhanVat.DanhSachKimCham[5] = new KimCham(kc.Name, kc.Level);
						}
					}

					if (nv.KimCham7ID > 0)
					{
						HTTPGetUserInfoResponse.kimcham kc = userInfo.KimCham.Find(delegate(HTTPGetUserInfoResponse.kimcham kmc)
						{
							return kmc.Id == nv.KimCham7ID;
						});
						if (kc != null)
						{
							nhanVat.DanhSachKimCham[6] = new KimCham(kc.Name, kc.Level);
						}
					}

					if (nv.KimCham8ID > 0)
					{
						HTTPGetUserInfoResponse.kimcham kc = userInfo.KimCham.Find(delegate(HTTPGetUserInfoResponse.kimcham kmc)
						{
							return kmc.Id == nv.KimCham8ID;
						});
						if (kc != null)
						{
							nhanVat.DanhSachKimCham[7] = new KimCham(kc.Name, kc.Level);
						}
					}
				}

				// Duyen Ep
				if (nv.EpDuyen.Length > 5)
				{
					// Only strings longer than five characters are parsed with LitJson's
					// JsonMapper. A shorter one, such as "[]" of length 2, goes to the else branch
					// and gives an empty list.
					nhanVat.DanhSachDuyenEp = JsonMapper.ToObject<List<NhanVatCfg.NhanVatDuyenPhanCfg>>(nv.EpDuyen);
					// A parse that yields null is replaced by an empty list, so DanhSachDuyenEp is
					// not left null on this path.
					if (nhanVat.DanhSachDuyenEp == null)
					{
						// Neu khong phan tich duoc thong tin Duyen ep danh sach nguyen lieu
						nhanVat.DanhSachDuyenEp = new List<NhanVatCfg.NhanVatDuyenPhanCfg>();
					}
				}
				else
				{
					// A new empty list is assigned here, so DanhSachDuyenEp is set on both
					// branches and never keeps an earlier value.
					nhanVat.DanhSachDuyenEp = new List<NhanVatCfg.NhanVatDuyenPhanCfg>();
				}

				// Long chau
				if (nv.LongChauID > 0)
				{
					// LongChau and AmKhi each hold a single item, and the whole response entry is
					// handed to the constructor instead of being copied field by field.
					HTTPGetUserInfoResponse.longchau lc = userInfo.LongChau.Find(delegate(HTTPGetUserInfoResponse.longchau l)
					{
						return l.ID == nv.LongChauID;
					});
					if (lc != null)
					{
						nhanVat.LongChau = new LongChau(lc);
					}
				}

				// Am khi
				if (nv.AmKhiID > 0)
				{
					HTTPGetUserInfoResponse.amkhi ak = userInfo.AmKhi.Find(delegate(HTTPGetUserInfoResponse.amkhi a)
					{
						return a.ID == nv.AmKhiID;
					});
					if (ak != null)
					{
						// An AmKhiID with no match leaves nhanVat.AmKhi as the constructor set it.
						nhanVat.AmKhi = new AmKhi(ak);
					}
				}
			}

			// Null here means only that nv was null; missing or unresolved items never make the
			// result null.
			return nhanVat;
		}

		/// <summary>
		/// Looks up the nhanvat entry by Id and then builds the NhanVat with the same steps as
		/// GetNhanVat. Any change to those steps must be made in both bodies, or the two methods
		/// will build different results from the same entry.
		/// </summary>
		public static NhanVat GetNhanVatFromId(HTTPGetUserInfoResponse userInfo, int id)
		{
			NhanVat nhanVat = null;
			// Tim NhanVat
			HTTPGetUserInfoResponse.nhanvat nv = userInfo.NhanVat.Find(delegate(HTTPGetUserInfoResponse.nhanvat nvt)
			{
				// Entries are compared on Id. If none matches, nv stays null, the whole build is
				// skipped and null is returned. A repeated Id resolves to the first entry in
				// userInfo.NhanVat.
				return nvt.Id == id;
			});
			if (nv != null)
			{
				// From here the steps match GetNhanVat for the entry found, including the BoTroMau
				// sum and the unchecked stat copies.
				nhanVat = new NhanVat(nv.Name, nv.Level, nv.KyNgoCocLevel);
				nhanVat.BoTroCong = nv.Cong;
				nhanVat.BoTroThu = nv.Thu;
				nhanVat.BoTroMau = nv.Mau + nv.DanDuocTiemLuc;
				nhanVat.BoTroNoiLuc = nv.Noicong;
				nhanVat.CapHoangKimVoCong = nv.CapHoangKimVoCong;
				nhanVat.CapHoangKimNhanVat = nv.CapHoangKimNhanVat;

				// Set bo vo cong mac dinh cho nhan vat
				VoCong voCongMacDinh = new VoCong(ConfigManager.instance.nhanVatCfgs[nhanVat.CodeName].VoCongMacDinh, nv.VoCong1Level + nv.CapHoangKimNhanVat, nv.CapHoangKimVoCong);
				// Slot 0 again combines the config name with VoCong1Level plus CapHoangKimNhanVat,
				// while slots 1 to 3 use pool values as they are.
				nhanVat.DanhSachVoCong[0] = voCongMacDinh;

				if (nv.VoCong2ID > 0)
				{
					HTTPGetUserInfoResponse.vocong vc = userInfo.VoCong.Find(delegate(HTTPGetUserInfoResponse.vocong vcg)
					{
						return vcg.ID == nv.VoCong2ID;
					});
					if (vc != null)
					{
						VoCong voCong = new VoCong(vc.Name, vc.Level, vc.CapHoangKim);
						nhanVat.DanhSachVoCong[1] = voCong;
					}
				}

				// Vo cong 3
				if (nv.VoCong3ID > 0)
				{
					HTTPGetUserInfoResponse.vocong vc = userInfo.VoCong.Find(delegate(HTTPGetUserInfoResponse.vocong vcg)
					{
						return vcg.ID == nv.VoCong3ID;
					});
					if (vc != null)
					{
						VoCong voCong = new VoCong(vc.Name, vc.Level, vc.CapHoangKim);
						nhanVat.DanhSachVoCong[2] = voCong;
					}
				}

				// Vo cong 4
				if (nv.VoCong4ID > 0)
				{
					HTTPGetUserInfoResponse.vocong vc = userInfo.VoCong.Find(delegate(HTTPGetUserInfoResponse.vocong vcg)
					{
						return vcg.ID == nv.VoCong4ID;
					});
					if (vc != null)
					{
						VoCong voCong = new VoCong(vc.Name, vc.Level, vc.CapHoangKim);
						nhanVat.DanhSachVoCong[3] = voCong;
					}
				}

				// Vu khi
				if (nv.VuKhiID > 0)
				{
					HTTPGetUserInfoResponse.trangbi tb = userInfo.TrangBi.Find(delegate(HTTPGetUserInfoResponse.trangbi tbi)
					{
						return tbi.ID == nv.VuKhiID;
					});
					if (tb != null)
					{
						TrangBi trangBi = new TrangBi(tb.Name, tb.Level, tb.CapHoangKim);
						trangBi.CapTinhLuyen = tb.EnhanceLevel;
						trangBi.DungLuyen1Level = tb.DungLuyen1Level;
						trangBi.DungLuyen2Level = tb.DungLuyen2Level;
						trangBi.CapHoangKim = tb.CapHoangKim;
						nhanVat.DanhSachTrangBi[0] = trangBi;
					}
				}

				// Ao Giap
				if (nv.AoGiapID > 0)
				{
					HTTPGetUserInfoResponse.trangbi tb = userInfo.TrangBi.Find(delegate(HTTPGetUserInfoResponse.trangbi tbi)
					{
						return tbi.ID == nv.AoGiapID;
					});
					if (tb != null)
					{
						TrangBi trangBi = new TrangBi(tb.Name, tb.Level, tb.CapHoangKim);
						trangBi.CapTinhLuyen = tb.EnhanceLevel;
						trangBi.DungLuyen1Level = tb.DungLuyen1Level;
						trangBi.DungLuyen2Level = tb.DungLuyen2Level;
						trangBi.CapHoangKim = tb.CapHoangKim;
						nhanVat.DanhSachTrangBi[1] = trangBi;
					}
				}

				// Trang sức
				if (nv.TrangSucID > 0)
				{
					HTTPGetUserInfoResponse.trangbi tb = userInfo.TrangBi.Find(delegate(HTTPGetUserInfoResponse.trangbi tbi)
					{
						return tbi.ID == nv.TrangSucID;
					});
					if (tb != null)
					{
						TrangBi trangBi = new TrangBi(tb.Name, tb.Level, tb.CapHoangKim);
						trangBi.CapTinhLuyen = tb.EnhanceLevel;
						trangBi.DungLuyen1Level = tb.DungLuyen1Level;
						trangBi.DungLuyen2Level = tb.DungLuyen2Level;
						trangBi.CapHoangKim = tb.CapHoangKim;
						nhanVat.DanhSachTrangBi[2] = trangBi;
					}
				}

				// Thoi Trang
				if (nv.ThoiTrangID > 0)
				{
					HTTPGetUserInfoResponse.trangbi tb = userInfo.TrangBi.Find(delegate(HTTPGetUserInfoResponse.trangbi tbi)
					{
						return tbi.ID == nv.ThoiTrangID;
					});
					if (tb != null)
					{
						TrangBi trangBi = new TrangBi(tb.Name, tb.Level, tb.CapHoangKim);
						trangBi.CapTinhLuyen = tb.EnhanceLevel;
						trangBi.DungLuyen1Level = tb.DungLuyen1Level;
						trangBi.DungLuyen2Level = tb.DungLuyen2Level;
						trangBi.CapHoangKim = tb.CapHoangKim;
						// As in GetNhanVat, index 3 is the only TrangBi slot that receives
						// ChiSoThoiTrang.
						trangBi.SetChiSoThoiTrang(tb.ChiSoThoiTrang);
						nhanVat.DanhSachTrangBi[3] = trangBi;
					}
				}

				// Orb1
				if (nv.Orb1ID > 0)
				{
					HTTPGetUserInfoResponse.orb ob = userInfo.Orb.Find(delegate(HTTPGetUserInfoResponse.orb obt)
					{
						return obt.ID == nv.Orb1ID;
					});
					if (ob != null)
					{
						ChanKhi ck = new ChanKhi(ob.Name, ob.Level);
						ck.SetChiSoSongThuocTinh(ob.ChiSoSongThuocTinh);
						nhanVat.DanhSachChanKhi[0] = ck;
					}
				}

				// Orb 2
				if (nv.Orb2ID > 0)
				{
					HTTPGetUserInfoResponse.orb ob = userInfo.Orb.Find(delegate(HTTPGetUserInfoResponse.orb obt)
					{
						return obt.ID == nv.Orb2ID;
					});
					if (ob != null)
					{
						ChanKhi ck = new ChanKhi(ob.Name, ob.Level);
						ck.SetChiSoSongThuocTinh(ob.ChiSoSongThuocTinh);
						nhanVat.DanhSachChanKhi[1] = ck;
					}
				}

				// Orb 3
				if (nv.Orb3ID > 0)
				{
					HTTPGetUserInfoResponse.orb ob = userInfo.Orb.Find(delegate(HTTPGetUserInfoResponse.orb obt)
					{
						return obt.ID == nv.Orb3ID;
					});
					if (ob != null)
					{
						ChanKhi ck = new ChanKhi(ob.Name, ob.Level);
						ck.SetChiSoSongThuocTinh(ob.ChiSoSongThuocTinh);
						nhanVat.DanhSachChanKhi[2] = ck;
					}
				}

				// Orb 4
				if (nv.Orb4ID > 0)
				{
					HTTPGetUserInfoResponse.orb ob = userInfo.Orb.Find(delegate(HTTPGetUserInfoResponse.orb obt)
					{
						return obt.ID == nv.Orb4ID;
					});
					if (ob != null)
					{
						ChanKhi ck = new ChanKhi(ob.Name, ob.Level);
						ck.SetChiSoSongThuocTinh(ob.ChiSoSongThuocTinh);
						nhanVat.DanhSachChanKhi[3] = ck;
					}
				}

				// Orb 5
				if (nv.Orb5ID > 0)
				{
					HTTPGetUserInfoResponse.orb ob = userInfo.Orb.Find(delegate(HTTPGetUserInfoResponse.orb obt)
					{
						return obt.ID == nv.Orb5ID;
					});
					if (ob != null)
					{
						ChanKhi ck = new ChanKhi(ob.Name, ob.Level);
						ck.SetChiSoSongThuocTinh(ob.ChiSoSongThuocTinh);
						nhanVat.DanhSachChanKhi[4] = ck;
					}
				}

				// Orb 6
				if (nv.Orb6ID > 0)
				{
					HTTPGetUserInfoResponse.orb ob = userInfo.Orb.Find(delegate(HTTPGetUserInfoResponse.orb obt)
					{
						return obt.ID == nv.Orb6ID;
					});
					if (ob != null)
					{
						ChanKhi ck = new ChanKhi(ob.Name, ob.Level);
						ck.SetChiSoSongThuocTinh(ob.ChiSoSongThuocTinh);
						nhanVat.DanhSachChanKhi[5] = ck;
					}
				}

				// Orb 7
				if (nv.Orb7ID > 0)
				{
					HTTPGetUserInfoResponse.orb ob = userInfo.Orb.Find(delegate(HTTPGetUserInfoResponse.orb obt)
					{
						return obt.ID == nv.Orb7ID;
					});
					if (ob != null)
					{
						ChanKhi ck = new ChanKhi(ob.Name, ob.Level);
						ck.SetChiSoSongThuocTinh(ob.ChiSoSongThuocTinh);
						nhanVat.DanhSachChanKhi[6] = ck;
					}
				}

				// Orb 8
				if (nv.Orb8ID > 0)
				{
					HTTPGetUserInfoResponse.orb ob = userInfo.Orb.Find(delegate(HTTPGetUserInfoResponse.orb obt)
					{
						return obt.ID == nv.Orb8ID;
					});
					if (ob != null)
					{
						ChanKhi ck = new ChanKhi(ob.Name, ob.Level);
						ck.SetChiSoSongThuocTinh(ob.ChiSoSongThuocTinh);
						nhanVat.DanhSachChanKhi[7] = ck;
					}
				}

				// Kim cham
				if (userInfo.KimCham != null)
				{
					// The eight KimCham lookups run only when the pool exists, the same guard
					// GetNhanVat uses.
					if (nv.KimCham1ID > 0)
					{
						HTTPGetUserInfoResponse.kimcham kc = userInfo.KimCham.Find(delegate(HTTPGetUserInfoResponse.kimcham kmc)
						{
							return kmc.Id == nv.KimCham1ID;
						});
						if (kc != null)
						{
							nhanVat.DanhSachKimCham[0] = new KimCham(kc.Name, kc.Level);
						}
					}

					if (nv.KimCham2ID > 0)
					{
						HTTPGetUserInfoResponse.kimcham kc = userInfo.KimCham.Find(delegate(HTTPGetUserInfoResponse.kimcham kmc)
						{
							return kmc.Id == nv.KimCham2ID;
						});
						if (kc != null)
						{
							nhanVat.DanhSachKimCham[1] = new KimCham(kc.Name, kc.Level);
						}
					}

					if (nv.KimCham3ID > 0)
					{
						HTTPGetUserInfoResponse.kimcham kc = userInfo.KimCham.Find(delegate(HTTPGetUserInfoResponse.kimcham kmc)
						{
							return kmc.Id == nv.KimCham3ID;
						});
						if (kc != null)
						{
							nhanVat.DanhSachKimCham[2] = new KimCham(kc.Name, kc.Level);
						}
					}

					if (nv.KimCham4ID > 0)
					{
						HTTPGetUserInfoResponse.kimcham kc = userInfo.KimCham.Find(delegate(HTTPGetUserInfoResponse.kimcham kmc)
						{
							return kmc.Id == nv.KimCham4ID;
						});
						if (kc != null)
						{
							nhanVat.DanhSachKimCham[3] = new KimCham(kc.Name, kc.Level);
						}
					}

					if (nv.KimCham5ID > 0)
					{
						HTTPGetUserInfoResponse.kimcham kc = userInfo.KimCham.Find(delegate(HTTPGetUserInfoResponse.kimcham kmc)
						{
							return kmc.Id == nv.KimCham5ID;
						});
						if (kc != null)
						{
							nhanVat.DanhSachKimCham[4] = new KimCham(kc.Name, kc.Level);
						}
					}

					if (nv.KimCham6ID > 0)
					{
						HTTPGetUserInfoResponse.kimcham kc = userInfo.KimCham.Find(delegate(HTTPGetUserInfoResponse.kimcham kmc)
						{
							return kmc.Id == nv.KimCham6ID;
						});
						if (kc != null)
						{
							nhanVat.DanhSachKimCham[5] = new KimCham(kc.Name, kc.Level);
						}
					}

					if (nv.KimCham7ID > 0)
					{
						HTTPGetUserInfoResponse.kimcham kc = userInfo.KimCham.Find(delegate(HTTPGetUserInfoResponse.kimcham kmc)
						{
							return kmc.Id == nv.KimCham7ID;
						});
						if (kc != null)
						{
							nhanVat.DanhSachKimCham[6] = new KimCham(kc.Name, kc.Level);
						}
					}

					if (nv.KimCham8ID > 0)
					{
						HTTPGetUserInfoResponse.kimcham kc = userInfo.KimCham.Find(delegate(HTTPGetUserInfoResponse.kimcham kmc)
						{
							return kmc.Id == nv.KimCham8ID;
						});
						if (kc != null)
						{
							nhanVat.DanhSachKimCham[7] = new KimCham(kc.Name, kc.Level);
						}
					}


				}

				// Duyen Ep
				if (nv.EpDuyen.Length > 5)
				{
					// The same five-character threshold as in GetNhanVat applies, so a short
					// EpDuyen string yields an empty list.
					nhanVat.DanhSachDuyenEp = JsonMapper.ToObject<List<NhanVatCfg.NhanVatDuyenPhanCfg>>(nv.EpDuyen);
					if (nhanVat.DanhSachDuyenEp == null)
					{
						// Neu khong phan tich duoc thong tin Duyen ep danh sach nguyen lieu
						nhanVat.DanhSachDuyenEp = new List<NhanVatCfg.NhanVatDuyenPhanCfg>();
					}
				}
				else
				{
					nhanVat.DanhSachDuyenEp = new List<NhanVatCfg.NhanVatDuyenPhanCfg>();
				}

				// Long chau
				if (nv.LongChauID > 0)
				{
					HTTPGetUserInfoResponse.longchau lc = userInfo.LongChau.Find(delegate(HTTPGetUserInfoResponse.longchau l)
					{
						return l.ID == nv.LongChauID;
					});
					if (lc != null)
					{
						nhanVat.LongChau = new LongChau(lc);
					}
				}

				// Am khi
				if (nv.AmKhiID > 0)
				{
					HTTPGetUserInfoResponse.amkhi ak = userInfo.AmKhi.Find(delegate(HTTPGetUserInfoResponse.amkhi a)
					{
						return a.ID == nv.AmKhiID;
					});
					if (ak != null)
					{
						nhanVat.AmKhi = new AmKhi(ak);
					}
				}
			}

			// Returns null only when no entry had the requested Id.
			return nhanVat;
		}

		/// <summary>
		/// Lay nhan vat trong doi hinh de battle
		/// </summary>
		/// <returns>The battle nhan vat from doi hinh.</returns>
		/// <param name="userInfo">User info.</param>
		/// <param name="viTri">Vi tri.</param>
		public static NhanVat GetBattleNhanVatFromDoiHinh(HTTPGetUserInfoResponse userInfo, int viTri)
		{
			// Positions are 1-based: viTri 1 to 8 read Slot1 to Slot8 of userInfo.DoiHinh, and any
			// other value, such as 0 or 9, falls to the default and gives id 0.
			int id = 0;

			switch (viTri)
			{
			case 1:
				{
					id = userInfo.DoiHinh.Slot1;
				}
				break;
			case 2:
				{
					id = userInfo.DoiHinh.Slot2;
				}
				break;
			case 3:
				{
					// With viTri 3 and Slot3 holding 42, id becomes 42 and the NhanVat whose Id is
					// 42 is built below.
					id = userInfo.DoiHinh.Slot3;
				}
				break;
			case 4:
				{
					id = userInfo.DoiHinh.Slot4;
				}
				break;
			case 5:
				{
					id = userInfo.DoiHinh.Slot5;
				}
				break;
			case 6:
				{
					id = userInfo.DoiHinh.Slot6;
				}
				break;
			case 7:
				{
					id = userInfo.DoiHinh.Slot7;
				}
				break;
			case 8:
				{
					id = userInfo.DoiHinh.Slot8;
				}
				break;
			default:
				id = 0;
				break;
			}

			// A slot value of zero or below is treated as an empty position and returns null
			// without searching userInfo.NhanVat.
			if (id <= 0)
			{
				return null;
			}

			// A positive id that is not in userInfo.NhanVat also returns null, through
			// GetNhanVatFromId.
			return GetNhanVatFromId(userInfo, id);
		}

		/// <summary>
		/// Collects the filled positions of DoiHinh in slot order and returns a list of zero to
		/// eight NhanVat. The list itself is never null.
		/// </summary>
		public static List<NhanVat> BuildDoiHinhBattle(HTTPGetUserInfoResponse userInfo)
		{
			List<NhanVat> doiHinh = new List<NhanVat>();

			// The loop covers positions 1 to 8 to match the switch in GetBattleNhanVatFromDoiHinh,
			// so changing the number of slots means changing both together.
			for (int i = 1; i <= 8; ++i)
			{
				NhanVat nv = GetBattleNhanVatFromDoiHinh(userInfo, i);
				// Empty or unresolved positions are dropped instead of being stored as null, so
				// list indexes do not match positions: with only slots 1 and 3 filled, the slot 3
				// NhanVat sits at index 1.
				if (nv != null)
				{
					// Each position builds its own NhanVat, so an id placed in two slots gives two
					// separate objects in the list.
					doiHinh.Add(nv);
				}
			}

			return doiHinh;
		}
	}
}
