/*
 * Bit indexes into a maze tile's int: open, then the tile's left, right, top and bottom walls
 * (the same bits as KyNgoForm.TILE_STYLE).
 */
public enum ETileStyle
{
	ETS_OPEN = 0,
	ETS_TUONG_TRAI = 1,
	ETS_TUONG_PHAI = 2,
	ETS_TUONG_TREN = 3,
	ETS_TUONG_DUOI = 4,
}
