// Engine setup, screens and components; input devices; timers, counters, pools and events; and
// the rules under them.
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ValdaLor;
using Xunit;

namespace EngineTests
{
    /// <summary>
    /// Each test drives the one static engine that Host builds, stepping frames by hand, and the
    /// tests never run in parallel. Tests that make screens or background components wrap them in a
    /// Scope so that later tests start from the same screen list.
    /// </summary>
    public class CoreJobs
    {
        /// <summary>A component that writes what the screen asks of it into a log.</summary>
        public class Probe : Component
        {
            /// <summary>
            /// Each entry is the component's name plus the call, so assertions compare the exact
            /// order in which the engine updated, drew or disposed components.
            /// </summary>
            readonly List<string> log;
            public Probe(string name, List<string> log, GameScreen parent) : base(parent) { this.name = name; this.log = log; }
            /// <summary>
            /// Takes no screen; in E01 its update is logged before those of the screens made in
            /// that test, and Scope removes whatever it added to the background screen.
            /// </summary>
            public Probe(string name, List<string> log) { this.name = name; this.log = log; }
            public override void Update() { log.Add(name + ".update"); }
            public override void Draw() { log.Add(name + ".draw"); }
            /// <summary>
            /// Only logs, so the dispose test can see which components a screen chose to dispose.
            /// </summary>
            protected override void Dispose(bool disposing) { log.Add(name + ".dispose"); }
        }

        /// <summary>
        /// Implementing I2DComponent is what lets a ComponentOfType.Component2D draw select it; a
        /// plain Probe is not drawn by that filter.
        /// </summary>
        public class Probe2D : Probe, I2DComponent
        {
            public Probe2D(string name, List<string> log, GameScreen parent) : base(name, log, parent) { }
            public Rectangle Rectangle { get; set; }
        }

        /// <summary>The engine's 3D kind is internal; its camera is one.</summary>
        public class Probe3D : Camera
        {
            readonly List<string> log;
            /// <summary>
            /// Being a camera, this probe is left out when only Component2D is drawn.
            /// </summary>
            public Probe3D(string name, List<string> log, GameScreen parent) : base(parent) { this.name = name; this.log = log; }
            public override void Update() { log.Add(name + ".update"); }
            public override void Draw() { log.Add(name + ".draw"); }
        }

        [Fact]
        public void E01_EngineRunsAndDrawsTheScreensNotBlocked_ByKindAndDrawOrder()
        {
            using (new Scope())
            {
                var log = new List<string>();
                // The centre of a 1280 by 720 area, the same size Host.Render draws into.
                Assert.Equal(new Point(640, 360), Engine.SafeArea.Center);
                Assert.Same(Engine.BackgroundScreen, Engine.DefaultScreen);
                var game = new GameScreen("E01.game");
                // Made after game, so it sits above it and blocks game's update, draw and input;
                // the background probe still updates.
                var pause = new GameScreen("E01.pause") { BlocksUpdate = true, BlocksDraw = true, BlocksInput = true };
                new Probe("background", log);
                new Probe2D("game", log, game);
                new Probe2D("menu", log, pause) { DrawOrder = 2 };
                new Probe3D("scene", log, pause) { DrawOrder = 1 };
                // One 1/60 s frame; the same GameTime is reused for the draws below.
                GameTime time = Host.Step();
                // Update follows creation order (menu before scene) even though scene's DrawOrder
                // is lower.
                Assert.Equal(new[] { "background.update", "menu.update", "scene.update" }, log);
                Assert.True(pause.IsInputAllowed);
                Assert.False(game.IsInputAllowed);

                log.Clear();
                // Draw follows DrawOrder instead: scene at 1 before menu at 2. The blocked game
                // probe is not drawn, and neither is the background Probe, which is neither 2D nor
                // 3D.
                Host.Render(() => Engine.Draw(time, ComponentOfType.Both));
                Assert.Equal(new[] { "scene.draw", "menu.draw" }, log);
                log.Clear();
                Host.Render(() => Engine.Draw(time, ComponentOfType.Component2D));
                Assert.Equal(new[] { "menu.draw" }, log);

                Assert.Null(Engine.Services.GetService(typeof(CoreJobs)));
                // Even with PreserveAssets set, disposing the manager disposes the texture it
                // loaded.
                var content = new YContentManager(Engine.Services) { PreserveAssets = true };
                var texture = content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Content/LevelScreens/msgbackground");
                content.Dispose();
                Assert.True(texture.IsDisposed);
            }
        }

