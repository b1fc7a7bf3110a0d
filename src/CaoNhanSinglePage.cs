/*
 * Shows the account's CaoNhan entries of type Single on six avatar slots and turns clicks into
 * requests. Every method parses the same JSON string from the account again, so slot indexes and
 * request indexes point into one list. SyncWithNetworkData fills the slots and stores each slot's
 * list index in SliderIdx. The three click handlers then clear KyNgoForm.ListCaoNhanRequest, add
 * their requests, set the form's last active page, and switch the active form to
 * SelectIntoDoiHinhForm.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class CaoNhanSinglePage : MonoBehaviour
{
	public NhanVatAvatar[] caoNhanAvatarList;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void SyncWithNetworkData()
	{
		string caoNhanJson = HTTP.Instance.UserInfo.Data.Account.CaoNhan;
		List<HTTPCaoNhanData> caoNhanDataList = new List<HTTPCaoNhanData>();
		
		// A string of five characters or fewer counts as no entries, so the list stays empty and
		// every slot ends up locked.
		if (caoNhanJson.Length > 5) {
			caoNhanDataList = JsonMapper.ToObject<List<HTTPCaoNhanData>>(caoNhanJson);
		}
		
		int caoNhanUIIdx = 0;
		
		for(int i = 0; i < caoNhanDataList.Count; ++i) {
			HTTPCaoNhanData caoNhanData = caoNhanDataList[i];
			if (caoNhanData.T == HTTPCaoNhanData.CaoNhanType.Single) {
				// Each unit of C takes its own slot, so an entry with C = 3 fills three slots with
				// the same L. Non-Single entries are skipped but still count toward i.
				for(int j = 0; j < caoNhanData.C; ++j) {
					caoNhanAvatarList[caoNhanUIIdx].Set("Avatar_CaoNhan1", true, -1, caoNhanData.L, 0);
					caoNhanAvatarList[caoNhanUIIdx].SliderIdx = i;
					caoNhanAvatarList[caoNhanUIIdx].OnClick = this.OnCaoNhanClick;
					caoNhanUIIdx++;
					// Filling stops at six slots, so caoNhanAvatarList needs at least six
					// elements.
					if (caoNhanUIIdx >= 6) {
						return;
					}
				}
			}
		}
		
		// Slots left unfilled are locked, and their click handler is cleared so they do nothing.
		for(; caoNhanUIIdx < 6; ++caoNhanUIIdx) {
			caoNhanAvatarList[caoNhanUIIdx].Set("lock", true, -1, -1, 0);
			caoNhanAvatarList[caoNhanUIIdx].OnClick = null;
		}
	}
	
	public void OnCaoNhanClick(NhanVatAvatar avatar)
	{
		KyNgoForm kyNgoForm = (KyNgoForm)GameManager.Instance.FormDictionary[FormName.KyNgoForm];
		kyNgoForm.LastActivePage = KyNgoButton.EKyNgoBtnType.EKN_CAO_NHAN_SINGLE;
		
		string caoNhanJson = HTTP.Instance.UserInfo.Data.Account.CaoNhan;
		List<HTTPCaoNhanData> caoNhanDataList = new List<HTTPCaoNhanData>();
		
		if (caoNhanJson.Length > 5) {
			caoNhanDataList = JsonMapper.ToObject<List<HTTPCaoNhanData>>(caoNhanJson);
			
			HTTPCaoNhanTypeSingleFinishRequest.CaoNhanDataRequest caoNhanDataReq = new HTTPCaoNhanTypeSingleFinishRequest.CaoNhanDataRequest();
			// The entry is copied and its C is set to 1, so one click requests one unit. SliderIdx
			// is the entry's index in the full parsed list.
			caoNhanDataReq.CaoNhanData = new HTTPCaoNhanData(caoNhanDataList[avatar.SliderIdx]);
			caoNhanDataReq.CaoNhanData.C = 1;
			caoNhanDataReq.CaoNhanIdx = avatar.SliderIdx;
			// clear old request
			kyNgoForm.ListCaoNhanRequest.Clear();
			kyNgoForm.ListCaoNhanRequest.Add(caoNhanDataReq);
			
			GameManager.Instance.ActiveForm = FormName.SelectIntoDoiHinhForm;
		}
	}
	
	public void ThapChiButtonClick()
	{
		string caoNhanJson = HTTP.Instance.UserInfo.Data.Account.CaoNhan;
		List<HTTPCaoNhanData> caoNhanDataList = new List<HTTPCaoNhanData>();
		
		if (caoNhanJson.Length > 5) {
			caoNhanDataList = JsonMapper.ToObject<List<HTTPCaoNhanData>>(caoNhanJson);
		}
	
		KyNgoForm kyNgoForm = (KyNgoForm)GameManager.Instance.FormDictionary[FormName.KyNgoForm];
		kyNgoForm.LastActivePage = KyNgoButton.EKyNgoBtnType.EKN_CAO_NHAN_SINGLE;
		// clear old request
		kyNgoForm.ListCaoNhanRequest.Clear();
		
		// Caps the total units across all Single entries at 10. For example, with C = 4 and then C
		// = 8, the first request takes 4 and leaves 6, the second takes 6, and the loop breaks.
		int charCnt = 10;
		
		for(int i = 0; i < caoNhanDataList.Count; ++i) {
			HTTPCaoNhanData caoNhanData = caoNhanDataList[i];
			if (caoNhanData.T == HTTPCaoNhanData.CaoNhanType.Single) {
				HTTPCaoNhanTypeSingleFinishRequest.CaoNhanDataRequest caoNhanDataReq = new HTTPCaoNhanTypeSingleFinishRequest.CaoNhanDataRequest();
				caoNhanDataReq.CaoNhanData = new HTTPCaoNhanData(caoNhanData);
				caoNhanDataReq.CaoNhanIdx = i;
				
				// When C equals the units left, the else branch takes all of them and ends the
				// loop.
				if (charCnt > caoNhanData.C) {
					caoNhanDataReq.CaoNhanData.C = caoNhanData.C;
					charCnt -= caoNhanData.C;
				}
				else {
					caoNhanDataReq.CaoNhanData.C = charCnt;
					charCnt = 0;
				}
				
				kyNgoForm.ListCaoNhanRequest.Add(caoNhanDataReq);
				
				if (charCnt <= 0) {
					break;
				}
			}
		}
		
		GameManager.Instance.ActiveForm = FormName.SelectIntoDoiHinhForm;
	}
	
	public void ToanChiButtonClick()
	{
		string caoNhanJson = HTTP.Instance.UserInfo.Data.Account.CaoNhan;
		List<HTTPCaoNhanData> caoNhanDataList = new List<HTTPCaoNhanData>();
		
		if (caoNhanJson.Length > 5) {
			caoNhanDataList = JsonMapper.ToObject<List<HTTPCaoNhanData>>(caoNhanJson);
		}
		
		KyNgoForm kyNgoForm = (KyNgoForm)GameManager.Instance.FormDictionary[FormName.KyNgoForm];
		kyNgoForm.LastActivePage = KyNgoButton.EKyNgoBtnType.EKN_CAO_NHAN_SINGLE;
		// clear old request
		kyNgoForm.ListCaoNhanRequest.Clear();
		
		// Every Single entry is requested with its full C and no cap.
		for(int i = 0; i < caoNhanDataList.Count; ++i) {
			HTTPCaoNhanData caoNhanData = caoNhanDataList[i];
			if (caoNhanData.T == HTTPCaoNhanData.CaoNhanType.Single) {
				
				HTTPCaoNhanTypeSingleFinishRequest.CaoNhanDataRequest caoNhanDataReq = new HTTPCaoNhanTypeSingleFinishRequest.CaoNhanDataRequest();
				caoNhanDataReq.CaoNhanData = new HTTPCaoNhanData(caoNhanData);
				caoNhanDataReq.CaoNhanIdx = i;
				
				kyNgoForm.ListCaoNhanRequest.Add(caoNhanDataReq);
			}
		}
		
		GameManager.Instance.ActiveForm = FormName.SelectIntoDoiHinhForm;
	}
}
