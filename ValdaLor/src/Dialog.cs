/*
 * Draws a text box: a background texture at TextPosition with the message word-wrapped and aligned
 * inside a rectangle inset from that texture. Draw first checks an optional time counter, then
 * builds the inset rectangle and calls DrawStr inside a SpriteBatch Begin/End pair. DrawStr splits
 * the message on newlines, lets ProcessLines wrap the lines in place and measure the block, then
 * places and draws each line. DrawStr draws with the shared spriteBatch and the fields lines, pos,
 * txt, size and textRect, so it must run between Begin and End. After drawing, Draw resets the
 * device's blend, depth and sampler states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ValdaLor
{
    public class Dialog : Component
    {
        /// <summary>
        /// Starts true; Draw sets it false once the time counter reports expiry, and nothing is
        /// drawn until it is set true again.
        /// </summary>
        private bool showHelp = true;
        private Texture2D localtex;
        private string localText;
        private SpriteBatch spriteBatch;
        private int localSeconds = 0;
        private Microsoft.Xna.Framework.Graphics.SpriteFont fnt;
        private Color col;
        private Vector2 texPosition;
        private TextAlignment textAligned = TextAlignment.TopLeft;
        private bool useTimeCounter = false;
        private int gTime = 0;
        /// <summary>
        /// Reused on every Draw as the area the text is wrapped and aligned within.
        /// </summary>
        private Rectangle rectangle = Rectangle.Empty;

        public TextAlignment TextAlign { get { return textAligned; } set { textAligned = value; } }

        public string Message { get { return localText; } set { localText = value; } }
        public Vector2 TextPosition { get { return texPosition; } set { texPosition = value; } }
        public Texture2D backgroundTexture { get { return localtex; } set { localtex = value; } }
        public int HowmanySeconds { get { return localSeconds; } set { localSeconds = value; } }
        public bool ShowHelp { get { return showHelp; } set { showHelp = value; } }
        public bool UseTimeCounter { get { return useTimeCounter; } set { useTimeCounter = value; } }
        public Color Color { get { return col; } set { col = value; } }
        public SpriteFont Font { get { return fnt; } set { fnt = value; } }

        /// <summary>
        /// The texture is passed by ref but only read; the dialog keeps its own reference. Each
        /// dialog creates its own SpriteBatch, which Dispose releases.
        /// </summary>
        public Dialog(string text, Color color, ref Texture2D tex, Vector2 texPos, int secnds)
        {
            spriteBatch = new SpriteBatch(Engine.GraphicsDevice);
            fnt = Engine.Services.GetService<FontManager>().GetFont();
            localText = text;
            backgroundTexture = tex;
            col = color;
            texPosition = texPos;
            localSeconds = secnds;
        }

        public Dialog(string text, Color color, ref Texture2D tex, Vector2 texPos, int secnds, GameScreen Parent)
            : base(Parent)
        {
            spriteBatch = new SpriteBatch(Engine.GraphicsDevice);
            fnt = Engine.Services.GetService<FontManager>().GetFont();
            localText = text;
            backgroundTexture = tex;
            col = color;
            texPosition = texPos;
            localSeconds = secnds;
        }

        /// <summary>
        /// textBounds is set to r before the early returns, so a null or empty message still yields
        /// a value for the out parameter.
        /// </summary>
        public void DrawStr(Rectangle r, Color col, TextAlignment align, bool performWordWrap, Vector2 offsett, out Rectangle textBounds)
        {
            textBounds = r;

            if (localText == null)
                return;

            if (localText == string.Empty)
                return;

            // One entry per explicit line; ProcessLines may insert more entries when it wraps.
            lines = new List<string>();
            lines.AddRange(localText.Split('\n'));

            // textRect's width is the widest line and its height is the line count times
            // LineSpacing; only its height is used for vertical placement.
            textRect = ProcessLines(fnt, r, performWordWrap, lines);
            pos = new Vector2(r.X, r.Y);
            // 0 means left, 1 centered, 2 right. The Top cases leave pos.Y at r.Y.
            int alignX = 0;

            switch (align)
            {
                case TextAlignment.Bottom:
                    pos.Y = r.Bottom - textRect.Height;
                    alignX = 1;
                    break;

                case TextAlignment.BottomLeft:
                    pos.Y = r.Bottom - textRect.Height;
                    alignX = 0;
                    break;

                case TextAlignment.BottomRight:
                    pos.Y = r.Bottom - textRect.Height;
                    alignX = 2;
                    break;

                case TextAlignment.Left:
                    // Integer centering, e.g. r.Height 100 and textRect.Height 40 give pos.Y = r.Y
                    // + 50 - 20 = r.Y + 30.
                    pos.Y = r.Y + ((r.Height / 2) - (textRect.Height / 2));
                    alignX = 0;
                    break;

                case TextAlignment.Middle:
                    pos.Y = r.Y + ((r.Height / 2) - (textRect.Height / 2));
                    alignX = 1;
                    break;

                case TextAlignment.Right:
                    pos.Y = r.Y + ((r.Height / 2) - (textRect.Height / 2));
                    alignX = 2;
                    break;

                case TextAlignment.Top:
                    alignX = 1;
                    break;

                case TextAlignment.TopLeft:
                    alignX = 0;
                    break;

                case TextAlignment.TopRight:
                    alignX = 2;
                    break;
            }

            for (int lineCount = lines.Count, i = 0; i < lineCount; i++)
            {
                txt = lines[i];
                size = fnt.MeasureString(txt);

                switch (alignX)
                {
                    case 0:
                        pos.X = r.X;
                        break;

                    case 1:
                        pos.X = r.X + ((r.Width / 2) - (size.X / 2));
                        break;

                    case 2:
                        pos.X = r.Right - size.X;
                        break;
                }

                // The offset applies only to where the text is drawn; textBounds does not include
                // it.
                spriteBatch.DrawString(fnt, txt, pos + offsett, col);
                // Advancing by LineSpacing matches the height ProcessLines added per line, so the
                // block fills exactly textRect.Height.
                pos.Y += fnt.LineSpacing;
            }

            textBounds = textRect;
        }

        // assumes that a string can always fit into a rectangle if it occupies a line by itself
        // if not, a character wrap could be performed instead of a word wrap
        internal static Rectangle ProcessLines(Microsoft.Xna.Framework.Graphics.SpriteFont fnt, Rectangle r, bool performWordWrap, List<string> lines)
        {
            // The result keeps r's X and Y; width and height are rebuilt from the measured lines.
            Rectangle newRect = r;
            newRect.Width = 0;
            newRect.Height = 0;

            int i = 0;
            // True while the next line was created by wrapping in this call, so further overflow
            // is prepended to it rather than inserting another new line.
            bool dontMoveDown = false;

            while (i < lines.Count)
            {
                string s = lines[i];
                Vector2 vs = fnt.MeasureString(s);
                // A line that is too wide stays at index i; each pass moves its last word to the
                // next line until it fits or has no space left.
                if (performWordWrap && vs.X > r.Width)
                {
                    string newBuild = string.Empty;
                    // A trailing space is trimmed before searching for a break and kept in
                    // newBuild, so the moved word stays separated from the next line's text.
                    if (s.EndsWith(" "))
                    {
                        newBuild = " ";
                        s = s.TrimEnd(new char[0]);
                    }

                    int index = s.LastIndexOf(" ");
                    // A line with no space cannot be split and is counted at its full width, which
                    // may exceed r.Width.
                    if (index == -1)
                    {
                        // no word break, so just leave the clipping on the same line
                        dontMoveDown = false;
                        vs = fnt.MeasureString(lines[i]);

                        if (vs.X > newRect.Width)
                            newRect.Width = (int)vs.X;

                        newRect.Height += fnt.LineSpacing;

                        i++;
                    }
                    else
                    {
                        string extra = s.Substring(index + 1);
                        // On the last line the moved word becomes a new line appended after it.
                        if (i == lines.Count - 1)
                        {
                            // last line, so just add the part after the space
                            lines.Add(extra);
                            dontMoveDown = true;
                        }
                        else
                        {
                            if (dontMoveDown)
                            {
                                // append the extra to the beginning of the next line
                                lines[i + 1] = extra + newBuild + lines[i + 1];
                            }
                            else
                            {
                                // insert the extra at the beginning of the next line
                                lines.Insert(i + 1, extra);
                                dontMoveDown = true;
                            }
                        }
                        // Keeps the space after the cut, e.g. "one two three" becomes "one two "
                        // with "three" moved down, and the same index is measured again.
                        lines[i] = s.Substring(0, index + 1);
                    }
                }
                else
                {
                    // can fit the string within the area
                    dontMoveDown = false;
                    // The width is measured as stored, including any trailing space left by
                    // wrapping.
                    vs = fnt.MeasureString(lines[i]);

                    if (vs.X > newRect.Width)
                        newRect.Width = (int)vs.X;

                    newRect.Height += fnt.LineSpacing;

                    i++;
                }
            }

            return newRect;
        }

        public override void Update()
        {
        }

        Vector2 size;
        Vector2 pos;
        string txt;
        List<string> lines;
        Rectangle textRect;
        Rectangle rect;
        public override void Draw()
        {
            if (Visible)
            {
                // When Util.CheckTimeCounter reports that localSeconds have passed, the dialog
                // hides itself and clears Util.TimeFlagStart.
                if (showHelp && useTimeCounter)
                {
                    if (Util.CheckTimeCounter(localSeconds))
                    {
                        showHelp = false;
                        Util.TimeFlagStart = false;
                    }
                }

                if (showHelp)
                {
                    // Text area is 20 px in from the left, 10 px down, and 30 px narrower and 50
                    // px shorter than the texture; a 300×200 texture at (100,50) gives
                    // (120,60,270,150).
                    rectangle.X = (int)(TextPosition.X) + 20;
                    rectangle.Y = (int)(TextPosition.Y) + 10;
                    rectangle.Width = backgroundTexture.Width - 30;
                    rectangle.Height = backgroundTexture.Height - 50;

                    // The background is drawn before the text so the text appears over it.
                    spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
                    spriteBatch.Draw(backgroundTexture, TextPosition, Color.White);
                    DrawStr(rectangle, col, TextAlign, true, Vector2.Zero, out rect);
                    spriteBatch.End();

                    // These reset the device's blend, depth and sampler states after the sprite
                    // pass so later drawing does not inherit the sprite pass's states.
                    Engine.GraphicsDevice.BlendState = BlendState.Opaque;
                    Engine.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
                    Engine.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
                }
            }
        }

        public override void Dispose()
        {
            Dispose(true);
            // Take yourself off the Finalization queue 
            // to prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            // Only the SpriteBatch is disposed; the texture, text and font references are just
            // cleared.
            lock (this)
            {
                if (disposing)
                {
                    // Dispose all managed resources.
                    spriteBatch.Dispose();
                    localtex = null;
                    localText = null;
                    fnt = null;
                }
            }
        }

        /// <summary>
        /// Adds this dialog to the parent's component list at most once, so repeated calls do not
        /// create duplicates.
        /// </summary>
        public void AssignParent(GameScreen parent)
        {
            if (!parent.components.Contains(this))
            {
                parent.components.Add(this);
            }
        }
    }
}
