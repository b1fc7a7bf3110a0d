/*
 * Request carrying only Aid and Token; Token is null until set.
 */
using System;

public class HTTPDanhNhanhDanhSonRequest {
    public HTTPDanhNhanhDanhSonRequest()
    {
    }

    public int Aid { get; set; }

    public String Token { get; set; }
}
