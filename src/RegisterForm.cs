/*
 * Registration screen that sends a Register request handled by HTTP.Instance.WaitForRegister, then
 * on success passes the entered name and password to the LoginForm.
 */
using UnityEngine;

/// <summary>
/// Register form.
/// </summary>
public class RegisterForm : BaseForm {
	public UIInput userName;
	public UIInput password;
	public UIInput password2;

	// Use this for initialization
	void Start () {
	
	}

	void Awake() {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void OnActive() {
		base.OnActive();
	}

	
	public override void OnDeactive() {
		base.OnDeactive();
	}

	public void OnBackBtnClick() {
		Gm.ActiveForm = FormName.LoginForm; 
	}

	public void OnRegisterBtnClick() {
		// A mismatch returns silently, with no message and no request.
		if (this.password.text != this.password2.text) {
			return;
		}
		HTTP.Instance.Register(HTTP.Instance.WaitForRegister, this.userName.text, this.password.text);
	}

	public void OnRegisterSuccess() {
		LoginForm loginForm = (LoginForm)Gm.FormDictionary[FormName.LoginForm];
		// Reads the input fields at the moment of the call.
		loginForm.OnRegisterSuccess(this.userName.text, this.password.text);
	}
}
