using UnityEngine;

/// <summary>
/// The eight slots of the Hậu cung page of the formation screen. A slot id of -1 is locked (opened
/// with a VP_ThatTinhTran scroll, as the other side formations), otherwise a click picks the hero
/// for it on SelectIntoDoiHinhForm (target 4000 + slot).
/// </summary>
public class HauCungItem : MonoBehaviour {

	public NhanVatAvatar[] nhanVatSlot = new NhanVatAvatar[8];

	private HTTPGetUserInfoResponse _userInfo;

	int[] GetSlotIds(HTTPGetUserInfoResponse.doihinh doiHinh)
	{
		return new int[] { doiHinh.HauCung1, doiHinh.HauCung2, doiHinh.HauCung3, doiHinh.HauCung4,
			doiHinh.HauCung5, doiHinh.HauCung6, doiHinh.HauCung7, doiHinh.HauCung8 };
	}

	public void OnHauCungSlotClick(int slot)
	{
		int[] ids = GetSlotIds(_userInfo.DoiHinh);
		if (ids[slot] >= 0)
		{
			SelectIntoDoiHinhForm form = (SelectIntoDoiHinhForm)GameManager.Instance.FormDictionary[FormName.SelectIntoDoiHinhForm];
			form.TargetSlotIdx = 4000 + slot;
			GameManager.Instance.ActiveForm = FormName.SelectIntoDoiHinhForm;
			return;
		}

		HTTPGetUserInfoResponse.vatphamtieuthu vp = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(e => e.Name == "VP_ThatTinhTran");
		if (vp == null || vp.Quantity == 0)
		{
			ThatTinhTranDoPopup.Create();
		}
		else
		{
			HTTP.Instance.OpenHauCungSlot(HTTP.Instance.WaitForOpenHauCungSlot, vp.ID);
		}
	}

	public void OnHauCungSlotClick1() { OnHauCungSlotClick(0); }
	public void OnHauCungSlotClick2() { OnHauCungSlotClick(1); }
	public void OnHauCungSlotClick3() { OnHauCungSlotClick(2); }
	public void OnHauCungSlotClick4() { OnHauCungSlotClick(3); }
	public void OnHauCungSlotClick5() { OnHauCungSlotClick(4); }
	public void OnHauCungSlotClick6() { OnHauCungSlotClick(5); }
	public void OnHauCungSlotClick7() { OnHauCungSlotClick(6); }
	public void OnHauCungSlotClick8() { OnHauCungSlotClick(7); }

	public void Set(HTTPGetUserInfoResponse userInfo)
	{
		_userInfo = userInfo;
		int[] ids = GetSlotIds(userInfo.DoiHinh);
		for (int i = 0; i < ids.Length; ++i)
		{
			if (ids[i] > 0)
			{
				HTTPGetUserInfoResponse.nhanvat nv = HTTP.HTTPUserInfo.GetNhanVatByID(userInfo, ids[i]);
				nhanVatSlot[i].Set(nv.Name, false, -1, -1, nv.CapHoangKimNhanVat);
			}
			else
			{
				nhanVatSlot[i].Set(ids[i] == 0 ? "empty" : "thattinh_lock", false, -1, -1, 0);
			}
		}
	}
}