        [Fact]
        public void Blocking_SkipsLowerScreens_UnlessTheyOverride_AndAHiddenBlockerStillHidesThem()
        {
            using (new Scope())
            {
                var log = new List<string>();
                // low overrides every block, but InputDisabled still denies it input; mid has no
                // override, so the top blocker stops it completely.
                var low = new GameScreen("Block.low") { OverrideUpdateBlocked = true, OverrideDrawBlocked = true, OverrideInputBlocked = true, InputDisabled = true };
                var mid = new GameScreen("Block.mid");
                var top = new GameScreen("Block.top") { BlocksUpdate = true, BlocksDraw = true, BlocksInput = true, Visible = false };
                new Probe("low", log, low);
                new Probe("mid", log, mid);
                new Probe("top", log, top);
                GameTime time = Host.Step();
                Host.Render(() => Engine.Draw(time, ComponentOfType.All));
                // top is hidden, so it updates but does not draw, yet it still blocks mid's draw;
                // low draws only because it overrides the block. ComponentOfType.All also takes
                // plain components.
                Assert.Equal(new[] { "low.update", "top.update", "low.draw" }, log);
                Assert.False(low.IsInputAllowed);
                Assert.False(mid.IsInputAllowed);
                Assert.True(top.IsInputAllowed);
            }
        }

        class Spawner : Component
        {
            public Probe Child;
            readonly List<string> log;
            public Spawner(List<string> log, GameScreen parent) : base(parent) { this.log = log; }
            /// <summary>
            /// Made on the first update only, on the spawner's own screen.
            /// </summary>
            public override void Update() { if (Child == null) Child = new Probe("child", log, parent); }
        }

        [Fact]
        public void Components_MadeWhileUpdatingRunNextFrame_UninitializedAreSkipped_DrawOrderFollowsChanges()
        {
            using (new Scope())
            {
                var log = new List<string>();
                var screen = new GameScreen("Order.screen");
                new Spawner(log, screen);
                new Probe2D("idle", log, screen) { Initialized = false };
                // The child made during this frame is not updated until the next one, and idle is
                // skipped because it is not initialized; the spawner logs nothing, so the log
                // stays empty.
                Host.Step();
                Assert.Empty(log);
                Host.Step();
                Assert.Equal(new[] { "child.update" }, log);

                // idle, still uninitialized, is skipped in the draws below as well.
                var a = new Probe2D("a", log, screen);
                new Probe2D("b", log, screen) { DrawOrder = 1 };
                log.Clear();
                Host.Render(() => screen.Draw(ComponentOfType.Component2D));
                // a, at the default order, draws before b at 1.
                Assert.Equal(new[] { "a.draw", "b.draw" }, log);
                a.DrawOrder = 5;
                log.Clear();
                Host.Render(() => screen.Draw(ComponentOfType.Component2D));
                // Raising a's order to 5 after it was added moves it behind b, so the order is
                // read at draw time and not only when the component is added.
                Assert.Equal(new[] { "b.draw", "a.draw" }, log);
            }
        }

        [Fact]
        public void ScreenDispose_DisposesOnlyDisposableComponents_AndTheScreenKeepsWorking()
        {
            using (new Scope())
            {
                var log = new List<string>();
                var screen = new GameScreen("Dispose.screen");
                var gone = new Probe("gone", log, screen);
                // IsDisposable false keeps this one through screen.Dispose.
                var kept = new Probe("kept", log, screen) { IsDisposable = false };
                screen.Dispose();
                Assert.Equal(new[] { "gone.dispose" }, log);
                Assert.False(screen.components.Contains(gone));
                log.Clear();
                Host.Step();
                // After Dispose the screen still runs the component it kept.
                Assert.Equal(new[] { "kept.update" }, log);

                Engine.DefaultScreen = screen;
                Engine.GameScreens.Remove(screen);
                // Removing the default screen from the list puts the background screen back as
                // default.
                Assert.Same(Engine.BackgroundScreen, Engine.DefaultScreen);
            }
        }

