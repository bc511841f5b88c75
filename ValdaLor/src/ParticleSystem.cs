/*
 * A game component that animates particles on the CPU and draws them as textured quads facing the
 * camera, with a BasicEffect. The settings (ParticleSettings, read by ParticleSettingsReader) come
 * from the content manager by the name given, and the texture by the settings' TextureName.
 * AddParticle starts a particle, Update (run by the game as a component) ages them, and one dies
 * when its lifetime is over: Duration, shortened by up to DurationRandomness. SetCamera then
 * Draw() draws them; the component draws nothing by itself in the game's draw pass.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ValdaLor
{
    public class ParticleSystem : DrawableGameComponent
    {
        ContentManager content;
        string settingsName;
        ParticleSettings settings;
        Texture2D texture;
        BasicEffect effect;

        // One ParticleVertex per live particle: Position and Velocity at birth, Time the birth
        // time, Random four random bytes (R lifetime, G size, B rotation speed, A colour).
        List<ParticleVertex> particles = new List<ParticleVertex>();
        VertexPositionColorTexture[] vertices = new VertexPositionColorTexture[0];
        int[] indices = new int[0];

        float currentTime;
        Matrix view = Matrix.Identity;
        Matrix projection = Matrix.Identity;
        static Random random = new Random();

        public ParticleSystem(Game game, ContentManager content, string settingsName)
            : base(game)
        {
            this.content = content;
            this.settingsName = settingsName;
        }

        /// <summary>
        /// How many particles are alive.
        /// </summary>
        public int ParticleCount
        {
            get { return particles.Count; }
        }

        protected override void LoadContent()
        {
            LoadSettings();
            base.LoadContent();
        }

        /// <summary>
        /// Loads the settings once; also called on first use, since a component added to the game
        /// after its initialization is not initialized by it.
        /// </summary>
        void LoadSettings()
        {
            if (settings != null)
            {
                return;
            }
            settings = content.Load<ParticleSettings>(settingsName);
            if (settings.BlendState == null)
            {
                settings.BlendState = BlendState.NonPremultiplied;
            }
        }

        /// <summary>
        /// Starts a particle at the position. Its velocity is the one given (times
        /// EmitterVelocitySensitivity) plus a random horizontal and vertical push from the
        /// settings. Nothing is added while MaxParticles are alive.
        /// </summary>
        public void AddParticle(Vector3 position, Vector3 velocity)
        {
            LoadSettings();
            if (particles.Count >= settings.MaxParticles)
            {
                return;
            }

            velocity *= settings.EmitterVelocitySensitivity;
            float horizontal = MathHelper.Lerp(settings.MinHorizontalVelocity, settings.MaxHorizontalVelocity, (float)random.NextDouble());
            double angle = random.NextDouble() * MathHelper.TwoPi;
            velocity.X += horizontal * (float)Math.Cos(angle);
            velocity.Z += horizontal * (float)Math.Sin(angle);
            velocity.Y += MathHelper.Lerp(settings.MinVerticalVelocity, settings.MaxVerticalVelocity, (float)random.NextDouble());

            ParticleVertex particle = new ParticleVertex();
            particle.Position = position;
            particle.Velocity = velocity;
            particle.Random = new Color((byte)random.Next(256), (byte)random.Next(256), (byte)random.Next(256), (byte)random.Next(256));
            particle.Time = currentTime;
            particles.Add(particle);
        }

        /// <summary>
        /// Keeps the view and projection used by the next Draw.
        /// </summary>
        public void SetCamera(Matrix view, Matrix projection)
        {
            this.view = view;
            this.projection = projection;
        }

        /// <summary>
        /// Advances the particles' clock and removes the ones whose lifetime is over.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            currentTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (settings != null)
            {
                particles.RemoveAll(p => currentTime - p.Time >= Lifetime(p));
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Lifetime in seconds: Duration divided by 1 + DurationRandomness times a random 0..1.
        /// </summary>
        float Lifetime(ParticleVertex particle)
        {
            return (float)settings.Duration.TotalSeconds / (1f + settings.DurationRandomness * particle.Random.R / 255f);
        }

        /// <summary>
        /// Draws the live particles with the camera given to SetCamera.
        /// </summary>
        public void Draw()
        {
            if (!Visible || particles.Count == 0)
            {
                return;
            }
            LoadSettings();
            GraphicsDevice device = Game.GraphicsDevice;
            if (texture == null && !string.IsNullOrEmpty(settings.TextureName))
            {
                texture = content.Load<Texture2D>(settings.TextureName);
            }
            if (effect == null)
            {
                effect = new BasicEffect(device);
                effect.VertexColorEnabled = true;
                effect.LightingEnabled = false;
            }
            effect.TextureEnabled = texture != null;
            effect.Texture = texture;
            effect.World = Matrix.Identity;
            effect.View = view;
            effect.Projection = projection;

            int count = particles.Count;
            if (vertices.Length < count * 4)
            {
                vertices = new VertexPositionColorTexture[count * 4];
                indices = new int[count * 6];
                for (int i = 0; i < count; i++)
                {
                    indices[i * 6] = i * 4;
                    indices[i * 6 + 1] = i * 4 + 1;
                    indices[i * 6 + 2] = i * 4 + 2;
                    indices[i * 6 + 3] = i * 4;
                    indices[i * 6 + 4] = i * 4 + 2;
                    indices[i * 6 + 5] = i * 4 + 3;
                }
            }

            // The quads lie in the camera's plane: its right and up axes come from the inverse view.
            Matrix cameraWorld = Matrix.Invert(view);
            Vector3 right = cameraWorld.Right;
            Vector3 up = cameraWorld.Up;
            for (int i = 0; i < count; i++)
            {
                WriteQuad(particles[i], right, up, i * 4);
            }

            BlendState blendState = device.BlendState;
            DepthStencilState depthStencilState = device.DepthStencilState;
            RasterizerState rasterizerState = device.RasterizerState;
            device.BlendState = settings.BlendState;
            device.DepthStencilState = DepthStencilState.DepthRead;
            device.RasterizerState = RasterizerState.CullNone;

            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                device.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, vertices, 0, count * 4, indices, 0, count * 2);
            }

            device.BlendState = blendState;
            device.DepthStencilState = depthStencilState;
            device.RasterizerState = rasterizerState;
        }

        /// <summary>
        /// Writes the four corners of one particle as it is now: moved by its velocity (eased
        /// toward EndVelocity times it over the lifetime) and by gravity, grown from start to end
        /// size, turned by its rotation speed and faded out toward the end of its life.
        /// </summary>
        void WriteQuad(ParticleVertex particle, Vector3 right, Vector3 up, int first)
        {
            float life = Lifetime(particle);
            float age = currentTime - particle.Time;
            float normalizedAge = MathHelper.Clamp(age / life, 0f, 1f);

            Vector3 position = particle.Position
                + particle.Velocity * (life * (normalizedAge + (settings.EndVelocity - 1f) * normalizedAge * normalizedAge / 2f))
                + settings.Gravity * (0.5f * age * age);

            float sizeRandom = particle.Random.G / 255f;
            float startSize = MathHelper.Lerp(settings.MinStartSize, settings.MaxStartSize, sizeRandom);
            float endSize = MathHelper.Lerp(settings.MinEndSize, settings.MaxEndSize, sizeRandom);
            float halfSize = MathHelper.Lerp(startSize, endSize, normalizedAge) * 0.5f;

            float rotation = MathHelper.Lerp(settings.MinRotateSpeed, settings.MaxRotateSpeed, particle.Random.B / 255f) * age;
            float cos = (float)Math.Cos(rotation);
            float sin = (float)Math.Sin(rotation);

            Color color = Color.Lerp(settings.MinColor, settings.MaxColor, particle.Random.A / 255f);
            color.A = (byte)(color.A * (1f - normalizedAge));

            for (int corner = 0; corner < 4; corner++)
            {
                float x = corner == 0 || corner == 3 ? -1f : 1f;
                float y = corner < 2 ? -1f : 1f;
                Vector3 offset = right * (x * cos - y * sin) + up * (x * sin + y * cos);
                vertices[first + corner].Position = position + offset * halfSize;
                vertices[first + corner].Color = color;
                vertices[first + corner].TextureCoordinate = new Vector2((x + 1f) * 0.5f, (1f - y) * 0.5f);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                particles.Clear();
                if (effect != null)
                {
                    effect.Dispose();
                    effect = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
