/*
 * Timing and reward data for the three NhatTamNhiDung rounds: a start time plus a seconds value
 * and a reward for each round.
 */
using System;

public class HTTPEventNhatTamNhiDung
{
    public HTTPEventNhatTamNhiDung()
    {
        
    }
    
    public DateTime ThoiGian { get; set; }
    /// <summary>
    /// These are integer second counts, one for each of rounds 1 to 3.
    /// </summary>
    public int SoGiayLuot1 { get; set; }
    public int SoGiayLuot2 { get; set; }
    public int SoGiayLuot3 { get; set; }
    public HTTPDanhSachPhanThuongResponse.PhanThuong PhanThuongLuot1 { get; set; }
    public HTTPDanhSachPhanThuongResponse.PhanThuong PhanThuongLuot2 { get; set; }
    public HTTPDanhSachPhanThuongResponse.PhanThuong PhanThuongLuot3 { get; set; }
}
