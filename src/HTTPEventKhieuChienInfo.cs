/*
 * Event entry with a CodeName and an end time, ThoiGianKetThuc.
 */
using System;

public class HTTPEventKhieuChienInfo
{
    public HTTPEventKhieuChienInfo()
    {
        
    }
    
    public string CodeName { get; set; }
    public DateTime ThoiGianKetThuc { get; set; }
}
