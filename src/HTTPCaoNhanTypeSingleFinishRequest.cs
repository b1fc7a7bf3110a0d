/*
 * Request carrying Aid, Token, a DeTuID and a list of CaoNhanDataRequest entries, each pairing a
 * CaoNhanIdx with an HTTPCaoNhanData.
 */
using System.Collections.Generic;

public class HTTPCaoNhanTypeSingleFinishRequest
{
   
    private int aid;

    private string token = string.Empty;

    /// <summary>
    /// Starts as an empty list rather than null, so callers can add entries straight away.
    /// </summary>
    private List<CaoNhanDataRequest> listCaoNhanData = new List<CaoNhanDataRequest>();

    /// <summary>
    /// Stays at -1 until a caller assigns it.
    /// </summary>
    private int deTuID = -1;

    public HTTPCaoNhanTypeSingleFinishRequest()
    {

    }

    public int Aid
    {
        get
        {
            return aid;
        }

        set
        {
            aid = value;
        }
    }

    public string Token
    {
        get
        {
            return token;
        }

        set
        {
            token = value;
        }
    }

    public List<CaoNhanDataRequest> ListCaoNhanData
    {
        get
        {
            return listCaoNhanData;
        }

        set
        {
            listCaoNhanData = value;
        }
    }

    public int DeTuID
    {
        get
        {
            return deTuID;
        }

        set
        {
            deTuID = value;
        }
    }

   public class CaoNhanDataRequest
    {
        public int CaoNhanIdx;

        /// <summary>
        /// Each entry starts with its own new HTTPCaoNhanData, whose A reads 1 by default.
        /// </summary>
        public HTTPCaoNhanData CaoNhanData = new HTTPCaoNhanData();
    }
}
