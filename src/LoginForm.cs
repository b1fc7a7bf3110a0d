/*
 * Drives the login screen. When shown, it refills the account and password fields from
 * PlayerPrefs, prints the version and shows only the Dranetec group; if the stored login flag is
 * set, it starts an SDK login at once. The login button saves the typed credentials and starts the
 * SDK login, and registration reuses that path. A successful login switches the active form to
 * server selection.
 */
using UnityEngine;
using System.Text;

public class LoginForm : BaseForm
{
    public UIInput accountInput;
    public UIInput passInput;
    public UILabel versionLabel;
    public GameObject menuGroup;
    public GameObject loginGroup;
    public GameObject dranetecGroup;
    public GameObject dranetecWPGroup;

    // Use this for initialization
    void Start()
    {

    }

    void Awake()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public override void OnActive()
    {
        base.OnActive();
        accountInput.text = PlayerPrefs.GetString("UserAccount", string.Empty);
        passInput.text = PlayerPrefs.GetString("UserPassword", string.Empty);

        // VERSION packs three parts into one integer with two digits each for the middle and last:
        // for example, 10203 gives 1, 2 and 3 and is shown as 1.2.3.
        int first = GameManager.Instance.VERSION / 10000;
        int second = (GameManager.Instance.VERSION % 10000) / 100;
        int third = GameManager.Instance.VERSION % 100;
        versionLabel.text = string.Format("Phiên bản {0}.{1}.{2}", first, second, third);

        NGUITools.SetActive(menuGroup, false);
        NGUITools.SetActive(loginGroup, false);
        NGUITools.SetActive(dranetecGroup, true);
        // A nonzero "login" value starts an SDK login without any user input.
        if (PlayerPrefs.GetInt("login", 0) != 0)
        {
            DranetecSDKManager.instance.Login();
        }
    }
    public override void OnDeactive()
    {
        base.OnDeactive();
    }

    public void OnLoginBtnClick()
    {
        // The temp keys are cleared and the typed values stored before the SDK call, so the next
        // OnActive shows them again.
        PlayerPrefs.SetString("TempUserAccount", string.Empty);
        PlayerPrefs.SetString("TempPassword", string.Empty);
        PlayerPrefs.SetString("UserAccount", accountInput.text);
        PlayerPrefs.SetString("UserPassword", passInput.text);
        string userName = accountInput.text;
        string pass = passInput.text;
        DranetecSDKManager.instance.Login();
    }

    public void OnRegisterSuccess(string user, string pass)
    {
        accountInput.text = user;
        passInput.text = pass;
        // Reusing the button handler stores the new credentials as well as logging in.
        OnLoginBtnClick();
    }

    public void OnRegisterBtnClick()
    {
        Gm.ActiveForm = FormName.RegisterForm;
    }

    public void OnLoginSuccess()
    {
        Gm.ActiveForm = FormName.SelectServerForm;
    }
}
