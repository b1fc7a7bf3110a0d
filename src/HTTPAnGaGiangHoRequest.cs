/// <summary>
/// Request carrying an AId, a Token and a GiangHoIdx as plain auto-properties with no validation.
/// </summary>
public class HTTPAnGaGiangHoRequest
{

    public HTTPAnGaGiangHoRequest()
    {
    }

    public int AId { get; set; }

    public string Token { get; set; }

    public int GiangHoIdx { get; set; }
}
