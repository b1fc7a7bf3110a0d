/*
 * Fills a battle result screen from a battle response: outcome text and colour by star count, the
 * number of rounds played, reward amounts, star icons, and one reward card per occupied squad
 * slot. Each card compares a member's level in the cached user info with the level in the
 * response's updated user info, so that a rise can be shown. Awake binds every child anchor to a
 * frame widget before layout happens. Close and replay clicks only raise events that the owner
 * subscribes to. SetResult reads shared HTTP.Instance state, so the user info and the battle
 * response must both be loaded before it is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleGiangHoResultPanel : MonoBehaviour
{
	public UILabel WinLabel;

	public UILabel HiepDauLabel;

	public UISprite[] stars = new UISprite[3];

	public EGGUIList DanhGia;

	public UILabel BacLabel;

	public UILabel KinhNghiemLabel;

	public EGGUIGrid squadGrid;

	public GameObject soHiepDauGrp;

	public GameObject saoAwardGrp;

	/// <summary>
	/// Used for the outcome label when star is 0; winColor below is used for 1 to 3 stars.
	/// </summary>
	private Color loseColor = new Color(0.76862746f, 0.7529412f, 0.7411765f);

	private Color winColor = new Color(0.8862745f, 0.45490196f, 0.12941177f);

	public UIWidget GameFrame;

	public event Action onClosePanel;

	public event Action onReplayLastGame;

	/// <summary>
	/// Each section runs only when its widget is assigned, so a prefab without some of these
	/// widgets skips those parts instead of failing.
	/// </summary>
	public void SetResult(HTTPBattleGiangHoResponse response)
	{
		if (this.soHiepDauGrp != null)
		{
			// Both groups are shown only when Team1 is the winning side.
			this.soHiepDauGrp.SetActive(response.BattleReplay.DoiThang == KetQuaTranDau.TeamEnum.Team1);
			this.saoAwardGrp.SetActive(response.BattleReplay.DoiThang == KetQuaTranDau.TeamEnum.Team1);
		}
		if (this.WinLabel != null)
		{
			// A star value outside 0 to 3 leaves the label's previous text and colour unchanged.
			if (response.star == 0)
			{
				this.WinLabel.text = Localization.instance.Get("BattleThua");
				this.WinLabel.color = this.loseColor;
			}
			else if (response.star == 1)
			{
				this.WinLabel.text = Localization.instance.Get("BattleThang1Sao");
				this.WinLabel.color = this.winColor;
			}
			else if (response.star == 2)
			{
				this.WinLabel.text = Localization.instance.Get("BattleThang2Sao");
				this.WinLabel.color = this.winColor;
			}
			else if (response.star == 3)
			{
				this.WinLabel.text = Localization.instance.Get("BattleThang3Sao");
				this.WinLabel.color = this.winColor;
			}
		}
		if (this.HiepDauLabel != null)
		{
			// The round count comes from the latest round that exists in the replay. For example,
			// Hiep3 being non-null gives "3" whatever Hiep2 holds, and only Hiep2 gives "2".
			if (response.BattleReplay.Hiep3 != null)
			{
				this.HiepDauLabel.text = "3";
			}
			else if (response.BattleReplay.Hiep2 != null)
			{
				this.HiepDauLabel.text = "2";
			}
			else
			{
				this.HiepDauLabel.text = "1";
			}
		}
		if (this.KinhNghiemLabel != null)
		{
			// Rewards are shown with a plus sign, so an ExpMonPhai of 150 reads "+150".
			this.KinhNghiemLabel.text = "+" + response.Reward.ExpMonPhai.ToString();
		}
		if (this.BacLabel != null)
		{
			this.BacLabel.text = "+" + response.Reward.Bac.ToString();
		}
		if (this.DanhGia != null)
		{
			// The icons are cumulative: star 2 shows the first two and hides the third. Reposition
			// then re-lays the list after the visibility changes.
			this.stars[0].gameObject.SetActive(response.star > 0);
			this.stars[1].gameObject.SetActive(response.star > 1);
			this.stars[2].gameObject.SetActive(response.star > 2);
			this.DanhGia.Reposition();
		}
		if (this.squadGrid != null)
		{
			// Destroy takes effect only at the end of the frame, so each old card is also
			// deactivated at once. This keeps it hidden while the new cards are added in this same
			// call.
			for (int i = 0; i < this.squadGrid.transform.childCount; i++)
			{
				Transform child = this.squadGrid.transform.GetChild(i);
				child.gameObject.SetActive(false);
				UnityEngine.Object.Destroy(child.gameObject);
			}
			// list and list2 are parallel: index j in both refers to the same squad member. Slots
			// are visited in order from 1 to 8, and slots with an id of 0 or less are skipped.
			List<NhanVat> list = new List<NhanVat>();
			List<int> list2 = new List<int>();
			if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot1 > 0)
			{
				// List.Find returns null when nothing matches, so every occupied slot id must
				// exist in both the cached and the updated character lists.
				HTTPGetUserInfoResponse.nhanvat nhanvat = HTTP.Instance.UserInfo.Data.NhanVat.Find((HTTPGetUserInfoResponse.nhanvat e) => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot1);
				HTTPGetUserInfoResponse.nhanvat nhanvat2 = HTTP.Instance.BattleGiangHoResponse.UpdateUserInfo.NhanVat.Find((HTTPGetUserInfoResponse.nhanvat e) => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot1);
				// list2 gets the new level only if it rose, and 0 otherwise. For example, 10
				// before and 11 after gives 11, while 10 and 10 gives 0.
				if (nhanvat2.Level > nhanvat.Level)
				{
					list2.Add(nhanvat2.Level);
				}
				else
				{
					list2.Add(0);
				}
				// The card is built from the pre-battle name and level. The updated level travels
				// separately through list2.
				NhanVat item = new NhanVat(nhanvat.Name, nhanvat.Level, 0);
				list.Add(item);
			}
			if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot2 > 0)
			{
				HTTPGetUserInfoResponse.nhanvat nhanvat3 = HTTP.Instance.UserInfo.Data.NhanVat.Find((HTTPGetUserInfoResponse.nhanvat e) => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot2);
				HTTPGetUserInfoResponse.nhanvat nhanvat4 = HTTP.Instance.BattleGiangHoResponse.UpdateUserInfo.NhanVat.Find((HTTPGetUserInfoResponse.nhanvat e) => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot2);
				if (nhanvat4.Level > nhanvat3.Level)
				{
					list2.Add(nhanvat4.Level);
				}
				else
				{
					list2.Add(0);
				}
				NhanVat item2 = new NhanVat(nhanvat3.Name, nhanvat3.Level, 0);
				list.Add(item2);
			}
			if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot3 > 0)
			{
				HTTPGetUserInfoResponse.nhanvat nhanvat5 = HTTP.Instance.UserInfo.Data.NhanVat.Find((HTTPGetUserInfoResponse.nhanvat e) => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot3);
				HTTPGetUserInfoResponse.nhanvat nhanvat6 = HTTP.Instance.BattleGiangHoResponse.UpdateUserInfo.NhanVat.Find((HTTPGetUserInfoResponse.nhanvat e) => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot3);
				if (nhanvat6.Level > nhanvat5.Level)
				{
					list2.Add(nhanvat6.Level);
				}
				else
				{
					list2.Add(0);
				}
				NhanVat item3 = new NhanVat(nhanvat5.Name, nhanvat5.Level, 0);
				list.Add(item3);
			}
			if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot4 > 0)
			{
				HTTPGetUserInfoResponse.nhanvat nhanvat7 = HTTP.Instance.UserInfo.Data.NhanVat.Find((HTTPGetUserInfoResponse.nhanvat e) => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot4);
				HTTPGetUserInfoResponse.nhanvat nhanvat8 = HTTP.Instance.BattleGiangHoResponse.UpdateUserInfo.NhanVat.Find((HTTPGetUserInfoResponse.nhanvat e) => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot4);
				if (nhanvat8.Level > nhanvat7.Level)
				{
					list2.Add(nhanvat8.Level);
				}
				else
				{
					list2.Add(0);
				}
				NhanVat item4 = new NhanVat(nhanvat7.Name, nhanvat7.Level, 0);
				list.Add(item4);
			}
			if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot5 > 0)
			{
				HTTPGetUserInfoResponse.nhanvat nhanvat9 = HTTP.Instance.UserInfo.Data.NhanVat.Find((HTTPGetUserInfoResponse.nhanvat e) => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot5);
				HTTPGetUserInfoResponse.nhanvat nhanvat10 = HTTP.Instance.BattleGiangHoResponse.UpdateUserInfo.NhanVat.Find((HTTPGetUserInfoResponse.nhanvat e) => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot5);
				if (nhanvat10.Level > nhanvat9.Level)
				{
					list2.Add(nhanvat10.Level);
				}
				else
				{
					list2.Add(0);
				}
				NhanVat item5 = new NhanVat(nhanvat9.Name, nhanvat9.Level, 0);
				list.Add(item5);
			}
			if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot6 > 0)
			{
				HTTPGetUserInfoResponse.nhanvat nhanvat11 = HTTP.Instance.UserInfo.Data.NhanVat.Find((HTTPGetUserInfoResponse.nhanvat e) => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot6);
				HTTPGetUserInfoResponse.nhanvat nhanvat12 = HTTP.Instance.BattleGiangHoResponse.UpdateUserInfo.NhanVat.Find((HTTPGetUserInfoResponse.nhanvat e) => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot6);
				if (nhanvat12.Level > nhanvat11.Level)
				{
					list2.Add(nhanvat12.Level);
				}
				else
				{
					list2.Add(0);
				}
				NhanVat item6 = new NhanVat(nhanvat11.Name, nhanvat11.Level, 0);
				list.Add(item6);
			}
			if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot7 > 0)
			{
				HTTPGetUserInfoResponse.nhanvat nhanvat13 = HTTP.Instance.UserInfo.Data.NhanVat.Find((HTTPGetUserInfoResponse.nhanvat e) => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot7);
				HTTPGetUserInfoResponse.nhanvat nhanvat14 = HTTP.Instance.BattleGiangHoResponse.UpdateUserInfo.NhanVat.Find((HTTPGetUserInfoResponse.nhanvat e) => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot7);
				if (nhanvat14.Level > nhanvat13.Level)
				{
					list2.Add(nhanvat14.Level);
				}
				else
				{
					list2.Add(0);
				}
				NhanVat item7 = new NhanVat(nhanvat13.Name, nhanvat13.Level, 0);
				list.Add(item7);
			}
			if (HTTP.Instance.UserInfo.Data.DoiHinh.Slot8 > 0)
			{
				HTTPGetUserInfoResponse.nhanvat nhanvat15 = HTTP.Instance.UserInfo.Data.NhanVat.Find((HTTPGetUserInfoResponse.nhanvat e) => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot8);
				HTTPGetUserInfoResponse.nhanvat nhanvat16 = HTTP.Instance.BattleGiangHoResponse.UpdateUserInfo.NhanVat.Find((HTTPGetUserInfoResponse.nhanvat e) => e.Id == HTTP.Instance.UserInfo.Data.DoiHinh.Slot8);
				if (nhanvat16.Level > nhanvat15.Level)
				{
					list2.Add(nhanvat16.Level);
				}
				else
				{
					list2.Add(0);
				}
				NhanVat item8 = new NhanVat(nhanvat15.Name, nhanvat15.Level, 0);
				list.Add(item8);
			}
			// Each card receives the same ExpNhanVat reward. The list2 value is passed as
			// SetData's star argument. If the component lookup returns null, the card object stays
			// in the grid without data.
			for (int j = 0; j < list.Count; j++)
			{
				NhanVat nhanVat = list[j];
				int star = list2[j];
				DeTuKhenThuong deTuKhenThuong = this.InstantiateDeTuKhenThuong(this.squadGrid.transform);
				if (deTuKhenThuong != null)
				{
					deTuKhenThuong.SetData(nhanVat.CodeName, response.Reward.ExpNhanVat, nhanVat.Level, star, true, nhanVat.CapHoangKimNhanVat);
				}
			}
			// Reposition runs once after all cards exist, so the grid lays them out together.
			this.squadGrid.Reposition();
		}
	}

	/// <summary>
	/// Loads the prefab from Resources on every call and parents the instance under the given
	/// transform. Local scale, rotation and position are reset so the card sits at the parent's
	/// origin until the grid repositions it. Returns null if the prefab has no DeTuKhenThuong
	/// component.
	/// </summary>
	private DeTuKhenThuong InstantiateDeTuKhenThuong(Transform parent)
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/GUI/Battle/DeTuKhenThuong"));
		gameObject.transform.parent = parent;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.transform.localPosition = Vector3.zero;
		return gameObject.GetComponent<DeTuKhenThuong>();
	}

	private void Awake()
	{
		// When no frame is assigned, a scene object named "GameFrame" is looked up instead.
		// GameObject.Find returns null if that object does not exist, so it must be in the scene
		// before this panel wakes.
		if (this.GameFrame == null)
		{
			UIWidget component = GameObject.Find("GameFrame").GetComponent<UIWidget>();
			this.SetGameFrame(component);
		}
		else
		{
			this.SetGameFrame(this.GameFrame);
		}
	}

	public void SetGameFrame(UIWidget gameFrame)
	{
		this.GameFrame = gameFrame;
		// Passing true includes inactive children, so anchors inside hidden groups such as
		// soHiepDauGrp are retargeted too. This method can be called again later to move every
		// anchor to another frame.
		UIAnchor[] componentsInChildren = base.GetComponentsInChildren<UIAnchor>(true);
		foreach (UIAnchor uIAnchor in componentsInChildren)
		{
			uIAnchor.widgetContainer = gameFrame;
		}
	}

	private void OnCloseBtnClick()
	{
		// With no subscriber nothing happens, including the tutorial calls. Otherwise the popup is
		// hidden before the close handler runs, and the next tutorial step is requested after it.
		if (this.onClosePanel != null)
		{
			if (TutorialPopup.instance != null)
			{
				TutorialPopup.instance.Hide();
			}
			this.onClosePanel();
			if (TutorialPopup.instance != null)
			{
				TutorialPopup.instance.ShowNextTutorial();
			}
		}
	}

	private void OnReplayBtnClick()
	{
		// The replay itself is left entirely to the subscriber. Without one, the click does
		// nothing.
		if (this.onReplayLastGame != null)
		{
			this.onReplayLastGame();
		}
	}
}
