/*
 * Carries one response made of an HTTP_ERROR_CODE, a message string and a list of HTTPBXHEvent
 * rows, where each row holds a ServerName, a DranetecId, a TenNv string and an int SoLuong. Every
 * member is a get/set pair over a private field. The strings and the list start empty, so a new
 * object has no nulls until a setter is given null.
 */
using System.Collections.Generic;
using UnityEngine;

public class HTTPBXHEventResponse
{
    private HTTP_ERROR_CODE errCode;
    private string errMsg = string.Empty;
    /// <summary>
    /// The BXH setter stores the given list reference as is, so any earlier list held by a caller
    /// is no longer the one returned.
    /// </summary>
    private List<HTTPBXHEvent> bXH = new List<HTTPBXHEvent>();

    public HTTPBXHEventResponse()
    {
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

    public List<HTTPBXHEvent> BXH
    {
        get
        {
            return bXH;
        }
        set
        {
            bXH = value;
        }
    }

    public class HTTPBXHEvent
    {
        /// <summary>
        /// Stays 0 when a row is built without a value.
        /// </summary>
        private int soLuong;
        private string serverName = string.Empty;
        private string dranetecId = string.Empty;
        private string tenNv = string.Empty;

        public HTTPBXHEvent()
        {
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

        public string TenNv
        {
            get
            {
                return tenNv;
            }
            set
            {
                tenNv = value;
            }
        }

        public int SoLuong
        {
            get
            {
                return soLuong;
            }
            set
            {
                soLuong = value;
            }
        }
    }
}
