/*
 * Request carrying only Aid and Token as auto-properties, with no defaults set.
 */
using System;

public class HTTPDongNhanRequest {
    public HTTPDongNhanRequest()
    {
    }

    public int Aid { get; set; }

    public String Token { get; set; }
}
