// Pipeline stand-in for SunBurn's scene assets (the renderer cannot be had): plain. The light rig
// ("light_rig") and scene environment ("scene_environment") are XML assets (XmlImporter, no
// processor) naming the content types below; their writers name the runtime readers of the
// SunBurn stand-in (stubs/SunBurn/Core.cs, assembly SunBurnStub).
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;

namespace SunBurnPipeline
{
    public class LightContent
    {
        public bool Enabled;
        public float Intensity;
    }

    public class LightGroupContent
    {
        public List<LightContent> Lights = new List<LightContent>();
    }

    /// <summary>
    /// A light rig: groups of lights, each light with Enabled and Intensity.
    /// </summary>
    public class SceneContent
    {
        public List<LightGroupContent> LightGroups = new List<LightGroupContent>();
    }

    /// <summary>
    /// A scene environment; the game reads none of its settings, so it has none.
    /// </summary>
    public class SceneEnvironmentContent
    {
    }

    [ContentTypeWriter]
    public class SceneWriter : ContentTypeWriter<SceneContent>
    {
        protected override void Write(ContentWriter output, SceneContent value)
        {
            output.Write(value.LightGroups.Count);
            foreach (LightGroupContent group in value.LightGroups)
            {
                output.Write(group.Lights.Count);
                foreach (LightContent light in group.Lights)
                {
                    output.Write(light.Enabled);
                    output.Write(light.Intensity);
                }
            }
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "SynapseGaming.LightingSystem.Core.SceneReader, SunBurnStub";
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            return "SynapseGaming.LightingSystem.Core.Scene, SunBurnStub";
        }
    }

    [ContentTypeWriter]
    public class SceneEnvironmentWriter : ContentTypeWriter<SceneEnvironmentContent>
    {
        protected override void Write(ContentWriter output, SceneEnvironmentContent value)
        {
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "SynapseGaming.LightingSystem.Core.SceneEnvironmentReader, SunBurnStub";
        }

        public override string GetRuntimeType(TargetPlatform targetPlatform)
        {
            return "SynapseGaming.LightingSystem.Core.SceneEnvironment, SunBurnStub";
        }
    }
}
