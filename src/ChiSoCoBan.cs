/*
 * A basic stat. Configs name it by text (parsed ignoring case), and the server packs it as a
 * number into 8 bits of the fashion and qi-orb stat ints, so None is 0: an unset or empty line.
 */
public enum ChiSoCoBan
{
	None = 0,
	Cong = 1,
	Mau = 2,
	NoiLuc = 3,
	Thu = 4,
	BaoKich = 5,
	PhongBao = 6,
	PhanKich = 7,
	PhaPhan = 8,
	TranhNe = 9,
	ChinhXac = 10,
}
