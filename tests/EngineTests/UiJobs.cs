// Engine levels and menus; profiles and high scores; sound; 2D UI; prizes; and the rules under them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using ValdaLor;
using Xunit;

namespace EngineTests
{
    /// <summary>
    /// Each test builds engine UI objects inside a Scope, drives them one frame at a time through
    /// Host, and checks the state or drawing that results.
    /// </summary>
    public class UiJobs
    {
        /// <summary>
        /// Delivers one menu key press. The given state is set with TriggerJob On for a single
        /// frame and menu update, and the menu is then updated on each of the 70 frames that follow
        /// with no state set.
        /// </summary>
        static void Trigger(MenuSystem menu, TriggerStates state)
        {
            Engine.TriggerState = state;
            Engine.TriggerJob = TriggerJob.On;
            Host.Step();
            menu.UpdateMenu();
            // Left set, the same release would still be in Engine.TriggerState on every one of the
            // 70 later frames.
            Engine.TriggerState = TriggerStates.None;
            for (int i = 0; i < 70; i++)
            {
                Host.Step();
                menu.UpdateMenu();
            }
        }

        [Fact]
        public void E03_MenuScreensLeadToEachOtherAndBack_AndComboItemsTurnWithLeftAndRight()
        {
            using (new Scope())
            {
                var menu = new MenuSystem();
                SpriteFont font = Host.Font;
                // Both screens share the font and colour, and MenuScreens keeps them in the order
                // added, so index 0 is Main and 1 is Settings.
                menu.AddMenuScreen(ref font, "Main", true, true, "Select", Color.Maroon, null, false);
                menu.AddMenuScreen(ref font, "Settings", true, true, "Select", Color.Maroon, null, false);
                MenuScreen main = menu.MenuScreens[0], settings = menu.MenuScreens[1];
                // Each item names the screen it leads to: Play points back at main, Settings at
                // the settings screen.
                main.AddMenuItem("Play", main);
                main.AddMenuItem("Settings", settings);
                settings.AddMenuItem("Music", settings, MenuState.None);
                // The Music item gets a combo list of two entries, On then Off, which Left and
                // Right turn through.
                settings.itemList[0].AddComboItems();
                settings.itemList[0].ComboItem.AddMenuItem("On", settings);
                settings.itemList[0].ComboItem.AddMenuItem("Off", settings);
                menu.ActiveScreen = main;

                // Selection starts on item 0, so one Down lands on Settings at index 1, and Enter
                // then opens the screen that item names.
                Trigger(menu, TriggerStates.DownReleased);
                Assert.Equal(1, main.selectedItem);
                Trigger(menu, TriggerStates.EnterReleased);
                Assert.Same(settings, menu.ActiveScreen);
                Assert.Equal(WindowState.Active, settings.windowState);
                // Right moves the combo from On to Off; a second Right goes past the last entry
                // and wraps back to On.
                Trigger(menu, TriggerStates.RightReleased);
                Assert.Equal("Off", settings.itemList[0].ComboItem.SelectedComboItem.itemText);
                Trigger(menu, TriggerStates.RightReleased);
                Assert.Equal("On", settings.itemList[0].ComboItem.SelectedComboItem.itemText);
                // Esc leaves Settings and returns to Main.
                Trigger(menu, TriggerStates.EscReleased);
                Assert.Same(main, menu.ActiveScreen);

                // Load game chosen while the sign-in guide is still open: the frame ends, the menu waits.
                var levels = new LevelManager(Host.Game);
                // LevelManager reads its menu from a private static field, so reflection puts this
                // menu there for levels.MenuSystem to return.
                typeof(LevelManager).GetField("menuSystem", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, menu);
                Guide.ShowSignIn(1, false);
                levels.MenuSystem.MenuState = MenuState.LoadGame;
                // Update runs on another task so a wait inside it cannot hang the test. Wait(5000)
                // records whether it came back within five seconds while the sign-in guide is
                // open, and CompleteSignIn lets any remaining work finish before the second Wait.
                Task update = Task.Run(() => levels.Update());
                bool returned = update.Wait(5000);
                Guide.CompleteSignIn();
                update.Wait();
                Assert.True(returned);
                // Update is expected to leave the LoadGame request in place rather than consume
                // it.
                Assert.Equal(MenuState.LoadGame, levels.MenuSystem.MenuState);
            }
        }

