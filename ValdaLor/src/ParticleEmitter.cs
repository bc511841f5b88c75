/*
 * Spreads particles at a steady rate along the path the emitter moved during each frame, adding
 * them to a particle system that it also disposes. Time that did not fill a whole particle
 * interval carries to the next update, so the rate stays even across frames of different lengths.
 */
using System;
using Microsoft.Xna.Framework;

namespace ValdaLor 
{
    public class ParticleEmitter : IDisposable
    {
        ParticleSystem particleSystem;
        float timeBetweenParticles;
        Vector3 previousPosition;
        float timeLeftOver;

        public ParticleEmitter(ParticleSystem particleSystem,
            float particlesPerSecond, Vector3 initialPosition)
        {
            this.particleSystem = particleSystem;
            // A rate of zero makes the interval infinite as a float, so the timed Update never
            // emits.
            this.timeBetweenParticles = 1 / particlesPerSecond;
            previousPosition = initialPosition;
        }

        public void Update(GameTime gameTime, Vector3 newPosition)
        {
            if (gameTime == null)
                throw new ArgumentNullException("gameTime");

            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // If we have non-zero time to simulate:
            if (dt > 0)
            {
                // Work out the particle velocity based on the emitter movement
                // during the last frame.
                Vector3 velocity = (newPosition - previousPosition) / dt;

                // Work out how many particles we need to emit, based on how much
                // time has passed since the previous update.
                float timeToSpend = timeLeftOver + dt;
                float currentTime = -timeLeftOver;

                // Example at 10 particles per second (0.1 s interval), with 0.03 s left over and a
                // 0.25 s frame. The loop runs twice, at currentTime 0.07 and 0.17, which gives
                // interpolation 0.28 and 0.68. That leaves 0.08 s for the next frame.
                while (timeToSpend > timeBetweenParticles)
                {
                    currentTime += timeBetweenParticles;
                    timeToSpend -= timeBetweenParticles;

                    // Interpolate to find out what position the emitter was at
                    // when this particular particle should have been created.
                    float interpolation = currentTime / dt;

                    Vector3 particlePosition = Vector3.Lerp(
                        previousPosition, newPosition, interpolation);

                    particleSystem.AddParticle(particlePosition, velocity);
                }

                timeLeftOver = timeToSpend;
            }

            // Update the emitter position for next time around.
            previousPosition = newPosition;
        }

        /// <summary>
        /// Adds exactly one particle with the given velocity. It ignores the rate and the leftover
        /// time and leaves previousPosition unchanged.
        /// </summary>
        public void Update(Vector3 newPosition, Vector3 direction)
        {
            particleSystem.AddParticle(newPosition, direction);

        }
        #region IDisposable
        /// 使用されているすべてのリソースを解放します。
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// 使用されているすべてのリソースを解放します。
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (disposing)
                {
                    particleSystem.Dispose();
                }
            }
        }
        #endregion
    }
}
