/*
 * Runs a queue of automatic camera movements one after another by driving a CameraSelfMovement
 * that is bound to the scene camera. A caller lists the movement types with AddScriptingTypes,
 * supplies their settings with the AddParametersFor methods, then calls SetScriptingActive and
 * afterwards UpdateCameraScripting once per frame. Each update asks the movement object whether
 * the current movement has finished. When it has, ChangeScriptingType configures the next type in
 * the queue, and after the last one scripting switches itself off. Parameters are stored here and
 * copied into the movement object only when a movement of that type starts.
 */
#region Using Directives

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#endregion

namespace ValdaLor
{
    /// <summary>
    /// Provides Camera scripting functionality.
    /// </summary>
    public class CameraScripting1 : IDisposable
    {
        private Camera sceneCamera;

        private CameraSelfMovement scSelfMovement;
        /// <summary>
        /// The queue of movements, run in index order. currentIndex points at the running movement
        /// and equals the array length once all of them have finished.
        /// </summary>
        private SelfCameraMovementTypes[] scriptingTypes;
        private int currentIndex = 0;
        /// <summary>
        /// Holds the running movement type and an active flag. UpdateCameraScripting treats active
        /// == false as the signal to load the next type.
        /// </summary>
        private CameraScriptingStructure currentScriptingStructure;
        private bool scriptingActive = false;

        private Vector3 moveOutPosition;
        /// <summary>
        /// Shared by MoveOut and MoveInPath. AddParametersForMoveOut and AddParametersForMoveInPath
        /// both write it, and whichever is called last sets the speed for both kinds of movement.
        /// </summary>
        private float moveOutIncrement;

        private Vector3[] moveInPathPositions;

        /// <summary>
        /// The circling and oscillating settings share these fields, so the last call to
        /// AddParametersForCircling or AddParametersForOscillating decides their values.
        /// </summary>
        private Vector3 center;
        private Vector3 pointOnCircle;
        private float rotationIncr;
        private bool rotationOnce;
        private bool rotationHalf;

        /// <summary>
        /// Stays on the Y axis for callers that only use an overload without an axis argument.
        /// </summary>
        private RotationAxis rotateAroundAxis = RotationAxis.AxisY;

        /// <summary>
        /// The camera the CameraScripting object is to control (script).
        /// </summary>
        public Camera SceneCamera
        {
            get { return sceneCamera; }
            set { sceneCamera = value; }
        }

        /// <summary>
        /// Whether or not the scripting is active.
        /// </summary>
        public bool ScriptingActive
        {
            get { return scriptingActive; }
            set { scriptingActive = value; }
        }

