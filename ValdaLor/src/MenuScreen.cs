/*
 * Runs one screen of a menu: a list of items, a timed slide-and-fade entry and exit, input
 * handling that picks the next screen, and drawing for each frame. WakeUp resets the selection and
 * starts the entry transition. Update moves the transition and any carousel animation forward.
 * ProcessInput reads the shared Engine trigger state, applies the chosen item's states to the
 * parent MenuSystem and Engine, and returns the screen to show next. Items that carry a
 * ComboItemComponent send left and right presses through UpDateWithMenu, which changes music,
 * sound, aim, vibration and difficulty settings.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Media;
#endregion

namespace ValdaLor
{
    /// <summary>
    /// Implements IDisposable so the SpriteBatch it creates in the constructor can be released.
    /// </summary>
    public class MenuScreen : IDisposable
    {
        /// <summary>
        /// One entry in the screen's list. It holds its label, the screen it links to, the states
        /// it applies when chosen, and drawing data. Every constructor goes through SetUp, so each
        /// new item starts selectable. Its position starts at Vector2.Zero, which Draw reads as
        /// "place this item in the normal column".
        /// </summary>
        public class MenuItem
        {
            public string itemText;             
            public MenuScreen itemLink;
            public bool isSelectable;
            public bool isLocked;
            /// <summary>
            /// In carousel mode this sets the direction Update moves the item on each call: true
            /// subtracts 20 from Y and false adds 20.
            /// </summary>
            public bool isGoinUp;
            /// <summary>
            /// True while a carousel item is sliding. UpdateMenuUp and UpdateMenuDown ignore a
            /// press while the selected item still has this set, and Update clears it once position
            /// equals nextPos.
            /// </summary>
            public bool isMoving;
          

            /// <summary>
            /// These three values are applied by ProcessInput when the item is chosen. A value of
            /// None in any of them leaves that setting unchanged.
            /// </summary>
            internal MenuState menuState;
            internal TriggerStates triggerStates;
            internal StateOfGame gameState;

            public ComboItemComponent ComboItem;
            /// <summary>
            /// True only after AddComboItems has run. ProcessInput and Draw check this flag before
            /// they touch ComboItem, so ComboItem must not be read while it is false.
            /// </summary>
            public  bool childComboItemExits;
            public Texture2D texture;
            public Texture2D lockTex;
            public Vector2 position;
            /// <summary>
            /// Carousel target. Update steps position toward it in moves of 20 and compares the two
            /// with exact vector equality, so start and target must share X and differ on Y by a
            /// multiple of 20, or the item never stops.
            /// </summary>
            public Vector2 nextPos;

            public float rotation;
            /// <summary>
            /// Extra spacing that Draw adds after this item. Zero means the screen's
            /// verticalOffsetValue is used instead.
            /// </summary>
            public int verticalOffSet;

            public MenuItem(string itemText, MenuScreen itemLink)
            {
                SetUp(itemText, itemLink, MenuState.None, TriggerStates.None, StateOfGame.None);
            }
            public MenuItem(string itemText, MenuScreen itemLink, MenuState menuState)
            {
                SetUp(itemText, itemLink, menuState, TriggerStates.None, StateOfGame.None);
            }
            public MenuItem(string itemText, MenuScreen itemLink, MenuState menuState, TriggerStates triggerStates)
            {
                SetUp(itemText, itemLink, menuState, triggerStates, StateOfGame.None);
            }
            public MenuItem(string itemText, MenuScreen itemLink, MenuState menuState, StateOfGame gameState)
            {
                SetUp(itemText, itemLink, menuState, TriggerStates.None, gameState);
            }
            public MenuItem(string itemText, MenuScreen itemLink, MenuState menuState, TriggerStates triggerStates,StateOfGame gameState)
            {
                SetUp(itemText, itemLink, menuState, triggerStates, gameState);
            }
           
            /// <summary>
            /// Shared by all constructors. Besides storing the arguments, it makes the item
            /// selectable; callers clear isSelectable afterwards to make Up and Down skip the item.
            /// </summary>
            private void SetUp(string itemText, MenuScreen itemLink, MenuState menuState, TriggerStates triggerStates, StateOfGame gameState)
            {
                this.itemText = itemText;
                this.itemLink = itemLink;
                this.menuState = menuState;
                this.triggerStates = triggerStates;
                this.gameState = gameState;
                this.isSelectable = true;
            }
            /// <summary>
            /// Creates a new ComboItemComponent and sets the flag that lets ProcessInput and Draw
            /// use it. Calling it again replaces the existing component.
            /// </summary>
            public void AddComboItems()
            {
                this.ComboItem = new ComboItemComponent();
                this.childComboItemExits = true;
            }
        }

        /// <summary>
        /// Fixed carousel slots. The centered item sits at Y 210, and items enter or leave 520
        /// pixels above it (Y -310) or below it (Y 730). 520 is 26 steps of 20, and all three slots
        /// share X 415, which keeps Update's equality test reachable.
        /// </summary>
        Vector2 centerItemPos = new Vector2(415, 210);
        Vector2 downItemPos = new Vector2(415, 730);
        Vector2 topItemPos = new Vector2(415, -310);

        public string name;
      
        /// <summary>
        /// Direction passed to UpDateWithMenu: Next comes from a right press and Previous from a
        /// left press.
        /// </summary>
        public enum Selection{Next,Previous}
        Selection Select;

        // Timer controlling the activation rate.
        private TimeSpan changeSpan = TimeSpan.FromMilliseconds(1000);
        /// <summary>
        /// Scale for the static page's body text and the high-score text. It is exposed through
        /// ScaleFont.
        /// </summary>
        private float scaleFont = 1.0f;
        
        /// <summary>
        /// Lifecycle: WakeUp sets Starting, Update moves Starting to Active and Ending to Inactive
        /// once the transition finishes, and ProcessInput sets Ending when it leaves for another
        /// screen. Draw does nothing while the screen is Inactive, and ProcessInput reacts only
        /// while it is Active.
        /// </summary>
        public WindowState windowState = WindowState.Inactive;
        public List<MenuItem> itemList = new List<MenuItem>();
        /// <summary>
        /// Index into itemList. Carousel mode changes it the opposite way from the normal mode
        /// (Down lowers it).
        /// </summary>
        public int selectedItem = 0;
        /// <summary>
        /// Default gap between rows in the column. horiZontalOffsetValue is how far, in pixels, the
        /// column slides during a transition.
        /// </summary>
        public int verticalOffsetValue = 35;
        public int horiZontalOffsetValue = 200;

        /// <summary>
        /// How far the current transition has run, from 0 to 1. Update adds the elapsed
        /// milliseconds divided by changeSpan's 1000 ms, so at 16 ms per frame it reaches 1 after
        /// about 63 frames and then resets to 0.
        /// </summary>
        double changeProgress = 0;
        /// <summary>
        /// When false, Update finishes any Starting or Ending transition in a single call.
        /// </summary>
        public  bool ShowTransition = true;
        SpriteFont spriteFont;
        string menuTitle;
        string footerMsg;
        public Texture2D backgroundImage;
        public Texture2D menuTitleTexture;
        /// <summary>
        /// Pulse scale of the selected item. scaleUp sets whether Draw is growing or shrinking it.
        /// </summary>
        public float scale = 1f;
        bool scaleUp=true;
        /// <summary>
        /// Text drawn under the items, but only when isStaticPage is set.
        /// </summary>
        public string BodyText
        {
            get { return bodyText; }
            set { bodyText = value; }
        }

        public float ScaleFont
        {
            get { return scaleFont; }
            set { scaleFont = value; }
        }
      
        // Colors of menu item.
        Color selectedColor;
        /// <summary>
        /// gradedColor marks items that cannot be selected, and baseColor is the default for the
        /// rest. All three colors are copied from the MenuSystem in the constructor and can be
        /// changed later through the properties below.
        /// </summary>
        Color gradedColor;
        Color baseColor;

        /// <summary>
        /// Scratch position that Draw reuses for the footer prompts and the static page text.
        /// </summary>
        Vector2 pos = Vector2.Zero;
        /// <summary>
        /// rectangle is the viewport-sized source area for the background. rect is scratch space
        /// for the button icons.
        /// </summary>
        Rectangle rectangle;
        Rectangle rect;

        MenuSystem parentMenu;
        /// <summary>
        /// previousScreen is where Esc returns to. nextScreen, when set, takes priority over any
        /// item link on Enter.
        /// </summary>
        MenuScreen previousScreen;
        MenuScreen nextScreen;

        /// <summary>
        /// selectionEnabled and backEnabled control whether Draw shows the A and B button prompts.
        /// customMenuEnabled switches navigation and drawing to the three-slot carousel.
        /// </summary>
        public  bool selectionEnabled;
        public bool backEnabled;
        public bool disableMenuItem;
        public bool customMenuEnabled;
        string selectionText;
        Color selectionTextColor;
        Texture2D buttonTexture_A;
        Texture2D buttonTexture_B;
        Texture2D buttonTexture_Start;
        Texture2D buttonTexture_Back;
        SpriteFont font;

        public MenuScreen PreviousScreen
        {
            get { return previousScreen; }
            set { previousScreen = value; }
        }

        /// <summary>
        /// The setter also points the new screen's previousScreen back at this one. Assigning null
        /// throws, because the setter dereferences the value.
        /// </summary>
        public MenuScreen NextScreen
        {
            get { return nextScreen; }
            set { nextScreen = value; nextScreen.previousScreen = this; }
        }       

        /// <summary>
        /// Starting point of the item column in Draw. verticalPosition grows downward item by item.
        /// </summary>
        public int verticalPosition = 260;
        public float horizontalPosition = 300;

        /// <summary>
        /// Filled from GlobalVariablePool when an item linking to the high-score screen is chosen.
        /// Draw reads it only on that screen.
        /// </summary>
        HighScoreData highScoreData;
        /// <summary>
        /// Makes Draw show BodyText below the items.
        /// </summary>
        public bool isStaticPage;
        private string bodyText;
        private string scoreText = string.Empty;
        private Vector2 txtPos;
        /// <summary>
        /// Owned by this screen, created in the constructor and released by Dispose. Draw itself
        /// uses Engine.SpriteBatch.
        /// </summary>
        private SpriteBatch menuSpriteBatch;

        /// <summary>
        /// Stores the caller's settings, copies the parent's colors, and loads the four button
        /// textures and the shared font. It reads Engine.GraphicsDevice, Engine.Content and
        /// Engine.Services, so the engine must be set up before any screen is built.
        /// </summary>
        public MenuScreen(MenuSystem menuSystem, SpriteFont spriteFont,
                     string menuTitle, bool selectionEnable, bool backEnable, string selectionText,
                     Color selectionTextColor, Texture2D backgroundImage)
        {
            parentMenu = menuSystem;
            this.spriteFont = spriteFont;
            this.menuTitle = menuTitle;
            this.selectionEnabled = selectionEnable;
            this.backEnabled = backEnable;
            this.selectionText = selectionText;
            this.selectionTextColor = selectionTextColor;
            this.backgroundImage = backgroundImage;

            // The background source area is sized to the viewport when the screen is built and is
            // not updated if the viewport changes.
            rectangle = new Rectangle(0, 0, Engine.GraphicsDevice.Viewport.Width, Engine.GraphicsDevice.Viewport.Height);
            baseColor = menuSystem.BaseColor;
            selectedColor = menuSystem.SelectedColor;
            gradedColor = menuSystem.GradedColor;
            buttonTexture_A = Engine.Content.Load<Texture2D>("Content/Buttons/A");
            buttonTexture_B = Engine.Content.Load<Texture2D>("Content/Buttons/B");
            buttonTexture_Start = Engine.Content.Load<Texture2D>("Content/Buttons/Start");
            buttonTexture_Back = Engine.Content.Load<Texture2D>("Content/Buttons/Back");
            font = Engine.Services.GetService<FontManager>().GetFont();
            menuSpriteBatch = new SpriteBatch(Engine.GraphicsDevice);

        }

        public Color SelectedColor
        {
            get { return selectedColor; }
            set { selectedColor = value; }
        }

        public Color BaseColor
        {
            get { return baseColor; }
            set { baseColor = value; }
        }
        public Color GradedColor
        {
            get { return gradedColor; }
            set { gradedColor = value; }
        }

        /// <summary>
        /// Each overload matches a MenuItem constructor and appends the item at the end. List order
        /// is therefore both drawing order and navigation order, and duplicates are allowed.
        /// </summary>
        public void AddMenuItem(string itemText, MenuScreen itemLink)
        {
            MenuItem item = new MenuItem(itemText, itemLink);
            itemList.Add(item);
        }
        public void AddMenuItem(string itemText, MenuScreen itemLink,MenuState menuState)
        {
            MenuItem item = new MenuItem(itemText, itemLink,menuState);
            itemList.Add(item);
        }
        public void AddMenuItem(string itemText, MenuScreen itemLink, MenuState menuState,TriggerStates triggerStates)
        {
            MenuItem item = new MenuItem(itemText, itemLink, menuState,triggerStates);
            itemList.Add(item);
        }
        public void AddMenuItem(string itemText, MenuScreen itemLink, MenuState menuState, StateOfGame gameState)
        {
            MenuItem item = new MenuItem(itemText, itemLink, menuState, gameState);
            itemList.Add(item);
        }
        public void AddMenuItem(string itemText, MenuScreen itemLink, MenuState menuState, TriggerStates triggerStates, StateOfGame gameState)
        {
            MenuItem item = new MenuItem(itemText, itemLink, menuState, triggerStates, gameState);
            itemList.Add(item);
        }

        /// <summary>
        /// Resets the selection to the first item and starts the entry transition. In carousel
        /// mode, items 0, 1 and 2 go to the center, bottom and top slots with nextPos equal to
        /// position, so Update sees them at rest. The list must then hold at least three items, or
        /// the indexing throws.
        /// </summary>
        public  void WakeUp()
        {
            if (this.itemList.Count > 0)
            {
                this.selectedItem = 0;
                if (customMenuEnabled)
                {
                    this.itemList[0].nextPos = itemList[0].position = this.centerItemPos;
                    this.itemList[1].nextPos = itemList[1].position = this.downItemPos;
                    this.itemList[2].nextPos = itemList[2].position = this.topItemPos;
                }
            }
            // Set even when the list is empty, so an empty screen still animates in and becomes
            // Active.
            this.windowState = WindowState.Starting;
        }

        /// <summary>
        /// timePassedSinceLastFrame is in milliseconds, since it is divided by
        /// changeSpan.TotalMilliseconds. Nothing happens to the transition while the screen is
        /// Active or Inactive.
        /// </summary>
        public void Update(double timePassedSinceLastFrame)
        {
            if (windowState == WindowState.Starting || windowState == WindowState.Ending)
            {
                if (this.ShowTransition)
                {
                    changeProgress += timePassedSinceLastFrame/ changeSpan.TotalMilliseconds;
                }
                else
                {
                    changeProgress = 1;
                }
            }
            // Example: a progress of 0.98 plus a 32 ms step (0.032) gives 1.012. That switches
            // Starting to Active and resets progress to 0, and the extra 0.012 is dropped.
            if (changeProgress >= 1)
            {
                changeProgress = 0;
                if (windowState == WindowState.Starting)
                    windowState = WindowState.Active;
                else if (windowState == WindowState.Ending)
                    windowState = WindowState.Inactive;
            }
            // Only the item sliding in (selectedItem) and the one sliding out (oldSelection) are
            // animated. Each moves 20 pixels per call whatever the frame time, so the 520-pixel
            // trip takes 26 calls. No animation runs until a press has made oldSelection differ
            // from selectedItem.
            if (customMenuEnabled)
            {
                if(oldSelection!=selectedItem)
                {
                if (itemList[selectedItem].position != itemList[selectedItem].nextPos)
                {
                    if (itemList[selectedItem].isGoinUp)
                {
                    itemList[selectedItem].position.Y -= 20.0f;
                }
                else
                {
                    itemList[selectedItem].position.Y += 20.0f;
                }
                }
                else
                {
                    // The target has been reached exactly, which unlocks the next carousel press
                    // in UpdateMenuUp or UpdateMenuDown.
                    this.itemList[selectedItem].isMoving = false;
                }
                if (itemList[oldSelection].position != itemList[oldSelection].nextPos)
                {
                    if (itemList[oldSelection].isGoinUp)
                    {
                        itemList[oldSelection].position.Y -= 20.0f;
                    }
                    else
                    {
                        itemList[oldSelection].position.Y += 20.0f;
                    }
                }
                else
                {
                    this.itemList[oldSelection].isMoving = false;
                }
                }

            }
        }
        public override string ToString()
        {
            return this.name;
        }

        /// <summary>
        /// Returns the screen that should be active after this frame: this screen to stay, another
        /// screen to switch to, or null when Esc is pressed on the start screen. Nothing happens
        /// unless the parent is not blocking updates and this screen is Active, so presses during a
        /// transition are ignored.
        /// </summary>
        public MenuScreen ProcessInput()
        {

            if (!parentMenu.BlocksUpdate && (windowState == WindowState.Active))
            {
                // On the start screen, Start or Enter moves to nextScreen and sets
                // LockGamePaddevice, and Esc sets TriggerState to GameExit and returns null. Any
                // other trigger keeps this screen.
                if (this == parentMenu.StartScreen)
                {
                    if (Engine.TriggerState == TriggerStates.StartReleased || Engine.TriggerState==TriggerStates.EnterReleased)
                    {
                        Engine.LockGamePaddevice = true;
                        return nextScreen;
                    }
                    else if(Engine.TriggerState==TriggerStates.EscReleased)
                    {
                        Engine.TriggerState = TriggerStates.GameExit;
                        return null;
                    }
                }
                else
                {
                    // After moving, TriggerJob is set to Off, so checks later in this call that
                    // need TriggerJob.On cannot also act. The selection sound is played inside
                    // UpdateMenuDown and UpdateMenuUp.
                    if (Engine.TriggerState == TriggerStates.DownReleased)
                    {
                        UpdateMenuDown();
                        Engine.TriggerJob=TriggerJob.Off;
                    }
                    if (Engine.TriggerState == TriggerStates.UpReleased)
                    {
                        UpdateMenuUp();
                        Engine.TriggerJob = TriggerJob.Off;
                    }
                    // Enter acts only when the list has items and the selected item is not locked.
                    // If nextScreen is set, it wins over the item's own link.
                    if ((Engine.TriggerState == TriggerStates.EnterReleased) && Engine.TriggerJob == TriggerJob.On 
                        && itemList.Count > 0 && !itemList[selectedItem].isLocked)
                    {
                        if(nextScreen!=null)
                        {
                            return nextScreen;
                        }
                        if (itemList.Count > 0)
                        {
                            // On the screen at the parent's gameProfileScreenIndex, the chosen
                            // item's text becomes the player name.
                            if (parentMenu.MenuScreens.IndexOf(this) == parentMenu.gameProfileScreenIndex)
                            {
                                parentMenu.PlayerName = itemList[selectedItem].itemText;
                            }

                            // Each of the item's three states is written only when it is not None.
                            // NewGame also sets LevelManager.StartLevelIndex to 1 before the
                            // parent's MenuState is updated.
                            if (itemList[selectedItem].gameState != StateOfGame.None)
                                Engine.StateOfGame = itemList[selectedItem].gameState;
                            if (itemList[selectedItem].menuState != MenuState.None)
                            {
                                if (itemList[selectedItem].menuState == MenuState.NewGame)
                                {
                                    LevelManager.StartLevelIndex = 1;
                                }
                                parentMenu.MenuState = itemList[selectedItem].menuState;
                            }
                            if (itemList[selectedItem].triggerStates != TriggerStates.None)
                            {
                                Engine.TriggerState = itemList[selectedItem].triggerStates;
                            }
                            Engine.TriggerJob = TriggerJob.Off;
                            // If the link differs from the parent's active screen, this screen
                            // starts its exit transition. Otherwise the parent's MenuState, which
                            // may just have been set from the item, goes back to
                            // MenuState.MenuState, except when it is SaveProfile or TrailMode.
                            if (parentMenu.ActiveScreen != itemList[selectedItem].itemLink)
                            {
                                windowState = WindowState.Ending;
                            }                           

                            else if (parentMenu.MenuState != MenuState.SaveProfile && parentMenu.MenuState != MenuState.TrailMode)
                            {
                                
                                parentMenu.MenuState = MenuState.MenuState;
                            }

                            // Gives the target a back link for Esc. This is skipped when the link
                            // is null, this screen itself, or the parent's first screen, so the
                            // root screen's own previousScreen is never overwritten.
                            if (itemList[selectedItem].itemLink != null && itemList[selectedItem].itemLink != this &&
                                itemList[selectedItem].itemLink!=parentMenu.MenuScreens[0])
                            {                          
                                itemList[selectedItem].itemLink.previousScreen = this;
                            }

                            // High-score data is fetched again each time the high-score screen is
                            // entered, so Draw shows the pool's current values.
                            if (itemList[selectedItem].itemLink != null && itemList[selectedItem].itemLink == parentMenu.HighScoreScreen)
                            {                                
                                parentMenu.HighScoreScreen.highScoreData=(HighScoreData)GlobalVariablePool.GetValue("HighScoreData");
                            }

                            // The link may be null. The caller receives it as it is.
                            return itemList[selectedItem].itemLink;

                        }
                    }
                    // Left and right presses on an item with a combo step its value through
                    // UpDateWithMenu. They require TriggerJob.On, like Enter and Esc.
                    if (itemList.Count > 0)
                    {
                        if (itemList[selectedItem].childComboItemExits)
                        {
                            if (Engine.TriggerState == TriggerStates.LeftReleased && Engine.TriggerJob == TriggerJob.On)
                            {
                                Select = Selection.Previous;
                                UpDateWithMenu(itemList[selectedItem],Select);
                            }
                            else if (Engine.TriggerState == TriggerStates.RightReleased && Engine.TriggerJob == TriggerJob.On)
                            {
                                Select = Selection.Next;
                                UpDateWithMenu(itemList[selectedItem],Select);
                            }
                        }
                    }

                    // Esc goes back when a previous screen exists, and going back to the start
                    // screen clears LockGamePaddevice again. Without a previous screen, Esc
                    // reaches the final return of this screen. Any non-Esc trigger returns this
                    // screen from the else branch.
                    if ((Engine.TriggerState == TriggerStates.EscReleased) && Engine.TriggerJob == TriggerJob.On)
                    {
                        if (previousScreen != null)
                        {
                            if (previousScreen == parentMenu.StartScreen)
                            {
                                Engine.LockGamePaddevice = false;
                            }
                            return previousScreen;
                        }
                    }
                    else
                        return this;
                }
            }
            return this;
        }

        /// <summary>
        /// Moves the combo selection one step and applies the new value to the setting named by the
        /// item's menuState. previousValue and currentValue start at different values (1 and 2), so
        /// the selection sound plays by default. Branches that hit a limit set both to 1.0 so no
        /// sound plays for a step that changed nothing.
        /// </summary>
        private void UpDateWithMenu(MenuItem item, Selection selection)
        {          
            previousValue = 1.0f;
            currentValue = 2.0f;
            if (selection == Selection.Next)
            {                
                item.ComboItem.SelectNext();
            }
            else
            {                
                item.ComboItem.SelectPrevious();
            }


            // Index of the new choice. Music, vibration and hints treat index 0 as on. InvertY
            // treats any nonzero index as inverted, and AudioEffectOnOff casts the index straight
            // to SoundStatus.
            int selectedItemNo = item.ComboItem.comboItems.IndexOf(item.ComboItem.SelectedComboItem);

            switch (item.menuState)
            {
                case MenuState.None:
                    break;
                case MenuState.BackGroundMusicOnOff:
                    // Index 0 unmutes and resumes the music; any other index mutes and pauses it.
                    MediaPlayer.IsMuted = selectedItemNo == 0 ? false : true;
                    if (MediaPlayer.IsMuted)
                    {
                        MediaPlayer.Pause();
                    }
                    else
                    {
                        MediaPlayer.Resume();
                    }
                    break;
                // Volume sliders always work on comboItems[0]. A text slider is a run of '|'
                // characters inserted at index 1. It grows while its length is under 13 and
                // shrinks while it is over 3, giving at most ten steps of 0.1. A textured slider
                // instead turns a dial by 0.1 per step until the rotation reaches ±1, moving the
                // volume by 0.05.
                case MenuState.BackGroundMusicVolume:
                    if (selection == Selection.Next)
                    {
                        if (item.ComboItem.comboItems[0].texture == null)
                        {
                            if (item.ComboItem.comboItems[0].itemText.Length < 13)
                            {
                                item.ComboItem.comboItems[0].itemText = item.ComboItem.comboItems[0].itemText.Insert(1, "|");
                                if (MediaPlayer.Volume <= 1.0f)
                                {
                                    MediaPlayer.Volume += 0.1f;
                                }
                            }
                            else
                            {
                                // The bar is already full, so both values are set equal and the
                                // step plays no sound.
                                previousValue = currentValue = 1.0f;
                            }
                        }
                        else
                        {
                            if (item.ComboItem.comboItems[0].rotation < 1.0f)
                            {
                                if (MediaPlayer.Volume <= 1.0f)
                                {
                                    MediaPlayer.Volume += 0.05f;
                                    item.ComboItem.comboItems[0].rotation += 0.1f;
                                }
                                else
                                {
                                    previousValue = currentValue = 1.0f;
                                }
                            }
                            else
                            {
                                previousValue = currentValue = 1.0f;
                            }
                        }
                    }
                    else
                    {
                        if (item.ComboItem.comboItems[0].texture == null)
                        {
                            if (item.ComboItem.comboItems[0].itemText.Length > 3)
                            {
                                item.ComboItem.comboItems[0].itemText = item.ComboItem.comboItems[0].itemText.Remove(1, 1);
                                if (MediaPlayer.Volume > 0.0f)
                                {
                                    MediaPlayer.Volume -= 0.1f;
                                }
                            }
                            else
                            {
                                previousValue = currentValue = 1.0f;
                            }
                        }
                        else
                        {
                            if (item.ComboItem.comboItems[0].rotation > (-1.0f))
                            {
                                if (MediaPlayer.Volume > 0.0f)
                                {
                                    MediaPlayer.Volume -= 0.05f;
                                    item.ComboItem.comboItems[0].rotation -= 0.1f;
                                }
                                else
                                {
                                    previousValue = currentValue = 1.0f;
                                }
                            }
                            else
                            {
                                previousValue = currentValue = 1.0f;
                            }
                        }
                    }
                    break;
                // The combo's order must match SoundStatus, because its index is cast directly to
                // that enum.
                case MenuState.AudioEffectOnOff:
                    Engine.GameSound.SoundState = (SoundStatus)selectedItemNo;
                    break;
                // Engine.GameSound.Volume is clamped to 0–3 on every step, and the text bar grows
                // to length 12. In the textured form, previousValue and currentValue hold the real
                // volume before and after the step, so the dial turns by 0.05 and the sound plays
                // only when the clamp let the volume change.
                case MenuState.AudioEffectVolume:

                    if (selection == Selection.Next)
                    {
                        if (item.ComboItem.comboItems[0].texture == null)
                        {
                            if (item.ComboItem.comboItems[0].itemText.Length < 12)
                            {
                                item.ComboItem.comboItems[0].itemText = item.ComboItem.comboItems[0].itemText.Insert(1, "|");
                                Engine.GameSound.Volume = MathHelper.Clamp(Engine.GameSound.Volume + 0.1f, 0.0f, 3.00f);
                            }
                            else
                            {
                                previousValue = currentValue = 1.0f;
                            }
                        }
                        else
                        {
                            if (item.ComboItem.comboItems[0].rotation < 1.0f)
                            {
                                previousValue = Engine.GameSound.Volume;
                                Engine.GameSound.Volume = MathHelper.Clamp(Engine.GameSound.Volume + 0.1f, 0.0f, 3.00f);
                                currentValue = Engine.GameSound.Volume;
                                if (previousValue != currentValue)
                                {
                                    item.ComboItem.comboItems[0].rotation += 0.05f;
                                }

                            }
                            else
                            {
                                previousValue = currentValue = 1.0f;
                            }
                        }
                    }
                    else
                    {
                        if (item.ComboItem.comboItems[0].texture == null)
                        {
                            if (item.ComboItem.comboItems[0].itemText.Length > 3)
                            {
                                item.ComboItem.comboItems[0].itemText = item.ComboItem.comboItems[0].itemText.Remove(1, 1);
                                Engine.GameSound.Volume = MathHelper.Clamp(Engine.GameSound.Volume - 0.1f, 0.0f, 3.00f);
                            }
                        }
                        else
                        {
                            if (item.ComboItem.comboItems[0].rotation > (-1.0f))
                            {
                                previousValue = Engine.GameSound.Volume;
                                Engine.GameSound.Volume = MathHelper.Clamp(Engine.GameSound.Volume - 0.1f, 0.0f, 3.00f);
                                currentValue = Engine.GameSound.Volume;
                                if (previousValue != currentValue)
                                {
                                    item.ComboItem.comboItems[0].rotation -= 0.05f;
                                }
                            }
                        }
                    }
                    break;
                // Aim sensitivity is clamped to 0.40–3.00. Example, textured form: at 2.95, Next
                // gives Clamp(3.05) = 3.0, which is a change, so the dial turns 0.075. Another
                // Next gives 3.0 again, so both values become 1.0 and no sound plays.
                case MenuState.AimSensitivity:
                    if (selection == Selection.Next)
                    {
                        if (item.ComboItem.comboItems[0].texture == null)
                        {
                            if (item.ComboItem.comboItems[0].itemText.Length < 12)
                            {
                                item.ComboItem.comboItems[0].itemText = item.ComboItem.comboItems[0].itemText.Insert(1, "|");
                                Engine.AimSensitivity = MathHelper.Clamp(Engine.AimSensitivity + 0.1f, 0.40f, 3.00f);
                            }
                            else
                            {
                                previousValue = currentValue = 1.0f;
                            }
                        }
                        else
                        {
                            previousValue = Engine.AimSensitivity;
                            Engine.AimSensitivity = MathHelper.Clamp(Engine.AimSensitivity + 0.1f, 0.40f, 3.00f);
                            currentValue = Engine.AimSensitivity;
                            if (previousValue != currentValue)
                            {
                                item.ComboItem.comboItems[0].rotation += 0.075f;
                            }
                            else
                            {
                                previousValue = currentValue = 1.0f;
                            }
                        }
                    }
                    else
                    {
                        if (item.ComboItem.comboItems[0].texture == null)
                        {
                            if (item.ComboItem.comboItems[0].itemText.Length > 3)
                            {
                                item.ComboItem.comboItems[0].itemText = item.ComboItem.comboItems[0].itemText.Remove(1, 1);
                                Engine.AimSensitivity = MathHelper.Clamp(Engine.AimSensitivity - 0.1f, 0.40f, 3.00f);

                            }
                        }
                        else
                        {
                            previousValue = Engine.AimSensitivity;
                            Engine.AimSensitivity = MathHelper.Clamp(Engine.AimSensitivity - 0.1f, 0.40f, 3.00f);
                            currentValue = Engine.AimSensitivity;
                            if (previousValue != currentValue)
                            {
                                item.ComboItem.comboItems[0].rotation -= 0.075f;
                            }
                            else
                            {
                                previousValue = currentValue = 1.0f;
                            }
                        }
                    }

                    break;
                // Vibration has only a text slider and is clamped to 0.10–0.50 in steps of 0.05.
                // From 0.10, eight Next steps reach 0.50. After that, steps still lengthen the bar
                // up to length 12 while the value stays at 0.50.
                case MenuState.VibrationRate:

                    if (selection == Selection.Next)
                    {
                        if (item.ComboItem.comboItems[0].itemText.Length < 12)
                        {
                            item.ComboItem.comboItems[0].itemText = item.ComboItem.comboItems[0].itemText.Insert(1, "|");
                            Engine.Vibration = MathHelper.Clamp(Engine.Vibration + 0.05f, 0.10f, 0.50f);
                        }
                    }
                    else
                    {
                        if (item.ComboItem.comboItems[0].itemText.Length > 3)
                        {
                            item.ComboItem.comboItems[0].itemText = item.ComboItem.comboItems[0].itemText.Remove(1, 1);
                            Engine.Vibration = MathHelper.Clamp(Engine.Vibration - 0.05f, 0.10f, 0.50f);
                        }
                    }
                    break;
                case MenuState.VibrationOnOff:
                    // Index 0 turns vibration on. The same rule holds for the hint system below.
                    Engine.VibrationOn = !Convert.ToBoolean(selectedItemNo);
                    break;
                case MenuState.HintSystemOnOff:
                    Engine.HintEnabled = !Convert.ToBoolean(selectedItemNo);
                    break; 
                case MenuState.InvertY:
                    Engine.InvertY = Convert.ToBoolean(selectedItemNo);
                    break;
            }
            // The sound plays only if the parent names a selection sound.
            if (previousValue != currentValue)
            {
                if (parentMenu.SelectionSound != string.Empty)
                {
                    Engine.GameSound.SoundName = parentMenu.SelectionSound;
                    Engine.GameSound.PlaySound();
                }
            }

            // If this item is the parent's DifficultyInfoItem, the combo index is cast to
            // DifficultyLevel, so the combo choices must be in that enum's order.
            if (parentMenu.DifficultyInfoItem == item && parentMenu.DifficultyInfoItem != null)
            {
                LevelManager.Difficulty = (DifficultyLevel)selectedItemNo;
            }
        }


        /// <summary>
        /// Normal mode: moves to the next selectable item, wrapping from the last to 0 and skipping
        /// items whose isSelectable is false. At least one item must be selectable, or the search
        /// loop never ends. Example: with 4 items, selected 3 and item 0 not selectable, 3+1 wraps
        /// to 0, which is skipped, so the selection lands on 1.
        /// </summary>
        public void UpdateMenuDown()
        {
            int length = itemList.Count;
            prevSelection = selectedItem;
            if (length > 0)
            {

                if (!customMenuEnabled)
                {
                    selectedItem += 1;
                    if (selectedItem >= length)
                    {
                        selectedItem = 0;
                    }
                    while (!itemList[selectedItem].isSelectable)
                    {
                        selectedItem += 1;
                        if (selectedItem >= length)
                        {
                            selectedItem = 0;
                        }
                    }
                }
                else
                {
                    // Carousel mode: Down moves to the previous index, wrapping to the last. The
                    // old item slides from the center to the bottom slot while the new one jumps
                    // to the top slot and slides down to the center. The press is ignored while
                    // the current item is still moving.
                    if(!itemList[selectedItem].isMoving)
                    {
                        oldSelection = selectedItem;
                        selectedItem -= 1;
                    
                        if (selectedItem<0)
                        {
                            selectedItem = length - 1;
                        }

                    this.itemList[oldSelection].nextPos = downItemPos;                
                    this.itemList[oldSelection].isGoinUp = false;

                    this.itemList[selectedItem].position = topItemPos ;
                    this.itemList[selectedItem].nextPos = centerItemPos;
                    this.itemList[selectedItem].isGoinUp = false;
                    this.itemList[oldSelection].isMoving = true;
                    this.itemList[selectedItem].isMoving = true;

                    }
                }

                // Down plays the sound whenever the list has items, even if the selection did not
                // change. Up compares prevSelection first.
                if (parentMenu.SelectionSound != string.Empty)
                {
                    Engine.GameSound.SoundName = parentMenu.SelectionSound;
                    Engine.GameSound.PlaySound();
                }
            }
        }
        /// <summary>
        /// Mirror of UpdateMenuDown. In normal mode it moves backward and skips items that cannot
        /// be selected. In carousel mode it moves to the next index; the old item rises to the top
        /// slot and the new one rises from the bottom slot to the center.
        /// </summary>
        public void UpdateMenuUp()
        {           
            int length = itemList.Count;
            prevSelection = selectedItem;
            if (length > 0)
            {
                if (!customMenuEnabled)
                {
                    selectedItem -= 1;


                    if (selectedItem < 0)
                    {
                        selectedItem = length - 1;
                    }
                    while (!itemList[selectedItem].isSelectable)
                    {
                        selectedItem -= 1;
                        if (selectedItem < 0)
                        {
                            selectedItem = length - 1;
                        }
                    }

                }
                else
                {
                    if (!itemList[selectedItem].isMoving)
                    {
                        oldSelection = selectedItem;
                        selectedItem += 1;
                        if (selectedItem >= length)
                        {
                            selectedItem = 0;
                        }                    


                    this.itemList[oldSelection].nextPos = topItemPos;
                    this.itemList[oldSelection].isGoinUp = true;
                    
                    this.itemList[selectedItem].position = downItemPos ;
                    this.itemList[selectedItem].nextPos = centerItemPos;
                    this.itemList[selectedItem].isGoinUp = true;
                    this.itemList[oldSelection].isMoving = true;
                    this.itemList[selectedItem].isMoving = true;

                    }
                }

                // The sound plays only when the selection actually changed, so a carousel press
                // ignored during movement stays silent.
                if(this.prevSelection!=this.selectedItem)
                if (parentMenu.SelectionSound != string.Empty)
                {
                    Engine.GameSound.SoundName = parentMenu.SelectionSound;
                    Engine.GameSound.PlaySound();
                }
            }
        }

        /// <summary>
        /// Sum of one high-score row's three round counts, worked out in Draw. Rows whose sum is 0
        /// are not drawn.
        /// </summary>
        public int totalNoofRounds;
        private float volume;
        private bool playComboSelectionSound;
        /// <summary>
        /// Set by UpDateWithMenu. When they differ, the selection sound plays.
        /// </summary>
        private float previousValue, currentValue;
        private int prevSelection;
        /// <summary>
        /// prevSelection is the selection before the last Up or Down press. oldSelection is the
        /// carousel item currently sliding out.
        /// </summary>
        private int oldSelection;
        private Texture2D currentMedalTexture;
        /// <summary>
        /// Draws into Engine.SpriteBatch, so it must run between that batch's Begin and End. The
        /// pulse of the selected item advances once per call, so its speed depends on the frame
        /// rate.
        /// </summary>
        public void Draw()
        {

            if (windowState == WindowState.Inactive) return;

            // Eases the linear progress. For example, 0.25 becomes 3·0.25² − 2·0.25³ = 0.15625,
            // and 0.5 stays 0.5.
            float time = MathHelper.SmoothStep(0, 1, (float)changeProgress);
            int verticalOffset = this.verticalPosition;
            float horizontalOffset = this.horizontalPosition;
            float progress;
            float alpha;
            Color colorModulation;
            // Starting slides the column in from up to 200 pixels on the left and fades in the
            // background through colorModulation. Ending slides it out to the right. The variable
            // alpha is passed as the layerDepth argument of the draw calls.
            switch (windowState)
            {
                case WindowState.Starting:
                    horizontalOffset -= horiZontalOffsetValue * (1f - time);
                    progress = time;
                    colorModulation = new Color(new Vector4(1f, 1f, 1f, progress));
                    alpha = 0.50f;
                    break;
                case WindowState.Ending:
                    horizontalOffset += horiZontalOffsetValue * time;
                    progress = 1 - time;
                    colorModulation = Color.White;
                    alpha = 1.0f;
                    break;
                default:
                    progress = 1;
                    colorModulation = Color.White;
                    alpha = 1.0f;
                    break;
            }
            Color color = new Color(new Vector4(1f, 1f, 1f, progress));
            // The background is drawn from the top-left corner using the viewport-sized source
            // area from the constructor.
            Engine.SpriteBatch.Draw(this.backgroundImage, new Vector2(0, 0), this.rectangle, colorModulation, 0, new Vector2(0, 0), 1.0f, SpriteEffects.None, alpha);
            // A title texture replaces the text title when one is set. Both follow
            // horizontalOffset, so they slide with the transition.
            if (menuTitleTexture == null)
            {
                Engine.SpriteBatch.DrawString(spriteFont, menuTitle, new Vector2(horizontalOffset + 75, 60), Color.Maroon, 0, Vector2.Zero, 1.5f, SpriteEffects.None, 0);
            }
            else
            {
                Engine.SpriteBatch.Draw(menuTitleTexture, new Vector2(horizontalOffset - 25, 75), null, Color.White, 0, new Vector2(0, 0), 1.0f, SpriteEffects.None, 0);
            }
            // Footer prompts appear only while the screen is Active. The A icon sits at half the
            // viewport width plus 75 and its text at plus 130. The B icon sits at plus 325 and
            // "Back" at plus 380, all about 100 pixels above the bottom.
            if ((windowState == WindowState.Active))
            {

                if (selectionEnabled)
                {
                    if (buttonTexture_A != null)
                    {
                        rect.X = Engine.GraphicsDevice.Viewport.Width / 2 + 75;
                        rect.Y = Engine.GraphicsDevice.Viewport.Height - 100;
                        rect.Width = 40;
                        rect.Height = 40;

                        Engine.SpriteBatch.Draw(buttonTexture_A, rect, Color.White);
                    }
                    pos.X = Engine.GraphicsDevice.Viewport.Width / 2 + 130;
                    pos.Y = Engine.GraphicsDevice.Viewport.Height - 95;
                    Engine.SpriteBatch.DrawString(spriteFont, selectionText, pos, selectionTextColor);
                }
                if (backEnabled)
                {
                    if (buttonTexture_B != null)
                    {
                        rect.X = Engine.GraphicsDevice.Viewport.Width / 2 + 325;
                        rect.Y = Engine.GraphicsDevice.Viewport.Height - 100;
                        rect.Width = 40;
                        rect.Height = 40;

                        Engine.SpriteBatch.Draw(buttonTexture_B, rect, Color.White);
                    }

                    pos.X = Engine.GraphicsDevice.Viewport.Width / 2 + 380;
                    pos.Y = Engine.GraphicsDevice.Viewport.Height - 95;
                    Engine.SpriteBatch.DrawString(spriteFont, "Back", pos, selectionTextColor);
                }
            }

            for (int i = 0; i < itemList.Count; i++)
            {

                // An item whose position is exactly Vector2.Zero is placed in the running column
                // and slides with the transition. Any other position is absolute.
                Vector2 pos = itemList[i].position == Vector2.Zero ? 
                    new Vector2(horizontalOffset, verticalOffset) : itemList[i].position;

                // Selected color takes priority over graded color, so a selected item is never
                // drawn graded.
                Color itemColor = baseColor;
                if (i == selectedItem)
                {
                     itemColor = selectedColor;
                }
                else
                {
                    if (!itemList[i].isSelectable)
                    {
                        itemColor = gradedColor;
                    }
                }

                // With blinking on, scale moves between about 1.00 and 1.10 by 0.006 per call,
                // about 17 calls in each direction. With blinking off, it stays at 1.05.
                if (i == selectedItem)
                {
                    if (parentMenu.blinkingEnabled)
                    {
                        if (scaleUp)
                        {
                            scale += 0.006f;
                            if (scale >= 1.10f)
                            {
                                scaleUp = false;
                            }
                        }
                        else
                        {
                            scale -= 0.006f;
                            if (scale <= 1.00f)
                            {
                                scaleUp = true;
                            }
                        }
                    }
                    else
                    {
                        scale = 1.05f;
                    }
                    if (itemList[i].texture != null)
                    {
                        // In carousel mode the texture is drawn at the item's own animated
                        // position.
                        if (!customMenuEnabled)
                        {
                            Engine.SpriteBatch.Draw(itemList[i].texture,
                                pos,
                                null, itemColor, itemList[i].rotation,
                                new Vector2(0, 0), scale, SpriteEffects.None, alpha);
                        }
                        else
                        {
                            Engine.SpriteBatch.Draw(itemList[i].texture,
                               itemList[i].position,
                               null, itemColor, itemList[i].rotation,
                               new Vector2(0, 0), scale, SpriteEffects.None, alpha);
                        }

                    }
                    // The parent's selection marker is drawn 40 pixels left of and 2 pixels below
                    // the selected item.
                    if (parentMenu.selectionTexture != null)
                        Engine.SpriteBatch.Draw(parentMenu.selectionTexture, new Vector2(pos.X - 40, pos.Y + 2), null, Color.White, 0, new Vector2(0, 0), 1.0f, SpriteEffects.None, alpha);
                    if (itemList[i].texture == null)
                    {
                        Engine.SpriteBatch.DrawString(spriteFont, itemList[i].itemText, pos, itemColor, itemList[i].rotation, new Vector2(0, 0), scale, SpriteEffects.None, 0);
                    }

                    // The lock overlay uses the item's stored position, which matches pos only
                    // when that position is not zero.
                    if (itemList[i].isLocked)
                    {
                        if (itemList[i].lockTex != null)
                        {
                            
                            Engine.SpriteBatch.Draw(itemList[i].lockTex,
                               itemList[i].position,
                               null, itemColor, itemList[i].rotation,
                               new Vector2(0, 0), scale, SpriteEffects.None, alpha);

                        }
                    }
                }
                else
                {
                    // Items that are not selected are drawn at scale 1 with no pulse. Textured
                    // ones use an origin of (1,1).
                    if (itemList[i].texture != null)
                    {
                        Engine.SpriteBatch.Draw(itemList[i].texture,
                            pos,
                            null, itemColor, itemList[i].rotation,
                            new Vector2(1, 1), 1.0f, SpriteEffects.None, alpha);
                    }
                    else
                    {
                        Engine.SpriteBatch.DrawString(spriteFont, itemList[i].itemText, pos, itemColor, itemList[i].rotation, new Vector2(0, 0), 1.0f, SpriteEffects.None, 0);
                    }
                }

                // The column moves down for every item, including items placed absolutely or shown
                // in carousel mode.
                if (itemList[i].verticalOffSet != 0)
                {
                    verticalOffset += itemList[i].verticalOffSet;
                }
                else
                {
                    verticalOffset += this.verticalOffsetValue;
                }
                // A text value is placed 25 pixels right of the item text's measured width. A
                // textured value uses the combo's own offsets plus 25. Back textures and textured
                // values are centered on comboPos by using half their size as the origin. Only the
                // selected item's text value uses the pulse scale.
                if (itemList[i].childComboItemExits)
                {
                    Vector2 comboPos;
                    if (itemList[i].ComboItem.SelectedComboItem.texture == null)
                    {
                        comboPos = pos + new Vector2(spriteFont.MeasureString(itemList[i].itemText).X, 0);
                        comboPos += new Vector2(25.0f, 0.0f);
                    }
                    else
                    {
                        comboPos = pos + new Vector2(itemList[i].ComboItem.horizontalOffset, itemList[i].ComboItem.verticalOffset);
                        comboPos += new Vector2(25.0f, 0.0f);
                    }

                    if (itemList[i].ComboItem.backTexture != null)
                    {
                        Engine.SpriteBatch.Draw(itemList[i].ComboItem.backTexture,
                            comboPos,
                            null, itemColor, 0.0f, 
                            new Vector2(itemList[i].ComboItem.backTexture.Width / 2, itemList[i].ComboItem.backTexture.Height / 2),
                          scale, SpriteEffects.None, alpha);
                    }
                    if (i == selectedItem)
                    {
                        if (itemList[i].ComboItem.SelectedComboItem.texture != null)
                        {
                            Engine.SpriteBatch.Draw(itemList[i].ComboItem.SelectedComboItem.texture,
                                comboPos,
                                null, itemColor, itemList[i].ComboItem.SelectedComboItem.rotation,
                                new Vector2(itemList[i].ComboItem.SelectedComboItem.texture.Width / 2, itemList[i].ComboItem.SelectedComboItem.texture.Height / 2),
                                scale, SpriteEffects.None, alpha);
                        }
                        else
                        {
                            Engine.SpriteBatch.DrawString(spriteFont, itemList[i].ComboItem.SelectedComboItem.itemText, comboPos, itemColor, 0, new Vector2(0, 0), this.scale, SpriteEffects.None, 0);
                        }
                    }
                    else
                    {
                        if (itemList[i].ComboItem.SelectedComboItem.texture != null)
                        {
                            Engine.SpriteBatch.Draw(itemList[i].ComboItem.SelectedComboItem.texture,
                                comboPos,
                                null, itemColor, itemList[i].ComboItem.SelectedComboItem.rotation,
                                new Vector2(itemList[i].ComboItem.SelectedComboItem.texture.Width / 2, itemList[i].ComboItem.SelectedComboItem.texture.Height / 2),
                                scale, SpriteEffects.None, alpha);

                        }
                        else
                        {
                            Engine.SpriteBatch.DrawString(spriteFont, itemList[i].ComboItem.SelectedComboItem.itemText, comboPos, itemColor, 0, new Vector2(0, 0), 1.0f, SpriteEffects.None, 0);
                        }
                    }
                }
            }

            // Body text goes 40 pixels above the column's next free row, scaled by ScaleFont and
            // drawn in white.
            if (isStaticPage)
            {
                pos = new Vector2(horizontalOffset, verticalOffset);
                if (bodyText != null)
                {
                    pos.Y = verticalOffset - 40;
                    Engine.SpriteBatch.DrawString(spriteFont, bodyText, pos, Color.White, 0, new Vector2(0, 0), scaleFont, SpriteEffects.None, 0);
                }
                pos.X = horizontalOffset + 80;
            }
            // highScoreData must have been loaded before this screen draws. ProcessInput loads it
            // when an item linking here is chosen. Headers use fixed coordinates and do not slide
            // with the transition.
            if (this == parentMenu.HighScoreScreen)
            {
                Vector2 pos = new Vector2(horizontalOffset, verticalOffset - 10);
                if (highScoreData.Count != 0)
                {
                    pos.Y = 100;
                    pos.X = 100;
                    Engine.SpriteBatch.DrawString(spriteFont,"", pos, Color.White, 0, new Vector2(0, 0), this.scaleFont*1.25f, SpriteEffects.None, 0);
                    pos.Y = 150;
                    pos.X = 500;
                    Engine.SpriteBatch.DrawString(spriteFont, "Round Reached", pos, Color.White, 0, new Vector2(0, 0), this.scaleFont * 1.0f, SpriteEffects.None, 0);
                    pos.Y = 200;
                    pos.X = 350;
                    Engine.SpriteBatch.DrawString(spriteFont, "    Mission    |    Deliverence  |  Weeekend Fun  ", pos, Color.White, 0, new Vector2(0, 0), this.scaleFont * 0.85f, SpriteEffects.None, 0);
                    pos.Y = 250;
                    pos.X = 100;
                    pos.Y = 150;
                    pos.X = 900;
                    Engine.SpriteBatch.DrawString(spriteFont, "Prestige points", pos, Color.White, 0, new Vector2(0, 0), this.scaleFont, SpriteEffects.None, 0);
                    pos.Y = 250;
                    pos.X = 100;
                    // Only entries with index below 6 are considered, and entries with a null name
                    // or zero total rounds are skipped without taking up a row. Columns sit at X
                    // 100 (name), 400 (easy), 600 (medium), 750 (difficult) and 950 (level), with
                    // rows 50 pixels apart starting at Y 250.
                    for (int i = 0; i < highScoreData.Count; i++)
                    {
                        if (highScoreData.PlayerName[i] != null && i < 6)
                        {
                            totalNoofRounds = highScoreData.Easy[i] + highScoreData.Medium[i] + highScoreData.Difficult[i];
                            if (totalNoofRounds > 0)
                            {
                                Engine.SpriteBatch.DrawString(spriteFont, highScoreData.PlayerName[i], pos, Color.White, 0, new Vector2(0, 0), this.scaleFont, SpriteEffects.None, 0);
                                pos.X = pos.X + 300;
                                scoreText = highScoreData.Easy[i].ToString();
                                Engine.SpriteBatch.DrawString(spriteFont, scoreText, pos, Color.White, 0, new Vector2(0, 0), this.scaleFont * 1f, SpriteEffects.None, 0);
                                pos.X = pos.X + 200;
                                scoreText = highScoreData.Medium[i].ToString();
                                Engine.SpriteBatch.DrawString(spriteFont, scoreText, pos, Color.White, 0, new Vector2(0, 0), this.scaleFont * 1f, SpriteEffects.None, 0);
                                pos.X = pos.X + 150;
                                scoreText = highScoreData.Difficult[i].ToString();
                                Engine.SpriteBatch.DrawString(spriteFont, scoreText, pos, Color.White, 0, new Vector2(0, 0), this.scaleFont * 1f, SpriteEffects.None, 0);
                                pos.X = pos.X + 200;
                                scoreText = highScoreData.Level[i].ToString();
                                Engine.SpriteBatch.DrawString(spriteFont, highScoreData.Level[i].ToString(), pos, Color.White, 0, new Vector2(0, 0), this.scaleFont, SpriteEffects.None, 0);
                                pos.Y = pos.Y + 50;
                                pos.X = 100;
                            }                            
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the SpriteBatch created in the constructor is released here. Loaded textures and
        /// fonts are not disposed by this method.
        /// </summary>
        public void Dispose()
        {
            if (menuSpriteBatch != null)
            {
                menuSpriteBatch.Dispose();
            }
        }
    }
}
