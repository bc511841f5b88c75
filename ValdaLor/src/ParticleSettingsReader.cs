/*
 * Rebuilds a ParticleSettings object from compiled content by reading its fields one by one from
 * the binary ContentReader. Each value is read in a fixed order, which must match the order in
 * which the content was written.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System;
using Microsoft.Xna.Framework.Content;

namespace ValdaLor
{
    internal class ParticleSettingsReader : ContentTypeReader<ParticleSettings>
    {
        /// <summary>
        /// existingInstance is ignored, and a new settings object is created on every read.
        /// </summary>
        protected override ParticleSettings Read(ContentReader input,
                                                ParticleSettings existingInstance)
        {
            ParticleSettings settings = new ParticleSettings();

            // Blend state, duration and colors come through ReadObject, while the other values are
            // raw primitives.
            settings.BlendState = input.ReadObject<BlendState>();

            settings.TextureName = input.ReadString();
            settings.MaxParticles = input.ReadInt32();

            settings.Duration = input.ReadObject<TimeSpan>();
            settings.DurationRandomness = input.ReadSingle();
            settings.EmitterVelocitySensitivity = input.ReadSingle();
            settings.MinHorizontalVelocity = input.ReadSingle();
            settings.MaxHorizontalVelocity = input.ReadSingle();
            settings.MinVerticalVelocity = input.ReadSingle();
            settings.MaxVerticalVelocity = input.ReadSingle();
            // Gravity is the only vector field; it is read as three floats.
            settings.Gravity = input.ReadVector3();
            settings.EndVelocity = input.ReadSingle();
            settings.MinColor = input.ReadObject<Color>();
            settings.MaxColor = input.ReadObject<Color>();

            settings.MinRotateSpeed = input.ReadSingle();
            settings.MaxRotateSpeed = input.ReadSingle();

            settings.MinStartSize = input.ReadSingle();
            settings.MaxStartSize = input.ReadSingle();
            settings.MinEndSize = input.ReadSingle();
            settings.MaxEndSize = input.ReadSingle();

            return settings;
        }
    }
}
