/*
 * Shows a text string over a background texture and can slide both horizontally. A small state
 * machine (None, Start, Stop, End) drives the motion: setting DisplayHelpWindow picks the start
 * point and state, Update moves currentPos by speed on each call and drags the background
 * rectangle along, and drawing happens only while the state is not None. WindowSize should be set
 * before showing the window, because it fixes both the resting text position and the hidden start
 * point one window width to the left.
 */
using System;

using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ValdaLor {
    public class HelpWindow : Component {
        /// <summary>
        /// None means nothing is drawn, Start is sliding in, Stop is resting at the final position,
        /// and End is sliding out.
        /// </summary>
        private enum WindowState { None, Start, Stop, End }

        #region Field region

        private bool dynamic = false;
        
        bool useTimeCounter = true;
        private string text = string.Empty;
        float exitCountDown = 5.0f;

        float speed = 0.2f;

        int textYOffset = 2;
        int textXOffset = 2;
        Vector2 position = Vector2.Zero;

        SpriteBatch spriteBatch;

        Texture2D locBackground;

        SpriteFont locFont;

        WindowState state = WindowState.None;

        bool displayHelpWindow = false;

        Vector2 windowPosition;

        Rectangle windowSize;
        Vector2 textPos;
        Vector2 initialtextPos;
        Vector2 currentPos;

        Color textColor;
        Color color2;

        #endregion

        #region Property region

        public bool Dynamic {
            set { dynamic = value; }
            get { return dynamic; }
        }

        public float Speed {
            set { speed = value; }
            get { return speed; }
        }

        public Texture2D TextureBackgound {
            set { locBackground = value; }
            get { return locBackground; }
        }

        public Rectangle WindowSize {
            set {
                // The resting text spot is the rectangle corner plus the offsets, and the hidden
                // spot is one full width further left; with X=100, Width=300 and offsets of 2,
                // textPos.X is 102 and initialtextPos.X is -198.
                windowSize = value;
                textPos.X = windowSize.X + textXOffset;
                textPos.Y = windowSize.Y + textYOffset;

                initialtextPos.X = textPos.X - windowSize.Width;
                initialtextPos.Y = textPos.Y;
            }
            get { return windowSize; }
        }

        public Vector2 WindowPosition {
            set {
                windowPosition = value;
                // Rectangle and text move only once a size exists; without one, windowPosition is
                // just the draw origin of the unscaled texture. initialtextPos is not recomputed
                // here and keeps the value from the last WindowSize set.
                if (windowSize != Rectangle.Empty) {
                    windowSize.X = (int)windowPosition.X;
                    windowSize.Y = (int)windowPosition.Y;

                    textPos.X = windowPosition.X + textXOffset;
                    textPos.Y = windowPosition.Y + textYOffset;
                }
            }
            get { return windowPosition; }
        }

        public Texture2D WindowTexture {
            set { locBackground = value; }
            get { return locBackground; }
        }

        public SpriteFont TextFont {
            set { locFont = value; }
            get { return locFont; }
        }

        public bool DisplayHelpWindow {
            set { 
                displayHelpWindow = value;
                // Showing always restarts the slide from the hidden spot, even if the window is
                // already shown, and hiding slides out from the resting spot (a window that does
                // not slide hides at once).
                if (displayHelpWindow) {
                    state = WindowState.Start;
                    currentPos = initialtextPos;
                }
                else {
                    state = dynamic ? WindowState.End : WindowState.None;
                    currentPos = textPos;
                }
            }
            get { return displayHelpWindow; }
        }

        /// <summary>
        /// A new offset takes effect only on the next WindowSize or WindowPosition set, since
        /// textPos is computed there.
        /// </summary>
        public int TextYOffset {
            set {
                textYOffset = value;
            }
            get { return textYOffset;}
        }

        public int TextXOffset {
            set {
                textXOffset = value;
            }
            get { return textXOffset; }
        }

        public bool UseTimeCounter {
            get { return useTimeCounter; }
            set { useTimeCounter = value; }
        }

        public string WindowText {
            get { return text; }
            set { text = value; }
        }

        public float ExitCountDown {
            set { exitCountDown = value; }
            get { return exitCountDown; }
        }

        #endregion

        public HelpWindow(string windowTextureName, ref SpriteFont spriteFont) {
            Initialize(windowTextureName, ref spriteFont);
        }
        public HelpWindow(string windowTextureName, ref SpriteFont spriteFont, GameScreen parent) : base(parent) {
            Initialize(windowTextureName, ref spriteFont);
        }

        /// <summary>
        /// The background is loaded through Engine.Content by asset name, and the sprite batch is
        /// the engine's shared one.
        /// </summary>
        private void Initialize(string windowTextureName, ref SpriteFont spriteFont) {
            spriteBatch = Engine.SpriteBatch;
            //LoadContent
            locBackground = Engine.Content.Load<Texture2D>(windowTextureName);
            locFont = spriteFont;
        }

        public void Reset() {
            // Hides at once with no slide-out, because the None state stops all drawing.
            currentPos = initialtextPos;
            state = WindowState.None;
            displayHelpWindow = false;
        }

        public override void Update() {
            if (Visible) {
                // The countdown is checked only while the window is shown and the timer is
                // enabled; when Util.CheckTimeCounter returns true, Util.TimeFlagStart is cleared.
                if (displayHelpWindow && useTimeCounter) {
                    if (Util.CheckTimeCounter(exitCountDown)) {
                        Util.TimeFlagStart = false;
                    }
                }

                if (dynamic) {
                    if (state == WindowState.Start) {
                        // At speed 0.2, going from -198 to 102 takes 1500 Update calls. The last
                        // step may pass textPos.X, so the else branch snaps it back. The rectangle
                        // stays textXOffset pixels left of the text.
                        if (currentPos.X < textPos.X) {
                            currentPos.X += speed;
                            windowSize.X = (int)currentPos.X - textXOffset;
                        }
                        else {
                            currentPos.X = textPos.X;
                            state = WindowState.Stop;
                        }
                    }
                    else
                        if (state == WindowState.End) {
                            // Mirrors the slide-in, and reaching the hidden spot sets None so
                            // nothing is drawn.
                            if (currentPos.X > initialtextPos.X) {
                                currentPos.X -= speed;
                                windowSize.X = (int)currentPos.X - textXOffset;
                            }
                            else {
                                currentPos.X = initialtextPos.X;
                                state = WindowState.None;
                            }
                        }

                }
                else {
                    // Without sliding, the text snaps to its resting spot on every call, and the
                    // state set by DisplayHelpWindow alone decides visibility.
                    currentPos = textPos;
                }
            }

        }

        public override void Draw() {
            DrawHelp();
        }

        public void DrawHelp() {
            if (Visible) {
                DrawText();
            }
        }

        public void SetParameters(string theDisplayText, Vector2 pos, Color textColor, Color color2) {
            // Only the text and the colours are kept; textColor is used for the string.
            text = theDisplayText;
            this.textColor = textColor;
            this.color2 = color2;
        }

        public void DrawText() {
            // The text is drawn at currentPos, not centred. The background is tinted silver and
            // stretched to windowSize when a size is set.
            if (state != WindowState.None) {
                if (windowSize != Rectangle.Empty) {
                    spriteBatch.Draw(locBackground, windowSize, Color.Silver);
                } else
                    spriteBatch.Draw(locBackground, windowPosition, Color.Silver);

                spriteBatch.DrawString(locFont, text, currentPos, textColor);
            }
        }

        public void AssignParent(GameScreen parent) {
            // The Contains check keeps the window from being added twice to the parent's
            // components.
            if (!parent.components.Contains(this)) {
                parent.components.Add(this);
            }
        }

        #region IDisposable Members

        public override void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing) {
            lock (this) {
                // Only references are cleared, and Dispose is not called on the texture or the
                // font.
                if (disposing) {
                    //Dispose content
                    locBackground = null;
                    locFont = null;
                    text = null;
                }
            }
        }
        #endregion
    }
}
