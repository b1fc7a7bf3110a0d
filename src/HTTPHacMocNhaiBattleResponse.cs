/*
 * Reply that returns a list of HacMocNhai battle entries plus an error code and message. Its
 * nested entry type is also used for HacMocNhaiLienMinhDoc.Battle.
 */
using System.Collections.Generic;

public class HTTPHacMocNhaiBattleResponse
{
    public HTTPHacMocNhaiBattleResponse()
    {

    }

    private HTTP_ERROR_CODE errorCode;
    private string errorMsg = string.Empty;

    public List<HTTPHacMocNhaiBattle> BattleHistory { get; set; }
    public HTTP_ERROR_CODE ErrorCode
    {
        get { return errorCode; }
        set { errorCode = value; }
    }

    public string ErrorMsg
    {
        get { return errorMsg; }
        set { errorMsg = value; }
    }

    /// <summary>
    /// One battle entry: the KetQua result object, a name, the wave reached and the HacMocLenh
    /// spent.
    /// </summary>
    public class HTTPHacMocNhaiBattle
    {
        public HTTPHacMocNhaiBattle()
        {
            
        }
        
        public HacMocNhaiBattle KetQua { get; set; }
        public string Name { get; set; }
        public int Wave { get; set; }
        public int HacMocLenhUsed { get; set; }
    }
}
