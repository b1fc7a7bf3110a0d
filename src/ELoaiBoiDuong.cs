/// <summary>
/// Two members with explicit values: EBoiDuongThuong is 0 and EBoiDuongCaoCap is 1.
/// </summary>
public enum ELoaiBoiDuong
{
	EBoiDuongThuong = 0,
	EBoiDuongCaoCap = 1,
}
