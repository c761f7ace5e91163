using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using AtomHex;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Xunit;

// The real game, started as the README starts it: the pad launcher, played through its standard input.
public sealed class PadGame : IDisposable
{
    readonly Process process;
    /// <summary>
    /// The output reader's thread fills this and the test's thread takes from it. TryTake waits for
    /// the next line.
    /// </summary>
    readonly BlockingCollection<string> lines = new BlockingCollection<string>();
    public string State { get; private set; } = "";
    public readonly string Storage;

    public PadGame(string storage = null)
    {
        // Passing in an existing folder lets a new start read what an earlier one saved.
        Storage = storage ?? Directory.CreateTempSubdirectory("atomhex").FullName;
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "PadLauncher.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        start.Environment["ATOMHEX_STORAGE"] = Storage;
        // This selects OpenAL Soft's null backend, so the game runs without a sound device.
        start.Environment["ALSOFT_DRIVERS"] = "null";
        process = Process.Start(start);
        // The handler is added before reading starts so no line is missed. Null Data marks the end
        // of output.
        process.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
        process.BeginOutputReadLine();
    }

    public void Send(params string[] commands)
    {
        foreach (string command in commands)
            process.StandardInput.WriteLine(command);
        // Flushing makes the game get the commands now rather than when the buffer fills.
        process.StandardInput.Flush();
    }

    // Waits for the game to reach a state, reading every line on the way; the next input waits
    // for the screen's 20 frames of button guard.
    public void WaitFor(string state, int seconds = 30)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (State != state)
        {
            // The wait shrinks toward the deadline and is never negative, which TryTake would
            // refuse.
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
        // The answer starts with only the field's first word, because indexes follow it. State
        // lines met on the way still update State, and other lines are dropped.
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

    // From the title, a first game: the controller screen, then play.
    public void PlayFirstGame()
    {
        Send("tap A");
        WaitFor("showController");
        Send("tap A");                      // the screen says "A Continue"
        WaitFor("playingGame");
    }

    // From the title: the tutorial off in the settings (and the difficulty at Insane), then a game.
    public void PlayWithoutTutorial(bool insane = false)
    {
        Send("tap Down", "tap A");
        WaitFor("options");
        Send("tap Up", "tap A", "wait 25");
        if (insane)
            Send("tap Up", "tap A", "wait 25", "tap A", "wait 25");
        Send("tap B");
        WaitFor("introLoop");
        Send("tap Up", "tap A");
        WaitFor("playingGame");
    }

    // Pauses the game at a moment the ship is in play: Start does nothing while a ship is lost.
    public void Pause()
    {
        DateTime end = DateTime.Now.AddSeconds(60);
        while (Get("mbPaused") != "True")
        {
            Assert.True(DateTime.Now < end, "the game did not pause");
            // Start is tapped only while playing with a ship in play. The loop asks again because
            // a tap may not take.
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
        // WaitForExit runs after Kill too, so the process is gone before the next test starts.
        if (!process.HasExited)
            process.Kill();
        process.WaitForExit();
    }

    // A storage folder of a test's own, open in this process as the game's container.
    public static string OpenStorage()
    {
        string storage = Directory.CreateTempSubdirectory("atomhex").FullName;
        // The variable is set before the container is opened. The container is then written into
        // the game's private static field.
        Environment.SetEnvironmentVariable("ATOMHEX_STORAGE", storage);
        typeof(Atomhex).GetField("gmContainer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
            .SetValue(null, new StorageDevice().OpenContainer("AtomHex"));
        return storage;
    }

    // Runs the game's saving code as a paid game does: only a test's own call switches the trial off.
    public static void Paid(Action save)
    {
        Guide.IsTrialMode = false;
        try
        {
            save();
        }
        finally
        {
            // Trial mode is put back even when the save throws, so later tests run as a trial
            // again.
            Guide.IsTrialMode = true;
        }
    }
}
