/*
 * Request with Aid and Token plus TargetAID and ServerID, all auto-properties with no checks.
 */
using System;

public class HTTPDoiHinhAccountLienServerRequest
{
    public HTTPDoiHinhAccountLienServerRequest()
    {
    }

    public int Aid { get; set; }

    public String Token { get; set; }

    public int TargetAID { get; set; }

    public int ServerID { get; set; }
}
