using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using FractureHD;
using Microsoft.Xna.Framework;


namespace FractureHD.Tests
{
    /// <summary>
    /// Test helper: runs the real GameSystem on a thread of its own, frame by frame, with four of
    /// SDL's virtual game pads plugged in, as the player's pads would be.
    /// </summary>
    public sealed class GameDriver
    {
        public const int A = 0, B = 1, Back = 4, Start = 6, Up = 11, Down = 12, Left = 13, Right = 14;

        const string Sdl = "libSDL2-2.0.so.0";
        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int index);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] static extern void SDL_JoystickUpdate();

        static readonly MethodInfo RunQueuedGraphicsWork = typeof(Game).Assembly
            .GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);

        static readonly Lazy<GameDriver> instance = new Lazy<GameDriver>(() => new GameDriver());
        public static GameDriver Instance { get { return instance.Value; } }

        public static readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "FractureHD.Tests." + Environment.ProcessId);

        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        readonly IntPtr[] pads = new IntPtr[4];
        readonly Thread thread;
        public GameSystem Game { get; private set; }

        /// <summary> Each type of screen that came to the top, in order. </summary>
        public readonly List<Type> TopScreens = new List<Type>();

        GameDriver()
        {
            Environment.SetEnvironmentVariable("FRACTUREHD_SAVE_DIR", SaveFolder);
            thread = new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); });
            thread.IsBackground = true;
            thread.Start();
            Do(() =>
            {
                Game = new GameSystem();
                // Frames run back to back: the game counts frames, not the clock.
                Game.IsFixedTimeStep = false;
                for (int i = 0; i < pads.Length; i++)
                    pads[i] = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
            });
        }

        /// <summary> Runs the action on the game's thread and waits for it. </summary>
        public void Do(Action action)
        {
            if (Thread.CurrentThread == thread)
            {
                action();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null)
                throw new Exception("Game thread failed", error);
        }

        public T Get<T>(Func<T> read)
        {
            T value = default(T);
            Do(() => value = read());
            return value;
        }

        public void Frames(int count)
        {
            Do(() =>
            {
                for (int i = 0; i < count; i++)
                {
                    SDL_JoystickUpdate();
                    Game.RunOneFrame();
                    // As the platform's own loop does after each frame: runs the graphics work
                    // that other threads (the texture loader) queue for this one.
                    RunQueuedGraphicsWork.Invoke(null, null);
                    IGameScreen top = Top;
                    if (top != null && (TopScreens.Count == 0 || TopScreens[TopScreens.Count - 1] != top.GetType()))
                        TopScreens.Add(top.GetType());
                }
            });
        }

        /// <summary> Steps frames until the condition holds; false if it never does. </summary>
        public bool RunUntil(Func<bool> condition, int maxFrames = 1200)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (Get(condition))
                    return true;
                Frames(1);
            }
            return Get(condition);
        }

        public void Hold(int pad, int button, bool down)
        {
            Do(() => SDL_JoystickSetVirtualButton(pads[pad], button, (byte)(down ? 1 : 0)));
        }

        /// <summary> Presses and releases a button, a few frames each way. </summary>
        public void Press(int pad, int button)
        {
            Hold(pad, button, true);
            Frames(3);
            Hold(pad, button, false);
            Frames(3);
        }

        /// <summary>
        /// Steps through the titles to the shown flow menu, with no screen over it and the menu's
        /// input delay run out, and selects its first item.
        /// </summary>
        public FlowMenu.FlowMenu AtMenu()
        {
            if (!RunUntil(() => Game.flowMenu != null && Screens.Count == 0 && !(bool)Field(Game.flowMenu, "isMenuHidden"), 3000))
                throw new InvalidOperationException("The game did not come back to the flow menu: " + string.Join(", ", Screens));
            Frames(25);
            Do(() => Game.flowMenu.SetToSinglePlayerSelection());
            Frames(20);
            return Game.flowMenu;
        }

        /// <summary> Moves the menu right to the item and chooses it with A on the first pad. </summary>
        public void Choose(int menuItem)
        {
            AtMenu();
            for (int i = 0; i < menuItem; i++)
            {
                Press(0, Right);
                Frames(16);
            }
            Press(0, A);
        }

        /// <summary>
        /// Turns the purchase stand-in to "bought", with the menu's one-time instructions marked
        /// shown or not, and chooses the menu item. The caller turns the trial back on.
        /// </summary>
        public void ChooseInFullVersion(int menuItem, bool instructionsShown)
        {
            Microsoft.Xna.Framework.GamerServices.Guide.SimulateTrialMode = false;
            AtMenu();
            typeof(FlowMenu.FlowMenu).GetField("HasShownInstructions", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(Game.flowMenu, instructionsShown);
            Choose(menuItem);
        }

        /// <summary> The pads drop every piece at once until the board is full. </summary>
        public void DropUntilFull(GamePlay.GameBoardBase board, params int[] pads)
        {
            for (int i = 0; i < 300 && Get(() => board.IsActive); i++)
                foreach (int pad in pads)
                    Press(pad, Down);
        }

        /// <summary> Whether the game asked to end since the last call; the request is then cleared. </summary>
        public bool TakeExitRequest()
        {
            return Get(() =>
            {
                FieldInfo shouldExit = typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance);
                object platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
                FieldInfo exiting = platform.GetType().GetField("_isExiting", BindingFlags.NonPublic | BindingFlags.Instance);
                bool requested = (bool)shouldExit.GetValue(Game) || (int)exiting.GetValue(platform) > 0;
                shouldExit.SetValue(Game, false);
                exiting.SetValue(platform, 0);
                return requested;
            });
        }

        public List<IGameScreen> Screens
        {
            get
            {
                return Get(() => new List<IGameScreen>((List<IGameScreen>)typeof(GameScreenManager)
                    .GetField("gameScreens", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(Game.GameScreenManagerInstance)));
            }
        }

        public IGameScreen Top
        {
            get
            {
                List<IGameScreen> screens = Screens;
                return screens.Count == 0 ? null : screens[screens.Count - 1];
            }
        }

        public static object Field(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
                if (field != null)
                    return field.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }
    }
}