        /// <summary>
        /// The currently active scripting.
        /// </summary>
        public CameraScriptingStructure CurrentScriptingStructure
        {
            get { return currentScriptingStructure; }
            set { currentScriptingStructure = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CameraScripting1">CameraScripting1</see> type.
        /// </summary>
        public CameraScripting1()
        {
            // Takes the camera from the engine's service registry instead of receiving it as an
            // argument.
            this.sceneCamera = Engine.Services.GetService<Camera>();
            // The movement object is built with this camera now. Setting SceneCamera later
            // replaces only the field here and does not rebuild scSelfMovement.
            scSelfMovement = new CameraSelfMovement(sceneCamera);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CameraScripting1">CameraScripting1</see> type.
        /// </summary>
        /// <param name="camera">Camera object to initialize with.</param>
        public CameraScripting1(Camera camera)
        {
            this.sceneCamera = camera;
            scSelfMovement = new CameraSelfMovement(sceneCamera);
        }

        /// <summary>
        /// Adds one or more scripting types to the CameraScripting object.
        /// </summary>
        /// <param name="cameraScriptingTypes">Param array of movement types (for example CameraScriptingTypes.MoveOut).</param>
        /// <see cref="SelfCameraMovementTypes"/>
        public void AddScriptingTypes(params SelfCameraMovementTypes[] cameraScriptingTypes)
        {
            // Replaces any earlier queue instead of appending to it, and copies the types, so
            // later changes to the caller's array have no effect. Calling this with no arguments
            // gives an empty queue, which makes SetScriptingActive fail on index 0.
            scriptingTypes = new SelfCameraMovementTypes[cameraScriptingTypes.Length];
            for (int i = cameraScriptingTypes.Length, k = 0; k < i; k++)
            {
                scriptingTypes[k] = cameraScriptingTypes[k];
            }
        }

        /// <summary>
        /// Adds required parameters for moving out scripting.
        /// </summary>
        /// <param name="MoveOutPosition">Position the camera is to move out to.</param>
        /// <param name="MoveOutIncrement">The amount to iterate by while moving out.</param>
        public void AddParametersForMoveOut(Vector3 MoveOutPosition, float MoveOutIncrement)
        {
            this.moveOutPosition = MoveOutPosition;
            this.moveOutIncrement = MoveOutIncrement;

        }

        /// <summary>
        /// Adds required parameters for circling around a point.
        /// </summary>
        /// <param name="Center">Point to circle around.</param>
        /// <param name="PointOnCircle">Point the camera at the beginning of the circle.</param>
        /// <param name="RotationIncrement">Amount to rotate by each iteration.</param>
        public void AddParametersForCircling(Vector3 Center, Vector3 PointOnCircle, float RotationIncrement)
        {
            // This overload leaves rotationOnce, rotationHalf and the axis at whatever earlier
            // calls set, or at false, false and AxisY if no earlier call set them.
            this.center = Center;
            this.pointOnCircle = PointOnCircle;
            this.rotationIncr = RotationIncrement;
        }

        /// <summary>
        /// Adds required parameters for circling around a point.
        /// </summary>
        /// <param name="Center">Point to circle around.</param>
        /// <param name="PointOnCircle">Point the camera at the beginning of the circle.</param>
        /// <param name="RotationIncrement">Amount to rotate by each iteration.</param>
        /// <param name="RotationOnce">Whether or not the camera path is a complete circle or a half circle.</param>
        /// <param name="RotationHalf">Whether or not the camera circle should rotate a second time, to return the camera to its position</param>
        public void AddParametersForCircling(Vector3 Center, Vector3 PointOnCircle, float RotationIncrement, bool RotationOnce, bool RotationHalf)
        {
            this.center = Center;
            this.pointOnCircle = PointOnCircle;
            this.rotationIncr = RotationIncrement;
            this.rotationOnce = RotationOnce;
            this.rotationHalf = RotationHalf;
        }

        /// <summary>
        /// Adds required parameters for circling around a point.
        /// </summary>
        /// <param name="Center">Point to circle around.</param>
        /// <param name="PointOnCircle">Point the camera at the beginning of the circle.</param>
        /// <param name="RotationIncrement">Amount to rotate by each iteration.</param>
        /// <param name="RotationOnce">Whether or not the camera path is a complete circle or a half circle.</param>
        /// <param name="RotationHalf">Whether or not the camera circle should rotate a second time, to return the camera to its position</param>
        /// <param name="RotateAroundAxis">The axis to rotate around.</param>
        public void AddParametersForCircling(Vector3 Center, Vector3 PointOnCircle, float RotationIncrement, bool RotationOnce, bool RotationHalf, RotationAxis RotateAroundAxis)
        {
            this.center = Center;
            this.pointOnCircle = PointOnCircle;
            this.rotationIncr = RotationIncrement;
            this.rotationOnce = RotationOnce;
            this.rotationHalf = RotationHalf;
            this.rotateAroundAxis = RotateAroundAxis;
        }

       

        /// <summary>
        /// Adds required parameters for oscillating around a point.
        /// </summary>
        /// <param name="Center">Point to circle around.</param>
        /// <param name="PointOnCircle">Point the camera at the beginning of the circle.</param>
        /// <param name="RotationIncrement">Amount to rotate by each iteration.</param>
        /// <param name="RotationOnce">Whether or not the camera path is a complete circle or a half circle.</param>
        /// <param name="RotationHalf">Whether or not the camera circle should rotate a second time, to return the camera to its position</param>
        /// <param name="RotateAroundAxis">The axis to rotate around.</param>
        public void AddParametersForOscillating(Vector3 Center, Vector3 PointOnCircle, float RotationIncrement, bool RotationOnce, bool RotationHalf, RotationAxis RotateAroundAxis)
        {
            this.center = Center;
            this.pointOnCircle = PointOnCircle;
            this.rotationIncr = RotationIncrement;
            this.rotationOnce = RotationOnce;
            this.rotationHalf = RotationHalf;
            this.rotateAroundAxis = RotateAroundAxis;
        }

        /// <summary>
        /// Adds required parameters for moving in a camera path.
        /// </summary>
        /// <param name="MoveOutIncrement">The amount to iterate by while moving out.</param>
        /// <param name="positions">Positions to move the camera to, in the order given.</param>
        public void AddParametersForMoveInPath(float MoveOutIncrement, params Vector3[] positions)
        {
            // Copies the positions so the caller can reuse its array. They are handed to the
            // movement object in this order when a MoveInPath movement starts.
            moveInPathPositions = new Vector3[positions.Length];
            for (int i = positions.Length, k = 0; k < i; k++)
            {
                moveInPathPositions[k] = positions[k];
            }

            this.moveOutIncrement = MoveOutIncrement;
        }

        /// <summary>
        /// Makes scripting active, must be called last before the scripting loop begins.
        /// </summary>
        public void SetScriptingActive()
        {
            // AddScriptingTypes must already have been called with at least one type; otherwise
            // this indexing throws.
            currentScriptingStructure.currentScriptingType = scriptingTypes[0];
            // Resetting the index lets the same queue run again from the start after it has
            // finished.
            currentIndex = 0;
            scSelfMovement.CameraSelfMovementType = currentScriptingStructure.currentScriptingType;
            // Parameters are copied into the movement object here, so every AddParametersFor call
            // for the first movement must come before this method.
            ChangeScriptingType();


            currentScriptingStructure.active = true;
            scriptingActive = true;
        }

        /// <summary>
        /// Changes the current scripting type.
        /// </summary>
        public void ChangeScriptingType()
        {
            // Each branch copies the stored settings for one kind of movement into scSelfMovement
            // and then calls that kind's reset method. Oscillating is the exception: it has no
            // reset method and is only switched on.
            if (currentScriptingStructure.currentScriptingType == SelfCameraMovementTypes.Moveout)
            {
                scSelfMovement.MoveOutPosition = this.moveOutPosition;
                scSelfMovement.MoveOutIncrement = this.moveOutIncrement;
                scSelfMovement.MoveOutReset();
            }

            if (currentScriptingStructure.currentScriptingType == SelfCameraMovementTypes.MoveInPath)
            {
                scSelfMovement.SetMoveInPositions(moveInPathPositions);
                scSelfMovement.MoveOutIncrement = this.moveOutIncrement;
                scSelfMovement.MoveInPathReset();
            }

            if (currentScriptingStructure.currentScriptingType == SelfCameraMovementTypes.Oscillating)
            {
                // The camera swings between the two points given to AddParametersForOscillating,
                // stepping by its increment. The end of an oscillation is detected when the
                // movement object sets OscillatingOn back to false.
                scSelfMovement.OscPosition1 = this.center;
                scSelfMovement.OscPosition2 = this.pointOnCircle;
                scSelfMovement.OscIncr = this.rotationIncr;
                scSelfMovement.OscillatingOn = true;
            }

            if (currentScriptingStructure.currentScriptingType == SelfCameraMovementTypes.Circling)
            {
                scSelfMovement.CirclingCenter = this.center;
                scSelfMovement.CirclingPoint = this.pointOnCircle;
                scSelfMovement.RotationIncrement = this.rotationIncr;
                scSelfMovement.CirclingOnce = this.rotationOnce;
                scSelfMovement.CirclingHalf = this.rotationHalf;
                scSelfMovement.RotateAroundAxis = this.rotateAroundAxis;
                scSelfMovement.CirclingReset();
            }
        }


        /// <summary>
        /// Udpates the camera scripting.
        /// </summary>
        public void UpdateCameraScripting()
        {
            // Does nothing until SetScriptingActive has run, and nothing after the last movement
            // has finished.
            if (scriptingActive)
            {
                // Only the branch that matches the running type can fire. currentIndex therefore
                // advances at most once per call, because the type does not change until the block
                // below.
                if (currentScriptingStructure.currentScriptingType == SelfCameraMovementTypes.Moveout)
                {
                    if (scSelfMovement.MoveOutActive == false)
                    {
                        currentScriptingStructure.active = false;
                        currentIndex++;
                    }
                }

                if (currentScriptingStructure.currentScriptingType == SelfCameraMovementTypes.MoveInPath)
                {
                    if (scSelfMovement.MoveInPathActive == false)
                    {
                        currentScriptingStructure.active = false;
                        currentIndex++;
                    }
                }

                if (currentScriptingStructure.currentScriptingType == SelfCameraMovementTypes.Oscillating)
                {
                    if (scSelfMovement.OscillatingOn == false)
                    {
                        currentScriptingStructure.active = false;
                        currentIndex++;
                    }
                }

                if (currentScriptingStructure.currentScriptingType == SelfCameraMovementTypes.Circling)
                {
                    if (scSelfMovement.CirclingOn == false)
                    {
                        currentScriptingStructure.active = false;
                        currentIndex++;
                    }
                }

                // Worked example with the queue {Moveout, Circling}: index 0 runs until
                // MoveOutActive turns false, then the index becomes 1 and Circling is configured.
                // When CirclingOn turns false, the index becomes 2, which equals the length, so
                // scripting stops until SetScriptingActive is called again.
                if (currentIndex < scriptingTypes.Length)
                {
                    // active is false only right after a movement has finished, so a running
                    // movement is never restarted. A type listed twice in a row is reconfigured
                    // through ChangeScriptingType for its second run.
                    if (currentScriptingStructure.active == false)
                    {
                        currentScriptingStructure.currentScriptingType = scriptingTypes[currentIndex];
                        scSelfMovement.CameraSelfMovementType = currentScriptingStructure.currentScriptingType;
                        ChangeScriptingType();

                        currentScriptingStructure.active = true;
                    }
                }
                else
                    scriptingActive = false;
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <exclude/>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (disposing)
                {
                    // Drops the queue and the path, so this object must not be started again after
                    // disposal.
                    scriptingTypes = null;
                    moveInPathPositions = null;
                }
            }
        }
    }
}
