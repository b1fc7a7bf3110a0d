/// <summary>
/// Declares no named values; its default is the unnamed zero.
/// </summary>
public enum KhaiMonState
{
}
