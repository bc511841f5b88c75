// Test helper for the round jobs (G09–G18, G22): reads and sets the game's internal classes
// (GameScene, Player, Zombie, ...) by name, and brings the shared game to the states those jobs
// start from, through the game's own screens and keys.
using System;
using System.Collections;
using System.Reflection;
using CityCondemend;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using ValdaLor;

namespace Tests
{
    static class RoundDriver
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        static Type GameType(string name)
        {
            return typeof(Game1).Assembly.GetType("CityCondemend." + name, true);
        }

        /// <summary>A static field of a game class, e.g. Get("GameScene", "currentRound").</summary>
        public static object Get(string type, string field)
        {
            return GameType(type).GetField(field, Any).GetValue(null);
        }

        public static void Set(string type, string field, object value)
        {
            GameType(type).GetField(field, Any).SetValue(null, value);
        }

        /// <summary>A field of a game object (or of Game1 itself).</summary>
        public static object Of(object target, string field)
        {
            FieldInfo info = target.GetType().GetField(field, Any);
            if (info == null)
                return target.GetType().GetProperty(field, Any).GetValue(target);
            return info.GetValue(target);
        }

        /// <summary>The SunBurn visibility of a scene object, by name ("None", "Rendered", ...).</summary>
        public static string Visibility(object sceneObject)
        {
            return Of(sceneObject, "Visibility").ToString();
        }

        public static void SetOf(object target, string field, object value)
        {
            FieldInfo info = target.GetType().GetField(field, Any);
            info.SetValue(target, value is string && info.FieldType.IsEnum ? Enum.Parse(info.FieldType, (string)value) : value);
        }

        public static IList List(string type, string field)
        {
            return (IList)Get(type, field);
        }

        public static object Mode(string name)
        {
            return Enum.Parse(GameType("GameMode"), name);
        }

        public static string GameMode
        {
            get { return Get("GameScene", "gameMode").ToString(); }
        }

        public static LevelManager Levels
        {
            get { return GameDriver.Field<LevelManager>("levelManager"); }
        }

        public static MenuScreen Screen(int index)
        {
            return Levels.MenuSystem.MenuScreens[index];
        }

        public static string State
        {
            get { return GameDriver.State; }
        }

