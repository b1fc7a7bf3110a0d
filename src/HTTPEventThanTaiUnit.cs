/*
 * Holds one row of the ThanTai event list: an index, two int amounts named Vang_ban_dau and
 * Vang_duoc_thuong, and a display name. The ints start at zero and the name starts as an empty
 * string.
 */
using System;

public class HTTPEventThanTaiUnit
{
    private int index;
    private int vang_ban_dau;
    private int vang_duoc_thuong;
    private string displayName = string.Empty;//Xung hieu thi vp cua ng choi

    public HTTPEventThanTaiUnit()
    {

    }
    #region
    public int Index
    {
        set { this.index = value; }
        get { return this.index; }
    }
    public int Vang_ban_dau
    {
        set { this.vang_ban_dau = value; }
        get { return this.vang_ban_dau; }
    }
    public int Vang_duoc_thuong
    {
        set { this.vang_duoc_thuong = value; }
        get { return this.vang_duoc_thuong; }
    }
    public string DisplayName
    {
        set { this.displayName = value; }
        get { return this.displayName; }
    }
    #endregion
}
