// The menu jobs (shared/JOBS.md G2–G8, G19–G21, G23, G24) driven through Game1 as the program runs
// them, and the rules they rest on (menu wrap, combo wrap, volume and sensitivity limits).
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ValdaLor;
using Xunit;
using static Tests.GameDriver;

namespace Tests
{
    public partial class GameJobs
    {
        /// <summary>
        /// Reads GameScene's static timer through reflection; the pause tests take it before and
        /// after a run of frames, so an equal value means the round's clock stood still.
        /// </summary>
        static TimeSpan SurvivalTime
        {
            get { return (TimeSpan)Get(GameType("GameScene"), "timer"); }
        }

        /// <summary>What the game writes to the console (message boxes, marketplace) while the action runs.</summary>
        static string ConsoleOf(Action action)
        {
            // Console.Out is swapped for a StringWriter to catch what the action prints, and the
            // finally puts the old writer back even when the action throws, such as on a failed
            // assertion, so later tests print to the real console again.
            TextWriter old = Console.Out;
            StringWriter text = new StringWriter();
            Console.SetOut(text);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(old);
            }
            return text.ToString();
        }

        /// <summary>Left or Right on the active screen's selected item, as ProcessInput takes it.</summary>
        static void Turn(TriggerStates trigger, int times)
        {
            // Sets Engine's trigger fields and calls ProcessInput on the active screen directly,
            // without key events or frames, so a test can step a combo many times at once; both
            // fields are set before every call, whatever ProcessInput leaves in them.
            for (int i = 0; i < times; i++)
            {
                Engine.TriggerState = trigger;
                Engine.TriggerJob = TriggerJob.On;
                Active.ProcessInput();
            }
        }

        static void ToSettings()
        {
            // Main menu item 1 opens the options screen, whose item 2 opens the settings screen
            // (screen 7, as G04 checks); Settle waits out its transition so the first key press is
            // taken.
            ToMainMenu();
            Open(1);
            Open(2);
            Settle();
        }

        [Fact]
        public void G02_TitleSignsInChoosesStorageLoadsProfileAndOpensMainMenu()
        {
            // Besides reaching the menu, this checks that the signed-in gamertag is the system
            // user name, the device is connected, the profile is stored, and the main menu has six
            // items while in trial mode (G21 sees five once trial mode ends).
            ToMainMenu();
            Assert.Equal(Environment.UserName, Gamer.SignedInGamers[PlayerIndex.One].Gamertag);
            Assert.True(LevelManager.device.IsConnected);
            Assert.True(GlobalVariablePool.KeyExists("ProfileData"));
            Assert.Equal(6, Screen(0).itemList.Count);
        }

        [Fact]
        public void G03_MainMenuMovesWithSelectionCueEnterOpensEscapeGoesBack()
        {
            ToMainMenu();
            // Clearing the sound name first makes the next assertion show that this Down press
            // played the selection cue, not some earlier sound.
            Engine.GameSound.SoundName = "";
            Press(Keys.Down);
            Assert.Equal(1, Screen(0).selectedItem);
            Assert.Equal("selection", Engine.GameSound.SoundName);
            Press(Keys.Enter);
            Assert.Same(Screen(2), Active);
            // The newly opened screen takes input only after its transition, so Escape is sent
            // after Settle.
            Settle();
            Press(Keys.Escape);
            Assert.Same(Screen(0), Active);
        }

        [Fact]
        public void G03_MenuMovesWrapAroundAndSkipItemsThatCannotBeSelected()
        {
            // Works on the menu object directly, with no frames: Up from item 0 wraps to the last
            // item (index 5 with six items), and Down from there wraps back to 0.
            MenuScreen main = Screen(0);
            int last = main.itemList.Count - 1;
            main.selectedItem = 0;
            main.UpdateMenuUp();
            Assert.Equal(last, main.selectedItem);
            main.UpdateMenuDown();
            Assert.Equal(0, main.selectedItem);

            // With item 1 unselectable, Down from 0 lands on 2 and Up from 2 goes back to 0; the
            // finally makes it selectable again because every later test uses this same menu.
            main.itemList[1].isSelectable = false;
            try
            {
                main.UpdateMenuDown();
                Assert.Equal(2, main.selectedItem);
                main.UpdateMenuUp();
                Assert.Equal(0, main.selectedItem);
            }
            finally
            {
                main.itemList[1].isSelectable = true;
            }
        }

