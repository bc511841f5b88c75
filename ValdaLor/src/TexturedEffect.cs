/*
 * A SimpleEffect whose effect draws with a texture. The static helpers read and write the texture
 * of any effect through its "Texture" parameter (the name MonoGame's built-in effects use), so a
 * texture can be carried over when one effect replaces another.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ValdaLor
{
    public class TexturedEffect : SimpleEffect
    {
        /// <summary>
        /// Gets or sets the texture of this object's effect.
        /// </summary>
        public Texture2D Texture
        {
            get { return GetTextureFromEffect(Effect); }
            set { SetTextureToEffect(Effect, value); }
        }

        /// <summary>
        /// Gives the effect the texture. Does nothing when either is null or the effect has no
        /// texture parameter; a BasicEffect also gets TextureEnabled.
        /// </summary>
        public static void SetTextureToEffect(Effect effect, Texture2D texture)
        {
            if (effect == null || texture == null)
            {
                return;
            }
            EffectParameter parameter = effect.Parameters["Texture"];
            if (parameter == null)
            {
                return;
            }
            parameter.SetValue(texture);
            BasicEffect basicEffect = effect as BasicEffect;
            if (basicEffect != null)
            {
                basicEffect.TextureEnabled = true;
            }
        }

        /// <summary>
        /// The effect's texture, or null when the effect is null or has none.
        /// </summary>
        public static Texture2D GetTextureFromEffect(Effect effect)
        {
            if (effect == null)
            {
                return null;
            }
            EffectParameter parameter = effect.Parameters["Texture"];
            if (parameter == null)
            {
                return null;
            }
            return parameter.GetValueTexture2D();
        }
    }
}
