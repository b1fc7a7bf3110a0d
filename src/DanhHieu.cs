/// <summary>
/// Seven titles; each value indexes DanhHieuItem's avatars and levels.
/// </summary>
public enum DanhHieu
{
	DucHuyetPhanChien = 0,
	DungSiXungTran,
	GiangHoHaoKiet,
	KyKiemThienHa,
	QuyTanThanPhan,
	TamLongThamNguyet,
	TuyTamVoHoc,
}