        [Fact]
        public void G04_OptionsOpenHowToPlayControlsAndSettings()
        {
            // In the options screen, item 0 opens screen 4 (how to play), item 1 screen 5 with the
            // controls picture, item 2 screen 7 (settings); each Escape returns to options so the
            // next Open chooses from there.
            ToMainMenu();
            Open(1);
            Open(0);
            Assert.Same(Screen(4), Active);
            Assert.Contains("Condemned City", Active.BodyText);
            Settle();
            Press(Keys.Escape);
            Open(1);
            Assert.Same(Screen(5), Active);
            Assert.Same(Field<Texture2D>("controlBackground"), Active.backgroundImage);
            Settle();
            Press(Keys.Escape);
            Open(2);
            Assert.Same(Screen(7), Active);
            Assert.Equal(6, Active.itemList.Count);
        }

        [Fact]
        public void G05_CreditsOpenFromMainMenu()
        {
            // Main menu item 2 opens the credits, screen 3; Escape goes back to the main menu.
            ToMainMenu();
            Open(2);
            Assert.Same(Screen(3), Active);
            Settle();
            Press(Keys.Escape);
            Assert.Same(Screen(0), Active);
        }

        [Fact]
        public void G06_SettingsLeftRightChangeMusicEffectsInvertYAndAimWithTheirPictures()
        {
            ToSettings();
            var items = Screen(7).itemList;

            // Music is a two-entry combo: Left mutes and picks entry 1, Right unmutes and picks
            // entry 0 again.
            Press(Keys.Left);
            Assert.True(MediaPlayer.IsMuted);
            Assert.Same(items[0].ComboItem.ComboItems[1], items[0].ComboItem.SelectedComboItem);
            Press(Keys.Right);
            Assert.False(MediaPlayer.IsMuted);
            Assert.Same(items[0].ComboItem.ComboItems[0], items[0].ComboItem.SelectedComboItem);

            Select(1);
            // One Left step lowers the music volume by 0.05 and turns its knob by 0.1, for example
            // 1.0 to 0.95; the Right press afterwards restores it.
            float volume = MediaPlayer.Volume, knob = items[1].ComboItem.ComboItems[0].rotation;
            Press(Keys.Left);
            Assert.Equal(volume - 0.05f, MediaPlayer.Volume, 3);
            Assert.Equal(knob - 0.1f, items[1].ComboItem.ComboItems[0].rotation, 3);
            Press(Keys.Right);

            Select(2);
            Press(Keys.Right);
            Assert.Equal(SoundStatus.Off, Engine.GameSound.SoundState);
            Press(Keys.Left);
            Assert.Equal(SoundStatus.On, Engine.GameSound.SoundState);

            // The effects volume moves by 0.1 a step but its knob by only 0.05, so each setting
            // has its own ratio of value to knob.
            Select(3);
            volume = Engine.GameSound.Volume;
            knob = items[3].ComboItem.ComboItems[0].rotation;
            Press(Keys.Right);
            Assert.Equal(volume + 0.1f, Engine.GameSound.Volume, 3);
            Assert.Equal(knob + 0.05f, items[3].ComboItem.ComboItems[0].rotation, 3);
            Press(Keys.Left);

            Select(4);
            Press(Keys.Right);
            Assert.True(Engine.InvertY);
            Press(Keys.Left);
            Assert.False(Engine.InvertY);

            Select(5);
            // Aim sensitivity moves by 0.1 a step and its knob by 0.075, for example 1.0 to 1.1;
            // the final Left restores the value, which is asserted since later rounds use it.
            volume = Engine.AimSensitivity;
            knob = items[5].ComboItem.ComboItems[0].rotation;
            Press(Keys.Right);
            Assert.Equal(volume + 0.1f, Engine.AimSensitivity, 3);
            Assert.Equal(knob + 0.075f, items[5].ComboItem.ComboItems[0].rotation, 3);
            Press(Keys.Left);
            Assert.Equal(volume, Engine.AimSensitivity, 3);
        }

