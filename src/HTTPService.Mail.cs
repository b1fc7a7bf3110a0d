/*
 * Models mail as data. HTTPMail holds an id, a MAIL_TYPE, a string Content, a MAIL_STATUS and a
 * RemoveTime. Separate content classes hold a message with a PhanThuong list, or an id and name
 * with optional Nd text. Two requests carry Aid and Token, one adding MailID. Nothing here
 * converts Content to or from the content classes.
 */
using System;
using System.Collections.Generic;

public class HTTPMailQuaTangContent
{
    /// <summary>
    /// Has no initializer, so Msg is null until set, while ListPT starts as an empty list.
    /// </summary>
    private string msg;
    private List<HTTPDanhSachPhanThuongResponse.PhanThuong> listPT = new List<HTTPDanhSachPhanThuongResponse.PhanThuong>();

    public HTTPMailQuaTangContent()
    {
    }

    public string Msg
    {
        get { return msg; }
        set { msg = value; }
    }

    public List<HTTPDanhSachPhanThuongResponse.PhanThuong> ListPT
    {
        get { return listPT; }
        set { listPT = value; }
    }
}

public class HTTPMailTinNhanContent
{
    public HTTPMailTinNhanContent()
    {
    }

    public int Id { get; set; }

    public string Ten { get; set; }

    public string Nd { get; set; }
}

public class HTTPMailInviteFriendContent
{
    public HTTPMailInviteFriendContent()
    {
    }

    public int Id { get; set; }

    public string Ten { get; set; }
}

public class HTTPMailConfirmedFriendContent
{
    public HTTPMailConfirmedFriendContent()
    {
    }

    public int Id { get; set; }

    public string Ten { get; set; }
}

public class HTTPMail
{
    private int id;
    private MAIL_TYPE type;
    private string content;
    private MAIL_STATUS status;
    private DateTime removeTime;

    public HTTPMail()
    {
    }

    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public MAIL_TYPE Type
    {
        get { return type; }
        set { type = value; }
    }

    public string Content
    {
        get { return content; }
        set { content = value; }
    }

    public MAIL_STATUS Status
    {
        get { return status; }
        set { status = value; }
    }

    public DateTime RemoveTime
    {
        get { return removeTime; }
        set { removeTime = value; }
    }

    /// <summary>
    /// Members take implicit values 0 to 3 in order, so an unset status is Unread (0). Inserting or
    /// reordering members changes the number of every later one.
    /// </summary>
    public enum MAIL_STATUS
    {
        Unread,
        Read,
        Empty,
        None,
    }

    /// <summary>
    /// Implicit values run from 0 for BiDoatTanChuong to 7 for AnHanhLuanKiemLienCum, so an unset
    /// type is BiDoatTanChuong. Adding members anywhere but the end shifts the existing numbers.
    /// </summary>
    public enum MAIL_TYPE
    {
        BiDoatTanChuong,
        AnHanhLuanKiem,
        QuaTang,
        TinNhan,
        TinNhanHeThong,
        InviteFriend,
        ConfirmedFriend,
        AnHanhLuanKiemLienCum,
    }
}

public class HTTPReadAllMailRequest
{
    private int aid;
    private string token = string.Empty;

    public HTTPReadAllMailRequest()
    {
    }

    public int Aid
    {
        get { return aid; }
        set { aid = value; }
    }

    public string Token
    {
        get { return token; }
        set { token = value; }
    }
}

public class HTTPUseMailRequest
{
    private int aid;
    private int mailID;
    private string token = string.Empty;

    public HTTPUseMailRequest()
    {
    }

    public int Aid
    {
        get { return aid; }
        set { aid = value; }
    }

    public string Token
    {
        get { return token; }
        set { token = value; }
    }

    public int MailID
    {
        get { return mailID; }
        set { mailID = value; }
    }
}
