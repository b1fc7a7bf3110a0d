/*
 * Carries login data in two classes. HTTPLoginRequest holds User, Pass, AccessToken, Platform and
 * a Version number. HTTPLoginResponse returns an error code and message, a token, a user id, a
 * list of ints, a list of nested ServerInfo entries and four URL strings. Properties only store
 * and return their fields. Every field-backed string and list starts as an empty value, so a new
 * object reads as empty rather than null; LoginCfg is the exception.
 */
using System.Collections.Generic;

public class HTTPLoginRequest
{
    /// <summary>
    /// Defaults to 0 until set, and no code here reads or compares it.
    /// </summary>
    private int version;
    private string user = string.Empty;
    private string pass = string.Empty;
    private string accessToken = string.Empty;
    private string platform = string.Empty;

    public HTTPLoginRequest()
    {
    }

    public string User
    {
        get { return user; }
        set { user = value; }
    }

    public string Pass
    {
        get { return pass; }
        set { pass = value; }
    }

    public string AccessToken
    {
        get { return accessToken; }
        set { accessToken = value; }
    }

    public string Platform
    {
        get { return platform; }
        set { platform = value; }
    }

    public int Version
    {
        get { return version; }
        set { version = value; }
    }
}

public class HTTPLoginResponse
{
    private HTTP_ERROR_CODE errorCode;
    /// <summary>
    /// Both lists are created up front, so ListUserServer and Servers can be enumerated on a new
    /// response, but a setter given null replaces them with null.
    /// </summary>
    private List<int> listUserServer = new List<int>();
    private string token = string.Empty;
    private string userId = string.Empty;
    private string dranetecToken = string.Empty;
    private List<ServerInfo> servers = new List<ServerInfo>();
    private string errorMsg = string.Empty;
    private string urlUpdateAndroid = string.Empty;
    private string urlIphoneAppstore = string.Empty;
    private string urlIphoneJb = string.Empty;
    private string urlWPJb = string.Empty;

    public HTTPLoginResponse()
    {
    }

    public List<int> ListUserServer
    {
        get { return listUserServer; }
        set { listUserServer = value; }
    }

    /// <summary>
    /// This auto-property has no initializer, so it holds its type's default (null for a class)
    /// until assigned, unlike the field-backed members around it.
    /// </summary>
    public OtherCfg.LoginConfig LoginCfg { get; set; }

    public string UrlUpdateAndroid
    {
        get { return urlUpdateAndroid; }
        set { urlUpdateAndroid = value; }
    }

    public string UrlIphoneAppstore
    {
        get { return urlIphoneAppstore; }
        set { urlIphoneAppstore = value; }
    }

    public string UrlIphoneJb
    {
        get { return urlIphoneJb; }
        set { urlIphoneJb = value; }
    }

    public string UrlWPJb
    {
        get { return urlWPJb; }
        set { urlWPJb = value; }
    }

    public HTTP_ERROR_CODE ErrorCode
    {
        get { return errorCode; }
        set { errorCode = value; }
    }

    public string Token
    {
        get { return token; }
        set { token = value; }
    }

    public string UserId
    {
        get { return userId; }
        set { userId = value; }
    }

    public string DranetecToken
    {
        get { return dranetecToken; }
        set { dranetecToken = value; }
    }

    public List<ServerInfo> Servers
    {
        get { return servers; }
        set { servers = value; }
    }

    public string ErrorMsg
    {
        get { return errorMsg; }
        set { errorMsg = value; }
    }

    /// <summary>
    /// Nested, so its full name is HTTPLoginResponse.ServerInfo. ServerID defaults to 0 and its
    /// three strings default to empty.
    /// </summary>
    public class ServerInfo
    {
        private int serverID;
        private string name = string.Empty;
        private string url = string.Empty;
        private string status = string.Empty;

        public ServerInfo()
        {
        }

        public int ServerID
        {
            get { return serverID; }
            set { serverID = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public string Status
        {
            get { return status; }
            set { status = value; }
        }
    }
}
