/*
 * Defines a DPSF quad particle system whose InitializeParticleProperties spawns each particle at
 * the emitter's position with a two-second lifetime and a random velocity turned into the
 * emitter's facing. One random whole number from RandomNumber.Next(10, 50) serves as width and
 * height at start, current and end, so a quad is square and never changes size. One random colour
 * is likewise used for start, current and end, so it stays the same over the particle's life. The
 * two Example methods have empty bodies, and the class defines its methods without calling any of
 * them itself.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using DPSF;
#endregion

namespace DPSF.ParticleSystems
{
    /// <summary>
    /// Template Particle System that makes use of the DefaultQuadParticle and has all of its functions overrideable.
    /// </summary>
    class DefaultQuadParticleSystemTemplate : DefaultQuadParticleSystem
    {
        /// <summary>
        /// Constructor to setup all the system requirements and initialize the system properties to their defaults.
        /// </summary>
        /// <param name="cGame">The game this particle system is a part of.</param>
        public DefaultQuadParticleSystemTemplate(Game cGame)
            : base(cGame)
        {
            //If any values need to change, they can be done here.  
            //They can also be changed after this constructor has been called.
        }

        /// <summary>
        /// Template function that sets a particle's initial starting position, orientation, color, roatation,
        /// scale, velocity, acceleration, and lifetime.  This function along with the UpdateNewParticle() 
        /// function are very similar.  The InitializeParticle() function gets called right after the 
        /// particle is allocated, while the UpdateNewParticle() gets called after all of the  InitializeParticle() 
        /// function calls in the derived class get called.  By having the UpdateNewParticle() function, the 
        /// derived class doesn't have to worry about setting the values in the base class, and the base class 
        /// can overwrite values changed in the derived class.  In general, the only reason these functions exist
        /// is to support the options in serialized particle systems, and other methods of having the user 
        /// choose a particle system's particle behavior.
        /// </summary>
        /// <param name="cParticle"></param>
        public void InitializeParticleProperties(DefaultQuadParticle cParticle)
        {
            //Set the lifetime of this particle to 2 seconds.
            cParticle.Lifetime = 2.0f;

            //Set this particle's position to exactly where the emitter is.
            cParticle.Position = Emitter.PositionData.Position;

            //Set the velocity of this particle to a random direction.
            Vector3 v3StartVector = new Vector3(-50.0f, 50.0f, -50.0f);
            // Each velocity component is picked between these two corners: X and Z from -50 to 50,
            // Y from 50 to 100. Before orientation every particle therefore moves upward with some
            // sideways spread; for example (0, 75, 0) goes straight up.
            Vector3 v3EndVector = new Vector3(50.0f, 100.0f, 50.0f);
            // The random vector is then rotated by the emitter's orientation, so an identity
            // orientation keeps the upward cone and a tilted emitter tilts the whole spray with
            // it.
            cParticle.Velocity = DPSFHelper.RandomVectorBetweenTwoVectors(v3StartVector, v3EndVector);

            //Transform the velocity by the emitter's orientation so that the velocity is in the same direction 
            //as the emitter is currently facing.
            cParticle.Velocity = Vector3.Transform(cParticle.Velocity, Emitter.OrientationData.Orientation);

            //Randomly choose the width and height of the quad.
            cParticle.EndHeight = cParticle.StartHeight = cParticle.Height = cParticle.EndWidth = 
            cParticle.StartWidth = cParticle.Width = RandomNumber.Next(10, 50);

            //Randomly set the particle's color.
            cParticle.EndColor = cParticle.StartColor = cParticle.Color = DPSFHelper.RandomColor();
        }

        /// <summary>
        /// Template function that is here so that an example of performing an action on every particle in the
        /// system can be demonstrated.
        /// </summary>
        /// <param name="cParticle">Particle to process.</param>
        /// <param name="fElapsedTimeInSeconds">Elapsed time in seconds.</param>
        protected void UpdateParticleFunctionExample(DefaultQuadParticle cParticle, float fElapsedTimeInSeconds)
        {
        }

        /// <summary>
        /// Template function that is here so that an example of performing an action on the particle system
        /// can be demonstrated.  Can be used in conjunction with all of the other template functions.  
        /// This function gets called right before the particles in the ActiveParticleList gets updated.
        /// </summary>
        /// <param name="fElapsedTimeInSeconds">Elapsed time in seconds.</param>
        protected void UpdateParticleSystemFunctionExample(float fElapsedTimeInSeconds)
        {
        }
    }
}
