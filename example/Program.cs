using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

/// <summary>The host: builds the home scene (or the Facebook menus), runs the engine loop in real time
/// and reads the player's commands from standard input.</summary>
public static class Program
{
    public static int Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (args.Contains("facebook")) Scene.BuildFacebook(); else Scene.BuildHome();
        var host = new Commands(Console.Out, realTime: true);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!host.Run(line)) return 0;
        }
        host.Run("quit");
        return 0;
    }
}
