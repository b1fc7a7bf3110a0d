/// <summary>
/// Four values numbered 0 to 3; VuKhi is the default zero.
/// </summary>
public enum LoaiTrangBi
{
	VuKhi = 0,
	AoGiap,
	TrangSuc,
	ThoiTrang,
}
