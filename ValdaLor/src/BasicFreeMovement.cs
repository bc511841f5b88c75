/*
 * Moves a host GameObject each frame according to a selected behaviour: random wandering, chasing
 * a target, backing away from a target that comes within range, or flying straight out from a
 * launcher after Fire is called. Update is the single entry point. It first lifts a
 * terrain-following 3D object to ground height, then runs the branch for the current
 * BehaviourState, and finally hides the object when it reports hitting a scene edge under the
 * Death condition. 2D objects steer with an angle about Z and move in the XY plane, while 3D
 * objects steer with an angle about Y and move in the XZ plane. Speed and turn speed start at
 * zero, so SetParameters or the setters must run before the object will move or turn.
 */
using Microsoft.Xna.Framework;
using System;
using System.Linq;

namespace ValdaLor
{
    /// <summary>
    /// Represents basic free movement behaviour of an object in 2d or 3d game space
    /// </summary>
    public class BasicFreeMovement : Component
    {
        /// <summary>
        /// Update tests this with separate if blocks, so only the matching branch runs each frame;
        /// Idle matches none of them, and the object then only follows terrain.
        /// </summary>
        private BehaviourState behaviourState; // Movement type to be applied to object
        /// <summary>
        /// Movement type to be applied to object
        /// </summary>
        public BehaviourState BehaviourState
        {
           get { return behaviourState; }
           set { behaviourState = value; }
        }

        /// <summary>
        /// Update acts only on Death: when the host reports any of the six edge boundary types, the
        /// object is hidden.
        /// </summary>
        private BoundaryConditionState boundaryConditionState; // Behaviour performed on hitting border
        /// <summary>
        /// Behaviour performed on hitting border
        /// </summary>
        public BoundaryConditionState BoundaryConditionState
        {
           get { return boundaryConditionState; }
           set { boundaryConditionState = value; }
        }

        /// <summary>
        /// Every behaviour reads and writes this object's Position, and Update reads its Visible
        /// flag without a null check, so it must stay set until Dispose.
        /// </summary>
        private GameObject sceneObject; // Host scene object
        /// <summary>
        /// Serves as the object to chase or evade, and under FireAway as the launcher whose
        /// position and rotation the shot starts from; FireAway reads it without a null check, so
        /// that mode needs it set.
        /// </summary>
        private GameObject targetObject; // Target object

        /// <summary>
        /// Target object to chase or evade from
        /// </summary>
        public GameObject TargetObject
        {
            get { return targetObject; }
            set { targetObject = value; }
        }

        /// <summary>
        /// Gets the host scene object
        /// </summary>
        public GameObject SceneObject
        {
            get { return sceneObject; }
            set { sceneObject = value; }
        }

        /// <summary>
        /// Evade compares the distance to the target against this value; at 30, a target 20 units
        /// away triggers fleeing while one 40 units away leaves the object wandering.
        /// </summary>
        private float evadingDistance = 30.0f;

        /// <summary>
        /// Evading distance range
        /// </summary>
        public float EvadingDistance
        {
            get { return evadingDistance; }
            set { evadingDistance = value; }
        }

        /// <summary>
        /// Distance added per Update call along the heading; it is not scaled by elapsed time, so
        /// it is a per-frame step.
        /// </summary>
        private float speed; // Speed of movement
        /// <summary>
        /// Largest angle change, in radians, that one turn-to-face call may apply, which limits how
        /// sharply the object steers per update.
        /// </summary>
        private float turnSpeed; // Turn speed

        /// <summary>
        /// Speed of movement
        /// </summary>
        public float Speed
        {
            get { return speed; }
            set { speed = value; }
        }

        /// <summary>
        /// Speed of turning for 2d or 3d objects
        /// </summary>
        public float TurnSpeed
        {
            get { return turnSpeed; }
            set { turnSpeed = value; }
        }

