/*
 * Holds three BCSortPlayerInfo lists and a BCQLInfo list, in the compact form that mirrors
 * HTTPBoTranBangChienInfo. One constructor copies another instance of this class. The other
 * converts an HTTPBoTranBangChienInfo entry by entry, and HTTPBoTranBangChienInfo has a matching
 * constructor that converts back. Every list starts empty rather than null, so the Add calls in
 * the constructors work on a fresh instance.
 */
using System.Collections.Generic;
using System;
public class HTTPBTBCInfo
{
    List<BCQLInfo> listDongGopQuanLenh = new List<BCQLInfo>();
    List<HTTPBoTranBangChienInfo.BCSortPlayerInfo> listBoTranHang1 = new List<HTTPBoTranBangChienInfo.BCSortPlayerInfo>();
    List<HTTPBoTranBangChienInfo.BCSortPlayerInfo> listBoTranHang2 = new List<HTTPBoTranBangChienInfo.BCSortPlayerInfo>();
    List<HTTPBoTranBangChienInfo.BCSortPlayerInfo> listBoTranHang3 = new List<HTTPBoTranBangChienInfo.BCSortPlayerInfo>();

    public HTTPBTBCInfo()
    {

    }
    /// <summary>
    /// Fills this instance's own new lists from info's lists, but the BCSortPlayerInfo entries are
    /// the same objects as in info, so editing an entry through either instance shows in both. A
    /// null info throws NullReferenceException on the first property read.
    /// </summary>
    public HTTPBTBCInfo(HTTPBTBCInfo info)
    {
        ListBoTranHang1.AddRange(info.ListBoTranHang1.ToArray());
        ListBoTranHang2.AddRange(info.ListBoTranHang2.ToArray());
        ListBoTranHang3.AddRange(info.ListBoTranHang3.ToArray());
        ListDongGopQuanLenh.AddRange(info.ListDongGopQuanLenh.ToArray());

    }
    public HTTPBTBCInfo(HTTPBoTranBangChienInfo info)
    {
        // Runs up to the length of the longest of the four lists, and each branch adds only while
        // i is in range for its own list. For counts 3, 1, 0 and 2 the loop runs i = 0..2 and adds
        // 3, 1, 0 and 2 entries.
        for (int i = 0; i < info.ListBoTranHang1.Count || i < info.ListBoTranHang2.Count || i < info.ListBoTranHang3.Count || i < info.ListDongGopQuanLenh.Count; i++)
        {
            if (i < info.ListBoTranHang1.Count)
            {
                // The BCSortPlayerInfo(BCPlayerInfo) constructor keeps only PlayerAid, as A, and
                // PlayerName, as N.
                ListBoTranHang1.Add(new HTTPBoTranBangChienInfo.BCSortPlayerInfo(info.ListBoTranHang1[i]));
            }
            if (i < info.ListBoTranHang2.Count)
            {
                ListBoTranHang2.Add(new HTTPBoTranBangChienInfo.BCSortPlayerInfo(info.ListBoTranHang2[i]));
            }
            if (i < info.ListBoTranHang3.Count)
            {
                ListBoTranHang3.Add(new HTTPBoTranBangChienInfo.BCSortPlayerInfo(info.ListBoTranHang3[i]));
            }
            if (i < info.ListDongGopQuanLenh.Count)
            {
                // Each entry is rebuilt from a BCQuanLenhInfo rather than shared with info.
                ListDongGopQuanLenh.Add(new BCQLInfo(info.ListDongGopQuanLenh[i]));
            }
        }
    }
    public List<BCQLInfo> ListDongGopQuanLenh
    {
        get
        {
            return listDongGopQuanLenh;
        }
        set
        {
            listDongGopQuanLenh = value;
        }
    }

    public List<HTTPBoTranBangChienInfo.BCSortPlayerInfo> ListBoTranHang1
    {
        get
        {
            return listBoTranHang1;
        }
        set
        {
            listBoTranHang1 = value;
        }
    }
    public List<HTTPBoTranBangChienInfo.BCSortPlayerInfo> ListBoTranHang2
    {
        get
        {
            return listBoTranHang2;
        }
        set
        {
            listBoTranHang2 = value;
        }
    }
    public List<HTTPBoTranBangChienInfo.BCSortPlayerInfo> ListBoTranHang3
    {
        get
        {
            return listBoTranHang3;
        }
        set
        {
            listBoTranHang3 = value;
        }
    }
}
