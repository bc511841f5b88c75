// Stand-in for three of DPSF's ready-made particle systems (the library cannot be had). Working:
// each is a DefaultQuadParticleSystem (see DPSF.cs) whose particles are set up to look like the
// system's name: explosions emit only on bursts and auto-explosions, the fountain streams upward.
using Microsoft.Xna.Framework;

namespace DPSF.ParticleSystems
{
    /// <summary>
    /// Fast, short-lived, small yellow-to-red sparks flying out in every direction.
    /// </summary>
    public class ExplosionFlyingSparksParticleSystem : DefaultQuadParticleSystem
    {
        public ExplosionFlyingSparksParticleSystem(Game game)
            : base(game)
        {
            ParticlesPerExplosion = 40;
            Gravity = new Vector3(0, -10, 0);
        }

        protected override void InitializeNewParticle(DefaultQuadParticle particle)
        {
            particle.Lifetime = MathHelper.Lerp(0.3f, 0.8f, (float)RandomNumber.NextDouble());
            particle.Position = Emitter.PositionData.Position;
            particle.Velocity = RandomVelocity(new Vector3(-1, -1, -1), new Vector3(1, 1, 1), 10f, 30f);
            particle.Width = particle.StartWidth = particle.Height = particle.StartHeight = 1f;
            particle.EndWidth = particle.EndHeight = 0.3f;
            particle.Color = particle.StartColor = Color.Yellow;
            particle.EndColor = new Color(255, 0, 0, 0);
        }
    }

    /// <summary>
    /// Slower, larger dark chunks thrown up and out, falling under gravity.
    /// </summary>
    public class ExplosionDebrisParticleSystem : DefaultQuadParticleSystem
    {
        public ExplosionDebrisParticleSystem(Game game)
            : base(game)
        {
            ParticlesPerExplosion = 20;
            Gravity = new Vector3(0, -30, 0);
        }

        protected override void InitializeNewParticle(DefaultQuadParticle particle)
        {
            particle.Lifetime = MathHelper.Lerp(0.8f, 1.5f, (float)RandomNumber.NextDouble());
            particle.Position = Emitter.PositionData.Position;
            particle.Velocity = RandomVelocity(new Vector3(-1, 0, -1), new Vector3(1, 1, 1), 5f, 15f);
            float size = MathHelper.Lerp(0.6f, 1.4f, (float)RandomNumber.NextDouble());
            particle.Width = particle.StartWidth = particle.EndWidth = size;
            particle.Height = particle.StartHeight = particle.EndHeight = size;
            particle.Color = particle.StartColor = new Color(90, 10, 10);
            particle.EndColor = new Color(40, 0, 0, 0);
        }
    }

    /// <summary>
    /// A steady upward stream that falls back under gravity.
    /// </summary>
    public class FountainParticleSystem : DefaultQuadParticleSystem
    {
        public FountainParticleSystem(Game game)
            : base(game)
        {
            Gravity = new Vector3(0, -20, 0);
            SetEmissionRate(100);
        }

        protected override void InitializeNewParticle(DefaultQuadParticle particle)
        {
            particle.Lifetime = 2f;
            particle.Position = Emitter.PositionData.Position;
            particle.Velocity = RandomVelocity(new Vector3(-0.2f, 1, -0.2f), new Vector3(0.2f, 1, 0.2f), 15f, 25f);
            particle.Width = particle.StartWidth = particle.EndWidth = 1f;
            particle.Height = particle.StartHeight = particle.EndHeight = 1f;
            particle.Color = particle.StartColor = new Color(120, 0, 0);
            particle.EndColor = new Color(120, 0, 0, 0);
        }
    }
}
