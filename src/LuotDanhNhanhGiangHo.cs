/*
 * Fills one summary card for a single quick battle. It writes the battle number, silver, sect
 * experience, a comma-joined list of the characters that fought with their experience gain, and a
 * list of reward items with display names taken from config tables chosen by the item code's
 * prefix. It also moves the reward labels below the character text and stores the resulting bottom
 * position in Offset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LuotDanhNhanhGiangHo : MonoBehaviour
{
    public UILabel TitleLabel;
    public UILabel ExpMonPhaiLabel;
    public UILabel BacLabel;
    public UILabel DeTuMonPhaiLabel;
    public UILabel PhanThuongLabel;
    public UILabel Label2;

    /// <summary>
    /// After SetInfo runs, this holds the local y just below this card's last visible label,
    /// including a 25-unit gap; only y is set.
    /// </summary>
    public Vector3 Offset;

    public void SetInfo(int luot, List<string> deTu, BattleReward reward)
    {
        TitleLabel.text = string.Format("Đánh lần {0}", luot);
        BacLabel.text = string.Format("+ {0}", reward.Bac);
        ExpMonPhaiLabel.text = string.Format("+ {0}", reward.ExpMonPhai);
        // Entries are separated by a comma with no space. For example, deTu ["A","B"] with
        // ExpNhanVat 30 produces "Đệ Tử Khiêu Chiến\nA +30,B +30".
        var sb = new System.Text.StringBuilder("Đệ Tử Khiêu Chiến\n");
        for (int i = 0; i < deTu.Count; i++)
        {
            var build = deTu[i];
            if (i < deTu.Count - 1)
            {
                sb.AppendFormat("{0} +{1},", build, reward.ExpNhanVat);
            }
            else
            {
                sb.AppendFormat("{0} +{1}", build, reward.ExpNhanVat);
            }
        }
        DeTuMonPhaiLabel.text = sb.ToString();
        
        // The label's rendered height is its relative size times its local scale, so wrapped or
        // multi-line text pushes the next labels further down.
        float deTuOffset = DeTuMonPhaiLabel.relativeSize.y * DeTuMonPhaiLabel.transform.localScale.y;

        // With a text height of 60, the reward labels go to y = -140 - 60 - 25 = -225; z is forced
        // to -5 for both.
        var iOffset = new Vector3(0, -140 - deTuOffset - 25, 0);
        Label2.transform.localPosition = new Vector3(Label2.transform.localPosition.x, iOffset.y, -5);
        PhanThuongLabel.transform.localPosition = new Vector3(PhanThuongLabel.transform.localPosition.x, iOffset.y, -5);

        if (reward.Items != null && reward.Items.Count > 0)
        {
            Label2.gameObject.SetActive(true);
            PhanThuongLabel.gameObject.SetActive(true);
            var stb = new System.Text.StringBuilder();
            for (int i = 0; i < reward.Items.Count; i++)
            {
                string maVp = reward.Items[i].Name;
                int soLuong = reward.Items[i].SoLuong;
                string tenVp = string.Empty;
                // Each prefix selects which config dictionary to use. Dictionary indexers throw
                // when a key is missing, so every code with a known prefix must exist in its
                // table.
                if (maVp.StartsWith("VP_"))
                {
                    tenVp = ConfigManager.instance.vatPhamTieuThuCfgs[maVp].TenHienThi;
                }
                else if (maVp.StartsWith("TC_"))
                {
                    // TC_ codes are looked up under the matching VC_ key and get the " tàn chương"
                    // suffix.
                    maVp = maVp.Replace("TC_", "VC_");
                    tenVp = ConfigManager.instance.voCongCfgs[maVp].TenHienThi + " tàn chương";
                }
                else if (maVp.StartsWith("VC_"))
                {
                    tenVp = ConfigManager.instance.voCongCfgs[maVp].TenHienThi;
                }
                else if (maVp.StartsWith("VK_") || maVp.StartsWith("AG_") || maVp.StartsWith("TS_"))
                {
                    tenVp = ConfigManager.instance.trangBiCfgs[maVp].TenHienThi;
                }
                else if (maVp.StartsWith("NV_"))
                {
                    tenVp = ConfigManager.instance.nhanVatCfgs[maVp].TenHienThi + " tàn hồn";
                }
                else if (maVp == "ThuongNhanThanBi")
                {
                    tenVp = "Thương nhân thần bí";
                }
                else
                {
                    // Codes with no known prefix are shown as they are.
                    tenVp = maVp;
                }
                // A quantity of zero or less is shown as 1.
                if(soLuong <= 0) soLuong = 1;

                if(i < reward.Items.Count - 1)
                    stb.AppendFormat("{0} {1},", soLuong, tenVp);
                else
                    stb.AppendFormat("{0} {1}", soLuong, tenVp); 
            }

            PhanThuongLabel.text = stb.ToString();

            float phanthuongOffset = PhanThuongLabel.relativeSize.y * PhanThuongLabel.transform.localScale.y;

            // Continues the example: a reward text 40 high moves Offset to -225 - 40 - 25 = -290.
            Offset = iOffset - new Vector3(0, phanthuongOffset + 25, 0);
        }
        else
        {
            Label2.gameObject.SetActive(false);
            PhanThuongLabel.gameObject.SetActive(false);
            Offset = iOffset;
        }
    }
}
