/*
 * Holds three BCPlayerInfo lists and a BCQuanLenhInfo list, and converts to and from HTTPBTBCInfo,
 * whose entries use the short-named BCSortPlayerInfo and BCQLInfo. The nested BCSortPlayerInfo and
 * BCPlayerInfo each build from the other, copying only the id and the name, and each has a
 * CloneList helper for whole lists. A round trip through HTTPBTBCInfo therefore keeps PlayerAid
 * and PlayerName and nothing else from BCPlayerInfo.
 */
using System.Collections.Generic;
using System;

public class HTTPBoTranBangChienInfo
{
    List<BCQuanLenhInfo> listDongGopQuanLenh = new List<BCQuanLenhInfo>();
    List<BCPlayerInfo> listBoTranHang1 = new List<BCPlayerInfo>();
    List<BCPlayerInfo> listBoTranHang2 = new List<BCPlayerInfo>();
    List<BCPlayerInfo> listBoTranHang3 = new List<BCPlayerInfo>();

    public HTTPBoTranBangChienInfo()
    {

    }
    /// <summary>
    /// Copy constructor that creates new lists holding the same entry objects as info, so changing
    /// an entry's fields affects both instances.
    /// </summary>
    public HTTPBoTranBangChienInfo(HTTPBoTranBangChienInfo info)
    {
        ListBoTranHang1.AddRange(info.ListBoTranHang1.ToArray());
        ListBoTranHang2.AddRange(info.ListBoTranHang2.ToArray());
        ListBoTranHang3.AddRange(info.ListBoTranHang3.ToArray());
        ListDongGopQuanLenh.AddRange(info.ListDongGopQuanLenh.ToArray());

    }
    public HTTPBoTranBangChienInfo(HTTPBTBCInfo info)
    {
        // Walks to the longest of the four lists, and each branch adds only while i is within its
        // own list. With counts 2, 0, 4 and 1, i runs 0..3 and adds 2, 0, 4 and 1 entries.
        for (int i = 0; i < info.ListBoTranHang1.Count || i < info.ListBoTranHang2.Count || i < info.ListBoTranHang3.Count || i < info.ListDongGopQuanLenh.Count; i++)
        {
            if (i < info.ListBoTranHang1.Count)
            {
                // BCPlayerInfo(BCSortPlayerInfo) maps A to PlayerAid and N to PlayerName.
                ListBoTranHang1.Add(new BCPlayerInfo(info.ListBoTranHang1[i]));
            }
            if (i < info.ListBoTranHang2.Count)
            {
                ListBoTranHang2.Add(new BCPlayerInfo(info.ListBoTranHang2[i]));
            }
            if (i < info.ListBoTranHang3.Count)
            {
                ListBoTranHang3.Add(new BCPlayerInfo(info.ListBoTranHang3[i]));
            }
            if (i < info.ListDongGopQuanLenh.Count)
            {
                // Goes through the BCQuanLenhInfo(BCQLInfo) constructor below, which copies four
                // values.
                ListDongGopQuanLenh.Add(new BCQuanLenhInfo(info.ListDongGopQuanLenh[i]));
            }
        }
    }
    public List<BCQuanLenhInfo> ListDongGopQuanLenh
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

    public List<BCPlayerInfo> ListBoTranHang1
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
    public List<BCPlayerInfo> ListBoTranHang2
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
    public List<BCPlayerInfo> ListBoTranHang3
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


    /// <summary>
    /// Bảng MapPlayerDanhSachBoTranUser quân lệnh
    /// </summary>
    public class BCQuanLenhInfo
    {
        /// <summary>
        /// Defaults are an empty name and zero counts, so a new entry never reads a null Name.
        /// </summary>
        public BCQuanLenhInfo()
        {
            Name = string.Empty;
            Aid = 0;
            QuanLenh = 0;
            PhaQuanLenh = 0;


        }
        /// <summary>
        /// Note the mapping: clone.P goes to PhaQuanLenh and clone.Q goes to QuanLenh. A null clone
        /// throws on the first read.
        /// </summary>
        public BCQuanLenhInfo(BCQLInfo clone)
        {
            Name = clone.N;
            Aid = clone.A;
            PhaQuanLenh = clone.P;
            QuanLenh = clone.Q;
        }
        public string Name
        {
            get; set;
        }
        public int Aid
        {
            get; set;
        }
        public int QuanLenh
        {
            get; set;
        }
        public int PhaQuanLenh
        {
            get; set;
        }
    }
    //thông tin tên và id của từng người chơi(dùng để sắp xếp thứ tự bộ trận)
    public class BCSortPlayerInfo
    {
        /// <summary>
        /// Starts with id 0 and an empty name.
        /// </summary>
        public BCSortPlayerInfo()
        {
            A = 0;
            N = string.Empty;
        }
        /// <summary>
        /// Keeps only the id and the name; A receives PlayerAid and N receives PlayerName.
        /// </summary>
        public BCSortPlayerInfo(BCPlayerInfo clone)
        {
            A = clone.PlayerAid;
            N = clone.PlayerName;
        }
        //id
        public int A
        {
            get; set;
        }
        //tên
        public string N
        {
            get; set;
        }

        /// <summary>
        /// Returns an empty list, not null, when listClone is null. A null element inside the list
        /// still throws when the constructor reads its fields.
        /// </summary>
        public static List<BCSortPlayerInfo> CloneList(List<BCPlayerInfo> listClone)
        {
            List<BCSortPlayerInfo> clone = new List<BCSortPlayerInfo>();
            if (listClone != null)
            {
                for (int i = 0; i < listClone.Count; i++)
                {
                    clone.Add(new BCSortPlayerInfo(listClone[i]));
                }
            }
            return clone;
        }
    }

    //thông tin tên và id, và đội hình, level, bản đồ đang thi đấu
    public class BCPlayerInfo
    {
        public BCPlayerInfo()
        {
            PlayerAid = 0;
            PlayerName = string.Empty;
        }
        /// <summary>
        /// Inverse of BCSortPlayerInfo(BCPlayerInfo), so converting there and back gives the same
        /// PlayerAid and PlayerName.
        /// </summary>
        public BCPlayerInfo(BCSortPlayerInfo clone)
        {
            PlayerAid = clone.A;
            PlayerName = clone.N;
        }
        /// <summary>
        /// player id
        /// </summary>
        public int PlayerAid
        {
            get; set;
        }
        /// <summary>
        /// tên player
        /// </summary>
        public string PlayerName
        {
            get; set;
        }

        /// <summary>
        /// Same contract as BCSortPlayerInfo.CloneList: null input gives an empty list, and output
        /// order follows input order.
        /// </summary>
        public static List<BCPlayerInfo> CloneList(List<BCSortPlayerInfo> listClone)
        {
            List<BCPlayerInfo> clone = new List<BCPlayerInfo>();
            if (listClone != null)
            {
                for (int i = 0; i < listClone.Count; i++)
                {
                    clone.Add(new BCPlayerInfo(listClone[i]));
                }
            }
            return clone;
        }
    }
}
