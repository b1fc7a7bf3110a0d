/*
 * Stand-in for the publisher's SDK (sign-in, payment, share). Sign-in logs in through the game's
 * own HTTP.Login with the account LoginForm saved; payment never completes (unpaid); sharing
 * shares nothing, then asks for the game's share reward as the share callback would.
 */
using UnityEngine;
using System.Collections;

public class DranetecSDKManager : MonoBehaviour
{
    private static DranetecSDKManager _instance;

    private string serverId;
    private string serverName;
    private string userName;
    private string displayName;
    private string level;

    public static DranetecSDKManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("DranetecSDKManager").AddComponent<DranetecSDKManager>();
            }
            return _instance;
        }
    }

    public void Login()
    {
        string user = PlayerPrefs.GetString("UserAccount", string.Empty);
        string pass = PlayerPrefs.GetString("UserPassword", string.Empty);
        if (user == string.Empty || pass == string.Empty)
        {
            MessagePopup.Create("Vui lòng nhập tài khoản và mật khẩu");
            return;
        }
        HTTP.Instance.Login(WaitForLogin, user, pass);
    }

    private IEnumerator WaitForLogin(WWW www)
    {
        yield return StartCoroutine(HTTP.Instance.WaitForLogin(www));
        if (HTTP.Instance.UserInfo.AccessToken != string.Empty)
        {
            HTTP.Instance.UserInfo.DranetecToken = HTTP.Instance.LoginResponse.DranetecToken;
            ((LoginForm)GameManager.Instance.FormDictionary[FormName.LoginForm]).OnLoginSuccess();
        }
    }

    public void Logout()
    {
        GameManager.Instance.Logout();
    }

    // No purchase is made: the store answers unpaid with no order, and the game's own confirm asks
    // its server for that order, which finds no payment.
    public void Payment()
    {
        HTTP.Instance.PaymentConfirm(HTTP.Instance.WaitForPaymentConfirm, string.Empty);
    }

    public bool IsLoggedFacebook()
    {
        return false;
    }

    // Nothing is posted; the share callback hands on to the game's share reward, as after a share.
    public void ShareFacebook()
    {
        HTTP.Instance.NhanThuongShareFB(HTTP.Instance.WaitForNhanThuongShareFB);
    }

    public void SetUserInfo(string serverId, string serverName, string userName, string displayName, string level)
    {
        this.serverId = serverId;
        this.serverName = serverName;
        this.userName = userName;
        this.displayName = displayName;
        this.level = level;
    }
}
