/*
 * Keeps named text entries, each with its own position, color and flag for showing the key as a
 * prefix, and draws them, optionally over a background texture stretched across the viewport.
 * Entries are added or updated by key. Overloads without a position stack new entries 20 pixels
 * apart, starting at (100, 100). DrawScreen draws on the engine's shared sprite batch without
 * calling Begin or End, so it has to run inside a batch opened elsewhere.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ValdaLor 
{
    /// <summary>
    /// スプライトで描く文字列等を管理するクラス
    /// キー名で操作します
    /// 
    /// (使用例)
    /// spriteController.Add("Number",number.ToString(),new Vector2(0,22),Color.Blue);
    /// </summary>
    public class DrawingSprites : Component, I2DComponent
    {        
        /// <summary>
        /// The entry is mutable, so an existing key can be updated in place rather than replaced.
        /// </summary>
        private class SpriteParams
        {
            private string dValue;
            public string Value
            {
                get { return dValue; }
                set { dValue = value; }
            }
            private Vector2 position;
            public Vector2 Position
            {
                get { return position; }
                set { position = value; }
            }
            private Color color;
            public Color Color
            {
                get { return color; }
                set { color = value; }
            }
            /// <summary>
            /// When false, the key is drawn in front of the value with no separator. For example,
            /// key "Lives: " with value "3" shows "Lives: 3".
            /// </summary>
            private bool displayOnlyValue;
            public bool DisplayOnlyValue
            {
                get { return displayOnlyValue; }
                set { displayOnlyValue = value; }
            }
        }        

        private string fontName = string.Empty;
        public string FontName
        {
            get
            {
                return fontName;
            }
            set
            {
                fontName = value;
                // Setting FontName replaces the font loaded in SetUp, which always uses the empty
                // default name because constructors run before property setters.
                spriteFont = Engine.Services.GetService<FontManager>().GetFont(fontName);                
            }
        }
        private SpriteFont spriteFont;
        private Dictionary<string, SpriteParams> dicsSprite;
        /// <summary>
        /// Holds the next slot for entries added without a position. It moves down 20 pixels per
        /// such Add and is never reset.
        /// </summary>
        private Vector2 tempPosition = new Vector2(100, 100);
        private Color tempColor = Color.Red;
        private bool tempDisplayOnlyValue = true;

        private Texture2D spriteTexture;
        public Texture2D Texture
        {
            get
            {
                return spriteTexture;
            }
            set
            {
                spriteTexture = value;
            }
        } 
        
        /// <summary>
        /// DrawScreen draws the background into this field, which SetUp sizes to the full viewport.
        /// The Rectangle property below has its own storage and does not affect it.
        /// </summary>
        private Rectangle rectangle;
        public virtual Rectangle Rectangle { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public DrawingSprites()
        {            
            SetUp(fontName, ref spriteTexture);
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public DrawingSprites(GameScreen parent)
            : base(parent)
        {            
            SetUp(fontName, ref spriteTexture);
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public DrawingSprites(ref Texture2D texture, GameScreen parent)
            : base(parent)
        {
            spriteTexture = texture;
            SetUp(fontName, ref texture);
        }
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="fontName">Font Name</param>
        /// <param name="texture">背景テクスチャ</param>
        private void SetUp(string fontName, ref Texture2D texture)
        {
            spriteFont = Engine.Services.GetService<FontManager>().GetFont(fontName);
            // A null texture keeps whatever spriteTexture already holds, which is null for the
            // first two constructors.
            if (texture != null)
            {
                spriteTexture = texture;
            }
            dicsSprite = new Dictionary<string, SpriteParams>();
            // The background is sized to the viewport at construction, so a later viewport change
            // is not picked up.
            rectangle = new Rectangle(0, 0, Engine.GraphicsDevice.Viewport.Width, Engine.GraphicsDevice.Viewport.Height);
        }

        public override void Draw()
        {
            DrawScreen();
        }

        public void DrawScreen()
        {
            // Nothing is drawn unless both this component's Visible flag and the engine-wide
            // DrawingSpriteVisible switch are true.
            if (Visible == true)
            {
                if (Engine.DrawingSpriteVisible == true)
                {
                    if (spriteTexture != null)
                    {
                        Engine.SpriteBatch.Draw(spriteTexture, rectangle, Color.White);
                    }
                    foreach (KeyValuePair<string, SpriteParams> param in dicsSprite)
                    {
                        if (param.Value.DisplayOnlyValue == false)
                        {
                            Engine.SpriteBatch.DrawString(spriteFont, param.Key + param.Value.Value, param.Value.Position, param.Value.Color);
                        }
                        else
                        {
                            Engine.SpriteBatch.DrawString(spriteFont, param.Value.Value, param.Value.Position, param.Value.Color);
                        }
                    }

                    Engine.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
                }
            }
        }        

        /// <summary>
        /// スプライト描写オブジェクト追加(6 overloads)
        /// </summary>
        /// <param name="name">スプライト描画オブジェクトを識別するkey文字列</param>
        /// <param name="value">表示したい値(char, string等)</param>
        /// <param name="position">表示位置</param>
        /// <param name="color">文字色</param>
        /// <param name="displayOnlyValue">value値のみの表示とするか?</param>
        public void Add(string name, string value)
        {
            // Overloads without a position take the current stacking slot and then move it down 20
            // pixels. Three such calls place entries at y 100, 120 and 140.
            Add(name, value, tempPosition, tempColor, tempDisplayOnlyValue);
            tempPosition += new Vector2(0, 20);
        }
        public void Add(string name, string value, Color color)
        {
            Add(name, value, tempPosition, color, tempDisplayOnlyValue);
            tempPosition += new Vector2(0, 20);
        }
        public void Add(string name, string value, Color color, bool displayOnlyValue)
        {
            Add(name, value, tempPosition, color, displayOnlyValue);
            tempPosition += new Vector2(0, 20);
        }
        public void Add(string name, string value, bool displayOnlyValue)
        {
            Add(name, value, tempPosition, tempColor, displayOnlyValue);
            tempPosition += new Vector2(0, 20);
        }
        public void Add(string name, string value, Vector2 position, Color color)
        {
            // An explicit position does not advance the stacking slot.
            Add(name, value, position, color, tempDisplayOnlyValue);
        }
        public void Add(string name, string value, Vector2 position, Color color, bool displayOnlyValue)
        {
            SpriteParams param = new SpriteParams();
            param.Position = position;
            param.Color = color;
            param.Value = value;
            param.DisplayOnlyValue = displayOnlyValue;

            // For an existing key, only the color, flag and value are updated and the stored
            // position stays. Re-adding a key with a new position leaves the entry where it was,
            // though the position-less overloads still advance the slot.
            if(!dicsSprite.ContainsKey(name))
            {
                dicsSprite.Add(name, param);
            }
            else
            {
                dicsSprite[name].Color = color;
                dicsSprite[name].DisplayOnlyValue = displayOnlyValue;
                dicsSprite[name].Value = value;                
            }
        }

        /// <summary>
        /// キー名指定で削除
        /// </summary>
        /// <param name="name">key名</param>
        public void Remove(string name)
        {
            // Unknown keys are ignored, as they are in SetColor.
            if (dicsSprite.ContainsKey(name))
            {
                dicsSprite.Remove(name);
            }
        }

        /// <summary>
        /// キー名指定で表示している文字列の色を変更
        /// </summary>
        /// <param name="name">key名</param>
        /// <param name="color">色</param>
        public void SetColor(string name, Color color)
        {
            if (dicsSprite.ContainsKey(name))
            {
                dicsSprite[name].Color = color;
            }
        }

        #region IDisposable
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {            
            lock (this)
            {
                if (disposing)
                {
                    // This only drops the references; neither the font nor the texture is disposed
                    // here.
                    spriteFont = null;
                    spriteTexture = null;
                }
            }
        }
        #endregion        

        /// <summary>
        /// The component is added only when absent, so repeated calls do not list it twice in the
        /// parent's components.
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
