/*
 * Holds a look-at camera's settings (position, target, up vector, field of view) plus an extra
 * rotation matrix, and builds view, projection and world-view-projection matrices from them on
 * demand. Every constructor takes the graphics device from Engine before calling SetUp, because
 * SetUp reads the viewport's aspect ratio. SetUp recomputes the view, projection and combined
 * matrices and the bounding box in one pass. Reading WorldViewProjection runs SetUp again, so
 * changes to position, target or rotation show up on the next read.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace ValdaLor
{
    public class Camera: Component, I3DComponent
    {
        Matrix viewMatrix;
        Matrix worldViewProjection;
        GraphicsDevice graphics;
        BoundingBox boundingBox;

        Matrix rotationMatrix;
        public Matrix Rotation
        {
            get { return rotationMatrix; }
            set { rotationMatrix = value; }
        }

        /// <summary>
        /// By default the camera sits 15 units along +Z and looks at the origin.
        /// </summary>
        Vector3 position = new Vector3(0, 0, 15);
        public Vector3 Position
        {
            set { position = value; }
            get { return position; }
        }

        Vector3 lookAt = Vector3.Zero;
        public Vector3 UpVector
        {
            set { upVector = value; }
            get { return upVector; }
        }

        public Vector3 LookAt
        {
            get { return lookAt; }
            set { lookAt = value; }
        }

        Matrix world = Matrix.Identity;
        public Matrix World
        {
            get { return world; }
            set {world = value; }
        }
 
        Matrix projectionMatrix = Matrix.Identity;
        public Matrix ProjectionMatrix
        {
            get
            {
                // Rebuilt on every read from FOV in degrees, with near plane 1 and far plane
                // 100000; a 1280x720 viewport gives an aspect ratio of about 1.778.
                return projectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(FOV),
                graphics.Viewport.AspectRatio, 1.0f, 100000.0f);
            }

            set { projectionMatrix = value; }
        }

        Vector3 upVector = Vector3.Up;
        Matrix rot = Matrix.Identity;
        public Matrix ViewMatrix
        {
            // Built fresh on each read, with rot multiplied after the look-at matrix so the extra
            // rotation acts in view space.
            get { return Matrix.CreateLookAt(position, lookAt, upVector) * rot; }
            set { viewMatrix = value; }
        }

        float fov = 60;
        public float FOV
        {
            get { return fov; }
            set { fov = value; }
        }

        public Matrix WorldViewProjection
        {
            get { return SetUp(); }
            set { worldViewProjection = value; }
        }

        public Vector3 EulerRotation
        {
            set
            {
                // Each assignment compounds onto rot rather than replacing it, in Y, X, Z order;
                // assigning (0, 0.1, 0) twice leaves a 0.2 radian turn about Y.
                rot *= Matrix.CreateRotationY(value.Y) *
                        Matrix.CreateRotationX(value.X) *
                        Matrix.CreateRotationZ(value.Z);
            }

            // Angles are read back from elements of rot; the clamp keeps rounding slightly past ±1
            // from making Asin return NaN.
            get { return new Vector3((float)Math.Asin(MathHelper.Clamp(rot.M23, -1, 1)), (float)Math.Atan2(-rot.M13, rot.M33), (float)Math.Atan2(-rot.M21, rot.M22)); }
        }

        public GraphicsDevice Graphics
        {
            get { return graphics; }
            set
            {
                graphics = value;
            }
        }

        public BoundingBox BoundingBox
        {
            get { return boundingBox; }
        }

        public Camera()
        {
            graphics = Engine.GraphicsDevice;
            SetUp();
        }

        public Camera(GameScreen parent)
            : base(parent)
        {
            graphics = Engine.GraphicsDevice;
            SetUp();
        }

        public Camera(Vector3 cameraPosition, Vector3 cameraLookAt)
        {
            Initialize(cameraPosition, cameraLookAt);
        }

        public Camera(Vector3 cameraPosition, Vector3 cameraLookAt, GameScreen parent)
            : base(parent)
        {
            Initialize(cameraPosition, cameraLookAt);
        }

        /// <summary>
        /// Shared by both constructors that take a starting position and target.
        /// </summary>
        private void Initialize(Vector3 cameraPosition, Vector3 cameraLookAt)
        {
            position = cameraPosition;
            lookAt = cameraLookAt;
            graphics = Engine.GraphicsDevice;
            SetUp();
        }

        Matrix SetUp() 
        {
            viewMatrix = Matrix.CreateLookAt(position, lookAt, upVector) * rot;

            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                MathHelper.ToRadians(FOV), graphics.Viewport.AspectRatio, 1.0f, 100000.0f);

            // XNA uses row vectors, so the order is world, then view, then projection.
            worldViewProjection = this.world * this.viewMatrix * this.projectionMatrix;
            // A cube of side 2 centred on the camera; position (0,0,15) gives corners (-1,-1,14)
            // and (1,1,16).
            boundingBox = new BoundingBox(position - Vector3.One, position + Vector3.One);

            return this.worldViewProjection;
        }

        public Vector3 Scale
        {
            get
            {
                return Vector3.One;
            }
            set
            {

            }
        }

        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected override void Dispose(Boolean disposing)
        {
            lock (this)
            {
                if (disposing) { }
            }
        }
    }
}
