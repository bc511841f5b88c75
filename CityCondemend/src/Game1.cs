using DPSF;
using SynapseGaming.LightingSystem.Core;
using System;
using System.Collections.Generic;
using System.Threading;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using ValdaLor;
using SynapseGaming.LightingSystem.Rendering;

namespace CityCondemend
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        private const string userPreferencesFile = "UserPreferences.xml";
        #region Data Member


        //PrestigeModeCheckBox
        List<CheckBox> lstPrestigeCheckBox = new List<CheckBox>();

        LightingSystemManager lightingSystemManager;
        SceneInterface sceneInterface;
        FrameBuffers frameBuffers;  // allocates backbuffer resolution render targets shared for rendering the scene
        SceneState sceneState;
        SceneEnvironment environment;
        LightingSystemPreferences preferences;
        SplashScreenGameComponent splashScreenGameComponent;
        Scene scene;

        GraphicsDeviceManager graphics;
        GraphicsDevice device;
        Camera camera;

        SpriteFont menuFont;
        SpriteFont screenFont;
        SpriteFont fpsFont;
        SpriteFont helpWindowFont;
        SpriteFont howToPlayFont;
        SpriteFont timerFont;
        FontManager fntMgr;

        KeyboardDevice keyboardDevice;
        GamepadDevice gamePadDevice;

        LevelManager levelManager;
        Level level1;
        Thread loadingContentThread;
        string threadMessage = string.Empty;
        bool threadFlag;

        GamepadDevice gamePadDevice1;
        GamepadDevice gamePadDevice2;
        GamepadDevice gamePadDevice3;
        GamepadDevice gamePadDevice4;


        float leftVibration, rightVibration;					// Used to controll the vibration level of the gamepad
        float RotationAngle;

        private event EventHandler VibrationChanged;            // Used to control the vibration of the gamepad

        public float LeftVibration
        {
            get
            {
                return leftVibration;
            }
            set
            {
                leftVibration = value;
                if (VibrationChanged != null) Game1_VibrationChanged(null, EventArgs.Empty);
            }
        }

        public float RightVibration
        {
            get
            {
                return rightVibration;
            }
            set
            {
                rightVibration = value;
                if (VibrationChanged != null) Game1_VibrationChanged(null, EventArgs.Empty);
            }
        }

        Texture2D backGroundTexture;
        Texture2D controlBackground;
        private Texture2D ammunoTex;
        private Texture2D batteriesTex;
        private Texture2D ghud_bgTex1;
        private Texture2D ghud_bgTex2;
        private Texture2D ghud_bgTex3;
        Texture2D shopBackGround;

        Vector2 loadingTextPos;
        Texture2D loadingTex;
        Texture2D achivementTexture;

        Texture2D prestigeTex;
        Texture2D lockTex;

        Texture2D buttonTexture_A;
        Texture2D buttonTexture_B;
        Texture2D buttonTexture_X;
        Texture2D buttonTexture_Y;
        Texture2D buttonTexture_LT_Trigger;
        Texture2D buttonTexture_LT_Thumbstick;
        Texture2D buttonTexture_DPad;

        Rectangle rectangle;

        BoundingBox tempBoundingBox = new BoundingBox();
        Sound gameAudio;

        VideoPlayer videoPlayer;
        Video myLogoVideo;
        string FailMassage = "You Failed";

        Vector3 minPos = new Vector3(-10000, -10000, -10000);
        Vector3 maxPos = new Vector3(10000, 10000, 10000);
        GamePlayState gameState;

        string trailModeMsg;
        string trailModeMsg1;

        CheckTime checkFlashScreenTime;

        //Timer Related Include Survival Mode.
        CheckTime survivalTimer;

        GamePadState gamePadState;


        bool gameHasControl;
        bool executeOnce;
        bool trailOnce;

        bool flashScreenDisplayed;
        bool loaded;


        bool pausedForGuide;
        bool pausedForConnectionLost;

        SynapseGaming.LightingSystem.Rendering.Avatar avatarObject;

        List<SunburnObject> lstTargetBuildings = new List<SunburnObject>();

        Texture2D ZoomTexture;
        ParticleSystem sniperFlash;

        BoundingBox testBox = new BoundingBox(new Vector3(307.543f, 0.726f, -34.652f), new Vector3(308.237f, 30.726f, -33.958f));

        CheckTime gameTimer;
        TimeSpan CurrentTime, TotalTime;
        private SkyBox skyBox;

        List<Vector3> lstIndicationPos = new List<Vector3>()
        {{Vector3.Zero},{Vector3.Zero},{Vector3.Zero},{Vector3.Zero}};

        Vector3 batMinPosition = new Vector3(100, 50, -200);
        Vector3 batMaxPosition = new Vector3(500, 150, 500);


        FrameRateCounter fps;

        static bool showLastMessage;
        static bool closeLastMessage;
        static bool IsBatAttacking;
        Color batColor;
        Color iconColor;

        string RoundDataDisplay = string.Empty;
        List<string> lstLevelEndData = new List<string>();

        List<BoundingOrientedBox> lstTestBox = new List<BoundingOrientedBox>();
        BoundingOrientedBox tempBox;
        SunburnObject tempObject;

        #region HUD
        Texture2D zombieHUDTex;
        Texture2D timerHUDTex;
        Texture2D indicationTexture;
        Texture2D batHudTexture;

        #endregion

        #region Shop Item
        Texture2D continueButtonTex;
        Texture2D shopButtonTex;
        #endregion

        #region Prestige Mode
        private Texture2D prestigeButtonTex;
        private Texture2D prestige_bat;
        private Texture2D prestige_breath;
        private Texture2D prestige_headshot;
        private Texture2D prestige_background;
        private Texture2D prestige_Star;
        #endregion

        #region BlinkTexture
        private Texture2D blink_BatTex;
        private Texture2D blink_FemaleTex;
        #endregion

        GlitchPostProcessor glitch;
        HighDynamicRangePostProcessor hdr;

        Quaternion q = Quaternion.Identity;
        #endregion

        #region Space Transform Data

        BoundingBox customBB = new BoundingBox();
        Vector3 customVector3 = new Vector3();
        Quaternion customQuaternion = new Quaternion();

        #endregion

        bool intensityFalling;
        bool highScoreLoaded;
        CheckTime checkTimeSound = new CheckTime();
        Weapon currentWeapon;
        float maxIntensity = 1.5f;
        float intensity;
        Vector2 pricePos;
        Vector2 pos = Vector2.Zero;
        Rectangle rect = Rectangle.Empty;
        float textureDefthValue;
        Texture2D transitionTexture;
        float indiCationScaleUp = 1f;
        float awardXpos = 200f;
        float awardYpos = 200f;
        float settingXpos;
        float timerScale;
        Vector2 tabPos = new Vector2(171, 132);
        Vector2 centerItemPos = new Vector2(415, 210);
        Vector2 downItemPos = new Vector2(415, 730);
        Vector2 topItemPos = new Vector2(415, -260);
        Texture2D menuUpTexture;
        Texture2D menuDownTexture;
        int MissionLevel;
        int DeliveranceLevel;
        int WeekendFunLevel;
        Vector3 tempPos;



        #region Method

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            videoPlayer = new VideoPlayer();

            // Allow the XNA to detect if a gamepad is connected or disconnected
            Components.Add(new GamerServicesComponent(this));

            // Initialize the splash screen component
            splashScreenGameComponent = new SplashScreenGameComponent(this, graphics);
            Components.Add(splashScreenGameComponent);

            // Initialize LightingSystem
            lightingSystemManager = new LightingSystemManager(Services, Content);

            // Prepare the scene for rendering
            sceneState = new SceneState();

            // The Scene Interface contains and manages all relevant rendering components, such as LightManager and RenderManager instances
            // It also loads and manages some of the underlying technologies, such as catalog, configurator, builder and compiler.
            sceneInterface = new SceneInterface(graphics);
            sceneInterface.CreateDefaultManagers(true);

            // The FrameBuffers instance creates and manages the lifetime of resources used to accumulate the final rendered scene, at the resolution of the device backbuffer
            frameBuffers = new FrameBuffers(graphics, DetailPreference.High, DetailPreference.High);

            // Assign FrameBuffers to our ResourceManager (IUnloadable) for simplified cleanup
            sceneInterface.ResourceManager.AssignOwnership(frameBuffers);
        }
        #endregion

        #region PrepareDeviceSettings
        /// <summary>
        /// Allows the game component to perform any setup it needs while preparing the GraphicsDevice settings
        /// </summary>
        private void PrepareDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
        {
            e.GraphicsDeviceInformation.PresentationParameters.RenderTargetUsage = RenderTargetUsage.PreserveContents;
        }
        #endregion

        #region Initialize
        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }
        #endregion
        #endregion
    }
}
