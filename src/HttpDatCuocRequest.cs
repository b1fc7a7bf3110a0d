/*
 * Request carrying Aid, Token, ServerID, TranDauID and Cua as auto-properties; the ints default to
 * 0 and Token defaults to null.
 */
using System;

public class HTTPDatCuocRequest {
    public HTTPDatCuocRequest()
    {
    }

    public int Aid { get; set; }

    public String Token { get; set; }

    public int ServerID { get; set; }

    public int TranDauID { get; set; }

    public int Cua { get; set; }

}
