/*
 * Owns a game's menu screens and drives whichever one is active. AddMenuScreen builds and
 * registers screens, and a caller picks one through ActiveScreen. After that, each frame
 * UpdateMenu passes input to that screen and updates it, and Draw renders it. During input the
 * active screen can hand back another screen, which is woken and becomes the active one, so screen
 * changes happen only in MenuInput or through the ActiveScreen setter. Colours, medal textures,
 * sound items and the player name are kept here as shared settings, and each screen is given this
 * MenuSystem when it is built. ActiveScreen must be set before UpdateMenu or Draw runs, because
 * both use it without a null check.
 */
#region Using Directives

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Globalization;

#endregion

namespace ValdaLor
{
    /// <summary>
    /// Contains all MenuScreens for a game, used to control the menu system.
    /// </summary>
    public class MenuSystem : Component
    {

        /// <summary>
        /// MenuScreens to be added to the MenuSystem.
        /// </summary>
        private List<MenuScreen> MenuScreenList = new List<MenuScreen>();

        /// <summary>
        /// Created only by the GameScreen constructor; the parameterless constructor leaves it
        /// null.
        /// </summary>
        private SpriteBatch menuSystemSpriteBatch;

        /// <summary>
        /// Current state of the MenuSystem.
        /// </summary>
        private MenuState menuState = MenuState.MenuState;

        /// <summary>
        /// MenuInput writes this field directly, bypassing the ActiveScreen setter, so screens
        /// reached through input do not get their windowState set there.
        /// </summary>
        internal MenuScreen activeScreen;
        internal MenuScreen newActiveScreen;
        internal MenuScreen previousScreen;

        internal DifficultyLevel difficulty;

        /// <summary>
        /// Whether or not the MenuSystem is paused or not.
        /// </summary>
        public bool IsPaused;

        /// <summary>
        /// Whether or not blinking is enabled, used to blink selected
        /// menu items.
        /// </summary>
        public bool blinkingEnabled;

        /// <summary>
        /// DifficultyInfoItem to control MenuItem Dificulty Level display.
        /// </summary>
        public MenuScreen.MenuItem DifficultyInfoItem;
        /// <summary>
        /// To control Inverted Y Axis state.
        /// </summary>
        public MenuScreen.MenuItem InvertYItem;

        /// <summary>
        /// PauseSceen contains the menu for PauseState.
        /// </summary>
        public MenuScreen PauseScreen;

        /// <summary>
        /// HighScoreScreen contains the menu for HighScores.
        /// </summary>
        public MenuScreen HighScoreScreen;

        /// <summary>
        /// StartScreen contains the menu for StartState.
        /// </summary>
        public MenuScreen StartScreen;

        /// <summary>
        /// Whether or not the MenuSystem prevents update.
        /// </summary>
        public bool BlocksUpdate;

        /// <summary>
        /// MenuScreens encapsulated List.
        /// </summary>
        public List<MenuScreen> MenuScreens
        {
            get { return MenuScreenList; }
        }

        /// <summary>
        /// Menu selection sound to be played.
        /// </summary>
        public string SelectionSound = String.Empty;

        /// <summary>
        /// The current state of the MenuSystem.
        /// </summary>
        public MenuState MenuState
        {
            get { return menuState; }
            set { menuState = value; }
        }

        public int gameProfileScreenIndex = -1;

        public List<MenuScreen.MenuItem> SoundInfoItems = new List<MenuScreen.MenuItem>();

        /// <summary>
        /// The currently selected MenuScreen.
        /// </summary>
        public MenuScreen ActiveScreen
        {
            get { return activeScreen; }
            // Marks the assigned screen's windowState as Active. Assigning null throws, because
            // the field is dereferenced right after it is stored.
            set 
            { 
                activeScreen = value;
                activeScreen.windowState = WindowState.Active;
            }
        }

        /// <summary>
        /// The post-processed MenuScreen when it changes.
        /// </summary>
        public MenuScreen NewActive
        {
            get { return newActiveScreen; }
            set { newActiveScreen = value; }
        }

        /// <summary>
        /// The last MenuScreen chosen by the user.
        /// </summary>
        public MenuScreen PreviousScreen
        {
            get { return previousScreen; }
            set { previousScreen = value; }
        }

        private Color selectedColor = Color.White;

