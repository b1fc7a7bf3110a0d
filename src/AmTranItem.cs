/*
 * Shows ten slots built from DoiHinh.AmTran1 to AmTran10 and routes clicks on them. In each slot,
 * an id above zero means occupied, zero means empty and a negative id means locked. Set(userInfo)
 * stores the response and turns each id into a name and an HK value, then passes them to the list
 * overload, which drives the avatars. The ten click handlers forward a zero-based index to
 * OnThatTinhSlotClick, which reads ids from the stored response, so Set must run before any click.
 */
using UnityEngine;
using System.Collections.Generic;

public class AmTranItem : MonoBehaviour {
	
	public NhanVatAvatar[] nhanVatSlot;
	public UISprite[] nhanVatSprite;
	public UILabel congLabel;
	public UILabel thuLabel;
	public UILabel mauLabel;
	public UILabel noiLucLabel;
	public UILabel[] m_levelThatTinhLabel;
	public GameObject m_cuongHoaButtonObj;
	public GameObject m_thoatCuongHoaButtonObj;
	
	/// <summary>
	/// Assigned only by Set(HTTPGetUserInfoResponse); OnThatTinhSlotClick dereferences it.
	/// </summary>
	private HTTPGetUserInfoResponse _userInfo;
	private bool m_upgradeMode = false;
	/// <summary>
	/// When true, a click only opens a popup for an occupied slot and never opens a form or sends a
	/// request.
	/// </summary>
	public bool readOnlyMode = false;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void OnThatTinhSlotClick(int slot)
	{
		// Every -1 is overwritten below, so each entry ends up as the server id for that slot.
		int[] idThatTinh = new int[]{-1,-1,-1,-1,-1,-1,-1,-1,-1,-1};
		HTTPGetUserInfoResponse.doihinh doiHinh = _userInfo.DoiHinh;
		idThatTinh[0] = doiHinh.AmTran1;
		idThatTinh[1] = doiHinh.AmTran2;
		idThatTinh[2] = doiHinh.AmTran3;
		idThatTinh[3] = doiHinh.AmTran4;
		idThatTinh[4] = doiHinh.AmTran5;
		idThatTinh[5] = doiHinh.AmTran6;
		idThatTinh[6] = doiHinh.AmTran7;
		idThatTinh[7] = doiHinh.AmTran8;
		idThatTinh[8] = doiHinh.AmTran9;
		idThatTinh[9] = doiHinh.AmTran10;
		
		if (this.readOnlyMode)
		{
			if (idThatTinh[slot] > 0)
			{
				// Passes -1001 where the editable path passes a code built from the slot.
				NhanVatPopup.CreateByThatTinh(_userInfo, idThatTinh[slot], -1001);
			}
			return;
		}
		
		// Kiem tra xem vi tri tram huyet da duoc khoi tao hay chua
		if (idThatTinh[slot] == 0)
		{
			// For an empty slot, the selection form is activated and pointed at 2000 plus the
			// index, so slot index 3 targets 2003.
			GameManager.Instance.ActiveForm = FormName.SelectIntoDoiHinhForm;
			SelectIntoDoiHinhForm form = (SelectIntoDoiHinhForm)GameManager.Instance.FormDictionary[FormName.SelectIntoDoiHinhForm];
			form.TargetSlotIdx = 2000+slot;
		}
		else if (idThatTinh[slot] > 0)
		{
			// For an occupied slot, the popup receives 1000 plus the index, so index 3 gives 1003.
			NhanVatPopup.CreateByThatTinh(_userInfo, idThatTinh[slot], slot+1000);
		}
		else
		{
			// Kiem tra xem co bao nhieu that tinh tran do trong tui
			// |
			// |- Neu co thi cho mo
			// |-	Neu khong thi bay ra bang mua vat pham
			HTTPGetUserInfoResponse.vatphamtieuthu thatTinhTran = HTTP.Instance.UserInfo.Data.VatPhamTieuThu
				.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu item) {
					return item.Name == "VP_ThatTinhTran";
				});
			
