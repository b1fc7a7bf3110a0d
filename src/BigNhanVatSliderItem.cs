using System;
using UnityEngine;

/// <summary>
/// One large hero portrait of BigNhanVatSlider. Set takes the hero's code ("empty" and "lock" for
/// free and locked slots); IsActive is the slider's focus state; a click raises OnClick.
/// </summary>
public class BigNhanVatSliderItem : MonoBehaviour
{
    public UITexture avatarTo;
    public UILabel nameLabel;

    public event Action<BigNhanVatSliderItem> OnClick;

    public int SliderIdx;
    public bool IsActive;

    string nhanVatCode = string.Empty;
    public string NhanVatCode
    {
        get { return nhanVatCode; }
    }

    public void Set(string code)
    {
        nhanVatCode = code;
        avatarTo.mainTexture = Resources.Load("Textures/NhanVatAvatarTo/" + code + "_ava_to") as Texture;
        NhanVatCfg cfg;
        nameLabel.text = ConfigManager.instance.nhanVatCfgs.TryGetValue(code, out cfg) ? cfg.TenHienThi : string.Empty;
    }

    public void OnBtnClick()
    {
        if (OnClick != null)
        {
            OnClick(this);
        }
    }
}
