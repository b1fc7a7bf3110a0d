/// <summary>
/// Three members numbered 0 to 2: player fire, AI fire and player item use.
/// </summary>
public enum EAutoBanTauAction
{
	EABT_PLAYER_FIRE = 0,
	EABT_AI_FIRE,
	EABT_PLAYER_USE_ITEM,
}
