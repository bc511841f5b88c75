#region File Description
//-----------------------------------------------------------------------------
// Skybox.cs
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


using ValdaLor;
#endregion

namespace ValdaLor
{
    /// <summary>
    /// This class is used to draw a skybox where positioned.
    /// </summary>
    public class SkyBox : Component, I3DComponent
    {
        #region Fields

        /// <summary>
        /// Each Draw assigns skyboxEffect to every mesh part of this model, replacing whatever
        /// effects it carried.
        /// </summary>
        Model skyboxModel;
        TextureCube skyboxCubeMap;
        Effect skyboxEffect;
        Vector3 position;
        /// <summary>
        /// View, Projection and CameraPosition are read from this camera on every Draw.
        /// </summary>
        Camera camera;
        /// <summary>
        /// Angles in radians, applied around Y, then X, then Z before scaling.
        /// </summary>
        Vector3 eulerRotation;

        /// <summary>
        /// Scratch counts, refilled during each Draw.
        /// </summary>
        int meshCount, meshPartCount;

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the scaling factor of the SkyBox.
        /// Sizes the length of the sides of the SkyBox's model.
        /// </summary>
        public virtual float Size
        {
            // Uniform scale on the model's own dimensions: a unit cube with the default 512 gets
            // sides 512 units long.
            get { return size; }
            set { this.size = value; }
        }
        /// <summary>
        /// Gets or sets the position of the SkyBox.
        /// </summary>
        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }
        #endregion

        #region Fields by side effect
        float size = 512;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates an instance of the SkyBox class.
        /// </summary>
        /// <param name="model">Model object that holds the mesh and vertex object information</param>
        /// <param name="effect">Effect to be used when drawing the SkyBox</param>
        /// <param name="tCube">TextureCube to map texture onto the SkyBox</param>
        /// <param name="skyboxPosition">The position to place the SkyBox.</param>
        public SkyBox(Model model, Effect effect, TextureCube tCube, Vector3 skyboxPosition)
        {
            skyboxModel = model;
            skyboxEffect = effect;
            skyboxCubeMap = tCube;
            position = skyboxPosition;
            // The Camera service must be registered before a SkyBox is created. It is looked up
            // once, so a camera registered later is not seen.
            camera = Engine.Services.GetService<Camera>();
        }

        /// <summary>
        /// Same setup, but the parent screen is passed to the base constructor.
        /// </summary>
        public SkyBox(Model model, Effect effect, TextureCube tCube, Vector3 skyboxPosition, GameScreen Parent):base(Parent)
        {
            skyboxModel = model;
            skyboxEffect = effect;
            skyboxCubeMap = tCube;
            position = skyboxPosition;
            camera = Engine.Services.GetService<Camera>();
        }
        #endregion

        #region Utility Methods
        /// <summary>
        /// Change the rendering effect for the skybox
        /// </summary>
        /// <param name="newEffect">The new effect.</param>
        public void ChangeEffectTo(Effect newEffect)
        {
            // The new effect is put on every mesh part at the next Draw. It must expose the same
            // named parameters Draw sets.
            skyboxEffect = newEffect;
        }
        /// <summary>
        /// Changes the texture cube to map the model.
        /// </summary>
        /// <param name="newTextureCube">The new texture cube to map the SkyBox's model.</param>
        public void ChangeTextureCube(TextureCube newTextureCube)
        {
            skyboxCubeMap = newTextureCube;
        }

        #endregion

        #region Draw/Update Methods
        /// <summary>
        /// Update method is empty. SkyBox is a static model with no need for updating.
        /// </summary>
        public override void Update()
        {
        }
        /// <summary>
        /// Draws the skyboxModel with its parameters.
        /// </summary>
        public override void Draw()
        {
            // Redefine the ways the 3D model will be rendered
            Engine.GraphicsDevice.RasterizerState = RasterizerState.CullClockwise; 

            // Get number of meshes in the 3D model
            meshCount = skyboxModel.Meshes.Count;

            // Cycle through each mesh
            for (int i = 0; i < meshCount; i++)
            {
                // Get number of meshparts in the 3D model
                meshPartCount = skyboxModel.Meshes[i].MeshParts.Count;
                // Cycle through each meshpart
                for (int j = 0; j < meshPartCount; j++)
                {
                    // Apply the new effect
                    skyboxModel.Meshes[i].MeshParts[j].Effect = skyboxEffect;

                    // Y.rotation * X.rotation * Z.rotation * Scaling * Position. You must maintain this order.

                    //Effect parameters to control the rendering of this skybox.

                    skyboxModel.Meshes[i].MeshParts[j].Effect.Parameters["World"].SetValue(
                            Matrix.CreateRotationY(eulerRotation.Y) * Matrix.CreateRotationX(eulerRotation.X) * Matrix.CreateRotationZ(eulerRotation.Z) *
                            Matrix.CreateScale(size) * Matrix.CreateTranslation(position));

                    // Every mesh part shares the one skyboxEffect, so these values are the same
                    // for each part. They are set before the mesh's Draw, which renders with the
                    // values the effect holds at that moment. The effect must declare World, View,
                    // Projection, SkyBoxTexture and CameraPosition by these exact names.
                    skyboxModel.Meshes[i].MeshParts[j].Effect.Parameters["View"].SetValue(camera.ViewMatrix);
                    skyboxModel.Meshes[i].MeshParts[j].Effect.Parameters["Projection"].SetValue(camera.ProjectionMatrix);
                    // The cube map set by ChangeTextureCube shows from the next frame on.
                    skyboxModel.Meshes[i].MeshParts[j].Effect.Parameters["SkyBoxTexture"].SetValue(skyboxCubeMap);
                    // The box itself stays at Position, since nothing here moves it with the
                    // camera. To keep it around a moving camera, the caller must update Position.
                    skyboxModel.Meshes[i].MeshParts[j].Effect.Parameters["CameraPosition"].SetValue(camera.Position);
                } 
                // Draw the 3D model with the applied parameters
                skyboxModel.Meshes[i].Draw();
            }
            // Revert back to the original rendering principle
            // Please note that cubemap is rendered backwards. Front becomes back and vice versa
            Engine.GraphicsDevice.RasterizerState = RasterizerState.CullCounterClockwise;
            
        }

        #endregion

        #region I3D Interface Methods

        /// <summary>
        /// EulerRotation is the only supported rotation. Scale, Rotation and BoundingBox always
        /// throw NotSupportedException, and sizing goes through Size.
        /// </summary>
        public Vector3 EulerRotation
        {
            get
            {
                return eulerRotation;
            }
            set
            {
                eulerRotation = value;
            }
        }
        public Vector3 Scale
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        public Matrix Rotation
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        public BoundingBox BoundingBox
        {
            get { throw new NotSupportedException(); }
        }


        #endregion

        #region IDisposable Methods

        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the cube map and effect given to the constructor, so any other holder of those
        /// same instances can no longer use them. The model reference is only dropped.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            lock (this)
            {
                if (disposing)
                {
                    skyboxModel = null;
                    skyboxCubeMap.Dispose();
                    skyboxEffect.Dispose();
                }
            }
        }

        #endregion

        #region Component Interface Methods

        /// <summary>
        /// Adds the skybox to the screen's components only if it is not already there.
        /// </summary>
        public void AssignParent(GameScreen parent)
        {
            if (!parent.components.Contains(this))
                parent.components.Add(this);
        }

        #endregion

    }
}
