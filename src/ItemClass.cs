/*
 * Grade class of a hidden weapon, 5 minus its grade: grade 5 is HoangKim and grade 1 is Dinh.
 * The name is the key of the grade's growth table in the config.
 */
public enum ItemClass
{
	HoangKim = 0,
	Giap = 1,
	At = 2,
	Binh = 3,
	Dinh = 4,
}
