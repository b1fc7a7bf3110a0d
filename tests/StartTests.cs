/*
 * Runs the start sequence: the engine steps past the start form, then the login form's text screen
 * is checked and its register button is used to go and come back.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LogoThenLoginFormWithItsVersionAndRegisterRoundTrip()
    {
        using var game = new GameSession();
        Engine.Run(1.5f);
        Assert.Equal(FormName.StartForm, game.Form);

        string screen = game.WaitFor("== form LoginForm ==", 2);
        Assert.Contains("versionLabel: Phiên bản 1.0.0", screen);
        Assert.Contains("accountInput [input]", screen);
        Assert.Contains("LoginForm OnRegisterBtnClick", screen);
        Assert.DoesNotContain("== menu ==", screen);

        Assert.Equal("", game.Do("click LoginForm OnRegisterBtnClick"));
        Assert.Equal(FormName.RegisterForm, game.Form);
        game.Do("click RegisterForm OnBackBtnClick");
        Assert.Equal(FormName.LoginForm, game.Form);
        // Once RegisterForm is closed, a click aimed at it is not delivered, and Do replies with
        // text starting "no active".
        Assert.StartsWith("no active", game.Do("click RegisterForm OnBackBtnClick"));
    }
}
