/*
 * Request with Aid, Token, TranDauID, ServerID and VongDauID auto-properties, with no checks or
 * defaults beyond the type defaults.
 */
using System;

public class HTTPGetInfoDatCuocRequest {

    public HTTPGetInfoDatCuocRequest()
    {
    }

    public int Aid { get; set; }

    public String Token { get; set; }

    public int TranDauID { get; set; }

    public int ServerID { get; set; }

    public int VongDauID { get; set; }
}