        /// <summary>
        /// The color to use when displaying selected MenuItem text.
        /// </summary>
        public Color SelectedColor
        {
            get { return selectedColor; }
            set { selectedColor = value; }
        }

        private Color gradedColor = Color.Gray;

        /// <summary>
        /// The color to fade the non-selected MenuItem text to.
        /// </summary>
        public Color GradedColor
        {
            get { return gradedColor; }
            set { gradedColor = value; }
        }

        private Color baseColor = Color.Black;

        /// <summary>
        /// The color to fade the selected MenuItem back to after it's been faded.
        /// </summary>
        public Color BaseColor
        {
            get { return baseColor; }
            set { baseColor = value; }
        }

        public Texture2D selectionTexture;
        public Texture2D goldMedalTexture;
        public Texture2D silverMedalTexture;
        public Texture2D bronzeMedalTexture;
        public Texture2D emptyMedalTexture;

        private string playerName;

        /// <summary>
        /// The PlayerName for identifation by the Medal system.
        /// </summary>
        public string PlayerName
        {
            get { return playerName; }
            set { playerName = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuSystem">MenuSystem</see> type.
        /// </summary>
        public MenuSystem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuSystem">MenuSystem</see> type.
        /// </summary>
        /// <param name="Parent">Parent <see cref="GameScreen">GameScreen</see>.</param>
        public MenuSystem(GameScreen Parent)
            : base(Parent)
        {
            // Engine.GraphicsDevice must already exist, so this constructor can only run after the
            // graphics device is created.
            menuSystemSpriteBatch = new SpriteBatch(Engine.GraphicsDevice);
        }

        /// <summary>
        /// Method to add a MenuScreen to the MenuSystem.
        /// </summary>
        /// <param name="spriteFont">Font used by the MenuScreen.</param>
        /// <param name="menuTitle">Title of the MenuScreen.</param>
        /// <param name="selectionEnable">Whether or not selection is enabled.</param>
        /// <param name="backEnable">Whether or not going back is enabled.</param>
        /// <param name="selectionText">Selection text.</param>
        /// <param name="selectionTextColor">Color of the selection text.</param>
        /// <param name="backgroundImage">Background image of the MenuScreen.</param>
        /// <param name="IsStaticPage">Whether or not the screen is static.</param>
        public void AddMenuScreen(ref SpriteFont spriteFont, string menuTitle, bool selectionEnable,
            bool backEnable, string selectionText, Color selectionTextColor, Texture2D backgroundImage,
            bool IsStaticPage)
        {
            // The font is only passed on to the new screen; the ref parameter is never reassigned
            // here.
            MenuScreen menuScreen = new MenuScreen(this, spriteFont, menuTitle, selectionEnable, backEnable, 
                selectionText, selectionTextColor, backgroundImage);

            menuScreen.isStaticPage = IsStaticPage;
            this.MenuScreenList.Add(menuScreen);
            // The name uses the list count taken after Add, so the first screen is MenuScreen1,
            // the second MenuScreen2, and so on. Each name equals the screen's list position plus
            // one only while screens are added solely through this method.
            menuScreen.name = "MenuScreen" + this.MenuScreenList.Count.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// MenuInput.
        /// </summary>
        internal void MenuInput()
        {
            // The screen processes the input and returns the screen to show next. A null result
            // leaves the active screen unchanged.
            newActiveScreen = activeScreen.ProcessInput();

            if (newActiveScreen != null)
            {
                // WakeUp runs only when the screen really changes, so a screen that returns itself
                // is not woken again on every input.
                if (newActiveScreen != activeScreen)
                {
                    newActiveScreen.WakeUp();
                }
                
                activeScreen
                    = newActiveScreen;
            }
        }

        /// <summary>
        /// Used to update the MenuSystem.
        /// </summary>
        public void UpdateMenu()
        {
            // Input is processed only on frames where the engine reports a trigger. The active
            // screen is still updated on every frame.
            if (Engine.TriggerState != TriggerStates.None)
                MenuInput();

            // Elapsed time is passed in milliseconds, for example about 16.7 at 60 frames per
            // second.
            activeScreen
                .Update(Engine.GameTime.ElapsedGameTime.TotalMilliseconds);
        }

        /// <summary>
        /// Drawing method for the MenuScreen.
        /// </summary>
        public override void Draw()
        {
            // Only the active screen is drawn; the other screens in the list are neither drawn nor
            // updated.
            activeScreen.Draw();
        }
    }
}
