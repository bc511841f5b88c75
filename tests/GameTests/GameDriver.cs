// Test helper: one Game1 for the whole run (the engine keeps its screens in static state), driven
// frame by frame, with keys pressed as SDL keyboard events so that both the game's keyboard and the
// stand-in game pad see them.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;
using CityCondemend;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ValdaLor;

namespace Tests
{
    public static class GameDriver
    {
        const string Sdl = "libSDL2-2.0.so.0";

        [DllImport(Sdl)] static extern int SDL_PushEvent(byte[] ev);
        [DllImport(Sdl)] static extern uint SDL_GetWindowID(IntPtr window);
        [DllImport(Sdl)] static extern int SDL_JoystickDetachVirtual(int deviceIndex);

        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        static Game1 game;
        static VirtualGamePad pad;
        static readonly object gate = new object();

        public static Game1 Game
        {
            get
            {
                lock (gate)
                {
                    if (game == null)
                    {
                        Environment.SetEnvironmentVariable("ALSOFT_DRIVERS", "null");
                        Environment.SetEnvironmentVariable("CITYCONDEMEND_STORAGE",
                            Path.Combine(Path.GetTempPath(), "citycondemend-tests-" + Environment.ProcessId));
                        game = new Game1();
                        pad = new VirtualGamePad(game);
                        game.Components.Add(pad);
                        game.RunOneFrame();
                        Focus();
                    }
                    return game;
                }
            }
        }

        /// <summary>Tells the game its window has the focus (the game updates only while active), or has lost it.</summary>
        public static void Focus(bool gained = true)
        {
            byte[] ev = new byte[56];
            BitConverter.GetBytes(0x200).CopyTo(ev, 0);                     // SDL_WINDOWEVENT
            BitConverter.GetBytes(SDL_GetWindowID(game.Window.Handle)).CopyTo(ev, 8);
            ev[12] = (byte)(gained ? 12 : 13);                              // SDL_WINDOWEVENT_FOCUS_GAINED / _LOST
            SDL_PushEvent(ev);
            Frame();
        }

        /// <summary>One frame as Game.Run makes it: the SDL events are handled, then the game ticks.</summary>
        public static void Frame()
        {
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            object platform = typeof(Microsoft.Xna.Framework.Game).GetField("Platform", flags).GetValue(Game);
            platform.GetType().GetMethod("SdlRunLoop", flags).Invoke(platform, null);
            game.RunOneFrame();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Frame();
            }
        }

        /// <summary>Runs frames until the condition holds; false if it never does.</summary>
        public static bool Until(Func<bool> condition, int maxFrames = 2000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        static void Key(Keys key, bool down)
        {
            byte[] ev = new byte[56];
            BitConverter.GetBytes(down ? 0x300 : 0x301).CopyTo(ev, 0);     // SDL_KEYDOWN / SDL_KEYUP
            BitConverter.GetBytes(SDL_GetWindowID(game.Window.Handle)).CopyTo(ev, 8);
            ev[12] = (byte)(down ? 1 : 0);
            BitConverter.GetBytes(ScanCode(key)).CopyTo(ev, 16);
            BitConverter.GetBytes(KeyCode(key)).CopyTo(ev, 20);
            SDL_PushEvent(ev);
        }

        static int ScanCode(Keys key)
        {
            switch (key)
            {
                case Keys.Enter: return 40;
                case Keys.Escape: return 41;
                case Keys.Back: return 42;
                case Keys.Space: return 44;
                case Keys.Right: return 79;
                case Keys.Left: return 80;
                case Keys.Down: return 81;
                case Keys.Up: return 82;
                case Keys.D0: return 39;
            }
            if (key >= Keys.A && key <= Keys.Z) return 4 + (key - Keys.A);
            return 30 + (key - Keys.D1);
        }

        static int KeyCode(Keys key)
        {
            switch (key)
            {
                case Keys.Enter: return 13;
                case Keys.Escape: return 27;
                case Keys.Back: return 8;
                case Keys.Space: return 32;
                case Keys.Up: return 0x40000052;
                case Keys.Down: return 0x40000051;
                case Keys.Left: return 0x40000050;
                case Keys.Right: return 0x4000004F;
            }
            if (key >= Keys.A && key <= Keys.Z) return 'a' + (key - Keys.A);
            if (key >= Keys.D0 && key <= Keys.D9) return '0' + (key - Keys.D0);
            throw new ArgumentException("no key code for " + key);
        }

        /// <summary>Reads a private field of Game1 (its state is kept in private fields).</summary>
        public static T Field<T>(string name)
        {
            return (T)typeof(Game1).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)
                .GetValue(Game);
        }

