using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using blockops;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace blockops.Tests
{
    /// <summary>SDL game controller buttons and axes of the virtual pad, in SDL's order.</summary>
    public enum Btn { A, B, X, Y, Back, Guide, Start, LeftStick, RightStick, LB, RB, Up, Down, Left, Right }
    public enum Axis { LeftX, LeftY, RightX, RightY, LT, RT }

    /// <summary>
    /// Runs the real Game1 loop in a process of its own and drives it from a script: an iterator
    /// that yields once a frame while it presses the buttons of an SDL virtual game controller.
    /// </summary>
    public class Harness : GameComponent
    {
        const string Sdl = "libSDL2-2.0.so.0";
        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int index);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        public new readonly Game1 Game;
        readonly IntPtr pad;
        readonly IEnumerator script;
        public int Frame;
        public bool Finished, ExpectExit;

        Harness(Game1 game, Func<Harness, IEnumerable> script) : base(game)
        {
            Game = game;
            int index = SDL_JoystickAttachVirtual(1, 6, 15, 0);
            pad = SDL_JoystickOpen(index);
            this.script = script(this).GetEnumerator();
        }

        public override void Update(GameTime gameTime)
        {
            Frame++;
            if (!Finished && !script.MoveNext())
            {
                Finished = true;
                Game.Exit();
            }
        }

        /// <summary>A second pad, so that a second profile can sign in on PlayerIndex.Two.</summary>
        public void AttachSecondPad() { SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0)); }

        public void Hold(Btn button, bool down = true) { SDL_JoystickSetVirtualButton(pad, (int)button, (byte)(down ? 1 : 0)); }

        /// <summary>Stick from -1 to 1 (Y up is negative in SDL); a trigger from 0 to 1.</summary>
        public void Move(Axis axis, float value)
        {
            SDL_JoystickSetVirtualAxis(pad, (int)axis, (short)(axis >= Axis.LT ? value * 65535 - 32768 : value * 32767));
        }

        public IEnumerable Frames(int count)
        {
            for (int i = 0; i < count; i++) yield return null;
        }

        /// <summary>Press for a few frames, then release and wait until the game has read both.</summary>
        public IEnumerable Tap(Btn button)
        {
            Hold(button);
            foreach (object f in Frames(3)) yield return f;
            Hold(button, false);
            foreach (object f in Frames(3)) yield return f;
        }

        public IEnumerable Taps(params Btn[] buttons)
        {
            foreach (Btn button in buttons)
                foreach (object f in Tap(button)) yield return f;
        }

        /// <summary>On the main menu, once it takes input: move to an entry and confirm it.</summary>
        public IEnumerable Menu(int entry)
        {
            foreach (object f in Until(() => Get<bool>("menu") && Get<float>("menu_transition") == 0, "the main menu")) yield return f;
            while (Get<int>("menu_select") < entry) foreach (object f in Tap(Btn.Down)) yield return f;
            while (Get<int>("menu_select") > entry) foreach (object f in Tap(Btn.Up)) yield return f;
            if (Get<bool>("wait_on_A")) foreach (object f in Tap(Btn.A)) yield return f;
            foreach (object f in Tap(Btn.A)) yield return f;
            foreach (object f in Until(() => !Get<bool>("menu") || entry == 4 && Get<float>("menu_transition") == 0, "menu entry " + entry)) yield return f;
            // The arena pick and the Market take input once their slide is over.
            if (entry != 1) foreach (object f in Until(() => Get<float>("menu_transition") == 0, "the slide")) yield return f;
        }

        /// <summary>Pages through the trial tutorial to the main menu.</summary>
        public IEnumerable Tutorial()
        {
            while (Get<bool>("is_trial")) foreach (object f in Tap(Btn.A)) yield return f;
        }

        /// <summary>From the start, through the tutorial and the arena pick, into a trial zombies match.</summary>
        public IEnumerable ZombiesMatch()
        {
            foreach (object f in Start()) yield return f;
            foreach (object f in Tutorial()) yield return f;
            foreach (object f in Menu(0)) yield return f;
            foreach (object f in Taps(Btn.Right, Btn.Right, Btn.A)) yield return f;
            foreach (object f in Until(() => Get<int>("current_level") == 1 && !Get<bool>("planet_pick"), "the match")) yield return f;
        }

        public bool Saved() { return ((dynamic)Field("saveThread").GetValue(Game)).SavingDone; }
        public int GunId() { object gun = Get<object>("mygun"); return (int)gun.GetType().GetField("id").GetValue(gun); }

        public IEnumerable Until(Func<bool> condition, string what, int maxFrames = 1200)
        {
            for (int i = 0; !condition(); i++)
            {
                if (i >= maxFrames) throw new Exception("timed out waiting for " + what + " at frame " + Frame + State());
                yield return null;
            }
        }

        string State()
        {
            return " (thePlayer " + Get<bool>("thePlayer") + ", loading " + Get<int>("loading") + ", is_saving " + Get<int>("is_saving") +
                ", screen " + Game.currentscreen + ", menu " + Get<bool>("menu") + ", level " + Get<int>("current_level") + ")";
        }

        /// <summary>A field of the game (any access level).</summary>
        public T Get<T>(string name) { return (T)Field(name).GetValue(Game); }
        public void Set(string name, object value) { Field(name).SetValue(Game, value); }
        static FieldInfo Field(string name)
        {
            return typeof(Game1).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?? throw new MissingFieldException("Game1", name);
        }

        /// <summary>From the start: A on the pad claims it, then wait for Load_Stuff, the sign-in and the save's load.</summary>
        public IEnumerable Start()
        {
            foreach (object f in Until(() => GamePad.GetState(PlayerIndex.One).IsConnected, "the virtual pad")) yield return f;
            foreach (object f in Tap(Btn.A)) yield return f;
            foreach (object f in Until(() => Get<int>("loading") == 3 && Get<bool>("know_device") && Get<int>("is_saving") == 2, "loading and storage")) yield return f;
        }

        /// <summary>The child process: run one script against a new game.</summary>
        public static int Main(string[] args)
        {
            try
            {
                string[] name = args[0].Split(':');
                MethodInfo method = Type.GetType(name[0]).GetMethod(name[1]);
                Harness harness;
                using (Game1 game = new Game1())
                {
                    // The game counts frames, not seconds: run them as fast as they come, one
                    // Update (and one read of the pad) a frame.
                    game.IsFixedTimeStep = false;
                    harness = new Harness(game, h => (IEnumerable)method.Invoke(null, new object[] { h }));
                    game.Components.Add(harness);
                    game.Run();
                }
                if (!harness.Finished && !harness.ExpectExit) throw new Exception("the game ended before the script");
                Console.WriteLine("SCRIPT DONE");
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("SCRIPT FAILED: " + e);
                return 1;
            }
        }

        /// <summary>Runs a script (a static method of the test class) in a new process; dataHome is the user's data folder.</summary>
        public static void Run(Type testClass, string script, string dataHome = null)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + typeof(Harness).Assembly.Location + "\" " + testClass.FullName + ":" + script)
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            info.Environment["XDG_DATA_HOME"] = dataHome ?? Directory.CreateTempSubdirectory("blockops").FullName;
            info.Environment["ALSOFT_DRIVERS"] = "null";
            using (Process process = Process.Start(info))
            {
                System.Threading.Tasks.Task<string> error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                if (!process.WaitForExit(300000)) { process.Kill(); Assert.Fail("timed out: " + output); }
                Assert.True(process.ExitCode == 0 && output.Contains("SCRIPT DONE"), output + error.Result);
            }
        }
    }
}