			// A null Find result means no consumable with that name is held. In that case, or with
			// zero quantity, the purchase popup opens.
			if (thatTinhTran == null || thatTinhTran.Quantity == 0)
			{
				ThatTinhTranDoPopup.Create();
			}
			else
			{
				// The request carries the consumable's ID, not the clicked slot.
				HTTP.Instance.OpenAmTranSlot(HTTP.Instance.WaitForOpenAmTranSlot,
					thatTinhTran.ID
				);
			}
		}
	}

	/// <summary>
	/// Handler names are one-based; each one forwards its number minus one.
	/// </summary>
	public void OnThatTinhSlotClick1()
	{
		OnThatTinhSlotClick(0);
	}

	public void OnThatTinhSlotClick2()
	{
		OnThatTinhSlotClick(1);
	}

	public void OnThatTinhSlotClick3()
	{
		OnThatTinhSlotClick(2);
	}

	public void OnThatTinhSlotClick4()
	{
		OnThatTinhSlotClick(3);
	}

	public void OnThatTinhSlotClick5()
	{
		OnThatTinhSlotClick(4);
	}

	public void OnThatTinhSlotClick6()
	{
		OnThatTinhSlotClick(5);
	}

	public void OnThatTinhSlotClick7()
	{
		OnThatTinhSlotClick(6);
	}

	public void OnThatTinhSlotClick8()
	{
		OnThatTinhSlotClick(7);
	}

	public void OnThatTinhSlotClick9()
	{
		OnThatTinhSlotClick(8);
	}

	public void OnThatTinhSlotClick10()
	{
		OnThatTinhSlotClick(9);
	}
	
	public void Set(HTTPGetUserInfoResponse userInfo)
	{
		_userInfo = userInfo;
		
		int[] idNhanVat = new int[]{-1,-1,-1,-1,-1,-1,-1,-1,-1,-1};
		HTTPGetUserInfoResponse.doihinh doiHinh = userInfo.DoiHinh;
		idNhanVat[0] = doiHinh.AmTran1;
		idNhanVat[1] = doiHinh.AmTran2;
		idNhanVat[2] = doiHinh.AmTran3;
		idNhanVat[3] = doiHinh.AmTran4;
		idNhanVat[4] = doiHinh.AmTran5;
		idNhanVat[5] = doiHinh.AmTran6;
		idNhanVat[6] = doiHinh.AmTran7;
		idNhanVat[7] = doiHinh.AmTran8;
		idNhanVat[8] = doiHinh.AmTran9;
		idNhanVat[9] = doiHinh.AmTran10;
		List<string> nhanVatName = new List<string>();
		List<int> nhanVatLevel = new List<int>();
		List<int> nhanVatHK = new List<int>();

		for (int i=0; i<10; ++i)
		{
			if (idNhanVat[i] > 0)
			{
				// Name and HK come from the character record looked up by id. The level is
				// collected but never passed on.
				HTTPGetUserInfoResponse.nhanvat nv = HTTP.HTTPUserInfo.GetNhanVatByID(userInfo, idNhanVat[i]);
				nhanVatName.Add(nv.Name);
				nhanVatLevel.Add(nv.Level);
				nhanVatHK.Add(nv.CapHoangKimNhanVat);
			}
			else if (idNhanVat[i] == 0)
			{
				// Empty and locked slots get fixed placeholder names with zero level and HK.
				nhanVatName.Add("empty");
				nhanVatLevel.Add(0);
				nhanVatHK.Add(0);
			}
			else
			{
				nhanVatName.Add("thattinh_lock");
				nhanVatLevel.Add(0);
				nhanVatHK.Add(0);
			}
			
			// All ten level labels are hidden on every Set, whatever the slot holds.
			m_levelThatTinhLabel[i].gameObject.SetActive(false);
		}
		
		Set(nhanVatName, nhanVatLevel, nhanVatHK);
	}
	
	/// <summary>
	/// Each list must hold at least ten entries, and both arrays must have ten elements, because
	/// the loop indexes 0 to 9 directly.
	/// </summary>
	public void Set(List<string> nhanVatName, List<int> nhanVatLevel, List<int> nhanVatHK)
	{
		for (int i=0; i<10; ++i)
		{
			nhanVatSlot[i].Set(nhanVatName[i], false, -1, -1, nhanVatHK[i]);
			// Only names starting with "NV_" show the extra sprite, so the placeholder names keep
			// it hidden.
			if (nhanVatName[i].StartsWith("NV_"))
				NGUITools.SetActive(nhanVatSprite[i].gameObject, true);
			else
				NGUITools.SetActive(nhanVatSprite[i].gameObject, false);
		}
	}
}
