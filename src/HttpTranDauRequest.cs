/*
 * Request with Aid, Token, ServerID and TranDauID auto-properties and no checks.
 */
using System;

public class HTTPTranDauRequest
{
    public HTTPTranDauRequest()
    {

    }

    public int Aid { get; set; }

    public String Token { get; set; }

    public int ServerID { get; set; }

    public int TranDauID { get; set; }
}
