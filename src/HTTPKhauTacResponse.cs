/*
 * KhauTac status reply. It holds three KhauTac entries (8, 6 and 4) with their descriptions, the
 * cooldown skip cost, the next battle and server times, TichDiem, and the error fields.
 */
using System;

public class HTTPKhauTacResponse
{
	/// <summary>
	/// The descriptions are copied from ConfigManager's otherCfg on every construction, so a
	/// response can only be built once that config is reachable. Values set after construction
	/// replace these copies.
	/// </summary>
	public HTTPKhauTacResponse()
	{
        KhauTac4Desc = ConfigManager.instance.otherCfg.KhauTac4Desc;
        KhauTac6Desc = ConfigManager.instance.otherCfg.KhauTac6Desc;
        KhauTac8Desc = ConfigManager.instance.otherCfg.KhauTac8Desc;
	}
	
	public DateTime TimeDietKhauTac { get; set; }
	public KhauTac KhauTac8 { get; set; }
	public KhauTac KhauTac6 { get; set; }
	public KhauTac KhauTac4 { get; set; }

    public string KhauTac4Desc { get; set; }
    public string KhauTac6Desc { get; set; }
    public string KhauTac8Desc { get; set; }

    public int CostSkipCoolDown { get; set; }

    public DateTime NextTimeBattle { get; set; }
    public DateTime ServerTime { get; set; }
    public int TichDiem { get; set; }

	public HTTP_ERROR_CODE ErrorCode { get; set; }
	public string ErrorMsg { get; set; }
}