        [Fact]
        public void LevelAgent_PlaysTheLevel_RetriesRestoreLivesAndTime_AndFinishingEndsIt()
        {
            using (new Scope())
            {
                // AddHUD(3, 60, ...) sets the values a retry restores: three lives and 60 seconds,
                // as the checks below show.
                var level = new Level("Agent.level", 1, Vector3.Zero);
                level.AddHUD(3, 60, "score");
                var agent = new LevelAgent(level);
                // No screen is current before the agent runs. One Update from StartScreen makes
                // GamePlayScreen current, initializes the level and leaves the agent Ready.
                Assert.Null(level.GetCurrentScreen());
                agent.SetCurrentState(LevelAgentStates.StartScreen);
                agent.Update();
                Assert.Equal(LevelAgentStates.Ready, agent.currentAgentState);
                Assert.Same(level["GamePlayScreen"], level.GetCurrentScreen());
                Assert.True(level.Initialized);

                // Lives and time are run down and the level is flagged incomplete. The next Update
                // sends the agent back to StartScreen, with lives back at 3 and seconds back at
                // 60.
                level.Lives = 1;
                level.HUD.Seconds = 5;
                level.LevelIncomplete = true;
                agent.Update();
                Assert.Equal(LevelAgentStates.StartScreen, agent.currentAgentState);
                Assert.Equal(3, level.Lives);
                Assert.Equal(60, level.HUD.Seconds);

                // Reaching the threshold with the level complete ends it: the agent is in
                // LevelOver and no screen is current.
                level.LevelIncomplete = false;
                level.LevelThresholdReached = true;
                agent.Update();
                Assert.Equal(LevelAgentStates.LevelOver, agent.currentAgentState);
                Assert.Null(level.GetCurrentScreen());
            }
        }

        [Fact]
        public void E04_ProfilesHighScoresAndBestTimesAreReadFromAndWrittenToTheStorageDevice()
        {
            using (new Scope())
            {
                // The selector is begun and ended at once to get a device synchronously.
                StorageDevice device = StorageDevice.EndShowSelector(StorageDevice.BeginShowSelector(null, null));
                // The high score file is written before HighScores is created, so the best time of
                // 42 in slot 2 read below must come from this file.
                string file = Path.Combine(Host.Storage, "CityCondemned", "highscores.lst");
                var xml = new XmlSerializer(typeof(HighScoreData));
                // Only PlayerName[0], Easy[0] and GlobalBestTime[2] are set; the other entries
                // keep their defaults.
                var earlier = new HighScoreData(6);
                earlier.PlayerName[0] = "Old";
                earlier.Easy[0] = 5;
                earlier.GlobalBestTime[2] = 42;
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                using (Stream stream = File.Create(file)) xml.Serialize(stream, earlier);

                var profiles = new ProfileScreen();
                var scores = new HighScores(6, device);
                Assert.Equal(42, HighScores.GetBestTime(2));
                // Player1 with a level score of 200 is expected from the profile data present
                // before any update. EditProfile is expected to throw when renaming Player1 to
                // Bob.
                Assert.Equal(200, ProfileScreen.GetCurrentLevelScore("Player1"));
                Assert.Throws<Exception>(() => ProfileScreen.EditProfile("Player1", "Bob"));

                // Two overloads are used: Ann gets the four-argument form, Bea the three-argument
                // one. Bea's level score then reads 0.
                ProfileScreen.UpdateProfileData("Ann", 3, 40, DifficultyLevel.Medium);
                ProfileScreen.UpdateProfileData("Bea", 1, DifficultyLevel.Easy);
                Assert.Equal(0, ProfileScreen.GetCurrentLevelScore("Bea"));
                // With Profiles.lst deleted, LoadProfile is expected to hand back the profile data
                // already in GlobalVariablePool, the very same PlayerName array.
                File.Delete(Path.Combine(Host.Storage, "CityCondemned", "Profiles.lst"));
                Assert.Same(((ProfileData)GlobalVariablePool.GetValue("ProfileData")).PlayerName, ProfileScreen.LoadProfile(device).PlayerName);
                ProfileScreen.SaveProfile(device);
                // Ann's entry gives mission level 2 and deliverance level 1. SetNewBestTime(2, 30)
                // replaces the 42 read from the file.
                HighScores.SaveHighScore("Ann", 2, 1, 0, 10);
                HighScores.SetNewBestTime(2, 30);
                HighScores.SaveHighScores(device);
                Assert.Equal(2, HighScores.GetCurrentMissionLevel("Ann"));
                Assert.Equal(1, HighScores.GetCurrentDeliveranceLevel("Ann"));

                // Ann is overwritten in memory with zeros and Easy. Reloading from the device
                // brings back what SaveProfile wrote: achievement 3 and Medium.
                ProfileScreen.UpdateProfileData("Ann", 0, 0, DifficultyLevel.Easy);
                ProfileScreen.LoadProfile(device);
                Assert.Equal(3, ProfileScreen.GetCurrentAchievement("Ann"));
                Assert.Equal(DifficultyLevel.Medium, ProfileScreen.GetCurrentDifficultyLevel("Ann"));
                HighScoreData saved;
                // The file is read back directly. Best time slot 2 now holds 30, and Old keeps
                // entry 0 with Ann added after it.
                using (Stream stream = File.OpenRead(file)) saved = (HighScoreData)xml.Deserialize(stream);
                Assert.Equal(30, saved.GlobalBestTime[2]);
                Assert.Equal(new[] { "Old", "Ann" }, saved.PlayerName.Take(2));
                profiles.Dispose();
                scores.Dispose();
            }
        }

