/// <summary>
/// Response container that pairs an HTTP_ERROR_CODE and message with an HTTPMeCungInfo and an
/// HTTPGetUserInfoResponse. MeCungInfo starts as a new instance built by the parameterless
/// constructor and so carries its defaults, while UserInfo starts null.
/// </summary>
public class HTTPMeCungInfoResponse
{
    private HTTP_ERROR_CODE errorCode;
    private string errorMsg = string.Empty;
    private HTTPMeCungInfo meCungInfo = new HTTPMeCungInfo();
    private HTTPGetUserInfoResponse userInfo;

    public HTTPMeCungInfoResponse()
    {
    }

    public HTTP_ERROR_CODE ErrorCode
    {
        get
        {
            return this.errorCode;
        }

        set
        {
            this.errorCode = value;
        }
    }

    public string ErrorMsg
    {
        get
        {
            return this.errorMsg;
        }

        set
        {
            this.errorMsg = value;
        }
    }

    public HTTPMeCungInfo MeCungInfo
    {
        get
        {
            return this.meCungInfo;
        }

        set
        {
            this.meCungInfo = value;
        }
    }

    public HTTPGetUserInfoResponse UserInfo
    {
        get
        {
            return userInfo;
        }
        set
        {
            userInfo = value;
        }
    }
}
