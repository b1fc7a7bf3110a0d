/// <summary>
/// Only success, coded 1, is named; other codes have no name.
/// </summary>
public enum KetQuaXoSoLienMinh
{
	QuaySuccess = 1,
}
