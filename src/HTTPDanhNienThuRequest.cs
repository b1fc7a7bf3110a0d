/// <summary>
/// Request payload with Aid, Token, GotHitId, an ENienThuType and a RespawnEnum, whose members take
/// the values 0, 1 and 2 in declaration order.
/// </summary>
public class HTTPDanhNienThuRequest
{
    public enum RespawnEnum
    {
        Norm = 0,
        RapidRespawn,
        RespawnAndBuffUpAttack,
    } 


    public HTTPDanhNienThuRequest()
    {
    }

    public int Aid { get; set; }
    public string Token { get; set; }
    public RespawnEnum RespawnInfo { get; set; }
    public int GotHitId { get; set; }

    public ENienThuType NienThuType { get; set; }
}
