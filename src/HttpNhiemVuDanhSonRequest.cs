/*
 * Request with the same members as HTTPDanhSonRequest plus NhiemVuIdx; both indexes are ints with
 * no range check.
 */
using System;

public class HTTPNhiemVuDanhSonRequest {
    public HTTPNhiemVuDanhSonRequest()
    {
    }


    public int Aid { get; set; }

    public String Token { get; set; }

    public int DanhSonIdx { get; set; }

    public int NhiemVuIdx { get; set; }
}
