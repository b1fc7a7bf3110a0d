public class ChiSoBuffDanhHieu
{
    public ChiSoBuffDanhHieu()
    {
        ChiSoBuffCong = 0;
        ChiSoBuffThu = 0;
        ChiSoBuffNoi = 0;
        ChiSoBuffMau = 0;
        
    }
    /// <summary>
    /// chi số bonus+ đòn đánh
    /// </summary>
    public float ChiSoBuffCong { get; set; }
    /// <summary>
    /// chi số buff phòng thủ
    /// </summary>
    public float ChiSoBuffThu { get; set; }
    /// <summary>
    /// chi số bonus+ nội công
    /// </summary>
    public float ChiSoBuffNoi { get; set; }
    /// <summary>
    /// chi số bonus+ máu
    /// </summary>
    public float ChiSoBuffMau { get; set; }
}
