/// <summary>
/// Two members: EUHK_VO_CONG is 0, and EUHK_TRANG_BI is implicitly 1.
/// </summary>
public enum EUpgradeHoangKim
{
	EUHK_VO_CONG = 0,
	EUHK_TRANG_BI,
}
