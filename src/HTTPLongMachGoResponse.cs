using System.Collections.Generic;

/// <summary>
/// A throw on the Long Mach board: each step's board state and reward, and the user data after it.
/// </summary>
public class HTTPLongMachGoResponse
{
    public HTTPLongMachGoResponse()
    {
    }

    public List<HTTPLongMachGoInfo> GoInfo { get; set; }

    public HTTPGetUserInfoResponse UpdateUserInfo { get; set; }

    public HTTP_ERROR_CODE ErrorCode { get; set; }

    public string ErrorMsg { get; set; }
}
