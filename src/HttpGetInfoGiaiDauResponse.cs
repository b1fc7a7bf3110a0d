/*
 * Request and response types for one lookup, together with the nested data the response holds. The
 * response has two parts, GiaiCaNhan and GiaiTapThe. Each part holds two strings and a
 * ListVongDau, and each entry of that list holds a ListTranDau of pairings, each ending in a
 * KetQuaTranDauLienServer Status. Every list is created empty at construction. GiaiCaNhan and
 * GiaiTapThe, however, are auto-properties that start null, so a reader must check them before
 * walking down.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Request carrying Aid, Token and ServerID, declared beside the response types it pairs with.
/// </summary>
public class HTTPGetInfoGiaiDauRequest
{
    public HTTPGetInfoGiaiDauRequest()
    {
    }

    public int Aid { get; set; }

    public String Token { get; set; }

    public int ServerID { get; set; }
}

public class HTTPGetInfoGiaiDauResponse
{
    public HTTPGetInfoGiaiDauResponse()
    {

    }

    public HTTP_ERROR_CODE ErrorCode { get; set; }

    public String ErrorMsg { get; set; }

    public HTTPGiaiDauCaNhanInfo GiaiCaNhan { get; set; }

    public HTTPGiaiDauTapTheInfo GiaiTapThe { get; set; }
}

public class HTTPGiaiDauCaNhanInfo
{
    public HTTPGiaiDauCaNhanInfo() { }

    public String ThongTinTiepTheo { get; set; }

    public String TheLe { get; set; }

    /// <summary>
    /// ListVongDau starts as an empty list, so entries can be added without creating it first; the
    /// setter still accepts null.
    /// </summary>
    private List<HTTPVongDauCaNhan> listVongDau = new List<HTTPVongDauCaNhan>();
    public List<HTTPVongDauCaNhan> ListVongDau
    {
        get { return listVongDau; }
        set { listVongDau = value; }
    }
}

public class HTTPVongDauCaNhan
{
    public HTTPVongDauCaNhan() { }

    private List<HTTPTranDauCaNhan> listTranDau = new List<HTTPTranDauCaNhan>();
    public List<HTTPTranDauCaNhan> ListTranDau
    {
        get { return listTranDau; }
        set { listTranDau = value; }
    }
}

/// <summary>
/// Each entry pairs two sides, player1 and player2, each given as a name, an AID and a server
/// number, and Status holds the KetQuaTranDauLienServer value.
/// </summary>
public class HTTPTranDauCaNhan
{
    public HTTPTranDauCaNhan() { }

    public int ID { get; set; }

    public String player1Name { get; set; }

    public int player1AID { get; set; }

    public int player1Server { get; set; }

    public String player2Name { get; set; }

    public int player2AID { get; set; }

    public int player2Server { get; set; }

    public KetQuaTranDauLienServer Status { get; set; }
}

public class HTTPGiaiDauTapTheInfo
{
    public HTTPGiaiDauTapTheInfo() { }

    public String ThongTinTiepTheo { get; set; }

    public String TheLe { get; set; }

    /// <summary>
    /// Like the HTTPGiaiDauCaNhanInfo list, this starts empty and can be replaced through the
    /// setter.
    /// </summary>
    private List<HTTPVongDauTapThe> listVongDau = new List<HTTPVongDauTapThe>();
    public List<HTTPVongDauTapThe> ListVongDau
    {
        get { return listVongDau; }
        set { listVongDau = value; }
    }
}

public class HTTPVongDauTapThe
{
    public HTTPVongDauTapThe() { }

    private List<HTTPTranDauTapThe> listTranDau = new List<HTTPTranDauTapThe>();
    public List<HTTPTranDauTapThe> ListTranDau
    {
        get { return listTranDau; }
        set { listTranDau = value; }
    }
}

/// <summary>
/// Entries here pair two servers instead of two players: Server1 and Server2 ids with their names,
/// and the same Status type as HTTPTranDauCaNhan.
/// </summary>
public class HTTPTranDauTapThe
{
    public HTTPTranDauTapThe() { }

    public int ID { get; set; }

    public int Server1 { get; set; }

    public String Server1Name { get; set; }

    public int Server2 { get; set; }

    public String Server2Name { get; set; }

    public KetQuaTranDauLienServer Status { get; set; }
}
