/*
 * Each row keeps the orb it shows. When its check state changes, it writes or clears that orb's ID
 * in EquipChanKhiForm.ActiveChanKhiId, the form's single selection, where -1 means no orb is
 * picked.
 */
using UnityEngine;

/// <summary>
/// One row of EquipChanKhiForm: the orb with its name and level; checking the row picks the orb
/// to equip.
/// </summary>
public class SelectChanKhiItem : MonoBehaviour
{
    public ChanKhiItem avatar;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UISprite bkg;

    HTTPGetUserInfoResponse.orb orbData;

    public void Set(HTTPGetUserInfoResponse.orb o)
    {
        orbData = o;
        avatar.Set(o, false);
        ChanKhiCfg cfg;
        // The config's display name is used when the orb's name has an entry, otherwise the raw
        // name.
        nameLabel.text = ConfigManager.instance.chanKhiCfgs.TryGetValue(o.Name, out cfg) ? cfg.TenHienThi : o.Name;
        levelLabel.text = o.Level.ToString();
    }

    public void OnSelectChanKhi(bool isActive)
    {
        EquipChanKhiForm form = (EquipChanKhiForm)GameManager.Instance.FormDictionary[FormName.EquipChanKhiForm];
        if (isActive)
        {
            form.ActiveChanKhiId = orbData.ID;
            if (bkg)
                bkg.spriteName = "select_nhanvat";
        }
        else
        {
            // The selection is cleared only if it still holds this row's orb, so unchecking this
            // row does not wipe an ID another row just set.
            if (form.ActiveChanKhiId == orbData.ID)
                form.ActiveChanKhiId = -1;
            if (bkg)
                bkg.spriteName = "select_nhanvat_2";
        }
    }
}
