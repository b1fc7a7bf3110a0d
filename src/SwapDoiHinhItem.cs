/*
 * Shows one character slot inside a SwapDoiHinhPopup. Set stores the popup, the slot index and the
 * character data, fills the name, avatar, rank icon and level, and resets the buttons to mode 0.
 * SetButtonMode chooses which action button is visible. The click handlers pass doiHinhIdx back to
 * the popup, or to SelectIntoDoiHinhForm, so Set must run before any click.
 */
using UnityEngine;

public class SwapDoiHinhItem : MonoBehaviour {
	
	public UISprite				bkg;
	public UILabel				nhanVatName;
	public NhanVatAvatar		avatar;
	public UISprite 			hangIcon;
	public UILabel				capDoLabel;
	public UIButton				thayDoiNhanVatBtn;
	public UIButton				thayDoiViTriBtn;
	
	HTTPGetUserInfoResponse.nhanvat nhanVatData;
	SwapDoiHinhPopup			swapPopup;
	/// <summary>
	/// Slot index in the lineup; -1 until Set or the property assigns it.
	/// </summary>
	int 						doiHinhIdx = -1;
	
	public int DoiHinhIdx
	{
		get { return doiHinhIdx; }
		set { doiHinhIdx = value; }
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public void Set(HTTPGetUserInfoResponse.nhanvat nv, int doiHinh_idx,SwapDoiHinhPopup popup)
	{
		if (!ConfigManager.instance.nhanVatCfgs.ContainsKey (nv.Name))
			return;
		swapPopup = popup;
		doiHinhIdx = doiHinh_idx;
		nhanVatData = nv;
		NhanVatCfg cfg = ConfigManager.instance.nhanVatCfgs [nv.Name];
		nhanVatName.text = cfg.TenHienThi;
		avatar.Set(nv.Name, false, -1, -1, 	nv.CapHoangKimNhanVat);	
		string hangName = string.Format ("icon_hang{0}", cfg.Hang);
		hangIcon.spriteName = hangName;
		capDoLabel.text = nv.Level.ToString ();
		SetButtonMode(0);
	}
	
	/// <summary>
	/// Mode 0 hides both buttons, mode 1 shows only the swap-position button, and mode 2 shows only
	/// the change-character button with the background dimmed to 0.7 grey. Any other value leaves
	/// the row as it was.
	/// </summary>
	public void SetButtonMode(int mode)
	{
		if (mode == 0)
		{
			NGUITools.SetActive(thayDoiViTriBtn.gameObject, false);
			NGUITools.SetActive(thayDoiNhanVatBtn.gameObject, false);
			bkg.color = new Color(1.0f,1.0f,1.0f);
		}
		if (mode == 1)
		{
			NGUITools.SetActive(thayDoiViTriBtn.gameObject, true);
			NGUITools.SetActive(thayDoiNhanVatBtn.gameObject, false);
			bkg.color = new Color(1.0f,1.0f,1.0f);
		}
		if (mode == 2)
		{
			NGUITools.SetActive(thayDoiViTriBtn.gameObject, false);
			NGUITools.SetActive(thayDoiNhanVatBtn.gameObject, true);
			bkg.color = new Color(0.7f,0.7f,0.7f);
		}		
	}
	
	
	public void OnBkgClick()
	{
		swapPopup.SetActive(doiHinhIdx);		
	}
	
	/// <summary>
	/// Ignored while no slot is assigned. Otherwise it opens the selection form aimed at this slot
	/// and then releases the popup.
	/// </summary>
	public void OnThayDoiNV()
	{
		if (doiHinhIdx == -1)
			return;
		
		GameManager.Instance.ActiveForm = FormName.SelectIntoDoiHinhForm;
		SelectIntoDoiHinhForm form = (SelectIntoDoiHinhForm)GameManager.Instance.FormDictionary[FormName.SelectIntoDoiHinhForm];
		form.TargetSlotIdx = doiHinhIdx;
		
		SwapDoiHinhPopup.Release();
	}
	
	
	public void OnThayDoiViTri()
	{
		swapPopup.SwapSelectedWith(doiHinhIdx);
	}
}
