/*
 * Holds one chat entry, as carried in the chat response lists: index, content, sender aid, vip,
 * display name and send time. Each value is a private field behind a get/set property, and the
 * strings start empty instead of null.
 */
using System;

public class HTTPChatUnit
{
    private int index;
    private string content = string.Empty;//noi dung chat
    private int aid;
    private int vip;
    private string displayName = string.Empty;//Xung hieu thi vp cua ng choi
    /// <summary>
    /// SendTime is kept as a string, so nothing here parses it or converts it to another time zone.
    /// </summary>
    private string sendTime = string.Empty;

    public HTTPChatUnit()
    {
        
    }
    #region
    public int Index
    {
        set { this.index = value; }
        get { return this.index; }
    }
    public string Content
    {
        set { this.content = value; }
        get { return this.content; }
    }
    public int Aid
    {
        set { this.aid = value; }
        get { return this.aid; }
    }
    public int Vip
    {
        set { this.vip = value; }
        get { return this.vip; }
    }
    public string DisplayName
    {
        set { this.displayName = value; }
        get { return this.displayName; }
    }
    public string SendTime
    {
        set { this.sendTime = value; }
        get { return this.sendTime; }
    }
    #endregion
}