        [Fact]
        public void E02_KeyboardPadAndMouseReportEdgesOnlyOnTheirFrame_PadKeepsSpeedsWhilePaused()
        {
            using (new Scope())
            {
                // A first frame gives the devices a previous state with nothing held.
                Host.Step();
                // Host.Keys also updates the virtual pad at once, so Enter shows up as button A in
                // the same frame.
                Host.Keys(Keys.Enter);
                Host.Step();
                Assert.True(Host.Pad.IsConnected);
                Assert.True(Host.Keyboard.WasKeyPressed(Keys.Enter));
                Assert.True(Host.Pad.WasButtonPressed(Buttons.A));
                Host.Step();
                Assert.True(Host.Keyboard.IsKeyDown(Keys.Enter) && Host.Pad.IsButtonDown(Buttons.A));
                // Held for a second frame, it reads as down but no longer as pressed; release
                // edges likewise last one frame.
                Assert.False(Host.Keyboard.WasKeyPressed(Keys.Enter) || Host.Pad.WasButtonPressed(Buttons.A));
                Host.Keys();
                Host.Step();
                Assert.True(Host.Keyboard.WasKeyReleased(Keys.Enter) && Host.Pad.WasButtonReleased(Buttons.A));
                Host.Step();
                Assert.False(Host.Keyboard.WasKeyReleased(Keys.Enter) || Host.Pad.WasButtonReleased(Buttons.A));

                Host.Pad.PauseVibration();
                // While vibration is paused, the speeds are still stored.
                Host.Pad.SetVibration(0.5f, 0.25f);
                Assert.Equal(new Vector2(0.5f, 0.25f), new Vector2(Host.Pad.leftMotor, Host.Pad.rightMotor));
                Host.Pad.ResumeVibration();
                Assert.False(Host.Pad.vibrationPaused);
                // Motors are set back to zero so later tests start with them still.
                Host.Pad.SetVibration(0, 0);

                var mouse = new MouseDevice { ResetMouseAfterUpdate = false };
                // MonoGame's wheel total is a private static field; writing it through reflection
                // stands in for turning the wheel.
                FieldInfo scroll = typeof(Mouse).GetField("ScrollY", BindingFlags.NonPublic | BindingFlags.Static);
                int start = (int)scroll.GetValue(null);
                // The step before the change gives the device the starting total as its previous
                // value, so the next frame's delta is exactly the 120 added.
                Host.Step();
                scroll.SetValue(null, start + 120);
                Host.Step();
                Assert.Equal(120, mouse.ScrollDelta);
                Host.Step();
                Assert.Equal(0, mouse.ScrollDelta);
            }
        }

        [Fact]
        public void E13_EngineCountsFramesPerSecond_TimersAndPoolsAndEventsWork()
        {
            using (new Scope())
            {
                int updates = 0;
                EventHandler<EventArgs> counted = (s, e) => updates++;
                Engine.FpsCounter.Updated += counted;
                // At most 200 steps of 1/60 s, stopping once the counter has reported twice; the
                // FPS read comes from the test clock, about 60.
                for (int i = 0; i < 200 && updates < 2; i++) Host.Step();
                Engine.FpsCounter.Updated -= counted;
                Assert.InRange(Engine.FpsCounter.FPS, 58f, 62f);

                var timer = new YTimer { TimeFlagStart = false };
                // The first check starts the two-second count and returns false.
                Assert.False(timer.CheckTimeCounter(2));
                Host.Step(1.5f);
                // 1.5 s into 2 s leaves 0.5 s.
                Assert.Equal(0.5f, timer.CheckTimeCounterValue(2), 3);
                Host.Step(0.51f);
                // 2.01 s have passed, so the check fires once; the next check returns false.
                Assert.True(timer.CheckTimeCounter(2));
                Assert.False(timer.CheckTimeCounter(2));

                // The pool is static and Scope does not clear it, hence names prefixed with the
                // test's own.
                GlobalVariablePool.Add<string>("E13.name", "x");
                GlobalVariablePool.SetValue("E13.name", "y");
                Assert.Equal("y", GlobalVariablePool.GetValue("E13.name"));
                // Setting a name that was never added throws instead of adding it.
                Assert.Throws<ArgumentNullException>(() => GlobalVariablePool.SetValue("E13.missing", 1));

                int guides = 0, signIns = 0;
                EventHandler guide = (s, e) => guides++, signIn = (s, e) => signIns++;
                EventManager.OnGuideOn += guide;
                EventManager.OnSignIn += signIn;
                Engine.StateOfGame = StateOfGame.Paused;
                Engine.StateOfGame = StateOfGame.Paused;
                // These three state sets, with the SignIn call, must give two OnGuideOn calls and
                // one OnSignIn; handlers are removed before asserting so none stays attached.
                Engine.StateOfGame = StateOfGame.None;
                EventManager.SignIn();
                EventManager.OnGuideOn -= guide;
                EventManager.OnSignIn -= signIn;
                Assert.Equal(2, guides);
                Assert.Equal(1, signIns);
            }
        }

