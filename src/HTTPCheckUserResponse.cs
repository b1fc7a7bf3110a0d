/*
 * Holds the result of a user check: error code and message, account aid, server id, a list of
 * login messages, EventAnGaLuotCount, and full user info of type HTTPGetUserInfoResponse. A nested
 * ServerInfo type holds a system message.
 */
using System.Collections.Generic;

public class HTTPCheckUserResponse
{
    private HTTP_ERROR_CODE errorCode;
    private int aid;

    private string errorMsg = string.Empty;
    private int serverID;

    private List<string> loginMessage = new List<string>();
    /// <summary>
    /// This starts at 10 rather than zero, so a response that never sets it still reports 10.
    /// </summary>
    private int eventAnGaLuotCount = 10;
    private ServerInfo servers = new ServerInfo();

    public HTTPCheckUserResponse()
    {

    }
    public List<string> LoginMessage
    {
        get { return loginMessage; }
        set { loginMessage = value; }
    }
    public int EventAnGaLuotCount
    {
        set { this.eventAnGaLuotCount = value; }
        get { return this.eventAnGaLuotCount; }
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

    public int Aid
    {
        set { this.aid = value; }
        get { return this.aid; }
    }

    /// <summary>
    /// This auto-property has no initializer, so it stays null until assigned.
    /// </summary>
    public HTTPGetUserInfoResponse UserInfo
    {
        get;
        set;
    }
    /// <summary>
    /// The nested type holds only SystemMessage, which starts as an empty string.
    /// </summary>
    public class ServerInfo
    {
        private string systemMessage = string.Empty;
        public ServerInfo()
        {

        }

        public string SystemMessage
        {
            set { this.systemMessage = value; }
            get { return this.systemMessage; }
        }
    }

    public int ServerID
    {
        set { this.serverID = value; }
        get { return this.serverID; }
    }
}
