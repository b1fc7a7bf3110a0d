/*
 * Lists the top entries of a ranking, one row per entry, in a scrollable panel. Create replaces
 * any open board and builds it at once from the server reply. Each row gets its place, a
 * server-prefixed name, its win count and the whole reply.
 */
using UnityEngine;

public class XepHangChuaDaoPopup : MonoBehaviour {

    public static XepHangChuaDaoPopup instance = null;

    public UILabel m_popupName;
    public GameObject m_itemRoot;
    public GameObject m_xepHangHaiTactemPrefab;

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
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Replaces any open board and draws the rows from the reply straight away.
    /// </summary>
    public static void Create(HTTPGetTopHaiTacResponse response)
    {
        Release();
        instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/Popup/XepHangChuaDaoPopup"))).GetComponent<XepHangChuaDaoPopup>();
        instance.transform.parent = GameManager.Instance.popupRoot.transform;
        instance.transform.localScale = new Vector3(1, 1, 1);
        instance.transform.localPosition = new Vector3(0, 0, 50);


        instance.CreateUI(response);
    }

    public void CreateUI(HTTPGetTopHaiTacResponse response)
    {
        XepHangHaiTacItem item;
        float yOffset = 100;
        string name = string.Empty;

        for (int i = 0; i < response.ListHaiTac.Count; i++)
        {
            // The name is "S", the server number, a dot and the alliance name; server 3 and "Rong"
            // give "S3.Rong".
            name = "S" + response.ListHaiTac[i].Server + "." + response.ListHaiTac[i].LmName;
            item = ((GameObject)Instantiate(m_xepHangHaiTactemPrefab)).GetComponent<XepHangHaiTacItem>();
            item.gameObject.transform.parent = m_itemRoot.transform;
            item.gameObject.transform.localScale = Vector3.one;
            item.gameObject.transform.localRotation = Quaternion.identity;
            // Row i sits at y = -i × 100, so place 4 is at -300.
            item.gameObject.transform.localPosition = new Vector3(0, -i * yOffset, -5);
            // The place shown starts at 1, and every row receives the same full reply.
            item.Set(i + 1, name, response.ListHaiTac[i].SoTranThang, response);
        }

        // Resets the scroll position after the rows are added, so the view opens at the top.
        UIDraggablePanel draggableP = m_itemRoot.GetComponent<UIDraggablePanel>();
        draggableP.ResetPosition();
    }
}
