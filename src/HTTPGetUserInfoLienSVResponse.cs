/// <summary>
/// Response that carries an error code, an integer DanhHieuBanTau and a display name for a player
/// lookup. The display name starts as an empty string rather than null.
/// </summary>
public class HTTPGetUserInfoLienSVResponse
{
	private HTTP_ERROR_CODE errorCode;
	private int danhHieuBanTau;
	private string displayName = string.Empty;
	public HTTP_ERROR_CODE ErrorCode
	{
		get 
		{
			return errorCode;
		}
		set 
		{
			errorCode = value;
		}
	}
	public int DanhHieuBanTau
	{
		get 
		{
			return danhHieuBanTau;
		}
		set 
		{
			danhHieuBanTau = value;
		}
	}

    public string DisplayName
    {
        get
        {
            return displayName;
        }
        set
        {
            displayName = value;
        }
    }
}
