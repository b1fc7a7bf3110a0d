/// <summary>
/// ENT_NONE is 0; the four named members follow it explicitly as 1 to 4.
/// </summary>
public enum ENienThuType
{
	ENT_NONE = 0,
	ENT_LONG = 1,
	ENT_LAN = 2,
	ENT_QUY = 3,
	ENT_PHUNG = 4,
}
