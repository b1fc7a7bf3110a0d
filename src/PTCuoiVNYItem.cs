using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One rank row of LuatCuoiVNYPopup: the rank, the ranked player's name and count, and the rewards
/// of that rank.
/// </summary>
public class PTCuoiVNYItem : MonoBehaviour
{
    public UILabel hangLabel;
    public UILabel nameLabel;
    public UILabel soHoaTraLabel;
    // room for four rewards a row
    public AvatarStar[] ListVatPham = new AvatarStar[4];

    public void Set(int hang, string name, int soHoaTra, List<HTTPDanhSachPhanThuongResponse.PhanThuong> listPT)
    {
        hangLabel.text = hang.ToString();
        nameLabel.text = name;
        soHoaTraLabel.text = soHoaTra.ToString();

        int i = 0;
        for (; i < listPT.Count && i < ListVatPham.Length; i++)
        {
            ListVatPham[i].gameObject.SetActive(true);
            ListVatPham[i].Set(listPT[i], string.Empty, false, true);
        }
        for (; i < ListVatPham.Length; i++)
        {
            ListVatPham[i].gameObject.SetActive(false);
        }
    }
}
