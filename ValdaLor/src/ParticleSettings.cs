/*
 * Holds one particle effect's tunable settings as public fields with defaults. They cover texture
 * name, blend state, capacity, lifetime, gravity, and min/max ranges for color, velocity, size and
 * rotation speed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;

namespace ValdaLor
{
    public class ParticleSettings : IDisposable
    {
        public string TextureName;
        /// <summary>
        /// Defaults to non-premultiplied alpha blending; the particle texture's alpha is expected
        /// to be straight, not premultiplied.
        /// </summary>
        public BlendState BlendState = BlendState.NonPremultiplied;
        public int MaxParticles = 100;
        /// <summary>
        /// Defaults to one second; DurationRandomness is a separate field with a default of zero.
        /// </summary>
        public TimeSpan Duration = TimeSpan.FromSeconds(1);
        // Controls how much particles are influenced by the velocity of the object 
        // which created them.
        public float EmitterVelocitySensitivity = 1;
        public float DurationRandomness;
        public Vector3 Gravity = Vector3.Zero;
        public float EndVelocity = 1;
        public Color MinColor = Color.White;
        public Color MaxColor = Color.White;
        public float MinHorizontalVelocity;
        public float MaxHorizontalVelocity;
        public float MinVerticalVelocity;
        public float MaxVerticalVelocity;
        // Range of values controlling the particle size.
        public float MinStartSize = 100;
        /// <summary>
        /// Start and end size ranges all default to 100.
        /// </summary>
        public float MaxStartSize = 100;
        public float MinEndSize = 100;
        public float MaxEndSize = 100;
        public float MinRotateSpeed;
        public float MaxRotateSpeed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Nothing to release; the fields are plain settings and shared BlendState objects.
        /// </summary>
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