        [Fact]
        public void G06_VolumesAndAimSensitivityStopAtTheirLimitsAndTheKnobsStopWithThem()
        {
            ToSettings();
            var items = Screen(7).itemList;
            float aim = Engine.AimSensitivity, effects = Engine.GameSound.Volume;

            Select(1);
            // Thirty steps reach the limits from any starting value: music runs from 0 to 1, which
            // takes 20 steps of 0.05, and its knob runs from -1 to 1, 20 steps of 0.1.
            Turn(TriggerStates.RightReleased, 30);
            Assert.Equal(1f, MediaPlayer.Volume, 3);
            Assert.Equal(1f, items[1].ComboItem.ComboItems[0].rotation, 1);
            Turn(TriggerStates.LeftReleased, 30);
            Assert.Equal(0f, MediaPlayer.Volume, 3);
            Assert.Equal(-1f, items[1].ComboItem.ComboItems[0].rotation, 1);
            // The music volume and knob are set directly, not stepped, after the limit checks
            // leave them at the floor.
            MediaPlayer.Volume = 1f;
            items[1].ComboItem.ComboItems[0].rotation = 0f;

            Select(3);
            // Effects volume runs from 0 to 2, which is 20 steps of 0.1, so the knob spans 20 ×
            // 0.05 = 1 between the two ends.
            Turn(TriggerStates.RightReleased, 30);
            Assert.Equal(2f, Engine.GameSound.Volume, 3);
            float top = items[3].ComboItem.ComboItems[0].rotation;
            Turn(TriggerStates.LeftReleased, 30);
            Assert.Equal(0f, Engine.GameSound.Volume, 3);
            Assert.Equal(1f, top - items[3].ComboItem.ComboItems[0].rotation, 2);
            // Steps back up from 0 to where it started, for example an effects volume of 1.0 takes
            // 10 steps.
            Turn(TriggerStates.RightReleased, (int)Math.Round(effects * 10));

            Select(5);
            // Aim runs from 0.4 to 3, which is 26 steps, so the knob spans about 26 × 0.075 =
            // 1.95; the range 1.9 to 2.1 allows for rounding, and one more Left at the floor must
            // leave the knob as it was.
            Turn(TriggerStates.RightReleased, 30);
            Assert.Equal(3f, Engine.AimSensitivity, 3);
            top = items[5].ComboItem.ComboItems[0].rotation;
            Turn(TriggerStates.LeftReleased, 30);
            Assert.Equal(0.4f, Engine.AimSensitivity, 3);
            float bottom = items[5].ComboItem.ComboItems[0].rotation;
            Turn(TriggerStates.LeftReleased, 1);
            Assert.Equal(bottom, items[5].ComboItem.ComboItems[0].rotation);
            Assert.InRange(top - bottom, 1.9f, 2.1f);
            // Returns aim to its start from the 0.4 floor, for example 1.0 needs 6 steps of 0.1.
            Turn(TriggerStates.RightReleased, (int)Math.Round((aim - 0.4f) * 10));
            Assert.Equal(aim, Engine.AimSensitivity, 3);
        }

        [Fact]
        public void G07_HallOfFameShowsTheHighScoreData()
        {
            ToMainMenu();
            // Main menu item 4 opens the hall of fame, screen 12, which shows the high-score data
            // kept in the global pool, with six entries.
            Open(4);
            Assert.Same(Screen(12), Active);
            HighScoreData data = (HighScoreData)GlobalVariablePool.GetValue("HighScoreData");
            Assert.Equal(data, Get(Active, "highScoreData"));
            Assert.Equal(6, data.Count);
        }

