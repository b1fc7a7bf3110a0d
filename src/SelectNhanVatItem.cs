/*
 * The hero overload of Set stores the hero's Id. The soul overload stores -1, so OnSelectNhanVat
 * ignores soul rows. The selection lives in SelectIntoDoiHinhForm.ActiveNhanVatId: each hero row
 * sets it when checked and clears it only if it still holds that row's Id.
 */
using UnityEngine;

/// <summary>
/// One row of a hero list (NhanVatForm, SelectIntoDoiHinhForm): the hero's avatar, name and level,
/// or a soul stack with its count. Checking the row on SelectIntoDoiHinhForm picks the hero.
/// </summary>
public class SelectNhanVatItem : MonoBehaviour
{
    public NhanVatAvatar avatar;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UISprite bkg;

    int nhanVatId = -1;

    public void Set(HTTPGetUserInfoResponse.nhanvat nv)
    {
        nhanVatId = nv.Id;
        avatar.Set(nv.Name, false, -1, -1, nv.CapHoangKimNhanVat);
        nameLabel.text = TenHienThi(nv.Name);
        levelLabel.text = nv.Level.ToString();
    }

    public void Set(HTTPGetUserInfoResponse.honNV hon)
    {
        nhanVatId = -1;
        // The soul count goes to the avatar as well as to the level label.
        avatar.Set(hon.Name, false, hon.Quantity, -1, 0);
        nameLabel.text = TenHienThi(hon.Name) + " tàn hồn";
        levelLabel.text = hon.Quantity.ToString();
    }

    string TenHienThi(string code)
    {
        NhanVatCfg cfg;
        // Falls back to the raw code when the config has no entry for it.
        return ConfigManager.instance.nhanVatCfgs.TryGetValue(code, out cfg) ? cfg.TenHienThi : code;
    }

    public void OnSelectNhanVat(bool isActive)
    {
        // Any Id of 0 or below is skipped, not only the -1 that soul rows store.
        if (nhanVatId <= 0)
            return;

        SelectIntoDoiHinhForm form = (SelectIntoDoiHinhForm)GameManager.Instance.FormDictionary[FormName.SelectIntoDoiHinhForm];
        if (isActive)
        {
            form.ActiveNhanVatId = nhanVatId;
            if (bkg)
                bkg.spriteName = "select_nhanvat";
        }
        else
        {
            if (form.ActiveNhanVatId == nhanVatId)
                form.ActiveNhanVatId = -1;
            if (bkg)
                bkg.spriteName = "select_nhanvat_2";
        }
    }
}
