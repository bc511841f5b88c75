/*
 * Holds a prize's name and the content asset name of its picture, and loads that picture on
 * demand. TextureAssetName must be set before LoadTexture is called, which fills Texture through
 * the given ContentManager; until then Texture is null. Dispose follows the usual pattern of
 * calling the virtual overload and then suppressing finalization, so subclasses can add cleanup in
 * Dispose(bool).
 */
#region Using Directives

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

#endregion

namespace ValdaLor
{
    /// <summary>
    /// Model for Prizes.
    /// </summary>
    public class Prize : IDisposable
    {
        private string name;
        private string textureAssetName;
        private Texture2D texture;

        /// <summary>
        /// Name of the prize.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Name of the texture used by the prize.
        /// </summary>
        public string TextureAssetName
        {
            get { return textureAssetName; }
            set { textureAssetName = value; }
        }

        /// <summary>
        /// Texture used by the prize.
        /// </summary>
        public Texture2D Texture
        {
            get { return texture; }
            // The setter is private, so only LoadTexture assigns the texture and outside code can
            // only read it.
            private set { texture = value; }
        }

        /// <summary>
        /// Loads a prizes texture.
        /// </summary>
        /// <param name="content">ContentManager to load through.</param>
        public void LoadTexture(ContentManager content)
        {
            // ContentManager caches loaded assets by name, so calling this again, or loading two
            // prizes with the same asset name, gives back the same Texture2D instance.
            this.Texture = content.Load<Texture2D>(this.TextureAssetName);
        }

        /// <summary>
        /// Dispose method for the Prize class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the Prize class.
        /// </summary>
        /// <param name='disposing'>
        /// Called by Dispose()
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (disposing)
                {
                }
            }
        }
    }
}
