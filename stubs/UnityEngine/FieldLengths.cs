// Stand-in for the Unity engine: tables for the scene wiring (see Wiring.cs), worked out from src/.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class FieldLengths
	{
		// "Class.field" -> length for the serialised array/List fields of GameObject, component or art element
		// type. Worked out by a script over src/: for each such field, the largest constant index
		// field[N] (N + 1), the bound of each for loop with a constant limit (or a limit that is the
		// Length of an array literal) whose body indexes field[i +/- k], an index variable assigned
		// constants outside loop headers, and 1 where Random.Range(0, field.Length) picks an element.
		// The rows marked "by hand" were read from callers the script cannot follow. A field the
		// table does not name gets length 0; fields indexed only by server data (DeTuTongKimPopup
		// m_listDeTuAvatar/m_listSlider, ThangKhiForm.ListNguyenLieuDacBiet,
		// LuyenChauForm.m_listNguyenLieuDacBiet) have no length the code fixes and stay at 0.
		static readonly Dictionary<string, int> lengths = new Dictionary<string, int>
		{
			{ "AmTranItem.m_levelThatTinhLabel", 10 },
			{ "AmTranItem.nhanVatSlot", 10 },
			{ "AmTranItem.nhanVatSprite", 10 },
			{ "BattleGiangHoResultPanel.stars", 3 },
			{ "CaoNhanSinglePage.caoNhanAvatarList", 6 },
			{ "ChanKhiForm.LuyenKhiCanhGioiGroup", 5 },
			{ "DanhSonForm.tilingMay1", 3 },
			{ "DanhSonForm.tilingMay2", 3 },
			{ "DanhSonForm.tilingMay3", 3 },
			{ "DanhSonForm.tilingMayMo", 3 },
			{ "DanhSonResultPanel.stars", 3 },
			{ "DongNhanForm.startAvatarPos", 1 },
			{ "HeroBattleAvatar.biTanCongSkill", 1 },
			{ "HuaNguyenPage.m_animAvatar", 4 },
			{ "HuyetChienResultPanel.stars", 3 },
			{ "KhauTacResultPanel.saoSprites", 3 },
			{ "LatTheBaiPopup.theBai", 9 },
			{ "LuanKiemResultPanel.stars", 3 },
			{ "MeCungLatTheBaiPopup.theBai", 9 },
			{ "MenuGroup.maskList", 8 },
			{ "MiniBossPage.topsList", 5 },
			{ "TanChuongResultPanel.stars", 3 },
			{ "ThamNgoForm.thamngoVoCongAvatar", 5 },
			{ "ThuongTetPage.m_listPTAvatar", 1 },
			{ "ThuyChienPage.m_listTauChienDich", 3 },
			{ "ThuyChienPage.m_listTauChienTa", 3 },
			{ "ThuyChienPage.m_listTauChienXDH", 3 },
			{ "ThuyChienPage.m_vpHoTroAvatar", 5 },
			{ "TichTieuItem.ListBG", 1 },
			{ "TichTieuItem.ListVatPham", 1 },
			{ "TinhLuyenTrangBiForm.tinhLuyenItemAvatar", 9 },
			{ "MeCungLatTheBaiPopup.m_light", 9 }, // by hand: OnLatThe1..9 pass itemIdx 1..9, indexed itemIdx - 1
			{ "ThuongTetPopup.m_listNamePTHomNay", 2 }, // by hand: SetPhanThuong indexes its list arguments [0] and [1]
			{ "ThuongTetPopup.m_listNamePTNgayMai", 2 }, // by hand: as above
			{ "ThuongTetPopup.m_listPhanThuongHomNay", 2 }, // by hand: as above
			{ "ThuongTetPopup.m_listPhanThuongNgayMai", 2 }, // by hand: as above
			{ "UongTraPage.m_cacLoaiTra", 5 }, // by hand: indexed by the tea kind, like the 5 names of m_tenTra
			{ "HoangKimNhanVatForm.ListNL", 2 }, // by hand: one slot a material of a golden grade; the config's grades list two
			{ "VongQuayBaoRuongPopup.m_listVongQuayItem", 8 }, // by hand: one slot a prize; the game server stand-in's wheels have 8
			{ "VongQuayPopup.m_listItemQuayThuong", 8 }, // by hand: as above
			{ "NguNhacPaging.ListKiemTranItem", 5 }, // by hand: one item a gate of the five peaks, as GetPTKiemTran names their rewards
			{ "TomCuaCaPage.m_listItem", 6 }, // by hand: one face a value of EBauCua after EBC_NONE (see faces)
			{ "ChuaDaoPage.m_listDao", 5 }, // by hand: one island of the sea a slot; the game server stand-in's sea has 5
		};

		// Serialised fields of GameObject or component type that the class passes to Instantiate
		// (Instantiate(field) or Instantiate(field[i]) in the class's file): prefabs, so they are
		// wired as templates kept out of the scene. Found by the same script.
		static readonly HashSet<string> prefabs = new HashSet<string>
		{
			"AmKhiForm.m_itemPrefab", "BanTrangBiForm.itemPrefab", "BangChienBoTranPopup.BoTranDoiHinhItem",
			"BangChienForm.BoTranDoiHinhItem", "BangChienForm.KetQuaItemPrefab", "BangChienForm.TranDauItemDescPrefab",
			"BangChienForm.TranDauItemPrefab", "BangChienForm.VongDauItemPrefab",
			"BangChienQuanLenhPopup.m_bangChienQuanLenhItemPrefab", "BigNhanVatSlider.prefab",
			"ChanKhiForm.ChanNguyenItemPrefab", "ChanKhiForm.KhiHaiItemPrefab", "ChanKhiForm.LuyenKhiItemPrefab",
			"ChanKhiForm.LuyenKhiTongHopPrefab", "ChonDuyenPage.m_duyenPhanEpDuyenItem",
			"ChuaDaoPage.m_thuyenChuaDaoItem", "CuaHangForm.goiVatPhamPrefab", "CuaHangForm.longDaoItemPrefab",
			"CuaHangForm.vatPhamPrefab", "DanTranForm.AmTranPrefab", "DanTranForm.DanhHieuPrefab",
			"DanTranForm.HauCungPrefab", "DanTranForm.ItemPrefab", "DanTranForm.LongTranPrefab",
			"DanTranForm.ThatTinhPrefab", "DanhSachPhanThuongPopup.ItemPrefab", "DoiHinhMonPhaiPopup.AmTranPrefab",
			"DoiHinhMonPhaiPopup.DanhHieuPrefab", "DoiHinhMonPhaiPopup.HauCungPrefab",
			"DoiHinhMonPhaiPopup.ItemPrefab", "DoiHinhMonPhaiPopup.LongTranPrefab",
			"DoiHinhMonPhaiPopup.ThatTinhPrefab", "DoiHinhTapTheLienServerPopup.ItemPrefab",
			"DongNhanForm.AvatarThieuThanPrefab", "EquipChanKhiForm.itemPrefab", "EquipKimChamForm.ItemPrefab",
			"EquipTrangBiForm.itemPrefab", "EquipVoCongForm.itemPrefab", "KhauQuyetForm.ItemPrefab",
			"LienMinhGiaNhapList.lienMinhItemPref", "LienMinhList.lienMinhItemPref",
			"LienMinhLogList.lienMinhLogItemPref", "LienMinhThanhVienList.lienMinhItemPref",
			"LienServerForm.KetQuaCaNhanItemPrefab", "LienServerForm.KetQuaTapTheItemPrefab",
			"LienServerForm.TranDauItemPrefab", "LienServerForm.VongDauItemPrefab", "LongChauForm.m_itemPrefab",
			"LuyenCongForm.BatMonPagePrefab", "LuyenCongForm.DanhSonPagePrefab", "LuyenCongForm.DongNhanPagePrefab",
			"LuyenCongForm.FlappyPagePrefab", "LuyenCongForm.HuyetChienPagePrefab", "LuyenCongForm.MiniBossPagePrefab",
			"LuyenCongForm.NguNhacPagePrefab", "LuyenCongForm.NhiemVuHangNgayPagePrefab",
			"LuyenCongForm.NienThuPagePrefab", "LuyenCongForm.TanChuongPagePrefab", "LuyenCongForm.TongKimPagePrefab",
			"MailForm.ItemPrefab", "NangCapChanKhiForm.ItemPrefab", "NhanVatForm.ItemPrefab",
			"NhanVatForm.honItemPrefab", "NhanVatSlider.prefab", "PhanRaTrangBiForm.itemPrefab",
			"SelectDoiHinhThieuLamPopup.ItemPrefab", "SelectDungLuyenForm.ItemPrefab",
			"SelectIntoDoiHinhForm.selectNhanVatItem", "SelectKimChamPopup.ItemPrefab",
			"SelectServerForm.AllItemPrefab", "SelectServerForm.AllLabelPrefab", "SelectThamNgoVoCongForm.itemPrefab",
			"SwapDoiHinhPopup.ItemPrefab", "ThieuLamForm.DuyenPhamItemPrefab", "ThieuLamForm.ThieuLamItemPrefab",
			"ThuongHoiPage.m_dangLeItemObj", "ThuyChienPage.m_oThuyChienPrefab", "TichLuyPage.m_tichLuyItemPrefab",
			"TichTieuPage.m_tichTieuItemPrefab", "TrangBiForm.ItemPrefab", "TroChuyenForm.ItemPrefab",
			"VanTieuPage.m_chatLienServerItem", "VanTieuPage.m_logItemPrefab", "VatPhamTieuThuForm.ItemPrefab",
			"VoCongForm.itemPrefab", "VoLamPhoForm.ItemPrefab", "VoLamPhoForm.nhanVatPrefab",
			"WorldCupPage.capDauItemDetailPrefab", "WorldCupPage.capDauItemPrefab",
			"XepHangChuaDaoPopup.m_xepHangHaiTactemPrefab", "XepHangDHThuyChienPopup.m_xepHangDHItemPrefab",
			"XepHangLienMinhList.lienMinhItemPref", "XepHangThieuLamPopup.LienMinhItem",
			"XepHangThieuLamPopup.ThanhVienItem", "XepHangTongKimPopup.m_xepHangTongKimItemPrefab",
			"XepHangTrungThuPopup.m_xepHangTrungThutemPrefab",
			// Fields of type Object that the class instantiates, wired as GameObject templates.
			"BanBeForm.friendInfoPrefab", "HacMocNhaiHistory.HacMocNhaiThanhVienPrefab",
			"HacMocNhaiXepTranForm.hacMocNhaiMonPhaiPrefab", "KetQuaDanhNhanhGiangHoPopup.LuotDanhNhanhPrefab",
			"KetQuaHacMocNhaiPopup.LienMinhHistoryPrefab", "KetQuaHacMocNhaiPopup.LienMinhTopPrefab",
			"KetQuaKhauTacPopup.KhauTacLienMinhInfoPrefab", "KetQuaKhauTacPopup.KhauTacMonPhaiInfoPrefab",
			"LuanKiemBang.anhHungPrefab", "ThemBanForm.friendInfoPrefab",
		};

		// "Class.field" -> where the object sits and its box collider (size, offset), for the scenes whose
		// scripts read geometry: the kite game's kite, ground and columns (a column's box reaches from the
		// gap's edge, where CotCollider.SetSpace puts it, away from the gap).
		static readonly Dictionary<string, float[]> boxes = new Dictionary<string, float[]>
		{
			// x, y, size x, size y, offset x, offset y
			{ "FlappyPage.bird", new float[] { 0, 0, 50, 36, 0, 0 } },
			{ "FlappyPage.groundCheck", new float[] { 0, -330, 1000, 60, 0, 0 } },
			{ "CotCollider.cotTren", new float[] { 0, 0, 80, 600, 0, 300 } },
			{ "CotCollider.cotDuoi", new float[] { 0, 0, 80, 600, 0, -300 } },
		};

		// Places a wired object the table names and gives it its box collider.
		internal static void Place(FieldInfo f, object wired)
		{
			float[] box;
			GameObject go = wired is Component c ? c.gameObject : wired as GameObject;
			if (go == null || !boxes.TryGetValue(f.DeclaringType.Name + "." + f.Name, out box)) return;
			go.transform.localPosition = new Vector3(box[0], box[1], 0f);
			Collider2D col = go.AddComponent<Collider2D>();
			col.size = new Vector2(box[2], box[3]);
			col.offset = new Vector2(box[4], box[5]);
		}

		// By hand: list fields whose elements carry, in a field the prefab sets, their face (element i
		// gets the value i + 1 of that field's enum: TomCuaCaPage's faces are EBauCua's six after
		// EBC_NONE), and sit in a grid under the owner, as TomCuaCaItem messages its page at
		// transform.parent.parent.
		static readonly Dictionary<string, string> faces = new Dictionary<string, string> { { "TomCuaCaPage.m_listItem", "m_itemType" } };

		internal static object Face(FieldInfo f, object element, int i)
		{
			string field;
			Component c = element as Component;
			if (c != null && faces.TryGetValue(f.DeclaringType.Name + "." + f.Name, out field))
			{
				FieldInfo face = c.GetType().GetField(field);
				face.SetValue(c, System.Enum.ToObject(face.FieldType, i + 1));
				c.transform.parent = c.transform.parent.FindChild(f.Name);
			}
			return element;
		}

		internal static int Of(FieldInfo f)
		{
			int n;
			return lengths.TryGetValue(f.DeclaringType.Name + "." + f.Name, out n) ? n : 0;
		}

		internal static bool IsPrefab(FieldInfo f)
		{
			return prefabs.Contains(f.DeclaringType.Name + "." + f.Name);
		}

		// By hand: behaviour fields the prefab leaves unset because the code that instantiates it sets
		// them (FlappyPage.CreateNewCot: script.form = this); wired, a column would carry a kite page of
		// its own, whose kite, ground and score would play beside the real page's.
		internal static bool SetByCode(FieldInfo f)
		{
			return f.DeclaringType.Name + "." + f.Name == "CotCollider.form";
		}
	}
}
