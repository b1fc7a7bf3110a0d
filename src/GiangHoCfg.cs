/*
 * One stage of Giang Ho (the list's order is the stages' order): its name and the talk shown
 * before it, line by line.
 */
using System.Collections.Generic;

public class GiangHoCfg
{
    public GiangHoCfg() { }

    public string TenHienThi = string.Empty;
    public List<HoiThoai> HoiThoaiList = new List<HoiThoai>();

    /// <summary>
    /// The name must be non-empty and the talk must have lines, each with text.
    /// </summary>
    public bool IsValid()
    {
        if (TenHienThi.Length == 0 || HoiThoaiList.Count == 0)
        {
            return false;
        }
        foreach (HoiThoai line in HoiThoaiList)
        {
            if (string.IsNullOrEmpty(line.NoiDung))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// One line of talk; an empty NhanVatCode is the player's own character speaking.
    /// </summary>
    public class HoiThoai
    {
        public HoiThoai() { }

        public string NhanVatCode = string.Empty;
        public string NoiDung = string.Empty;
    }
}
