/*
 * Request that carries the account, the token and a DoiHinh list of ints.
 */
using System.Collections.Generic;

public class HTTPHacMocNhaiDoiHinhRequest
{
    public int Aid { get; set; }
    public string Token { get; set; }
    public List<int> DoiHinh { get; set; }
}
