using UnityEngine;

/// <summary>
/// One card of the card-flip popups. Reset turns it face down (showContentState 0); Set puts a
/// reward on it and ShowContent turns it face up (1); MakeGray dims the cards revealed without
/// being picked.
/// </summary>
public class LatTheBaiItem : MonoBehaviour
{
    public GameObject matSau;
    public AvatarStar avatarStar;

    public int showContentState = 0;

    public void Reset()
    {
        showContentState = 0;
        matSau.SetActive(true);
        avatarStar.gameObject.SetActive(false);
    }

    public void Set(HTTPDanhSachPhanThuongResponse.PhanThuong pt)
    {
        avatarStar.Set(pt, string.Empty, false, true);
    }

    public void ShowContent()
    {
        showContentState = 1;
        matSau.SetActive(false);
        avatarStar.gameObject.SetActive(true);
    }

    public void MakeGray()
    {
        UISprite[] sprites = avatarStar.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].color = new Color(0.3f, 0.3f, 0.3f);
        }
    }
}
