/*
 * Response with only an HTTP_ERROR_CODE, an ErrMsg and a DisplayName, each a get/set pair over a
 * private field; both strings start empty, not null, and the code starts at its enum's zero value.
 */
using UnityEngine;

public class HTTPMiniGameGiftResponse
{
    private HTTP_ERROR_CODE errCode;
    private string errMsg = string.Empty;
    private string displayName = string.Empty;

    public HTTPMiniGameGiftResponse()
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
}
