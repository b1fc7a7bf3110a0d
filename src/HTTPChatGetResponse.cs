/*
 * Holds the result of a chat fetch: one list of HTTPChatUnit entries plus an error code and
 * message. The list and the message start empty.
 */
using System.Collections.Generic;

public class HTTPChatGetResponse
{
    private HTTP_ERROR_CODE errorCode; //ma de bao loi

    /// <summary>
    /// The setter replaces the reference without copying, so a list passed in stays shared with the
    /// caller.
    /// </summary>
    private List<HTTPChatUnit> chatQuery = new List<HTTPChatUnit>();
    private string errorMsg = string.Empty; // message bao loi

    public HTTPChatGetResponse()
    {

    }
    #region
    public List<HTTPChatUnit> ChatQuery
    {
        set { this.chatQuery = value; }
        get { return this.chatQuery; }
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
