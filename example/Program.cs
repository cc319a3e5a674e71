// The host's part: registers what the "Scenes/AppLauncher" scene creates, loads it through the
// engine stand-in and runs frames until the game quits or the time given on the command line
// (in seconds, 10 by default) has passed. What happens shows in the log.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    private const float FRAME_TIME = 1f / 30f;

    public static int Main(string[] args)
    {
        float runTime = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;

        EngineHost.RegisterScene("Scenes/AppLauncher", () => new GameObject("AppLauncher", typeof(AppLauncher)));
        SceneManager.LoadScene("Scenes/AppLauncher");

        float time = 0f;
        while (!EngineHost.QuitRequested && time < runTime)
        {
            EngineHost.RunFrame(FRAME_TIME);
            time += FRAME_TIME;
        }

        Console.WriteLine(EngineHost.QuitRequested ? "The game quit after " + time.ToString("0.00", CultureInfo.InvariantCulture) + " s" : "Stopped after " + runTime.ToString(CultureInfo.InvariantCulture) + " s");
        return 0;
    }
}
