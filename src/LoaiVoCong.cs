/// <summary>
/// Nine values numbered 0 to 8; DaThe is the default zero.
/// </summary>
public enum LoaiVoCong
{
	DaThe = 0,
	DonThe,
	PhuTro,
	BuaChu,
	BiThuat,
	GocBuaChu,
	GocBiThuat,
	KiemPhap,
	Cong,
}
