/// <summary>
/// Four named values, numbered 0 to 3 in declaration order.
/// </summary>
public enum KinhMach
{
	NhamMach = 0,
	DocMach,
	XungMach,
	AmKieuMach,
}
