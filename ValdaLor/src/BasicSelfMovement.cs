/*
 * Drives one scene object through a single kind of automatic motion on each update: spinning by a
 * fixed Euler step, random wobble, hopping, moving to one point or along a list of points,
 * swinging between two points, or circling a center. The constructors store the object and the
 * chosen SelfMovementTypes value through SetUp, and Update runs only the branch that matches that
 * type, and only while the object is visible. Most motions also need their On flag set, while
 * MoveOut and MoveInPath start only after MoveOutReset or MoveInPathReset. Changing
 * SelfMovementType later switches to another branch, and the position-based branches share
 * tempPosition as scratch space.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ValdaLor
{
    /// <summary>
    /// Every step is a fixed amount per Update call and is not scaled by elapsed time, so the speed
    /// of each motion follows the call rate.
    /// </summary>
    public class BasicSelfMovement : Component
    {

        #region members
        private GameObject sceneObject;
        private SelfMovementTypes selfMovementType;
        /// <summary>
        /// SetUp captures this from the object, but the Jumping branch rewrites it on every update
        /// with Y forced to 0.
        /// </summary>
        private Vector3 originalPosition;
        private Vector3 rotation;
        /// <summary>
        /// Step size passed to MathUtil.NewPositionInDirection by both the MoveOut and MoveInPath
        /// branches.
        /// </summary>
        private float moveOutIncrement = 0.01f;
        private float oscillateLimit = 100.0f;
        private float oscillateIncrement = 0.01f;
        /// <summary>
        /// Per-update angle step, in radians, of the Circling motion; the CirclingSpeed property
        /// exposes it.
        /// </summary>
        private float rotationIncr = 0.01f;
        /// <summary>
        /// Plane used for Circling when a constructor without an axis argument is used.
        /// </summary>
        private RotationAxis rotateAroundAxis = RotationAxis.AxisY;

        #region RotationMembers
        private bool rotationOn;
        #endregion

        #region WobbleMembers
        private float wobbleIntensity;
        /// <summary>
        /// Alternates the axis that receives the wobble kick: true adds to Y and false adds to Z.
        /// It starts false, so the first kick goes to Z.
        /// </summary>
        private bool wobbleFlag;
        private bool wobbleOn;
        #endregion

        #region jumpingMembers
        private float jumpingIntensity;
        /// <summary>
        /// Alternates hop and landing updates. It starts false, so the first jumping update lands
        /// the object at Y 0.
        /// </summary>
        private bool jumpFlag;
        private bool jumpingOn;
        #endregion

        #region moveOutMembers
        /// <summary>
        /// Target for MoveOut, and the current waypoint for MoveInPath.
        /// </summary>
        private Vector3 moveOutPosition;
        /// <summary>
        /// Stays false until MoveOutReset or MoveInPathReset is called, and is cleared when the
        /// target is reached.
        /// </summary>
        private bool moveOutActive;
        private Vector3[] moveInPathPositions;
        /// <summary>
        /// Index of the waypoint being approached. It keeps growing after the last waypoint, but no
        /// new target is loaded then.
        /// </summary>
        private int moveInPathIndex;
        private bool moveInPathActive;
        #endregion

        #region oscillatingMembers
        /// <summary>
        /// True heads toward oscPosition1 and false toward oscPosition2; it starts false.
        /// </summary>
        private bool oscillateFlag;
        private float oscillateCount;
        private Vector3 oscPosition1;
        private Vector3 oscPosition2;
        private bool oscillatingOn;
        #endregion

        #region circlingMembers
        private Vector3 circlingCenter;
        private Vector3 circlingPoint;
        /// <summary>
        /// Recomputed on every update from circlingPoint to circlingCenter, so moving either point
        /// changes the circle at once.
        /// </summary>
        private float radius;
        /// <summary>
        /// Accumulates radians and is kept while CirclingOn is off, so circling resumes from the
        /// same angle.
        /// </summary>
        private float rotationAngle;
        private bool circlingOn;
        #endregion

        /// <summary>
        /// Scratch position for the MoveOut, MoveInPath, Oscillating and Circling branches. Each
        /// branch reloads it before use, so no value carries over between updates.
        /// </summary>
        private Vector3 tempPosition;
        #endregion

        #region Properties
        /// <summary>
        /// The Game Object that performs self movement of a required type.
        /// </summary>
        public GameObject SceneObject
        {
            get { return sceneObject; }
            set { sceneObject = value; }
        }

        /// <summary>
        /// The type of self movement performed
        /// </summary>
        public SelfMovementTypes SelfMovementType
        {
            get { return selfMovementType; }
            set { selfMovementType = value; }
        }

        /// <summary>
        /// If the object is to 'wobble' this variable is used to determine the intensity of the wobble effect.
        /// </summary>
        public float WobbleIntensity
        {
            get { return wobbleIntensity; }
            set { wobbleIntensity = value; }
        }

        /// <summary>
        /// if the object is to 'circle' (around it's own axis) this variable is used to determine the rate of the rotation.
        /// </summary>
        public float CirclingSpeed
        {
            get { return rotationIncr; }
            set { rotationIncr = value; }
        }

        /// <summary>
        /// If the object is to 'jump' this variable is used to determine the height of a jump
        /// </summary>
        public float JumpingIntensity
        {
            get { return jumpingIntensity; }
            set { jumpingIntensity = value; }
        }

        /// <summary>
        /// Rotation intensity of the Object around it's own local axis, values changed between (-1.0f to 1.0f)
        /// </summary>
        public Vector3 Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        /// <summary>
        /// if the object 'oscillates' this variable is used to determine the first limit of the object's 'oscillation'.
        /// </summary>
        public Vector3 OscPosition1
        {
            get { return oscPosition1; }
            set { oscPosition1 = value; }
        }

        /// <summary>
        /// if the object 'oscillates' this variable is used to determine the second limit of the object's 'oscillation'.
        /// </summary>
        public Vector3 OscPosition2
        {
            get { return oscPosition2; }
            set { oscPosition2 = value; }
        }

        /// <summary>
        /// Determines how long the oscillation will last in time.
        /// </summary>
        public float OscLimit
        {
            get { return oscillateLimit; }
            set { oscillateLimit = value; }
        }

        /// <summary>
        /// Determines the intensity of the “Oscilattion”.
        /// </summary>
        public float OscIncr
        {
            get { return oscillateIncrement; }
            set { oscillateIncrement = value; }
        }

        /// <summary>
        /// if the object 'circles' (around another point in space) this variable is used to determine this point.
        /// </summary>
        public Vector3 CirclingCenter
        {
            get { return circlingCenter; }
            set { circlingCenter = value; }
        }

        /// <summary>
        /// if the object 'circles' (around another point in space) this variable is used to determine the first point. 
        /// </summary>
        public Vector3 CirclingPoint
        {
            get { return circlingPoint; }
            set { circlingPoint = value; }
        }

        /// <summary>
        /// This variable determines the final position that the object 'moves' towards
        /// </summary>
        public Vector3 MoveOutPosition
        {
            get { return moveOutPosition; }
            set { moveOutPosition = value; }
        }

        /// <summary>
        /// This bool flag determines if object 'moves out' to final position.
        /// </summary>
        public bool MoveOutActive
        {
            // Read-only. MoveOutReset and MoveInPathReset set it, and Update clears it on arrival,
            // so callers can poll it to learn when a move has finished.
            get { return moveOutActive; }
        }

       /// <summary>
       /// This bool flag determines if 'Rotation' is on or off
       /// </summary>
        public bool RotationOn
        {
            get { return rotationOn; }
            set { rotationOn = value; }
        }

        /// <summary>
        /// This bool flag determines if 'Wobble' is on or off
        /// </summary>
        public bool WobbleOn
        {
            get { return wobbleOn; }
            set { wobbleOn = value; }
        }

        /// <summary>
        /// This bool flag determines if 'Jumping' is on or off
        /// </summary>
        public bool JumpingOn
        {
            get { return jumpingOn; }
            set { jumpingOn = value; }
        }

        /// <summary>
        /// This bool flag determines if 'Oscillating' is on or off
        /// </summary>
        public bool OscillatingOn
        {
            get { return oscillatingOn; }
            set { oscillatingOn = value; }
        }

        /// <summary>
        /// This bool flag determines if 'Circling' is on or off
        /// </summary>
        public bool CirclingOn
        {
            get { return circlingOn; }
            set { circlingOn = value; }
        }

        /// <summary>
        /// This value can be used to change the MoveOutIncrement amount to make the scene object to 'move out' faster or slower.
        /// </summary>
        public float MoveOutIncrement
        {
            get { return moveOutIncrement; }
            set { moveOutIncrement = value; }
        }

        #endregion

        /// <summary>
        /// Defaults to Circling around the Y axis and passes the object's parent screen to the base
        /// Component. sceneObject must not be null, because its parent is read before SetUp runs.
        /// </summary>
        public BasicSelfMovement(GameObject sceneObject) : 
            base(sceneObject.parent)
        {
            SetUp(sceneObject, SelfMovementTypes.Circling);
        }

        public BasicSelfMovement(GameObject sceneObject, SelfMovementTypes selfMovementType):
            base(sceneObject.parent)
        {
            SetUp(sceneObject, selfMovementType);
        }

        /// <summary>
        /// Overloads that take a GameScreen hand that screen to the base instead of the object's
        /// parent.
        /// </summary>
        public BasicSelfMovement(GameObject sceneObject, SelfMovementTypes selfMovementType, GameScreen parent)
            : base(parent)
        {
            SetUp(sceneObject, selfMovementType);
        }

        public BasicSelfMovement(GameObject sceneObject, SelfMovementTypes selfMovementType, RotationAxis rotateAroundAxis) : 
            base(sceneObject.parent)
        {
            SetUp(sceneObject, selfMovementType, rotateAroundAxis);
        }

        public BasicSelfMovement(GameObject sceneObject, SelfMovementTypes selfMovementType, RotationAxis rotateAroundAxis, GameScreen parent)
            : base(parent)
        {
            SetUp(sceneObject, selfMovementType, rotateAroundAxis);
        }

        /// <summary>
        /// Records the starting position. The axis keeps its field default, AxisY.
        /// </summary>
        private void SetUp(GameObject sceneObject, SelfMovementTypes selfMovementType)
        {
            this.sceneObject = sceneObject;
            this.selfMovementType = selfMovementType;
            originalPosition = sceneObject.Position;
        }

        private void SetUp(GameObject sceneObject, SelfMovementTypes selfMovementType, RotationAxis rotateAroundAxis)
        {
            this.sceneObject = sceneObject;
            this.selfMovementType = selfMovementType;
            this.rotateAroundAxis = rotateAroundAxis;
            originalPosition = sceneObject.Position;
        }

        /// <summary>
        /// Only restarts the flag. Set MoveOutPosition first; the object then moves from wherever
        /// it currently stands.
        /// </summary>
        public void MoveOutReset()
        {
            moveOutActive = true;
        }

        /// <summary>
        /// Restarts the path at the first waypoint, starting from the object's current position.
        /// SetMoveInPositions must have supplied at least one position, or indexing
        /// moveInPathPositions fails.
        /// </summary>
        public void MoveInPathReset()
        {
            moveInPathIndex = 0;
            moveOutPosition = moveInPathPositions[moveInPathIndex];
            moveOutActive = true;
            moveInPathActive = true;
        }

        /// <summary>
        /// Copies the points into a new array, so later changes to the caller's array do not alter
        /// the path. The path starts only after MoveInPathReset.
        /// </summary>
        public void SetMoveInPositions(params Vector3[] positions)
        {
            moveInPathPositions = new Vector3[positions.Length];
            for (int i = positions.Length, j = 0; j < i; j++)
            {
                moveInPathPositions[j] = positions[j];
            }
        }

        /// <summary>
        /// This method performs the objects' self movement checks and updates;
        /// </summary>
        public override void Update()
        {
            if (sceneObject.Visible)
            {
                // Adds the whole Rotation vector to EulerRotation on every update. For example,
                // (0, 0.02, 0) turns the object 0.02 around Y per call, without limit.
                if (selfMovementType == SelfMovementTypes.Rotation)
                {
                    if (rotationOn)
                        sceneObject.EulerRotation += rotation;
                }

                if (selfMovementType == SelfMovementTypes.Wobble)
                {
                    if (wobbleOn)
                    {
                        // Lerp(-w, w, t) equals -w + 2w·t, so with w = 0.1 and t = 0.75 the kick
                        // is 0.05. Kicks accumulate, so the object drifts rather than returning to
                        // its starting angle.
                        if (wobbleFlag)
                        {
                            sceneObject.EulerRotation += new Vector3(0, MathHelper.Lerp(-wobbleIntensity, wobbleIntensity, RandomVarClass.GetRandomFloat()), 0);
                            wobbleFlag = false;
                        }
                        else
                        {
                            sceneObject.EulerRotation += new Vector3(0, 0, MathHelper.Lerp(-wobbleIntensity, wobbleIntensity, RandomVarClass.GetRandomFloat()));
                            wobbleFlag = true;
                        }
                    }
                }

                if (selfMovementType == SelfMovementTypes.Jumping)
                {
                    // Rebuilt on every update from the current X and Z, so sideways motion from
                    // elsewhere is kept and the landing height is always Y 0.
                    originalPosition = new Vector3(sceneObject.Position.X, 0, sceneObject.Position.Z);
                    if (jumpingOn)
                    {
                        // Hop and landing alternate on each update. One update shifts Y by
                        // Lerp(-JumpingIntensity, JumpingIntensity, random), and the next snaps
                        // the object back to Y 0.
                        if (jumpFlag)
                        {
                            sceneObject.Position += new Vector3(0, MathHelper.Lerp(-jumpingIntensity,
                                      jumpingIntensity, RandomVarClass.GetRandomFloat()), 0);
                            jumpFlag = false;
                        }
                        else
                        {
                            sceneObject.Position = originalPosition;
                            jumpFlag = true;
                        }
                    }
                }

                if (selfMovementType == SelfMovementTypes.MoveOut)
                {
                    tempPosition = sceneObject.Position;
                    if (moveOutActive)
                    {
                        tempPosition = MathUtil.NewPositionInDirection(tempPosition, moveOutPosition, moveOutIncrement);
                        // Within 0.1 units the object snaps onto the target and the move stops, so
                        // it ends exactly on the target and later updates leave it there.
                        if (Vector3.Distance(tempPosition, moveOutPosition) <= 0.1f)
                        {
                            tempPosition = moveOutPosition;
                            moveOutActive = false;
                        }
                    }
                    // Written back even when the move is inactive, which leaves the position
                    // unchanged.
                    sceneObject.Position = tempPosition;
                }

                if (selfMovementType == SelfMovementTypes.MoveInPath)
                {
                    tempPosition = sceneObject.Position;
                    if (moveInPathActive)
                    {
                        // A leg runs while moveOutActive is true. The update after arrival
                        // advances to the next waypoint without moving, and movement resumes on
                        // the following update. For example, with three points the object travels
                        // legs to points 0, 1 and 2, after which the index passes 2 and the object
                        // rests on the last point.
                        if (moveOutActive)
                        {
                            tempPosition = MathUtil.NewPositionInDirection(tempPosition, moveOutPosition, moveOutIncrement);
                            if (Vector3.Distance(tempPosition, moveOutPosition) <= 0.1f)
                            {
                                tempPosition = moveOutPosition;
                                moveOutActive = false;
                            }
                        }
                        else
                        {
                            moveInPathIndex++;
                            if (moveInPathIndex < moveInPathPositions.Length)
                            {
                                moveOutPosition = moveInPathPositions[moveInPathIndex];
                                MoveOutReset();
                            }
                        }
                    }
                    sceneObject.Position = tempPosition;
                }

                if (selfMovementType == SelfMovementTypes.Oscillating)
                {
                    if (oscillatingOn)
                    {
                        tempPosition = sceneObject.Position;
                        // The flag flips when the object is between 0.5 and 1 unit from its
                        // current target, so it turns back before reaching the point itself.
                        if (oscillateFlag)
                        {
                            tempPosition = MathUtil.NewPositionInDirection(tempPosition, oscPosition1, oscillateIncrement);
                            if (Vector3.Distance(tempPosition, oscPosition1) <= 1 &&
                                Vector3.Distance(tempPosition, oscPosition1) >= 0.5f)
                            {
                                if (oscillateFlag)
                                    oscillateFlag = false;
                                else
                                    oscillateFlag = true;
                            }

                            sceneObject.Position = tempPosition;
                        }
                        else
                        {
                            tempPosition = MathUtil.NewPositionInDirection(tempPosition, oscPosition2, oscillateIncrement);
                            if (Vector3.Distance(tempPosition, oscPosition2) <= 1 &&
                                Vector3.Distance(tempPosition, oscPosition2) >= 0.5f)
                            {
                                if (oscillateFlag)
                                    oscillateFlag = false;
                                else
                                    oscillateFlag = true;

                            }
                            sceneObject.Position = tempPosition;
                        }
                    }
                }

                if (selfMovementType == SelfMovementTypes.Circling)
                {
                    if (circlingOn)
                    {
                        // Starting from circlingPoint keeps its coordinate along the chosen axis,
                        // while the other two coordinates follow the circle.
                        tempPosition = circlingPoint;
                        // The radius is the full 3D distance, including any offset along the axis.
                        radius = Vector3.Distance(circlingPoint, circlingCenter);
                        rotationAngle += rotationIncr;
                        // The angle returns to 0 once it passes 6.28 radians.
                        if (rotationAngle > 6.28f)
                        {
                            rotationAngle = 0.0f;
                        }

                        if (rotateAroundAxis == RotationAxis.AxisZ)
                        {
                            tempPosition.X = circlingCenter.X + radius * (float)Math.Cos(rotationAngle);
                            tempPosition.Y = circlingCenter.Y + radius * (float)Math.Sin(rotationAngle);
                        }

                        if (rotateAroundAxis == RotationAxis.AxisX)
                        {
                            tempPosition.Y = circlingCenter.Y + radius * (float)Math.Cos(rotationAngle);
                            tempPosition.Z = circlingCenter.Z + radius * (float)Math.Sin(rotationAngle);
                        }

                        // Example for AxisY with center (0,0,0) and point (3,0,4): the radius is
                        // 5. Angle 0 gives (5,0,0), angle 1.57 gives about (0,0,5), and Y stays 0.
                        if (rotateAroundAxis == RotationAxis.AxisY)
                        {
                            tempPosition.X = circlingCenter.X + radius *(float)Math.Cos(rotationAngle);
                            tempPosition.Z = circlingCenter.Z + radius * (float)Math.Sin(rotationAngle);
                        }

                        sceneObject.Position = tempPosition;
                    }
                }
            }
        }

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

        /// <summary>
        /// Adds this component to the screen's list only if it is not already there, so repeated
        /// calls do not register it twice.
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
