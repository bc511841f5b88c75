/*
 * Groups one level's four game screens and an optional heads-up display, switches which screen is
 * visible, and keeps the display in step with the player's lives. Construction creates start,
 * gameplay, end and incomplete screens in that list order, all hidden and named after the level.
 * The visible flag is the only record of the active screen: SetScreenActive hides the current one
 * and shows another, and GetCurrentScreen finds it again by visibility. AddHUD binds a display to
 * the gameplay screen, which Update then drives only while that screen is visible.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

#endregion

namespace ValdaLor
{
    /// <summary>
    /// A game level holding its game screens and heads up display.
    /// </summary>
    public class Level : Component
    {
        #region Fields

        /// <summary>
        /// Member field to store game screens for every level, including the Start Screen, Gameplay Screen, end, and whatever else the user-level designer wants.
        /// </summary>
        internal List<GameScreen> gsList;
        /// <summary>
        /// Member field to store individual level's name.
        /// </summary>
        private string name;
        /// <summary>
        /// Member field to store the index of the current level.
        /// </summary>
        private int index;
        /// <summary>
        /// Member field to store the start game screen for this level.
        /// </summary>
        private GameScreen startLevelScreen;
        /// <summary>
        /// Member field to store the end game screen for this level.
        /// </summary>
        private GameScreen endLevelScreen;
        /// <summary>
        /// Member field to store the end game screen if not all requirements for the level have been met.
        /// </summary>
        private GameScreen levelIncompleteScreen;
        /// <summary>
        /// Member field to store the gameplay screen for this level.
        /// </summary>
        private GameScreen gameplayScreen;
        /// <summary>
        /// Member field to store a temp game screen to be returned when searching for a game screen.
        /// </summary>
        private GameScreen tempScreen;
        /// <summary>
        /// Member field to store hud for this level.
        /// </summary>
        private HUD hud;
        /// <summary>
        /// Member field to store how many lives for the player for this level.
        /// </summary>
        private int lives;
        /// <summary>
        /// Member field to store how much time the player has for this level.
        /// </summary>
        private int levelTime;
        /// <summary>
        /// Member field to store the position the player moves near before ending the level.
        /// </summary>
        private Vector3 outPosition;
        /// <summary>
        /// Member field to store the flag determining whether the player has acquired all the requirements to end this level.
        /// </summary>
        private bool levelThresholdReached;
        /// <summary>
        /// Member field to store the flag determining whether the level was left incomplete.
        /// </summary>
        private bool levelIncomplete;
        /// <summary>
        /// Member field to store the number of lives the player has at the start of this level.
        /// </summary>
        private int levelStartLives;
        /// <summary>
        /// Member field to store the time left for the player at the start of this level.
        /// </summary>
        private int levelStartTime;
        /// <summary>
        /// Flag to determine whether there is an in-game heads up display.
        /// </summary>
        private bool isHudEnabled;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the position the player moves near before ending the level.
        /// </summary>
        public Vector3 OutPosition
        {
            get { return outPosition; }
            set { outPosition = value; }
        }
        /// <summary>
        /// Gets or sets this level's name.
        /// </summary>
        public string LevelName
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Gets or sets this level's index.
        /// </summary>
        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        /// <summary>
        /// Gets this level's in-game heads up display.
        /// </summary>
        public HUD HUD
        {
            get { return hud; }
        }
        /// <summary>
        /// Gets or sets the number of lives the player has.
        /// </summary>
        public int Lives
        {
            get { return lives; }
            set { lives = value; }
        }
        /// <summary>
        /// Gets or sets the flag determining whether or not the player has gathered enough points to progress to the next level.
        /// </summary>
        public bool LevelThresholdReached
        {
            get { return levelThresholdReached; }
            set { levelThresholdReached = value; }
        }
        /// <summary>
        /// Gets or sets the flag determining whether or not the player has gathered all necessary requirements to progress to the next level.
        /// </summary>
        public bool LevelIncomplete
        {
            get { return levelIncomplete; }
            set { levelIncomplete = value; }
        }
        /// <summary>
        /// Gets or sets the number of lives the player starts off with at the beginning of this level.
        /// </summary>
        public int LevelStartLives
        {
            get { return levelStartLives; }
            set { levelStartLives = value; }
        }
        /// <summary>
        /// Gets the time left for the player at the start of this level.
        /// </summary>
        public int LevelStartTime
        {
            get { return levelStartTime; }
        }
        /// <summary>
        /// Gets the flag determining whether or not the level has a heads up display.
        /// </summary>
        public bool HUDEnabled
        {
            get { return isHudEnabled; }
        }
        

        #endregion

        #region Methods

        /// <summary>
        /// Makes a default level object.
        /// </summary>
        public Level()
        {
            SetUp("", 0, Vector3.Zero);
        }
        /// <summary>
        /// Creates a level object with the designated values.
        /// </summary>
        /// <param name="levelName">String value determining the name of the level for identification and its directory.</param>
        /// <param name="levelIndex">Integer value determining the index value of this level.</param>
        /// <param name="levelOutPosition">The position the player moves near before ending the level.</param>
        public Level(string levelName, int levelIndex, Vector3 levelOutPosition)
        {
            SetUp(levelName, levelIndex, levelOutPosition);
        }
        /// <summary>
        /// Level object attribute setter.
        /// </summary>
        /// <param name="levelName">String value determining the name of the level for identification and its directory.</param>
        /// <param name="levelIndex">Integer value determining the index value of this level.</param>
        /// <param name="levelOutPosition">The position the player moves near before ending the level.</param>
        private void SetUp(string levelName, int levelIndex, Vector3 levelOutPosition)
        {
            // initialize level name
            name = levelName;
            // initialize index value of this new level
            index = levelIndex;
            // initialize game screen list that will hold all of the levels game screens - i.e. start screen, gameplay screen, and whatever end screen
            gsList = new List<GameScreen>();
            // initialize the start screen named after the level
            startLevelScreen = new GameScreen(name + "StartScreen");
            // List order fixes the indices used elsewhere: 0 start, 1 gameplay, 2 end, 3
            // incomplete. AddHUD, Update and Dispose address the gameplay screen as index 1. Names
            // join the level name and a suffix, so level "Forest" gets "ForestStartScreen", which
            // the string indexer relies on.
            gsList.Add(startLevelScreen);
            // initialize game screen list's gameplay screen
            gameplayScreen = new GameScreen(name + "GamePlayScreen");
            gsList.Add(gameplayScreen);
            // initialize game screen list's end screen (accessed only after completing this entire level) - serves to house level transition
            endLevelScreen = new GameScreen(name + "EndScreen");
            gsList.Add(endLevelScreen);
            // initialize game screen list's incomplete screen (accessed when the level's requirements were not met)
            levelIncompleteScreen = new GameScreen(name + "IncompleteScreen");
            gsList.Add(levelIncompleteScreen);
            // initialize position the player has to move to before the level ends
            outPosition = levelOutPosition;
            // hide all of the level's game screens
            gsList[0].Visible = false;
            // With all four hidden, GetCurrentScreen finds no visible screen until SetScreenActive
            // shows one.
            gsList[1].Visible = false;
            gsList[2].Visible = false;
            gsList[3].Visible = false;
            Initialized = false;
        }
        /// <summary>
        /// Set hud for the level and have it ready for use in-game.
        /// </summary>
        /// <param name="lives">Number of lives the player has to start with.</param>
        /// <param name="seconds">The amount of time the player has to start with.</param>
        /// <param name="gameScoreString">The text to be rendered for the player's in-game points.</param>
        public void AddHUD(int lives, int seconds, string gameScoreString)
        {
            // initialize the player's number of lives
            this.lives = lives;
            // initialize the number of seconds for the player present in-game
            levelTime = seconds;
            // initialize the hud
            hud = new HUD(this.lives, levelTime, gameScoreString, this[1]);
            // The display is bound to screen 1, the gameplay screen, and left uninitialized so
            // that Update sets the flag the first time that screen is visible and clears it
            // whenever the screen is hidden.
            hud.Initialized = false;
            // establish starting values for the player's lives and amount of time present for the level
            levelStartLives = lives;
            // Snapshots the starting values, which later changes to Lives do not touch; a second
            // AddHUD call replaces both these snapshots and the display itself.
            levelStartTime = levelTime;
            // turn on the flag determining whether or not there is a heads up display
            isHudEnabled = true;
        }
        /// <summary>
        /// Retrieve a game screen from the level's collection of game screens.
        /// </summary>
        /// <param name="name">The name of the screen we want to retrieve.</param>
        /// <returns>The game screen to return holding all the components that are to be executed during it's state.</returns>
        public GameScreen GetScreen(string name)
        {
            // Matches the full screen name, so callers must include the level-name prefix, which
            // the string indexer adds for them. The result is also kept in tempScreen, which the
            // next lookup overwrites.
            tempScreen = ValdaLorUtilities.Find<GameScreen>(gsList, g => g.Name == name);

            return tempScreen;
        }
        /// <summary>
        /// Retrieve the game's current screen from the level's collection of game screens.
        /// </summary>
        /// <returns>The game screen to return holding all the components that are to be executed during it's state.</returns>
        public GameScreen GetCurrentScreen()
        {
            // The active screen is recognised only by Visible, so the first visible screen in list
            // order wins when several are visible. SetScreenActive relies on this and hides only
            // that one screen before showing the new one.
            tempScreen = ValdaLorUtilities.Find<GameScreen>(gsList, g => g.Visible);

            return tempScreen;
        }
        /// <summary>
        /// Selects the screen to be given control for the game loop - the currently active screen.
        /// </summary>
        /// <param name="index">Index of the screen to be made the currently active screen.</param>
        public void SetScreenActive(int index)
        {
            // check if a screen is currently active
            if (GetCurrentScreen() != null)
            {
                // hide the currently active screen
                GetCurrentScreen().Visible = false;
            }
            // show the selected screen
            gsList[index].Visible = true;
        }
        /// <summary>
        /// Checks if the desired screen index has the component controlling drawing logic present.
        /// </summary>
        /// <param name="index">The screen's location to look for drawing controller in screen's component list.</param>
        /// <returns>Whether or not the drawing component manager is active in the desired screen index.</returns>
        public bool IsActiveWithDrawingScreen(int index)
        {
            // Scans the screen's components in order and returns true at the first DrawingScreen
            // instance, subclasses included. An empty component list gives false, and an index
            // outside the list throws ArgumentOutOfRangeException.
            for (int count = this[index].components.Count, i = 0; i < count; i++)
            {
                if (this[index].components[i] is DrawingScreen) return true;
            }
            return false;
        }
        /// <summary>
        /// Updates level by synching the heads up display to the player's current values.
        /// </summary>
        public override void Update()
        {
            // if there is a heads up display ...
            if (hud != null)
            {
                // The display is driven only while the gameplay screen is visible. After
                // UpdateHUD, lives at -1 or lower is replaced with hud.Lives, while 0 is kept; for
                // example, -1 becomes whatever hud.Lives then reports.
                if (this[1].Visible)
                {
                    if (!hud.Initialized)
                    {
                        // Set once per visible stretch, so the flag reads true from the first
                        // Update after the gameplay screen appears until the screen is hidden
                        // again.
                        hud.Initialized = true;
                    }
                    // update it by keeping the values displayed for the player up-to-date as necessary
                    hud.UpdateHUD(lives);

                    // make sure not to keep negative values for the player's lives
                    lives = lives <= -1 ? hud.Lives : lives;
                }
                else
                {
                    // Clearing startFlag and Initialized while gameplay is hidden makes the
                    // display start over the next time the gameplay screen is shown.
                    hud.startFlag = false;
                    // if the hud is initialized
                    if (hud.Initialized)
                    {
                        hud.Initialized = false;
                    }
                }
            }
        }
        #endregion

        #region Overloading Operators

        /// <summary>
        /// Returns a currently added game screen.
        /// </summary>
        /// <param name="screenIndex">The index of the level's game screen to retrieve.</param>
        /// <returns>The game screen to be returned.</returns>
        public GameScreen this[int screenIndex]
        {
            // Passes the index straight to the list, so an index outside 0 to Count minus 1 throws
            // ArgumentOutOfRangeException. The setter replaces the list slot only, and the screen
            // fields filled in SetUp keep the screens they were given.
            get { return gsList[screenIndex]; }
            set { gsList[screenIndex] = value; }
        }
        /// <summary>
        /// Returns a currently added game screen or null.
        /// </summary>
        /// <param name="screenName">The level's game screen to retrieve.</param>
        /// <returns>The game screen to be returned.</returns>
        public GameScreen this[string screenName]
        {
            // Prepends the level name, so callers pass only the suffix: for level "Forest",
            // this["EndScreen"] looks up "ForestEndScreen".
            get { return GetScreen(ToString() + screenName); }
            // Finds the old screen by name and overwrites its list slot; if the lookup finds no
            // screen in the list, IndexOf returns -1 and the list indexer throws
            // ArgumentOutOfRangeException.
            set { gsList[gsList.IndexOf(GetScreen(ToString() + screenName))] = value; }
        }
        /// <summary>
        /// Returns this level's name.
        /// </summary>
        /// <returns>The level's name.</returns>
        public override string ToString()
        {
            // return the name of this level
            return name;
        }

        #endregion
        #region Resource Management

        /// <summary>
        /// Used to release all resources being currently used by this class.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Used for managing resources being used by this class.
        /// </summary>
        /// <param name="disposing">Boolean flag determining whether to dispose managed or unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Locking on the instance lets only one thread at a time run the release steps below.
            lock (this)
            {
                if (disposing)
                {
                    // Disposes the gameplay screen at index 1, then unloads content through
                    // Engine.Content.
                    gsList[1].Dispose();
                    Engine.Content.Unload();
                    // Clearing Initialized returns the level to the state SetUp leaves a new level
                    // in.
                    Initialized = false;
                }
            }
        }
        #endregion
    }
}
