/*
 * Shows one master's training entry: CreateUI fills in the portrait and name from the session data
 * and starts in the unfinished state. Update then counts down to the session end and, once it
 * passes, shows the experience reward and stops updating. The two click handlers ask the server to
 * finish the session, either plainly or by spending six VP_BinhRuou items. Finish swaps to the
 * finished state and builds one reward row per filled lineup slot. It compares the levels held in
 * HTTP.Instance.UserInfo with those in the response to show any level-up.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CaoNhanAllPage : MonoBehaviour {

	public UISprite caoNhanAvatar; 
	public UILabel caoNhanName; 
	
	public GameObject group1;
	public GameObject group2;
	
	public UILabel phanThuongLabel;
	public UILabel thoiGianLabel;

	public GameObject unfinishGroup;
	public GameObject finishGroup;

	/// <summary>
	/// Index passed to the finish request; it stays -1 until CreateUI or the setter assigns it.
	/// </summary>
	private int m_idx = -1;

	public int CaoNhanIdx
	{
		get { return m_idx; }
		set{ m_idx = value; }
	}



	/// <summary>
	/// Session data set by CreateUI; Update does nothing while it is null.
	/// </summary>
	private HTTPCaoNhanData m_data;

	public void CreateUI(HTTPCaoNhanData data, int idx)
	{
		m_data = data;
		m_idx = idx;

		// The sprite name is the prefix plus data.A, so A = 3 selects "Avatar_CaoNhan3".
		caoNhanAvatar.spriteName = "Avatar_CaoNhan" + data.A;
		
		
		// A value of A outside 1 to 5 leaves the name label with whatever text it already had.
		switch (data.A) {
		case 1:
			caoNhanName.text = "Đệ Nhất Kiếm";
			break;
		case 2:
			caoNhanName.text = "Tây Vực Cao Tăng";
			break;
		case 3:
			caoNhanName.text = "Bạch Mi Ma Nữ";
			break;
		case 4:
			caoNhanName.text = "Vô danh lão đầu";
			break;
		case 5:
			caoNhanName.text = "Siêu Cấp Nhẫn giả";
			break;
		}
		
		// Every new entry starts in the unfinished state, even if this page showed a finished
		// result before.
		NGUITools.SetActive (this.finishGroup, false);
		NGUITools.SetActive (this.unfinishGroup, true);
		this.enabled = true;
	}

	/// <summary>
	/// Loads the reward-row prefab and parents it under the grid. It resets the local scale,
	/// rotation and position so the grid controls where the row sits. Returns null if the prefab
	/// lacks a DeTuKhenThuong component.
	/// </summary>
	private DeTuKhenThuong InstantiateDeTuKhenThuong(Transform parent)
	{
		GameObject obj = Instantiate (Resources.Load ("Prefab/GUI/Battle/DeTuKhenThuong")) as GameObject;
		obj.transform.parent = parent;
		obj.transform.localScale = Vector3.one;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localPosition = Vector3.zero;
		
		return obj.GetComponent<DeTuKhenThuong> ();
	}

	public void Finish(int exp, HTTPGetUserInfoResponse updateInfo)
	{
		NGUITools.SetActive (this.finishGroup, true);
		NGUITools.SetActive (this.unfinishGroup, false);
		
		// Without an EGGUIGrid on the finish group, only the group swap happens and no rows are
		// built.
		EGGUIGrid grid = finishGroup.GetComponent<EGGUIGrid> ();
		
		if (grid != null) {
			// Rows from an earlier call are removed first, so repeated calls don't stack duplicate
			// rows.
			for (int i = 0; i < grid.transform.childCount; ++i) {
				Destroy (grid.transform.GetChild (i).gameObject);
			}
			
			// The two lists stay parallel: index i in each belongs to the same lineup slot, in
			// order Slot1 to Slot8.
			List<NhanVat> angryNhanVatList = new List<NhanVat>();
			List<int> closeMsgList = new List<int>();
			
			// A slot value of 0 or less means empty and is skipped. The same block repeats for all
			// eight slots.
			if( HTTP.Instance.UserInfo.Data.DoiHinh.Slot1 > 0 )
			{
				// postNhanVat comes from HTTP.Instance.UserInfo, so this call must come before
				// that data is replaced by updateInfo. Otherwise both levels match and no level-up
				// is ever shown.
				HTTPGetUserInfoResponse.nhanvat postNhanVat = HTTP.Instance.UserInfo.Data.NhanVat.Find( e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot1);
				HTTPGetUserInfoResponse.nhanvat updateNhanVat = updateInfo.NhanVat.Find( e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot1);
				
				// The level-up value is the new level, or 0 if it didn't rise. Old level 9 and new
				// level 10 gives 10; 9 and 9 gives 0.
				if( updateNhanVat.Level > postNhanVat.Level ) closeMsgList.Add(updateNhanVat.Level);
				else closeMsgList.Add(0);
				
				// The row shows the level from before the finish; the new level is carried only in
				// closeMsgList.
				NhanVat nhanVat = new NhanVat(postNhanVat.Name, postNhanVat.Level, 0);
				angryNhanVatList.Add(nhanVat);
			}
			
			if( HTTP.Instance.UserInfo.Data.DoiHinh.Slot2 > 0 )
			{
				HTTPGetUserInfoResponse.nhanvat postNhanVat = HTTP.Instance.UserInfo.Data.NhanVat.Find( e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot2);
				HTTPGetUserInfoResponse.nhanvat updateNhanVat = updateInfo.NhanVat.Find( e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot2);
				
				if( updateNhanVat.Level > postNhanVat.Level ) closeMsgList.Add(updateNhanVat.Level);
				else closeMsgList.Add(0);
				
				NhanVat nhanVat = new NhanVat(postNhanVat.Name, postNhanVat.Level, 0);
				angryNhanVatList.Add(nhanVat);
			}
			
			if( HTTP.Instance.UserInfo.Data.DoiHinh.Slot3 > 0 )
			{
				HTTPGetUserInfoResponse.nhanvat postNhanVat = HTTP.Instance.UserInfo.Data.NhanVat.Find( e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot3);
				HTTPGetUserInfoResponse.nhanvat updateNhanVat = updateInfo.NhanVat.Find( e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot3);
				
				if( updateNhanVat.Level > postNhanVat.Level ) closeMsgList.Add(updateNhanVat.Level);
				else closeMsgList.Add(0);
				
				NhanVat nhanVat = new NhanVat(postNhanVat.Name, postNhanVat.Level, 0);
				angryNhanVatList.Add(nhanVat);
			}
			
			if( HTTP.Instance.UserInfo.Data.DoiHinh.Slot4 > 0 )
			{
				HTTPGetUserInfoResponse.nhanvat postNhanVat = HTTP.Instance.UserInfo.Data.NhanVat.Find( e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot4);
				HTTPGetUserInfoResponse.nhanvat updateNhanVat = updateInfo.NhanVat.Find( e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot4);
				
				if( updateNhanVat.Level > postNhanVat.Level ) closeMsgList.Add(updateNhanVat.Level);
				else closeMsgList.Add(0);
				
				NhanVat nhanVat = new NhanVat(postNhanVat.Name, postNhanVat.Level, 0);
				angryNhanVatList.Add(nhanVat);
			}
			
			if( HTTP.Instance.UserInfo.Data.DoiHinh.Slot5 > 0 )
			{
				HTTPGetUserInfoResponse.nhanvat postNhanVat = HTTP.Instance.UserInfo.Data.NhanVat.Find( e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot5);
				HTTPGetUserInfoResponse.nhanvat updateNhanVat = updateInfo.NhanVat.Find( e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot5);
				
				if( updateNhanVat.Level > postNhanVat.Level ) closeMsgList.Add(updateNhanVat.Level);
				else closeMsgList.Add(0);
				
				NhanVat nhanVat = new NhanVat(postNhanVat.Name, postNhanVat.Level, 0);
				angryNhanVatList.Add(nhanVat);
			}
			
			if( HTTP.Instance.UserInfo.Data.DoiHinh.Slot6 > 0 )
			{
				HTTPGetUserInfoResponse.nhanvat postNhanVat = HTTP.Instance.UserInfo.Data.NhanVat.Find( e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot6);
				HTTPGetUserInfoResponse.nhanvat updateNhanVat = updateInfo.NhanVat.Find( e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot6);
				
				if( updateNhanVat.Level > postNhanVat.Level ) closeMsgList.Add(updateNhanVat.Level);
				else closeMsgList.Add(0);
				
				NhanVat nhanVat = new NhanVat(postNhanVat.Name, postNhanVat.Level, 0);
				angryNhanVatList.Add(nhanVat);
			}
			
			if( HTTP.Instance.UserInfo.Data.DoiHinh.Slot7 > 0 )
			{
				HTTPGetUserInfoResponse.nhanvat postNhanVat = HTTP.Instance.UserInfo.Data.NhanVat.Find( e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot7);
				HTTPGetUserInfoResponse.nhanvat updateNhanVat = updateInfo.NhanVat.Find( e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot7);
				
				if( updateNhanVat.Level > postNhanVat.Level ) closeMsgList.Add(updateNhanVat.Level);
				else closeMsgList.Add(0);
				
				NhanVat nhanVat = new NhanVat(postNhanVat.Name, postNhanVat.Level, 0);
				angryNhanVatList.Add(nhanVat);
			}
			
			if( HTTP.Instance.UserInfo.Data.DoiHinh.Slot8 > 0 )
			{
				HTTPGetUserInfoResponse.nhanvat postNhanVat = HTTP.Instance.UserInfo.Data.NhanVat.Find( e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot8);
				HTTPGetUserInfoResponse.nhanvat updateNhanVat = updateInfo.NhanVat.Find( e => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot8);
				
				if( updateNhanVat.Level > postNhanVat.Level ) closeMsgList.Add(updateNhanVat.Level);
				else closeMsgList.Add(0);
				
				NhanVat nhanVat = new NhanVat(postNhanVat.Name, postNhanVat.Level, 0);
				angryNhanVatList.Add(nhanVat);
			}
			
			for( int i = 0; i < angryNhanVatList.Count; i++)
			{
				NhanVat nhanVat = angryNhanVatList[i];
				int closeMsg = closeMsgList[i];
				
				// Each filled slot gets the same exp value; only its name, level and level-up
				// value differ.
				DeTuKhenThuong detuKhenThuong =  InstantiateDeTuKhenThuong(grid.transform);
				if (detuKhenThuong != null)
				{
					detuKhenThuong.SetData( nhanVat.CodeName, exp, nhanVat.Level, closeMsg, false, nhanVat.CapHoangKimNhanVat);
				}
			}
			
			// Lays out the newly created rows in the grid.
			grid.Reposition ();
		}
	}
	

	void Update () {
		if (m_data != null) {
			// A positive delta is the time left before m_data.KT, measured against server time
			// rather than the device clock.
			System.TimeSpan delta = m_data.KT - HTTP.Instance.UserInfo.GetServerTimeNow();
			if (delta.TotalSeconds < 0) // Cao nhan report
			{
				NGUITools.SetActive (group1, false);
				NGUITools.SetActive (group2, true);
				phanThuongLabel.text = string.Format("Đệ tử ra trận được {0} điểm kinh nghiệm", ConfigManager.instance.GetCaoNhanExp(m_data.L));
				// Disabling the component stops Update, so the reward text is set once and the
				// countdown no longer runs.
				this.enabled = false;
			}
			else
			{
				NGUITools.SetActive (group1, true);
				NGUITools.SetActive (group2, false);
				// Hours come from TotalHours, so they can pass 23. A delta of 1 day, 1 h, 3 min, 7
				// s shows as "25:03:07".
				thoiGianLabel.text = string.Format("{0}:{1}:{2}",
				                                   ((int)delta.TotalHours).ToString( "00" ), 
				                                   delta.Minutes.ToString( "00" ), 
				                                   delta.Seconds.ToString( "00" ));
			}
		}
	}
	
	void OnFinishNormalClick() {
		// The page is stored on HTTP.Instance before the request is sent.
		HTTP.Instance.ActiveCaoNhanAllPage = this;
		// Passes -1 where the wine path passes the item's ID.
		HTTP.Instance.FinishCaoNhanChiDiemAll (new HTTP.OnRequest(HTTP.Instance.WaitForFinishCaoNhanChiDiemAll), m_idx, -1);
	}

	void OnFinishRuouClick() {
		// A null result means the user owns no VP_BinhRuou item, and the check below treats that
		// the same as having fewer than six.
		HTTPGetUserInfoResponse.vatphamtieuthu milkwineVatPham = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find( e => e.Name == "VP_BinhRuou");

		if( milkwineVatPham == null || milkwineVatPham.Quantity < 6)
		{
			MessagePopup.Create("Không đủ 6 bình nữ nhi hồng!");
			return;
		}

		HTTP.Instance.ActiveCaoNhanAllPage = this;
		HTTP.Instance.FinishCaoNhanChiDiemAll (new HTTP.OnRequest(HTTP.Instance.WaitForFinishCaoNhanChiDiemAll), m_idx, milkwineVatPham.ID);
	}
}
