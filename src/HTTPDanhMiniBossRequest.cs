/*
 * Request payload of three settable values: Aid, Token and GotHitId.
 */
using UnityEngine;

public class HTTPDanhMiniBossRequest
{
    public HTTPDanhMiniBossRequest()
    {
    }
    public int Aid { get; set; }
    public string Token { get; set; }
    public int GotHitId { get; set; }
}
