/*
 * Builds the engine services and the menu tree that the rest of Game1 relies on, and lets gamepad
 * rumble die away. LoadEngine has to run first, because it sets up Engine, and every loader here
 * reads Engine.Content and Engine.Services. It also creates the camera, the input devices, the
 * fonts and two timers. LoadLevelManager then creates levelManager, the first level and the menu
 * and shop textures. LoadMenu uses both to add thirteen menu screens, link them through their
 * items and choose the start, pause and high-score screens. LoadEffect wraps a model in a dynamic
 * scene object and submits it, and the two vibration methods push motor strengths to the gamepad
 * held in Engine.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ValdaLor;
using Microsoft.Xna.Framework.Media;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
namespace CityCondemend
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Game
    {
        #region Game One Functions

        /// <summary>
        /// Wraps the model in a new SceneObject, marks it Dynamic, copies world into its World and
        /// submits it to the scene's object manager. sceneObject is passed by ref, so the caller's
        /// field (for example weapon.sceneObject) ends up holding the new object, and whatever it
        /// held before is replaced. world is only read. Matrix is a struct, so the scene object
        /// keeps the matrix as it was at this call. Changing body.Position afterwards does not by
        /// itself move the submitted object, so callers build World first.
        /// </summary>
        private void LoadEffect(Model model, ref Matrix world, ref SceneObject sceneObject)
        {
            sceneObject = new SceneObject(model);
            // Marked Dynamic, unlike the city meshes that LoadContent submits through
            // SubmitStaticSceneObject.
            sceneObject.ObjectType = ObjectType.Dynamic;
            sceneObject.World = world;
            sceneInterface.ObjectManager.Submit(sceneObject);
        }

        /// <summary>
        /// Handles VibrationChanged, which LoadContent subscribes. It forwards the leftVibration
        /// and rightVibration fields to the gamepad held in Engine.GamePadDevice, and when both are
        /// zero it sends (0, 0).
        /// </summary>
        void Game1_VibrationChanged(object sender, EventArgs e)
        {
            if (leftVibration!=0||rightVibration!=0)
            Engine.GamePadDevice.SetVibration(leftVibration, rightVibration);
            else
            Engine.GamePadDevice.SetVibration(0, 0);
        }
        /// <summary>
        /// Lowers each motor value on Engine.GamePadDevice by 0.1 per call while it is above zero,
        /// and resends both values so a rumble fades over a few frames. A left motor at 0.25
        /// becomes 0.15, then 0.05, then about -0.05. The next call takes the else branch and sends
        /// 0 for the left motor instead of the negative value. The right motor follows the same
        /// steps on its own, so one call can reach SetVibration twice.
        /// </summary>
        private void UpdateVibration()
        {
            if (Engine.GamePadDevice.leftMotor > 0)
            {
                Engine.GamePadDevice.leftMotor -= 0.1f;
                // Sends the new left value together with the right value as it stands before its
                // own decrement below.
                Engine.GamePadDevice.SetVibration(Engine.GamePadDevice.leftMotor, Engine.GamePadDevice.rightMotor);

            }
            else
            {
                // A value of exactly zero is already at rest, so nothing is sent. A value that has
                // just stepped below zero is sent to the device as 0.
                if (Engine.GamePadDevice.leftMotor != 0)
                {
                    Engine.GamePadDevice.SetVibration(0, Engine.GamePadDevice.rightMotor);
                }
            }
            // Same fade as the left motor. The left value it sends here is the one already lowered
            // above in this call.
            if (Engine.GamePadDevice.rightMotor > 0)
            {
                Engine.GamePadDevice.rightMotor -= 0.1f;
                Engine.GamePadDevice.SetVibration(Engine.GamePadDevice.leftMotor, Engine.GamePadDevice.rightMotor);
            }
            else
            {
                if (Engine.GamePadDevice.rightMotor != 0)
                {
                    Engine.GamePadDevice.SetVibration(Engine.GamePadDevice.leftMotor, 0);
                }
            }
        }
        /// <summary>
        /// Must run before any other loader, because LoadLevelManager, LoadMenu and LoadContent all
        /// use Engine.Content, Engine.Services and the fields it fills.
        /// </summary>
        private void LoadEngine()
        {
            // SetupEngine receives the graphics device manager. Every later line reads
            // Engine.Content or Engine.Services, so this call comes first.
            Engine.SetupEngine(graphics);
            // The camera starts at height 150 and looks at a point 130 units lower with nearly the
            // same X and Z. The first view therefore points almost straight down over (811.749,
            // 384).
            camera = new Camera(new Vector3(811.749f, 150, 384.315f), new Vector3(811.749f, 20, 384));
           camera.FOV = 50;//controls field of view 
            // Registered under its type, so a lookup by typeof(Camera) in Engine.Services finds
            // this same camera instance.
            Engine.Services.AddService(typeof(Camera), camera);

            // The keyboard device is both a service and Engine.KeyBoardDevice, so both routes
            // reach the one object created here.
            keyboardDevice = new KeyboardDevice();
            Engine.Services.AddService(typeof(KeyboardDevice), keyboardDevice);
            Engine.KeyBoardDevice = keyboardDevice;

            // The player-one gamepad is registered as a service and set on Engine. The assignment
            // on Engine is replaced a few lines further down.
            gamePadDevice = new GamepadDevice(PlayerIndex.One);
            Engine.Services.AddService(typeof(GamepadDevice), gamePadDevice);
            Engine.GamePadDevice = gamePadDevice;

            // Six fonts are loaded. menuFont becomes the base of the FontManager, ScreenFont and
            // FPSFont are registered with it by name, and the other three are kept only in their
            // own fields.
            menuFont = Engine.Content.Load<SpriteFont>("Content/Fonts/MenuFont");
            screenFont = Engine.Content.Load<SpriteFont>("Content/Fonts/ScreenFont");
            fpsFont = Engine.Content.Load<SpriteFont>("Content/Fonts/FPSFont");
            helpWindowFont = Engine.Content.Load<SpriteFont>("Content/Fonts/helpWindowFont");
            howToPlayFont = Engine.Content.Load<SpriteFont>("Content/Fonts/HowToPlay");
            timerFont = Engine.Content.Load<SpriteFont>("Content/Fonts/TimerFont");
            
            // menuFont goes to the constructor by ref. ScreenFont and FPSFont are then added under
            // string keys, so code that holds the FontManager service can look them up by
            // "ScreenFont" and "FPSFont".
            fntMgr = new FontManager(ref menuFont);
            Engine.Services.AddService(typeof(FontManager), fntMgr);

            fntMgr.Add("ScreenFont", ref screenFont);
            fntMgr.Add("FPSFont", ref fpsFont);

            device = graphics.GraphicsDevice;

            // A second PlayerIndex.One device replaces the one set on Engine above. From here on,
            // UpdateVibration and Game1_VibrationChanged act on gamePadDevice1, while the
            // GamepadDevice service still holds gamePadDevice. The devices for players two to four
            // are created but not attached to Engine in this method.
            gamePadDevice1 = new GamepadDevice(PlayerIndex.One);
            Engine.GamePadDevice = gamePadDevice1;
            gamePadDevice2 = new GamepadDevice(PlayerIndex.Two);
            gamePadDevice3 = new GamepadDevice(PlayerIndex.Three);
            gamePadDevice4 = new GamepadDevice(PlayerIndex.Four);

            // Two independent CheckTime timers, separate from the gameTimer that LoadContent
            // creates later.
            checkFlashScreenTime = new CheckTime();
            survivalTimer = new CheckTime();
        }
        

        /// <summary>
        /// Creates levelManager and level1 and loads the textures that LoadMenu needs. It runs
        /// after LoadEngine, which provides Engine.Content, and before LoadMenu, which reads
        /// levelManager, backGroundTexture and controlBackground.
        /// </summary>
        private void LoadLevelManager()
        {

            levelManager = new LevelManager(this);
            // Adds an int entry named "score", set to 0, to GlobalVariablePool.
            GlobalVariablePool.Add<int>("score", 0);
            // level1 is named "level1" with number 1 and origin Vector3.Zero, and is added to
            // levelManager. LoadContent later passes level1[1] to the sky box.
            level1 = new Level("level1", 1, Vector3.Zero);
            levelManager.AddLevel(level1);
            // backGroundTexture is shared by most menu screens and handed to AddMenuSystem.
            // controlBackground becomes the Help screen's background.
            backGroundTexture = Engine.Content.Load<Texture2D>("Content/Textures/zs_menu_screen_v005");
            controlBackground = Engine.Content.Load<Texture2D>("Content/Buttons/ControllerHelp");
            // Shop, HUD and selection-arrow textures are stored in fields for use elsewhere in
            // Game1.
            shopBackGround = Engine.Content.Load<Texture2D>("Content/WeaponShop/zs_shoping_bg_v001");
            ammunoTex = Engine.Content.Load<Texture2D>("Content/WeaponShop/zs_bullet_v001");
            batteriesTex = Engine.Content.Load<Texture2D>("Content/WeaponShop/zs_batteries_v001");
            ghud_bgTex1 = Engine.Content.Load<Texture2D>("Content/Textures/zs_display_buttons1_v001");
            ghud_bgTex2 = Engine.Content.Load<Texture2D>("Content/Textures/zs_display_buttons2_v001");
            ghud_bgTex3 = Engine.Content.Load<Texture2D>("Content/Textures/zs_display_buttons3_v001");
            menuUpTexture = Engine.Content.Load<Texture2D>("Content/Textures/up_selection");
            menuDownTexture = Engine.Content.Load<Texture2D>("Content/Textures/down_selection");

        }

        /// <summary>
        /// Screens are added in a fixed order, so MenuScreens[0] to [12] match the numbers in the
        /// trailing comments. Every later line finds screens and items by those indices. Inserting
        /// or reordering an AddMenuScreen call shifts the index of each screen after it. The order
        /// of AddMenuItem calls likewise fixes each itemList index that the texture lines rely on.
        /// </summary>
        private void LoadMenu()
        {
            #region menu Creation
            levelManager.isPauseingEnabled = true;
            // AddMenuSystem must run before any access to MenuSystem below. It receives the shared
            // background by ref.
            levelManager.AddMenuSystem(ref backGroundTexture);
            // Each call appends one screen, and the trailing number is its index. Credits (3), the
            // start screen (10) and Hall of Fame (12) load their own textures, Help (5) uses
            // controlBackground, and the others use backGroundTexture.
            levelManager.MenuSystem.AddMenuScreen(ref menuFont, "Main Menu", true, true, "Select", Color.Maroon, backGroundTexture, false);//0
            levelManager.MenuSystem.AddMenuScreen(ref menuFont, "Play Game", true, true, "Select", Color.Maroon, backGroundTexture, false);//1
            levelManager.MenuSystem.AddMenuScreen(ref menuFont, "Options", true, true, "Continue", Color.Maroon, backGroundTexture, false);//2
            levelManager.MenuSystem.AddMenuScreen(ref menuFont, "Credits", false, true, "Continue", Color.Maroon, Engine.Content.Load<Texture2D>("Content/Textures/zs_credits"), true);//3
            levelManager.MenuSystem.AddMenuScreen(ref menuFont, "How To Play", false, true, "", Color.Maroon, backGroundTexture, true);//4
            levelManager.MenuSystem.AddMenuScreen(ref menuFont, "Help", false, true, "Continue", Color.Maroon, controlBackground, true);//5
            levelManager.MenuSystem.AddMenuScreen(ref menuFont, "", true, false, "Continue", Color.Maroon, backGroundTexture, false);//6
            levelManager.MenuSystem.AddMenuScreen(ref menuFont, "Settings", false, true, "Continue", Color.Maroon, backGroundTexture, false);//7
            levelManager.MenuSystem.AddMenuScreen(ref menuFont, "", false, false, "", Color.Maroon, backGroundTexture, false);//8
            levelManager.MenuSystem.AddMenuScreen(ref menuFont, "How To Play", false, true, "", Color.Maroon, backGroundTexture, true);//9
            levelManager.MenuSystem.AddMenuScreen(ref menuFont, "", false, false, "", Color.Maroon, Engine.Content.Load<Texture2D>("Content/Textures/zs_menu_screen_v006"), true);//10
            levelManager.MenuSystem.AddMenuScreen(ref menuFont, "Mode", true, true, "Select", Color.Maroon, backGroundTexture, false);//11
                       levelManager.MenuSystem.AddMenuScreen(ref menuFont, "Hall of Fame", false, true, "", Color.Maroon, Engine.Content.Load<Texture2D>("Content/Textures/zs_halloffame_tex"), false);//12           
           
           // The bound 13 equals the number of screens added above, so a new screen needs the
           // bound raised or it misses this styling. Screens whose isStaticPage is false get gray
           // base, white selected and dark-gray graded colours. Their items start at x 130 and y
           // 150, with 70 between rows and a horizontal offset value of 1000. Static pages only
           // have their horizontal position moved to 125.
           for (int i = 0; i < 13; i++)
            {
                if (levelManager.MenuSystem.MenuScreens[i].isStaticPage == false)
                {
                    levelManager.MenuSystem.MenuScreens[i].BaseColor = Color.Gray;
                    levelManager.MenuSystem.MenuScreens[i].SelectedColor = Color.White;
                    levelManager.MenuSystem.MenuScreens[i].verticalOffsetValue = 70;
                    levelManager.MenuSystem.MenuScreens[i].verticalPosition = 150;
                    levelManager.MenuSystem.MenuScreens[i].horizontalPosition = 130;
                    levelManager.MenuSystem.MenuScreens[i].horiZontalOffsetValue = 1000;
                    levelManager.MenuSystem.MenuScreens[i].GradedColor = Color.DarkGray;
                }
                else
                {
                    levelManager.MenuSystem.MenuScreens[i].horizontalPosition = 125;
                }
            }
            // These lines run after the loop, so they override what the loop gave screen 4: text
            // scaled to 0.75, white base colour and red selection.
            levelManager.MenuSystem.MenuScreens[4].ScaleFont = 0.75f;
            levelManager.MenuSystem.MenuScreens[4].BaseColor = Color.White;
            levelManager.MenuSystem.MenuScreens[4].SelectedColor = Color.Red;
            // Paragraphs for screen 4, joined with Environment.NewLine. A segment that holds only
            // a newline leaves a blank line between paragraphs.
            levelManager.MenuSystem.MenuScreens[4].BodyText = " Once the glorious city Amsteros, now became the Condemned City." +
System.Environment.NewLine + "Infiltrated with the rotten zombies and the loathsome bats." +
System.Environment.NewLine +
System.Environment.NewLine + " You are the last one the city resorted for the clean-up.The City" +
System.Environment.NewLine + "Condemned present you the challenging sniping action bundled with" +
System.Environment.NewLine + "cool upgrades and innovative Zombie-Scope." +
System.Environment.NewLine +
System.Environment.NewLine + " Choose the time-bound Mission Mode or resuce oriented Deliverance" +
System.Environment.NewLine + "Mode or leisure killing action Weekend Fun Mode." +
System.Environment.NewLine +
System.Environment.NewLine + " Earn Money and buy upgrades and ammunition. Don't forget to" +
System.Environment.NewLine + "buy the battery power for your most valuble cool-toy" +
System.Environment.NewLine + "Zombie-Scope." +
System.Environment.NewLine +
System.Environment.NewLine + " Activate the Prestige-Mode controls and earn prestige points." +
System.Environment.NewLine + "Kill the zombies and unlock the Awards for Weekend Mode." +
System.Environment.NewLine +
System.Environment.NewLine + " Check Controller Screen for the Controls.";

            // No items are added to screen 10 in this method, so this NextScreen link to the main
            // menu (0) is its way forward.
            levelManager.MenuSystem.MenuScreens[10].NextScreen = levelManager.MenuSystem.MenuScreens[0];

            // Main menu items in itemList order 0 to 4: Play Game opens the Mode screen (11),
            // Options opens 2, Credits opens 3, Awards points at screen 0 itself, and Hall of Fame
            // opens 12. Each texture line right after an AddMenuItem call uses the index that call
            // has just created.
            levelManager.MenuSystem.MenuScreens[0].AddMenuItem("Play Game", levelManager.MenuSystem.MenuScreens[11]);
            levelManager.MenuSystem.MenuScreens[0].itemList[0].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_play_button_v001");
            levelManager.MenuSystem.MenuScreens[0].AddMenuItem("Options", levelManager.MenuSystem.MenuScreens[2]);
            levelManager.MenuSystem.MenuScreens[0].itemList[1].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_option_button_v001");
            levelManager.MenuSystem.MenuScreens[0].AddMenuItem("Credits", levelManager.MenuSystem.MenuScreens[3]);
            levelManager.MenuSystem.MenuScreens[0].itemList[2].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_credits_v001");
            levelManager.MenuSystem.MenuScreens[0].AddMenuItem("Awards", levelManager.MenuSystem.MenuScreens[0]);//Awards
            levelManager.MenuSystem.MenuScreens[0].itemList[3].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_awards_button_v001");
            
            levelManager.MenuSystem.MenuScreens[0].AddMenuItem("Hall of Fame", levelManager.MenuSystem.MenuScreens[12]);
            levelManager.MenuSystem.MenuScreens[0].itemList[4].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_halloffame_button_v001");

            // Options screen (2) items: How to Play opens 4, Controls opens 5 and Settings opens
            // 7.
            levelManager.MenuSystem.MenuScreens[2].AddMenuItem("How to Play", levelManager.MenuSystem.MenuScreens[4]);
            levelManager.MenuSystem.MenuScreens[2].itemList[0].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_howtoplay_button_v001");
            levelManager.MenuSystem.MenuScreens[2].AddMenuItem("Controls", levelManager.MenuSystem.MenuScreens[5]);
            levelManager.MenuSystem.MenuScreens[2].itemList[1].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_controls_button_v001");
            levelManager.MenuSystem.MenuScreens[2].AddMenuItem("Settings", levelManager.MenuSystem.MenuScreens[7]);
            levelManager.MenuSystem.MenuScreens[2].itemList[2].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_settings_button_v001");


            // Pause screen (6). Resume has no target screen and carries MenuState.GameSelected
            // with StateOfGame.Paused. Options reuses screen 2 with MenuState.PauseState. Back To
            // Menu goes to screen 0 with MenuState.BackToMenu and StateOfGame.None. Screen 2 is
            // shared with the main menu, so changes to it show up on both paths.
            levelManager.MenuSystem.MenuScreens[6].AddMenuItem("Resume", null, MenuState.GameSelected, StateOfGame.Paused);
            levelManager.MenuSystem.MenuScreens[6].itemList[0].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_resume_button_v001");
            levelManager.MenuSystem.MenuScreens[6].AddMenuItem("Options", levelManager.MenuSystem.MenuScreens[2], MenuState.PauseState, StateOfGame.Paused);
            levelManager.MenuSystem.MenuScreens[6].itemList[1].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_option_button_v001");
            levelManager.MenuSystem.MenuScreens[6].AddMenuItem("Back To Menu", levelManager.MenuSystem.MenuScreens[0], MenuState.BackToMenu, StateOfGame.None);
            levelManager.MenuSystem.MenuScreens[6].itemList[2].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_backtomeu_button_v001");

            // Settings screen (7): each item targets screen 7 itself, and its MenuState names the
            // setting it belongs to (music on/off and volume, effects on/off and volume, Invert Y,
            // aim sensitivity).
            levelManager.MenuSystem.MenuScreens[7].AddMenuItem("BackGround Music", levelManager.MenuSystem.MenuScreens[7], MenuState.BackGroundMusicOnOff);
            levelManager.MenuSystem.MenuScreens[7].itemList[0].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_music_button_v001");

            levelManager.MenuSystem.MenuScreens[7].AddMenuItem("BackGround Volume", levelManager.MenuSystem.MenuScreens[7], MenuState.BackGroundMusicVolume);
            levelManager.MenuSystem.MenuScreens[7].itemList[1].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_volume_button_v001");

            levelManager.MenuSystem.MenuScreens[7].AddMenuItem("AudioEffect Sound", levelManager.MenuSystem.MenuScreens[7], MenuState.AudioEffectOnOff);
            levelManager.MenuSystem.MenuScreens[7].itemList[2].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_fxsound_button_v001");

            levelManager.MenuSystem.MenuScreens[7].AddMenuItem("AudioEffect Volume", levelManager.MenuSystem.MenuScreens[7], MenuState.AudioEffectVolume);
            levelManager.MenuSystem.MenuScreens[7].itemList[3].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_fxvolume_button_v001");

            levelManager.MenuSystem.MenuScreens[7].AddMenuItem("Invert Y", levelManager.MenuSystem.MenuScreens[7], MenuState.InvertY);
            levelManager.MenuSystem.MenuScreens[7].itemList[4].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_inverty_v001");
            levelManager.MenuSystem.MenuScreens[7].AddMenuItem("Aim Sensitivity", levelManager.MenuSystem.MenuScreens[7], MenuState.AimSensitivity);
            levelManager.MenuSystem.MenuScreens[7].itemList[5].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_aimsensitivity_v001");
            //Adding combos
            levelManager.MenuSystem.MenuScreens[7].itemList[0].AddComboItems();
            // AddComboItems, just above, must run before ComboItem is used. The music toggle gets
            // two entries, ON at index 0 and OFF at index 1, and the two texture lines set them by
            // those indices.
            levelManager.MenuSystem.MenuScreens[7].itemList[0].ComboItem.AddMenuItem("ON", levelManager.MenuSystem.MenuScreens[7]);
            levelManager.MenuSystem.MenuScreens[7].itemList[0].ComboItem.AddMenuItem("OFF", levelManager.MenuSystem.MenuScreens[7]);
            levelManager.MenuSystem.MenuScreens[7].itemList[0].ComboItem.ComboItems[0].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/on button");
            levelManager.MenuSystem.MenuScreens[7].itemList[0].ComboItem.ComboItems[1].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/off button");
            // Offsets place a combo relative to its item. The horizontal offsets across the six
            // items are 250, 250, 300, 320, 370 and 430, and each uses a vertical offset of 40.
            levelManager.MenuSystem.MenuScreens[7].itemList[0].ComboItem.horizontalOffset = 250;
            levelManager.MenuSystem.MenuScreens[7].itemList[0].ComboItem.verticalOffset = 40; 

            levelManager.MenuSystem.MenuScreens[7].itemList[1].AddComboItems();
            // The volume item gets a single "<||||>" entry instead of ON/OFF choices, with a meter
            // back texture behind a round knob texture. The effects volume and aim sensitivity
            // items repeat this shape.
            levelManager.MenuSystem.MenuScreens[7].itemList[1].ComboItem.AddMenuItem("<||||>", levelManager.MenuSystem.MenuScreens[7]);
            levelManager.MenuSystem.MenuScreens[7].itemList[1].ComboItem.backTexture = Engine.Content.Load<Texture2D>("Content/Menuitems/meter button");
            levelManager.MenuSystem.MenuScreens[7].itemList[1].ComboItem.ComboItems[0].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/round_button");
            levelManager.MenuSystem.MenuScreens[7].itemList[1].ComboItem.horizontalOffset = 250;
            levelManager.MenuSystem.MenuScreens[7].itemList[1].ComboItem.verticalOffset = 40;

            levelManager.MenuSystem.MenuScreens[7].itemList[2].AddComboItems();
            // The effects toggle repeats the music toggle's layout: ON at index 0, OFF at index 1.
            levelManager.MenuSystem.MenuScreens[7].itemList[2].ComboItem.AddMenuItem("ON", levelManager.MenuSystem.MenuScreens[7]);
            levelManager.MenuSystem.MenuScreens[7].itemList[2].ComboItem.AddMenuItem("OFF", levelManager.MenuSystem.MenuScreens[7]);
            levelManager.MenuSystem.MenuScreens[7].itemList[2].ComboItem.ComboItems[0].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/on button");
            levelManager.MenuSystem.MenuScreens[7].itemList[2].ComboItem.ComboItems[1].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/off button");
            levelManager.MenuSystem.MenuScreens[7].itemList[2].ComboItem.horizontalOffset = 300;
            levelManager.MenuSystem.MenuScreens[7].itemList[2].ComboItem.verticalOffset = 40;

            levelManager.MenuSystem.MenuScreens[7].itemList[3].AddComboItems();
            levelManager.MenuSystem.MenuScreens[7].itemList[3].ComboItem.AddMenuItem("<||||>", levelManager.MenuSystem.MenuScreens[7]);
            levelManager.MenuSystem.MenuScreens[7].itemList[3].ComboItem.backTexture = Engine.Content.Load<Texture2D>("Content/Menuitems/meter button");
            levelManager.MenuSystem.MenuScreens[7].itemList[3].ComboItem.ComboItems[0].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/round_button");
            levelManager.MenuSystem.MenuScreens[7].itemList[3].ComboItem.horizontalOffset = 320;
            levelManager.MenuSystem.MenuScreens[7].itemList[3].ComboItem.verticalOffset = 40;

            levelManager.MenuSystem.MenuScreens[7].itemList[4].AddComboItems();
            // Invert Y lists OFF first, so here ComboItems[0] is OFF and [1] is ON, the reverse of
            // the two sound toggles. Code that maps a combo index to a setting has to allow for
            // this order.
            levelManager.MenuSystem.MenuScreens[7].itemList[4].ComboItem.AddMenuItem("OFF", levelManager.MenuSystem.MenuScreens[7]);
            levelManager.MenuSystem.MenuScreens[7].itemList[4].ComboItem.AddMenuItem("ON", levelManager.MenuSystem.MenuScreens[7]);
            levelManager.MenuSystem.MenuScreens[7].itemList[4].ComboItem.ComboItems[0].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/off button");
            levelManager.MenuSystem.MenuScreens[7].itemList[4].ComboItem.ComboItems[1].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/on button");
            levelManager.MenuSystem.MenuScreens[7].itemList[4].ComboItem.horizontalOffset = 370;
            levelManager.MenuSystem.MenuScreens[7].itemList[4].ComboItem.verticalOffset = 40;

            levelManager.MenuSystem.MenuScreens[7].itemList[5].AddComboItems();
            levelManager.MenuSystem.MenuScreens[7].itemList[5].ComboItem.AddMenuItem("<||||>", levelManager.MenuSystem.MenuScreens[7]);
            levelManager.MenuSystem.MenuScreens[7].itemList[5].ComboItem.backTexture = Engine.Content.Load<Texture2D>("Content/Menuitems/meter button");
            levelManager.MenuSystem.MenuScreens[7].itemList[5].ComboItem.ComboItems[0].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/round_button");
            levelManager.MenuSystem.MenuScreens[7].itemList[5].ComboItem.horizontalOffset = 430;
            levelManager.MenuSystem.MenuScreens[7].itemList[5].ComboItem.verticalOffset = 40;

            // Mode screen (11): each of the three modes starts a new game with no target screen.
            // They differ in texture, in the position field (downItemPos, centerItemPos,
            // topItemPos in that order) and in lock texture.
            levelManager.MenuSystem.MenuScreens[11].AddMenuItem("Deliverance", null, MenuState.NewGame, StateOfGame.Start);
            levelManager.MenuSystem.MenuScreens[11].itemList[0].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_selectionm_deliverency_v001");
            levelManager.MenuSystem.MenuScreens[11].itemList[0].position = downItemPos;

            levelManager.MenuSystem.MenuScreens[11].AddMenuItem("Mission", null, MenuState.NewGame, StateOfGame.Start);
            levelManager.MenuSystem.MenuScreens[11].itemList[1].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_selectionm_mission_v001");
            levelManager.MenuSystem.MenuScreens[11].itemList[1].position = centerItemPos;

            levelManager.MenuSystem.MenuScreens[11].AddMenuItem("Weekend Fun", null, MenuState.NewGame, StateOfGame.Start);
            levelManager.MenuSystem.MenuScreens[11].itemList[2].texture = Engine.Content.Load<Texture2D>("Content/Menuitems/zs_selectionm_weekendfun_v001");
            levelManager.MenuSystem.MenuScreens[11].itemList[2].position = topItemPos;
            // Mission and Weekend Fun share one lock texture object. Deliverance is given none.
            levelManager.MenuSystem.MenuScreens[11].itemList[1].lockTex = Engine.Content.Load<Texture2D>("Content/Menuitems/lock-2");
            levelManager.MenuSystem.MenuScreens[11].itemList[2].lockTex = levelManager.MenuSystem.MenuScreens[11].itemList[1].lockTex;
            // Screen 11 is the one screen this method sets customMenuEnabled on.
            levelManager.MenuSystem.MenuScreens[11].customMenuEnabled = true;

            // Screen 10 is both the first active screen and StartScreen. Screen 6 becomes the
            // pause screen, and screen 12 the high-score screen, whose font is scaled to 0.75 like
            // screen 4.
            levelManager.MenuSystem.ActiveScreen = levelManager.MenuSystem.MenuScreens[10];
            levelManager.MenuSystem.PauseScreen = levelManager.MenuSystem.MenuScreens[6];
            levelManager.MenuSystem.StartScreen = levelManager.MenuSystem.MenuScreens[10];
            levelManager.MenuSystem.HighScoreScreen = levelManager.MenuSystem.MenuScreens[12];
            levelManager.MenuSystem.HighScoreScreen.ScaleFont = 0.75f;
            levelManager.MenuSystem.SelectionSound = "selection";
            // WakeUp is called last, once every screen, item and combo exists, on the screen that
            // is active at start.
            levelManager.MenuSystem.ActiveScreen.WakeUp();

            #endregion
        }
        private void LoadHowToPlayXML()
        {
        }
        #endregion
    }
}
