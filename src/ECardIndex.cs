/// <summary>
/// Declares no members, so no value of this type has a name.
/// </summary>
public enum ECardIndex
{
}
