/*
 * Request with Aid, Token, a RespawnInfo choice and GotHitId, all auto-properties.
 */
using System;

public class HTTPDanhDongNhanRequest  {
    public HTTPDanhDongNhanRequest()
    {
    }

    public int Aid { get; set; }

    public String Token { get; set; }

    /// <summary>
    /// Norm is 0, so an unset RespawnInfo defaults to Norm.
    /// </summary>
    public enum RespawnEnum { Norm = 0, RapidRespawn = 1, RespawnAndBuffUpAttack = 2 };

    public RespawnEnum RespawnInfo { get; set; }

    public int GotHitId { get; set; }
}
