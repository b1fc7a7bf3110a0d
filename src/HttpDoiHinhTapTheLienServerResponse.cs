/*
 * Response whose DanhSachDoiHinh list is not created by the constructor, so it stays null until
 * assigned.
 */
using System;
using System.Collections.Generic;

public class HTTPDoiHinhTapTheLienServerResponse
{
    public HTTPDoiHinhTapTheLienServerResponse()
    {
    }

    public HTTP_ERROR_CODE ErrorCode { get; set; }

    public String ErrorMsg { get; set; }

    public List<HTTPDoiHinhDoiThuResponse> DanhSachDoiHinh { get; set; }
}