        [Fact]
        public void UtilTimer_KeepsCountingPastItsTime_UntilTheFlagIsCleared()
        {
            // Util's counter is static and needs no Scope; clearing the flag makes the next check
            // start a new count.
            Util.TimeFlagStart = false;
            Host.Step();
            Assert.False(Util.CheckTimeCounter(1));
            Host.Step(1.25f);
            Assert.True(Util.CheckTimeCounter(1));
            Host.Step(1f);
            // Unlike YTimer, it keeps returning true after firing.
            Assert.True(Util.CheckTimeCounter(1));
            // 2.25 s have passed against a 1 s time: 1 - 2.25 = -1.25.
            Assert.Equal(-1.25f, Util.CheckTimeCounterValue(1), 3);
            Util.TimeFlagStart = false;
            // With the flag cleared, the count restarts and the full 1 s remains.
            Assert.Equal(1f, Util.CheckTimeCounterValue(1), 3);
        }

        [Fact]
        public void Helpers_WrapAimAndPickAtRandomWithinTheirRanges()
        {
            // 7 radians wraps to 7 - 2π, about 0.717.
            Assert.Equal(7 - MathHelper.TwoPi, Util.WrapAngle(7), 4);
            Assert.Equal(-MathHelper.PiOver2, Util.AngleTo(Vector3.Zero, Vector3.UnitX).Y, 4);
            Assert.Equal(MathHelper.PiOver4, ValdaLorUtilities.AngleTo(Vector3.Zero, new Vector3(0, 1, -1)).X, 4);
            Assert.Equal(new[] { TriggerJob.On, TriggerJob.Off }, Util.GetEnumValues<TriggerJob>().ToArray());
            Assert.Throws<ArgumentException>(() => Util.GetEnumValues<int>());
            for (int i = 0; i < 50; i++)
            {
                // Upper bound is exclusive: only 3 or 4 come back.
                Assert.InRange(RandomVarClass.GetRandomInt(3, 5), 3, 4);
                Vector3 v = RandomVarClass.GetRandomVector3(new Vector3(-1, 2, 3), new Vector3(1, 4, 3));
                // Equal Z bounds must give exactly that Z.
                Assert.True(v.X >= -1 && v.X <= 1 && v.Y >= 2 && v.Y <= 4 && v.Z == 3);
            }
            Assert.True(RandomVarClass.GetUniqueName().Length >= 16);
        }

        [Fact]
        public void MathUtil_StepsStopOnTheTarget_AndEulerRotationsRoundTrip()
        {
            Assert.Equal(new Vector3(3, 0, 0), MathUtil.NewPositionInDirection(Vector3.Zero, new Vector3(10, 0, 0), 3));
            // From 9 only 1 unit remains, so the step of 3 stops on the target at 10 instead of
            // 12.
            Assert.Equal(new Vector3(10, 0, 0), MathUtil.NewPositionInDirection(new Vector3(9, 0, 0), new Vector3(10, 0, 0), 3));
            // Unlike NewPositionInDirection, this moves the full 5 along the line's direction and
            // does not stop at the point (0, 0, 2).
            Assert.Equal(new Vector3(0, 0, 5), MathUtil.NewPositionOnLine(Vector3.Zero, new Vector3(0, 0, 2), 5));
            Vector3 euler = new Vector3(0.3f, -1.2f, 0.7f);
            Vector3 back = MathUtil.MatrixToVector3(MathUtil.Vector3ToMatrix(euler));
            Assert.True(Vector3.Distance(euler, back) < 1e-4f, back.ToString());
            Vector3 turned = Vector3.Transform(Vector3.Forward, MathUtil.Vector3ToMatrix(new Vector3(0, MathHelper.PiOver2, 0)));
            // A quarter turn in the Y component turns Forward (0, 0, -1) into Left (-1, 0, 0).
            Assert.True(Vector3.Distance(Vector3.Left, turned) < 1e-5f, turned.ToString());
        }
    }
}
