#region File Description
//-----------------------------------------------------------------------------
// GraphicsHUD.cs
// This class displays a Heads Up Display (HUD) using text to represent
// information about the engine. This class is used for debugging purposes.
//-----------------------------------------------------------------------------
#endregion

#region Using statements

using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ValdaLor;

#endregion

namespace ValdaLor
{
    /// <summary>
    /// This class displays a Heads Up Display (HUD) using text to represent
    /// information about the engine.
    /// </summary>
    public class GraphicsHUD : Component, I2DComponent
    {
        #region Fields

        #region Graphical Fields
        /// <summary>
        /// The GraphicsDevice object used for drawing.
        /// </summary>
        GraphicsDevice device = null;
        /// <summary>
        /// The font used for writing.
        /// </summary>
        SpriteFont font = null;
        /// <summary>
        /// The batch used for drawing the textures.
        /// </summary>
        SpriteBatch spriteBatch = null;
        /// <summary>
        /// The texture used as the background for the HUD.
        /// </summary>
        Texture2D parentTexture = null;
        /// <summary>
        /// The size and position of the texture, represented as a Rectangle.
        /// </summary>
        Rectangle sizeOfTexture = new Rectangle();
        #endregion

        #region Value Fields
        /// <summary>
        /// Contains the the name, value, and the position of the items.
        /// </summary>
        Dictionary<string, Entry> dictEntries;
        /// <summary>
        /// Name of the font used.
        /// Use FontManager service to get this font.
        /// </summary>
        string fontName = string.Empty;
        #endregion

        #region Utility Fields
        /// <summary>
        /// Its X is the left edge of the entries (set with SizeOfTexture); its size stays 1 by 1.
        /// </summary>
        Rectangle tempRect = new Rectangle();
        /// <summary>
        /// This variable is used to hold the current font color.
        /// </summary>
        Color fontColor = Color.YellowGreen;

        /// <summary>
        /// This variable is used to storage the next y position to place the next item.
        /// </summary>
        int yIncr = 20, offset = 50;
        /// <summary>
        /// Scaling factor for resizing textures.
        /// </summary>
        float scale = 1.0f;
        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Contains the the name, value, and the position of the items.
        /// </summary>
        public Dictionary<string, Entry> Entries
        {
            // Returns the live dictionary, not a copy, so a caller can set an entry's Blink,
            // NoOfBlink or blinkColor directly and Draw uses the change on the next frame.
            get { return dictEntries; }
        }
        /// <summary>
        /// Font to be use to write to the screen.
        /// </summary>
        public SpriteFont Font
        {
            get { return font; }
            set { font = value; }
        }
        /// <summary>
        /// Texture to be used as the background of the HUD.
        /// </summary>
        public Texture2D ParentTexture
        {
            get { return parentTexture; }
            set { parentTexture = value; }
        }
        /// <summary>
        /// This variable is used to hold the current font color.
        /// </summary>
        public Color FontColor
        {
            // Only the first texture overload of AddEntry reads this. Entries already added keep
            // the color stored when they were created.
            get { return fontColor; }
            set { fontColor = value; }
        }
        /// <summary>
        /// The size and position of the parentTexture as a Rectangle Object.
        /// </summary>
        public Rectangle SizeOfTexture
        {
            // Setting this also moves the insertion point. New entries start at the rectangle's X
            // and 20 pixels below its top, so Y = 100 puts the next entries at y = 120, 160, 200.
            // Entries added earlier keep their old positions, so set this before calling AddEntry.
            get { return sizeOfTexture; }
            set 
            { 
                sizeOfTexture = value;
                tempRect.X = sizeOfTexture.X;
                yIncr = sizeOfTexture.Y + 20;
            }
        }
        #endregion

        #region Constructors      
        /// <summary>
        /// Creates an instance of the GraphicsHUD class.
        /// </summary>
        /// <param name="noOfEntries">The number of entries that will be stored in this HUD.</param>
        public GraphicsHUD(int noOfEntries)
        {
            // SetUp reads the engine's graphics device, sprite batch and FontManager service at
            // once, so these must exist before a HUD is built.
            SetUp(noOfEntries);
        }
        #endregion

        #region SetUp Methods
        /// <summary>
        /// Initializes objects the GraphicsHUD object needs.
        /// </summary>
        private void SetUp(int noOfEntries)
        {
            // The count only presizes the dictionary; more entries than noOfEntries can still be
            // added.
            dictEntries = new Dictionary<string, Entry>(noOfEntries);

            device = Engine.GraphicsDevice;
            // The font is looked up once here by fontName. The Font property can replace it
            // afterwards.
            font = Engine.Services.GetService<FontManager>().GetFont(fontName);
            spriteBatch = Engine.SpriteBatch;

            IsDisposable = false; //This component is only disposed when the engine closes.

            tempRect.Height = 1;
            tempRect.Width = 1;
        }
        #endregion

