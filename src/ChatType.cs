public enum ChatType
{
	All = 0,
	LienMinh,
	LienServer,
	TinTuc,
	VanTieu,
	DoiTenChuaDao,
	SuaThongBaoChuaDao,
}
