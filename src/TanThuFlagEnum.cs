/*
 * Bit indexes into the account's TanThuFlag (KyNgoForm.CheckFlag). An event page stays while one
 * of its rewards is unclaimed, and the page's rewards are the bits its gate checks, so the gate
 * name and the reward name of one bit share a value (GapMangCuopThan* and HiepKhachHanh*,
 * GapThuVuong.. and TanThuLenCap*; the Bat Quai bits are also HTTPVipFlagConfigResponse.EVipType).
 * The Tet days are bits 20 to 26 (ThuongTetPopup); bit 11 is the first top-up reward (NapScoinPopup).
 */
public enum TanThuFlagEnum
{
	BatQuaiTayDu = 0,
	BatQuaiBachCot = 1,
	BatQuaiTieuCap = 2,
	BatQuaiHoanGia = 3,
	BatQuaiBachToan = 4,
	KhieuChien = 5,
	TanApDocCo = 6,
	RuongThachSanh = 7,
	GapMangCuopThanKiem = 12,
	HiepKhachHanh1 = 12,
	GapMangCuopThanDao = 13,
	HiepKhachHanh2 = 13,
	GapMangCuopThanThuong = 14,
	HiepKhachHanh3 = 14,
	GapMangCuopThanCung = 15,
	HiepKhachHanh4 = 15,
	GapThanTai1 = 16,
	GapThanTai2 = 17,
	GapThanTai3 = 18,
	RuongQuynhHoa = 19,
	TetAmLich_1 = 20,
	TetAmLich_2 = 21,
	TetAmLich_3 = 22,
	TetAmLich_4 = 23,
	TetAmLich_5 = 24,
	TetAmLich_6 = 25,
	TetAmLich_7 = 26,
	GapThuVuong = 27,
	TanThuLenCap3 = 27,
	GapKiemTinh = 28,
	TanThuLenCap5 = 28,
	GapVuVuongGiaNho = 29,
	TanThuLenCap10 = 29,
	GapTruongThachQuyen = 30,
	TanThuLenCap15 = 30,
}
