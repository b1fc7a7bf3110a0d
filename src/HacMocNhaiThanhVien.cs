/*
 * Shows one participant row's name, level and token count, filled once by HacMocNhaiHistory.Set
 * for each list entry.
 */
using UnityEngine;

public class HacMocNhaiThanhVien : MonoBehaviour
{
    public UILabel nameLbl;

    public UILabel levelLbl;

    public UILabel hacMocLenhLbl;

    public void Set(string tenMonPhai, int level, int hacMocLenhUsed)
    {
        nameLbl.text = tenMonPhai;
        levelLbl.text = level.ToString();
        hacMocLenhLbl.text = hacMocLenhUsed.ToString();
    }
}
