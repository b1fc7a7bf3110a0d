/*
 * Shows one hidden-weapon item's stats in a popup and routes its buttons to the upgrade, refine
 * and swap screens. Only one popup exists at a time, held in the static instance. Create looks up
 * the item by ID in the cached user info, builds the prefab under the popup root and calls
 * CreateUI, which fills the item view and the four stat labels. Each button handler prepares its
 * target form, switches ActiveForm to it and then releases the popup. UpdateUI re-reads the item
 * by ID and keeps the current button mode.
 */
using UnityEngine;

public class AmKhiPopup : MonoBehaviour 
{	
	public AmKhiItem AKItem;

	public GameObject GroupUseBtn;
	public GameObject GroupShowInfoBtn;

	public UILabel ChiSoCong;
	public UILabel ChiSoThu;
	public UILabel ChiSoNoiLuc;
	public UILabel ChiSoMau;

	private HTTPGetUserInfoResponse.amkhi mAmKhiData;

	/// <summary>
	/// The single live popup; Create always releases the previous one before building a new one.
	/// </summary>
	public static AmKhiPopup instance = null;

	private void OnDoiAmKhiClick()
	{
		AmKhiForm form = (AmKhiForm) GameManager.Instance.FormDictionary[FormName.AmKhiForm];
		form.SelectStyle = AmKhiForm.ESelectStyle.ES_DOI_AM_KHI;
		form.IsSelect = true;

		// A result of zero or more is used as the slot index; otherwise the equipped character ID
		// is used. If neither applies, the method returns early, so the form is not shown and the
		// popup stays open.
		if(HTTP.Instance.UserInfo.IsLCInThienLongTran(mAmKhiData.ID) >= 0)
		{
			form.TargetSlotIndex = HTTP.Instance.UserInfo.IsLCInThienLongTran(mAmKhiData.ID);
		}
		else if(mAmKhiData.EquipNhanVatID > 0)
		{
			form.TargetNhanVatId = mAmKhiData.EquipNhanVatID;
		}
		else
		{
			return;
		}

		// The form is switched before Release, which destroys this popup's GameObject.
		GameManager.Instance.ActiveForm = FormName.AmKhiForm;
		AmKhiPopup.Release();
	}

	private void OnBoiDuongClick()
	{
		AmKhiBoiDuongForm form = (AmKhiBoiDuongForm) GameManager.Instance.FormDictionary[FormName.AmKhiBoiDuongForm];
		form.Set(mAmKhiData.ID);
		GameManager.Instance.ActiveForm = FormName.AmKhiBoiDuongForm;
		AmKhiPopup.Release();
	}

	private void OnLuyenKhiClick()
	{
		LuyenAmKhiPopup.Create(mAmKhiData.ID);
		AmKhiPopup.Release();
	}

	private void OnThangKhiClick()
	{
		ThangKhiForm form = (ThangKhiForm) GameManager.Instance.FormDictionary[FormName.ThangKhiForm];
		form.Set(mAmKhiData.ID);
		GameManager.Instance.ActiveForm = FormName.ThangKhiForm;
		AmKhiPopup.Release();
	}

	public void UpdateUI(int amKhiID)
	{
		// List.Find returns null when no item has this ID, and CreateUI then closes the popup.
		HTTPGetUserInfoResponse.amkhi amKhi = HTTP.Instance.UserInfo.Data.AmKhi.Find (
			delegate( HTTPGetUserInfoResponse.amkhi e ) {
			return e.ID == amKhiID;
		});

		// Reuses the mode from the last CreateUI call, so a refresh keeps the same button group
		// visible.
		CreateUI(amKhi, m_onlyShowInfo);
	}

	public void CreateUI(HTTPGetUserInfoResponse.amkhi amKhiData, bool onlyShowInfo)
	{
		if(amKhiData == null)
		{
			Release();
			return;
		}

		mAmKhiData = amKhiData;
		m_onlyShowInfo = onlyShowInfo;

		// Exactly one of the two button groups is active: info-only mode or the full action
		// buttons.
		if(m_onlyShowInfo)
		{
			GroupUseBtn.SetActive(false);
			GroupShowInfoBtn.SetActive(true);
		}
		else
		{
			GroupUseBtn.SetActive(true);
			GroupShowInfoBtn.SetActive(false);
		}

		AKItem.Set(mAmKhiData);

		AmKhi amKhiHelper = new AmKhi(mAmKhiData);
		// The casts drop any fractional part, so a value of 12.9 is shown as 12.
		int mau = (int) amKhiHelper.GetMau();
		int cong = (int) amKhiHelper.GetCong();
		int thu = (int) amKhiHelper.GetThu();
		int noiLuc = (int) amKhiHelper.GetNoiLuc();


		ChiSoCong.text = cong.ToString();
		ChiSoThu.text = thu.ToString();
		ChiSoNoiLuc.text = noiLuc.ToString();
		ChiSoMau.text = mau.ToString();

		m_hasSetupGUI = true;
	}

	/// <summary>
	/// Defaults to info-only mode until CreateUI sets it.
	/// </summary>
	private bool m_onlyShowInfo = true;

	public static void Create(int amKhiID, bool onlyShowInfo = true)
	{
		// An unknown ID gives null, so the popup is created and then immediately released by
		// CreateUI.
		HTTPGetUserInfoResponse.amkhi amKhi = HTTP.Instance.UserInfo.Data.AmKhi.Find (
			delegate( HTTPGetUserInfoResponse.amkhi e ) {
			return e.ID == amKhiID;
		});

		Create(amKhi, onlyShowInfo);
	}

	public static void Create(HTTPGetUserInfoResponse.amkhi amKhiData, bool onlyShowInfo = true)
	{
		Release ();

		instance = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("Prefab/GUI/Popup/AmKhiPopup"))).GetComponent<AmKhiPopup>();
		instance.transform.parent = GameManager.Instance.popupRoot.transform;
		instance.transform.localScale = Vector3.one;
		instance.transform.localPosition = new Vector3(0, 0, -80);

		instance.CreateUI(amKhiData, onlyShowInfo);
	}

	public static void Release()
	{
		if(instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
	}

	private void OnCloseClick()
	{
		Release();
	}

	// Use this for initialization
	void Start () 
	{	

	}
	
	private float m_timeUpdateRefresh = 0f;

	private bool m_hasSetupGUI = false;

	// Update is called once per frame
	void Update () 
	{	
	}
}
