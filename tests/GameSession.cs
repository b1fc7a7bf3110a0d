using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game started as the Player starts it, against a game server stand-in on a free loopback
// port, driven with the commands a person types.
public sealed class GameSession : IDisposable
{
    public readonly GameServer.Server Server = new GameServer.Server();
    readonly Player.Commands commands = new Player.Commands();

    public GameSession()
    {
        Engine.Reset();
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Server.Start(port, Path.Combine(AppContext.BaseDirectory, "data"));
        Player.Scene.Build("http://127.0.0.1:" + port);
    }

    public string Do(string command)
    {
        string output = commands.Run(command);
        Engine.Frame();
        return output;
    }

    public string Show()
    {
        return commands.Run("show");
    }

    // Runs frames until the screen shows the text; returns what it shows then. The screen is read
    // every fifth frame, as reading a large one costs more than a frame.
    public string WaitFor(string text, float seconds = 20)
    {
        int frame = 0;
        string screen = Show();
        Engine.RunUntil(() => screen.Contains(text) || (frame++ % 5 == 4 && (screen = Show()).Contains(text)), seconds);
        screen = Show();
        Assert.True(screen.Contains(text), "never showed \"" + text + "\":\n" + screen);
        return screen;
    }

    // From the logo to the server list, as a player logs in.
    public string LogIn(string user, string pass)
    {
        WaitFor("== form LoginForm ==");
        Do("type LoginForm.accountInput " + user);
        Do("type LoginForm.passInput " + pass);
        Do("click LoginForm OnLoginBtnClick");
        return WaitFor("== form SelectServerForm ==");
    }

    public string EnterGame(string user = "daihiep", string pass = "matkhau123")
    {
        LogIn(user, pass);
        Do("click SelectServerForm OnLobbyLoginBtnClick");
        return WaitFor("== form HomeForm ==");
    }

    // The n of `Component#n` that names the first active one that matches, as the Player counts them.
    public static int Nth<T>(Func<T, bool> match) where T : MonoBehaviour
    {
        return Player.Commands.Matching(typeof(T).Name).FindIndex(o => match(o.GetComponent<T>())) + 1;
    }

    // From the logo, a new account registered and entered: the intro that starts a new sect.
    public string EnterAsNewAccount(string user, string pass = "abc123")
    {
        WaitFor("== form LoginForm ==");
        Do("click LoginForm OnRegisterBtnClick");
        Do("type RegisterForm.userName " + user);
        Do("type RegisterForm.password " + pass);
        Do("type RegisterForm.password2 " + pass);
        Do("click RegisterForm OnRegisterBtnClick");
        WaitFor("== form SelectServerForm ==");
        Do("click SelectServerForm OnLobbyLoginBtnClick");
        return WaitFor("== form BeginCutsceneForm ==");
    }

    public FormName Form
    {
        get { return GameManager.Instance.ActiveForm; }
    }

    public void Dispose()
    {
        Server.Stop();
        Engine.Reset();
    }
}
