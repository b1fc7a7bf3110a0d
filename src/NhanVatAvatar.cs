/*
 * The config lookup by code sets both the rank used for the border and the name label; a code
 * missing from the config gets rank 0 and an empty name. Owners attach a click callback through
 * OnClick and an index through SliderIdx, and OnBtnClick hands the avatar itself to that callback.
 */
using System;
using UnityEngine;

/// <summary>
/// Small hero portrait. Set takes the hero's code (or one of the special codes "lock", "empty",
/// "danhhieu", ...), draws its border from the hero's rank in the config, and shows the soul count,
/// the level and the golden grade when they are given (-1 and 0 hide them).
/// </summary>
public class NhanVatAvatar : MonoBehaviour
{
    public UISprite border, avatar;
    public UILabel countLabel;
    public UILabel levelLabel;
    public UILabel hoangKimLabel;
    public UILabel nameLabel;

    public Action<NhanVatAvatar> OnClick;

    public int SliderIdx;

    string nhanVatCode = string.Empty;
    public string NhanVatCode
    {
        get { return nhanVatCode; }
    }

    public void Set(string nv_code, bool ignore_border, int count = -1, int level = -1, int capHoangKim = 0)
    {
        nhanVatCode = nv_code;

        // Stays 0 for codes not in the config, which leads to the frame_nau_111 border.
        int hang = 0;
        NhanVatCfg cfg;
        if (ConfigManager.instance.nhanVatCfgs.TryGetValue(nv_code, out cfg))
        {
            hang = cfg.Hang;
            if (nameLabel != null)
            {
                nameLabel.text = cfg.TenHienThi;
            }
        }
        else if (nameLabel != null)
        {
            nameLabel.text = string.Empty;
        }

        // A golden grade above 0 overrides the rank frame; ranks 1 to 4 pick frame_cap1_111 to
        // frame_cap4_111, so rank 3 gives frame_cap3_111, and any other rank gets frame_nau_111.
        if (ignore_border == false)
        {
            if (capHoangKim > 0)
            {
                border.spriteName = "frame_cap0";
            }
            else if (hang >= 1 && hang <= 4)
            {
                border.spriteName = "frame_cap" + hang + "_111";
            }
            else
            {
                border.spriteName = "frame_nau_111";
            }
        }

        // The sprite name is the code plus _ava, so "lock" draws lock_ava.
        avatar.spriteName = nv_code + "_ava";

        // Each optional label is null-checked, and a value of 0 or less hides it.
        if (countLabel != null)
        {
            NGUITools.SetActive(countLabel.gameObject, count > 0);
            countLabel.text = count > 0 ? count.ToString() : string.Empty;
        }
        if (levelLabel != null)
        {
            NGUITools.SetActive(levelLabel.gameObject, level > 0);
            levelLabel.text = level > 0 ? level.ToString() : string.Empty;
        }
        if (hoangKimLabel != null)
        {
            NGUITools.SetActive(hoangKimLabel.gameObject, capHoangKim > 0);
            hoangKimLabel.text = capHoangKim > 0 ? capHoangKim.ToString() : string.Empty;
        }
    }

    public void SetActive(bool isActive)
    {
        Color color = isActive ? new Color(1, 1, 1, 1) : new Color(0.3f, 0.3f, 0.3f);
        border.color = color;
        avatar.color = color;

        // A dimmed avatar also has its collider turned off so it takes no clicks; an avatar
        // without a collider is only recoloured.
        BoxCollider boxCollider = this.gameObject.GetComponent<BoxCollider>();
        if (boxCollider != null)
        {
            boxCollider.enabled = isActive;
        }
    }

    /// <summary>
    /// Does nothing when no callback is attached.
    /// </summary>
    public void OnBtnClick()
    {
        if (OnClick != null)
        {
            OnClick(this);
        }
    }
}
