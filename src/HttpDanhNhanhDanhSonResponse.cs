/*
 * Response with a public DSPT field created up front, plus ErrorCode and ErrorMsg auto-properties;
 * ErrorMsg starts null.
 */
using System;

public class HTTPDanhNhanhDanhSonResponse {
    public HTTPDanhSachPhanThuongResponse DSPT = new HTTPDanhSachPhanThuongResponse();
    public HTTPDanhNhanhDanhSonResponse()
    {
    }

    public HTTP_ERROR_CODE ErrorCode { get; set; }

    public String ErrorMsg { get; set; }
}
