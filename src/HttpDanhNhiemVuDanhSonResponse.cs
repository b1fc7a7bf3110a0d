/*
 * Same shape as HTTPDanhBossDanhSonResponse, plus a nhiemVuIdx byte. The three byte members are
 * limited to 0–255, and every reference member starts null.
 */
using System;

public class HTTPDanhNhiemVuDanhSonResponse 
{
    public HTTPDanhNhiemVuDanhSonResponse()
    {
    }

    public byte danhSonIdx { get; set; }

    public byte nhiemVuIdx { get; set; }

    public byte star { get; set; }

    public KetQuaTranDau BattleReplay { get; set; }

    public BattleReward Reward { get; set; }

    public HTTPGetUserInfoResponse UpdateUserInfo { get; set; }

    public HTTP_ERROR_CODE ErrorCode { get; set; }

    public String ErrorMsg { get; set; }
}
