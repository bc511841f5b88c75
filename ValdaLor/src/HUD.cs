/*
 * Tracks remaining lives and seconds, draws them as bars beside a score read from a shared value
 * pool, and tells the engine when either reaches zero. Construction copies the starting lives and
 * seconds into both the current and the total fields and resolves the font. Each Update pulls the
 * remaining seconds from the shared time counter, recomputes the bar widths and checks both
 * limits. Draw renders everything in its own sprite batch pass, then sets device states back for
 * 3D drawing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ValdaLor {
    public class HUD : Component, I2DComponent{        
        private string fontName = string.Empty;
        public SpriteFont Font
        {
            get
            {
                return font;
            }
            set
            {
                font = value;
            }
        }
        public string FontName
        {
            get
            {
                return fontName;
            }
            set
            {
                fontName = value;
                // Setting FontName replaces the font fetched in SetUp, which always used the empty
                // default name because the constructor runs before any property can be set.
                font = Engine.Services.GetService<FontManager>().GetFont(fontName);
            }
        }        

        private GraphicsDevice device;        
        private SpriteFont font;
        /// <summary>
        /// While this is false, the next Update clears Util.TimeFlagStart once before reading the
        /// time counter. It is internal, so other engine code can clear it again.
        /// </summary>
        internal bool startFlag = false;
        private SpriteBatch spriteBatch;        
        private int howManyLives;
        public int Lives
        {
            get { return howManyLives; }
            set { howManyLives = value; }
        }
        private int totalLives;
        public int TotalLives
        {
            get { return totalLives; }
            set { totalLives = value; }
        }
        private int gameScore;
        public int GameScore
        {
            get { return gameScore; }
            set { gameScore = value; }
        }
        private string scoreString;
        private int howManySeconds;
        public int Seconds
        {
            get { return howManySeconds; }
            set { howManySeconds = value; }
        }
        private int totalSeconds;
        public int TotalSeconds
        {
            get { return totalSeconds; }
            set { totalSeconds = value; }
        }
        private Texture2D healthTexture;
        private Texture2D timeTexture;
        private int healthBarLength;
        private int timeBarLengh;
        private string healthTextureName = string.Empty;
        private string timeTextureName;
        public string TimeTexture
        {
            get
            {
                return timeTextureName;
            }
            set
            {
                timeTextureName = value;
                // The texture loads at once from the "Content/" folder. Until either bar texture
                // is set, Draw falls back to a plain colored rectangle.
                timeTexture = Engine.Content.Load<Texture2D>("Content/" + timeTextureName);
            }
        }
        public string HealthTexture
        {
            get
            {
                return healthTextureName;
            }
            set 
            {
                healthTextureName = value;
                healthTexture = Engine.Content.Load<Texture2D>("Content/" + healthTextureName);
            }
        }
        private Rectangle rectangle;
        public virtual Rectangle Rectangle 
        {
            get
            {
                return rectangle;
            }
            set
            {
                rectangle = value;
            }
        } 
        
        /// <summary>
        /// scoreString is a key into GlobalVariablePool that is read on every Draw, not the text
        /// shown on screen.
        /// </summary>
        public HUD(int localHowManyLives, int localHowManySeconds, string scoreString)
        {            
            SetUp(localHowManyLives, localHowManySeconds, scoreString);
        }
        public HUD(int localHowManyLives, int localHowManySeconds, string scoreString, GameScreen parent)
            : base(parent)
        {            
            SetUp(localHowManyLives, localHowManySeconds, scoreString);
        }

        private void SetUp(int localHowManyLives, int localHowManySeconds, string scoreString)
        {
            howManyLives = localHowManyLives;
            totalLives = localHowManyLives;
            this.scoreString = scoreString;
            howManySeconds = localHowManySeconds;
            totalSeconds = localHowManySeconds;
            device = Engine.GraphicsDevice;            
            font = Engine.Services.GetService<FontManager>().GetFont(fontName);
            spriteBatch = new SpriteBatch(device);
            IsDisposable = false;
            LoadContentForHUD();
        }
        private void LoadContentForHUD()
        {
            // The health bar is 10 pixels per life, so 3 lives make a 30-pixel bar. The time bar
            // is one pixel per remaining second.
            healthBarLength = howManyLives * 10;
            timeBarLengh = howManySeconds;
        }
        public void UpdateHUD(int lives)
        {
            howManyLives = lives;
        }
        /// <summary>
        /// Resets both the current and the total seconds, so the countdown in Update is measured
        /// against the new total.
        /// </summary>
        public void UpdateHUDTime(int timeSeconds)
        {
            howManySeconds = timeSeconds;
            totalSeconds = howManySeconds;
        }
        public override void Update()
        {
            if (startFlag == false)
            {
                Util.TimeFlagStart = false;
                startFlag = true;
            }            
            // When Util.CheckTimeCounter(totalSeconds) returns false, the remaining seconds come
            // from CheckTimeCounterValue, truncated to int. Otherwise the previous value stays.
            if (!Util.CheckTimeCounter(totalSeconds))
            {
                howManySeconds = (int)Util.CheckTimeCounterValue(totalSeconds);
            }
            healthBarLength = howManyLives * 10;
            timeBarLengh = howManySeconds;
            // Both checks run on every update. If lives and time hit zero in the same frame, the
            // time-over state is written last and wins.
            if (howManyLives <= 0)
            {
                Engine.TriggerState = TriggerStates.LevelLivesOver;
                Engine.TriggerJob = TriggerJob.On;
            }
            if (howManySeconds <= 0)
            {
                Engine.TriggerState = TriggerStates.LevelTimeOver;
                Engine.TriggerJob = TriggerJob.On;
            }
        }
        public override void Draw()
        {
            // Immediate sort mode draws each call in the order issued. The score row sits at y 30
            // even though it is drawn after the time row at y 50.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            spriteBatch.DrawString(font, "Health :", new Vector2(0, 10), Color.Purple);
            // A missing texture is replaced by a rectangle from Util.DrawRectangle and stored in
            // the field, so the fallback is built only on the first Draw.
            healthTexture = healthTexture != null ? healthTexture : Util.DrawRectangle(Color.Red);
            spriteBatch.Draw(healthTexture, new Rectangle(80, 10, healthBarLength, 24), Color.White);
            spriteBatch.DrawString(font, "Time   :", new Vector2(0, 50), Color.Red);
            timeTexture = timeTexture != null ? timeTexture : Util.DrawRectangle(Color.Green);
            spriteBatch.Draw(timeTexture, new Rectangle(80, 50, timeBarLengh, 24), Color.White);            
            spriteBatch.DrawString(font, "Score  :", new Vector2(0, 30), Color.Red);
            // GameScore is not used here. The number shown is the pool value under scoreString,
            // converted with ToString.
            spriteBatch.DrawString(font, GlobalVariablePool.GetValue(scoreString).ToString(), new Vector2(80, 30), Color.Red);
            spriteBatch.End();
            // SpriteBatch leaves alpha blending, no depth testing and clamped sampling in place.
            // These lines restore opaque blending, default depth and wrap addressing on sampler 0
            // for later 3D draws.
            device.BlendState = BlendState.Opaque;
            device.DepthStencilState = DepthStencilState.Default;
            device.SamplerStates[0] = SamplerState.LinearWrap;
        }
        public override void Dispose()
        {
        }        
        protected override void Dispose(bool disposing)
        {
            lock (this)
            {
                if (disposing)
                {
                    font = null;
                    healthTexture.Dispose();
                    healthTexture.Dispose();
                    timeTexture.Dispose();
                }
            }
        }
    }
}
