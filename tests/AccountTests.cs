/*
 * Drives the game client through a GameSession to cover the account flow: logging in, rejected
 * logins, registering, choosing a server, entering the game as an old or new account, refreshing
 * on resume, being pushed out by a second login, and logging out from settings. Each test opens
 * its own session and acts as a player would, through "click Form Method" and "type Form.field
 * text" commands. It then checks the text that Show or WaitFor returns as the screen. Some asserts
 * also read the server's World directly, so they check what the server stored as well as what the
 * client shows.
 */
using System;
using System.Net.Http;
using System.Text;
using LitJson;
using UnityEngine;
using Xunit;

public class AccountTests
{
    [Fact]
    public void LogInLoadsTheConfigAndOpensTheServerList()
    {
        // The using declaration disposes the session when the test method returns, so no test
        // reuses another's game.
        using var game = new GameSession();
        string screen = game.LogIn("daihiep", "matkhau123");
        // The server list shows server 1 as the chosen one once the login succeeds.
        Assert.Contains("selectServer_ServerName: 1 - Hoa Sơn", screen);
        // The hero table is read from the config during login, so a display name can be looked up
        // by key right after it.
        Assert.Equal("Lệnh Hồ Xung", ConfigManager.instance.nhanVatCfgs["NV_LenhHoXung"].TenHienThi);
    }

    [Fact]
    public void LogInErrorsShowTheirMessage()
    {
        using var game = new GameSession();
        // Clicking before the form exists would have no LoginForm to act on, so the test first
        // waits until it shows.
        game.WaitFor("== form LoginForm ==");
        game.Do("click LoginForm OnLoginBtnClick");
        string screen = game.Show();
        // With both fields empty the message appears and no loading popup does, so the refusal
        // happens on the client, before any request.
        Assert.Contains("Vui lòng nhập tài khoản và mật khẩu", screen);
        Assert.DoesNotContain("NetworkLoadingPopup", screen);

        // Closes the message before filling the fields, so the next click reaches the form and not
        // the popup.
        game.Do("click MessagePopup OnCloseClick");
        game.Do("type LoginForm.accountInput daihiep");
        game.Do("type LoginForm.passInput sai");
        game.Do("click LoginForm OnLoginBtnClick");
        game.WaitFor("== popup MessagePopup");
        // A wrong password keeps the player on the login form with a server popup, and that popup
        // is not the empty-field message.
        Assert.Equal(FormName.LoginForm, game.Form);
        Assert.DoesNotContain("Vui lòng nhập", game.Show());
    }

    [Fact]
    public void RegisterFillsTheLoginFormAndLogsIn()
    {
        using var game = new GameSession();
        game.WaitFor("== form LoginForm ==");
        game.Do("click LoginForm OnRegisterBtnClick");
        game.Do("type RegisterForm.userName daihiep");
        game.Do("type RegisterForm.password abc123");
        game.Do("type RegisterForm.password2 abc123");
        // The name daihiep is already in the seeded world, so this first registration gets a popup
        // and the form stays RegisterForm.
        game.Do("click RegisterForm OnRegisterBtnClick");
        game.WaitFor("== popup MessagePopup");
        Assert.Equal(FormName.RegisterForm, game.Form);

        game.Do("click MessagePopup OnCloseClick");
        // Only the user name changes; both password fields keep abc123 from the first attempt.
        game.Do("type RegisterForm.userName tanthu");
        game.Do("click RegisterForm OnRegisterBtnClick");
        game.WaitFor("== form SelectServerForm ==");
        // A successful registration copies the new name into the login form's account field, logs
        // in, and leaves the account in the server's world.
        LoginForm login = (LoginForm)GameManager.Instance.FormDictionary[FormName.LoginForm];
        Assert.Equal("tanthu", login.accountInput.text);
        Assert.NotNull(game.Server.World.FindAccount("tanthu"));
    }

    [Fact]
    public void ChoosingAnotherServerEntersIt()
    {
        using var game = new GameSession();
        game.LogIn("daihiep", "matkhau123");
        game.Do("click SelectServerForm OnShowAllServerBtnClick");
        string screen = game.Show();
        Assert.Contains("Máy chủ đã chơi", screen);
        Assert.Contains("Máy chủ chưa chơi", screen);
        Assert.Contains("nameLabel: 2 - Tung Sơn", screen);

        // The #2 suffix selects which SelectServerItem gets the click; the next assert checks that
        // it is the one for server 2.
        game.Do("click SelectServerItem#2 OnSelectServer");
        Assert.Contains("selectServer_ServerName: 2 - Tung Sơn", game.Show());
        game.Do("click SelectServerForm OnLobbyLoginBtnClick");
        game.WaitFor("== form HomeForm ==");
        Assert.Equal("http://127.0.0.1:" + new Uri(HTTP.Instance.LoginURL).Port + "/S2/Battle.asmx", HTTP.Instance.BattleURL);
        // The server may record the played server after HomeForm already shows, so the engine runs
        // until the record appears or the limit of 5 passes; the next line fails the test if it
        // never did.
        Engine.RunUntil(() => game.Server.World.FindAccount("daihiep").Servers.Contains(2), 5);
        Assert.Contains(2, game.Server.World.FindAccount("daihiep").Servers);
    }

