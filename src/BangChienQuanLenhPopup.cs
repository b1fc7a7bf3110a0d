/*
 * Lists each member's QuanLenh and PhaQuanLenh contribution from the response, one row per entry,
 * and shows the total of each. Create opens the single popup and hands the response to CreateUI.
 * CreateUI clears the old rows, builds new ones spaced 100 units apart, and resets the draggable
 * panel's scroll.
 */
using UnityEngine;

public class BangChienQuanLenhPopup : MonoBehaviour
{
	public static BangChienQuanLenhPopup instance = null;

    public UILabel m_popupName;
    public UILabel m_tongQLLabel;
    public UILabel m_tongPQLLabel;
    public GameObject m_itemRoot;
    public GameObject m_bangChienQuanLenhItemPrefab;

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
		BangChienQuanLenhPopup.Release();
	}

	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}

	public static void Create(HTTPBoTranBangChienInfo response)
	{
		BangChienQuanLenhPopup.Release();

		instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/Popup/BangChienQuanLenhPopup"))).GetComponent<BangChienQuanLenhPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0f, 0f, 50f);

        instance.CreateUI(response);
	}

    public void CreateUI(HTTPBoTranBangChienInfo response)
    {
        int tongQuanLenh = 0;
        int tongPhaQuanLenh = 0;

        // Removes rows left from an earlier build before new ones are added.
        foreach (Transform _item in m_itemRoot.transform)
        {
            GameObject.Destroy(_item.gameObject);
        }

        BangChienQuanLenhItem item;
        float delta = 100f;

        for (int i = 0; i < response.ListDongGopQuanLenh.Count; ++i)
        {
            item = ((GameObject)GameObject.Instantiate(m_bangChienQuanLenhItemPrefab)).GetComponent<BangChienQuanLenhItem>();
            item.gameObject.transform.parent = m_itemRoot.transform;
            item.gameObject.transform.localScale = Vector3.one;
            item.gameObject.transform.localRotation = Quaternion.identity;
            // Row i sits at y = 210 - 100*i. For example, the fourth row (i = 3) is at y = -90.
            item.gameObject.transform.localPosition = new Vector3(0, 210 - i * delta, -5);
            item.Set(response.ListDongGopQuanLenh[i].Name, response.ListDongGopQuanLenh[i].QuanLenh, response.ListDongGopQuanLenh[i].PhaQuanLenh);

            // The totals are summed as ints over every entry in the response. With no entries,
            // both totals show 0.
            tongQuanLenh += response.ListDongGopQuanLenh[i].QuanLenh;
            tongPhaQuanLenh += response.ListDongGopQuanLenh[i].PhaQuanLenh;
        }

        m_tongQLLabel.text = tongQuanLenh.ToString();
        m_tongPQLLabel.text = tongPhaQuanLenh.ToString();

        // GetComponent returns null when no UIDraggablePanel is attached, so m_itemRoot must carry
        // one. Resetting the panel after the rows are added brings the list back to its start.
        UIDraggablePanel panel = m_itemRoot.GetComponent<UIDraggablePanel>();
        panel.ResetPosition();
    }
}
