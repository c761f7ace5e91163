using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

// The real game, started as the README starts it: the pad launcher, played through its standard input.
public sealed class PadGame : IDisposable
{
    readonly Process process;
    readonly BlockingCollection<string> lines = new BlockingCollection<string>();
    public string State { get; private set; } = "";
    public readonly string Storage;

    public PadGame(string storage = null)
    {
        Storage = storage ?? Directory.CreateTempSubdirectory("atomhex").FullName;
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "PadLauncher.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        start.Environment["ATOMHEX_STORAGE"] = Storage;
        start.Environment["ALSOFT_DRIVERS"] = "null";
        process = Process.Start(start);
        process.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
        process.BeginOutputReadLine();
    }

    public void Send(params string[] commands)
    {
        foreach (string command in commands)
            process.StandardInput.WriteLine(command);
        process.StandardInput.Flush();
    }

    // Waits for the game to reach a state, reading every line on the way; the next input waits
    // for the screen's 20 frames of button guard.
    public void WaitFor(string state, int seconds = 30)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (State != state)
        {
            Assert.True(lines.TryTake(out string line, end - DateTime.Now > TimeSpan.Zero ? end - DateTime.Now : TimeSpan.Zero),
                "the game did not reach " + state + " (last state " + State + ", exited " + process.HasExited + ")");
            if (line.StartsWith("state "))
                State = line.Substring(6);
        }
        Send("wait 25");
    }

    public string Get(string field)
    {
        Send("get " + field);
        string name = field.Split(' ')[0] + " ";
        while (true)
        {
            Assert.True(lines.TryTake(out string line, TimeSpan.FromSeconds(30)), "no answer to get " + field);
            if (line.StartsWith("state "))
                State = line.Substring(6);
            else if (line.StartsWith(name))
                return line.Substring(name.Length);
        }
    }

    // Signs in on the splash screen and waits for the title menu.
    public void SignIn()
    {
        WaitFor("splashScreen");
        Send("tap A");
        WaitFor("introLoop");
    }

    // Pauses the game at a moment the ship is in play: Start does nothing while a ship is lost.
    public void Pause()
    {
        DateTime end = DateTime.Now.AddSeconds(60);
        while (Get("mbPaused") != "True")
        {
            Assert.True(DateTime.Now < end, "the game did not pause");
            if (Get("GameState") == "playingGame" && Get("dying") == "False")
                Send("tap Start", "wait 25");
        }
    }

    public bool Exited(int seconds)
    {
        return process.WaitForExit(seconds * 1000);
    }

    public int ExitCode => process.ExitCode;

    public void Dispose()
    {
        if (!process.HasExited)
            process.Kill();
        process.WaitForExit();
    }
}
