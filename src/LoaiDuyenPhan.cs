/// <summary>
/// Five values numbered 0 to 4; CungDoi is the default zero.
/// </summary>
public enum LoaiDuyenPhan
{
	CungDoi = 0,
	TrangBiDo,
	TrangBiVoCong,
	TrangBiTrangBi,
	TrangBiPhuThuong,
}
