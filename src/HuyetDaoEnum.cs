/// <summary>
/// Declares no named values, so only the default zero exists.
/// </summary>
public enum HuyetDaoEnum
{
}
