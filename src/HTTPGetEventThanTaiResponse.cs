/*
 * Holds the ThanTai event result: a list of HTTPEventThanTaiUnit rows plus an error code and
 * message.
 */
using System.Collections.Generic;

public class HTTPGetEventThanTaiResponse
{
    private HTTP_ERROR_CODE errorCode; //ma de bao loi
    /// <summary>
    /// The list starts empty, and the setter stores the given reference as is.
    /// </summary>
    private List<HTTPEventThanTaiUnit> thanTaiQuery = new List<HTTPEventThanTaiUnit>();
    private HTTPEventThanTaiUnit abc = new HTTPEventThanTaiUnit();
    private string errorMsg = string.Empty; // message bao loi
    public HTTPGetEventThanTaiResponse()
    {

    }

    #region
    public List<HTTPEventThanTaiUnit> ThanTaiQuery
    {
        set { this.thanTaiQuery = value; }
        get { return this.thanTaiQuery; }
    }
    public HTTP_ERROR_CODE ErrorCode
    {
        set { this.errorCode = value; }
        get { return this.errorCode; }
    }
    
    public string ErrorMsg
    {
        set { this.errorMsg = value; }
        get { return this.errorMsg; }
    }
    #endregion
}
