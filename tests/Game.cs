using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the example host from Splash, in a fresh data folder that starts from the given
/// prefs lines. WWW goes to the server stand-in when asked for, else to a closed port: server down.
/// </summary>
public sealed class Game : IDisposable
{
    public readonly string Dir = Directory.CreateTempSubdirectory("truck").FullName;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly PromoServer server;

    public Game(string prefs = "", bool server = false)
    {
        Application.persistentDataPath = Dir;
        File.WriteAllLines(Path.Combine(Dir, "prefs.txt"), prefs.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        if (server)
        {
            this.server = new PromoServer();
            WWW.Proxy = this.server.Url;
        }
        else
        {
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            WWW.Proxy = "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
        }
        Console.SetOut(output);
        Host.Boot();
    }

    /// <summary>Runs host commands and returns what they printed.</summary>
    public string Do(params string[] lines)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string line in lines)
            Host.Execute(line);
        return output.ToString().Substring(from);
    }

    public string Output { get { return output.ToString(); } }

    /// <summary>Past the splash, at Home.</summary>
    public Game AtHome() { Do("wait 5.2"); return this; }

    /// <summary>From Home into the level scene for the saved Level.</summary>
    public Game InLevel() { AtHome().Do("call HomeSceneManager.SwitchScene", "wait 6.1"); return this; }

    public GameObject this[string name] { get { return Host.Find(name); } }
    public T Get<T>(string name) { return this[name].GetComponent<T>(); }
    public bool Active(string name) { return this[name].activeInHierarchy; }
    public Text Child(string name, params int[] path) { return path.Aggregate(this[name].transform, (t, i) => t.GetChild(i)).GetComponent<Text>(); }
    public int Pref(string key) { return PlayerPrefs.GetInt(key); }

    public void Dispose()
    {
        Console.SetOut(console);
        server?.Dispose();
        Directory.Delete(Dir, true);
    }
}
