/// <summary>
/// Two members: ELA_HANG is 0, and ELA_LOAI_CHI_SO is implicitly 1.
/// </summary>
public enum ELoaiAnimEpPham
{
	ELA_HANG = 0,
	ELA_LOAI_CHI_SO,
}