        #region Add Entry Methods
        /// <summary>
        /// Add an texture entry to the HUD.
        /// </summary>
        /// <param name="name">Name of the entry.</param>
        /// <param name="texture">Texture to used as the value of the entry.</param>
        public void AddEntry(string name, ref Texture2D texture, string displayedValue)
        {
            // A texture entry draws its image where a text entry draws its name. The describing
            // word sits 75 pixels to the right and 5 pixels higher, so it lines up beside the
            // image.
            Entry newEntry = new Entry();
            newEntry.texture = texture;
            newEntry.entryTexture = texture;
            newEntry.value = displayedValue;
            newEntry.keyPos = new Vector2(tempRect.X, yIncr);
            newEntry.position = new Vector2(tempRect.X + 75, yIncr - 5);
            newEntry.color = fontColor;

            // Throws ArgumentException if the name is already present. yIncr is then not advanced,
            // so the next row is not skipped.
            dictEntries.Add(name, newEntry);

            // Each entry takes a 40 pixel row, whatever the height of its content.
            yIncr += 40;
        }
        /// <summary>
        /// Add an texture entry to the HUD.
        /// </summary>
        /// <param name="name">Name of the entry.</param>
        /// <param name="texture">Texture to used as the value of the entry.</param>
        /// <param name="displayedValue">A word to describe what texteure represents</param>
        /// <param name="color">Color to draw the word that describes the texture.</param>
        public void AddEntry(string name, ref Texture2D texture, string displayedValue, Color color)
        {
            // Same layout as the overload above. Only the text color differs: it comes from the
            // argument instead of FontColor.
            Entry newEntry = new Entry();
            newEntry.texture = texture;
            newEntry.entryTexture = texture;
            newEntry.value = displayedValue;
            newEntry.keyPos = new Vector2(tempRect.X, yIncr);
            newEntry.position = new Vector2(tempRect.X + 75, yIncr - 5);
            newEntry.color = color;

            dictEntries.Add(name, newEntry);

            yIncr += 40;
        }

        /// <summary>
        /// Add a normal entry to the HUD.
        /// </summary>
        /// <param name="name">Entry Name</param>
        /// <param name="color">color of text</param>
        public void AddEntry(string name, string displayedValue, Color color)
        {
            // Width of the name in the current font, which must already be set. With X = 10 and a
            // name 80 pixels wide, the value starts at 10 + 80 + 20 = 110.
            float nameWidth = font.MeasureString(name).X;

            Entry newEntry = new Entry();
            newEntry.texture = null;
            newEntry.entryTexture = null;
            newEntry.value = displayedValue;
            newEntry.keyPos = new Vector2(tempRect.X, yIncr);
            newEntry.position = new Vector2(tempRect.X + nameWidth + 20, yIncr);
            newEntry.color = color;

            dictEntries.Add(name, newEntry);

            yIncr += 40;
        }
        #endregion

        #region Utility Methods

        /// <summary>
        /// Assigns the HUD a parent.
        /// </summary>
        /// <param name="parent">The GameScreen that will act as the Parent.</param>
        public void AssignParent(GameScreen parent)
        {
            // Checks membership first, so repeated calls never add the HUD twice to the screen's
            // components.
            if (!parent.components.Contains(this))
                parent.components.Add(this);
        }
        /// <summary>
        /// Changes the value of an entry of the HUD.
        /// </summary>
        /// <param name="name">Name of the entry to be changed.</param>
        /// <param name="newValue">The new value to replace the old with.</param>
        public void ChangeValue(string name, string newValue)
        {
            // Unknown names are ignored. Entry is a class, so writing through the indexer changes
            // the stored object without re-inserting it.
            if (dictEntries.ContainsKey(name))
            {
                dictEntries[name].value = newValue;
            }
        }
        /// <summary>
        /// Get the value of an entry of the HUD.
        /// </summary>
        /// <param name="name">Name of the entry to grab.</param>
        /// <returns>Value of entry.</returns>
        public string GetValue(string name)
        {
            // Returns string.Empty for a missing name, which a caller cannot tell apart from an
            // entry whose value is empty.
            if (dictEntries.ContainsKey(name))
            {
                return dictEntries[name].value;
            }
            else { return string.Empty; }
        }
        /// <summary>
        /// Changes the texture of an entry of the HUD.
        /// </summary>
        /// <param name="name">Name of the entry to be changed.</param>
        /// <param name="newTexture">The new value to replace the old with.</param>
        public void ChangeTexture(string name, ref Texture2D newTexture)
        {
            if (dictEntries.ContainsKey(name))
            {
                // Only texture is swapped; entryTexture keeps the texture given to AddEntry.
                dictEntries[name].texture = newTexture;
            }
        }

        #endregion

        #region Draw Method