        /// <summary>
        /// Runs frames without the fixed-step wait: each frame is given one step of game time at
        /// once, so timed parts of the game (intro, messages, fades) pass as fast as frames draw.
        /// </summary>
        public static bool Until(Func<bool> condition, int maxFrames)
        {
            FieldInfo accumulated = typeof(Game).GetField("_accumulatedElapsedTime", Any);
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Game game = GameDriver.Game;
                accumulated.SetValue(game, (TimeSpan)accumulated.GetValue(game) + game.TargetElapsedTime);
                GameDriver.Frame();
            }
            return condition();
        }

        public static void Frames(int count)
        {
            Until(() => false, count);
        }

        /// <summary>Presses or lets go of a key (for keys held across several checks).</summary>
        public static void Key(Keys key, bool down)
        {
            typeof(GameDriver).GetMethod("Key", Any).Invoke(null, new object[] { key, down });
        }

        public static object Player(string field)
        {
            return Get("Player", field);
        }

        public static object Scene(string field)
        {
            return Get("GameScene", field);
        }

        public static object Game(string field)
        {
            return Of(GameDriver.Game, field);
        }

        public static object Gun
        {
            get { return Player("sniperGun"); }
        }

        /// <summary>Main menu [0], settled, from wherever the game is.</summary>
        public static void ToMainMenu()
        {
            MenuSystem menu = Levels.MenuSystem;
            for (int tries = 0; tries < 12; tries++)
            {
                string state = State;
                if (state == "StartScreen")
                {
                    Until(() => menu.ActiveScreen.windowState == WindowState.Active, 300);
                    GameDriver.Press(Keys.Enter);
                    Until(() => State == "Menu", 300);
                }
                else if (state == "Menu" || state == "Award")
                {
                    if (Engine.StateOfGame == StateOfGame.Paused)
                    {
                        // pause menu: Resume, then the round is ended below
                        menu.ActiveScreen = Screen(6);
                        Screen(6).selectedItem = 0;
                        Until(() => Screen(6).windowState == WindowState.Active, 300);
                        GameDriver.Press(Keys.Enter);
                        Until(() => Engine.StateOfGame != StateOfGame.Paused, 60);
                    }
                    else if (state == "Award")
                    {
                        GameDriver.Press(Keys.Escape);
                    }
                    else if (Levels.levelManagerState != LevelManagerState.MenuState)
                    {
                        Frames(10);
                    }
                    else if (menu.ActiveScreen == Screen(0))
                    {
                        if (Until(() => menu.ActiveScreen.windowState == WindowState.Active && Settled, 300))
                            return;
                    }
                    else if (menu.ActiveScreen == Screen(10))
                    {
                        Until(() => menu.ActiveScreen.windowState == WindowState.Active, 300);
                        GameDriver.Press(Keys.Enter);
                    }
                    else
                    {
                        Until(() => menu.ActiveScreen.windowState == WindowState.Active, 300);
                        GameDriver.Press(Keys.Escape);
                    }
                }
                else if (state == "SunburnScreen" || state == "FlashScreen" || state == "CheckProfileStorage" || state == "None")
                {
                    Until(() => State != state, 3000);
                }
                else
                {
                    // in or between rounds: end it through the game's fail path, without the fade
                    SetOf(GameDriver.Game, "gameState", "FailScreen");
                    SetOf(GameDriver.Game, "textureDefthValue", 1f);
                    Until(() => Settled, 300);
                }
            }
            throw new InvalidOperationException("main menu not reached: " + State + " " + Engine.StateOfGame + " "
                + Levels.levelManagerState + " " + menu.MenuState + " screen " + menu.MenuScreens.IndexOf(menu.ActiveScreen));
        }

        /// <summary>
        /// Back in the menu for good: the level manager has also been through its game over (a round
        /// that ended leaves the menu state at GameSelected for the frames that take it there).
        /// </summary>
        public static bool Settled
        {
            get
            {
                return State == "Menu" && Levels.levelManagerState == LevelManagerState.MenuState
                    && Levels.MenuSystem.MenuState != MenuState.GameSelected && !LevelManager.IsBacktoMenuCalled;
            }
        }

        /// <summary>Play Game, then the mode (0 Deliverance, 1 Mission, 2 Weekend Fun) on the carousel [11].</summary>
        public static void ToModeSelect()
        {
            ToMainMenu();
            MenuScreen main = Screen(0);
            while (main.selectedItem != 0)
            {
                GameDriver.Press(Keys.Up);
            }
            GameDriver.Press(Keys.Enter);
            if (!Until(() => Levels.MenuSystem.ActiveScreen == Screen(11) && Screen(11).windowState == WindowState.Active, 300))
                throw new InvalidOperationException("mode select not reached");
        }

        public static void SelectMode(int mode)
        {
            MenuScreen modes = Screen(11);
            for (int i = 0; i < 3 && modes.selectedItem != mode; i++)
            {
                GameDriver.Press(Keys.Up);
                Until(() => !modes.itemList[modes.selectedItem].isMoving, 60);
            }
        }

        /// <summary>The prestige options after choosing the mode on the carousel.</summary>
        public static void ToPrestigeOptions(int mode)
        {
            ToModeSelect();
            SelectMode(mode);
            GameDriver.Press(Keys.Enter);
            if (!Until(() => State == "SetLevelPrestigeParams", 600))
                throw new InvalidOperationException("prestige options not reached: " + State);
        }

        /// <summary>A running round 1 of the mode (A on the prestige options, then the intro).</summary>
        public static void ToRound(int mode)
        {
            ToPrestigeOptions(mode);
            GameDriver.Press(Keys.Enter);
            if (!Until(() => State == "Run", 600))
                throw new InvalidOperationException("round not reached: " + State);
        }

        /// <summary>
        /// Leaves one zombie (and no bat) of the round to go, then kills that one with a head shot.
        /// </summary>
        public static void FinishRound()
        {
            Set("GameScene", "CurrentBatKill", Scene("TotalBatToKill"));
            Set("GameScene", "CurrentKill", (int)Scene("TotalZombieToKill") - 1);
            ShootAt(LiveZombie(), true);
            if (!Until(() => State == "DisplayRoundData", 10))
                throw new InvalidOperationException("round not finished: " + State);
        }

        /// <summary>The between-rounds screen after the round's messages and fade.</summary>
        public static void ToBetweenRounds()
        {
            if (State == "FinishScreen")
                return;
            // in trial, finishing round 2 or later ends the trial instead
            if (State != "Run" || (Guide.IsTrialMode && (int)Scene("currentRound") > 1))
                ToRound(0);
            FinishRound();
            if (!Until(() => State == "FinishScreen", 3000))
                throw new InvalidOperationException("between-rounds screen not reached: " + State);
        }

        /// <summary>A walking zombie of the round (waits for the round's first moves).</summary>
        public static Zombie LiveZombie()
        {
            Zombie zombie = null;
            Until(() => (zombie = FindLiveZombie()) != null, 30);
            return zombie;
        }

        static Zombie FindLiveZombie()
        {
            foreach (object zombie in List("GameScene", "zombies"))
            {
                if (!(bool)Of(zombie, "isDead") && Visibility(Of(Of(zombie, "Body"), "AnimationSceneObject")) != "None"
                    && Of(zombie, "currentLocation").ToString() != "OutSideBuilding")
                    return new Zombie(zombie);
            }
            return null;
        }

        /// <summary>
        /// Stands the zombie still in the gun's line of fire (head or body at the aim), then fires
        /// with Space through the game's own path.
        /// </summary>
        public static void ShootAt(Zombie zombie, bool head)
        {
            Steady();
            object gun = Get("Player", "sniperGun");
            Vector3 from = (Vector3)Of(Of(gun, "body"), "Position");
            Vector3 aim = (Vector3)Of(Of(Of(gun, "point"), "body"), "Position");
            Vector3 heading = Vector3.Normalize(aim - from);
            Vector3 hit = from + heading * 20;
            zombie.Speed = 0;
            if (GameMode != "Deliverance")
            {
                // out of its building, so that no window needs to be in the line of fire
                SetOf(zombie.Target, "currentLocation", "OutSideBuilding");
            }
            zombie.Position = hit - new Vector3(0, head ? 6.1f : 3f, 0);
            GameDriver.Press(Keys.Space, 1);
            GameDriver.Frame();
        }

        /// <summary>
        /// Waits until the gun has come back from its last recoil and reload, and its aim point has
        /// been placed by a frame of play.
        /// </summary>
        public static void Steady()
        {
            Frames(1);
            Until(() => !(bool)Of(Gun, "fired") && !(bool)Player("isReloading"), 600);
        }

        /// <summary>A game zombie seen through reflection.</summary>
        public class Zombie
        {
            public readonly object Target;

            public Zombie(object target)
            {
                Target = target;
            }

            object Body
            {
                get { return Of(Target, "Body"); }
            }

            public Vector3 Position
            {
                get { return (Vector3)Of(Body, "position"); }
                set { SetOf(Body, "position", value); }
            }

            public float Speed
            {
                set { SetOf(Target, "speed", value); }
            }

            public bool IsDead
            {
                get { return (bool)Of(Target, "isDead"); }
            }

            public float Health
            {
                get { return (float)Of(Target, "Health"); }
            }

            public string Action
            {
                get { return (string)Of(Body, "currentAction"); }
            }
        }
    }
}
