/*
 * Holds the result of a chat fetch that returns two separate HTTPChatUnit lists, ChatQuery and
 * ChatLienMinhQuery, plus an error code and message. Both lists start empty, so callers can
 * iterate them without a null check unless a setter stores null.
 */
using System.Collections.Generic;

public class HTTPChatGetLienMinhResponse
{
    /// <summary>
    /// Until it is assigned, this holds the enum's zero-valued default.
    /// </summary>
    private HTTP_ERROR_CODE errorCode; //ma de bao loi
    private List<HTTPChatUnit> chatQuery = new List<HTTPChatUnit>();
    /// <summary>
    /// This is a separate list instance from chatQuery, so adding to one never shows up in the
    /// other.
    /// </summary>
    private List<HTTPChatUnit> chatLienMinhQuery = new List<HTTPChatUnit>();
    private string errorMsg = string.Empty; // message bao loi
    
    public HTTPChatGetLienMinhResponse()
    {

    }

    #region

    public List<HTTPChatUnit> ChatQuery
    {
        set { this.chatQuery = value; }
        get { return this.chatQuery; }
    }
    public List<HTTPChatUnit> ChatLienMinhQuery
    {
        set { this.chatLienMinhQuery = value; }
        get { return this.chatLienMinhQuery; }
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
