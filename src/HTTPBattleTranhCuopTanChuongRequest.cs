public class HTTPBattleTranhCuopTanChuongRequest {

    public int aid;
    public string token;
    /// <summary>
    /// enemy id
    /// </summary>
    public int enemyId;
    /// <summary>
    /// bot id
    /// </summary>
    public int botId;
    //bi kip hien tai
    public string tenBiKip;
}
