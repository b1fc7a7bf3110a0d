/*
 * The account level at which each adventure page opens.
 */
public enum FunctionLevel
{
	OanTuTy = 7,
	KyNgoUongTra = 9,
	KyNgoHuaNguyen = 12,
	KyNgoLongMach = 16,
	MeCung = 20,
	EBanTau = 25,
}