        /// <summary>
        /// Current facing angle about Z for 2D objects; it is fed back into the turn functions
        /// every frame, so turning accumulates across updates.
        /// </summary>
        private float zRotation = 0.0f; // 2d rotation
        /// <summary>
        /// Facing angle about Y for 3D objects, used the same way as zRotation.
        /// </summary>
        private float yRotation = 0.0f; // 3d rotation

        /// <summary>
        /// Set by Fire and SetParameters; while it is true, the next FireAway update moves the
        /// object to the launcher and captures its orientation, then clears it.
        /// </summary>
        private bool awayFlag; // Away movement flag

        /// <summary>
        /// Unit vector built from the current facing angle by cos and sin, then multiplied by speed
        /// to give the step for this update.
        /// </summary>
        private Vector3 heading; // Heading
        /// <summary>
        /// Orientation captured from the launcher when a shot starts; FireAway moves along
        /// Vector3.Right transformed by it, so the shot keeps its launch direction even if the
        /// launcher turns afterward.
        /// </summary>
        private Matrix tWorld = Matrix.Identity; // Transform world matrix
        /// <summary>
        /// Accumulated random steering vector that the wander functions nudge and renormalise every
        /// frame, so the path drifts smoothly instead of jumping.
        /// </summary>
        private Vector3 wanderDirection; // Wander direction
        /// <summary>
        /// Last known target position; it keeps its previous value when targetObject is null, so
        /// chasing then heads to the last seen point, or to the origin if there never was a target.
        /// </summary>
        private Vector3 chasingPosition; // Chasing position
        /// <summary>
        /// Point to flee from; it starts at the origin and is refreshed from the target on each
        /// Evade update that has a target.
        /// </summary>
        private Vector3 evadingPosition; // Evading position
        /// <summary>
        /// Set only by Fire and cleared when a FireAway object dies at a boundary; while it is
        /// false, the FireAway branch does nothing.
        /// </summary>
        private bool fireFlag; // Fire active flag

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="sceneObject">Host scene object</param>
        public BasicFreeMovement(GameObject sceneObject) : base(sceneObject.parent)
        {
            // The base constructor reads sceneObject.parent before SetUp runs, so sceneObject must
            // not be null.
            SetUp(sceneObject, null, BehaviourState.Idle);
        }

        /// <summary>
        /// Parameterized constructor
        /// </summary>
        /// <param name="sceneObject">Host scene object</param>
        /// <param name="behaviourState">Behaviour state</param>
        public BasicFreeMovement(GameObject sceneObject, BehaviourState behaviourState) : base(sceneObject.parent)
        {
            // No target is stored, so Chasing and Evade work from the stored positions until
            // TargetObject is assigned.
            SetUp(sceneObject, null, behaviourState);
        }

        /// <summary>
        /// Parameterized constructor
        /// </summary>
        /// <param name="sceneObject">Host scene object</param>
        /// <param name="targetObject">Target object</param>
        /// <param name="behaviourState">Behaviour state</param>
        public BasicFreeMovement(GameObject sceneObject, GameObject targetObject, BehaviourState behaviourState) : base(sceneObject.parent)
        {
            // Registers with the scene object's own parent screen; the overload that takes a
            // GameScreen attaches to a different screen.
            SetUp(sceneObject, targetObject, behaviourState);
        }

        /// <summary>
        /// Parameterized constructor
        /// </summary>
        /// <param name="sceneObject">Host scene object</param>
        /// <param name="targetObject">Target scene object</param>
        /// <param name="behaviourState">Behaviour state</param>
        /// <param name="parent">Host game screen</param>
        public BasicFreeMovement(GameObject sceneObject, GameObject targetObject, BehaviourState behaviourState, GameScreen parent) : base(parent)
        {
            // The component's screen comes from the parent argument rather than from
            // sceneObject.parent.
            SetUp(sceneObject, targetObject, behaviourState);
        }

