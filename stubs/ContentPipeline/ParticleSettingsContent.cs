// Stand-in writer for ValdaLor's particle settings: an XML asset of these fields written in the
// order that the project's own ValdaLor.ParticleSettingsReader reads them.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;

namespace ContentPipelineStubs
{
    public class ParticleSettingsContent
    {
        public string TextureName;
        public int MaxParticles = 100;
        public TimeSpan Duration = TimeSpan.FromSeconds(1);
        public float DurationRandomness;
        public float EmitterVelocitySensitivity = 1;
        public float MinHorizontalVelocity;
        public float MaxHorizontalVelocity;
        public float MinVerticalVelocity;
        public float MaxVerticalVelocity;
        public Vector3 Gravity = Vector3.Zero;
        public float EndVelocity = 1;
        public Color MinColor = Color.White;
        public Color MaxColor = Color.White;
        public float MinRotateSpeed;
        public float MaxRotateSpeed;
        public float MinStartSize = 100;
        public float MaxStartSize = 100;
        public float MinEndSize = 100;
        public float MaxEndSize = 100;
    }

    [ContentTypeWriter]
    public class ParticleSettingsWriter : ContentTypeWriter<ParticleSettingsContent>
    {
        protected override void Write(ContentWriter output, ParticleSettingsContent value)
        {
            // BlendState: MonoGame has no reader for it, so it is written as null.
            output.WriteObject<object>(null);
            output.Write(value.TextureName);
            output.Write(value.MaxParticles);
            output.WriteObject(value.Duration);
            output.Write(value.DurationRandomness);
            output.Write(value.EmitterVelocitySensitivity);
            output.Write(value.MinHorizontalVelocity);
            output.Write(value.MaxHorizontalVelocity);
            output.Write(value.MinVerticalVelocity);
            output.Write(value.MaxVerticalVelocity);
            output.Write(value.Gravity);
            output.Write(value.EndVelocity);
            output.WriteObject(value.MinColor);
            output.WriteObject(value.MaxColor);
            output.Write(value.MinRotateSpeed);
            output.Write(value.MaxRotateSpeed);
            output.Write(value.MinStartSize);
            output.Write(value.MaxStartSize);
            output.Write(value.MinEndSize);
            output.Write(value.MaxEndSize);
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            return "ValdaLor.ParticleSettings, ValdaLor";
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "ValdaLor.ParticleSettingsReader, ValdaLor";
        }
    }
}
