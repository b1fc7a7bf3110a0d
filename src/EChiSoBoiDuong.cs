/// <summary>
/// Two members: EChiSoCoBan is 0, and EChiSoNangCao is implicitly 1.
/// </summary>
public enum EChiSoBoiDuong
{
	EChiSoCoBan = 0,
	EChiSoNangCao,
}
