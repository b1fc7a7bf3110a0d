/*
 * Shows a character's name, level, avatar and rank icon. The name and rank come from its config
 * entry; if the code name has no entry, nothing is changed.
 */
using UnityEngine;

public class NhanVatBattleInfo : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UISprite PhamCapSprite;
    public NhanVatAvatar Avatar;

    /// <summary>
    /// Ranks 1 to 4 use icon_hang1 to icon_hang4, and rank 5 uses icon_hang0.
    /// </summary>
    private static readonly string[] PhamCapSpriteName = { "icon_hang1", "icon_hang2", "icon_hang3", "icon_hang4", "icon_hang0" };

    public void SetInfo(string codeName, int level, int capHKNV)
    {
        NhanVatCfg cfg = null;
        if (ConfigManager.instance.nhanVatCfgs.TryGetValue(codeName, out cfg))
        {
            if (NameLabel != null)
            {
                NameLabel.text = cfg.TenHienThi;
            }
            if (Avatar != null)
            {
                Avatar.Set(codeName, false, -1, -1, capHKNV);
            }

            // A positive capHKNV forces rank 5, which shows icon_hang0; otherwise cfg.Hang is used
            // and must be between 1 and 4.
            int hang = capHKNV > 0 ? 5 : cfg.Hang;

            if (PhamCapSprite != null)
            {
                PhamCapSprite.spriteName = PhamCapSpriteName[hang - 1];
            }

            if (LevelLabel != null)
            {
                LevelLabel.text = level.ToString();
            }
        }
    }
}
