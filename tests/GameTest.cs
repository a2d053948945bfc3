using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using UnityEngine;

/// <summary>
/// Each test starts the web service stand-in on 127.0.0.1, points http_proxy and
/// persistentDataPath at its own places, clears the world and loads the menu as the host does.
/// Commands go through the host exactly as typed into the example.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly WebApplication Server;
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest(bool serverUp = true)
    {
        int port = FreePort();
        if (serverUp) Server = GameServerApp.Start(port);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
        Console.SetOut(output);
        Host.Start();
    }

    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    protected AccountStore Accounts => Server.Services.GetRequiredService<AccountStore>();

    /// <summary>Runs the command lines and answers what they printed.</summary>
    protected string Run(params string[] lines)
    {
        output.GetStringBuilder().Clear();
        foreach (var line in lines) Host.Execute(line);
        return output.ToString();
    }

    protected static T Get<T>(string objectName) => Host.Find(objectName).GetComponent<T>();

    protected static GameObject Obj(string objectName) => Host.Find(objectName);

    /// <summary>Registers an account through the registration canvas and logs it in.</summary>
    protected void RegisterAndLogIn(string name, string password = "secret1", string email = null)
    {
        Run("send RegistrationCanvas SetActive true",
            "type RegName " + name, "type RegEmail " + (email ?? name + "@mail.example"),
            "type RegPassword " + password, "type RegPasswordRepeat " + password,
            "send RegistrationCanvas GetDetails", "wait 0.1",
            "type LoginName " + name, "type LoginPassword " + password,
            "send LoginCanvas CheckAuthority", "wait 0.2");
    }

    /// <summary>Logs in and loads the game scene as the play button does.</summary>
    protected void StartGame(string name = "player", bool touch = false)
    {
        RegisterAndLogIn(name);
        Run("set TouchToggle " + (touch ? "on" : "off"), "send Options ChangeTouch", "send StartGameButton LoadScene 1", "wait 1");
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Server?.StopAsync().GetAwaiter().GetResult();
        Server?.DisposeAsync().AsTask().GetAwaiter().GetResult();
        Environment.SetEnvironmentVariable("http_proxy", null);
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }
}