        [Fact]
        public void E05_SoundPlaysItsCues_KeepsItsVolumeInRange_AndPlaysPausesAndStopsTheBackgroundSong()
        {
            using (new Scope())
            {
                // PlaySimultaniously is false, so changing the cue is expected to dispose the one
                // already playing.
                var sound = new Sound("SniperGame_Audio") { SoundName = "selection", PlaySimultaniously = false };
                sound.PlaySound();
                Cue first = sound.cue;
                Assert.Equal("selection", first.Name);
                Assert.True(first.IsPlaying);
                sound.ChangeSoundTo("fire1");
                Assert.True(first.IsDisposed);
                Assert.Equal("fire1", sound.cue.Name);
                // With SoundState Off, ChangeSoundTo leaves the fire1 cue in place.
                sound.SoundState = SoundStatus.Off;
                sound.ChangeSoundTo("fire2");
                Assert.Equal("fire1", sound.cue.Name);
                sound.SoundState = SoundStatus.On;
                // Volume is held between 0 and 2: 5 reads back as 2, and -1 reads back as 0.
                sound.Volume = 5;
                Assert.Equal(2f, sound.Volume);
                sound.Volume = -1;
                Assert.Equal(0f, sound.Volume);
                Host.Step();

                sound.BackGroundSound = "BackgroundMusic/Devastation and Revenge";
                // IsRepeating is cleared first, so the check after Play shows that playing the
                // background song turns repeat on.
                MediaPlayer.IsRepeating = false;
                sound.Play(Music.Background);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.True(MediaPlayer.IsRepeating);
                // Pause, Resume and StopBackground are each checked through MediaPlayer.State.
                sound.Pause(Music.Background);
                Assert.Equal(MediaState.Paused, MediaPlayer.State);
                sound.Resume(Music.Background);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                sound.StopBackground();
                Assert.Equal(MediaState.Stopped, MediaPlayer.State);
                sound.Dispose();
            }
        }

