/*
 * Drives the game's top-level flow as a state machine keyed on levelManagerState, which switches
 * between the menu, a level's start screen, gameplay, the end screen and game over. Each Update
 * first turns keyboard and gamepad releases into the shared Engine.TriggerState/TriggerJob pair,
 * then runs the branch for the current state. The menu branch reads the MenuSystem's MenuState to
 * run new game, load, save, trial and sign-in flows, with storage selection and message boxes
 * finished in asynchronous Guide callbacks. Those callbacks are static, so the device, the
 * profile, storage and decision flags, and menuSystem are static too, and
 * BacktoMenuResetConditions returns them all to pending. AddMenuSystem must run before Update
 * reaches the menu branch, and AddLevel before gameplay starts. Draw overlays the quit,
 * save-confirm and saving dialogs on top of the base drawing.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;

#endregion

namespace ValdaLor
{
    /// <summary>
    /// A manager that allows the choice of optional level.
    /// </summary>
    public class LevelManager : Component
    {
        #region States
        /// <summary>
        /// Selects which branch Update runs; assigning it from outside takes effect on the next
        /// Update.
        /// </summary>
        public LevelManagerState LevelManagerState
        {
            get { return levelManagerState; }
            set { levelManagerState = value; }
        }
        #endregion

        #region Display Items
        /// <summary>
        /// Stays null until Update sees decisionState Taken, at which point it is built with the
        /// current storage device, which may itself be null.
        /// </summary>
        public HighScores HighScores
        {
            get { return highScores; }
        }

        /// <summary>
        /// Null until AddCreditPage has been called.
        /// </summary>
        public GameScreen CreditScreen
        {
            get { return creditPageScreen; }
        }

        /// <summary>
        /// Null until AddHighScorePage has been called.
        /// </summary>
        public GameScreen HighScoreScreen
        {
            get { return highScoreScreen; }
        }

        #endregion

        #region Screens, Menu and Level Handling
        /// <summary>
        /// Passed to ChangeLevelTo when gameplay starts, so it is matched against Level.Index and
        /// not against a position in the levels list. A load sets it from the profile's
        /// achievement, and the warning callback sets it to 1 after a failed load.
        /// </summary>
        public static int StartLevelIndex             //Level index to start Loading the game
        {
            get
            {
                return startlevelIndex;
            }
            set
            {
                startlevelIndex = value;
            }
        }

        /// <summary>
        /// AskForStorage sets this from the position of the selected difficulty combo item, so the
        /// combo items must be listed in the same order as the DifficultyLevel values. A load reads
        /// it from the profile, and the warning callback puts it back to Easy.
        /// </summary>
        public static DifficultyLevel Difficulty     //Difficulity level to start the game with.
        {
            get
            {
                return difficulty;
            }
            set
            {
                difficulty = value;
            }
        }

        /// <summary>
        /// Counts registered levels; AddLevel adds one agent per level, so this equals the agent
        /// count.
        /// </summary>
        public int LevelCount
        {
            get { return levels.Count; }
        }

        public MenuSystem MenuSystem
        {
            get { return menuSystem; }
        }

        public GameScreen StartScreen
        {
            get { return startScreen; }
            set { startScreen = value; }
        }

        public GameScreen EndScreen
        {
            get { return endScreen; }
            set { endScreen = value; }
        }

        public bool StartGame
        {
            get { return startGame; }
            set { startGame = value; }
        }

        /// <summary>
        /// Converts the current level's Index to a zero-based number, so an Index of 3 gives 2.
        /// Unlike GetCurrentLevel it does not check for a missing current agent, so it throws if no
        /// level has been added.
        /// </summary>
        public int CurrentLevelIndex
        {
            get { return currentLevelAgent.level.Index - 1; }
        }

        /// <summary>
        /// Added to the Yes and No label positions in Draw, moving each label 10 pixels below its
        /// button icon.
        /// </summary>
        private Vector2 offSet = new Vector2(0, 10);

        #endregion

        #region Static Data Members
        /// <summary>
        /// While true, Update reads Enter and Esc as answers to the quit question and Draw shows
        /// the quit dialog; Esc clears it again.
        /// </summary>
        public static bool confirmExit;

        private bool cancelSave;
        private bool confirmSave;

        /// <summary>
        /// Records whether the menu flow in progress is a new game or a load.
        /// </summary>
        public static GameSelection gameSelection;
        #endregion
        /// <summary>
        /// When true, Update skips CheckMenuStates while in the menu state, so MenuState changes
        /// are not acted on.
        /// </summary>
        public bool blockMenuUpdate = false;
        /// <summary>
        /// Raised by the SaveProfile menu state; Draw shows the save question and Update waits for
        /// an answer only while a device exists, and without a device Update drops it and returns
        /// to the menu.
        /// </summary>
        private bool confirmSaveMsg;
        /// <summary>
        /// Builds the dialog resources up front so Draw can run at once: textures, a private sprite
        /// batch, the font from FontManager, and positions taken from the viewport size.
        /// </summary>
        public LevelManager(Game g)
        {
            txtMessage = string.Empty;
            UpDateHighScorePage = true;

            texRect = Rectangle.Empty;
            textPosition = Vector2.Zero;
            levels = new List<Level>();
            levelAgents = new List<LevelAgent>();
            levelManagerState = LevelManagerState.MenuState;
            startScreen = new GameScreen("LevelManagerStartScreen");
            endScreen = new GameScreen("LevelManagerEndScreen");
            startScreen.Visible = false;
            endScreen.Visible = false;
            game = g;
            tex = Engine.Content.Load<Texture2D>("Content/LevelScreens/msgbackground");
            
            keyBoard = Engine.Services.GetService<KeyboardDevice>();
            buttonTexture_A = Engine.Content.Load<Texture2D>("Content/Buttons/A");
            buttonTexture_B = Engine.Content.Load<Texture2D>("Content/Buttons/B");
            // With a 1280x720 viewport this gives a rectangle at (250, 200) sized 790 by 360; Draw
            // replaces it before each dialog is drawn.
            rectangle = new Rectangle(Engine.GraphicsDevice.Viewport.Width / 4 - 70, Engine.GraphicsDevice.Viewport.Height / 4 + 20, Engine.GraphicsDevice.Viewport.Width / 2 + 150, Engine.GraphicsDevice.Viewport.Height / 2);
            Vector2 offset = new Vector2(100, 0);
            // Both coordinates come from the viewport width: for 1280 wide the anchor is (420,
            // 320). Every dialog's question text and Yes/No labels are placed from this point.
            textPos = new Vector2((Engine.GraphicsDevice.Viewport.Width / 4) + offset.X, (Engine.GraphicsDevice.Viewport.Width / 4) + offset.Y);
            txtMessage = "Do You Want to Quit !!!";
            // Both request flags start raised; LoadProfile lowers loadProfileRequest and
            // BacktoMenuResetConditions raises both again.
            saveProfileRequest = true;
            loadProfileRequest = true;

            savingTexture = Engine.Content.Load<Texture2D>("Content/loading8");
            lmSpriteBatch = new SpriteBatch(Engine.GraphicsDevice);
            font = Engine.Services.GetService<FontManager>().GetFont();
            // SignedOut is a static event of the gamer services, so it fires for any gamer, and
            // the handler filters by the controlling player index.
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(SignedInGamer_SignedOut);
     
        }

        /// <summary>
        /// Forces a return to the main menu when the gamer at the controlling gamepad signs out
        /// mid-game. The current agent is paused and marked LevelOver, the engine triggers and
        /// pause are cleared, start and end screens plus the level's first three indexed entries
        /// are hidden, the menu flags are reset and background music restarts. It relies on
        /// menuSystem and currentLevelAgent already existing.
        /// </summary>
        void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            
            if (e.Gamer.PlayerIndex == Engine.GamePadDevice.PlayerIndex)
            {
                menuSystem.ActiveScreen = menuSystem.MenuScreens[0];
                menuSystem.ActiveScreen.WakeUp();
                menuSystem.ActiveScreen.ProcessInput();
               

                currentLevelAgent.isPaused = true;
                currentLevelAgent.levelPauseFlag = true;
                levelManagerState = LevelManagerState.MenuState;
                menuSystem.MenuState = MenuState.MenuState;
                currentLevelAgent.currentAgentState = LevelAgentStates.LevelOver;
                Engine.TriggerState = TriggerStates.None;
                Engine.StateOfGame = StateOfGame.None;
                startScreen.Visible = false;
                endScreen.Visible = false;
                MenuScreenOn();
                // Entries 0 to 2 are reached through the Level indexer; each visible one is hidden
                // so no level drawing remains over the menu.
                for (int i = 0; i < 3; i++)
                {
                    if (currentLevelAgent.level[i].Visible)
                        currentLevelAgent.level[i].Visible = false;
                }
                Engine.IsPaused = false;
                // Runs after the state assignments above and sets the active screen to
                // MenuScreens[0] again, also resetting every save, profile and storage decision to
                // pending.
                BacktoMenuResetConditions();
                Engine.GameState = GameState.StartScreen;
                Engine.GameSound.BackGroundSound = "BackgroundMusic/httpincompetech com Clenched Teeth";
                Engine.GameSound.Play(Music.Background);
            }
        }

        public bool isTrialMode;
        /// <summary>
        /// Creates the optional level menu; AddLevel only lists a level in it if the menu exists,
        /// so levels added earlier than this call are not listed.
        /// </summary>
        public void AddLevelOptionalMenu()
        {
            levelMenu = new DrawMenu(Engine.BackgroundScreen);
            levelMenu.FontName = "MenuFont";
        }

        ProfileScreen profileScreen;
        GameScreen profileInputScreen;

        /// <summary>
        /// Builds the profile input screen, starts it hidden, and creates the MenuSystem held in
        /// the static menuSystem field. The texture is passed by ref but only read here.
        /// </summary>
        public void AddMenuSystem(ref Texture2D menuTexture)
        {
            profileInputScreen = new GameScreen("ProfileInputScreen");
            profileScreen = new ProfileScreen(menuTexture, profileInputScreen);
            profileScreen.DisplayedText = "Enter New Profile";
            ProfileInputScreenOff();
            menuSystem = new MenuSystem();
            loadProfileRequest = true;
            

        }
        /// <summary>
        /// Creates the credit screen and hides it if it starts visible; CreditScreenOn shows it
        /// later.
        /// </summary>
        public void AddCreditPage()
        {
            creditPageScreen = new GameScreen("Credit");
            CreditScreenOff();
        }
        /// <summary>
        /// Creates the high score screen and hides it if it starts visible.
        /// </summary>
        public void AddHighScorePage()
        {
            highScoreScreen = new GameScreen("HighScore");
            HighScoreScreenOff();
        }

        /// <summary>
        /// Adds a level to the level manager.
        /// </summary>
        /// <param name="level">The Level to be added.</param>
        public void AddLevel(Level level)
        {
            // levels and levelAgents grow together, one LevelAgent per Level, so the two lists
            // stay parallel.
            levels.Add(level);
            levelAgents.Add(new LevelAgent(level));
            // The first level added becomes current. The agent is found by the level's Index, so
            // two levels sharing an Index resolve to whichever agent the search returns.
            if (currentLevelAgent == null)
                currentLevelAgent = ValdaLorUtilities.Find(levelAgents, la => la.level.Index == level.Index);
            if (levelMenu != null)
            {
                levelMenu.Add(level.ToString());
            }
        }

        private Level GetLevel(string levelName)
        {
            // Looks the level up by LevelName and caches the result in tempLvl before returning
            // it.
            tempLvl = ValdaLorUtilities.Find(levels, l => l.LevelName == levelName);
            return tempLvl;
        }

        /// <summary>
        /// Gets the current level index.
        /// </summary>
        /// <returns>An integer that is the index of the current level.</returns>
        public int GetCurrentLevel()
        {
            // Reports the current level's Index, or 0 before any level has been added.
            if (currentLevelAgent != null)
                return currentLevelAgent.level.Index;
            return 0;
        }

        /// <summary>
        /// Gets the index of the next level from the current level.
        /// </summary>
        /// <returns>An integer that is the index of the next level. Returns 0 if there is no next level.</returns>
        public int GetNextLevel()
        {
            // Compares the Index against the number of agents, so it assumes Index values run 1 to
            // N: with 3 levels, Index 2 gives 3 and Index 3 gives 0.
            if (GetCurrentLevel() < levelAgents.Count)
                return GetCurrentLevel() + 1;
            return 0;
        }

        /// <summary>
        /// Gets the index of the previous level from the current level.
        /// </summary>
        /// <returns>An integer that is the index of the previous level. Returns 0 if there is no previous level.</returns>
        public int GetPreviousLevel()
        {
            // Level 1 and the empty case both give 0, so 0 means no previous level.
            if (GetCurrentLevel() > 1)
                return GetCurrentLevel() - 1;
            return 0;
        }

        /// <summary>
        /// Changes the current level to the level at the given index.
        /// </summary>
        /// <param name="index">The index of the level.</param>
        /// <returns>A boolean indicating if the level was changed.</returns>
        public bool ChangeLevelTo(int index)
        {
            // The outgoing agent always ends Inactive. Its pause flag is cleared only when it had
            // finished or was paused, so resuming a level later does not see a stale pause.
            if (currentLevelAgent != null)
            {
                if (currentLevelAgent.levelPauseFlag)
                {
                    if (currentLevelAgent.currentAgentState == LevelAgentStates.LevelOver ||
                        currentLevelAgent.currentAgentState == LevelAgentStates.Paused)

                        currentLevelAgent.levelPauseFlag = false;
                }

                currentLevelAgent.currentAgentState = LevelAgentStates.Inactive;
            }
            // The target is found by Level.Index. If no agent matches, for example
            // ChangeLevelTo(4) with levels 1 to 3, the method returns false and the old agent
            // stays current though already Inactive; VerifyGameStates relies on that false to
            // detect the end of the game.
            LevelAgent targetLevelAgent = ValdaLorUtilities.Find(levelAgents, l => l.level.Index == index);
            if (targetLevelAgent != null)
            {
                // A newly entered level begins on its start screen and waits for Enter in
                // VerifyGameStates before becoming Ready.
                targetLevelAgent.SetCurrentState(LevelAgentStates.StartScreen);
                currentLevelAgent = targetLevelAgent;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves to the next level from the current level.
        /// </summary>
        /// <returns>A boolean indicating if the level was changed.</returns>
        public bool ChangeToNextLevel()
        {
            // Uses Index + 1 directly rather than GetNextLevel, so after the last level the lookup
            // fails and false is returned instead of wrapping to 0.
            return ChangeLevelTo(GetCurrentLevel() + 1);
        }

        /// <summary>
        /// Shows the menu screen and lets it block updates beneath it; nothing happens while
        /// menuScreen is null.
        /// </summary>
        public void MenuScreenOn()
        {
            if (menuScreen != null)
            {
                menuScreen.BlocksUpdate = true;
                menuScreen.Visible = true;
            }
        }

        /// <summary>
        /// Also clears BlocksDraw, which MenuScreenOn does not set.
        /// </summary>
        public void MenuScreenOff()
        {
            if (menuScreen != null)
            {
                menuScreen.BlocksUpdate = false;
                menuScreen.BlocksDraw = false;
                menuScreen.Visible = false;
            }
        }

        /// <summary>
        /// Acts only when the screen is hidden, so repeated calls do not wipe typed text. The field
        /// starts empty, and in the edit and delete states it is prefilled with the current player
        /// name.
        /// </summary>
        public void ProfileInputScreenOn()
        {
            if (profileInputScreen != null && !profileInputScreen.Visible)
            {
                profileInputScreen.BlocksUpdate = true;
                profileInputScreen.Visible = true;
                profileScreen.Text = String.Empty;
                if (levelManagerState == LevelManagerState.EditInputProfile || levelManagerState == LevelManagerState.DeleteProfile)
                {
                    profileScreen.Text = menuSystem.PlayerName;
                }
            }
        }

        /// <summary>
        /// Acts only when the screen is visible; it is the counterpart of ProfileInputScreenOn.
        /// </summary>
        public void ProfileInputScreenOff()
        {
            if (profileInputScreen != null && profileInputScreen.Visible)
            {
                profileInputScreen.BlocksUpdate = false;
                profileInputScreen.Visible = false;
            }
        }

        /// <summary>
        /// Shows the credit screen and lets it block updates below it, only if it exists and is
        /// hidden.
        /// </summary>
        public void CreditScreenOn()
        {
            if (creditPageScreen != null && !creditPageScreen.Visible)
            {
                
                creditPageScreen.BlocksUpdate = true;
                creditPageScreen.Visible = true;
            }
        }

        /// <summary>
        /// Hides the credit screen and releases the update block, only if it is currently visible.
        /// </summary>
        public void CreditScreenOff()
        {
            if (creditPageScreen != null && creditPageScreen.Visible)
            {
                
                creditPageScreen.BlocksUpdate = false;
                creditPageScreen.Visible = false;
            }
        }

        /// <summary>
        /// Same pattern as the credit screen, applied to the high score screen.
        /// </summary>
        private void HighScoreScreenOn()
        {
            if (highScoreScreen != null && !highScoreScreen.Visible)
            {
                highScoreScreen.BlocksUpdate = true;
                highScoreScreen.Visible = true;
            }
        }

        private void HighScoreScreenOff()
        {
            if (highScoreScreen != null && highScoreScreen.Visible)
            {
                highScoreScreen.BlocksUpdate = false;
                highScoreScreen.Visible = false;
            }
        }

        /// <summary>
        /// Used after the last level ends: every agent has its pause flag cleared, is set Inactive
        /// and gets its inactive conditions applied, so a new game starts from a clean set of
        /// agents.
        /// </summary>
        internal void ResetAllLevels()
        {
            agentsCount = levelAgents.Count;
            for (int i = 0; i < agentsCount; i++)
            {
                levelAgents[i].levelPauseFlag = false;
                levelAgents[i].SetCurrentState(LevelAgentStates.Inactive);
                levelAgents[i].SetInactiveConditions();
            }
        }

        #region InputPageResults
        /// <summary>
        /// Reads the HighScoreData object from the global pool and hands its text form to the high
        /// score screen, which must hold a DrawingScreen as its first component or the cast throws.
        /// </summary>
        private void UpdateHiscoreData()
        {
            highScoreData = (HighScoreData)GlobalVariablePool.GetValue("HighScoreData");
            DrawingScreen drawHighScorePage = (DrawingScreen)highScoreScreen.components[0];
            drawHighScorePage.AddText(highScoreData.ToString());
        }
        /// <summary>
        /// Rebuilds the active menu screen's items as one entry per stored player name. All entries
        /// link to the screen the first existing item linked to, so the active screen must have at
        /// least one item before the call.
        /// </summary>
        private void UpdateProfileData()
        {

            MenuScreen profileLink = menuSystem.activeScreen.itemList[0].itemLink;
            menuSystem.activeScreen.itemList.Clear();
            List<string> playerList = ((ProfileData)GlobalVariablePool.GetValue("ProfileData")).PlayerName;
            int count = playerList.Count;
            for (int i = 0; i < count; i++)
            {


                menuSystem.activeScreen.AddMenuItem(playerList[i], profileLink);
            }
            // Empties the player name list obtained from the pool after the items have been built
            // from it.
            playerList.Clear();
        }
        #endregion
        #region Game Logic
        void Log()
        {
        }

        #region Device Handing
        /// <summary>
        /// The storage device is static so the static selector callback GetDevice can store it
        /// where instance code reads it.
        /// </summary>
        public static StorageDevice device;
        public static StorageContainer container;
        /// <summary>
        /// Heading and body for HandleErrorMsg; callers set both just before calling it.
        /// </summary>
        private static string guideCancelMsg;
        private static string msgHeading;
        #endregion

        private static int startlevelIndex = 0;

        private static DifficultyLevel difficulty = DifficultyLevel.Easy;

        /// <summary>
        /// The profile decision counts as taken as soon as no Guide overlay is open, so an open
        /// sign-in prompt holds the decision pending until it is dismissed.
        /// </summary>
        private void CheckProfileDecision()
        {
            if (!Guide.IsVisible)
                profileDecisionState = ProfileDecisionState.Taken;
        }

        /// <summary>
        /// While a Guide overlay is visible the fields are left alone and the last profileState is
        /// returned. Otherwise a signed-in gamer at the controlling index gives Taken and
        /// SingnedIn, and no gamer gives Pending and None.
        /// </summary>
        ProfileState CheckProfileState()
        {
            if (!Guide.IsVisible)
            {
                if (Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex] != null)
                {
                    profileDecisionState = ProfileDecisionState.Taken;
                    profileState = ProfileState.SingnedIn;
                }
                else
                {
                    profileDecisionState = ProfileDecisionState.Pending;
                    profileState = ProfileState.None;
                }
            }
            return profileState;
        }
        /// <summary>
        /// Called from the selector callback. A device gives Selected and no device gives None plus
        /// an error box; in both cases decisionState becomes Taken so the menu flows stop asking
        /// for a device.
        /// </summary>
        private static StorageState CheckStorageState()
        {

            if (device != null)
            {
                storageState = StorageState.Selected;

            }
            else
            {
                storageState = StorageState.None;
                HandleErrorMsg();
            }
            decisionState = DecisionState.Taken;
            return storageState;
        }

        /// <summary>
        /// Completion callback for the error box. Closing it in the NewGame state moves the menu to
        /// GameSelected; in the LoadGame state it first falls back to start level 1 on Easy, so the
        /// game starts without profile data.
        /// </summary>
        static void warning(IAsyncResult result)
        {
            Guide.EndShowMessageBox(result);
            if (menuSystem.MenuState == MenuState.NewGame)
            {
                menuSystem.MenuState = MenuState.GameSelected;
            }

            else
                if (menuSystem.MenuState == MenuState.LoadGame)
                {
                    StartLevelIndex = 1;
                    Difficulty = DifficultyLevel.Easy;
                    menuSystem.MenuState = MenuState.GameSelected;
                }
        }
        /// <summary>
        /// Blocks the calling thread until any Guide overlay closes, then opens a one-button box
        /// with the current heading and message. Any exception from opening the box is swallowed,
        /// and then the warning callback never runs.
        /// </summary>
        static void HandleErrorMsg()
        {
            while (Guide.IsVisible) { }

            if (!Guide.IsVisible)
            {
                try
                {
                    Guide.BeginShowMessageBox(
                        Engine.GamePadDevice.PlayerIndex,
                    msgHeading,
                    guideCancelMsg,
                    new string[]{"Ok"},
                     0,
                     MessageBoxIcon.None,
                    new AsyncCallback(warning),
                    null);
                }
                catch { }
            }

        }
        /// <summary>
        /// Limits the sign-in prompt to once per menu cycle; BacktoMenuResetConditions clears it.
        /// </summary>
        public static bool signInBoxShown;

        /// <summary>
        /// Opens the sign-in panel only when no Guide overlay is showing, a gamepad exists, nobody
        /// is signed in at its index and the prompt has not yet been shown. The arguments ask for
        /// one pane and allow local profiles as well as online ones.
        /// </summary>
        private void ShowSignIn()
        {
            if (Guide.IsVisible) return;
            if (!Guide.IsVisible && Engine.GamePadDevice != null)
            {
                if (Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex] == null)
                {
                    if (!signInBoxShown)
                    {
                        signInBoxShown = true;
                        Guide.ShowSignIn(1, false);
                    }
                }
            }
        }

        /// <summary>
        /// Runs each Update while in the menu state unless blockMenuUpdate is set. The menu is
        /// updated first, then the MenuState picks an action. Only GameSelected with
        /// StateOfGame.Start leaves the switch by break, so only that path reaches the level reset
        /// loop at the end.
        /// </summary>
        private void CheckMenuStates(MenuState menuState)
        {
            menuSystem.UpdateMenu();
            switch (menuState)
            {
                case MenuState.GameSelected:

                    // When the engine is not in its Start state, gameplay continues with whatever
                    // StateOfGame holds, which is how resuming from the pause menu re-enters
                    // VerifyGameStates with StateOfGame.Paused.
                    if (Engine.StateOfGame != StateOfGame.Start)
                    {
                        levelManagerState = LevelManagerState.GameState;
                         if (Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex] != null)
                        {
                            menuSystem.PlayerName = Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex].Gamertag;
                        }
                        MenuScreenOff();
                        return;
                    }
                    else
                    {
                        // For a fresh start the start screen is used only if it holds a
                        // DrawingScreen component and startGame is false; otherwise play begins at
                        // once.
                        Engine.LockGamePaddevice = true;
                        if (ValdaLorUtilities.Exists(startScreen.components.ToList(), c => c.GetType() == typeof(DrawingScreen)) && !startGame)
                        {
                            levelManagerState = LevelManagerState.StartScreen;
                        }
                        else
                        {
                            levelManagerState = LevelManagerState.GameState;
                            if (Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex] != null)
                            {
                                menuSystem.PlayerName = Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex].Gamertag;
                            }
                        }
                    }
                    break;
                // These states need no action from the manager, so the method returns before the
                // level reset code.
                case MenuState.MenuState:
                case MenuState.PauseState:
                case MenuState.GameExit:
                case MenuState.None:
                    return;
                // Runs every frame while loading. It checks sign-in and prompts once, then waits
                // for the profile decision. Once no Guide is open, a missing profile gives an
                // error box, and a signed-in profile opens the device selector. When the callback
                // has stored a device, the profile is loaded and the start level and difficulty
                // come from it.
                case MenuState.LoadGame:
                    gameSelection = GameSelection.Load;
                    CheckProfileState();
                    if (profileState == ProfileState.None && profileDecisionState == ProfileDecisionState.Pending)
                    {
                        ShowSignIn();
                    }
                    CheckProfileDecision();
                    // True while a device state exists or the sign-in overlay is still open; in
                    // that case only a Selected device leads to loading, and otherwise the frame
                    // just waits.
                    if (storageState != StorageState.None || profileDecisionState != ProfileDecisionState.Taken)
                    {
                        if (storageState == StorageState.Selected)
                        {
                            decisionState = DecisionState.Taken;
                            LoadProfile();
                            menuSystem.PlayerName = Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex].Gamertag;
                            // The saved achievement becomes the level to start from and the saved
                            // difficulty the difficulty to play, both looked up by gamertag.
                            StartLevelIndex = ProfileScreen.GetCurrentAchievement(menuSystem.PlayerName);
                            Difficulty = ProfileScreen.GetCurrentDifficultyLevel(menuSystem.PlayerName);
                            menuSystem.MenuState = MenuState.GameSelected;
                        }
                    }

                    else
                    {
                        if (profileState != ProfileState.SingnedIn)
                        {
                            msgHeading = "No profile selected";
                            guideCancelMsg = "No valid profile selected. You will not be able to save game data.";
                            HandleErrorMsg();
                            // Marks the storage question settled; the error box's warning callback
                            // then starts the game at level 1 on Easy.
                            decisionState = DecisionState.Taken;
                        }
                        else
                        {
                            msgHeading = "No storage device selected";
                            guideCancelMsg = "You didn't select any valid device, and you will not be able to save your data.";

                            if (!Guide.IsVisible)
                            {
                                try
                                {
                                    // The selector runs asynchronously; GetDevice stores the
                                    // result and updates storageState, which the next frame in
                                    // this state reads.
                                    StorageDevice.BeginShowSelector(new AsyncCallback(GetDevice), "LoadRequest");
                                }

                                catch
                                {
                                    // A selector that cannot open leaves no device, so the flow
                                    // keeps storageState None.
                                    device = null;
                                }

                            }
                        }
                    }
                    return;
                // A new game prompts for sign-in once and goes straight to GameSelected; storage
                // is asked for separately through AskForStorage.
                case MenuState.NewGame:
                    ShowSignIn();
                    menuSystem.MenuState = MenuState.GameSelected;
                    return;
                // Raises the save question only while no save choice has been made, so it is not
                // reopened after an answer.
                case MenuState.SaveProfile:
                    if (saveDecision == SaveDecision.Pending && saveProfileData == SaveProfileData.None)
                    {
                        confirmSaveMsg = true;
                    }
                    return;
                case MenuState.BackToMenu:
                    BacktoMenuResetConditions();
                    return;
                // In trial mode the menu state is set back first so the marketplace opens once per
                // request. If opening it throws, a one-button box is shown; its Ok returns 0,
                // which promptCallBack treats as continuing without a device, clearing device and
                // marking storage None.
                case MenuState.TrailMode:

                    if (Guide.IsTrialMode && !Guide.IsVisible)
                    {

                        menuSystem.MenuState = MenuState.MenuState;
                        try
                        {
                            Guide.ShowMarketplace(Engine.GamePadDevice.PlayerIndex);
                        }
                        catch
                        {
                            Guide.BeginShowMessageBox(Engine.GamePadDevice.PlayerIndex, "XBOX Live Membership Required", "Please login with a valid XBOX Live Account with purchase privileges.",
                        new string[] { "Ok" },
                    0,
                                                    MessageBoxIcon.None, new AsyncCallback(promptCallBack), null);
                        }
                    }
                    return;
                default:
                    return;
            }
            // Reached only when a fresh game starts: every level's threshold and incomplete flags
            // are cleared and lives return to each level's start value before the menu is hidden.
            agentsCount = levelAgents.Count;
            for (int i = 0; i < agentsCount; i++)
            {
                levelAgents[i].level.LevelThresholdReached = false;
                levelAgents[i].level.LevelIncomplete = false;
            }
            levelCount = levels.Count;
            for (int i = 0; i < levelCount; i++)
            {
                levels[i].Lives = levels[i].LevelStartLives;
            }

            MenuScreenOff();
        }

        /// <summary>
        /// Asks for a storage device when a new game is started.
        /// </summary>
        public void AskForStorage()
        {
            gameSelection = GameSelection.New;
            if (menuSystem.DifficultyInfoItem != null)
            {
                Difficulty = (DifficultyLevel)menuSystem.DifficultyInfoItem.ComboItem.ComboItems.IndexOf(menuSystem.DifficultyInfoItem.ComboItem.SelectedComboItem);
            }
            CheckProfileState();
            if (profileState == ProfileState.None && profileDecisionState == ProfileDecisionState.Pending)
            {
                ShowSignIn();
            }
            CheckProfileDecision();
            if (storageState != StorageState.None || profileDecisionState != ProfileDecisionState.Taken)
            {
                if (storageState == StorageState.Selected)
                {
                    decisionState = DecisionState.Taken;
                }
            }
            else
            {
                if (profileState != ProfileState.SingnedIn)
                {
                    msgHeading = "No profile selected";
                    guideCancelMsg = "No valid profile selected. Game data will not be saved.";
                    HandleErrorMsg();

                    decisionState = DecisionState.Taken;
                }
                else
                {
                    msgHeading = "No storage device selected";
                    guideCancelMsg = "You didn't select any valid device, and you will not be able to save your data.";

                    if (!Guide.IsVisible && decisionState != DecisionState.Taken)
                    {
                        try
                        {
                            StorageDevice.BeginShowSelector(new AsyncCallback(GetDevice), "SaveRequest");
                        }

                        catch { device = null; }

                    }
                }
            }
        }

        /// <summary>
        /// Runs each Update during gameplay. It starts or resumes play depending on StateOfGame,
        /// updates every agent, applies the Enter, pause and failure triggers to the current agent,
        /// and moves on to the next level or to the end screen or game over.
        /// </summary>
        void VerifyGameStates()
        {
            switch (Engine.StateOfGame)
            {

                // On a fresh start the chosen level becomes current, the engine switches to Run so
                // this block runs once, and the HUD clock and restart conditions are reset for
                // that level.
                case StateOfGame.Start:
                    levelCount = levels.Count;
                    for (int i = 0; i < levelCount; i++)
                    {
                        levels[i].LevelThresholdReached = false;
                        levels[i].LevelIncomplete = false;

                    }
                    ChangeLevelTo(startlevelIndex);
                    Engine.StateOfGame = StateOfGame.Run;
                    if (currentLevelAgent.level.HUDEnabled)
                    {
                        currentLevelAgent.level.HUD.UpdateHUDTime(currentLevelAgent.level.LevelStartTime);
                    }
                    currentLevelAgent.SetLevelRestartConditions();
                    MenuScreenOff();
                    break;

                // Reached when play resumes from the pause menu: the agent state and manager state
                // saved at pause time are restored, the HUD clock returns to the seconds recorded
                // at pause, and music paused at that point resumes.
                case StateOfGame.Paused:

                    if (MediaPlayer.State == MediaState.Paused)
                    {
                        MediaPlayer.Resume();
                    }

                    MenuScreenOff();
                    if (currentLevelAgent != null && currentLevelAgent.currentAgentState == LevelAgentStates.Paused)
                    {
                        currentLevelAgent.ResetPauseConditions();
                        currentLevelAgent.levelPauseFlag = false;
                        currentLevelAgent.currentAgentState = pauseLevelAgentState;
                        if (currentLevelAgent.level.HUDEnabled)
                            currentLevelAgent.level.HUD.UpdateHUDTime(currentLevelAgent.levelPauseTime);
                        levelManagerState = pauseLevelManagerState;
                        currentLevelAgent.isPaused = false;
                        Engine.StateOfGame = StateOfGame.Run;
                    }
                    break;
                case StateOfGame.Run:

                    break;
                case StateOfGame.None:
                    break;
            }
            // Every agent is updated each frame, not only the current one.
            agentsCount = levelAgents.Count;
            for (int i = 0; i < agentsCount; i++)
            {
                levelAgents[i].Update();
            }
            #region Start Screen and End Screen Enter Key
            // The three Enter checks run in sequence and each sets TriggerJob Off when it acts, so
            // one Enter press advances at most one step: start screen to Ready, end screen to
            // LevelOver, or incomplete level back to its start screen for a retry.
            if (Engine.TriggerState == TriggerStates.EnterReleased && Engine.TriggerJob == TriggerJob.On)
            {
                if (currentLevelAgent != null && currentLevelAgent.currentAgentState == LevelAgentStates.StartScreen)
                {
                    currentLevelAgent.currentAgentState = LevelAgentStates.Ready;
                    Engine.TriggerJob = TriggerJob.Off;
                }
            }
            if (Engine.TriggerState == TriggerStates.EnterReleased && Engine.TriggerJob == TriggerJob.On)
            {
                if (currentLevelAgent != null && currentLevelAgent.currentAgentState == LevelAgentStates.EndScreen)
                {
                    currentLevelAgent.currentAgentState = LevelAgentStates.LevelOver;
                    Engine.TriggerJob = TriggerJob.Off;
                }
            }
            if (Engine.TriggerState == TriggerStates.EnterReleased && Engine.TriggerJob == TriggerJob.On)
            {
                if (currentLevelAgent != null && currentLevelAgent.currentAgentState == LevelAgentStates.LevelIncomplete)
                {
                    currentLevelAgent.currentAgentState = LevelAgentStates.StartScreen;
                    Engine.TriggerJob = TriggerJob.Off;
                }
            }
            #endregion
            // Start or P pauses only while a trigger is pending, the level's indexed entry 1 is
            // visible and pausing is enabled. The agent's state, HUD seconds and the manager state
            // are saved for the resume path, then the pause screen becomes active and the manager
            // switches to the menu state.
            if (Engine.TriggerState == TriggerStates.StartReleased && Engine.TriggerJob != TriggerJob.Off
                && currentLevelAgent.level[1].Visible && isPauseingEnabled)
            {
                if (MediaPlayer.State == MediaState.Playing)
                {
                    MediaPlayer.Pause();
                }

                menuSystem.IsPaused = !menuSystem.IsPaused;
                if (currentLevelAgent != null)
                {
                    pauseLevelAgentState = currentLevelAgent.currentAgentState;
                    currentLevelAgent.SetPauseConditions();
                    currentLevelAgent.currentAgentState = LevelAgentStates.Paused;
                    if (currentLevelAgent.level.HUDEnabled)
                        currentLevelAgent.levelPauseTime = currentLevelAgent.level.HUD.Seconds;
                    currentLevelAgent.levelPauseFlag = true;
                    pauseLevelManagerState = levelManagerState;

                    currentLevelAgent.isPaused = true;

                }
                Engine.TriggerJob = TriggerJob.Off;
                menuSystem.ActiveScreen = menuSystem.PauseScreen;
                menuSystem.ActiveScreen.WakeUp();
                menuSystem.ActiveScreen.ProcessInput();
                levelManagerState = LevelManagerState.MenuState;
                menuSystem.MenuState = MenuState.PauseState;
                Engine.TriggerState = TriggerStates.None;
                Engine.StateOfGame = StateOfGame.Paused;
                // IsPaused always ends true here, whatever the toggle above produced.
                menuSystem.IsPaused = true;
                MenuScreenOn();
            }
            #region End Game Trigger Check
            // Running out of time or lives marks the level incomplete; the Enter check above later
            // sends it back to its start screen.
            if (Engine.TriggerState == TriggerStates.LevelTimeOver || Engine.TriggerState == TriggerStates.LevelLivesOver)
            {
                if (currentLevelAgent != null)
                {
                    currentLevelAgent.currentAgentState = LevelAgentStates.LevelIncomplete;
                    Engine.TriggerJob = TriggerJob.Off;
                }
            }
            #endregion
            #region Level Over Trigger check
            // A finished level moves to the next Index. When none exists, all agents are reset and
            // the end screen is used if it holds a DrawingScreen; otherwise play goes straight to
            // game over.
            if (currentLevelAgent != null && currentLevelAgent.currentAgentState == LevelAgentStates.LevelOver)
            {
                if (!ChangeToNextLevel())
                {
                    ResetAllLevels();
                    if (ValdaLorUtilities.Exists(endScreen.components.ToList(), c => c.GetType() == typeof(DrawingScreen)))
                    {
                        levelManagerState = LevelManagerState.EndScreen;
                    }
                    else
                    {
                        levelManagerState = LevelManagerState.GameOver;
                    }
                }
            }
            #endregion
        }
       
        /// <summary>
        /// Handles the answer to the disconnected device box and the marketplace error box; the
        /// device is cleared first in every case. Button 0 continues without storage and settles
        /// the decision. Button 1 waits for the Guide to close and reopens the device selector.
        /// </summary>
        private void promptCallBack(IAsyncResult result)
        {
            int? pressedButton = Guide.EndShowMessageBox(result);
            device = null;
            switch (pressedButton)
            {
                case 0:
                    decisionState = DecisionState.Taken;
                    storageState = StorageState.None;


                     
                    break;
                case 1:
                    // Stored so a later error box shows this text.
                    guideCancelMsg = "You didn't selected any valid device, and you will not be able to save your game data";
                    while (Guide.IsVisible) { }
                    if (!Guide.IsVisible)
                    {
                        try
                        {
                            StorageDevice.BeginShowSelector(new AsyncCallback(GetDevice), "LoadRequest");
                        }

                        catch
                        {
                            device = null;
                        }

                    }
                    break;
                default:
                    break;
            }


        }
        /// <summary>
        /// Checked each Update: a stored device that has been disconnected reopens the storage
        /// question and, when no Guide overlay is open, asks whether to continue without saving or
        /// choose again. promptCallBack clears the device, so the box is not raised again
        /// afterwards.
        /// </summary>
        private void CheckMU()
        {
            if (device != null && !device.IsConnected)
            {
                decisionState = DecisionState.Pending;
                if (!Guide.IsVisible)
                    Guide.BeginShowMessageBox(
                        Engine.GamePadDevice.PlayerIndex,
                            "Device is Disconnected",
                        "The storage device was disconnected. You can continue without a device, but you will not be able to save. If you select the device option and if you dont have more than one device connected, hard drive will be selected",
                            new string[] { "Ok, Continue without saving", "Select the Device" },
                             0,
                              MessageBoxIcon.Alert,
                            new AsyncCallback(promptCallBack),
                              null);
            }
        }
        /// <summary>
        /// Timer state is static, so every caller of CheckTimeCounter shares one running timer.
        /// </summary>
        static bool timeFlagStart;
        static float startTime;
        static float endTime;
        /// <summary>
        /// Called once per frame with the same duration. The first call records the start, and the
        /// call where the elapsed time reaches the duration returns true and rearms. For example,
        /// starting at 10.0 seconds with 3, calls return false until 13.0, then true once.
        /// </summary>
        public bool CheckTimeCounter(float timeRequired)
        {

            if (timeFlagStart == false)
            {
                startTime = (float)Engine.GameTime.TotalGameTime.TotalSeconds;
                endTime = startTime;
                timeFlagStart = true;
            }
            endTime = (float)Engine.GameTime.TotalGameTime.TotalSeconds;
            if (endTime - startTime >= timeRequired) { timeFlagStart = false; return true; }

            return false;

        }
        #endregion
        bool threadFlag = false;
        bool trailMode;

        /// <summary>
        /// Does nothing while BlocksUpdate is set. Otherwise it records the signed-in gamertag,
        /// creates HighScores once storage is settled, watches for device loss and polls input even
        /// when hidden. The state branches and dialog handling run only while Visible.
        /// </summary>
        public override void Update()
        {
        
            if (false == BlocksUpdate)
            {
                if (Engine.GamePadDevice != null)
                {
                    if (Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex] != null)
                    {
                        playerName = Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex].Gamertag;
                    }
                }
                if (decisionState == DecisionState.Taken && highScores == null)
                {
                    // Six is passed as the first argument, together with the device, which can be
                    // null when play continues without storage.
                    highScores = new HighScores(6, device);
                }
                CheckMU();
                #region Key Strokes and Gamepad Triggers
                #region Key Strokes for Trigger
                // Runs before the state branches so they all see this frame's trigger.
                UpDateMenuKeyBoard();
                #endregion
                #endregion
                
                if (Visible)
                {
                    if (Engine.LoggerEnabled)
                    {
                        Log();
                    }
                    switch (levelManagerState)
                    {
                        case LevelManagerState.MenuState:
                            #region LevelManager State
                            if (!blockMenuUpdate)
                                CheckMenuStates(menuSystem.MenuState);
                            #endregion
                            break;
                        // Shows the start screen until Enter. On Enter the gamertag is copied, and
                        // if the profile inverts the Y axis that choice is copied to the engine
                        // and to the menu combo: Convert.ToInt32(true) is 1, selecting the second
                        // combo item.
                        case LevelManagerState.StartScreen:
                            if (!startScreen.Visible)
                            {
                                startScreen.Visible = true;
                            }
                            if (Engine.TriggerState == TriggerStates.EnterReleased && Engine.TriggerJob == TriggerJob.On)
                            {
                                if (Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex] != null)
                                {
                                    menuSystem.PlayerName = Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex].Gamertag;
                                    if (Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex].GameDefaults.InvertYAxis)
                                    {
                                        Engine.InvertY = Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex].GameDefaults.InvertYAxis;
                                        MenuSystem.InvertYItem.ComboItem.SelectedComboItem = MenuSystem.InvertYItem.ComboItem.comboItems[Convert.ToInt32(Engine.InvertY)];
                                     }
                                }
                                startScreen.Visible = false;
                                levelManagerState = LevelManagerState.GameState;
                                Engine.TriggerJob = TriggerJob.Off;


                               
                            }
                            break;
                        // Shows the end screen until Enter, then moves to game over and clears the
                        // current agent's pause flag.
                        case LevelManagerState.EndScreen:
                            if (!endScreen.Visible)
                            {
                                endScreen.Visible = true;
                            }
                            if (Engine.TriggerState == TriggerStates.EnterReleased && Engine.TriggerJob == TriggerJob.On)
                            {
                                endScreen.Visible = false;
                                levelManagerState = LevelManagerState.GameOver;
                                Engine.TriggerJob = TriggerJob.Off;
                                currentLevelAgent.levelPauseFlag = false;


                            }
                            break;
                        case LevelManagerState.GameState:

                            VerifyGameStates();

                            break;
                        // Runs for a single frame because it switches back to the menu state. It
                        // resets the menu flags, shows the menu, clears every level's flags and
                        // saves the profile when a gamer is signed in.
                        case LevelManagerState.GameOver:

                            BacktoMenuResetConditions();

                            MenuSystem.IsPaused = false;
                            startGame = false;
                            levelManagerState = LevelManagerState.MenuState;
                            MenuScreenOn();
                            levelCount = levels.Count;
                            for (int i = 0; i < levelCount; i++)
                            {
                                levels[i].LevelThresholdReached = false;
                                levels[i].LevelIncomplete = false;

                            }
                            if (Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex] != null)
                            {
                                SaveProfile();
                            }
                            
                            break;
                    }


                    #region Exit Handling
                    // A GameExit trigger opens the quit question and blocks the menu so its input
                    // does not act while the dialog is up.
                    if (Engine.TriggerState == TriggerStates.GameExit)
                    {
                        confirmExit = true;
                        MenuSystem.BlocksUpdate = true;
                        txtMessage = "Do You Want to Quit?";
                    }
                    if (confirmExit)
                    {
                        // Enter turns the trigger into ConfirmExit; Esc turns it into CancelExit,
                        // closes the dialog and unblocks the menu.
                        if (Engine.TriggerState == TriggerStates.EnterReleased && Engine.TriggerJob == TriggerJob.On)
                        {
                            Engine.TriggerState = TriggerStates.ConfirmExit;
                            Engine.TriggerJob = TriggerJob.Off;
                        }
                        else if (Engine.TriggerState == TriggerStates.EscReleased && Engine.TriggerJob == TriggerJob.On)
                        {
                            Engine.TriggerState = TriggerStates.CancelExit;
                            Engine.TriggerJob = TriggerJob.Off;
                            confirmExit = false;
                            MenuSystem.BlocksUpdate = false;
                        }
                    }
                    #endregion

                    #region Save Handling
                    // The save question waits for Enter to save or Esc to skip, with the menu
                    // blocked meanwhile. Without a device the question is dropped and the menu is
                    // reset.
                    if (confirmSaveMsg && device != null)
                    {
                        MenuSystem.BlocksUpdate = true;
                        if (Engine.TriggerState == TriggerStates.EnterReleased && Engine.TriggerJob == TriggerJob.On)
                        {
                            Engine.TriggerState = TriggerStates.ConfirmSave;
                            Engine.TriggerJob = TriggerJob.Off;
                            confirmSaveMsg = false;
                            MenuSystem.BlocksUpdate = false;
                            saveDecision = SaveDecision.Taken;
                            saveProfileData = SaveProfileData.Save;
                        }
                        else if (Engine.TriggerState == TriggerStates.EscReleased && Engine.TriggerJob == TriggerJob.On)
                        {
                            Engine.TriggerState = TriggerStates.CancelSave;
                            Engine.TriggerJob = TriggerJob.Off;
                            confirmSaveMsg = false;
                            MenuSystem.BlocksUpdate = false;
                            saveDecision = SaveDecision.Taken;
                            saveProfileData = SaveProfileData.DontSave;
                        }
                    }
                    else if (confirmSaveMsg && device == null)
                    {
                        confirmSaveMsg = false;
                        BacktoMenuResetConditions();
                    }
                    // Choosing not to save returns straight to the menu.
                    if (MenuSystem.MenuState == MenuState.SaveProfile && saveDecision == SaveDecision.Taken && saveProfileData == SaveProfileData.DontSave)
                    {
                        BacktoMenuResetConditions();
                    }
                    // Choosing to save waits three seconds through CheckTimeCounter while Draw
                    // shows the saving spinner. Then the profile is saved if a gamer is signed in
                    // and the reset sets saveDecision back to Pending, which ends both this block
                    // and the spinner.
                    if (saveDecision == SaveDecision.Taken && saveProfileData == SaveProfileData.Save)
                    {
                        if (CheckTimeCounter(3f))
                        {

                            if (Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex] != null)
                            {
                                SaveProfile();
                            }

                            BacktoMenuResetConditions();
                        }

                    }
                    #endregion
                    #region Exit Handling 2
                    // After a cancelled quit the manager returns to the menu state; the CancelExit
                    // trigger lasts until the next input poll replaces it.
                    if (Engine.TriggerState == TriggerStates.CancelExit)
                    {

                        levelManagerState = LevelManagerState.MenuState;
                        Engine.TriggerJob = TriggerJob.Off;
                    }
                    #endregion
                }


            }
        }

        /// <summary>
        /// Message box callback that only completes the box.
        /// </summary>
        private void confirmwarning(IAsyncResult result)
        {
            Guide.EndShowMessageBox(result);
        }
        /// <summary>
        /// Resets the conditions when the game ends or returns to main menu. Important
        /// </summary>
        public void BacktoMenuResetConditions()
        {
            saveDecision = SaveDecision.Pending;
            saveProfileData = SaveProfileData.None;
            profileState = ProfileState.None;
            storageState = StorageState.None;
            decisionState = DecisionState.Pending;
            profileDecisionState = ProfileDecisionState.Pending;
            signInBoxShown = false;
            menuSystem.MenuState = MenuState.MenuState;
            loadProfileRequest = true;
            saveProfileRequest = true;
            MenuSystem.BlocksUpdate = false;
            menuSystem.ActiveScreen = menuSystem.MenuScreens[0];
            menuSystem.ActiveScreen.WakeUp();

            IsBacktoMenuCalled = true;
        }

        #region data saving and loading
        /// <summary>
        /// Static selector callback: stores the chosen device and lets CheckStorageState set the
        /// storage state, settle the decision and show an error when no device came back.
        /// </summary>
        public static void GetDevice(IAsyncResult result)
        {
            device = StorageDevice.EndShowSelector(result);
            CheckStorageState();

        }
        /// <summary>
        /// Writes profile data through ProfileScreen using the current device.
        /// </summary>
        public void SaveProfile()
        {

            ProfileScreen.SaveProfile(device);
        }
        /// <summary>
        /// Loads only from a connected device. A load that throws runs CheckMU, which raises the
        /// disconnected-device box if the device has gone. The load request is lowered whether or
        /// not the load succeeded.
        /// </summary>
        public void LoadProfile()
        {
            if (device != null && device.IsConnected)
            {
                try
                {
                    ProfileScreen.LoadProfile(device);
                }
                catch
                {
                    CheckMU();
                }
                loadProfileRequest = false;
            }
        }
        /// <summary>
        /// Saves high scores and then the profile, only while the device is connected.
        /// </summary>
        public void SaveHighScores()
        {
            if (device != null && device.IsConnected)
            {
                ValdaLor.HighScores.SaveHighScores(device);
                SaveProfile();
            }
        }
        #endregion
        /// <summary>
        /// When set, the next poll skips reading input once, leaving the current trigger for one
        /// more frame, and clears the lock.
        /// </summary>
        public static bool LockTriggerStateOnce;
        /// <summary>
        /// Makes each trigger last exactly one Update: a trigger left On is switched Off, then
        /// TriggerState is cleared to None, except lives-over and time-over, which stay until
        /// handled. New releases are then mapped in order, so if several arrive in one frame the
        /// last check wins, with Right taking precedence. Any non-None state sets TriggerJob On,
        /// and handlers consume it by setting it Off.
        /// </summary>
        private static void UpDateMenuKeyBoard()
        {
            if (!LockTriggerStateOnce)
            {
                if (Engine.GamePadDevice != null)
                {

                    if (Engine.TriggerJob == TriggerJob.On)
                    {
                        Engine.TriggerJob = TriggerJob.Off;
                    }

                    if (Engine.TriggerJob == TriggerJob.Off)
                    {
                        if (!(Engine.TriggerState == TriggerStates.LevelLivesOver) && !(Engine.TriggerState == TriggerStates.LevelTimeOver))
                            Engine.TriggerState = TriggerStates.None;
                        if (keyBoard.WasKeyReleased(Keys.Enter) || Engine.GamePadDevice.WasButtonReleased(Buttons.A))
                        {
                            Engine.TriggerState = TriggerStates.EnterReleased;
                        }
                        if (keyBoard.WasKeyReleased(Keys.Escape) || Engine.GamePadDevice.WasButtonReleased(Buttons.B) || Engine.GamePadDevice.WasButtonReleased(Buttons.Back))
                        {
                            Engine.TriggerState = TriggerStates.EscReleased;
                        }
                        if (keyBoard.WasKeyReleased(Keys.P) || Engine.GamePadDevice.WasButtonReleased(Buttons.Start))
                        {
                            Engine.TriggerState = TriggerStates.StartReleased;
                        }
                        // Up and down fire on thumbstick press rather than release, unlike the
                        // left and right stick checks.
                        if (keyBoard.WasKeyReleased(Keys.Up) || Engine.GamePadDevice.WasButtonReleased(Buttons.DPadUp) || Engine.GamePadDevice.WasButtonPressed(Buttons.LeftThumbstickUp))
                        {
                            Engine.TriggerState = TriggerStates.UpReleased;
                        }
                        if (keyBoard.WasKeyReleased(Keys.Down) || Engine.GamePadDevice.WasButtonReleased(Buttons.DPadDown) || Engine.GamePadDevice.WasButtonPressed(Buttons.LeftThumbstickDown))
                        {
                            Engine.TriggerState = TriggerStates.DownReleased;
                        }
                        if (keyBoard.WasKeyReleased(Keys.Space) || Engine.GamePadDevice.WasButtonReleased(Buttons.X))
                        {
                            Engine.TriggerState = TriggerStates.SpaceReleased;
                        }
                        if (keyBoard.WasKeyReleased(Keys.Left) || Engine.GamePadDevice.WasButtonReleased(Buttons.DPadLeft) || Engine.GamePadDevice.WasButtonReleased(Buttons.LeftThumbstickLeft))
                        {
                            Engine.TriggerState = TriggerStates.LeftReleased;
                        }
                        if (keyBoard.WasKeyReleased(Keys.Right) || Engine.GamePadDevice.WasButtonReleased(Buttons.DPadRight) || Engine.GamePadDevice.WasButtonReleased(Buttons.LeftThumbstickRight))
                        {
                            Engine.TriggerState = TriggerStates.RightReleased;
                        }
                    }

                    if (!(Engine.TriggerState == TriggerStates.None))
                    {
                        Engine.TriggerJob = TriggerJob.On;

                    }

                }

            }
            else
            {
                LockTriggerStateOnce = false;
            }


        }

        /// <summary>
        /// Draws up to three overlays on Engine.SpriteBatch before the base drawing: the quit
        /// question, the save question and the saving spinner. The quit and save questions reuse
        /// the textPos anchor and the same Yes/No layout.
        /// </summary>
        public void Draw()
        {


            if (Visible)
            {
                if (confirmExit)
                {
                    // For 1280x720 the quit box spans (270, 200) with size 690 by 360.
                    rectangle = new Rectangle(Engine.GraphicsDevice.Viewport.Width / 4 - 50, Engine.GraphicsDevice.Viewport.Height / 4 + 20, Engine.GraphicsDevice.Viewport.Width / 2 + 50, Engine.GraphicsDevice.Viewport.Height / 2);
                    Engine.SpriteBatch.Draw(tex, rectangle, Color.White);
                    Engine.SpriteBatch.DrawString(font, txtMessage, textPos, Color.White);

                    // With textPos (420, 320) the Yes label lands at (510, 420) after offSet, and
                    // its A icon, a 40x40 square, at (445, 418), to the label's left.
                    textPosition.X = textPos.X + 90;
                    textPosition.Y = textPos.Y + 90;

                    Engine.SpriteBatch.DrawString(font, "Yes", textPosition + offSet, Color.White);
                    texRect.X = (int)textPosition.X - 65;
                    texRect.Y = (int)textPosition.Y + 8;
                    texRect.Width = 40;
                    texRect.Height = 40;
                    Engine.SpriteBatch.Draw(buttonTexture_A, texRect, Color.White);

                    // The No label sits 200 pixels right of Yes: for the same anchor it is drawn
                    // at (710, 420) with the B icon at (645, 418).
                    textPosition.X = textPos.X + 290;
                    textPosition.Y = textPos.Y + 90;

                    Engine.SpriteBatch.DrawString(font, "No", textPosition + offSet, Color.White);
                    texRect.X = (int)textPosition.X - 65;
                    texRect.Y = (int)textPosition.Y + 8;
                    texRect.Width = 40;
                    texRect.Height = 40;
                    Engine.SpriteBatch.Draw(buttonTexture_B, texRect, Color.White);
                }
                if (confirmSaveMsg && device != null)
                {
                    // Replaces the message text, so the quit dialog shows this text if both are
                    // shown together; a new GameExit trigger sets the quit text again.
                    txtMessage = "Do you want to save the game?";
                    // For 1280x720 the save box spans (320, 200) with size 790 by 360.
                    rectangle = new Rectangle(Engine.GraphicsDevice.Viewport.Width / 4, Engine.GraphicsDevice.Viewport.Height / 4 + 20, Engine.GraphicsDevice.Viewport.Width / 2 + 150, Engine.GraphicsDevice.Viewport.Height / 2);
                    Engine.SpriteBatch.Draw(tex, rectangle, Color.White);
                    Engine.SpriteBatch.DrawString(font, txtMessage, textPos, Color.White);



                    textPosition.X = textPos.X + 90;
                    textPosition.Y = textPos.Y + 90;

                    Engine.SpriteBatch.DrawString(font, "Yes", textPosition + offSet, Color.White);
                    texRect.X = (int)textPosition.X - 65;
                    texRect.Y = (int)textPosition.Y + 8;
                    texRect.Width = 40;
                    texRect.Height = 40;
                    Engine.SpriteBatch.Draw(buttonTexture_A, texRect, Color.White);

                    textPosition.X = textPos.X + 290;
                    textPosition.Y = textPos.Y + 90;

                    Engine.SpriteBatch.DrawString(font, "No", textPosition + offSet, Color.White);
                    texRect.X = (int)textPosition.X - 65;
                    texRect.Y = (int)textPosition.Y + 8;
                    texRect.Width = 40;
                    texRect.Height = 40;
                    Engine.SpriteBatch.Draw(buttonTexture_B, texRect, Color.White);
                }
                if (saveDecision == SaveDecision.Taken && saveProfileData == SaveProfileData.Save)
                {
                    // For 1280x720 the box is at (250, 200), the label at (500, 350) and the
                    // spinner centre at (750, 375).
                    rectangle = new Rectangle(Engine.GraphicsDevice.Viewport.Width / 4 - 70, Engine.GraphicsDevice.Viewport.Height / 4 + 20, Engine.GraphicsDevice.Viewport.Width / 2 + 150, Engine.GraphicsDevice.Viewport.Height / 2);
                    Engine.SpriteBatch.Draw(tex, rectangle, Color.White);
                    Engine.SpriteBatch.DrawString(font, "Saving....", new Vector2(rectangle.X + 250, rectangle.Y + 150), Color.Black);
                    // The sprite rotates about (128, 128) at 30 percent scale; the angle is
                    // RotationAngle times 0.01, so each draw adds 0.05 radians and 20 draws make
                    // one radian.
                    Engine.SpriteBatch.Draw(savingTexture, new Vector2(rectangle.X + 500, rectangle.Y + 175),
                    null, Color.WhiteSmoke, RotationAngle * .01f, new Vector2(128f, 128f), 0.3f, SpriteEffects.None, 0f);
                    RotationAngle += 5;
                }

            }
            base.Draw();
        }
        /// <summary>
        /// Only grows while the saving spinner is drawn.
        /// </summary>
        float RotationAngle;
        #region Fields
        /// <summary>
        /// Scratch count reused by the loops over levelAgents.
        /// </summary>
        private int agentsCount;

        /// <summary>
        /// When true, Update returns without doing anything, including input polling.
        /// </summary>
        public bool BlocksUpdate;

        public Texture2D buttonTexture_A;
        public Texture2D buttonTexture_B;

        /// <summary>
        /// Must be true for Start or P to pause gameplay.
        /// </summary>
        public bool isPauseingEnabled;

        bool flagThread;

        /// <summary>
        /// Taken means the storage question is settled, with or without a device; it gates creation
        /// of HighScores and AskForStorage's selector.
        /// </summary>
        public static DecisionState decisionState;
        string txtMessage = string.Empty;
        Rectangle rectangle;
        Texture2D tex;
        /// <summary>
        /// While false, a fresh start goes through the start screen when it holds a DrawingScreen;
        /// game over sets it back to false.
        /// </summary>
        bool startGame;

        private Game game;
        public static GamepadDevice gamePad;
        private PlayerIndex gamerIndex;
        private static KeyboardDevice keyBoard;
        /// <summary>
        /// Public backing field of LevelManagerState; other code can change it directly.
        /// </summary>
        public LevelManagerState levelManagerState;
        private DrawMenu levelMenu;
        /// <summary>
        /// Refreshed with the signed-in gamertag each Update.
        /// </summary>
        public static string playerName;
        private IAsyncResult result;
        public static bool saveHighScoresRequest;
        private Vector2 saveTextPos;
        private object stateobj;

        HighScores highScores;
        GameScreen highScoreScreen;
        GameScreen creditPageScreen;
        /// <summary>
        /// The agent whose level is being played; ChangeLevelTo replaces it and every gameplay
        /// check reads it.
        /// </summary>
        public LevelAgent currentLevelAgent;

        int levelCount;

        public static bool loadHighScoresRequest;
        private static bool deviceReconnect;
        GameScreen menuScreen;
        /// <summary>
        /// Static so the static warning callback can change the menu state.
        /// </summary>
        private static MenuSystem menuSystem;

        private GameScreen startScreen;
        private GameScreen endScreen;


        SpriteBatch lmSpriteBatch;
        SpriteFont font;


        private Level tempLvl;

        private HighScoreData highScoreData;

        private static int msgboxIndex;

        /// <summary>
        /// Set by BacktoMenuResetConditions each time the menu flags are reset.
        /// </summary>
        public static bool IsBacktoMenuCalled = false;
        private int highScoreCount;
        private Texture2D savingTexture;

        public static bool loadProfileRequest;
        public static bool saveProfileRequest;

        public bool UpDateHighScorePage;

        /// <summary>
        /// Agent and manager states captured when pausing and put back when play resumes.
        /// </summary>
        internal LevelAgentStates pauseLevelAgentState;
        private LevelManagerState pauseLevelManagerState;

        /// <summary>
        /// Profile and storage state are static so the selector callback and the menu flow share
        /// them across frames.
        /// </summary>
        public static ProfileState profileState;
        public static ProfileDecisionState profileDecisionState;

        /// <summary>
        /// Save choice from the save question: None until answered, then Save or DontSave, with
        /// saveDecision marking it Taken.
        /// </summary>
        public static SaveProfileData saveProfileData;

        public static SaveDecision saveDecision;

        public Microsoft.Xna.Framework.Storage.StorageDevice storageDevice;

        public static StorageState storageState;
        #endregion

        #region Index
        /// <summary>
        /// Gets Level at the given index.
        /// </summary>
        public Level this[int levelIndex]
        {
            get { return levels[levelIndex]; }
        }

        /// <summary>
        /// Gets Level with the given name.
        /// </summary>
        public Level this[string levelName]
        {
            get { return GetLevel(levelName); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// textPos is the fixed anchor set in the constructor; textPosition and texRect are scratch
        /// values rebuilt for each Yes/No label and icon.
        /// </summary>
        Vector2 textPosition;
        Vector2 textPos;

        Rectangle texRect;

        #region IDisposable Members

        /// <summary>
        /// Parallel lists filled by AddLevel; levelAgents is internal so other types in the
        /// assembly can reach the agents.
        /// </summary>
        List<Level> levels;
        internal List<LevelAgent> levelAgents;

        public override void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Takes a lock on the instance while disposing; the disposing branch performs no work.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            lock (this)
            {
                if (disposing)
                {
                }


            }
        }
        #endregion

        #endregion
    }
}
