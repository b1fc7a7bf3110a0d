/*
 * Response returning a Cua value alongside TranDauID, VongDauID and the error fields.
 */
using System;

public class HTTPGetInfoDatCuocResponse{

    public HTTPGetInfoDatCuocResponse()
    {

    }

    /// <summary>
    /// Cua uses a backing field set to 0, the same value an auto-property would start with.
    /// </summary>
    private int cua = 0;
    public int Cua
    {
        get { return cua; }
        set { cua = value; }
    }

    public int TranDauID { get; set; }

    public int VongDauID { get; set; }

    public HTTP_ERROR_CODE ErrorCode { get; set; }

    public String ErrorMsg { get; set; }
}
