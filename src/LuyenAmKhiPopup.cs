/*
 * Opens a single popup for refining one weapon entry with the VP_ThienThach stone, and replaces
 * any copy already open. Create builds it under the popup root. With a positive ID it fills the
 * stat labels and the stone count from the user data held in HTTP.Instance. With ID 0 it stays
 * hidden and switches to AmKhiForm in selection mode instead. The two buttons send one-stone or
 * ten-stone refine requests. UpdateLuyenKhi later shows the gained amount and re-reads the weapon
 * and stone entries from the same cached data.
 */
using UnityEngine;

public class LuyenAmKhiPopup : MonoBehaviour {

	public AmKhiItem AKItem;
	public OtherAvatar VPAvatar;
	public UILabel StartMau, StartCong, StartThu, StartNoiLuc, MauBonus;

	public static LuyenAmKhiPopup instance;
	public static string VPThienThachName = "VP_ThienThach";

	/// <summary>
	/// Both fields start as empty objects but are replaced by List.Find results, which are null
	/// when no entry matches.
	/// </summary>
	private HTTPGetUserInfoResponse.vatphamtieuthu mVatPhamData = new HTTPGetUserInfoResponse.vatphamtieuthu();
	private HTTPGetUserInfoResponse.amkhi mAmKhiData = new HTTPGetUserInfoResponse.amkhi();

	public void CreateUI(int amKhiID)
	{
		gameObject.SetActive(true);

		// A missing weapon ID shows an error and destroys the popup, which was already activated
		// on the line above.
		mAmKhiData = HTTP.Instance.UserInfo.Data.AmKhi.Find(e => e.ID == amKhiID);
		if (mAmKhiData == null) {MessagePopup.Create("Sai thông tin ám khí"); Release(); return;}
		
		OtherCfg.AmKhiConfig.AmKhiConfigData cfgData = null;
		// The config lookup by the weapon's Name only serves as a check here; a missing entry
		// aborts the same way.
		if (!ConfigManager.instance.otherCfg.AmKhiCfg.DAmKhi.TryGetValue(mAmKhiData.Name, out cfgData)) {MessagePopup.Create("Sai thông tin ám khí"); Release(); return;}
		
		AKItem.Set(mAmKhiData);
		
		AmKhi amKhi = new AmKhi(mAmKhiData);
		// The int casts drop any fractional part, so a stat of 12.9 shows as 12.
		StartMau.text = ((int)amKhi.GetMau()).ToString();
		StartCong.text = ((int)amKhi.GetCong()).ToString();
		StartThu.text = ((int)amKhi.GetThu()).ToString();
		StartNoiLuc.text = ((int)amKhi.GetNoiLuc()).ToString();
		// The bonus label stays hidden until a refine result arrives through UpdateLuyenKhi.
		MauBonus.gameObject.SetActive(false);
		
		// The stone entry is found by name; if the player owns none it is null and the count shown
		// stays 0.
		mVatPhamData = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e) { return (e.Name == VPThienThachName); });
		int amount = 0;
		if (mVatPhamData != null) amount = mVatPhamData.Quantity;
		VPAvatar.Set(VPThienThachName, true, 0, 0, 0, 0, 0, amount, 0, 0, 0, 0);
	}
	#region Button Click Event ***********************************************
	
	// ************** OnUIButtonClick **************
	private void OnNhatLuyenBtClick()
	{
		// This checks only the cached stone count, not the server's, and one stone is enough for a
		// single refine.
		if (mVatPhamData != null && mVatPhamData.Quantity > 0)
		{
			HTTPLuyenKhiRequest request = new HTTPLuyenKhiRequest();
			request.AmKhiID = mAmKhiData.ID;
			request.VatPhamID = mVatPhamData.ID;
			request.Dung10Lan = false;
			HTTP.Instance.RequestLuyenKhi(request, HTTP.Instance.WaitForLuyenKhi);
		}
		else
		{
			VatPhamTieuThuCfg cfgData = ConfigManager.instance.vatPhamTieuThuCfgs[VPThienThachName];
			MessagePopup.Create("Không đủ "+cfgData.TenHienThi);
		}
	}
	private void OnThapLuyenBtClick()
	{
		// The ten-times refine needs at least 10 stones; with 9 the player gets the same shortage
		// message as a single refine.
		if (mVatPhamData != null && mVatPhamData.Quantity >= 10)
		{
			HTTPLuyenKhiRequest request = new HTTPLuyenKhiRequest();
			request.AmKhiID = mAmKhiData.ID;
			request.VatPhamID = mVatPhamData.ID;
			request.Dung10Lan = true;
			HTTP.Instance.RequestLuyenKhi(request, HTTP.Instance.WaitForLuyenKhi);
		}
		else
		{
			VatPhamTieuThuCfg cfgData = ConfigManager.instance.vatPhamTieuThuCfgs[VPThienThachName];
			MessagePopup.Create("Không đủ "+cfgData.TenHienThi);
		}
	}
	
	#endregion
	
	// ************** Public Functions **************
	public void UpdateLuyenKhi(int tiemLucAdd)
	{
		MauBonus.gameObject.SetActive(true);
		// For example, tiemLucAdd 35 shows "+35"; only the health label is recomputed below, and
		// the other three stat labels keep their earlier values.
		MauBonus.text = "+"+tiemLucAdd.ToString();
		
		// The predicate reads mAmKhiData.ID before Find returns, so the old ID is used to pick up
		// the refreshed cached entry for the health label and later requests.
		mAmKhiData = HTTP.Instance.UserInfo.Data.AmKhi.Find(delegate(HTTPGetUserInfoResponse.amkhi e) { return (e.ID == mAmKhiData.ID); });
		AmKhi amKhi = new AmKhi(mAmKhiData);
		StartMau.text = ((int)amKhi.GetMau()).ToString();
		
		mVatPhamData = HTTP.Instance.UserInfo.Data.VatPhamTieuThu.Find(delegate(HTTPGetUserInfoResponse.vatphamtieuthu e) { return (e.Name == VPThienThachName); });
		int amount = 0;
		if (mVatPhamData != null) amount = mVatPhamData.Quantity;
		VPAvatar.Set(VPThienThachName, true, 0, 0, 0, 0, 0, amount, 0, 0, 0, 0);
		
	}


	// ------------------------------------- Static ---------------------------
	// ************** Static Functions **************
	public static void Create(int amkhiID = 0)
	{
		// Release runs first, so a second Create destroys the open popup rather than stacking
		// another.
		Release();
		instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/GUI/Popup/LuyenAmKhiPopup"))).GetComponent<LuyenAmKhiPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = Vector3.one;
		instance.transform.localPosition = Vector3.zero;
		
		// The default ID of 0 means no weapon has been chosen yet: the instance exists but is
		// inactive while the weapon form is opened for selection.
		if (amkhiID > 0)
		{
			instance.CreateUI(amkhiID);
		}
		else
		{
			instance.gameObject.SetActive(false);
			
			AmKhiForm form = GameManager.Instance.FormDictionary[FormName.AmKhiForm] as AmKhiForm;
			// The Unity object bool test is false for both null and a destroyed form, so nothing
			// is switched in either case.
			if (form)
			{
				form.SelectStyle = AmKhiForm.ESelectStyle.ES_NONE;
				form.IsSelect = true;
				GameManager.Instance.ActiveForm = FormName.AmKhiForm;
			}
		}
	}
	public static void Release()
	{
		if (instance != null)
		{
			UnityEngine.GameObject.Destroy(instance.gameObject);
			instance = null;
		}
	}

	private void OnCloseClick()
	{
		Release();
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
