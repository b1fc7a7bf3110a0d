/*
 * Shows a ranked, scrollable list of festival entries, each with a name and a count. Create
 * destroys any earlier popup, places a new instance of the prefab under popupRoot at z 50, and
 * calls CreateUI once to build one row for each entry in ListTreEm. There are no tabs, so this
 * popup never rebuilds its list.
 */
using UnityEngine;

public class XepHangTrungThuPopup : MonoBehaviour {

	public UILabel m_popupName;
	public GameObject m_itemRoot;
	public GameObject m_xepHangTrungThutemPrefab;

	public static XepHangTrungThuPopup instance = null;
	public static void Release()
	{
		if(XepHangTrungThuPopup.instance != null) {
			GameObject.Destroy(XepHangTrungThuPopup.instance.gameObject);
			XepHangTrungThuPopup.instance = null;
		}
	}
	
	void OnCloseClick() {
		Release();
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public static void Create(HTTPGetTopTrungThuResponse response) {
		Release();
		XepHangTrungThuPopup.instance = (GameObject.Instantiate(Resources.Load("Prefab/GUI/Popup/XepHangTrungThuPopup")) as GameObject).GetComponent<XepHangTrungThuPopup>();
		XepHangTrungThuPopup.instance.transform.parent = GameManager.Instance.popupRoot.transform;
		XepHangTrungThuPopup.instance.transform.localScale = new Vector3(1f, 1f, 1f);
		XepHangTrungThuPopup.instance.transform.localPosition = new Vector3(0f, 0f, 50f);
		XepHangTrungThuPopup.instance.CreateUI(response);
	}

	public void CreateUI(HTTPGetTopTrungThuResponse response) 
	{		
		float khoangCach = 100f;
		XepHangTrungThuItem item;
		// An empty ListTreEm creates no rows and leaves the panel blank.
		for (int i=0; i<response.ListTreEm.Count; i++) {
			item = (GameObject.Instantiate(m_xepHangTrungThutemPrefab) as GameObject).GetComponent<XepHangTrungThuItem>();
			item.gameObject.transform.parent = m_itemRoot.transform;
			item.gameObject.transform.localScale = Vector3.one;
			item.gameObject.transform.localRotation = Quaternion.identity;
			// Rows stack downward 100 units apart, so entry i=3 sits at y -300.
			item.gameObject.transform.localPosition = new Vector3(0f, -i*khoangCach, -5f);
			// Each row gets its 1-based rank, the entry's name and PhaoCount, and the whole
			// response.
			item.Set(i+1, response.ListTreEm[i].Name, response.ListTreEm[i].PhaoCount, response);
		}
		
		// Resets the scroll position once all rows exist, so that the list opens at its start.
		UIDraggablePanel draggablePanel = m_itemRoot.GetComponent<UIDraggablePanel>();
		draggablePanel.ResetPosition();
	}
}
