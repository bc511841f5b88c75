#region File Description
//-----------------------------------------------------------------------------
// Engine.cs
//
// Provides a shared backbone for all ValdaLor projects. This class controls basic universal features.
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace ValdaLor
{
    /// <summary>
    /// Keeps the engine-wide services in one static class, so everything here must be set up once
    /// through SetupEngine before Update, Draw or the shared properties are used.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// The global graphics device object
        /// </summary>
        private static GraphicsDevice graphicsDevice;

        public static GamepadDevice GamePadDevice;
        public static GamepadDevice Player1;
        public static GamepadDevice Player2;

        public static KeyboardDevice KeyBoardDevice;

        /// <summary>
        /// Globally accessible sprite batch used for 2d graphics (menus, etc)
        /// </summary>
        static SpriteBatch spriteBatch;

        /// <summary>
        /// The area that is inside the games on screen safe zone (used for menus or text to make sure you don't cut off edges of the TV signal) 
        /// </summary>
        static Rectangle safeArea;
        /// <summary>
        /// Kept apart from safeArea and reached through DiaplayArea; SetupEngine does not assign
        /// it.
        /// </summary>
        static Rectangle displayArea;

        public static Sound GameSound;


        /// <summary>
        /// The collection of game states for this Engine
        /// </summary>
        static GameScreenCollection gameScreens = new GameScreenCollection();
        /// <summary>
        /// Set at the start of both Update and Draw, so it stays null until the first frame; Util's
        /// timers read it and need Update to have run.
        /// </summary>
        static GameTime engineGameTime;

        /// <summary>
        /// Set to true part-way through SetupEngine, after the sprite batch exists but before the
        /// services, content manager and screens are created.
        /// </summary>
        static bool isInitialized;


        static bool loggerEnabled;
        static bool drawingSpriteVisible;
        static bool hudEnabled;

        static TriggerStates triggerState = TriggerStates.None;
        static TriggerJob triggerJob = TriggerJob.Off;

        static StateOfGame stateOfGame = StateOfGame.None;


        static YServiceContainer services;
        static YContentManager content;
        static GameScreen backgroundScreen;
        static GameScreen defaultScreen;

        static FpsCounter _fpsCounter;


        #region Settings
        public static GameState GameState = GameState.SunburnScreen;

        //carmera turn speed
        public static float turnSpeed = 0.02f;

        public static bool InvertY;
        public static float AimSensitivity = 1.5f;
        public static bool HintEnabled = true;
        public static bool VibrationOn = true;
        public static float Vibration = .2f;

        public static bool LockGamePaddevice = false;
        public static bool IsPaused = false;
        public static bool IsMutiPlayerOn;
        /// <summary>
        /// This is the value behind Brightness; writing the field directly changes it without
        /// raising BrightnessChanged.
        /// </summary>
        public static float CaveBrightness = .2f;

        static GameWindow gameWindow;
        public static bool showMarketPlace;
        static GraphicsDeviceManager graphicsDeviceManager;
        #endregion

        #region Props
        /// <summary>
        /// Raised with a null sender on every set of TurnSpeed, even when the new value equals the
        /// old one; assigning turnSpeed directly raises nothing.
        /// </summary>
        public static event EventHandler TurnSpeedChanged;

        public static event EventHandler BrightnessChanged;

        /// <summary>
        /// Wraps the public turnSpeed field so that listeners hear about changes made through this
        /// property.
        /// </summary>
        public static float TurnSpeed
        {
            get { return turnSpeed; }

            set
            {
                turnSpeed = value;

                // A static event with no subscribers is a null delegate, so it is checked before
                // it is invoked.
                if (TurnSpeedChanged != null)
                {
                    TurnSpeedChanged(null, new EventArgs());
                }

            }
        }

        /// <summary>
        /// Reads and writes CaveBrightness and then notifies BrightnessChanged subscribers, with a
        /// null sender and empty arguments.
        /// </summary>
        public static float Brightness
        {
            get { return CaveBrightness; }

            set
            {
                CaveBrightness = value;

                if (BrightnessChanged != null)
                {
                    BrightnessChanged(null, new EventArgs());
                }


            }
        }

        public static FpsCounter FpsCounter
        {
            get { return _fpsCounter; }
        }
        /// <summary>
        /// Gets the instance of the GraphicsDevice object used by all ValdaLor projects
        /// To avoid changing all manager classes, access this from any class this way: Engine.GraphicsDevice
        /// </summary>
        public static GraphicsDevice GraphicsDevice
        {
            get { return graphicsDevice; }
            set { graphicsDevice=value; }
        }

        /// <summary>
        /// Gets the instance of the SafeArea rectangle used to display game screen (global static usage throughout engine)
        /// </summary>
        public static Rectangle SafeArea
        {
            // SetupEngine fills this with the title-safe area of the viewport, centred on the
            // screen.
            get { return safeArea; }
            set { safeArea = value; }
        }

        public static Rectangle DiaplayArea
        {
            get { return displayArea; }
            set { displayArea = value; }
        }

        /// <summary>
        /// Gets the SpriteBatch instance used in all ValdaLor projects
        /// </summary>
        public static SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
            set { spriteBatch = value; }
        }

        /// <summary>
        /// Gets the GameScreen Collection (Global for all ValdaLor projects)
        /// </summary>
        public static GameScreenCollection GameScreens
        {
            get { return gameScreens; }
        }

        /// <summary>
        /// Gets the instance of the current GameTime object in use
        /// </summary>
        public static GameTime GameTime
        {
            get { return engineGameTime; }
        }

        /// <summary>
        /// Gets or sets a flag for determining if Engine.SetupEngine has been called
        /// called yet
        /// </summary>
        public static bool IsInitialized
        {
            get { return isInitialized; }
            set { isInitialized = value; }
        }

        /// <summary>
        /// Gets or sets the value of the global logger flag (which allows logging
        /// debugging information on a per-project basis)
        /// </summary>
        public static bool LoggerEnabled
        {
            get { return loggerEnabled; }
            set { loggerEnabled = value; }
        }

        public static bool DrawingSpriteVisible
        {
            get { return drawingSpriteVisible; }
            set { drawingSpriteVisible = value; }
        }
        /// <summary>
        /// Gets or sets the flag determining if the on-screen HUD is displayed. If this flag
        /// is set to false, the currenty running game screen will not allow drawing the HUD
        /// (if it has one). Note: This is a global flag affecting all tutorials, etc
        /// </summary>
        public static bool HUDEnabled
        {
            get { return hudEnabled; }
            set { hudEnabled = value; }
        }

        /// <summary>
        /// Gets or sets the global content service container for when YContentManager objects
        /// may need to be created
        /// </summary>
        public static YServiceContainer Services
        {
            get { return services; }
            set { services = value; }
        }
        /// <summary>
        /// Gets the YContentManager instance in use for loading game assets
        /// </summary>
        public static YContentManager Content
        {
            get { return content; }
            set { content = value; }
        }

        /// <summary>
        /// Gets the currently active background screen (if one exists)
        /// </summary>
        public static GameScreen BackgroundScreen
        {
            get { return backgroundScreen; }
            set { backgroundScreen = value; }
        }

        /// <summary>
        /// Gets or sets the default game state to use when none are left in the GameScreens collection
        /// </summary>
        public static GameScreen DefaultScreen
        {
            get { return defaultScreen; }
            set { defaultScreen = value; }
        }
        public static TriggerStates TriggerState
        {
            get { return triggerState; }
            set { triggerState = value; }
        }

        public static TriggerJob TriggerJob
        {
            get { return triggerJob; }
            set { triggerJob = value; }
        }
        /// <summary>
        /// Stores the state; a side effect runs only when the new value is Paused.
        /// </summary>
        public static StateOfGame StateOfGame
        {
            get { return stateOfGame; }

            set
            {
                stateOfGame = value;
                // Every set to Paused calls EventManager.GuideOn again, even if the state was
                // already Paused; moving to any other state calls nothing here.
                if (value == StateOfGame.Paused)
                {
                    EventManager.GuideOn();
                }

            }
        }

        /// <summary>
        /// Gets the version number of the current ValdaLor core build
        /// </summary>
        public static string Version
        {
            get
            {
                // GetExecutingAssembly returns the assembly that holds this code, so this reports
                // the engine assembly's version, not the game's.
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }
        #endregion
        /// <summary>
        /// Initializes the member variables inside this class so other methods have
        /// access to global variables
        /// </summary>
        /// <param name="GraphicsDeviceService">
        /// An instance of IGraphicsDeviceService (should be Game1)
        /// </param>
        public static void SetupEngine(IGraphicsDeviceService GraphicsDeviceService)
        {
           
            // The service passed in must also be a GraphicsDeviceManager, because the "as" cast
            // below is used at once to set the back buffer size.
            graphicsDevice = GraphicsDeviceService.GraphicsDevice;

            graphicsDeviceManager = GraphicsDeviceService as GraphicsDeviceManager;

            graphicsDeviceManager.PreferredBackBufferWidth = 1280;
            graphicsDeviceManager.PreferredBackBufferHeight = 720;
            // The resolution is applied before the sprite batch is created and before the
            // viewport's safe area is read, so both see the 1280x720 buffer.
            graphicsDeviceManager.ApplyChanges();
            
            spriteBatch = new SpriteBatch(GraphicsDeviceService.GraphicsDevice);

            isInitialized = true;

            services = new YServiceContainer();
            services.AddService(typeof(IGraphicsDeviceService), GraphicsDeviceService);
            // Registering the graphics service first lets the content manager find the device when
            // it loads assets.
            content = new YContentManager(services);

            // The background screen overrides all three kinds of blocking, so the loops in Update
            // and Draw never remove it; it also becomes the default screen.
            backgroundScreen = new GameScreen("Engine.BackgroundScreen");
            backgroundScreen.OverrideUpdateBlocked = true;
            backgroundScreen.OverrideDrawBlocked = true;
            backgroundScreen.OverrideInputBlocked = true;
            defaultScreen = backgroundScreen;
            // Joins the background screen, so it counts every frame the engine updates.
            _fpsCounter = new FpsCounter();

            safeArea = graphicsDevice.Viewport.TitleSafeArea;
            // Centres the safe area on the viewport. For example, a 1280x720 viewport with a
            // 1152x648 safe area gives a Y offset of (720-648)/2 = 36 and an X offset of
            // (1280-1152)/2 = 64.
            safeArea.Y = (graphicsDevice.Viewport.Height - safeArea.Height) / 2;
            safeArea.X = (graphicsDevice.Viewport.Width - safeArea.Width) / 2;
            EventManager.SetUp();

        }

        /// <summary>
        /// Shared scratch list, cleared and rebuilt on every Update, first for the update pass and
        /// then again for the input pass.
        /// </summary>
        static List<GameScreen> updating = new List<GameScreen>();
        /// <summary>
        /// Called from within Game1's Update method. Allows the collection of game screens to be updated
        /// </summary>
        /// <param name="gameTime">The instance of the GameTime object in use</param>
        public static void Update(GameTime gameTime)
        {
            engineGameTime = gameTime;

            //First determine if anything in the gameScreens collection needs updating
            updating.Clear();
            // Starts from every screen in the collection; screens under a blocking screen are
            // removed next.
            int count = gameScreens.Count;
            for (int i = 0; i < count; i++)
            {
                updating.Add(gameScreens[i]);
            }

            //First determine if anything in the Call Stack is blocking state updates. If so
            //remove any GameScreen objects from the list whose Update method may be executed underneath
            //the game screen that is blocking updating
            count = gameScreens.Count;
            // Walks from the top of the stack (the highest index) down. For example, with
            // [background, game, pause] and only pause blocking updates, game is dropped while
            // background stays because it overrides blocking.
            for (int i = count - 1; i >= 0; i--)
            {
                if (gameScreens[i].BlocksUpdate)
                {
                    if (i > 0)
                    {
                        for (int j = i - 1; j >= 0; j--)
                        {
                            if (!gameScreens[j].OverrideUpdateBlocked)
                            {
                                // List.Remove on a screen that is already gone just returns false,
                                // so repeated removals are harmless.
                                updating.Remove(gameScreens[j]);
                            }
                        }
                    }
                    // Only the topmost screen that blocks counts; any blocking screen lower down
                    // is already handled by this pass.
                    break;
                }
            }

            //At this point, can now update all GameScreens (that make it) on the updating list
            count = updating.Count;
            for (int i = 0; i < count; i++)
            {
                // Screens that are not yet Initialized stay on the list but are skipped, so a
                // screen added before it finishes setting up is not updated.
                if (updating[i].Initialized)
                {
                    updating[i].Update();
                }
            }

            //Recompute the update list and any GameScreen objects underneath blocking input will be
            //removed
            updating.Clear();
            // The list is rebuilt from the whole collection because input blocking is worked out
            // on its own, separately from update blocking.
            count = gameScreens.Count;
            for (int i = 0; i < count; i++)
            {
                updating.Add(gameScreens[i]);
            }



            //Now check to see if input should be blocked (including game states that need to override it)
            count = gameScreens.Count;
            // The same top-down rule as for updates, but driven by BlocksInput and
            // OverrideInputBlocked.
            for (int i = count - 1; i >= 0; i--)
            {
                if (gameScreens[i].BlocksInput)
                {
                    if (i > 0)
                    {
                        for (int j = i - 1; j >= 0; j--)
                        {
                            if (!gameScreens[j].OverrideInputBlocked)
                            {
                                updating.Remove(gameScreens[j]);
                            }
                        }
                    }
                    break;
                }
            }

            //Lastly need to set the IsAllowInput property GameScreen flag which then allows
            //or blocks HandleInput methods from running
            count = gameScreens.Count;
            for (int i = 0; i < count; i++)
            {
                //First determine if the screen had input disabled through InputDisabled property
                if (!gameScreens[i].InputDisabled)
                {
                    // A screen is allowed input only if it survived the input-blocking pass above.
                    gameScreens[i].IsInputAllowed = updating.Contains(gameScreens[i]);
                }
                else //if Yes, then explicitly give the false value
                {
                    gameScreens[i].IsInputAllowed = false;
                }
            }
        }

        /// <summary>
        /// Shared scratch list for the draw pass, cleared at the start of each Draw.
        /// </summary>
        static List<GameScreen> drawing = new List<GameScreen>();
        /// <summary>
        /// Called from within Game1's Draw method. Allows the collection of game screens to be drawn
        /// </summary>
        /// <param name="gameTime">The instance of the GameTime object in use</param>
        public static void Draw(GameTime gameTime,ComponentOfType RenderType)
        {
            engineGameTime = gameTime;
            //First determine if anything in the gameStates collection needs drawing
            drawing.Clear();
            // The colour target is cleared to black and the depth buffer to 1.0 before any screen
            // draws.
            GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);
            // Deferred mode holds sprites until End, so screens can make 3D draw calls inside this
            // Begin/End pair, and all queued 2D sprites are drawn after them, on top.
            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            int count = gameScreens.Count;
            for (int i = 0; i < count; i++)
            {
                // Only visible screens go on the list, but the blocking test below still walks the
                // full collection, so an invisible screen that blocks drawing still hides the
                // screens below it.
                if(gameScreens[i].Visible )
                {
                    drawing.Add(gameScreens[i]);
                }
            }

            //First determine if anything in the Call Stack is blocking drawing. If so
            //remove any GameScreen objects from the list whose Draw method may be executed underneath
            //the game screen that is blocking drawing
           
            count = gameScreens.Count;
            for (int i = count - 1; i >= 0; i--)
            {
                if (gameScreens[i].BlocksDraw)
                {
                    if (i > 0)
                    {
                        for (int j = i - 1; j >= 0; j--)
                        {
                            if (!gameScreens[j].OverrideDrawBlocked)
                            {
                                // Screens that were never added because they are invisible simply
                                // fail to be removed here.
                                drawing.Remove(gameScreens[j]);
                            }
                        }
                    }
                    break;
                }
            }



            //At this point, can now draw all GameScreens (that make it) on the drawing list
            count = drawing.Count;
            for (int i = 0; i < count; i++)
            {

                // As in Update, screens that are not yet initialized are skipped.
                if (drawing[i].Initialized)
                {
                    drawing[i].Draw(RenderType);

                   
                }
            }
                // Ending the batch draws every queued sprite; the device states set after it undo
                // the blend, depth and sampler settings that SpriteBatch leaves behind, so the
                // next frame's 3D drawing starts from defaults.
                SpriteBatch.End();

                //reset spritebatch parameters back to normal
                GraphicsDevice.BlendState = BlendState.Opaque;
                GraphicsDevice.DepthStencilState = DepthStencilState.Default;
                GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
                
            }
      
    }
}