        /// <summary>
        /// Set ups the free movement object with the given target object, scene object  and behaviour state
        /// </summary>
        /// <param name="sceneObject">Host scene object</param>
        /// <param name="targetObject">Target object</param>
        /// <param name="behaviourState">Behaviour state</param>
        private void SetUp(GameObject sceneObject, GameObject targetObject, BehaviourState behaviourState)
        {
            // Only stores references; speed, turn speed and boundary condition keep their defaults
            // until SetParameters or the setters are used.
            this.sceneObject = sceneObject;
            this.targetObject = targetObject;
            this.behaviourState = behaviourState;     
        }

        /// <summary>
        /// Wandering on 2d planes
        /// </summary>
        /// <param name="position">Position from last wandered position</param>
        /// <param name="wanderDirection">Location between last position and current(gradual movement)</param>
        /// <param name="orientation">Current facing orientation</param>
        /// <param name="turnSpeed">Speed at which to turn towards</param>
        private static void Wander2D(Vector3 position, ref Vector3 wanderDirection, ref float orientation, float turnSpeed)
        {
            // Apply lerp to wander direction
            wanderDirection.X += MathHelper.Lerp(-0.25f, 0.25f, RandomVarClass.GetRandomFloat());
            // X and Y each shift by Lerp(-0.25, 0.25, t) = -0.25 + 0.5t for a random t; for
            // example, t = 0.9 adds 0.2. These small nudges add up to a wandering drift.
            wanderDirection.Y += MathHelper.Lerp(-0.25f, 0.25f, RandomVarClass.GetRandomFloat());
            // Only X and Y matter for steering, because TurnToFace2D reads only those components
            // of the target point.
            wanderDirection.Z = position.Z; // Do not modify depth

            // If not zero vector
            if (wanderDirection != Vector3.Zero)
            {
                // Normalising keeps the vector at unit length, so each nudge of at most 0.25 stays
                // significant; the zero check avoids dividing by a zero length.
                wanderDirection.Normalize();
            }

            // Turn towards the wander direction
            orientation = TurnToFace2D(position, position + wanderDirection, orientation, turnSpeed);
        }

        /// <summary>
        /// Wandering on 3d planes
        /// </summary>
        /// <param name="position">Position from last wandered position</param>
        /// <param name="wanderDirection">Location between last position and current(gradual movement)</param>
        /// <param name="orientation">Current facing orientation</param>
        /// <param name="turnSpeed">Speed at which to turn towards</param>
        private static void Wander3D(Vector3 position, ref Vector3 wanderDirection, ref float orientation, float turnSpeed)
        {
            // Apply lerp to wander direction
            wanderDirection.X += MathHelper.Lerp(-0.25f, 0.25f, RandomVarClass.GetRandomFloat());
            // Same random nudge as Wander2D, applied to X and Z because 3D objects move on the
            // ground plane.
            wanderDirection.Z += MathHelper.Lerp(-0.25f, 0.25f, RandomVarClass.GetRandomFloat());
            wanderDirection.Y = position.Y; // Do not modify height

            // If not zero vector
            if (wanderDirection != Vector3.Zero)
            {
                wanderDirection.Normalize();
            }

            // Turn towards the wander direction
            orientation = TurnToFace3D(position, position + wanderDirection, orientation, turnSpeed);
        }

        /// <summary>
        /// 2d Turn to face a target object
        /// </summary>
        /// <param name="position">Position from last wandered position</param>
        /// <param name="faceThis">Target object to face</param>
        /// <param name="currentAngle">Current facing orientation</param>
        /// <param name="turnSpeed">Speed at which to turn towards</param>
        /// <returns>Turned orientation angle</returns>
        private static float TurnToFace2D(Vector3 position, Vector3 faceThis, float currentAngle, float turnSpeed)
        {
            float x = faceThis.X - position.X;
            float y = faceThis.Y - position.Y;
            // Atan2 gives the angle from the object to the target point in the XY plane; a target
            // straight up, at (0,1) from (0,0), gives π/2 ≈ 1.571.
            float desiredAngle = (float)Math.Atan2(y, x);
            float updatedAngle = Util.WrapAngle(desiredAngle - currentAngle);
           
            // Caps the turn at turnSpeed: with a current angle of 0, a desired angle of 1.571 and
            // turnSpeed 0.1, the object turns only 0.1 this update and keeps closing the gap on
            // later calls.
            updatedAngle = MathHelper.Clamp(updatedAngle, -turnSpeed, turnSpeed);
           
            return Util.WrapAngle(currentAngle + updatedAngle);
        }

