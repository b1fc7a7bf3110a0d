/*
 * The eight doors are looked up for 1 to 8 in turn; BM_Default (none) is 0.
 */
public enum EBatMon
{
	BM_Default = 0,
	BM_KhaiMon = 1,
	BM_HuuMon = 2,
	BM_SinhMon = 3,
	BM_ThuongMon = 4,
	BM_DoMon = 5,
	BM_CanhMon = 6,
	BM_KinhMon = 7,
	BM_TuMon = 8,
}
