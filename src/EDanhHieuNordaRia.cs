/// <summary>
/// Four members numbered implicitly from 0, EGV_Bac, up to 3, EGV_KimCuong.
/// </summary>
public enum EDanhHieuNordaRia
{
	EGV_Bac = 0,
	EGV_Vang,
	EGV_BachKim,
	EGV_KimCuong,
}
