/*
 * Guild ranking list that recycles ten row objects spaced 125 apart while the list is dragged.
 * Start builds the rows, then applies any data set before it ran. SetLienMinhData always updates
 * the myLienMinh row but fills the pooled rows only after Start. Each frame, Update moves the row
 * leaving one end to the other end and gives it the neighbouring data entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class XepHangLienMinhList : MonoBehaviour {
	private const int ITEM_COUNT = 10;
	private const int ITEM_SIZE = 120;
	public GameObject lienMinhItemPref;
	public LienMinhForm lienMinhForm;
	
	public XepHangLienMinhItem myLienMinh;
	
	public List<HTTPLienMinh> data;
	private List<XepHangLienMinhItem> items;
	private bool started = false;
	
	void Start () {
		InitLienMinhList();
		started = true;
		
		SetLienMinhData(data);
	}
	
	private void InitLienMinhList(){
		items = new List<XepHangLienMinhItem>();
		for (int i = 0; i < ITEM_COUNT; i++) {
			var obj = Instantiate(lienMinhItemPref) as GameObject;
			obj.transform.parent = this.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.down * 125 * i;
			items.Add(obj.GetComponent<XepHangLienMinhItem>());
			obj.SetActive(false);
		}		
	}
	
	public void SetLienMinhData(List<HTTPLienMinh> data) {
		// myIndex ends as the position of HTTP.Instance.lienMinhInfo in data, or data.Count when
		// no Id matches.
		int myIndex = 0;
		foreach (HTTPLienMinh info in data ?? new List<HTTPLienMinh>()) {
			if (info.Id == HTTP.Instance.lienMinhInfo.Id) {
				break;
			}
			myIndex++;
		}
		myLienMinh.SetItemData(HTTP.Instance.lienMinhInfo, myIndex);
		this.data = data;
		if (!started)
		{
			return;
		}
		
		if (data == null)
		{
			return;
		}
		
		for (int i = 0; i < items.Count; i++) {
			GameObject obj = items[i].gameObject;
			obj.transform.localPosition = Vector3.down * 125 * i;
			if (i < this.data.Count) {
				obj.SetActive(true);
				SetLienMinhItemData(obj, i);
			} else {
				obj.SetActive(false);	
			}
		}
	}
	
	private void SetLienMinhItemData(GameObject obj, int index) {
		HTTPLienMinh itemData = data[index];
		
		obj.GetComponent<XepHangLienMinhItem>().SetItemData(itemData, index);
		obj.GetComponent<XepHangLienMinhItem>().index = index;
	}
		
	public void OnBackButtonClick () {
		lienMinhForm.activeGroup = lienMinhForm.managerGroup;
	}
	
	void Update() {	
		
		XepHangLienMinhItem lastObj = items[items.Count - 1];
		XepHangLienMinhItem firstObj = items[0];
		
		// When the last row rises to -1035 or above in parent space, the first row moves 125 below
		// it with the next entry; a last row at index 9 sends the first row to index 10.
		if (lastObj.transform.localPosition.y + this.transform.localPosition.y >= -1035)
		{
			if (lastObj.index < data.Count - 1)
			{
				firstObj.index = lastObj.index + 1;
				firstObj.SetItemData(data[firstObj.index], firstObj.index);
				firstObj.transform.localPosition = lastObj.transform.localPosition + Vector3.down * 125;
				items.RemoveAt(0);
				items.Add(firstObj);
			}
			
			return;
		}
		
		
		// Mirror case: when the first row drops to -450 or below, the last row moves 125 above it
		// with the previous entry.
		if (firstObj.transform.localPosition.y + this.transform.localPosition.y <= -450)
		{
			if (firstObj.index > 0)
			{
				lastObj.index = firstObj.index - 1;
				lastObj.SetItemData(data[lastObj.index], lastObj.index);
				lastObj.transform.localPosition = firstObj.transform.localPosition - Vector3.down * 125;
				items.RemoveAt(items.Count - 1);
				items.Insert(0, lastObj);
			}
			
			return;
		}
	}
}
