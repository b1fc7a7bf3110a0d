public enum ChatType
{
	All = 0,
	LienMinh,
	LienServer,
	// The world chat under its other name: ChatSendPopup sends TroChuyenForm's All tab by it.
	TinTuc = All,
	VanTieu = LienServer + 1,
	DoiTenChuaDao,
	SuaThongBaoChuaDao,
}
