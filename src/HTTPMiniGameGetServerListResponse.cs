/*
 * Response holding an error code and message, a DranetecId, a DisplayName and a list of server
 * entries, where each entry is an int ServerId with a ServerName. Every member is a get/set pair
 * over a private field. The strings and the list start empty, so reading them before any set gives
 * empty values rather than null.
 */
using System.Collections.Generic;
using UnityEngine;

public class HTTPMiniGameGetServerListResponse
{
    private HTTP_ERROR_CODE errCode;
    private string dranetecId = string.Empty;
    private string displayName = string.Empty;
    private string errMsg = string.Empty;
    /// <summary>
    /// The setter stores whatever list reference it is given, including null, and the getter
    /// returns that same reference.
    /// </summary>
    private List<server> listServer = new List<server>();

    public HTTPMiniGameGetServerListResponse()
    {
    }

    public string DisplayName
    {
        get
        {
            return displayName;
        }
        set
        {
            displayName = value;
        }
    }

    public string DranetecId
    {
        get
        {
            return dranetecId;
        }
        set
        {
            dranetecId = value;
        }
    }

    public HTTP_ERROR_CODE ErrCode
    {
        get
        {
            return errCode;
        }
        set
        {
            errCode = value;
        }
    }

    public string ErrMsg
    {
        get
        {
            return errMsg;
        }
        set
        {
            errMsg = value;
        }
    }

    public List<server> ListServer
    {
        get
        {
            return listServer;
        }
        set
        {
            listServer = value;
        }
    }

    public class server
    {
        /// <summary>
        /// Stays 0 when no id is set.
        /// </summary>
        private int serverId;
        private string serverName = string.Empty;

        public server()
        {
        }

        public int ServerId
        {
            get
            {
                return serverId;
            }
            set
            {
                serverId = value;
            }
        }

        public string ServerName
        {
            get
            {
                return serverName;
            }
            set
            {
                serverName = value;
            }
        }
    }
}
