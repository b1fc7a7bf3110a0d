/// <summary>
/// Match states coded 0 to 5, two of them a player's win.
/// </summary>
public enum KetQuaTranDauLienServer
{
	CHUA_DAU = 0,
	PLAYER1_WIN = 1,
	PLAYER2_WIN = 2,
	DANG_DIEN_RA = 3,
	WAIT_FOR_FIGHT = 4,
	NO_RESULT = 5,
}