        /// <summary>
        /// 3d Turn to face a target object
        /// </summary>
        /// <param name="position">Position from last wandered position</param>
        /// <param name="faceThis">Target object to face</param>
        /// <param name="currentAngle">Current facing orientation</param>
        /// <param name="turnSpeed">Speed at which to turn towards</param>
        /// <returns>Turned orientation angle</returns>
        private static float TurnToFace3D(Vector3 position, Vector3 faceThis, float currentAngle, float turnSpeed)
        {
            float x = faceThis.X - position.X;
            float z = faceThis.Z - position.Z;
            // Same method as TurnToFace2D, but the angle is Atan2(-z, x) in the XZ plane, for
            // objects that steer about Y: the heading (cos, 0, -sin) then points at the target.
            float desiredAngle = (float)Math.Atan2(-z, x);
            float updatedAngle = Util.WrapAngle(desiredAngle - currentAngle);
           
            updatedAngle = MathHelper.Clamp(updatedAngle, -turnSpeed, turnSpeed);
           
            return Util.WrapAngle(currentAngle + updatedAngle);
        }

        /// <summary>
        /// Sets the parameters of the free movement behaviour
        /// </summary>
        /// <param name="speed">Speed of movement</param>
        /// <param name="turnSpeed">Speed of turn</param>
        /// <param name="boundaryConditionState">Boundary state of object(to loop, swap or delete)</param>
        public void SetParameters(float speed, float turnSpeed, BoundaryConditionState boundaryConditionState)
        {
            this.speed = speed;
            this.turnSpeed = turnSpeed;
            this.boundaryConditionState = boundaryConditionState;
            // Re-arms the launch step, so the next active FireAway update starts again from the
            // launcher.
            awayFlag = true;
        }

