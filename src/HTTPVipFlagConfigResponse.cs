public class HTTPVipFlagConfigResponse
{
	/// <summary>
	/// Bit indexes into the account's TanThuFlag: the eight Bat Quai rewards already taken, the same
	/// bits as TanThuFlagEnum.BatQuaiTayDu to RuongThachSanh.
	/// </summary>
	public enum EVipType
	{
		EVP_VP_VIPANTRANGPHUNG = 0,
		EVP_VP_VIPNGANRAOLANGARENA = 1,
		EVP_VP_VIPNGANRAOLANGAS = 2,
		EVP_VP_VIPNGANRAOLANGCHUNG = 3,
		EVP_VP_VIPNGANRAOLANGDOTPHA = 4,
		EVP_VP_VIPNGANRAOLANGHAITAC = 5,
		EVP_VP_VIPNGANRAOLANGLUYENCONG = 6,
		EVP_VP_VIPNGANRAOLANGTONGTHU = 7,
	}
}
