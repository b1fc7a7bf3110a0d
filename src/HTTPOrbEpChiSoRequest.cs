/// <summary>
/// Carries an orb stat request: aid, token, ChanKhiID, and two ChiSoCoBan values, ChiSoDong1 and
/// ChiSoDong2. Unlike the token, the two ChiSoCoBan fields have no initializer, so they keep their
/// type's default until set.
/// </summary>
public class HTTPOrbEpChiSoRequest
{
    private int aid;
    private ChiSoCoBan chiSoDong1;
    private ChiSoCoBan chiSoDong2;
    private int chanKhiID;
    private string token = string.Empty;

    public HTTPOrbEpChiSoRequest()
    {

    }

    #region Chi so orb
    public int Aid
    {
        set { this.aid = value; }
        get { return this.aid; }
    }
    public string Token
    {
        set { this.token = value; }
        get { return this.token; }
    }
    public ChiSoCoBan ChiSoDong1
    {
        set { this.chiSoDong1 = value; }
        get { return this.chiSoDong1; }
    }
    public ChiSoCoBan ChiSoDong2
    {
        set { this.chiSoDong2 = value; }
        get { return this.chiSoDong2; }
    }
    public int ChanKhiID
    {
        set { this.chanKhiID = value; }
        get { return this.chanKhiID; }
    }
	#endregion
}