        /// <summary>
        /// Updates the free movement behaviour
        /// </summary>
        public override void Update()
        {
            // If object is visible
            if (sceneObject.Visible)
            {
                // If 3d object is static on terrain, follow terrain height through calculation of scale
                if(sceneObject.MoveOnTerrain && sceneObject.ComponentType == ComponentType.Type3D)
                {
                    // Y becomes the terrain height plus twice the Y scale, which lifts the object
                    // above the ground; a height of 10 and Scale.Y of 1.5 give Y = 13, with X and
                    // Z unchanged.
                    sceneObject.Position = new Vector3(sceneObject.Position.X, Utilities.TerrainInfo.GetHeightAt(sceneObject.Position.X, sceneObject.Position.Z) + sceneObject.Scale.Y*2, sceneObject.Position.Z);
                }

                // Behaviour(movement) computation

                if (behaviourState == BehaviourState.Wander)
                {
                    // If 2d, wander computation
                    if (sceneObject.ComponentType == ComponentType.Type2D)
                    {
                        // Turns zRotation toward the drifted wanderDirection by at most
                        // turnSpeed; the heading below follows that angle, not wanderDirection
                        // itself.
                        Wander2D(sceneObject.Position, ref wanderDirection, ref zRotation, turnSpeed);

                        // An angle of 0 heads along +X, and π/2 heads along +Y.
                        heading = new Vector3((float)Math.Cos(zRotation),
                                 (float)Math.Sin(zRotation), 0);
                    } // Else 3d wander computation
                    else
                    {
                        Wander3D(sceneObject.Position, ref wanderDirection, ref yRotation, turnSpeed);

                        // An angle of 0 gives the heading (1, 0, 0); with speed 2, the object then
                        // moves 2 units along X this update.
                        heading = new Vector3((float)Math.Cos(yRotation), 0.0f, -(float)Math.Sin(yRotation));
                    }

                    sceneObject.Position += heading * speed; // Apply new position based on heading and speed
                }

                // Chasing computation
                if (behaviourState == BehaviourState.Chasing)
                {
                    // If target object provided
                    if (targetObject != null)
                    {
                        // Read again every frame, so the chase follows a moving target.
                        chasingPosition = targetObject.Position; // Move towards new target position
                    }

                    // If 2d chasing computation
                    if (sceneObject.ComponentType == ComponentType.Type2D)
                    {
                        // 2D chasing steers gradually, so the object curves toward the target at a
                        // rate limited by turnSpeed instead of snapping toward it.
                        zRotation = TurnToFace2D(sceneObject.Position, chasingPosition, zRotation,
                            turnSpeed);
                        heading = new Vector3((float)Math.Cos(zRotation),
                                 (float)Math.Sin(zRotation), 0);
                        sceneObject.Position += heading * speed;
                    }
                    else // Move to chasing direction
                    {
                        // 3D chasing does not use yRotation: it moves straight toward the
                        // chasing position by speed per update, with no turn limit, and stays put
                        // once it stands on it.
                        Vector3 direction3D = chasingPosition - sceneObject.Position;
                        if (direction3D != Vector3.Zero)
                            sceneObject.Position += Vector3.Normalize(direction3D) * speed;
                    }
                }

                // Evade computation
                if (behaviourState == BehaviourState.Evade)
                {
                    // Without a target, the distance is measured to the world origin.
                    float distance = Vector3.Distance(sceneObject.Position, Vector3.Zero); // Default distance value

                    // Start evading when target within distance
                    if (targetObject != null)
                    {
                        evadingPosition = targetObject.Position; // In evading direction
                        // With the object at (0,0,0) and the target at (10,0,0), the distance is
                        // 10, which is within the default 30, so the fleeing branch runs.
                        distance = Vector3.Distance(sceneObject.Position, evadingPosition);
                    }

                     // If distance is within range, evade to direction away from it
                    if (distance <= evadingDistance)
                    {
                        if (sceneObject.ComponentType == ComponentType.Type2D)
                        {
                            // The object turns toward the point by up to turnSpeed, and the
                            // subtraction below then moves it backward along that heading, so it
                            // backs away while facing the threat.
                            zRotation = TurnToFace2D(sceneObject.Position, evadingPosition, zRotation,
                                turnSpeed);
                            heading = new Vector3((float)Math.Cos(zRotation),
                                     (float)Math.Sin(zRotation), 0);
                        }
                        else
                        {
                            yRotation = TurnToFace3D(sceneObject.Position, evadingPosition, yRotation,
                                turnSpeed);
                            heading = new Vector3((float)Math.Cos(yRotation), 0.0f, -(float)Math.Sin(yRotation));
                        }

                        sceneObject.Position -= heading * speed; // Move away from evading direction
                    } // If not, wander the object around the scene randomly
                    else
                    {
                        // 2d wander computation
                        if (sceneObject.ComponentType == ComponentType.Type2D)
                        {
                            // Outside the range, the object wanders as in the Wander state, using
                            // the same wanderDirection and angle fields, so its path stays
                            // continuous when it switches between fleeing and wandering.
                            Wander2D(sceneObject.Position, ref wanderDirection, ref zRotation, turnSpeed);

                            heading = new Vector3((float)Math.Cos(zRotation),
                                     (float)Math.Sin(zRotation), 0);
                        }
                        else // Wander 3d object
                        {
                            Wander3D(sceneObject.Position, ref wanderDirection, ref yRotation, turnSpeed);

                            heading = new Vector3((float)Math.Cos(yRotation), 0.0f, -(float)Math.Sin(yRotation));
                        }

                        sceneObject.Position += heading * speed; // Move to object heading
                    }
                   
                }

                // Fire computation
                if (fireFlag)
                {
                    // If fire away flag
                    if (behaviourState == BehaviourState.FireAway)
                    {
                        // If away(begin of movement flag)
                        if (awayFlag)
                        {
                            // Calculate orientation
                            if (sceneObject.ComponentType == ComponentType.Type2D)
                            {
                                // For 2D shots, only the launcher's Z rotation is used: a roll of
                                // Z turns Vector3.Right into (cos Z, sin Z, 0), so Z = π/2 fires
                                // along +Y.
                                tWorld = Matrix.CreateFromYawPitchRoll(0, 0, targetObject.EulerRotation.Z);
                                sceneObject.Position = targetObject.Position;
                            }
                            else
                            {
                                // 3D shots combine the launcher's yaw (its Y rotation) with a roll
                                // from its Z rotation; pitch is passed as 0.
                                tWorld = Matrix.CreateFromYawPitchRoll(targetObject.EulerRotation.Y, 0,
                                    targetObject.EulerRotation.Z);
                                sceneObject.Position = targetObject.Position;
                            }
                            // Clearing the flag limits the move to the launcher and the
                            // orientation capture to once per Fire call, so later updates only
                            // advance the shot.
                            awayFlag = false;
                        }

                        // Apply new position according to orientation
                        sceneObject.Position += Vector3.Normalize(Vector3.Transform(Vector3.Right, tWorld)) * speed;
                    }
                }

                // If boundary is reached and the boundary condition is death, hide the object
                if(sceneObject.BoundryType == BoundaryTypes.Left || sceneObject.BoundryType == BoundaryTypes.Right || sceneObject.BoundryType == BoundaryTypes.Top || sceneObject.BoundryType == BoundaryTypes.Bottom || sceneObject.BoundryType == BoundaryTypes.Forward || sceneObject.BoundryType == BoundaryTypes.Back)
                {
                    // Any condition other than Death leaves the object visible and moving after it
                    // reports an edge.
                    if (boundaryConditionState == BoundaryConditionState.Death)
                    {
                        // Once the object is hidden, Update skips its whole body, so the object
                        // stops until something makes it visible again.
                        sceneObject.Visible = false;
                        // Clearing fireFlag stops the FireAway branch; the shot moves again only
                        // after Fire re-arms it while the object is visible.
                        if (behaviourState == BehaviourState.FireAway)
                            fireFlag = false;
                    }   
                }
            }
        }

