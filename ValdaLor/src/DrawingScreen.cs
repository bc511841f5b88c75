/*
 * Draws a 2D text screen through Engine.SpriteBatch: an optional background stretched over the
 * viewport, a heading, body text and a footer, plus A/B "Continue" and "Back" prompts when their
 * flags are set. Fonts and colours start from SetUp, and AddHeading, AddText and AddFooter store
 * strings and work out centred positions from measured widths when they are called. Draw renders
 * only while both this component and its parent are visible. It expects the sprite batch to be
 * between Begin and End when it runs.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;

namespace ValdaLor
{
    public class DrawingScreen: Component, I3DComponent
    {
        SpriteFont headingFont;
        public SpriteFont HeadingFont
        {
            get { return headingFont; }
            set { headingFont = value; }
        }

        SpriteFont bodyFont;
        public SpriteFont BodyFont
        {
            get { return bodyFont; }
            set { bodyFont = value; }
        }

        Texture2D spriteTexture;
        string heading;
        string text; 
        string footer;

        Color headingColor; 
        public Color HeadingColor
        {
            get { return headingColor; }
            set { headingColor = value; }
        }

        Color bodyColor;
        public Color BodyColor
        {
            get { return bodyColor; }
            set { bodyColor = value; }
        }

        Texture2D buttonTexture_A;
        Texture2D buttonTexture_B; 
        Rectangle rectangle;
        Rectangle footerButtonRect;
        Vector2 headingPos;
        Vector2 textPos;
        Vector2 footerTextPos;
        int footerWidth;

        public bool SelectionEnabled = false;
        public bool BackEnabled = false; 

        public DrawingScreen()
        {
            // Without a texture no background is drawn; the font comes from the FontManager
            // service.
            SetUp(null, Engine.Services.GetService<FontManager>().GetFont());
        }

        public DrawingScreen(ref Texture2D spriteTexture, GameScreen parent)
            : base(parent)
        {
            SetUp(spriteTexture, Engine.Services.GetService<FontManager>().GetFont()); 
        }

        public DrawingScreen(ref Texture2D spriteTexture, ref SpriteFont spriteFont, GameScreen Parent)
            : base(Parent)
        {
            SetUp(spriteTexture, spriteFont); 
        }

        /// <summary>
        /// Heading and body share one font and start red. The background rectangle is sized to the
        /// viewport as it is at construction.
        /// </summary>
        void SetUp(Texture2D spriteTexture, SpriteFont spriteFont)
        {         
            this.spriteTexture = spriteTexture;
            headingFont = spriteFont;
            bodyFont = spriteFont;

            headingColor = Color.Red;
            bodyColor = Color.Red;

            // Both prompt icons are loaded through Engine.Content each time a screen is set up.
            buttonTexture_A = Engine.Content.Load<Texture2D>("Content/Buttons/A");
            buttonTexture_B = Engine.Content.Load<Texture2D>("Content/Buttons/B");
            rectangle = new Rectangle(0, 0, Engine.GraphicsDevice.Viewport.Width, Engine.GraphicsDevice.Viewport.Height);
        }

        public void AddHeading(string heading, SpriteFont spriteFont)
        {
            this.heading = heading;
            headingFont = spriteFont;
            int headingWidth = (int)headingFont.MeasureString(heading).X;
            // Centring is half the viewport minus half the text, in integer pixels; a 1280-wide
            // viewport and a 301-pixel heading give x = 640 - 150 = 490, at a fixed y of 100.
            this.headingPos = new Vector2(Engine.GraphicsDevice.Viewport.Width / 2 - (headingWidth / 2), 100);
        }

        public void AddHeading(string heading)
        {
            this.heading = heading;
            // Measured with whatever headingFont is current, so a font set later does not move the
            // heading.
            int headingWidth = (int)headingFont.MeasureString(heading).X;
            this.headingPos = new Vector2(Engine.GraphicsDevice.Viewport.Width / 2 - (headingWidth / 2), 100);
        }

        public void AddText(string text, SpriteFont spriteFont)
        { 
            // The font is swapped before AddText measures, so the position matches the font that
            // draws it.
            bodyFont = spriteFont;
            AddText(text);
        }

        public void AddText(string text)
        { 
            if (text != null){
                this.text = text;

                // When the text contains CRLF only the first line is measured, so for
                // "Resume\r\nQuit" the width of "Resume" sets x. Later lines start at that same x
                // rather than each being centred. Body text sits at y = 200.
                int textWidth = (text.IndexOf("\r\n", StringComparison.Ordinal) != -1) ? (int)bodyFont.MeasureString(text.Substring(0, text.IndexOf("\r\n", StringComparison.Ordinal))).X : (int)bodyFont.MeasureString(text).X;
                textPos = new Vector2(Engine.GraphicsDevice.Viewport.Width / 2 - (textWidth / 2), 200);
            }
            else this.text = null;
        }

        public void AddFooter(string footerText)
        {
            footer = footerText;
            // The footer is measured and drawn with headingFont, not bodyFont.
            footerWidth = (int)headingFont.MeasureString(footer).X;
            // Draw overwrites this rectangle whenever either button prompt is enabled.
            footerButtonRect = new Rectangle(Engine.GraphicsDevice.Viewport.Width / 2 - (footerWidth / 2) + 130, 600, 50, 50);
            footerTextPos = new Vector2(Engine.GraphicsDevice.Viewport.Width / 2 - (footerWidth / 2), 600);
        }

        public override void Draw()
        {
            if (Visible && parent.Visible)
            {
                if (spriteTexture != null)
                {
                    // White tint draws the texture with its own colours.
                    Engine.SpriteBatch.Draw(spriteTexture, rectangle, Color.White);
                }

                if (heading != null)
                {
                    Engine.SpriteBatch.DrawString(headingFont, heading, headingPos, headingColor);
                }

                if (text != null)
                {
                    Engine.SpriteBatch.DrawString(bodyFont, text, textPos, bodyColor);
                }

                if (footer != null)
                {
                    // Recomputed every frame from the cached width, because the prompt code below
                    // reuses footerTextPos as scratch space; the footer is always white at y =
                    // 600.
                    footerTextPos = new Vector2(Engine.GraphicsDevice.Viewport.Width / 2 - (footerWidth / 2), 600);
                    Engine.SpriteBatch.DrawString(headingFont, footer, footerTextPos, Color.White);
                }

                if (SelectionEnabled)
                {
                    // The Continue icon is 40x40 at the horizontal centre, 90 pixels above the
                    // bottom, with its label 55 pixels right and 100 above the bottom. On 1280x720
                    // that is the icon at (640,630) and the label at (695,620).
                    footerButtonRect.X = Engine.GraphicsDevice.Viewport.Width / 2;
                    footerButtonRect.Y = Engine.GraphicsDevice.Viewport.Height - 90;
                    footerButtonRect.Width = 40;
                    footerButtonRect.Height = 40;
                    Engine.SpriteBatch.Draw(buttonTexture_A, footerButtonRect, Color.White);

                    footerTextPos.X = Engine.GraphicsDevice.Viewport.Width / 2 + 55;
                    footerTextPos.Y = Engine.GraphicsDevice.Viewport.Height - 100;
                    Engine.SpriteBatch.DrawString(headingFont, "Continue", footerTextPos, Color.White);
                }

                if (BackEnabled)
                {
                    // Back sits 250 pixels right of Continue, so on 1280x720 the icon is at
                    // (890,630) and the label at (945,620); both prompts can show at once.
                    footerButtonRect.X = Engine.GraphicsDevice.Viewport.Width / 2 + 250;
                    footerButtonRect.Y = Engine.GraphicsDevice.Viewport.Height - 90;
                    footerButtonRect.Width = 40;
                    footerButtonRect.Height = 40;
                    Engine.SpriteBatch.Draw(buttonTexture_B, footerButtonRect, Color.White);

                    footerTextPos.X = Engine.GraphicsDevice.Viewport.Width / 2 + 305;
                    footerTextPos.Y = Engine.GraphicsDevice.Viewport.Height - 100;
                    Engine.SpriteBatch.DrawString(headingFont, "Back", footerTextPos, Color.White);
                }

            }
        }

        #region I3DComponent Members

        public Vector3 Position
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public Vector3 EulerRotation
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public Matrix Rotation
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public Vector3 Scale
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// An auto-property, separate from the private rectangle field that sizes the background.
        /// </summary>
        public virtual Rectangle Rectangle
        {
            get;
            set;
        }

        public BoundingBox BoundingBox
        {
            get {
                throw new NotImplementedException();
            }
        }

        #endregion

        public override void Dispose()
        {
            Dispose(true); GC.SuppressFinalize(this);
        }
        protected override void Dispose(Boolean disposing)
        {
            lock (this)
            {
                if (disposing) { }
            }
        }
    }
}
