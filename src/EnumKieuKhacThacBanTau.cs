/// <summary>
/// Two members with explicit values: EKKT_Thuong is 0 and EKKT_Nhanh is 1.
/// </summary>
public enum EnumKieuKhacThacBanTau
{
	EKKT_Thuong = 0,
	EKKT_Nhanh = 1,
}
