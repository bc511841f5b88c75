// Stand-in for the SunBurn lighting system's rendering types (SynapseGaming.LightingSystem.Rendering),
// a renderer that cannot be had. Plain: managers keep what is submitted (no duplicates);
// RenderManager.Render draws every visible SceneObject's model, and every submitted static mesh,
// with the model's own effects and the camera given to SceneState.BeginFrameRendering (no lights,
// no shadows); post-processors get the frame in ProcessorRenderTarget. Written from the game's
// calls only. The graphics device is taken from the GraphicsDeviceManager when first needed,
// since the game builds these objects before the device exists.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Core;

namespace SynapseGaming.LightingSystem.Rendering
{
    /// <summary>
    /// Anything placed in the scene.
    /// </summary>
    public class SceneEntity
    {
        public Matrix World = Matrix.Identity;
        public ObjectVisibility Visibility = ObjectVisibility.Rendered;
        public ObjectType ObjectType;
    }

    /// <summary>
    /// A model placed in the scene; SkinBones go to the model's skinned effects.
    /// </summary>
    public class SceneObject : SceneEntity
    {
        internal readonly Model Model;
        public Matrix[] SkinBones;

        public SceneObject(Model model)
        {
            Model = model;
        }
    }

    /// <summary>
    /// An Xbox avatar; kept by the AvatarManager, not drawn.
    /// </summary>
    public class Avatar : SceneEntity
    {
        public Avatar(AvatarRenderer renderer, AvatarDescription description)
        {
        }
    }

    public class ObjectManager : ISubmit<IScene>
    {
        internal readonly List<SceneEntity> Entities = new List<SceneEntity>();
        internal readonly List<StaticMesh> StaticMeshes = new List<StaticMesh>();
        internal readonly List<IScene> Scenes = new List<IScene>();

        public void Submit(SceneEntity entity)
        {
            if (!Entities.Contains(entity))
                Entities.Add(entity);
        }

        public void Submit(IScene scene)
        {
            if (!Scenes.Contains(scene))
                Scenes.Add(scene);
        }

        public void SubmitStaticSceneObject(ModelMesh mesh, Matrix world, ObjectVisibility visibility)
        {
            StaticMeshes.Add(new StaticMesh { Mesh = mesh, World = world, Visibility = visibility });
        }

        internal void Clear()
        {
            Entities.Clear();
            StaticMeshes.Clear();
            Scenes.Clear();
        }
    }

    internal class StaticMesh
    {
        public ModelMesh Mesh;
        public Matrix World;
        public ObjectVisibility Visibility;
    }

    public class LightManager : ISubmit<IScene>
    {
        internal readonly List<IScene> Scenes = new List<IScene>();

        public void Submit(IScene scene)
        {
            if (!Scenes.Contains(scene))
                Scenes.Add(scene);
        }
    }

    public class AvatarManager
    {
        internal readonly List<Avatar> Avatars = new List<Avatar>();

        public void Submit(Avatar avatar)
        {
            if (!Avatars.Contains(avatar))
                Avatars.Add(avatar);
        }

        public void Remove(Avatar avatar)
        {
            Avatars.Remove(avatar);
        }
    }

    public class ResourceManager
    {
        readonly List<IUnloadable> owned = new List<IUnloadable>();

        public void AssignOwnership(IUnloadable resource)
        {
            if (!owned.Contains(resource))
                owned.Add(resource);
        }

        internal void Unload()
        {
            foreach (IUnloadable resource in owned)
                resource.Unload();
            owned.Clear();
        }
    }

    /// <summary>
    /// Draws the scene with the camera of the current frame.
    /// </summary>
    public class RenderManager
    {
        readonly SceneInterface sceneInterface;
        Matrix[] boneTransforms = new Matrix[0];

        internal RenderManager(SceneInterface sceneInterface)
        {
            this.sceneInterface = sceneInterface;
        }

        public void Render()
        {
            SceneState state = sceneInterface.SceneState;
            if (state == null)
                return;
            GraphicsDevice device = sceneInterface.GraphicsDevice;
            device.DepthStencilState = DepthStencilState.Default;
            device.BlendState = BlendState.Opaque;
            device.RasterizerState = RasterizerState.CullCounterClockwise;
            device.SamplerStates[0] = SamplerState.LinearWrap;

            ObjectManager objects = sceneInterface.ObjectManager;
            foreach (StaticMesh item in objects.StaticMeshes)
            {
                if ((item.Visibility & ObjectVisibility.Rendered) != 0)
                    DrawMesh(item.Mesh, AbsoluteTransform(item.Mesh.ParentBone) * item.World, null, state);
            }
            foreach (SceneEntity entity in objects.Entities)
            {
                SceneObject sceneObject = entity as SceneObject;
                if (sceneObject == null || sceneObject.Model == null || (sceneObject.Visibility & ObjectVisibility.Rendered) == 0)
                    continue;
                Model model = sceneObject.Model;
                if (boneTransforms.Length < model.Bones.Count)
                    boneTransforms = new Matrix[model.Bones.Count];
                model.CopyAbsoluteBoneTransformsTo(boneTransforms);
                foreach (ModelMesh mesh in model.Meshes)
                {
                    Matrix bone = mesh.ParentBone != null ? boneTransforms[mesh.ParentBone.Index] : Matrix.Identity;
                    DrawMesh(mesh, bone * sceneObject.World, sceneObject.SkinBones, state);
                }
            }
        }

