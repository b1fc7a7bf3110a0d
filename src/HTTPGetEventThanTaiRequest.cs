/// <summary>
/// Carries the ThanTai event request: aid, display name, the Vang_ban_dau and Vang_duoc_thuong
/// amounts, and a token. Each is a plain get/set property; the strings start empty and the ints
/// start at zero.
/// </summary>
public class HTTPGetEventThanTaiRequest
{
    private int aid;
    private int vang_ban_dau;
    private int vang_duoc_thuong;
    private string displayName = string.Empty;//Xung hieu thi vp cua ng choi
    private string token = string.Empty;

    public HTTPGetEventThanTaiRequest()
    {

    }
    #region
    public int Aid
    {
        set { this.aid = value; }
        get { return this.aid; }
    }
    public string DisplayName
    {
        set { this.displayName = value; }
        get { return this.displayName; }
    }
    public int Vang_ban_dau
    {
        set { this.vang_ban_dau = value; }
        get { return this.vang_ban_dau; }
    }
    public int Vang_duoc_thuong
    {
        set { this.vang_duoc_thuong = value; }
        get { return this.vang_duoc_thuong; }
    }
    public string Token
    {
        set { this.token = value; }
        get { return this.token; }
    }
    #endregion
}
