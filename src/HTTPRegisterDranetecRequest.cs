/// <summary>
/// Registration request carrying a username, a password and an integer Version.
/// </summary>
public class HTTPRegisterDranetecRequest
{
    public HTTPRegisterDranetecRequest()
    {
    }

    public string Username { get; set; }

    public string Password { get; set; }

    public int Version { get; set; }
}
