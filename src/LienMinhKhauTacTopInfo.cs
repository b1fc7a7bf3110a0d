/*
 * Fills the labels for one ranked entry and shows the rank as a word taken from hangTop.
 */
using UnityEngine;

public class LienMinhKhauTacTopInfo : MonoBehaviour
{
   

    public UILabel nameLbl;
    public UILabel minhChuLbl;
    public UILabel levelLbl;
    public UILabel diemLbl;
    public UILabel hangLbl;

    /// <summary>
    /// Entries 1 to 10 match ranks; entry 0 is also used for any rank outside 0 to 10.
    /// </summary>
    static readonly string[] hangTop = new string[]{"", "Nhất", "Nhị", "Tam", "Tứ", "Ngũ", "Lục", "Thất", "Bát", "Cửu", "Thập"};

    public void Set(string name, string minhChu, int level, int diem, int hang)
    {
        nameLbl.text = name;
        minhChuLbl.text = string.Format("Minh Chủ: {0}", minhChu);
        levelLbl.text = level.ToString();
        diemLbl.text = diem.ToString();
        // Clamping keeps the array index in range, so a rank of 12 reads entry 0.
        if (hang > 10 || hang < 0)
        {
            hang = 0;
        }
        hangLbl.text = hangTop[hang];
    }
}
