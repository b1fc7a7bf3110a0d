public class HTTPBattleGiangHoResponse
{
    private KetQuaTranDau _battleReplay;
    /// <summary>
    /// The reward.
    /// </summary>
    private BattleReward _reward;

    public byte giangHoIdx { get; set; }
    public byte nhiemVuIdx { get; set; }
    public byte star { get; set; }

    /// <summary>
    /// Gets or sets the battle replay.
    /// </summary>
    /// <value>The battle replay.</value>
	public KetQuaTranDau BattleReplay
	{
		get
		{
			return this._battleReplay;
		}
		set
		{
			this._battleReplay = value;
		}
	}

    /// <summary>
    /// Gets or sets the reward.
    /// </summary>
    /// <value>The reward.</value>
    public BattleReward Reward
    {
        get
        {
            return this._reward;
        }
        set
        {
            this._reward = value;
        }
    }
    /// <summary>
    /// Gets or sets the update user info.
    /// </summary>
    /// <value>The update user info.</value>
    public HTTPGetUserInfoResponse UpdateUserInfo { get; set; }
    /// <summary>
    /// Gets or sets the error code.
    /// </summary>
    /// <value>The error code.</value>
    public HTTP_ERROR_CODE ErrorCode { get; set; }
    /// <summary>
    /// Gets or sets the error message.
    /// </summary>
    /// <value>The error message.</value>
    public string ErrorMsg { get; set; }
}
