/*
 * Runs the settings screen: sound toggle, logout confirmation, help and contact pages, email, and
 * gift code entry. Awake anchors child widgets to the game frame. OnActive refreshes the account
 * info, lazily loads the shared settings JSON, and hides the gift code group when the server lock
 * string lists this version.
 */
using System;

using UnityEngine;

// The settings form.
public class SettingsForm : BaseForm
{
	/// <summary>
	/// Loaded once and shared, so OnEmailButtonClick works only after some OnActive has run.
	/// </summary>
	public static JSONObject settingsObject = null;
	
	// Sounds volume controls.
	public GameObject musicButton;
    public GameObject GiftcodeGroup;
    public UILabel idLabel;
	
	private UIWidget GameFrame;
	// Called when game is starts.
	private void Awake()
	{
		// If no frame is set, the object named GameFrame is found in the scene.
		if(GameFrame == null)
		{
	        UIWidget gameFrame = GameObject.Find("GameFrame").GetComponent<UIWidget>();
	        
			SetGameFrame(gameFrame);
        }
		else
		{
			SetGameFrame(GameFrame);
		}
	}
	
	public override void OnActive()
	{
		base.OnActive();
		
		AccountInfoGUI theAccountWidget = gameObject.GetComponent<AccountInfoGUI>();
		theAccountWidget.SyncWithNetworkData();
		
		UpdateOptions();
		
		idLabel.text = "Dranetec ID: " + HTTP.Instance.UserInfo.User 
			+ "\nDranetec user name: " + HTTP.Instance.UserInfo.PublisherUserDisplayName;
        
		if(settingsObject == null)
		{
			TextAsset textAsset = Resources.Load("ConfigFile/Settings") as TextAsset;
			
			settingsObject = new JSONObject(textAsset.ToString());
		}
		
        // For example, the string is "gc", then VERSION, then a semicolon.
        string lockTinhNangStr = "gc" + GameManager.Instance.VERSION + ";";
		if(HTTP.Instance.UserInfo.Data.ServerInfo.LockTinhNang.Contains(lockTinhNangStr)) {
			NGUITools.SetActive(GiftcodeGroup, false);
		} else {
			NGUITools.SetActive(GiftcodeGroup, true);
        }
	}
	
	// Update control elemends state.
	private void UpdateOptions()
	{
        bool soundOn = NGUITools.soundVolume > 0f;
        
        musicButton.GetComponentInChildren<UILabel>().text = soundOn ? "Bật" : "Tắt";
	}
	
	public void OnLogoutButtonClick()
	{
        // Logout runs only from the Yes callback.
        MessageYNPopup.Create("Bạn có muốn thoát khỏi tài khoản?", "Có", "Không", new System.Action ( OnLogoutConfirmYes ), null);
	}

    private void OnLogoutConfirmYes()
    {
        NetworkLoadingPopup.Create("Đang đăng xuất");
        // Without the SDK manager, the loading popup stays up.
        if ( null != DranetecSDKManager.instance ) {
            DranetecSDKManager.instance.Logout();
        }
    }
	
	public void OnShareFacebookButtonClick()
	{
        Debug.Log("-----------> " + DranetecSDKManager.instance.IsLoggedFacebook());
        DranetecSDKManager.instance.ShareFacebook();
	}
	
	public void OnMusicButtonClick()
	{
        // Flips between 0 and 1, and the listener is set to half of the result.
        NGUITools.soundVolume = 1f - NGUITools.soundVolume;
        AudioListener.volume = 0.5f * NGUITools.soundVolume; 
        UpdateOptions();
	}
	
	public void OnActionButtonClick()
	{
		LoginMessagePopup.Create();
	}
	
	public void OnHelpButtonClick()
	{
		HelpForm.type = HelpFormType.HelpForm;
		
		GameManager.Instance.ActiveForm = FormName.HelpForm;
	}
	
	public void OnEmailButtonClick()
	{
		// The body is left empty.
		JSONObject infoObject = settingsObject.GetJSONObject("email");
		
		Application.OpenURL("mailto:" + infoObject.GetString("to")
			+ "?subject=" + infoObject.GetString("subject") + "&body=");
	}
	
	public void OnContactButtonClick()
	{
		HelpForm.type = HelpFormType.ContactForm;
		
		GameManager.Instance.ActiveForm = FormName.HelpForm;
	}
	
	public void OnVipcodeButtonClick()
	{
		VipcodePopup.Create();
	}
	
	public override void OnDeactive()
	{
		base.OnDeactive();
	}
	
	public void SetGameFrame(UIWidget gameFrame)
	{
		GameFrame = gameFrame;
		
		// Passing true includes inactive anchors too.
		UIAnchor[] uiAnchors = GetComponentsInChildren<UIAnchor>(true);
		
		foreach(UIAnchor uiAnchor in uiAnchors)
		{
			uiAnchor.widgetContainer = gameFrame;
		}
	}
}