        [Fact]
        public void G08_AwardsOpenOnPadAFromItemThreeAndCloseOnPadB()
        {
            ToMainMenu();
            string gamer = Gamer.SignedInGamers[PlayerIndex.One].Gamertag;
            // Award count and kills are saved here so the finally can give them back, because the
            // profile lives on in the shared game.
            int awards = ProfileScreen.GetCurrentAchievement(gamer), kills = ProfileScreen.GetCurrentLevelScore(gamer);
            // the profile as BackTMenuReset leaves it after rounds with 50 kills (3 awards)
            ProfileScreen.UpdateProfileData(gamer, 3, 50, DifficultyLevel.Easy);
            try
            {
                // Item 3 switches the game to the Award state with two zombie awards unlocked,
                // while the menu screen underneath stays on the main menu; Escape returns to Menu
                // state with menu updates unblocked.
                Open(3);
                Assert.Equal("Award", State);
                Assert.Equal(2, (int)Get(GameType("Player"), "maxZombieAchivmentsUnlocked"));
                Frames(10);
                Assert.Same(Screen(0), Active);
                Press(Keys.Escape);
                Assert.Equal("Menu", State);
                Assert.False(Levels.blockMenuUpdate);
            }
            finally
            {
                ProfileScreen.UpdateProfileData(gamer, awards, kills, DifficultyLevel.Easy);
            }
        }

        [Fact]
        public void G19_PauseFreezesTheRoundAndResumeOptionsBackToMenuDoWhatTheySay()
        {
            ToRound();
            // a window that loses the focus shows only its dark slate gray, not the round's HUD
            Focus(false);
            // The HUD scale field is read before and after three unfocused frames; if it is
            // unchanged, the game did not update while inactive.
            object hudScale = Get(GameDriver.Game, "indiCationScaleUp");
            Frames(3);
            Assert.Equal(hudScale, Get(GameDriver.Game, "indiCationScaleUp"));
            // Focus is given back before P, since the game handles input only while its window is
            // active.
            Focus();
            Press(Keys.P);
            Assert.Equal(StateOfGame.Paused, Engine.StateOfGame);
            Assert.Same(Screen(6), Active);
            TimeSpan time = SurvivalTime;
            Frames(30);
            Assert.Equal(time, SurvivalTime);

            // Resume (pause item 0) lets the round run again, so its timer moves on over 30
            // frames.
            Open(0);
            Assert.Equal(StateOfGame.Run, Engine.StateOfGame);
            Assert.Equal(LevelManagerState.GameState, Levels.levelManagerState);
            Frames(30);
            Assert.True(SurvivalTime > time);

            Press(Keys.P);
            // Pause item 1 opens the options screen, and Escape from there returns to the pause
            // screen rather than the main menu.
            Open(1);
            Assert.Same(Screen(2), Active);
            Settle();
            Press(Keys.Escape);
            Assert.Same(Screen(6), Active);

            Open(2);
            // Pause item 2 leaves the round, which takes several frames, so the test waits for it
            // with Until.
            Assert.True(Until(() => State == "Menu" && Engine.StateOfGame == StateOfGame.None, 60));
            Assert.Same(Screen(0), Active);
            Assert.Equal(LevelManagerState.MenuState, Levels.levelManagerState);
        }

        [Fact]
        public void G20_EscapeOnTitleAsksToQuitEscapeCancelsEnterEndsTheProgram()
        {
            ToTitle();
            // Escape on the title screen brings up the quit prompt, and a second Escape closes it
            // and leaves the title screen active.
            Press(Keys.Escape);
            Assert.True(LevelManager.confirmExit);
            Assert.Equal("Do You Want to Quit?", Get(Levels, "txtMessage"));
            Press(Keys.Escape);
            Assert.False(LevelManager.confirmExit);
            Assert.Same(Screen(10), Active);

            // The prompt is opened again and confirmed with Enter; the finally takes the exit
            // request back so the shared game keeps running for the tests after this one.
            Press(Keys.Escape);
            try
            {
                Press(Keys.Enter);
                Assert.True(ExitRequested);
            }
            finally
            {
                ExitRequested = false;
            }
        }