        /// <summary>The name of Game1's private GamePlayState.</summary>
        public static string State
        {
            get { return typeof(Game1).GetField("gameState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Game).ToString(); }
        }

        /// <summary>Holds the key for a few frames, then lets it go for a few.</summary>
        public static void Press(Keys key, int frames = 3)
        {
            Key(key, true);
            Frames(frames);
            Key(key, false);
            Frames(frames);
        }

        /// <summary>A field of an object, or a static field when target is a Type (for members the tests cannot name).</summary>
        public static object Get(object target, string name)
        {
            Type type = target as Type ?? target.GetType();
            return type.GetField(name, Any).GetValue(target is Type ? null : target);
        }

        /// <summary>A game class by name, e.g. Game("GameScene").</summary>
        public static Type GameType(string name)
        {
            return typeof(Game1).Assembly.GetType("CityCondemend." + name, true);
        }

        public static LevelManager Levels
        {
            get { return Field<LevelManager>("levelManager"); }
        }

        public static MenuScreen Screen(int index)
        {
            return Levels.MenuSystem.MenuScreens[index];
        }

        public static MenuScreen Active
        {
            get { return Levels.MenuSystem.ActiveScreen; }
        }

        /// <summary>Waits until the active menu screen has finished its transition and takes input.</summary>
        public static void Settle()
        {
            Until(() => Active.windowState == WindowState.Active, 300);
        }

        /// <summary>Down on the active screen until the item is selected.</summary>
        public static void Select(int item)
        {
            Settle();
            for (int i = 0; i < Active.itemList.Count && Active.selectedItem != item; i++)
            {
                Press(Keys.Down);
            }
        }

        /// <summary>Selects the item and presses Enter.</summary>
        public static void Open(int item)
        {
            Select(item);
            Press(Keys.Enter);
        }

        /// <summary>Main menu [0], settled, from the title, any menu, the awards, or a round (through the pause menu).</summary>
        public static void ToMainMenu()
        {
            for (int i = 0; i < 40; i++)
            {
                Frame();
                string state = State;
                bool menuUp = Levels.levelManagerState == LevelManagerState.MenuState;
                if (LevelManager.confirmExit)
                    Press(Keys.Escape);
                else if (state == "Award")
                    Press(Keys.Escape);
                else if (state == "Run" && Engine.StateOfGame == StateOfGame.Run)
                    Press(Keys.P);
                else if (state == "SetLevelPrestigeParams" || state == "FinishScreen" || state == "EndScreen")
                    Press(Keys.Enter);
                else if ((state == "Menu" || state == "StartScreen" || state == "Run") && menuUp && !Levels.blockMenuUpdate)
                {
                    Settle();
                    if (Active == Screen(0) && state == "Menu")
                        return;
                    if (Active == Screen(6))
                        Open(2);
                    else
                        Press(Active == Screen(10) ? Keys.Enter : Keys.Escape);
                }
                else
                    Until(() => State != state, 900);
            }
            throw new InvalidOperationException("main menu not reached: " + State);
        }

        /// <summary>
        /// The title screen [10]: at the start, the one the game opens on; later, shown again from the
        /// main menu the way Game1.Update shows it when the game turns to trial mode.
        /// </summary>
        public static void ToTitle()
        {
            if (!Until(() => State == "StartScreen", State == "SunburnScreen" || State == "FlashScreen" ? 3000 : 0))
            {
                ToMainMenu();
                Levels.MenuSystem.ActiveScreen = Screen(10);
                Screen(10).WakeUp();
            }
            Settle();
        }

        /// <summary>Play Game, Deliverance, pad A on the prestige options, the intro: a running round.</summary>
        public static void ToRound()
        {
            ToMainMenu();
            while (Active.selectedItem != 0)
            {
                Press(Keys.Up);
            }
            Press(Keys.Enter);
            Settle();
            Press(Keys.Enter);
            Until(() => State == "SetLevelPrestigeParams", 600);
            Press(Keys.Enter);
            if (!Until(() => State == "Run" && Engine.StateOfGame == StateOfGame.Run, 600))
                throw new InvalidOperationException("round not reached: " + State);
        }

        static object Platform
        {
            get { return Get(Game, "Platform"); }
        }

        /// <summary>Whether the game has asked MonoGame to end (Game.Exit); setting false takes the request back.</summary>
        public static bool ExitRequested
        {
            get { return (bool)typeof(Game).GetField("_shouldExit", Any).GetValue(Game) || (int)Get(Platform, "_isExiting") > 0; }
            set
            {
                typeof(Game).GetField("_shouldExit", Any).SetValue(Game, value);
                Platform.GetType().GetField("_isExiting", Any).SetValue(Platform, value ? 1 : 0);
            }
        }

        /// <summary>Unplugs the stand-in game pad (then a frame, so that MonoGame sees it go).</summary>
        public static void UnplugPad()
        {
            SDL_JoystickDetachVirtual(0);
            Frame();
        }

        public static void PlugPad()
        {
            pad.Initialize();
            Frame();
        }
    }
}
