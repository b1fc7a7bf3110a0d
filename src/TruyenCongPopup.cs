/*
 * Lets the player pick one of four training elixirs, named VP_TruyenCong1 to VP_TruyenCong4, and
 * passes the choice to the training form. Create fills each slot from the user's owned-item list
 * and uses a zero-quantity placeholder when an item is missing, so all four slots always show.
 * Choosing a slot closes the popup and sends its number, 1 to 4, to TruyenCongLucForm.SetLinhduoc.
 */
using UnityEngine;

public class TruyenCongPopup : MonoBehaviour
{
	public VatPhamTieuThuItem linhDuoc1;
	public VatPhamTieuThuItem linhDuoc2;
	public VatPhamTieuThuItem linhDuoc3;
	public VatPhamTieuThuItem linhDuoc4;

	/// <summary>
	/// The one open popup; Create replaces it and Release destroys and clears it.
	/// </summary>
	public static TruyenCongPopup instance = null;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	public static void Release()
	{
		if (instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
	}

	void OnCloseClick()
	{
		Release();
	}

	/// <summary>
	/// Release runs first, so only one list popup exists at a time.
	/// </summary>
	public static void Create()
	{
		Release();
		
		instance = ((GameObject)Instantiate(Resources.Load("Prefab/GUI/TruyenCongPopup"))).GetComponent<TruyenCongPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = new Vector3(1f, 1f, 1f);
		instance.transform.localPosition = new Vector3(0, 0, -10);

		// Find returns the first entry with this exact name, or null when the player has none.
		HTTPGetUserInfoResponse.vatphamtieuthu item1 = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu obj)
		{
			return obj.Name == "VP_TruyenCong1";
		});
		if (item1 == null)
		{
			// The placeholder only feeds the slot display and is not added to the user's list.
			item1 = new HTTPGetUserInfoResponse.vatphamtieuthu();
			item1.Name = "VP_TruyenCong1";
			item1.Quantity = 0;
		}
		instance.linhDuoc1.Set(item1);

		HTTPGetUserInfoResponse.vatphamtieuthu item2 = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu obj)
		{
			return obj.Name == "VP_TruyenCong2";
		});
		if (item2 == null)
		{
			item2 = new HTTPGetUserInfoResponse.vatphamtieuthu();
			item2.Name = "VP_TruyenCong2";
			item2.Quantity = 0;
		}
		instance.linhDuoc2.Set(item2);
		
		HTTPGetUserInfoResponse.vatphamtieuthu item3 = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu obj)
		{
			return obj.Name == "VP_TruyenCong3";
		});
		if (item3 == null)
		{
			item3 = new HTTPGetUserInfoResponse.vatphamtieuthu();
			item3.Name = "VP_TruyenCong3";
			item3.Quantity = 0;
		}
		instance.linhDuoc3.Set(item3);
		
		HTTPGetUserInfoResponse.vatphamtieuthu item4 = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu obj)
		{
			return obj.Name == "VP_TruyenCong4";
		});
		if (item4 == null)
		{
			item4 = new HTTPGetUserInfoResponse.vatphamtieuthu();
			item4.Name = "VP_TruyenCong4";
			item4.Quantity = 0;
		}
		instance.linhDuoc4.Set(item4);
	}

	/// <summary>
	/// The training form comes from GameManager's dictionary, so it can still be reached after the
	/// popup is released.
	/// </summary>
	public void OnSelectLinhDuoc1()
	{
		Release();
		
		TruyenCongLucForm form = (TruyenCongLucForm) GameManager.Instance.FormDictionary[FormName.TruyenCongLucForm];
		form.SetLinhduoc(1);
	}

	public void OnSelectLinhDuoc2()
	{
		Release();
		
		TruyenCongLucForm form = (TruyenCongLucForm) GameManager.Instance.FormDictionary[FormName.TruyenCongLucForm];
		form.SetLinhduoc(2);
	}

	public void OnSelectLinhDuoc3()
	{
		Release();
		
		TruyenCongLucForm form = (TruyenCongLucForm) GameManager.Instance.FormDictionary[FormName.TruyenCongLucForm];
		form.SetLinhduoc(3);
	}

	public void OnSelectLinhDuoc4()
	{
		Release();
		
		TruyenCongLucForm form = (TruyenCongLucForm) GameManager.Instance.FormDictionary[FormName.TruyenCongLucForm];
		form.SetLinhduoc(4);
	}
}