        [Fact]
        public void G21_TrialShowsUnlockLocksAndTextUnlockBuysNothingPaidUndoesIt()
        {
            ToMainMenu();
            MenuScreen main = Screen(0);
            IList boxes = (IList)Get(GameDriver.Game, "lstPrestigeCheckBox");
            // In trial mode, main item 5 offers the unlock, settings items 1 and 2 and every
            // prestige check box are locked, and the trial message is set.
            Assert.Equal("Unlock FullGame", main.itemList[5].itemText);
            Assert.True(Screen(11).itemList[1].isLocked && Screen(11).itemList[2].isLocked);
            Assert.All(boxes.Cast<object>(), b => Assert.True((bool)Get(b, "IsLocked")));
            Assert.Equal("Trial mode doesn't save your game data", Field<string>("trailModeMsg"));

            // Opening the unlock item only prints marketplace text, captured here; trial mode
            // stays on and the menu system stays in its menu state.
            string said = ConsoleOf(() => { Open(5); Frames(3); });
            Assert.Contains("Marketplace", said);
            Assert.True(Guide.IsTrialMode);
            Assert.Equal(MenuState.MenuState, Levels.MenuSystem.MenuState);

            Guide.IsTrialMode = false;
            try
            {
                // With trial mode off, one frame lets the game drop the unlock item (five left),
                // unlock everything and clear the message; the finally turns trial mode back on,
                // and the next frame brings the sixth item back.
                Frame();
                Assert.Equal(5, main.itemList.Count);
                Assert.False(Screen(11).itemList[1].isLocked || Screen(11).itemList[2].isLocked);
                Assert.All(boxes.Cast<object>(), b => Assert.False((bool)Get(b, "IsLocked")));
                Assert.Equal("", Field<string>("trailModeMsg"));
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
            Frame();
            Assert.Equal(6, main.itemList.Count);
        }

        [Fact]
        public void G21_TrialPeriodExpiresWhenDeliverancePassesRoundTwo()
        {
            ToRound();
            Type scene = GameType("GameScene");
            // Putting GameScene's current round at 3 during a trial round makes the next frames
            // print the expiry notice, and the game then goes back to the main menu; State is the
            // failure message.
            scene.GetField("currentRound").SetValue(null, 3);
            string said = ConsoleOf(() => Frames(2));
            Assert.Contains("Trial period expired", said);
            Assert.True(Until(() => State == "Menu" && Levels.levelManagerState == LevelManagerState.MenuState, 60), State);
            Assert.Same(Screen(0), Active);
        }

        [Fact]
        public void G23_BackgroundMusicPlaysInMenusAndRoundsAndTheSettingMutesIt()
        {
            ToMainMenu();
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Assert.Same(Engine.GameSound.mBackgroundMusic, MediaPlayer.Queue.ActiveSong);
            ToSettings();
            // The music combo wraps: Right from entry 0 goes to entry 1, which mutes, so the round
            // started afterwards plays muted; the finally presses Left to unmute again.
            Press(Keys.Right);
            try
            {
                Assert.True(MediaPlayer.IsMuted, Active.name + " " + Active.selectedItem);
                ToRound();
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.True(MediaPlayer.IsMuted);
            }
            finally
            {
                ToSettings();
                Press(Keys.Left);
            }
            Assert.False(MediaPlayer.IsMuted);
        }

        [Fact]
        public void G24_PadUnplugPausesTheRoundAndGamerSignOutReturnsToMainMenu()
        {
            ToRound();
            // Detaching the virtual joystick pauses the round and stops its timer; plugging it
            // back in resumes the Run state.
            UnplugPad();
            Frames(3);
            Assert.True(Engine.IsPaused);
            TimeSpan time = SurvivalTime;
            Frames(30);
            Assert.Equal(time, SurvivalTime);
            PlugPad();
            Frames(3);
            Assert.False(Engine.IsPaused);
            Assert.Equal("Run", State);

            // Signing out during a round returns the game to the main menu; the finally signs the
            // gamer in again and runs a frame, since later tests expect a signed-in player one.
            SignedInGamer.SignOut(Gamer.SignedInGamers[PlayerIndex.One]);
            try
            {
                Assert.True(Until(() => State == "Menu" && Active == Screen(0) && Engine.StateOfGame == StateOfGame.None, 60), State);
                Assert.Equal(LevelManagerState.MenuState, Levels.levelManagerState);
            }
            finally
            {
                Guide.ShowSignIn(1, false);
                Frame();
            }
        }
    }
}
