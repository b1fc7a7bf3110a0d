using System.Collections.Generic;

public class HTTPDanhNhanhGiangHoResponse
{
    public List<BattleReward> _rewards = new List<BattleReward>();
    public HTTPDanhNhanhGiangHoResponse()
    {

    }
    /// <summary>
    /// Gets or sets the giang ho index.
    /// </summary>
    /// <value>The giang ho index.</value>
    public int GiangHoIdx { get; set; }
    /// <summary>
    /// Gets or sets the nhiem vu index.
    /// </summary>
    /// <value>The nhiem vu index.</value>
    public int NhiemVuIdx { get; set; }
    /// <summary>
    /// Gets or sets the rewards.
    /// </summary>
    /// <value>The rewards.</value>
    public List<BattleReward> Rewards
    {
        get
        {
            return this._rewards;
        }
        set
        {
            this._rewards = value;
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
