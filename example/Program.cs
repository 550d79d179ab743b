// The example host's start: the server stand-in on this machine as WWW's proxy (unless WWW_PROXY
// names one), the game from Splash, then one command a line from standard input until quit.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        PromoServer server = null;
        if (string.IsNullOrEmpty(WWW.Proxy))
        {
            server = new PromoServer();
            WWW.Proxy = server.Url;
        }
        Host.Boot();
        for (string line = Console.ReadLine(); line != null && Host.Execute(line); line = Console.ReadLine()) { }
        server?.Dispose();
    }
}
