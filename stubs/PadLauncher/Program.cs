// Stand-in for the Xbox 360 gamepad: this machine has none, so the launcher creates the real game,
// attaches SDL's virtual game controller (the same SDL library that MonoGame loaded), and plays it
// from lines on standard input. With a real pad, start the game project itself instead.
//   press|release|tap <A B X Y Back Start Up Down Left Right LB RB>
//   stick left|right <x> <y>      (-1..1, y up as on the pad; "stick left 0 0" lets go)
//   wait <frames>                 (the next line waits that many frames; a tap holds for 5)
//   get [nested class.]<static field of Atomhex>[.member ...] [index ...] prints "<field> <value>"
// Each change of Atomhex.GameState is printed as "state <name>".
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using AtomHex;

static class PadLauncher
{
    static readonly string[] buttons = { "A", "B", "X", "Y", "Back", "Guide", "Start", "LS", "RS", "LB", "RB", "Up", "Down", "Left", "Right" };
    static readonly ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
    static unsafe delegate* unmanaged<IntPtr, int, byte, int> setButton;
    static unsafe delegate* unmanaged<IntPtr, int, short, int> setAxis;
    static IntPtr joystick;

    static unsafe void Main()
    {
        using Atomhex game = new Atomhex();

        IntPtr sdl = (IntPtr)typeof(Game).Assembly.GetType("Sdl").GetField("NativeLibrary", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        var attach = (delegate* unmanaged<int, int, int, int, int>)NativeLibrary.GetExport(sdl, "SDL_JoystickAttachVirtual");
        var open = (delegate* unmanaged<int, IntPtr>)NativeLibrary.GetExport(sdl, "SDL_JoystickOpen");
        setButton = (delegate* unmanaged<IntPtr, int, byte, int>)NativeLibrary.GetExport(sdl, "SDL_JoystickSetVirtualButton");
        setAxis = (delegate* unmanaged<IntPtr, int, short, int>)NativeLibrary.GetExport(sdl, "SDL_JoystickSetVirtualAxis");
        joystick = open(attach(1, 6, buttons.Length, 0));   // 1: a game controller, 6 axes

        game.Components.Add(new Player(game));
        new System.Threading.Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                commands.Enqueue(line);
        }) { IsBackground = true }.Start();
        game.Run();
    }

    // Runs the commands on the game's own thread, once a frame.
    class Player : GameComponent
    {
        Atomhex.gameState shown = (Atomhex.gameState)(-1);
        int releaseIn = -1, releaseButton;

        public Player(Game game) : base(game) { }

        public override unsafe void Update(GameTime gameTime)
        {
            if (Atomhex.GameState != shown)
                Console.WriteLine("state " + (shown = Atomhex.GameState));
            if (releaseIn >= 0 && releaseIn-- == 0 && releaseButton >= 0)
                setButton(joystick, releaseButton, 0);
            else if (releaseIn < 0 && commands.TryDequeue(out string line))
                Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }

        unsafe void Run(string[] w)
        {
            if (w.Length >= 2 && w[0] == "get")
            {
                string[] path = w[1].Split('.');
                Type type = typeof(Atomhex).GetNestedType(path[0]);
                if (type != null)
                    path = path[1..];
                object value = (type ?? typeof(Atomhex)).GetField(path[0], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null);
                foreach (string member in path[1..])
                    value = value?.GetType().GetField(member)?.GetValue(value) ?? value?.GetType().GetProperty(member)?.GetValue(value);
                if (w.Length > 2)
                    value = ((Array)value).GetValue(Array.ConvertAll(w[2..], int.Parse));
                Console.WriteLine(w[1] + " " + value);
            }
            else if (w.Length == 2 && w[0] == "wait")
            {
                releaseIn = int.Parse(w[1]);
                releaseButton = -1;
            }
            else if (w.Length == 4 && w[0] == "stick")
            {
                int axis = w[1] == "left" ? 0 : 2;
                setAxis(joystick, axis, (short)(float.Parse(w[2]) * 32767));
                setAxis(joystick, axis + 1, (short)(-float.Parse(w[3]) * 32767));
            }
            else if (w.Length == 2 && Array.IndexOf(buttons, w[1]) >= 0)
            {
                int button = Array.IndexOf(buttons, w[1]);
                setButton(joystick, button, (byte)(w[0] == "release" ? 0 : 1));
                if (w[0] == "tap")
                {
                    releaseIn = 5;
                    releaseButton = button;
                }
            }
            Console.Out.Flush();
        }
    }
}
