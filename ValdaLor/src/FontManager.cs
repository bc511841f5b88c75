#region File Description
//-----------------------------------------------------------------------------
// FontManager.cs
//
// Container class for loading/managing sprite font assets in game projects. This class
// is based on the AppHub ContentManager class with extensions added.
//-----------------------------------------------------------------------------
#endregion
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion


namespace ValdaLor
{
    /// <summary>
    /// This class can be used as a container/manager for asset fonts in a project
    /// </summary>
    public class FontManager : IDisposable
    {
        /// <summary>
        /// A collection of fonts that have been added to the manager container
        /// </summary>
        Dictionary<string, SpriteFont> fonts;

        /// <summary>
        /// Constructor for function for FontManager class. This construction initializes
        /// the storage dictionary for the instance this class
        /// </summary>
        public FontManager()
        {
            // Starts empty, so GetFont returns null until a font is added.
            fonts = new Dictionary<string, SpriteFont>();
        }

        /// <summary>
        /// Constructor for function for FontManager class. This construction initializes
        /// the storage dictionary for the instance this class
        /// </summary>
        public FontManager(ref SpriteFont defaultFont)
        {
            fonts = new Dictionary<string, SpriteFont>();
            // The font is stored under the name "DefaultFont"; the ref only passes the caller's
            // variable, and the reference stored is the one it held at this moment.
            fonts.Add("DefaultFont", defaultFont);
        }

        /// <summary>
        /// Adds a SpriteFont instance to the fonts collection
        /// </summary>
        /// <param name="name">The name to assign to the font for storage and lookup</param>
        /// <param name="font">The reference created from game content loading</param>
        public void Add(string name, ref SpriteFont font)
        {
            // Dictionary.Add throws ArgumentException when the name is already in use and
            // ArgumentNullException when the name is null.
            fonts.Add(name, font);
        }

        
        /// <summary>
        /// Given the key name of the SpriteFont asset, returns the reference to that asset once created
        /// </summary>
        /// <param name="fontName">The string name of the loaded font asset</param>
        /// <returns>Reference to the SpriteFont loaded from the name, the first font in the
        /// collection if no font by that name exists, or null if the collection is empty</returns>
        public SpriteFont GetFont(string fontName)
        {
            if (fonts != null && fonts.Count > 0)
            {
                // A null name makes ContainsKey throw ArgumentNullException before any fallback
                // can apply.
                if (fonts.ContainsKey(fontName))
                {
                    return fonts[fontName];
                }
                else
                {
                    // An unknown name falls back to the font under the first key in the
                    // dictionary's key enumeration, so a missing name still yields a font whenever
                    // at least one is stored.
                    return fonts[fonts.Keys.ToList()[0]];
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the first font in the collection, or null if the collection is empty
        /// </summary>
        public SpriteFont GetFont()
        {
            // Uses the same lookup, so unless a font was registered under this name, the fallback
            // entry is returned.
            return GetFont("");
        }

        /// <summary>
        /// IDisposible method implementation for FontManager
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// IDisposible method implementation for FontManager
        /// </summary>
        /// <param name="disposing">True if we are disposing, false otherwise</param>
        protected virtual void Dispose(bool disposing)
        {
            // Nothing is released here, and the fonts stay in the dictionary.
            lock (this)
            {
                if (disposing)
                {
                   
                }
            }
        }
    }
}
