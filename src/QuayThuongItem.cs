using UnityEngine;

/// <summary>
/// One prize slot of the lucky wheel (VongQuayPopup); HightLight marks the slot the wheel is on.
/// </summary>
public class QuayThuongItem : MonoBehaviour
{
    public AvatarStar avatarStar;
    public GameObject hightLight;

    public void Set(HTTPDanhSachPhanThuongResponse.PhanThuong pt, int index)
    {
        avatarStar.Set(pt, string.Empty, false, true);
        hightLight.SetActive(false);
    }

    public void HightLight(bool isOn)
    {
        hightLight.SetActive(isOn);
    }
}
