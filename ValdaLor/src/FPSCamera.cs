#region File Description
//-----------------------------------------------------------------------------
// FPSCamera.cs
//
// Inherits from parent Camera object. Provides a special camera to allow first
// or third person camera view for objects
//-----------------------------------------------------------------------------
#endregion
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
#endregion

namespace ValdaLor
{
    public class FPSCamera : Camera
    {
        /// <summary>
        /// The camera position relative to the followed object, rotated by the object's orientation
        /// each frame; if Rotation were the identity, the camera would sit 50 units along -X and 3
        /// up from the object.
        /// </summary>
        private Vector3 camOffset = new Vector3(-50, 3, 0);
        private Vector3 rotation;
        private Vector3 translation;

        List<GameObject> targetObjects = new List<GameObject>();
        bool isCollidingWithTargets;
        /// <summary>
        /// The last position where the camera's box overlapped no collision target; the camera is
        /// put back here when a collision is found.
        /// </summary>
        Vector3 safePosition;
        BoundingBox cameraBox;

        /// <summary>
        /// An all-zero box (the default) means no custom limit, and Update then clamps to the
        /// followed object's MinPosition and MaxPosition.
        /// </summary>
        BoundingBox fpsBoundary;

        public BoundingBox FPSBoundary
        {
            get { return fpsBoundary; }
            set { fpsBoundary = value; }
        }
        /// <summary>
        /// Gets or sets a vector to be used to setup the lookat position
        /// </summary>
        public Vector3 CameraOffset
        {
            get { return camOffset; }
            set { camOffset = value; }
        }

        Vector3 objectEulerRotation;
        Vector3 objectPosition;
        Vector3 minPos;
        Vector3 maxPos;
        GameObject gameObject;

        /// <summary>
        /// The point the camera looks at relative to the followed object, rotated the same way as
        /// camOffset; with an identity rotation it is 15 units along +X and 3 up.
        /// </summary>
        Vector3 lookatOffset = new Vector3(15, 3, 0);
        /// <summary>
        /// Gets or sets a vector to be used as the lookat offset
        /// </summary>
        public Vector3 LookatOffset
        {
            get { return lookatOffset; }
            set { lookatOffset = value; }
        }

        public FPSCamera(GameScreen Parent)
            : base(Parent)
        {
            IsDisposable = false;
        }

        public FPSCamera()
            
        {
          
            IsDisposable = false;
        }

        public void RotateTranslate(Vector3 Rotation, Vector3 Translation)
        {
            // The offsets add up across calls. Update adds the rotation to the followed object's on
            // every frame, and moves the camera and its look-at point by the translation once, on
            // the next frame without a collision; a camera that follows an object takes its place
            // from the object instead.
            translation += Translation;
            rotation += Rotation;
        }

        public void AssignCameraTo(GameObject gObject)
        {
            gameObject = gObject;
        }
        /// <summary>
        /// Scratch counter shared by AddCollisionTargets and VerifyCollision.
        /// </summary>
        int targetObjCount;

        /// <summary>
        /// Visibility is checked only once, when a target is added; targets are appended,
        /// duplicates are kept, and nothing removes them later.
        /// </summary>
        public void AddCollisionTargets(params GameObject[] targets)
        {
            targetObjCount = targets.Length;
            for (int i = 0; i < targetObjCount; i++)
            {
                if (targets[i].Visible)
                {
                    targetObjects.Add(targets[i]);
                }
            }
        }

        /// <summary>
        /// Returns true at the first target whose bounding box overlaps the given box, and false
        /// when no target overlaps; the parameter hides the cameraBox field.
        /// </summary>
        public bool VerifyCollision(BoundingBox cameraBox)
        {
            if (targetObjects != null)
            {
                targetObjCount = targetObjects.Count;
                for (int i = 0; i < targetObjCount; i++)
                {
                    if (ValdaLorUtilities.TestCollisionBoundingBoxes(cameraBox, targetObjects[i].BoundingBox))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override void Update()
        {
            if (gameObject != null)
            {
                // The followed object's pose and position limits are copied into fields each
                // frame; with no object assigned, the values from the last frame stay in place.
                objectEulerRotation = gameObject.EulerRotation;
                objectPosition = gameObject.Position;
                minPos = gameObject.MinPosition;
                maxPos = gameObject.MaxPosition;
            }

            // A cube 10 units on each side around the camera's position from the previous frame;
            // it is tested before the camera moves to follow the object.
            cameraBox = new BoundingBox(Position - new Vector3(5, 5f, 5), Position + new Vector3(5, 5, 5));

            isCollidingWithTargets = VerifyCollision(cameraBox);

            if (isCollidingWithTargets)
            {
                // On a collision the camera jumps back to its last safe position and keeps its old
                // rotation and look-at point for this frame.
                Position = safePosition;
            }
            else
            {
                // The position is saved before it is moved, so a collision on the next frame
                // returns the camera to where it stood at the start of this frame.
                safePosition = Position;
                Rotation = MathUtil.Vector3ToMatrix(objectEulerRotation + rotation);
                Position += translation;
                LookAt += translation;

                if (gameObject != null)
                {
                    LookAt = objectPosition;
                    // The look-at point is the object's position plus lookatOffset turned by the
                    // object's rotation (plus RotateTranslate's), so the camera faces the same way
                    // as the object.
                    translation = Vector3.Transform(lookatOffset, Rotation);
                    LookAt += translation;

                    Position = objectPosition;
                    translation = Vector3.Transform(camOffset, Rotation);
                    Position += translation;
                }
                translation = Vector3.Zero;
            }

            // The clamp runs on every frame, whether or not there was a collision. For example, X
            // = 120 with a maximum of 100 becomes 100.
            if (fpsBoundary.Min == Vector3.Zero && fpsBoundary.Max == Vector3.Zero)
            {
                clampedPosition = Position;

                clampedPosition.X = MathHelper.Clamp(clampedPosition.X, minPos.X, maxPos.X);
                clampedPosition.Y = MathHelper.Clamp(clampedPosition.Y, minPos.Y, maxPos.Y);
                clampedPosition.Z = MathHelper.Clamp(clampedPosition.Z, minPos.Z, maxPos.Z);

                Position = clampedPosition;
            }
            else
            {
                clampedPosition = Position;
                clampedPosition.X = MathHelper.Clamp(clampedPosition.X, fpsBoundary.Min.X, fpsBoundary.Max.X);
                clampedPosition.Y = MathHelper.Clamp(clampedPosition.Y, fpsBoundary.Min.Y, fpsBoundary.Max.Y);
                clampedPosition.Z = MathHelper.Clamp(clampedPosition.Z, fpsBoundary.Min.Z, fpsBoundary.Max.Z);
                Position = clampedPosition;
            }
        }
        /// <summary>
        /// Scratch vector used by the clamping steps above.
        /// </summary>
        Vector3 clampedPosition;

        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            lock (this)
            {
                if (disposing)
                {
                    
                }
            }
        }
    }
}
