/*
 * Response pairing two servers, each given by id, name and a KhiThe int, with a ListKetQua of
 * CapDauTapThe entries, the error fields, and DoiThang, VongDau and CumServer.
 */
using System;
using System.Collections.Generic;

public class HTTPTranDauTapTheResponse
{
    public HTTPTranDauTapTheResponse()
    {
    }

    public HTTP_ERROR_CODE ErrorCode { get; set; }

    public String ErrorMsg { get; set; }

    public int TranDauID { get; set; }

    /// <summary>
    /// ListKetQua is not created by the constructor, so it stays null until assigned.
    /// </summary>
    public List<CapDauTapThe> ListKetQua { get; set; }

    public int Server1ID { get; set; }

    public int Server2ID { get; set; }

    public String Server1Name { get; set; }

    public String Server2Name { get; set; }

    public int Server1KhiThe { get; set; }

    public int Server2KhiThe { get; set; }

    public int DoiThang { get; set; }

    public int VongDau { get; set; }

    public int CumServer { get; set; }
}