    [Fact]
    public void EnteringTheGameShowsTheHeaderAndTheDailyCardFlip()
    {
        using var game = new GameSession();
        // These header values are the seeded daihiep account's; the daily card-flip popup opens
        // after the header is on screen.
        string screen = game.EnterGame();
        Assert.Contains("monPhaiName: Hoa Sơn Phái", screen);
        Assert.Contains("monphaiLevel: 30", screen);
        Assert.Contains("vang: 100", screen);
        Assert.Contains("bac: 50000", screen);
        Assert.Contains("== menu ==", screen);
        game.WaitFor("== popup LatTheBaiPopup");
    }

    [Fact]
    public void ANewAccountPicksAStarterHeroAndWatchesTheIntro()
    {
        using var game = new GameSession();
        string screen = game.EnterAsNewAccount("tanthu");
        Assert.Contains("nhanvat2Name: Lệnh Hồ Xung", screen);

        // The second starter hero is picked before the intro is skipped, and the server stores
        // NV_LenhHoXung as the account's first hero.
        game.Do("click BeginCutsceneForm OnNhanVat2Click");
        game.WaitFor("MonPhai2Name: Hắc y nhân");
        game.Do("click BeginCutsceneForm OnBoQuaBtnClick");
        screen = game.WaitFor("== form HomeForm ==");
        Assert.Contains("nameLabel: Lệnh Hồ Xung", screen);
        Assert.Equal("NV_LenhHoXung", game.Server.World.FindAccount("tanthu").Data.NhanVat[0].Name);
    }

    [Fact]
    public void ResumingRefreshesTheAccount()
    {
        using var game = new GameSession();
        game.EnterGame();
        game.Do("click HomeForm OnTrangBiClick");
        // The World's lock is held while the gold is written, so the write cannot interleave with
        // any other code that locks the World.
        lock (game.Server.World)
        {
            game.Server.World.FindAccount("daihiep").Data.Account.Vang = 777;
        }
        // Pausing and resuming makes the client fetch the account again, which shows the 777 gold
        // set only on the server.
        game.Do("pause");
        game.Do("resume");
        game.WaitFor("vang: 777");
    }

    [Fact]
    public void AnotherLoginEndsThisSessionBackToTheLoginForm()
    {
        using var game = new GameSession();
        game.EnterGame();
        // Logs in again straight over HTTP: the request JSON is encrypted, URL-escaped and posted
        // as the data form field, the same way the client sends it.
        string json = JsonMapper.ToJson(new HTTPLoginRequest { User = "daihiep", Pass = "matkhau123", Version = GameManager.Instance.VERSION });
        string body = "data=" + Uri.EscapeDataString(new Aes().Encrypt(json));
        using (var client = new HttpClient())
        {
            // Result blocks until the response arrives, and EnsureSuccessStatusCode throws on a
            // non-2xx answer, so a refused second login fails the test here.
            client.PostAsync(HTTP.Instance.LoginURL + "/Login", new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded")).Result.EnsureSuccessStatusCode();
        }

        // The kick notice shows up on the session's next request, here opening the mail.
        game.Do("click HomeForm OnMailClick");
        game.WaitFor("Có người khác đăng nhập vào tài khoản của bạn!");
        game.Do("click MessageOKPopup OnOkClick");
        // Confirming the notice returns to the login form with the menu and every loading popup
        // gone.
        string screen = game.WaitFor("== form LoginForm ==");
        Assert.DoesNotContain("== menu ==", screen);
        Assert.DoesNotContain("NetworkLoadingPopup", screen);
    }

    [Fact]
    public void TheSettingsLogoutButtonLogsOutAndClosesTheAccountsPopups()
    {
        using var game = new GameSession();
        game.EnterGame();
        // Waiting for the daily popup means it is open at logout, so the last assert proves that
        // logging out closes it.
        game.WaitFor("== popup LatTheBaiPopup");
        game.Do("click HomeForm OnSettingsClick");
        Assert.Equal(FormName.SettingsForm, game.Form);
        game.Do("click SettingsForm OnLogoutButtonClick");
        game.Do("click MessageYNPopup YesBtnClick");
        string screen = game.WaitFor("== form LoginForm ==");
        // The account name stays in the login form after logout.
        Assert.Contains("accountInput [input]: daihiep", screen);
        Assert.DoesNotContain("== popup", screen);
    }
}
