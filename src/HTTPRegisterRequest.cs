/// <summary>
/// Registration request carrying only a username and a password.
/// </summary>
public class HTTPRegisterRequest
{
    public HTTPRegisterRequest()
    {
    }

    public string Username { get; set; }

    public string Password { get; set; }
}
