// Stand-in for DPSF (a particle system library), which cannot be had. Working: an emitter at a
// position emits bursts, steady streams or explosions every interval; particles move, age and die
// with Update(seconds) and are drawn as plain camera-facing coloured quads (BasicEffect with
// vertex colours; no content is loaded). Only the members the game calls, written from the
// game's calls and from its DefaultQuadParticleSystemTemplate.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace DPSF
{
    public static class DPSFHelper
    {
        static readonly Random random = new Random();

        /// <summary>
        /// A vector whose every component is picked at random between the two vectors' components.
        /// </summary>
        public static Vector3 RandomVectorBetweenTwoVectors(Vector3 vector1, Vector3 vector2)
        {
            return new Vector3(
                MathHelper.Lerp(vector1.X, vector2.X, (float)random.NextDouble()),
                MathHelper.Lerp(vector1.Y, vector2.Y, (float)random.NextDouble()),
                MathHelper.Lerp(vector1.Z, vector2.Z, (float)random.NextDouble()));
        }

        /// <summary>
        /// An opaque colour with random red, green and blue.
        /// </summary>
        public static Color RandomColor()
        {
            return new Color(random.Next(256), random.Next(256), random.Next(256), 255);
        }
    }

    public class Position3D
    {
        public Vector3 Position;
    }

    public class Orientation3D
    {
        public Quaternion Orientation = Quaternion.Identity;
    }

    /// <summary>
    /// Where and how a particle system emits: BurstParticles are emitted on the next Update.
    /// </summary>
    public class Emitter
    {
        public Position3D PositionData = new Position3D();
        public Orientation3D OrientationData = new Orientation3D();
        public int BurstParticles;
        internal float ParticlesPerSecond;
        internal float EmitDebt;
    }

    /// <summary>
    /// One quad particle: it lives Lifetime seconds, moving with Velocity, while its size and
    /// colour go from their start to their end values.
    /// </summary>
    public class DefaultQuadParticle
    {
        public float Lifetime;
        internal float ElapsedTime;
        public Vector3 Position;
        public Vector3 Velocity;
        public float Width, Height, StartWidth, StartHeight, EndWidth, EndHeight;
        public Color Color, StartColor, EndColor;
    }

    /// <summary>
    /// A particle system of quads. Derived systems set up each new particle in InitializeNewParticle.
    /// </summary>
    public class DefaultQuadParticleSystem
    {
        protected Random RandomNumber = new Random();
        protected Vector3 Gravity = Vector3.Zero;
        protected int ParticlesPerExplosion = 30;
        protected int MaxParticles = 2000;

        readonly List<DefaultQuadParticle> particles = new List<DefaultQuadParticle>();
        float explodeInterval;
        float timeToNextExplosion;
        GraphicsDevice device;
        BasicEffect effect;
        VertexPositionColor[] vertices = new VertexPositionColor[0];
        Matrix world = Matrix.Identity, view = Matrix.Identity, projection = Matrix.Identity;

        public DefaultQuadParticleSystem(Game game)
        {
            Game = game;
        }

        protected Game Game { get; private set; }

        public Emitter Emitter { get; } = new Emitter();

        public void AutoInitialize(GraphicsDevice graphicsDevice, ContentManager contentManager, SpriteBatch spriteBatch)
        {
            device = graphicsDevice;
            effect = new BasicEffect(graphicsDevice);
            effect.VertexColorEnabled = true;
            effect.LightingEnabled = false;
            effect.TextureEnabled = false;
        }

        /// <summary>
        /// Emits ParticlesPerExplosion particles now and again every given number of seconds.
        /// </summary>
        public void SetupToAutoExplodeEveryInterval(float intervalInSeconds)
        {
            explodeInterval = intervalInSeconds;
            timeToNextExplosion = 0;
        }

        public void SetWorldViewProjectionMatrices(Matrix world, Matrix view, Matrix projection)
        {
            this.world = world;
            this.view = view;
            this.projection = projection;
        }

        public void Update(float elapsedTimeInSeconds)
        {
            if (Emitter.BurstParticles > 0)
            {
                Emit(Emitter.BurstParticles);
                Emitter.BurstParticles = 0;
            }
            if (Emitter.ParticlesPerSecond > 0)
            {
                Emitter.EmitDebt += Emitter.ParticlesPerSecond * elapsedTimeInSeconds;
                int count = (int)Emitter.EmitDebt;
                Emitter.EmitDebt -= count;
                Emit(count);
            }
            if (explodeInterval > 0)
            {
                timeToNextExplosion -= elapsedTimeInSeconds;
                if (timeToNextExplosion <= 0)
                {
                    Emit(ParticlesPerExplosion);
                    timeToNextExplosion = explodeInterval;
                }
            }

            for (int i = particles.Count - 1; i >= 0; i--)
            {
                DefaultQuadParticle particle = particles[i];
                particle.ElapsedTime += elapsedTimeInSeconds;
                if (particle.ElapsedTime >= particle.Lifetime)
                {
                    particles.RemoveAt(i);
                    continue;
                }
                particle.Velocity += Gravity * elapsedTimeInSeconds;
                particle.Position += particle.Velocity * elapsedTimeInSeconds;
                float age = particle.ElapsedTime / particle.Lifetime;
                particle.Width = MathHelper.Lerp(particle.StartWidth, particle.EndWidth, age);
                particle.Height = MathHelper.Lerp(particle.StartHeight, particle.EndHeight, age);
                particle.Color = Color.Lerp(particle.StartColor, particle.EndColor, age);
            }
        }

        /// <summary>
        /// Draws every live particle as a quad facing the camera.
        /// </summary>
        public void Draw()
        {
            if (effect == null || particles.Count == 0)
                return;
            if (vertices.Length < particles.Count * 6)
                vertices = new VertexPositionColor[particles.Count * 6];

            Matrix cameraWorld = Matrix.Invert(view);
            Vector3 right = cameraWorld.Right;
            Vector3 up = cameraWorld.Up;
            int v = 0;
            foreach (DefaultQuadParticle particle in particles)
            {
                Vector3 halfWidth = right * (particle.Width / 2);
                Vector3 halfHeight = up * (particle.Height / 2);
                Vector3 topLeft = particle.Position - halfWidth + halfHeight;
                Vector3 topRight = particle.Position + halfWidth + halfHeight;
                Vector3 bottomLeft = particle.Position - halfWidth - halfHeight;
                Vector3 bottomRight = particle.Position + halfWidth - halfHeight;
                vertices[v++] = new VertexPositionColor(topLeft, particle.Color);
                vertices[v++] = new VertexPositionColor(topRight, particle.Color);
                vertices[v++] = new VertexPositionColor(bottomLeft, particle.Color);
                vertices[v++] = new VertexPositionColor(bottomLeft, particle.Color);
                vertices[v++] = new VertexPositionColor(topRight, particle.Color);
                vertices[v++] = new VertexPositionColor(bottomRight, particle.Color);
            }

            BlendState blendState = device.BlendState;
            DepthStencilState depthState = device.DepthStencilState;
            RasterizerState rasterizerState = device.RasterizerState;
            device.BlendState = BlendState.NonPremultiplied;
            device.DepthStencilState = DepthStencilState.DepthRead;
            device.RasterizerState = RasterizerState.CullNone;

            effect.World = world;
            effect.View = view;
            effect.Projection = projection;
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, particles.Count * 2);
            }

            device.BlendState = blendState;
            device.DepthStencilState = depthState;
            device.RasterizerState = rasterizerState;
        }

        void Emit(int count)
        {
            for (int i = 0; i < count && particles.Count < MaxParticles; i++)
            {
                DefaultQuadParticle particle = new DefaultQuadParticle();
                InitializeNewParticle(particle);
                particles.Add(particle);
            }
        }

        /// <summary>
        /// Sets up a new particle: by default at the emitter, one second of life, a random
        /// upward velocity turned by the emitter's orientation, white, one unit square.
        /// </summary>
        protected virtual void InitializeNewParticle(DefaultQuadParticle particle)
        {
            particle.Lifetime = 1f;
            particle.Position = Emitter.PositionData.Position;
            particle.Velocity = Vector3.Transform(DPSFHelper.RandomVectorBetweenTwoVectors(new Vector3(-1, 1, -1), new Vector3(1, 2, 1)), Emitter.OrientationData.Orientation);
            particle.Width = particle.StartWidth = particle.EndWidth = 1f;
            particle.Height = particle.StartHeight = particle.EndHeight = 1f;
            particle.Color = particle.StartColor = particle.EndColor = Color.White;
        }

        /// <summary>
        /// Sets emitted particles' random direction: between the two corners, turned by the
        /// emitter's orientation and scaled to a random speed between the two given.
        /// </summary>
        protected Vector3 RandomVelocity(Vector3 minDirection, Vector3 maxDirection, float minSpeed, float maxSpeed)
        {
            Vector3 direction = DPSFHelper.RandomVectorBetweenTwoVectors(minDirection, maxDirection);
            if (direction != Vector3.Zero)
                direction.Normalize();
            float speed = MathHelper.Lerp(minSpeed, maxSpeed, (float)RandomNumber.NextDouble());
            return Vector3.Transform(direction * speed, Emitter.OrientationData.Orientation);
        }

        internal void SetEmissionRate(float particlesPerSecond)
        {
            Emitter.ParticlesPerSecond = particlesPerSecond;
        }
    }
}
