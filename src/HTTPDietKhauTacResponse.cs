	
/// <summary>
/// KhauTac attack reply. It holds the refreshed KhauTac status, a star byte, one battle replay, a
/// BattleReward, updated user info, an IsKetThuc flag, and the error code and message. The replay
/// and reward are null until they are assigned.
/// </summary>
public class HTTPDietKhauTacResponse
{
	public HTTPDietKhauTacResponse()
	{
	}
	
	public HTTPKhauTacResponse KhauTacResponse { get; set; }
    public byte Star { get; set; }
    private KetQuaTranDau _battleReplay;
    public KetQuaTranDau BattleReplay
    {
        get
        {
            return _battleReplay;
        }
        set
        {
            _battleReplay = value;
        }
    }

    private BattleReward _reward;
    public BattleReward Reward
    {
        get
        {
            return _reward;
        }
        set
        {
            _reward = value;
        }
    }
	
	public HTTPGetUserInfoResponse UpdateUserInfo { get; set; }
	
	public bool IsKetThuc { get; set; }
	
	public HTTP_ERROR_CODE ErrorCode { get; set; }
	public string ErrorMsg { get; set; }
}
