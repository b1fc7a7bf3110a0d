/// <summary>
/// EBC_NONE is 0; the six other members follow it as 1 to 6.
/// </summary>
public enum EBauCua
{
	EBC_NONE = 0,
	EBC_BAU = 1,
	EBC_CA = 2,
	EBC_CUA = 3,
	EBC_GA = 4,
	EBC_HUOU = 5,
	EBC_TOM = 6,
}
