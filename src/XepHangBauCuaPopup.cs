/*
 * Shows a ranking board for an event: one row per top player with that place's rewards, the user's
 * own score, and a rules text. Create replaces any open board and builds the rows from the two
 * server replies, and Start fills the rules label from localization.
 */
using UnityEngine;

public class XepHangBauCuaPopup : MonoBehaviour {

    public static XepHangBauCuaPopup instance = null;

    public GameObject m_itemRoot;
    public UILabel m_soBacLaiLabel;
    public UILabel m_xepHangLabel;
    public UILabel m_luatChoiLabel;

    public static void Release()
    {
        if(instance != null)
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
	void Start () {
        // The rules text is looked up by its localization key when the popup starts.
        m_luatChoiLabel.text = Localization.instance.Get("KNPhanThuongBauCuaDesc");
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Both replies must already be in hand; the board is built at once.
    /// </summary>
    public static void Create(HTTPGetTopBauCuaResponse topResponse, HTTPGetInfoBauCuaResponse infoResponse)
    {
        Release();
        instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/Popup/XepHangBauCuaPopup"))).GetComponent<XepHangBauCuaPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1, 1, 1);
        instance.transform.localPosition = new Vector3(0, 0, 160);

        instance.CreateUI(topResponse, infoResponse);
    }

    public void CreateUI(HTTPGetTopBauCuaResponse topResponse, HTTPGetInfoBauCuaResponse infoResponse)
    {
        XepHangBauCuaItem item;
        // Row spacing: row i sits at y = -i × 105, so the third row is at -210.
        float yOffset = 105;
        for (int i = 0; i < topResponse.NguoiChoi.Count; i++)
        {
            HTTPDanhSachPhanThuongResponse pt = new HTTPDanhSachPhanThuongResponse();
            // Places 1 to 5 take the Top1–Top5 reward lists; from place 6 on the row gets a fresh
            // response object with no list assigned here.
            if (i == 0)
            {
                pt.PhanThuongList = infoResponse.Top1;
            }
            else if (i == 1)
            {
                pt.PhanThuongList = infoResponse.Top2;
            }
            else if (i == 2)
            {
                pt.PhanThuongList = infoResponse.Top3;
            }
            else if (i == 3)
            {
                pt.PhanThuongList = infoResponse.Top4;
            }
            else if (i == 4)
            {
                pt.PhanThuongList = infoResponse.Top5;
            }
            item = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/XepHangBauCuaItem"))).GetComponent<XepHangBauCuaItem>();
            item.gameObject.transform.parent = m_itemRoot.transform;
            item.gameObject.transform.localScale = Vector3.one;
            item.gameObject.transform.localRotation = Quaternion.identity;
            item.gameObject.transform.localPosition = new Vector3(0, -i * yOffset, -1);
            item.Set(i+1, topResponse.NguoiChoi[i].DisplayName, topResponse.NguoiChoi[i].BacThangBauCua, pt);
        }
        m_soBacLaiLabel.text = infoResponse.BacThangBauCua.ToString();
        // The user's own place is always shown as "--".
        m_xepHangLabel.text = "--";

        // Resets the scroll position after all rows are added, so the list starts at its first
        // row.
        UIDraggablePanel draggableP = m_itemRoot.GetComponent<UIDraggablePanel>();
        draggableP.ResetPosition();
    }
}
