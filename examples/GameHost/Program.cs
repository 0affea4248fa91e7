// Host example: plays the part of the Unity engine host for the game scripts (a plain stand-in).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GameHost
{
    // Console host: builds the scenes, starts at the login scene and runs frames in real time;
    // commands typed on stdin run between frames. Option --android: Application.platform is Android.
    public static class Program
    {
        public static int Main(string[] args)
        {
            Application.platform = Array.IndexOf(args, "--android") >= 0 ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
            JavaStandIns.Register();
            Scenes.RegisterAll();
            SceneManager.LoadScene(Static.Static_FixedVariable.SceneName_Login);

            var commands = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) commands.Add(line);
                commands.Add("quit");
            }) { IsBackground = true }.Start();
            Console.WriteLine("Commands: type NAME TEXT, click NAME, rclick NAME, key KEYCODE, wait SECONDS, load SCENE, show, quit");

            var clock = Stopwatch.StartNew();
            double last = 0, waitUntil = 0;
            while (!Application.QuitRequested)
            {
                var now = clock.Elapsed.TotalSeconds;
                Engine.Frame((float)(now - last));
                last = now;
                while (now >= waitUntil && !Application.QuitRequested && commands.TryTake(out var command))
                {
                    var parts = command.Trim().Split(new[] { ' ' }, 2);
                    if (parts[0] == "wait" && parts.Length > 1 && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var s))
                        waitUntil = now + s;
                    else
                        foreach (var output in Host.Run(command)) Console.WriteLine(output);
                }
                Thread.Sleep(20);
            }
            return 0;
        }
    }
}
