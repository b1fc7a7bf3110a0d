/*
 * Shows a character's potential breakthrough screen: the character's avatar, grade icon, level and
 * remaining potential, the current breakthrough tier, the soul count the next tier needs and the
 * count owned. Set chooses the character. A button sends the chosen soul and character ids, and a
 * successful breakthrough re-syncs with a bonus shown.
 */
using UnityEngine;

public class DotPhaForm : BaseForm 
{
	public NhanVatAvatar startNhanVatAvatar;
	public UISprite startHangIcon;
	public UILabel startLvlLabel;
	public UILabel startTiemLuc;
	public UILabel tangLabel;
	public UILabel tanHonNeedLabel;
	public UILabel tanHonHaveLabel;
	
	private int nhanVatID = -1;	
	/// <summary>
	/// Id of the owned soul entry matching the character's name, or -1 when none is owned.
	/// </summary>
	private int honID = -1;
	#region MonoBehaviour
	void Start () 
	{
	
	}
	
	void Awake()
	{
	}
	
	// Update is called once per frame
	void Update () {
	}
	#endregion	
	
	public override void OnActive ()
	{
		base.OnActive ();
	}
	
	public void Set(int nhanvat_id)
	{
		nhanVatID = nhanvat_id;
		SyncWithNetworkData(false);
	}
	
	/// <summary>
	/// Returns early without user data, without a chosen character, or when that id is no longer in
	/// the character list. The config lookup by name is a dictionary indexer, so a name missing
	/// from nhanVatCfgs throws.
	/// </summary>
	public void SyncWithNetworkData(bool isShowPlus)
	{
		if (HTTP.Instance.UserInfo.Data == null)
		{
			return;
		}
		AccountInfoGUI infoGUI = gameObject.GetComponent<AccountInfoGUI>();
		infoGUI.SyncWithNetworkData();
		if (nhanVatID == -1) 
		{
			return;
		}
		
		
		HTTPGetUserInfoResponse.nhanvat nv = HTTP.Instance.UserInfo.Data.NhanVat.Find(e => e.Id == nhanVatID);
		if (nv == null) 
		{
			return;
		}
		NhanVatCfg cfg = ConfigManager.instance.nhanVatCfgs[nv.Name];
		startNhanVatAvatar.Set(nv.Name, false, -1, -1, nv.CapHoangKimNhanVat);
		string iconHangName = string.Format("icon_hang{0}", cfg.Hang);
		startHangIcon.spriteName = iconHangName;
		startLvlLabel.text = nv.Level.ToString();
		if (!isShowPlus)
		{
			startTiemLuc.text = ConfigManager.GetTiemLucConLai(nv).ToString();
		}
		else
		{
			// The bonus text uses NGUI color tags: [296400] sets the color and [-] ends it.
			startTiemLuc.text = ConfigManager.GetTiemLucConLai(nv).ToString() + "[296400] (+75)[-]";
		}
		
		tangLabel.text = nv.ThemHonTiemLucLevel.ToString();
		// Cost of the next tier, so the current tier plus one.
		tanHonNeedLabel.text = ConfigManager.GetTanHonNeed(cfg.Hang, nv.ThemHonTiemLucLevel + 1).ToString();
		//Get tan hon have
		var honNhanVat = HTTP.Instance.UserInfo.Data.HonNhanVat.Find(e => e.Name == nv.Name);
		if (honNhanVat != null)
		{
			tanHonHaveLabel.text = honNhanVat.Quantity.ToString();
		}
		else
		{
			tanHonHaveLabel.text = "0";
		}
		nhanVatID = nv.Id;
		honID = honNhanVat != null ? honNhanVat.Id : -1;
	}
	
	public void OnBackClick()
	{
		GameManager.Instance.ActiveForm = FormName.NhanVatForm;
	}
	
	public void OnDotPhaSuccess()
	{
		SyncWithNetworkData(true);
	}
	
	public void OnDotPhaClick()
	{
		HTTP.Instance.DungTanHonDotPha(HTTP.Instance.WaitForDungTanHonDotPha, honID, nhanVatID);
	}
	
	public override void OnDeactive ()
	{
		base.OnDeactive ();
	}
}