        /// <summary>
        /// Called to draw the items in the HUD.
        /// </summary>
        public override void Draw()
        {
            // While the parent screen is hidden, nothing is drawn and the blink animation does not
            // advance. The shared engine SpriteBatch is used without Begin or End, so the caller
            // must have begun it.
            if (parent.Visible)
            {
                // The background is stretched over SizeOfTexture and drawn first, so every entry
                // appears on top of it.
                spriteBatch.Draw(
                    parentTexture,
                    sizeOfTexture,
                    Color.White
                    );

                #region Dictionary Loop
                foreach (KeyValuePair<string, Entry> pair in dictEntries)
                {
                    // An entry with a texture shows the image in place of its name. An entry
                    // without one draws its name as text at keyPos.
                    if (pair.Value.texture != null)
                    { 
                        // A blinking texture is scaled by the shared pulse factor around its
                        // top-left corner, so it grows to the right and downward.
                        if (pair.Value.Blink)
                            spriteBatch.Draw(
                                pair.Value.texture,
                                pair.Value.keyPos,
                                null,
                                Color.White,
                                0.0f,
                                Vector2.Zero,
                                scale,
                                SpriteEffects.None,
                                1.0f
                                );
                        else
                            spriteBatch.Draw(
                                pair.Value.texture,
                                pair.Value.keyPos,
                                Color.White
                                );
                    }
                    else
                    {
                        spriteBatch.DrawString(
                            font,
                            pair.Key,
                            pair.Value.keyPos,
                            pair.Value.color
                            );
                    }
                    // While Blink is set, the value text pulses in blinkColor; otherwise it uses
                    // the entry's own color.
                    if (pair.Value.Blink)
                    {
                        spriteBatch.DrawString(
                            font,
                            pair.Value.value,
                            pair.Value.position,
                            pair.Value.blinkColor,
                            0.0f,
                            Vector2.Zero,
                            scale,
                            SpriteEffects.None,
                            0.0f
                            );
                        // scale is at or above 1.2 for one Draw call per pulse, at the peak,
                        // before the step below turns it down, so NoOfBlink counts pulses. With
                        // NoOfBlink 3 the entry stops after its third peak. From the default -1
                        // the count moves away from 0, so blinking lasts until Blink is cleared by
                        // other code.
                        if (scale >= 1.2f)
                        {
                            --pair.Value.NoOfBlink;
                            if (pair.Value.NoOfBlink == 0)
                            {
                                // Clearing through the property also decrements the shared
                                // BlinkItems count.
                                pair.Value.Blink = false;
                            }
                        }
                    }
                    else
                    {
                        spriteBatch.DrawString(
                            font,
                            pair.Value.value,
                            pair.Value.position,
                            pair.Value.color
                            );
                    }
                }
                #endregion

                //Transformation work for blinking words
                if (BlinkItems > 0)
                {
                    // The pulse runs while any entry of any HUD instance blinks, because
                    // BlinkItems is static. scale swings between 1.0 and 1.2 in 0.02 steps, about
                    // 10 Draw calls each way. The tests use >= and <= because repeated float
                    // additions need not land exactly on 1.2 or 1.0.
                    if (scaleUpOn)
                    {
                        scale += 0.02f;
                        if (scale >= 1.2f) { scaleUpOn = false; }
                    }
                    else
                    {
                        // From the initial scale 1.0 with scaleUpOn false, the first step goes to
                        // 0.98 and then flips to rising.
                        scale -= 0.02f;
                        if (scale <= 1.0f) { scaleUpOn = true; }
                    }
                }
            }
        }

        #endregion

        #region IDisposable Methods

        public override void Dispose()
        {
        }

        /// <summary>
        /// Only the font reference is dropped. Textures and the sprite batch are not touched here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            lock (this)
            {
                if (disposing)
                {
                    font = null;
                }
            }
        }
        #endregion
        #region I2D Interface Methods


        /// <summary>
        /// Both accessors always throw NotSupportedException. The HUD's area is set through
        /// SizeOfTexture instead.
        /// </summary>
        public Rectangle Rectangle
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion
        #region Entry class

        /// <summary>
        /// One HUD row. keyPos places the name or texture and position places the value text. The
        /// value is drawn in color normally and in blinkColor while Blink is set.
        /// </summary>
        public class Entry
        {
            public Texture2D texture;
            public Texture2D entryTexture;
            public string value;
            /// <summary>
            /// Pulses left before blinking stops. Draw decrements it only while Blink is set.
            /// </summary>
            public int NoOfBlink = -1;
            public int valueCount;
            public Vector2 position;
            public Vector2 keyPos;
            public Color color;
            public bool useTexturedValue;
            public bool scaleUp;
            bool blink;
            public bool Blink
            {
                get { return blink; }
                set 
                {
                    // Counting only real changes means setting Blink true twice adds the entry to
                    // BlinkItems once. Setting false on an entry that is not blinking leaves the
                    // count alone.
                    if (blink != value)
                    {
                        if (value)
                            BlinkItems = BlinkItems + 1;
                        else
                            BlinkItems = BlinkItems - 1;
                        blink = value;
                    }
                }
            }

            public Color blinkColor = Color.Red;
            /// <summary>
            /// Creates an instance of a HUD Entry.
            /// </summary>
            public Entry()
            {
                
            }
        }

        #endregion

        /// <summary>
        /// Variables used for words or texture to blink and highlight other text in the HUD.
        /// </summary>
        bool scaleUpOn = false, blinkOn = false;
        /// <summary>
        /// Shared by every GraphicsHUD instance: the number of entries currently blinking across
        /// all HUDs, kept up by Entry.Blink.
        /// </summary>
        static int BlinkItems = 0;

    }
}
