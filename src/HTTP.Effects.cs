/*
 * Applies set bonuses to a team. Each static method scans every NhanVat's equipped item of one
 * kind and records which of five types appear at rank 4 or above. When all five types are covered,
 * it adds 1 or 2 to the Level of every non-null DanhSachVoCong entry of every member. Both methods
 * change the team in place and keep no state between calls. The file also declares a
 * coroutine-shaped request callback and two plain data classes for a login response whose fields
 * start empty rather than null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class HTTP : MonoBehaviour
{
    /// <summary>
    /// Callback shape for a request handler: it receives the WWW object and returns an IEnumerator,
    /// so it can be run as a Unity coroutine.
    /// </summary>
    public delegate IEnumerator OnRequest(WWW www);

    public partial class HTTPUserInfo
    {
        /// <summary>
        /// Each of the five types gets a pair of flags: the co4 flag means some item of that type
        /// has rank exactly 4, and the other flag means some item has a rank above 4. Only presence
        /// matters, so several members holding the same type count once.
        /// </summary>
        public static void GetEffectFromNguHanhLongChau(List<NhanVat> team)
        {
            bool co4Kim = false;
            bool co4Moc = false;
            bool co4Thuy = false;
            bool co4Hoa = false;
            bool co4Tho = false;
            bool coKim = false;
            bool coMoc = false;
            bool coThuy = false;
            bool coHoa = false;
            bool coTho = false;
            foreach (NhanVat nv in team)
            {
                // Members with no LongChau, with a rank below 4, or whose CheckActive returns
                // false set no flag, but they still receive the bonus applied further down.
                if (nv.LongChau == null)
                {
                    continue;
                }
                if (nv.LongChau.Hang < 4)
                {
                    continue;
                }
                if(!nv.LongChau.CheckActive())
                {
                    continue;
                }
                // ELC_NONE sets the Kim flags, and each other listed enum value sets the flags
                // named after it; any value not listed sets nothing.
                if (nv.LongChau.LongChauType == LongChau.ELongChauType.ELC_NONE)
                {
                    if (nv.LongChau.Hang == 4)
                    {
                        co4Kim = true;
                    }
                    else
                    {
                        coKim = true;
                    }
                }
                else if (nv.LongChau.LongChauType == LongChau.ELongChauType.ELC_MOC)
                {
                    if (nv.LongChau.Hang == 4)
                    {
                        co4Moc = true;
                    }
                    else
                    {
                        coMoc = true;
                    }
                }
                else if (nv.LongChau.LongChauType == LongChau.ELongChauType.ELC_THUY)
                {
                    if (nv.LongChau.Hang == 4)
                    {
                        co4Thuy = true;
                    }
                    else
                    {
                        coThuy = true;
                    }
                }
                else if (nv.LongChau.LongChauType == LongChau.ELongChauType.ELC_HOA)
                {
                    if (nv.LongChau.Hang == 4)
                    {
                        co4Hoa = true;
                    }
                    else
                    {
                        coHoa = true;
                    }
                }
                else if (nv.LongChau.LongChauType == LongChau.ELongChauType.ELC_THO)
                {
                    if (nv.LongChau.Hang == 4)
                    {
                        co4Tho = true;
                    }
                    else
                    {
                        coTho = true;
                    }
                }
            }
            int countThan = 0;
            // The bonus of 2 needs all five types above rank 4. For example, five members holding
            // the five types at rank 5 give +2, but if one of them is rank 4 the check falls to
            // the else branch and gives +1.
            if (coKim && coMoc && coThuy && coHoa && coTho)
            {
                countThan = 2;
            }
            else
            {
                // Here a type counts at rank 4 or higher. If any of the five is missing from the
                // team, countThan stays 0 and nothing changes.
                if ((co4Kim || coKim) && (co4Moc || coMoc) && (co4Thuy || coThuy) && (co4Tho || coTho) && (co4Hoa || coHoa))
                {
                    countThan = 1;
                }
            }
            if (countThan > 0)
            {
                // Every member gets the bonus, including those that set no flag. Null slots are
                // skipped, but DanhSachVoCong itself is read without a null check.
                for (int i = 0; i < team.Count; i++)
                {
                    for (int j = 0; j < team[i].DanhSachVoCong.Length; j++)
                    {
                        if (team[i].DanhSachVoCong[j] == null)
                        {
                            continue;
                        }
                        team[i].DanhSachVoCong[j].Level += countThan;
                    }
                }
            }
        }
        /// <summary>
        /// Applies the same rule to AmKhi, except that no CheckActive test is made, so any AmKhi of
        /// rank 4 or more counts.
        /// </summary>
        public static void GetEffectFromNguHeAmKhi(List<NhanVat> team)
        {
            bool co4Loi = false;
            bool co4Moc = false;
            bool co4Phong = false;
            bool co4Hoa = false;
            bool co4Thuy = false;
            bool coLoi = false;
            bool coMoc = false;
            bool coPhong = false;
            bool coHoa = false;
            bool coThuy = false;
            foreach (NhanVat nv in team)
            {
                if (nv.AmKhi == null)
                {
                    continue;
                }
                if (nv.AmKhi.Hang < 4)
                {
                    continue;
                }
                // Flags are set from enum values as follows: EAK_NONE sets Loi, EAK_LOI sets Moc,
                // EAK_MOC sets Phong, EAK_HOA sets Hoa and EAK_THO sets Thuy.
                if (nv.AmKhi.AmKhiType == AmKhi.EAmKhiType.EAK_NONE)
                {
                    if (nv.AmKhi.Hang == 4)
                    {
                        co4Loi = true;
                    }
                    else
                    {
                        coLoi = true;
                    }
                }
                else if (nv.AmKhi.AmKhiType == AmKhi.EAmKhiType.EAK_LOI)
                {
                    if (nv.AmKhi.Hang == 4)
                    {
                        co4Moc = true;
                    }
                    else
                    {
                        coMoc = true;
                    }
                }
                else if (nv.AmKhi.AmKhiType == AmKhi.EAmKhiType.EAK_MOC)
                {
                    if (nv.AmKhi.Hang == 4)
                    {
                        co4Phong = true;
                    }
                    else
                    {
                        coPhong = true;
                    }
                }
                else if (nv.AmKhi.AmKhiType == AmKhi.EAmKhiType.EAK_HOA)
                {
                    if (nv.AmKhi.Hang == 4)
                    {
                        co4Hoa = true;
                    }
                    else
                    {
                        coHoa = true;
                    }
                }
                else if (nv.AmKhi.AmKhiType == AmKhi.EAmKhiType.EAK_THO)
                {
                    if (nv.AmKhi.Hang == 4)
                    {
                        co4Thuy = true;
                    }
                    else
                    {
                        coThuy = true;
                    }
                }
            }
            int countThan = 0;
            // For example, five AmKhi covering all five flag pairs at rank 5 add 2 levels, while a
            // mix of rank 4 and 5 that still covers all five adds 1.
            if (coLoi && coMoc && coPhong && coHoa && coThuy)
            {
                countThan = 2;
            }
            else
            {
                if ((co4Loi || coLoi) && (co4Moc || coMoc) && (co4Phong || coPhong) && (co4Hoa || coHoa) && (co4Thuy || coThuy))
                {
                    countThan = 1;
                }
            }
            if (countThan > 0)
            {
                // Levels are raised in place with +=, so repeated calls on the same team stack the
                // bonus.
                for (int i = 0; i < team.Count; i++)
                {
                    for (int j = 0; j < team[i].DanhSachVoCong.Length; j++)
                    {
                        if (team[i].DanhSachVoCong[j] == null)
                        {
                            continue;
                        }
                        team[i].DanhSachVoCong[j].Level += countThan;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds the user part of a login response; fields start as empty strings, so values left unset
    /// are never null.
    /// </summary>
    public class DranetecUserInfo
    {
        public string id = string.Empty;
        public string username = string.Empty;
        public string avatar = string.Empty;
    }
    /// <summary>
    /// user_info is created up front, so it can be read even when no user data was filled in.
    /// </summary>
    public class DranetecLoginResponse
    {
        public string status = string.Empty;
        public string type = string.Empty;
        public DranetecUserInfo user_info = new DranetecUserInfo();
        public string access_token = string.Empty;
        public string message = string.Empty;
    }
}
