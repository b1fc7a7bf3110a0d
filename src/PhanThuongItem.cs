using UnityEngine;

/// <summary>
/// One row of DanhSachPhanThuongPopup: the reward's avatar, name and count.
/// </summary>
public class PhanThuongItem : MonoBehaviour
{
    public AvatarStar avatarStar;
    public UILabel countLabel;

    public void Set(HTTPDanhSachPhanThuongResponse.PhanThuong pt)
    {
        avatarStar.Set(pt, string.Empty, false, true);
        countLabel.text = "x" + pt.Count;
    }
}
