/*
 * Moves a scene object each frame from keyboard and gamepad input, and holds it in place when the
 * next position would hit a registered target. Update asks GetNewPosition for a candidate
 * position. That call also turns the angles stored in yRotation and zRotation from input.
 * VerifyCollision then tests the candidate against targetObjects, and the position is committed
 * only when nothing is hit. The angles live in fields, so Update rewrites the object's
 * EulerRotation from them. A camera and a follower object, when set, are updated after the move.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace ValdaLor
{
    public class BasicMovement : Component
    {
        GameObject sceneObject;

        public GameObject SceneObject 
        {
            get { return sceneObject; }
            set { sceneObject = value; }
        }

        /// <summary>
        /// Filled by AddCollisionTargets and cleared on Dispose; VerifyCollision tests candidate
        /// positions against each entry in list order.
        /// </summary>
        private List<GameObject> targetObjects = new List<GameObject>(); 
        /// <summary>
        /// Captured once in SetUp; SetDefaultRotation copies its Y and Z back into the working
        /// angles.
        /// </summary>
        Vector3 originalEulerRotation;

        /// <summary>
        /// Set to the first target hit by VerifyCollision; it is not reset when a later check finds
        /// nothing, so it keeps the last hit object.
        /// </summary>
        GameObject collidedTargetObject;
        bool isCollidingWithTargets;

        bool testCollisionWithBoundingBoxes;

        float speed = 0.2f;
        float rotationSpeed = 0.05f;

        Vector3 safePosition;

        int targetObjCount;

        public GameObject CollidedTargetObject 
        { 
            get { return collidedTargetObject; }
        }
        public bool IsObjectCollided
        {
            get { return isCollidingWithTargets; }
        }

        public float Speed
        {
            get { return speed; }
            set { speed = value; }
        }

        public float RotationSpeed
        {
            get { return rotationSpeed; }
            set { rotationSpeed = value; }
        }

        public List<GameObject> TargetObjects
        {
            get { return targetObjects; }
        }

        Matrix rotationMatrix;
        /// <summary>
        /// Local movement axes before rotation: forward runs along +X and sideways along +Z, both
        /// turned about Y by the object's current Y rotation.
        /// </summary>
        Vector3 forwardOffset = new Vector3(1.0f, 0.0f, 0.0f);
        Vector3 rightOffset = new Vector3(0.0f, 0.0f, 1.0f);
        /// <summary>
        /// Working angles changed by input; whenever Update runs its movement step, the object's
        /// EulerRotation is overwritten from these, so a rotation set on the object elsewhere does
        /// not persist.
        /// </summary>
        float yRotation;
        float zRotation;

        KeyboardDevice keyBoard;
        GamepadDevice gamePad;

        /// <summary>
        /// When not null, updated at the end of each Update, after the object has moved.
        /// </summary>
        public FPSCamera camera;

        /// <summary>
        /// When set, placed 0.5 above the scene object and given its rotation at the end of every
        /// Update.
        /// </summary>
        public GameObject MoveObject;
        Vector3 heading;

        #region Constructors
        /// <summary>
        /// Registers the component with the scene object's own parent screen.
        /// </summary>
        public BasicMovement(GameObject sceneObject)
            : base(sceneObject.parent)
        {
            SetUp(sceneObject);
        }

        public BasicMovement(GameObject sceneObject, GameScreen parent)
            : base(parent)
        {
            SetUp(sceneObject);
        }
        #endregion
     
        #region SetUp
        /// <summary>
        /// Snapshots the starting rotation into both the original copy and the working angles, and
        /// fetches the keyboard service that GetNewPosition reads.
        /// </summary>
        private void SetUp(GameObject sceneObject)
        {
            this.sceneObject = sceneObject;
            this.originalEulerRotation = sceneObject.EulerRotation;
            yRotation = sceneObject.EulerRotation.Y;
            zRotation = sceneObject.EulerRotation.Z;
            safePosition = sceneObject.Position;
            keyBoard = Engine.Services.GetService<KeyboardDevice>();

            if (Engine.Services.ContainsService(typeof(GamepadDevice)))
            {
                gamePad = Engine.Services.GetService<GamepadDevice>();
            }
        }
        #endregion

        #region Verify Collision
        /// <summary>
        /// Returns true on the first target whose test against newPos is not None and records it in
        /// collidedTargetObject; later targets are not tested. With an empty list it returns false,
        /// so movement is never blocked.
        /// </summary>
        bool VerifyCollision(Vector3 newPos)
        {
            targetObjCount = targetObjects.Count;
            for (int i = 0; i < targetObjCount; ++i)
            {
                if (ValdaLorUtilities.CheckCollisionTestWithVectors(newPos, BoundingBoxTypes.StaticSimpleBox, targetObjects[i]) != CollisionType.None)
                {
                    collidedTargetObject = targetObjects[i];
                    return true;
                }
            }
            
            return false;
        }
        #endregion

        #region Set Default On/Up Rotation
        /// <summary>
        /// Only resets the working angles; the object shows the change on the next Update, which
        /// rewrites EulerRotation from them.
        /// </summary>
        public void SetDefaultRotation()
        {
            yRotation = originalEulerRotation.Y;
            zRotation = originalEulerRotation.Z;
        }
        #endregion

        #region Add Collision Targets
        /// <summary>
        /// Visibility is checked once, at call time: targets hidden now are skipped for good, and
        /// targets hidden later stay in the list. Duplicates are not filtered.
        /// </summary>
        public void AddCollisionTargets(params GameObject[] targets)
        {
            int arrayLength = targets.Length;
            for (int i = 0; i < arrayLength; ++i)
            {
                if (targets[i].Visible)
                {
                    targetObjects.Add(targets[i]);
                }
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// The movement step runs only when Engine.GamePadDevice exists, because GetNewPosition
        /// reads it without a check alongside the keyboard.
        /// </summary>
        public override void Update()
        {
            if (Engine.GamePadDevice != null)
            {
                Vector3 newPosition = GetNewPosition(sceneObject.Position);
                // If blocked, the object keeps its old position for this frame, including any
                // terrain height snap, but the rotation below is still applied.
                isCollidingWithTargets = VerifyCollision(newPosition);
                if (!isCollidingWithTargets)
                {
                    sceneObject.Position = newPosition; 
                }
                // In the non-3D branch this is the only place the rotation is written, and it is
                // also where SetDefaultRotation changes take effect.
                SceneObject.EulerRotation = new Vector3(0.0f, Util.WrapAngle(yRotation),
                                                                Util.WrapAngle(zRotation));
            }
            if (camera != null)
            {
                camera.Update();
            }

            if (MoveObject != null)
            {
                // tempPos is a reused field, so no new vector is built for the follower each
                // frame.
                tempPos.X = sceneObject.Position.X;
                tempPos.Y = sceneObject.Position.Y + 0.5f;
                tempPos.Z = sceneObject.Position.Z;
                MoveObject.Position = tempPos;
                MoveObject.EulerRotation = sceneObject.EulerRotation;
            }
        }
        #endregion

        #region Get New Position
        Vector3 tempPos = Vector3.Zero;
        /// <summary>
        /// Returns a candidate without changing sceneObject.Position; a dead object gets
        /// oldPosition back and its angles ignore input. The 3D branch moves on the XZ plane, the
        /// other branch on the XY plane.
        /// </summary>
        Vector3 GetNewPosition(Vector3 oldPosition)
        {
            Vector3 tempPosition = oldPosition;

            if (sceneObject.Alive)
            {
                if (sceneObject.MoveOnTerrain)
                {
                    // Y is taken from the terrain under the old X and Z before any movement is
                    // added; 3D headings have a Y of zero, so the result keeps the height at the
                    // old spot.
                    tempPosition = new Vector3(oldPosition.X, Utilities.TerrainInfo.GetHeightAt(oldPosition.X, oldPosition.Z), oldPosition.Z);
                }

                if (sceneObject.ComponentType == ComponentType.Type3D)
                {
                    if (keyBoard.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Left)
                        || Engine.GamePadDevice.IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.RightThumbstickLeft))
                    {
                        yRotation += rotationSpeed;
                        Engine.TriggerJob = TriggerJob.Off;
                    }
                    if (keyBoard.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Right)
                        || Engine.GamePadDevice.IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.RightThumbstickRight))
                    {
                        yRotation -= rotationSpeed;
                        Engine.TriggerJob = TriggerJob.Off;
                    }

                    if (keyBoard.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Up)
                        || Engine.GamePadDevice.IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.RightThumbstickUp))
                    {
                        // Up/Down steps are 0.6 of rotationSpeed: with the default 0.05, each
                        // frame changes zRotation by 0.03, and InvertY swaps the sign.
                        if (!Engine.InvertY)
                            zRotation += rotationSpeed*0.6f;
                        else
                            zRotation -= rotationSpeed * 0.6f;
                        Engine.TriggerJob = TriggerJob.Off;
                    }
              

                    if (keyBoard.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Down)
                        || Engine.GamePadDevice.IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.RightThumbstickDown))
                    {
                        if (!Engine.InvertY)
                            zRotation -= rotationSpeed*0.6f;
                        else
                            zRotation += rotationSpeed * 0.6f;
                        Engine.TriggerJob = TriggerJob.Off;
                    }
                    
                    if (keyBoard.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.W)
                        || Engine.GamePadDevice.IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickUp))
                    {
                        // Heading comes from the object's EulerRotation.Y, which was written on
                        // the previous call, not from yRotation just changed above, so a turn
                        // steers movement one frame later. At rotation 0, forwardOffset stays
                        // (1,0,0) and the default speed 0.2 adds 0.2 to X.
                        rotationMatrix = Matrix.CreateRotationY(sceneObject.EulerRotation.Y);
                        heading = Vector3.Transform(forwardOffset, rotationMatrix);
                        tempPosition  += (heading * speed);

                        Engine.TriggerJob = TriggerJob.Off;
                    }
                    // Holding both W and S adds and subtracts the same heading, so they cancel.
                    if (keyBoard.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.S)
                      || Engine.GamePadDevice.IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickDown))
                    {
                        rotationMatrix = Matrix.CreateRotationY(sceneObject.EulerRotation.Y);
                        heading = Vector3.Transform(forwardOffset, rotationMatrix);
                        tempPosition -= (heading * speed);
                        Engine.TriggerJob = TriggerJob.Off;
                    }
                    if (keyBoard.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D)
                        || Engine.GamePadDevice.IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickRight))
                    {
                        rotationMatrix = Matrix.CreateRotationY(sceneObject.EulerRotation.Y);
                        // Sideways movement rotates the +Z axis instead; at rotation 0, D adds
                        // (0,0,0.2) at the default speed.
                        heading = Vector3.Transform(rightOffset, rotationMatrix);
                        tempPosition += (heading * speed);
                        Engine.TriggerJob = TriggerJob.Off;
                    }
                    if (keyBoard.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.A)
                        || Engine.GamePadDevice.IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickLeft))
                    {
                        rotationMatrix = Matrix.CreateRotationY(sceneObject.EulerRotation.Y);
                        heading = Vector3.Transform(rightOffset, rotationMatrix);
                        tempPosition -= (heading * speed);
                        Engine.TriggerJob = TriggerJob.Off;
                    }
                    // The clamp is stored back into zRotation, so holding Up past the limit builds
                    // up no extra angle that would have to be unwound.
                    zRotation = MathHelper.Clamp(zRotation, -Util.PIOVER4, Util.PIOVER4);
                    SceneObject.EulerRotation = new Vector3(0.0f, Util.WrapAngle(yRotation), Util.WrapAngle(zRotation));
                }
                else
                {                 
                    // In this branch Left/Right turn zRotation by the full rotationSpeed with no
                    // clamp, and Up/Down move instead of tilting.
                    if (keyBoard.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Left)
                        || Engine.GamePadDevice.IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.RightThumbstickLeft))
                    {
                        zRotation += rotationSpeed;
                        Engine.TriggerJob = TriggerJob.Off;
                    }
                    if (keyBoard.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Right)
                        || Engine.GamePadDevice.IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.RightThumbstickRight))
                    {
                        zRotation -= rotationSpeed;
                        Engine.TriggerJob =TriggerJob.Off;
                    }

                    if (keyBoard.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Up)
                        || Engine.GamePadDevice.IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.RightThumbstickUp))
                    {
                        // The heading lies in the XY plane: at zRotation 0 it is (1,0,0), so Up
                        // adds 0.2 to X at the default speed and Down subtracts it.
                        heading = new Vector3((float)Math.Cos(zRotation), (float)Math.Sin(zRotation), 0.0f);
                        tempPosition += heading * speed;
                        Engine.TriggerJob = TriggerJob.Off;
                    }
                    if (keyBoard.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Down)
                        || Engine.GamePadDevice.IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.RightThumbstickDown))
                    {
                        heading = new Vector3((float)Math.Cos(zRotation), (float)Math.Sin(zRotation), 0.0f);
                        tempPosition -= heading * speed;
                        Engine.TriggerJob = TriggerJob.Off;
                    }
                }
            }
            return tempPosition;
           
        }
        #endregion

        #region Dispose
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Drops references and empties the target list under a lock on this instance; nothing is
        /// done when disposing is false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            lock (this)
            {
                if (disposing)
                {
                    sceneObject = null;
                    collidedTargetObject = null;
                    targetObjects.Clear();
                }
            }
        }
        #endregion

        /// <summary>
        /// Adds this component to the screen's list unless it is already there, so repeated calls
        /// do not register it twice; it is not removed from any earlier parent.
        /// </summary>
        public void AssignParent(GameScreen parent)
        {
            if (!parent.components.Contains(this))
            {
                parent.components.Add(this);
            }
        }
    }
}
