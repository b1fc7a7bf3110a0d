/// <summary>
/// Which of two players won, coded 1 or 2; zero is unnamed.
/// </summary>
public enum KetQuaHiepDauBangChien
{
	PLAYER1_WIN = 1,
	PLAYER2_WIN = 2,
}
