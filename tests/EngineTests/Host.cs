// Test helper: one engine per process (its state is static). A small Game makes the graphics
// device under Xvfb and runs Engine.SetupEngine once, registering the services the engine's parts
// look up as a game does (camera, keyboard, game pad, fonts). Frames are stepped by hand on a test
// clock; a Scope removes the screens and background components a test made.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ValdaLor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EngineTests
{
    public class HostGame : Game
    {
        public readonly GraphicsDeviceManager Graphics;
        public readonly VirtualGamePad Pad;

        public HostGame()
        {
            // HiDef as the content is built: the terrain indexes its vertices with 32-bit indices.
            Graphics = new GraphicsDeviceManager(this) { GraphicsProfile = GraphicsProfile.HiDef };
            Content.RootDirectory = "Content";
            Pad = new VirtualGamePad(this);
            Components.Add(Pad);
        }

        protected override void LoadContent()
        {
            Engine.SetupEngine(Graphics);
            Host.Camera = new Camera(new Vector3(0, 0, 50), Vector3.Zero);
            Engine.Services.AddService(typeof(Camera), Host.Camera);
            Host.Keyboard = new KeyboardDevice();
            Engine.Services.AddService(typeof(KeyboardDevice), Host.Keyboard);
            Engine.KeyBoardDevice = Host.Keyboard;
            Host.Pad = new GamepadDevice(PlayerIndex.One);
            Engine.Services.AddService(typeof(GamepadDevice), Host.Pad);
            Engine.GamePadDevice = Host.Pad;
            Host.Font = Engine.Content.Load<SpriteFont>("Content/Fonts/MenuFont");
            Engine.Services.AddService(typeof(FontManager), new FontManager(ref Host.Font));
            GlobalVariablePool.Add<int>("score", 0);
        }
    }

    public static class Host
    {
        public static Camera Camera;
        public static KeyboardDevice Keyboard;
        public static GamepadDevice Pad;
        public static SpriteFont Font;
        public static string Storage = Path.Combine(Path.GetTempPath(), "valdalor-tests-" + Environment.ProcessId);

        static HostGame game;
        static TimeSpan clock;
        static readonly BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static HostGame Game
        {
            get
            {
                if (game == null)
                {
                    Environment.SetEnvironmentVariable("ALSOFT_DRIVERS", "null");
                    Environment.SetEnvironmentVariable("CITYCONDEMEND_STORAGE", Storage);
                    if (Directory.Exists(Storage)) Directory.Delete(Storage, true);
                    Directory.CreateDirectory(Storage);
                    game = new HostGame();
                    game.RunOneFrame();
                    // SDL events: the stand-in pad's controller is opened by MonoGame here.
                    object platform = typeof(Game).GetField("Platform", Hidden).GetValue(game);
                    platform.GetType().GetMethod("SdlRunLoop", Hidden).Invoke(platform, null);
                }
                return game;
            }
        }

        /// <summary>One engine frame of the given length on the test clock.</summary>
        public static GameTime Step(float seconds = 1 / 60f)
        {
            _ = Game;
            clock += TimeSpan.FromSeconds(seconds);
            GameTime time = new GameTime(clock, TimeSpan.FromSeconds(seconds));
            Engine.Update(time);
            return time;
        }

        public static void Steps(int count, float seconds = 1 / 60f)
        {
            for (int i = 0; i < count; i++) Step(seconds);
        }

        /// <summary>Holds exactly these keys down (MonoGame keeps them in a list); the stand-in pad follows.</summary>
        public static void Keys(params Keys[] keys)
        {
            typeof(Microsoft.Xna.Framework.Input.Keyboard).GetMethod("SetKeys", Hidden).Invoke(null, new object[] { keys.ToList() });
            Game.Pad.Update(new GameTime());
        }

        /// <summary>Draws into an off-screen target; returns how many pixels are not black.</summary>
        public static int Render(Action draw)
        {
            GraphicsDevice device = Game.GraphicsDevice;
            using (var target = new RenderTarget2D(device, 1280, 720, false, SurfaceFormat.Color, DepthFormat.Depth24))
            {
                device.SetRenderTarget(target);
                device.Clear(Color.Black);
                try
                {
                    draw();
                }
                catch
                {
                    // A draw that failed inside the shared batch must not fail the tests after it.
                    try { Engine.SpriteBatch.End(); } catch (InvalidOperationException) { }
                    throw;
                }
                finally
                {
                    device.SetRenderTarget(null);
                }
                Color[] pixels = new Color[1280 * 720];
                target.GetData(pixels);
                return pixels.Count(p => p.R + p.G + p.B > 0);
            }
        }
    }

    /// <summary>Takes away on Dispose the screens and background components made since it began.</summary>
    public sealed class Scope : IDisposable
    {
        readonly HashSet<GameScreen> screens;
        readonly HashSet<Component> background;
        readonly Vector3 cameraPosition, cameraLookAt;

        public Scope()
        {
            _ = Host.Game;
            screens = new HashSet<GameScreen>(Engine.GameScreens);
            background = new HashSet<Component>(Engine.BackgroundScreen.components);
            cameraPosition = Host.Camera.Position;
            cameraLookAt = Host.Camera.LookAt;
        }

        public void Dispose()
        {
            foreach (GameScreen screen in Engine.GameScreens.Where(s => !screens.Contains(s)).ToList())
                Engine.GameScreens.Remove(screen);
            foreach (Component c in Engine.BackgroundScreen.components.Where(c => !background.Contains(c)).ToList())
                Engine.BackgroundScreen.components.Remove(c);
            Host.Keys();
            Engine.TriggerState = TriggerStates.None;
            Engine.TriggerJob = TriggerJob.Off;
            Engine.DrawingSpriteVisible = false;
            Host.Camera.Position = cameraPosition;
            Host.Camera.LookAt = cameraLookAt;
        }
    }
}
