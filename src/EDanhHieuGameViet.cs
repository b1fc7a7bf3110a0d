/*
 * Name tags are looked up for 1 to 5 in turn; EGV_Default (none) is 0.
 */
public enum EDanhHieuGameViet
{
	EGV_Default = 0,
	EGV_ThanThien = 1,
	EGV_Count = 5,
}
