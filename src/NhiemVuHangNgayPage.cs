/*
 * Each SetupGUI call rebuilds the list from the account's mission JSON: it destroys the old rows
 * first, then parses the text with LitJson and gives each entry a freshly loaded prefab row.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The daily missions (Nhiệm vụ hàng ngày): one NhiemVuHangNgayItem per mission of
/// Account.NhiemVuHangNgay, stacked downward; each row finishes its mission itself.
/// </summary>
public class NhiemVuHangNgayPage : MonoBehaviour
{
    private const float ITEM_OFFSET = 110f;

    public GameObject m_itemRoot;

    public void SetupGUI()
    {
        foreach (Transform child in m_itemRoot.transform)
        {
            Destroy(child.gameObject);
        }

        string json = HTTP.Instance.UserInfo.Data.Account.NhiemVuHangNgay;
        // A text of five characters or fewer counts as holding no missions, so the list stays
        // empty and nothing is parsed.
        if (json.Length <= 5)
            return;

        List<NhiemVuInfo> listNhiemVu = JsonMapper.ToObject<List<NhiemVuInfo>>(json);
        for (int i = 0; i < listNhiemVu.Count; i++)
        {
            NhiemVuHangNgayItem item = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/NhiemVuHangNgayItem"))).GetComponent<NhiemVuHangNgayItem>();
            item.transform.parent = m_itemRoot.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localRotation = Quaternion.identity;
            // Row i sits at y = -i * 110, so the third row (i = 2) is at -220.
            item.transform.localPosition = new Vector3(0f, -i * ITEM_OFFSET, -1f);
            item.Set(listNhiemVu[i]);
        }
    }
}
