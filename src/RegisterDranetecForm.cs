/*
 * Registration screen that checks that both password fields match, stores the entered credentials
 * in PlayerPrefs and sends a RegisterDranetec request handled by HTTP.Instance.WaitForLogin. On
 * success it hands the credentials to the LoginForm.
 */
using UnityEngine;

public class RegisterDranetecForm : BaseForm
{
    public UIInput userName;
    public UIInput password;
    public UIInput password2;
	// Use this for initialization
	void Start ()
    {
	    
	}

    void Awake()
    {
        
    }

	// Update is called once per frame
	void Update ()
    {
	
	}

    public override void OnActive()
    {
        base.OnActive();
    }


    public override void OnDeactive()
    {
        base.OnDeactive();
    }

    public void OnBackBtnClick() 
    {
        Gm.ActiveForm = FormName.LoginForm; 
    }

    public void OnRegisterBtnClick()
    {
        // On a mismatch a popup is shown and no request is sent.
        if (password.text != password2.text)
        {
            MessagePopup.Create("Xác thực mật khẩu không khớp!");
            return;
        }
		
		// Written before the request is sent, under temporary keys.
		PlayerPrefs.SetString("TempUserAccount", this.userName.text);
		PlayerPrefs.SetString("TempPassword", this.password.text);

		HTTP.Instance.RegisterDranetec(HTTP.Instance.WaitForLogin, this.userName.text, this.password.text);
    }

    public void OnRegisterSuccess()
    {
        LoginForm loginForm = (LoginForm)Gm.FormDictionary[FormName.LoginForm];
        loginForm.OnRegisterSuccess(this.userName.text, this.password.text);
    }
}
