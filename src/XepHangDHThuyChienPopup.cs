/*
 * Shows a ranking board for a title: the title's description at the top and one row per player
 * with place, server-prefixed name and score. Create replaces any open board and fills it straight
 * from the server reply.
 */
using UnityEngine;

public class XepHangDHThuyChienPopup : MonoBehaviour {

    public static XepHangDHThuyChienPopup instance = null;

    public UILabel m_popupName;
    public UILabel m_danhHieuDesc;
    public GameObject m_itemRoot;
    public GameObject m_xepHangDHItemPrefab;

    public static void Release()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
            instance = null;
        }
    }

    void OnCloseClick()
    {
        Release();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public static void Create(HTTPGetBXHBanTauResponse response)
    {
        Release();
        instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/Popup/XepHangDHThuyChienPopup"))).GetComponent<XepHangDHThuyChienPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1, 1, 1);
        instance.transform.localPosition = new Vector3(0, 0, -10);


        instance.CreateUI(response);
    }

    public void CreateUI(HTTPGetBXHBanTauResponse response)
    {
        // The description text comes from the reply as sent.
        m_danhHieuDesc.text = response.Mota;
        XepHangDHThuyChienItem item;
        float yOffset = 100;
        string name = string.Empty;

        for (int i = 0; i < response.NguoiChoi.Count; i++)
        {
            // The display name is "S", the server number, a dot and the player name; server 12 and
            // "An" give "S12.An".
            name = "S" + response.NguoiChoi[i].Server + "." + response.NguoiChoi[i].Name;
            item = ((GameObject)Instantiate(m_xepHangDHItemPrefab)).GetComponent<XepHangDHThuyChienItem>();
            item.gameObject.transform.parent = m_itemRoot.transform;
            item.gameObject.transform.localScale = Vector3.one;
            item.gameObject.transform.localRotation = Quaternion.identity;
            // Rows are stacked 100 apart downward from y 0, so the second row is at -100.
            item.gameObject.transform.localPosition = new Vector3(0, -i * yOffset, -1);
            // The place shown starts at 1; the score shown is DiemCu.
            item.Set(i + 1, name, response.NguoiChoi[i].DiemCu);
        }

        // Resets the panel's scroll after adding rows, so the list is shown from its first row.
        UIDraggablePanel draggableP = m_itemRoot.GetComponent<UIDraggablePanel>();
        draggableP.ResetPosition();
    }
}
