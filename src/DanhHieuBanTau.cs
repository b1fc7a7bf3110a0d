/*
 * Sea-battle titles. The name tags are looked up for 1 to 10 in turn, so the ten titles take
 * 1 to 10 and Default (no title found) is 0.
 */
public enum DanhHieuBanTau
{
	Default = 0,
	DaiDoDoc = 1,
	DoDoc = 2,
	PhoDoDoc = 3,
	ChuanDoDoc = 4,
	HamTruong = 5,
	ThuyenTruong = 6,
	ThuyenPho = 7,
	HoaTieu = 8,
	ThuyThuTinhAnh = 9,
	ThuyThu = 10,
	None = 11,
}
