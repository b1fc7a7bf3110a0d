/*
 * Result of a HuyetChien fight: the refreshed HuyetChien state, the star byte, the opponent class,
 * the replay list, the reward string, updated user info, and the error code and message.
 */
using System.Collections.Generic;
	
public class HTTPDauHuyetChienResponse
{
	public HTTPDauHuyetChienResponse()
	{
	}
	
	public HTTPGetHuyetChienInfoResponse HuyetChienInfo { get; set; }
	public byte Star { get; set; }
	public int OpponentClass { get; set; }
	
	/// <summary>
	/// The replay list starts empty rather than null, so it can be iterated without a check.
	/// </summary>
	private List<KetQuaTranDau> battleReplay = new List<KetQuaTranDau>();
    public List<KetQuaTranDau> BattleReplay
    {
        get { return battleReplay; }
        set { battleReplay = value; }
    }
	public string Reward { get; set; }
	
	public HTTPGetUserInfoResponse UpdateUserInfo { get; set; }
	public HTTP_ERROR_CODE ErrorCode { get; set; }
	public string ErrorMsg { get; set; }
}
