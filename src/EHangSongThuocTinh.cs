/*
 * Grade of a pair of stat lines, 1 to 5 (the lower line's grade); grade 5 is golden.
 */
public enum EHangSongThuocTinh
{
	EHSTT_HOANG_KIM = 5,
}