        /// <summary>
        /// Activates the firing flag
        /// </summary>
        public void Fire()
        {
            // Together the two flags start a shot: fireFlag enables the FireAway branch, and
            // awayFlag makes the next update move the object to the launcher. Calling Fire during
            // a flight restarts the shot from the launcher.
            fireFlag = true;
            awayFlag = true;
        }

        /// <summary>
        /// Frees the memory used by free movement
        /// </summary>
        public override void Dispose()
        {
            // Releases the references, then skips finalization because there is nothing left for a
            // finalizer to do.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Frees the memory via delegation
        /// </summary>
        /// <param name="disposing">Frees memory</param>
        protected override void Dispose(bool disposing)
        {
            // Clears both references within one lock on this instance.
            lock (this)
            {
                if (disposing)
                {
                    // After this, Update must not be called, because it reads sceneObject.Visible
                    // unconditionally.
                    sceneObject = null;
                    targetObject = null;
                }
            }
        }

        /// <summary>
        /// Assigns this component to the given parent screen, its components will be updated when the game screen updates
        /// </summary>
        /// <param name="parent">Screen to be added to</param>
        public void AssignParent(GameScreen parent)
        {
            // Checks if this component is not already in the components list
            if (!parent.components.Contains(this))
                parent.components.Add(this);
        }
    }
}
