/*
 * Shows a scrollable ranking of one of two sides, switched by tabs. Create replaces any earlier
 * popup, places it under popupRoot at z 50 and passes the server response to CreateUI. CreateUI
 * keeps that response, deletes the old rows and builds one row for each entry of TopTong when
 * m_tabIndex is 0, or of TopKim otherwise. The tab handlers change m_tabIndex and rebuild from the
 * stored response, so switching tabs sends no new request.
 */
using UnityEngine;

public class XepHangTongKimPopup : MonoBehaviour {

	public GameObject m_itemRoot;
	public GameObject m_xepHangTongKimItemPrefab;
	
	public static XepHangTongKimPopup instance = null;
	public static void Release()
	{
		if(XepHangTongKimPopup.instance != null) {
			GameObject.Destroy(XepHangTongKimPopup.instance.gameObject);
			XepHangTongKimPopup.instance = null;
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
	
	public static void Create(HTTPGetTopTongKimResponse response) {
		Release();
		XepHangTongKimPopup.instance = (GameObject.Instantiate(Resources.Load("Prefab/GUI/Popup/XepHangTongKimPopup")) as GameObject).GetComponent<XepHangTongKimPopup>();
		XepHangTongKimPopup.instance.transform.parent = GameManager.Instance.popupRoot.transform;
		XepHangTongKimPopup.instance.transform.localScale = new Vector3(1f, 1f, 1f);
		XepHangTongKimPopup.instance.transform.localPosition = new Vector3(0f, 0f, 50f);
		XepHangTongKimPopup.instance.CreateUI(response);
	}

	/// <summary>
	/// Keeps the last response so that tab clicks can rebuild the rows. CreateUI replaces the
	/// starting empty object.
	/// </summary>
	HTTPGetTopTongKimResponse m_tongKimInfo = new HTTPGetTopTongKimResponse();
	/// <summary>
	/// Starts at 0, so a new popup opens on the TopTong list.
	/// </summary>
	int m_tabIndex;
	public void CreateUI(HTTPGetTopTongKimResponse response) 
	{
		m_tongKimInfo = response;
		// Unity destroys these objects only at the end of the frame, so the old rows still exist
		// while the new ones are added. They are gone before the next frame is drawn.
		foreach (Transform child in m_itemRoot.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
				
		// Sets the row spacing. Row i sits at y = -i*100, so the third row (i=2) is at -200.
		float khoangCach = 100f;
		XepHangBauCuaItem item;
		// All rows share one empty reward-list object.
		HTTPDanhSachPhanThuongResponse phanThuongInfo = new HTTPDanhSachPhanThuongResponse();
		if (m_tabIndex == 0) 
		{
			for (int i=0; i<response.TopTong.Count; i++) {
				// The row prefab must carry an XepHangBauCuaItem component, or the Set call below
				// throws.
				item = (GameObject.Instantiate(m_xepHangTongKimItemPrefab) as GameObject).GetComponent<XepHangBauCuaItem>();
				item.gameObject.transform.parent = m_itemRoot.transform;
				item.gameObject.transform.localScale = Vector3.one;
				item.gameObject.transform.localRotation = Quaternion.identity;
				item.gameObject.transform.localPosition = new Vector3(0f, -i*khoangCach, -5f);
				// List order sets the rank: index 0 is shown as rank 1.
				item.Set(i+1, response.TopTong[i].CuuName, response.TopTong[i].DiemChienTruong, phanThuongInfo);
			}
		}
		else 
		{
			for (int i=0; i<response.TopKim.Count; i++) {
				item = (GameObject.Instantiate(m_xepHangTongKimItemPrefab) as GameObject).GetComponent<XepHangBauCuaItem>();
				item.gameObject.transform.parent = m_itemRoot.transform;
				item.gameObject.transform.localScale = Vector3.one;
				item.gameObject.transform.localRotation = Quaternion.identity;
				item.gameObject.transform.localPosition = new Vector3(0f, -i*khoangCach, -5f);
				item.Set(i+1, response.TopKim[i].CuuName, response.TopKim[i].DiemChienTruong, phanThuongInfo);	
			}
		}
		
		// Scrolls the panel back to its start after the rows change. m_itemRoot must carry a
		// UIDraggablePanel.
		UIDraggablePanel draggablePanel = m_itemRoot.GetComponent<UIDraggablePanel>();
		draggablePanel.ResetPosition();
	}	
	
	void OnTongTabClick(bool isActive) {
		// isActive is true for the tab being switched on. The index check skips the rebuild when
		// the tab that is already shown is clicked again.
		if (isActive && (m_tabIndex != 0)) {
			m_tabIndex = 0;
			CreateUI(m_tongKimInfo);
		}
	}
	
	void OnKimTabClick(bool isActive) {
		if (isActive && (m_tabIndex != 1)) {
			m_tabIndex = 1;
			CreateUI(m_tongKimInfo);
		}
	}
}
