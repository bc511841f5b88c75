/*
 * Shows one line of hint text, optionally over a texture backdrop sized to fit that text. Font,
 * message, color, texture, position and visibility are plain properties read at draw time, and
 * Draw renders only while both the component's Visible flag and ShowHint are true. Both
 * constructors take the font from the engine's FontManager service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ValdaLor
{
    public class HintSystem : Component
    {
        /// <summary>
        /// Default top-left corner of the drawn text, in screen pixels.
        /// </summary>
        Vector2 position = new Vector2(400, 600);
        List<string> msg;
        int count;
        StringBuilder message = new StringBuilder();
        Color color = Color.White;
        SpriteFont menuFont;

        Texture2D texture = null;
        Rectangle rectangle = Rectangle.Empty;
        bool showHint;


        public SpriteFont Font
        {
            get { return menuFont; }
            set { menuFont = value; }
        }

        public StringBuilder Message
        {
            get { return message; }
            set { message = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public bool ShowHint
        {
            get { return showHint; }
            set { showHint = value; }
        }

        /// <summary>
        /// Keeps the caller's list reference rather than a copy, so later changes to that list are
        /// seen here.
        /// </summary>
        public HintSystem(ref List<string> messages)
        {
            msg = messages;
            menuFont = Engine.Services.GetService<FontManager>().GetFont();

        }

        public HintSystem(ref List<string> messages, GameScreen parent) 
            : base(parent)
        {
            msg = messages;
            menuFont = Engine.Services.GetService<FontManager>().GetFont();
        }

        /// <summary>
        /// Adds this hint to the parent's component list only if it is not already there, so
        /// repeated calls never add it twice.
        /// </summary>
        public void AssignParent(GameScreen parent)
        {
            if (!parent.components.Contains(this))
                parent.components.Add(this);
        }

        public void Reset()
        {
            count = 0;
        }

        public override void Update()
        {
        }

        public override void Draw()
        {
            DrawHint();
        }

        public void DrawHint()
        {
            if (Visible && showHint)
            {
                if (texture != null)
                {
                    // The backdrop starts 10 pixels left of the text and is 20 wider, leaving 10
                    // pixels of margin on each side; text measuring 200 by 30 at (400, 600) gives
                    // a rectangle at (390, 600) sized 220 by 30.
                    rectangle.X = (int)position.X - 10;
                    rectangle.Y = (int)position.Y;
                    rectangle.Width = (int)menuFont.MeasureString(message).X + 20;
                    rectangle.Height = (int)menuFont.MeasureString(message).Y;
                    // Drawn before the string so the text appears on top of the backdrop.
                    Engine.SpriteBatch.Draw(texture, rectangle, Color.White);
                }

                Engine.SpriteBatch.DrawString(menuFont, message, position, color);
            }
        }
    }
}