        static Matrix AbsoluteTransform(ModelBone bone)
        {
            Matrix transform = Matrix.Identity;
            for (; bone != null; bone = bone.Parent)
                transform *= bone.Transform;
            return transform;
        }

        static void DrawMesh(ModelMesh mesh, Matrix world, Matrix[] skinBones, SceneState state)
        {
            foreach (Effect effect in mesh.Effects)
            {
                IEffectMatrices matrices = effect as IEffectMatrices;
                if (matrices != null)
                {
                    matrices.World = world;
                    matrices.View = state.View;
                    matrices.Projection = state.Projection;
                }
                SkinnedEffect skinned = effect as SkinnedEffect;
                if (skinned != null && skinBones != null && skinBones.Length > 0 && skinBones.Length <= SkinnedEffect.MaxBones)
                    skinned.SetBoneTransforms(skinBones);
            }
            mesh.Draw();
        }
    }

    /// <summary>
    /// A post-processor that receives the rendered frame in ProcessorRenderTarget. The base
    /// class does nothing at the end of the frame; a derived class draws the frame where it
    /// wants it.
    /// </summary>
    public abstract class BaseRenderTargetPostProcessor
    {
        protected BaseRenderTargetPostProcessor(GraphicsDeviceManager graphicsDeviceManager)
        {
            GraphicsDeviceManager = graphicsDeviceManager;
        }

        public GraphicsDeviceManager GraphicsDeviceManager { get; private set; }

        public RenderTarget2D ProcessorRenderTarget { get; internal set; }

        public virtual void ApplyPreferences(ILightingSystemPreferences preferences)
        {
        }

        public virtual void EndFrameRendering()
        {
        }
    }

    /// <summary>
    /// Field type only.
    /// </summary>
    public class HighDynamicRangePostProcessor
    {
    }

    public class PostProcessManager
    {
        internal readonly List<BaseRenderTargetPostProcessor> Processors = new List<BaseRenderTargetPostProcessor>();

        public void AddPostProcessor(BaseRenderTargetPostProcessor processor)
        {
            if (Processors.Contains(processor))
                return;
            Processors.Add(processor);
            processor.ApplyPreferences(new LightingSystemPreferences());
        }
    }

    /// <summary>
    /// Holds the managers and frames the rendering: with post-processors, the frame is drawn
    /// into a back-buffer-sized render target that each processor gets at the end of the frame.
    /// </summary>
    public class SceneInterface
    {
        readonly GraphicsDeviceManager graphics;
        RenderTarget2D frameTarget;

        public SceneInterface(GraphicsDeviceManager graphics)
        {
            this.graphics = graphics;
        }

        public ObjectManager ObjectManager { get; private set; }
        public LightManager LightManager { get; private set; }
        public RenderManager RenderManager { get; private set; }
        public PostProcessManager PostProcessManager { get; private set; }
        public AvatarManager AvatarManager { get; private set; }
        public ResourceManager ResourceManager { get; private set; }

        internal SceneState SceneState { get; private set; }

        internal GraphicsDevice GraphicsDevice
        {
            get { return graphics.GraphicsDevice; }
        }

        public void CreateDefaultManagers(bool useDefaultEditor)
        {
            ObjectManager = new ObjectManager();
            LightManager = new LightManager();
            RenderManager = new RenderManager(this);
            PostProcessManager = new PostProcessManager();
            AvatarManager = new AvatarManager();
            ResourceManager = new ResourceManager();
        }

        public void Update(GameTime gameTime)
        {
        }

        public void BeginFrameRendering(SceneState sceneState)
        {
            SceneState = sceneState;
            GraphicsDevice device = GraphicsDevice;
            if (PostProcessManager != null && PostProcessManager.Processors.Count > 0)
            {
                PresentationParameters pp = device.PresentationParameters;
                if (frameTarget == null || frameTarget.IsDisposed || frameTarget.Width != pp.BackBufferWidth || frameTarget.Height != pp.BackBufferHeight)
                {
                    if (frameTarget != null)
                        frameTarget.Dispose();
                    frameTarget = new RenderTarget2D(device, pp.BackBufferWidth, pp.BackBufferHeight, false, SurfaceFormat.Color, DepthFormat.Depth24Stencil8);
                }
                foreach (BaseRenderTargetPostProcessor processor in PostProcessManager.Processors)
                    processor.ProcessorRenderTarget = frameTarget;
                device.SetRenderTarget(frameTarget);
            }
            device.Clear(Color.Black);
        }

        public void EndFrameRendering()
        {
            if (PostProcessManager != null && PostProcessManager.Processors.Count > 0)
            {
                GraphicsDevice.SetRenderTarget(null);
                foreach (BaseRenderTargetPostProcessor processor in PostProcessManager.Processors)
                    processor.EndFrameRendering();
            }
            SceneState = null;
        }

        public void Unload()
        {
            if (ObjectManager != null)
                ObjectManager.Clear();
            if (LightManager != null)
                LightManager.Scenes.Clear();
            if (AvatarManager != null)
                AvatarManager.Avatars.Clear();
            if (ResourceManager != null)
                ResourceManager.Unload();
            if (frameTarget != null)
                frameTarget.Dispose();
            frameTarget = null;
        }
    }
}