        [Fact]
        public void E10_HudCountsDownToTheLevelsEnd_AndEveryUiPartDrawsInTheEnginesDraw()
        {
            using (new Scope())
            {
                var screen = new GameScreen("E10.screen");
                // With HUD(1, 3, ...), 91 frames leave one second showing, and 60 frames later
                // Engine.TriggerState is LevelTimeOver.
                var hud = new HUD(1, 3, "score", screen);
                Host.Steps(91);
                Assert.Equal(1, hud.Seconds);
                Host.Steps(60);
                Assert.Equal(TriggerStates.LevelTimeOver, Engine.TriggerState);
                // Adding 10 seconds and passing 0 to UpdateHUD makes the next frame report
                // LevelLivesOver instead.
                hud.UpdateHUDTime(10);
                hud.UpdateHUD(0);
                Host.Step();
                Assert.Equal(TriggerStates.LevelLivesOver, Engine.TriggerState);

                Texture2D panel = Engine.Content.Load<Texture2D>("Content/LevelScreens/msgbackground");
                var menu = new DrawMenu(screen);
                menu.Add("Resume");
                var sprites = new DrawingSprites(screen);
                sprites.Add("Lives: ", "3", false);
                var info = new GraphicsHUD(2) { ParentTexture = panel, SizeOfTexture = new Rectangle(900, 100, 200, 200) };
                info.AddEntry("Ammo", "10", Color.Yellow);
                var page = new DrawingScreen(ref panel, screen);
                page.AddHeading("Round 1");
                var help = new HelpWindow("Content/Textures/arrow_tex", ref Host.Font, screen) { WindowText = "Aim", DisplayHelpWindow = true };
                var messages = new List<string> { "Reload often" };
                var hint = new HintSystem(ref messages, screen) { ShowHint = true, Message = new System.Text.StringBuilder("Reload") };
                var dialog = new Dialog("Hello", Color.Red, ref panel, new Vector2(100, 100), 5, screen);
                Engine.DrawingSpriteVisible = true;
                Component[] parts = { hud, menu, sprites, info, page, help, hint, dialog };
                GameTime time = Host.Step();
                // Each pass leaves only one part visible, so every part must draw something
                // through Engine.Draw on its own. The part's type name labels a failure.
                foreach (Component part in parts)
                {
                    foreach (Component other in parts) other.Visible = other == part;
                    Assert.True(Host.Render(() => Engine.Draw(time, ComponentOfType.All)) > 0, part.GetType().Name);
                }
                // FontManager is expected to fall back to Host.Font for an unknown font name.
                Assert.Same(Host.Font, Engine.Services.GetService<FontManager>().GetFont("no such font"));

                Texture2D none = null;
                // A DrawingScreen built with a null texture is drawn alone, with only a footer,
                // and must still draw something.
                var footed = new DrawingScreen(ref none, screen);
                foreach (Component part in parts) part.Visible = false;
                footed.AddFooter("Press A");
                Assert.True(Host.Render(() => Engine.Draw(time, ComponentOfType.All)) > 0);
            }
        }

        [Fact]
        public void DrawMenu_SelectionMovesAndWrapsBothWays()
        {
            using (new Scope())
            {
                // Selection starts on the first item added.
                var menu = new DrawMenu();
                menu.Add("New");
                menu.Add("Load");
                menu.Add("Quit");
                Assert.Equal("New", menu.SelectedItem());
                menu.SelectNext();
                Assert.Equal("Load", menu.SelectedItem());
                // From Load, two steps back pass New and wrap to Quit. One step forward from Quit
                // then wraps to New.
                menu.SelectPrevious();
                menu.SelectPrevious();
                Assert.Equal("Quit", menu.SelectedItem());
                menu.SelectNext();
                Assert.Equal("New", menu.SelectedItem());
                // DefaultSelected picks an item by its text.
                menu.DefaultSelected("Load");
                Assert.Equal("Load", menu.SelectedItem());
            }
        }

