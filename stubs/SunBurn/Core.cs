// Stand-in for the SunBurn lighting system's core types (SynapseGaming.LightingSystem.Core), a
// renderer that cannot be had. Plain: only the members the game calls; they keep what they are
// given and do no lighting. Written from the game's calls only.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SynapseGaming.LightingSystem.Core
{
    /// <summary>
    /// How a scene entity is drawn. Any value with the Rendered bit set is drawn.
    /// </summary>
    [System.Flags]
    public enum ObjectVisibility
    {
        None = 0,
        Rendered = 1,
        RenderedAndCastShadows = Rendered | 2,
        Reflection = 4,
        Renderable = RenderedAndCastShadows | Reflection
    }

    public enum ObjectType
    {
        Dynamic
    }

    public enum DetailPreference
    {
        High
    }

    public interface ILightingSystemPreferences
    {
    }

    public class LightingSystemPreferences : ILightingSystemPreferences
    {
    }

    /// <summary>
    /// Something an owner unloads with itself (see ResourceManager.AssignOwnership).
    /// </summary>
    public interface IUnloadable
    {
        void Unload();
    }

    public interface IScene
    {
    }

    public interface ISubmit<T>
    {
        void Submit(T item);
    }

    public class LightingSystemManager
    {
        public LightingSystemManager(GameServiceContainer services, ContentManager content)
        {
        }

        public void Unload()
        {
        }
    }

    /// <summary>
    /// Frame-sized buffers; the stand-in renders straight to its target and needs none.
    /// </summary>
    public class FrameBuffers : IUnloadable
    {
        public FrameBuffers(GraphicsDeviceManager graphics, DetailPreference lightingDetail, DetailPreference shadowDetail)
        {
        }

        public void Unload()
        {
        }
    }

    /// <summary>
    /// The camera and time of the frame being drawn.
    /// </summary>
    public class SceneState
    {
        internal Matrix View = Matrix.Identity;
        internal Matrix Projection = Matrix.Identity;
        internal bool InFrame;

        public void BeginFrameRendering(Matrix view, Matrix projection, GameTime gameTime, SceneEnvironment environment, FrameBuffers frameBuffers, bool renderingToScreen)
        {
            View = view;
            Projection = projection;
            InFrame = true;
        }

        public void EndFrameRendering()
        {
            InFrame = false;
        }
    }

    /// <summary>
    /// Scene-wide settings (content "scene_environment"); the game reads none of them.
    /// </summary>
    public class SceneEnvironment
    {
    }

    public class Light
    {
        public bool Enabled;
        public float Intensity;
    }

    public class LightGroup
    {
        public List<Light> Lights = new List<Light>();
    }

    /// <summary>
    /// A light rig (content "light_rig"): groups of lights.
    /// </summary>
    public class Scene : IScene
    {
        public List<LightGroup> LightGroups = new List<LightGroup>();
    }

    /// <summary>
    /// Reads a Scene written by the pipeline stand-in (stubs/ContentPipeline/SunBurnContent.cs):
    /// group count, then for each group its light count and each light's Enabled and Intensity.
    /// </summary>
    public class SceneReader : ContentTypeReader<Scene>
    {
        protected override Scene Read(ContentReader input, Scene existingInstance)
        {
            Scene scene = existingInstance ?? new Scene();
            int groupCount = input.ReadInt32();
            for (int i = 0; i < groupCount; i++)
            {
                LightGroup group = new LightGroup();
                int lightCount = input.ReadInt32();
                for (int j = 0; j < lightCount; j++)
                {
                    Light light = new Light();
                    light.Enabled = input.ReadBoolean();
                    light.Intensity = input.ReadSingle();
                    group.Lights.Add(light);
                }
                scene.LightGroups.Add(group);
            }
            return scene;
        }
    }

    /// <summary>
    /// Reads a SceneEnvironment (the asset has no data).
    /// </summary>
    public class SceneEnvironmentReader : ContentTypeReader<SceneEnvironment>
    {
        protected override SceneEnvironment Read(ContentReader input, SceneEnvironment existingInstance)
        {
            return existingInstance ?? new SceneEnvironment();
        }
    }

    /// <summary>
    /// Blank splash: the screen is cleared to black for a short while of game time, then
    /// DisplayComplete turns true and the component no longer draws.
    /// </summary>
    public class SplashScreenGameComponent : DrawableGameComponent
    {
        static readonly System.TimeSpan displayTime = System.TimeSpan.FromSeconds(2);
        System.TimeSpan shown;

        public SplashScreenGameComponent(Game game, GraphicsDeviceManager graphics)
            : base(game)
        {
        }

        public static bool DisplayComplete { get; private set; }

        public override void Update(GameTime gameTime)
        {
            if (!DisplayComplete)
            {
                shown += gameTime.ElapsedGameTime;
                if (shown >= displayTime)
                {
                    DisplayComplete = true;
                    Visible = false;
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (!DisplayComplete)
                GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }
    }
}
