/*
 * Request naming Aid, Token and DanhSonIdx as auto-properties with no checks.
 */
using System;

public class HTTPDanhSonRequest {
    public HTTPDanhSonRequest()
    {
    }

    public int Aid { get; set; }

    public String Token { get; set; }

    public int DanhSonIdx { get; set; }
}
