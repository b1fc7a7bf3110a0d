/*
 * Set reads the formation's ten Thattinh ids in slot order, draws each avatar and level label, and
 * keeps the user info for later clicks, so it must run before any click. A click takes its slot
 * ids from that kept info but its scroll count from HTTP.Instance's current data. It then sends an
 * open or upgrade request, opens the hero picker, or shows the hero. Upgrade mode is only a flag:
 * it changes which branch a click takes and which labels and buttons show. Entering and leaving it
 * both redraw through Set.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The ten slots of the Thất tình trận page of the formation screen. A slot id of -1 is locked
/// (opened with a VP_ThatTinhTran scroll), 0 is open and empty (a hero is picked on
/// SelectIntoDoiHinhForm, target 1000 + slot), above 0 is the hero placed there. In upgrade mode a
/// click raises the slot's level with a scroll instead.
/// </summary>
public class ThatTinhItem : MonoBehaviour {

	public NhanVatAvatar[] nhanVatSlot = new NhanVatAvatar[10];
	public UILabel[] m_levelThatTinhLabel = new UILabel[10];
	public GameObject m_cuongHoaButtonObj;
	public GameObject m_thoatCuongHoaButtonObj;

	private HTTPGetUserInfoResponse _userInfo;
	private bool m_upgradeMode = false;

	int[] GetSlotIds(HTTPGetUserInfoResponse.doihinh doiHinh)
	{
		return new int[] { doiHinh.Thattinh1, doiHinh.Thattinh2, doiHinh.Thattinh3, doiHinh.Thattinh4, doiHinh.Thattinh5,
			doiHinh.Thattinh6, doiHinh.Thattinh7, doiHinh.Thattinh8, doiHinh.Thattinh9, doiHinh.Thattinh10 };
	}

	public void OnThatTinhSlotClick(int slot)
	{
		int[] idThatTinh = GetSlotIds(_userInfo.DoiHinh);

		HTTPGetUserInfoResponse.vatphamtieuthu thatTinhTran = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_ThatTinhTran");

		if (m_upgradeMode)
		{
			// In upgrade mode a locked slot ignores the click, while empty and filled slots can
			// both be upgraded.
			if (idThatTinh[slot] < 0)
			{
				return;
			}
			// A missing scroll or a zero quantity opens the buy popup instead of sending a
			// request.
			if (thatTinhTran == null || thatTinhTran.Quantity == 0)
			{
				ThatTinhTranDoPopup.Create();
				return;
			}
			HTTPUpgradeThatTinhTranSlot request = new HTTPUpgradeThatTinhTranSlot();
			request.Vp_Id = thatTinhTran.ID;
			request.Slot = slot;
			HTTP.Instance.UpgradeThatTinhTranSlot(request, HTTP.Instance.WaitForUpgradeThatTinhTranSlot);
			return;
		}

		if (idThatTinh[slot] == 0)
		{
			SelectIntoDoiHinhForm form = (SelectIntoDoiHinhForm)GameManager.Instance.FormDictionary[FormName.SelectIntoDoiHinhForm];
			// The 1000 offset marks the picker's target as this page; slot 3 becomes 1003.
			form.TargetSlotIdx = 1000 + slot;
			GameManager.Instance.ActiveForm = FormName.SelectIntoDoiHinhForm;
		}
		else if (idThatTinh[slot] > 0)
		{
			NhanVatPopup.CreateByThatTinh(_userInfo, idThatTinh[slot], slot);
		}
		else if (thatTinhTran == null || thatTinhTran.Quantity == 0)
		{
			ThatTinhTranDoPopup.Create();
		}
		else
		{
			HTTP.Instance.OpenThatTinhTranSlot(HTTP.Instance.WaitForOpenThatTinhTranSlot, thatTinhTran.ID);
		}
	}

	public void OnThatTinhSlotClick1() { OnThatTinhSlotClick(0); }
	public void OnThatTinhSlotClick2() { OnThatTinhSlotClick(1); }
	public void OnThatTinhSlotClick3() { OnThatTinhSlotClick(2); }
	public void OnThatTinhSlotClick4() { OnThatTinhSlotClick(3); }
	public void OnThatTinhSlotClick5() { OnThatTinhSlotClick(4); }
	public void OnThatTinhSlotClick6() { OnThatTinhSlotClick(5); }
	public void OnThatTinhSlotClick7() { OnThatTinhSlotClick(6); }
	public void OnThatTinhSlotClick8() { OnThatTinhSlotClick(7); }
	public void OnThatTinhSlotClick9() { OnThatTinhSlotClick(8); }
	public void OnThatTinhSlotClick10() { OnThatTinhSlotClick(9); }

	public void OnCuongHoaClick()
	{
		UpgradeMode(_userInfo);
	}

	public void OnThoatCuongHoaClick()
	{
		m_upgradeMode = false;
		Set(_userInfo);
	}

	public void UpgradeMode(HTTPGetUserInfoResponse userInfo)
	{
		m_upgradeMode = true;
		Set(userInfo);
	}

	public void Set(HTTPGetUserInfoResponse userInfo)
	{
		_userInfo = userInfo;

		int[] idNhanVat = GetSlotIds(userInfo.DoiHinh);
		// Indexed in the same slot order as the ids.
		int[] level = HTTP.HTTPUserInfo.GetLevelThatTinhFromUserInfo(userInfo);

		for (int i = 0; i < 10; ++i)
		{
			// The gold level stays 0 unless the slot holds a hero.
			int hk = 0;
			string name;
			if (idNhanVat[i] > 0)
			{
				HTTPGetUserInfoResponse.nhanvat nv = HTTP.HTTPUserInfo.GetNhanVatByID(userInfo, idNhanVat[i]);
				name = nv.Name;
				hk = nv.CapHoangKimNhanVat;
			}
			else if (idNhanVat[i] == 0)
			{
				name = "empty";
			}
			else
			{
				name = "thattinh_lock";
			}
			nhanVatSlot[i].Set(name, false, -1, -1, hk);

			m_levelThatTinhLabel[i].text = level[i].ToString();
			// Levels show only in upgrade mode, and never on locked slots.
			m_levelThatTinhLabel[i].gameObject.SetActive(m_upgradeMode && idNhanVat[i] >= 0);
		}

		m_cuongHoaButtonObj.SetActive(!m_upgradeMode);
		m_thoatCuongHoaButtonObj.SetActive(m_upgradeMode);
	}
}
