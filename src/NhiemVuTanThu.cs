/// <summary>
/// Two records, each exposing two settable byte properties: S and T, and R and O.
/// </summary>
public class HTTPNhiemVuGiangHoRecord
{
    public HTTPNhiemVuGiangHoRecord()
    {
    }

    public byte S { get; set; }

    public byte T { get; set; }
}

public class HTTPNhiemVuDanhSonRecord
{
    public HTTPNhiemVuDanhSonRecord()
    {
    }

    public byte R { get; set; }

    public byte O { get; set; }
}
