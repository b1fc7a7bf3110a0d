/*
 * Shows the member list using a fixed pool of ten row objects, which Update recycles while the
 * panel is dragged instead of creating one row per member. Rows are stacked 105 units apart
 * (ITEM_SIZE plus 5). Selecting a row opens an option panel just below it and pushes the later
 * rows down by OPTION_DELTA. The option buttons act on selectedItem, sending HTTP.Instance
 * requests for that member or opening a message popup; data set before Start is kept and applied
 * once the pool exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class LienMinhThanhVienList : MonoBehaviour {

	/// <summary>
	/// Pool size; items always holds exactly this many views, whatever the member count.
	/// </summary>
	private const int ITEM_COUNT = 10;
	private const int ITEM_SIZE = 100;
	private const int OPTION_DELTA = 90;


	public LienMinhForm lienMinhForm;
	public GameObject lienMinhItemPref;
	public Transform lienMinhItemOption;
	public GameObject thoatLienMinhButton;

	public GameObject selectedItem;

	/// <summary>
	/// The full member list; row views point into it by index.
	/// </summary>
	public List<HTTPLienMinhAccount> data;
	private List<LienMinhThanhVienItem> items;
	/// <summary>
	/// False until Start builds the pool; until then SetThanhVienData stores data but skips layout.
	/// </summary>
	private bool started = false;

	void Start () 
	{
		InitLienMinhList();
		started = true;
		SetThanhVienData (data);
	}

	public void OnBackButtonClick()
	{
		// Status 0 returns to the join group; any other value returns to the manager group.
		if (HTTP.Instance.UserInfo.GetLienMinhData().Status == 0) 
		{
			lienMinhForm.activeGroup = lienMinhForm.giaNhapGroup;
		} else
		{
			lienMinhForm.activeGroup = lienMinhForm.managerGroup;
		}
	}

	private void InitLienMinhList ()
	{
		items = new List<LienMinhThanhVienItem>();
		for (int i = 0; i < ITEM_COUNT; i++) {
			GameObject item = Instantiate(lienMinhItemPref) as GameObject;
			item.transform.parent = transform;
			item.transform.localScale = Vector3.one;
			// Row i sits at y = -105 * i, e.g. row 3 at -315; its UIButtonMessage targets this
			// object, so its click messages come to this list.
			item.transform.localPosition = Vector3.down * (ITEM_SIZE + 5) * i;
			item.GetComponent<UIButtonMessage>().target = gameObject;
			items.Add(item.GetComponent<LienMinhThanhVienItem>());
			// Rows start hidden; SetThanhVienData shows only as many as there are members.
			item.SetActive(false);
		}
	}

	public void SetThanhVienData(List<HTTPLienMinhAccount> data)
	{
		// Any refresh drops the selection and hides the option panel, because the row positions
		// are rebuilt below.
		selectedItem = null;
		lienMinhItemOption.gameObject.SetActive (false);
		bool isChuongMon = HTTP.Instance.lienMinhInfo != null && HTTP.Instance.lienMinhInfo.MinhChuId == HTTP.Instance.UserInfo.AID;
		// The leave button appears only for Status 1, and its label reads as disband for the
		// leader and leave for everyone else.
		thoatLienMinhButton.SetActive (HTTP.Instance.UserInfo.GetLienMinhData().Status == 1);
		if (thoatLienMinhButton.activeSelf) {
			thoatLienMinhButton.GetComponentInChildren<UILabel> ().text = isChuongMon ? "Hủy liên minh" : "Thoát liên minh";
		}
		// Null data still applies the reset above but keeps the previous list.
		if (data == null) {
			return;
		}
		this.data = data;
		if (!started) {
			return;
		}
		// Rows go back to their base positions, undoing option-panel shifts. Row i shows member i,
		// so a list of 4 shows rows 0 to 3 and hides 6 rows.
		for (int i = 0; i < items.Count; i++) {
			GameObject item = items[i].gameObject;
			item.transform.localPosition = Vector3.down * (ITEM_SIZE + 5) * i;
			if (i < this.data.Count) {
				item.SetActive(true);
				SetLienMinhItemData(item, i);
			} else {
				item.SetActive(false);
			}
		}

		GetComponent<UIDraggablePanel>().ResetPosition();
	}

	private void SetLienMinhItemData (GameObject obj, int index)
	{
		HTTPLienMinhAccount itemData = data[index];
		obj.GetComponent<LienMinhThanhVienItem>().SetItemData(itemData, index);
	}


	public void OnLienMinhItemClick(GameObject item)
	{
		// With Status 0 the click is ignored; a click on one's own row only shows a popup.
		if (HTTP.Instance.UserInfo.GetLienMinhData().Status == 0) 
		{
			return;
		}
		if (HTTP.Instance.UserInfo.AID == item.GetComponent<LienMinhThanhVienItem> ().itemData.Aid) {
			MessagePopup.Create ("Vị trí của chưởng môn trong liên minh");
			return;
		}
		// deltaScale is applied to a row before that row is checked, so the clicked row itself
		// never moves; only rows after it shift by deltaScale * 90 downward.
		int deltaScale = 0;
		if (selectedItem != null) {
			if (selectedItem == item) {
				lienMinhItemOption.gameObject.SetActive(false);
				deltaScale = 0;
				// Closing: rows after the item get deltaScale -1 and move up 90, taking back the
				// gap opened for the panel.
				for (int i = 0; i < items.Count; i++) {
					GameObject obj = items[i].gameObject;
					if (deltaScale != 0) {
						obj.transform.localPosition += Vector3.down * deltaScale * OPTION_DELTA;
					}
					if (obj == item) {
						deltaScale = -1;
					}
				}
				selectedItem = null;
			} else {
				deltaScale = 0;
				// Moving the selection: rows after the old selection move up 90 and rows after the
				// new one move down 90, cancelling where both apply. E.g. old at row 2 and new at
				// row 5: rows 3 to 5 go up 90, rows 6 on stay, and the panel lands 90 below row
				// 5's new spot.
				for (int i = 0; i < items.Count; i++) {
					GameObject obj = items[i].gameObject;
					if (deltaScale != 0) {
						obj.transform.localPosition += Vector3.down * deltaScale * OPTION_DELTA;
					}
					if (obj == selectedItem) {
						deltaScale += -1;
					}
					if (obj == item) {
						deltaScale += 1;
					}
				}
				// The panel stays active and is only repositioned here.
				lienMinhItemOption.localPosition = item.transform.localPosition + Vector3.down * OPTION_DELTA;
				selectedItem = item;
			}
		} else {
			// Opening: every row after the item moves down 90, leaving room for the panel right
			// below it.
			lienMinhItemOption.localPosition = item.transform.localPosition + Vector3.down * OPTION_DELTA;
			for (int i = 0; i < items.Count; i++) {
				GameObject obj = items[i].gameObject;
				if (deltaScale != 0) {
					obj.transform.localPosition += Vector3.down * deltaScale * OPTION_DELTA;
				}
				if (obj == item) {
					deltaScale += 1;
				}
				lienMinhItemOption.localPosition = item.transform.localPosition + Vector3.down * OPTION_DELTA;
			}
			selectedItem = item;
			ShowThanhVienLienMinhOption();
		}

	}

	/// <summary>
	/// Returns on the user's own row before the panel shows; the DuoiBtn child is visible only when
	/// the user is the alliance leader.
	/// </summary>
	private void ShowThanhVienLienMinhOption()
	{

		int aid = selectedItem.GetComponent<LienMinhThanhVienItem> ().itemData.Aid;
		if (aid == HTTP.Instance.UserInfo.AID) {
			return;
		}
		lienMinhItemOption.gameObject.SetActive (true);
		if (data == null || data.Count == 0) {
			return;
		}
		bool isChuongMon = HTTP.Instance.lienMinhInfo != null && HTTP.Instance.lienMinhInfo.MinhChuId == HTTP.Instance.UserInfo.AID;
		lienMinhItemOption.transform.FindChild ("DuoiBtn").gameObject.SetActive (isChuongMon);
	}

	// Chuyen minh chu 
	private void OnOptionChuyenMinhChuButtonClick()
	{
		bool isChuongMon = HTTP.Instance.lienMinhInfo != null && HTTP.Instance.lienMinhInfo.MinhChuId == HTTP.Instance.UserInfo.AID;
		if (!isChuongMon) {
			MessagePopup.Create("Chỉ minh chủ mới sử dụng được chức năng này");
			return;
		}
		// The transfer is sent only from OnChuyenMinhChuConfirmed, which is passed as the popup's
		// callback and reads selectedItem when it runs.
		MessageYNPopup.Create (string.Format("Chưởng môn có chắc chắn mới chuyển chức minh chủ cho {0} không?", selectedItem.GetComponent<LienMinhThanhVienItem>().itemData.DisPlayName), 
			"Đúng", "Không", OnChuyenMinhChuConfirmed);
	}

	public void OnChuyenMinhChuConfirmed() 
	{
		int lienminhid = HTTP.Instance.UserInfo.GetLienMinhData ().LienMinhID;
		int aid = selectedItem.GetComponent<LienMinhThanhVienItem>().itemData.Aid;
		HTTP.Instance.ChuyenMinhChu (new HTTP.OnRequest(HTTP.Instance.WaitForChuyenMinhChu), lienminhid, aid);
	}


	public void OnOptionXemButtonClick()
	{
		int aid = selectedItem.GetComponent<LienMinhThanhVienItem>().itemData.Aid;
		HTTP.Instance.DoiHinhDoiThu(new HTTP.OnRequest(HTTP.Instance.WaitForDoiHinhDoiThu), aid, 0);
	}

	public void OnOptionDuoiButtonClick()
	{
		int lienminhID = HTTP.Instance.UserInfo.GetLienMinhData().LienMinhID;
		int aid = selectedItem.GetComponent<LienMinhThanhVienItem>().itemData.Aid;
		HTTP.Instance.DuoiRaKhoiLienMinh(new HTTP.OnRequest(HTTP.Instance.WaitForDuoiRaKhoiLienMinh), lienminhID, aid);
	}

	public void OnOptionGuiThuButtonClick()
	{
		int aid = selectedItem.GetComponent<LienMinhThanhVienItem>().itemData.Aid;
		string name = selectedItem.GetComponent<LienMinhThanhVienItem>().itemData.DisPlayName;
		NhanTinPopup.Create(aid, name);
	}

	public void OnThoatLMButtonClick()
	{
		bool isChuongMon = HTTP.Instance.lienMinhInfo != null && HTTP.Instance.lienMinhInfo.MinhChuId == HTTP.Instance.UserInfo.AID;
		// A leader with any other member in data (Count above 1) is refused. A leader alone, or
		// any non-leader, gets a confirm popup whose yes action quits by lienMinhInfo.Id.
		if (isChuongMon && data.Count > 1) {
			MessageOKPopup.Create("Minh chủ cần đuổi tất cả thành viên trong liên minh trước khi hủy");
			return;
		} 
		MessageYNPopup.Create (string.Format("Chưởng môn có chắc muốn {0} liên minh không?", isChuongMon ? "hủy": "thoát khỏi"), "Đồng ý", "Hủy", () => {
			HTTP.Instance.QuitLienMinh(new HTTP.OnRequest(HTTP.Instance.WaitForQuitLienMinh), HTTP.Instance.lienMinhInfo.Id);
		}, null);
	}

	/// <summary>
	/// Recycling works in two directions. When the bottom row scrolls up far enough, the top row
	/// moves just below it and shows the next member; when the top row scrolls down far enough, the
	/// bottom row moves above it and shows the previous one. At most one row moves per frame, and
	/// items stays in top-to-bottom order.
	/// </summary>
	void Update () 
	{
		LienMinhThanhVienItem bottomItem = items [items.Count - 1];
		LienMinhThanhVienItem topItem = items [0];
		
		if (bottomItem.gameObject.activeSelf) {
			// The row's y is summed with the panel's own y. E.g. with the panel at 0 and the
			// bottom row at -945, the sum is -945, which is at least -1035, so if more members
			// exist the top row takes index bottom+1 at -1050.
			if (bottomItem.transform.localPosition.y + this.transform.localPosition.y >= -1035) {
				// At the last member nothing moves, but the return still skips the top check for
				// this frame.
				if (bottomItem.index < data.Count - 1) {
					topItem.index = bottomItem.index + 1;
					topItem.SetItemData (data [topItem.index], topItem.index);
					topItem.transform.localPosition = bottomItem.transform.localPosition + Vector3.down * (ITEM_SIZE + 5);
					items.RemoveAt (0);
					items.Add (topItem);
					// The recycled row now shows another member, so a selection on it is dropped
					// and the panel hidden.
					if (topItem.gameObject == selectedItem) {
						selectedItem = null;
						lienMinhItemOption.gameObject.SetActive(false);
					}
				}
				return;
			}
		}

		// Mirror case: subtracting Vector3.down puts the bottom row 105 above the top row with an
		// index one lower; nothing moves once the top row reaches index 0.
		if (topItem.transform.localPosition.y + this.transform.localPosition.y <= -350) {
			if (topItem.index > 0) {
				bottomItem.index = topItem.index - 1;
				bottomItem.SetItemData (data [bottomItem.index], bottomItem.index);
				bottomItem.transform.localPosition = topItem.transform.localPosition - Vector3.down * (ITEM_SIZE + 5);
				items.RemoveAt (items.Count - 1);
				items.Insert (0, bottomItem);
				if (bottomItem.gameObject == selectedItem) {
					selectedItem = null;
					lienMinhItemOption.gameObject.SetActive(false);
				}
			}
		}
	}
}
