/// <summary>
/// Holds a current EBatMon value, a second EBatMon value that starts at EBatMon.BM_KhaiMon, and a
/// KhaiMonState. Each sits behind a get/set property that stores whatever it is given, with no
/// checks.
/// </summary>
public class BatMonInfo
{
    /// <summary>
    /// Starts at the enum's zero value, unlike monKhai.
    /// </summary>
    private EBatMon danhHieuHienTai;
    private KhaiMonState khaiMonState;
    private EBatMon monKhai = EBatMon.BM_KhaiMon;

    public BatMonInfo()
    {
    }

    public EBatMon DanhHieuHienTai
    {
        get
        {
            return danhHieuHienTai;
        }
        set
        {
            danhHieuHienTai = value;
        }
    }

    public EBatMon MonKhai
    {
        get
        {
            return monKhai;
        }
        set
        {
            monKhai = value;
        }
    }

    public KhaiMonState KhaiMonState
    {
        get
        {
            return khaiMonState;
        }
        set
        {
            khaiMonState = value;
        }
    }
}