        [Fact]
        public void DialogHidesAfterItsTime_HelpWindowSlidesInAndOut()
        {
            using (new Scope())
            {
                Texture2D panel = Engine.Content.Load<Texture2D>("Content/LevelScreens/msgbackground");
                // The dialog is given 2 as its time. At 1.5 it still draws and ShowHelp is true;
                // after 1 more, 2.5 in all, it draws nothing and ShowHelp is false.
                var dialog = new Dialog("Reloading", Color.Red, ref panel, Vector2.Zero, 2) { UseTimeCounter = true };
                Util.TimeFlagStart = false;
                Host.Step();
                Assert.True(Host.Render(() => dialog.Draw()) > 0);
                Host.Step(1.5f);
                Host.Render(() => dialog.Draw());
                Assert.True(dialog.ShowHelp);
                Host.Step(1f);
                Assert.Equal(0, Host.Render(() => dialog.Draw()));
                Assert.False(dialog.ShowHelp);

                // The dynamic window moves at Speed 50 toward its X of 100, and the first frame
                // puts it at -150. The 250 between is five steps of 50, so the sixth of the next
                // six frames finds it already at 100, where it is expected to stay.
                var help = new HelpWindow("Content/Textures/arrow_tex", ref Host.Font) { Dynamic = true, Speed = 50, UseTimeCounter = false };
                help.WindowSize = new Rectangle(100, 50, 300, 80);
                help.DisplayHelpWindow = true;
                Host.Step();
                Assert.Equal(-150, help.WindowSize.X);
                Host.Steps(6);
                Assert.Equal(100, help.WindowSize.X);
                Assert.True(Host.Render(() => { Engine.SpriteBatch.Begin(); help.DrawHelp(); Engine.SpriteBatch.End(); }) > 0);
                // Once hidden, the window draws nothing eight frames later.
                help.DisplayHelpWindow = false;
                Host.Steps(8);
                Assert.Equal(0, Host.Render(() => { Engine.SpriteBatch.Begin(); help.DrawHelp(); Engine.SpriteBatch.End(); }));

                // Without Dynamic, the window shows and hides on the frame after DisplayHelpWindow
                // changes.
                var still = new HelpWindow("Content/Textures/arrow_tex", ref Host.Font) { UseTimeCounter = false, WindowText = "Aim" };
                still.DisplayHelpWindow = true;
                Host.Step();
                Assert.True(Host.Render(() => { Engine.SpriteBatch.Begin(); still.DrawHelp(); Engine.SpriteBatch.End(); }) > 0);
                still.DisplayHelpWindow = false;
                Host.Step();
                Assert.Equal(0, Host.Render(() => { Engine.SpriteBatch.Begin(); still.DrawHelp(); Engine.SpriteBatch.End(); }));
            }
        }

        [Fact]
        public void E11_PrizesUnlockOnce_AnnounceThemselvesForAWhile_AndAreSavedAndLoaded()
        {
            using (new Scope())
            {
                var prizes = new List<Prize>
                {
                    new Prize { Name = "First", TextureAssetName = "Textures/gun_shield5" },
                    new Prize { Name = "Second", TextureAssetName = "Textures/bat" }
                };
                // 8820 zero bytes of 16-bit mono at 44100 Hz make a tenth of a second of silence
                // for the unlock sound.
                var chime = new SoundEffect(new byte[8820], 44100, AudioChannels.Mono);
                Texture2D panel = Engine.Content.Load<Texture2D>("Content/LevelScreens/msgbackground");
                var awards = new PrizeComponent(Host.Game, panel, chime, Host.Font, prizes, Host.Game.GraphicsDevice);
                var unlocked = new List<string>();
                awards.AwardUnlocked += (s, e) => unlocked.Add(e.Award.Name);
                // The second unlock of the same prize raises no event, so the list holds Second
                // once. Unlocking also loads the prize's texture.
                awards.UnlockAward(prizes[1]);
                awards.UnlockAward(prizes[1]);
                Assert.Equal(new[] { "Second" }, unlocked);
                Assert.NotNull(prizes[1].Texture);

                // The announcement time is set to 0.5. The draw after two frames is expected to
                // give a larger count than the draw five frames later; both draws reuse the
                // GameTime from the first of those frames.
                awards.SetGameTime(0.5f);
                GameTime time = Host.Step();
                Host.Step();
                int shown = Host.Render(() => Engine.Draw(time, ComponentOfType.All));
                Host.Steps(5);
                int after = Host.Render(() => Engine.Draw(time, ComponentOfType.All));
                Assert.True(shown > after, shown + " then " + after);

                // The saved file restores unlock state into a fresh component: Second is unlocked
                // and First is not. GetAwardByName returns the same Prize object held in the list.
                string file = Path.Combine(Host.Storage, "awards.txt");
                awards.SaveUnlockedAwards(file);
                var again = new PrizeComponent(Host.Game, panel, chime, Host.Font, prizes, Host.Game.GraphicsDevice);
                again.LoadUnlockedAwards(file);
                Assert.True(again.IsAwardUnlocked(prizes[1]));
                Assert.False(again.IsAwardUnlocked(prizes[0]));
                Assert.Same(prizes[0], again.GetAwardByName("First"));
            }
        }
    }
}
