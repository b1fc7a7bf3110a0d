/*
 * Tea kind, the index of UongTraPage's tea list; Dai Hong Bao is the last of five.
 */
public enum UongTraEnum
{
	DaiHongBao = 4,
}
