/*
 * Set keeps the user info and draws five slot pairs from it. Each hero is found by id, and each
 * pearl is looked up by id in the player's pearl list; the pearl slot is cleared when nothing
 * matches. Clicks read the kept info, so Set must run first. A hero click on an open slot (0 or
 * above, empty or filled) goes straight to the picker. Only a locked slot checks the scroll count
 * in HTTP.Instance's current data. Pearl clicks ignore the slot's state and only set up
 * LongChauForm before showing it.
 */
using UnityEngine;

/// <summary>
/// The Thiên long trận page of the formation screen: five hero slots and the five pearls beside
/// them. A hero slot of -1 is locked (opened with a VP_ThatTinhTran scroll, as the other side
/// formations), otherwise a click picks its hero on SelectIntoDoiHinhForm (target 3000 + slot). A
/// pearl slot click opens LongChauForm to pick the pearl for that slot.
/// </summary>
public class ThienLongTranItem : MonoBehaviour {

	public NhanVatAvatar[] nhanVatSlot = new NhanVatAvatar[5];
	public LongChauItem[] longChauSlot = new LongChauItem[5];

	private HTTPGetUserInfoResponse _userInfo;

	int[] GetNhanVatIds(HTTPGetUserInfoResponse.doihinh d)
	{
		return new int[] { d.NVLongTran1, d.NVLongTran2, d.NVLongTran3, d.NVLongTran4, d.NVLongTran5 };
	}

	int[] GetLongChauIds(HTTPGetUserInfoResponse.doihinh d)
	{
		return new int[] { d.LCLongTran1, d.LCLongTran2, d.LCLongTran3, d.LCLongTran4, d.LCLongTran5 };
	}

	public void OnNhanVatSlotClick(int slot)
	{
		int[] ids = GetNhanVatIds(_userInfo.DoiHinh);
		// Filled and empty slots both open the picker; a filled slot does not show a hero popup.
		if (ids[slot] >= 0)
		{
			SelectIntoDoiHinhForm form = (SelectIntoDoiHinhForm)GameManager.Instance.FormDictionary[FormName.SelectIntoDoiHinhForm];
			// The 3000 offset marks this page as the picker's target; slot 2 becomes 3002.
			form.TargetSlotIdx = 3000 + slot;
			GameManager.Instance.ActiveForm = FormName.SelectIntoDoiHinhForm;
			return;
		}

		HTTPGetUserInfoResponse.vatphamtieuthu vp = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_ThatTinhTran");
		// A missing scroll or a zero quantity opens the buy popup.
		if (vp == null || vp.Quantity == 0)
		{
			ThatTinhTranDoPopup.Create();
		}
		else
		{
			HTTP.Instance.OpenNhanVatLongTranSlot(HTTP.Instance.WaitForOpenNhanVatLongTranSlot, vp.ID);
		}
	}

	public void OnLongChauSlotClick(int slot)
	{
		LongChauForm form = (LongChauForm)GameManager.Instance.FormDictionary[FormName.LongChauForm];
		// Style, select flag and target are set before ActiveForm switches to the form.
		form.SelectStyle = LongChauForm.ESelectStyle.ES_DOI_LONG_CHAU;
		form.IsSelect = true;
		form.TargetSlotIndex = slot;
		GameManager.Instance.ActiveForm = FormName.LongChauForm;
	}

	public void OnNhanVatSlotClick1() { OnNhanVatSlotClick(0); }
	public void OnNhanVatSlotClick2() { OnNhanVatSlotClick(1); }
	public void OnNhanVatSlotClick3() { OnNhanVatSlotClick(2); }
	public void OnNhanVatSlotClick4() { OnNhanVatSlotClick(3); }
	public void OnNhanVatSlotClick5() { OnNhanVatSlotClick(4); }
	public void OnLongChauSlotClick1() { OnLongChauSlotClick(0); }
	public void OnLongChauSlotClick2() { OnLongChauSlotClick(1); }
	public void OnLongChauSlotClick3() { OnLongChauSlotClick(2); }
	public void OnLongChauSlotClick4() { OnLongChauSlotClick(3); }
	public void OnLongChauSlotClick5() { OnLongChauSlotClick(4); }

	public void Set(HTTPGetUserInfoResponse userInfo)
	{
		_userInfo = userInfo;
		int[] nvIds = GetNhanVatIds(userInfo.DoiHinh);
		int[] lcIds = GetLongChauIds(userInfo.DoiHinh);
		for (int i = 0; i < 5; ++i)
		{
			if (nvIds[i] > 0)
			{
				HTTPGetUserInfoResponse.nhanvat nv = HTTP.HTTPUserInfo.GetNhanVatByID(userInfo, nvIds[i]);
				nhanVatSlot[i].Set(nv.Name, false, -1, -1, nv.CapHoangKimNhanVat);
			}
			else
			{
				// 0 shows an empty slot and a negative id shows the lock.
				nhanVatSlot[i].Set(nvIds[i] == 0 ? "empty" : "thattinh_lock", false, -1, -1, 0);
			}

			// Copied into a local for the lambda.
			int lcId = lcIds[i];
			HTTPGetUserInfoResponse.longchau lc = userInfo.LongChau.Find(e => e.ID == lcId);
			if (lc != null)
			{
				longChauSlot[i].Set(lc, true);
			}
			else
			{
				longChauSlot[i].Clear();
			}
		}
	}
}
