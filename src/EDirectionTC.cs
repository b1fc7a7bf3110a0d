/// <summary>
/// Four directions numbered implicitly: up 0, down 1, left 2, right 3.
/// </summary>
public enum EDirectionTC
{
	ED_UP = 0,
	ED_DOWN,
	ED_LEFT,
	ED_RIGHT,
}
