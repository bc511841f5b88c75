/*
 * Moves a scene object along a graph of waypoints one leg at a time, steering each branch choice
 * toward or away from a target object. Setup runs in a fixed order: InitializeLogicalPositions
 * sizes the waypoint array, AddLogicalPositions fills it slot by slot, and MoveInPathReset starts
 * the walk at waypoint 0. Update then works in two phases. While moveOutActive is true, it steps
 * the object toward moveOutPosition and clears the flag once within one step. On the next call, it
 * scores the current waypoint's neighbours, picks one and sets the flag again.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

#endregion

namespace ValdaLor
{
    /// <summary>
    /// Manager for moving scene objects called on circuits.
    /// </summary>
    public class BasicInPathMovement : Component
    {
        #region Fields

        /// <summary>
        /// Member fields hold logical positions on the path, storing the possible choices of travel.
        /// </summary>
        public struct LogicalPositions
        {
            /// <summary>
            /// World-space point the object walks to when this waypoint is chosen; Update also uses
            /// it as the origin when projecting toward neighbours.
            /// </summary>
            public Vector3 position;
            /// <summary>
            /// Indices into the same logicalPositions array naming the waypoints reachable from
            /// this one; every value must lie between 0 and the array length minus one, or the
            /// lookup in Update throws IndexOutOfRangeException.
            /// </summary>
            public int[] choices;
            public int currentChoice;
        }

        /// <summary>
        /// The scene object to be moved.
        /// </summary>
        private GameObject sceneObject;
        /// <summary>
        /// Self's current basic in path movement type.
        /// </summary>
        private BasicInPathMovementTypes selfBIPMType;
        /// <summary>
        /// The target object to move self's scene object to.
        /// </summary>
        internal GameObject targetObject;
        /// <summary>
        /// Position to move self's scene object to.
        /// </summary>
        private Vector3 moveOutPosition;
        /// <summary>
        /// Member field for storing the active flag which determines whether the scene object
        /// should move to its target's position or not. Logical operator works in such a way that
        /// when it's true, the movement occurs, and when it's false, the scene object won't move.
        /// </summary>
        private bool moveOutActive;
        /// <summary>
        /// Value field for moving self's scene object along its path of logical positions.
        /// </summary>
        private float moveOutIncrement = 0.01f;
        /// <summary>
        /// Member field used to store the index in self's logical positions array of the next location to move to.
        /// </summary>
        private int moveInPathIndex;
        /// <summary>
        /// Member field used to store the index of the next position to move to.
        /// </summary>
        private int newChoice;
        /// <summary>
        /// Member field for storing the active flag which determines whether the scene object
        /// should move along it's path of logical positions or not.
        /// </summary>
        private bool moveInPathActive;
        /// <summary>
        /// Member field for storing the method of travel between logical points - chase vs. flee.
        /// 
        /// Chase is default value.
        /// </summary>
        private MoveInPathBehaviour moveInPathBehaviour = MoveInPathBehaviour.Chase;
        /// <summary>
        /// Member field for storing the logical positions along self's path.
        /// </summary>
        private LogicalPositions[] logicalPositions;
        /// <summary>
        /// Index used for storing logical positions in self's array.
        /// </summary>
        private int lpIndex;
        /// <summary>
        /// Value field for determining the next position to track to, the minimum distance
        /// to get to one of set of logical positions.
        /// </summary>
        private float minDistance;
        /// <summary>
        /// Value field for determining the next position to track to, the maximum distance
        /// to get to one of set of logical positions.
        /// </summary>
        private float maxDistance;
        /// <summary>
        /// Vector field for determining the next position to track to, direction
        /// from the current logical position to a new logical position in the set.
        /// </summary>
        private Vector3 inDirection;
        /// <summary>
        /// Member field for storing the current input choice number to set the new
        /// logical position this scene object will move to.
        /// </summary>
        private int inputChoice;
        /// <summary>
        /// Array size of possible movements from self's current point.
        /// </summary>
        private int choicesSize;

        /// <summary>
        /// Temp in-between holder for self's position passed to swap values for the purpose of animating circuit movement.
        /// </summary>
        private Vector3 tempPosition;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets self's scene object, the object owning this particular type of motion component.
        /// </summary>
        public GameObject SceneObject
        {
            get { return sceneObject; }
            set { sceneObject = value; }
        }
        /// <summary>
        /// Gets or sets self's basic in path movement type used for switching self behaviors.
        /// </summary>
        public BasicInPathMovementTypes SelfBasicInPathMovementType
        {
            get { return selfBIPMType; }
            set { selfBIPMType = value; }
        }
        /// <summary>
        /// Gets or sets self's position to move to.
        /// </summary>
        public Vector3 MoveOutPosition
        {
            get { return moveOutPosition; }
            set { moveOutPosition = value; }
        }
        /// <summary>
        /// Gets the flag determining whether self's movement towards the target object is active or not.
        /// </summary>
        public bool MoveOutActive
        {
            // Set true by MoveOutReset and MoveInPathReset, and cleared by Update when the object
            // comes within one step of moveOutPosition, so during a walk false means the object is
            // at a waypoint choosing its next leg.
            get { return moveOutActive; }
        }
        /// <summary>
        /// Gets or sets the speed at which self's scene object moves along it's path.
        /// </summary>
        public float MoveOutIncrement
        {
            get { return moveOutIncrement; }
            // Serves both as the distance moved per Update and as the arrival tolerance, so a
            // larger value moves the object faster but also lets it stop farther short of each
            // waypoint.
            set { moveOutIncrement = value; }
        }
        /// <summary>
        /// Gets or sets the current travel method, chase vs. flee.
        /// </summary>
        public MoveInPathBehaviour MoveInPathBehaviour
        {
            get { return moveInPathBehaviour; }
            // Read only when a waypoint is reached, so a change made mid-leg takes effect at the
            // next branch choice, not on the current leg.
            set { moveInPathBehaviour = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initialize the component manager.
        /// </summary>
        /// <param name="sceneObject">The scene object with which to move.</param>
        /// <param name="targetObject">The target object to move to.</param>
        /// <param name="selfBIPMType">Self's current basic in path movement type.</param>
        public BasicInPathMovement(GameObject sceneObject, GameObject targetObject, BasicInPathMovementTypes selfBIPMType)
            : base(sceneObject.parent)
        {
            // The base constructor reads sceneObject.parent before SetUp runs, so a null
            // sceneObject throws NullReferenceException here; the other overload takes the parent
            // screen explicitly instead.
            SetUp(sceneObject, targetObject, selfBIPMType);
        }
        /// <summary>
        /// Initialize the component manager.
        /// </summary>
        /// <param name="sceneObject">The scene object to move with.</param>
        /// <param name="targetObject">The target object to move to.</param>
        /// <param name="selfBIPMType">Self's current basic in path movement type.</param>
        /// <param name="parent">The game screen the component manager and self is a part of.</param>
        public BasicInPathMovement(GameObject sceneObject, GameObject targetObject, BasicInPathMovementTypes selfBIPMType, GameScreen parent): base(parent)
        {
            SetUp(sceneObject, targetObject, selfBIPMType);
        }
        /// <summary>
        /// Member function for getting the basics set up.
        /// </summary>
        /// <param name="sceneObject">The scene object to move with.</param>
        /// <param name="targetObject">The target object to move to.</param>
        /// <param name="selfBIPMType">Self's current basic in path movement type.</param>
        private void SetUp(GameObject sceneObject, GameObject targetObject, BasicInPathMovementTypes selfBIPMType)
        {
            this.sceneObject = sceneObject;
            // Update reads targetObject.Position at every branch choice, so the target must be
            // non-null whenever the object reaches a waypoint with neighbours.
            this.targetObject = targetObject;
            this.selfBIPMType = selfBIPMType;
        }
        /// <summary>
        /// Reset flag to recommence scene object moving.
        /// </summary>
        public void MoveOutReset()
        {
            // Only restarts the leg toward moveOutPosition; Update ignores moveOutActive until
            // MoveInPathReset has set moveInPathActive.
            moveOutActive = true;
        }
        /// <summary>
        /// Reset flag to recommence scene object moving along logical positions.
        /// </summary>
        public void MoveInPathReset()
        {
            // Reads logicalPositions[0], so InitializeLogicalPositions must have run with at least
            // one slot, or this throws NullReferenceException or IndexOutOfRangeException. The
            // walk always restarts at waypoint 0, so the first leg runs from wherever the object
            // stands straight to waypoint 0.
            moveInPathIndex = 0;
            moveOutPosition = logicalPositions[moveInPathIndex].position;
            moveOutActive = true;
            moveInPathActive = true;
        }
        /// <summary>
        /// Create logical positions along path allocated as determined by parameter.
        /// </summary>
        /// <param name="noPositions">The number of positions self's scene object can travel to.</param>
        public void InitializeLogicalPositions(int noPositions)
        {
            // Allocates default slots with a zero position and null choices and rewinds lpIndex,
            // so a second call discards every waypoint added before. AddLogicalPositions may then
            // be called at most noPositions times; one more call indexes past the end and throws
            // IndexOutOfRangeException.
            logicalPositions = new LogicalPositions[noPositions];
            lpIndex = 0;
        }
        /// <summary>
        /// Add new logical positions to self's path.
        /// </summary>
        /// <param name="position">The new logical position added.</param>
        /// <param name="choicesList">List of possible paths to travel along from the new logical position.</param>
        public void AddLogicalPositions(Vector3 position, int[] choicesList)
        {
            logicalPositions[lpIndex].position = position;
            // Copies choicesList into a new array, so later changes to the caller's array do not
            // alter the path. A null choicesList throws NullReferenceException, while an empty one
            // gives a zero-length list from which Update picks no neighbour.
            logicalPositions[lpIndex].choices = new int[choicesList.Length];
            for (int i = choicesList.Length, j = 0; j < i; j++)
            {
                logicalPositions[lpIndex].choices[j] = choicesList[j];
            }
            logicalPositions[lpIndex].currentChoice = 0;
            // Slots are filled in call order, so the index that other waypoints list in their
            // choices is the number of earlier AddLogicalPositions calls; for example, the third
            // call creates waypoint 2.
            lpIndex++;
        }
        /// <summary>
        /// Assign the next location for self's scene object to move to.
        /// </summary>
        /// <param name="choice">The value of the next location's position in self's</param>
        public void UpdateNewChoice(int choice)
        {
            inputChoice = choice;
        }

        /// <summary>
        /// For a MoveInPath component, this rewrites sceneObject.Position on every call, even when
        /// nothing moved, because tempPosition starts as the current position and is assigned back
        /// at the end.
        /// </summary>
        public override void Update()
        {
            // if self is a mover ...
            if (selfBIPMType == BasicInPathMovementTypes.MoveInPath)
            {
                // initialize self's next position to store in parent object
                tempPosition = sceneObject.Position;
                // if allowed to move along path ...
                if (moveInPathActive)
                {
                    // if the position to move to is reachable ...
                    if (moveOutActive)
                    {
                        // step toward the position to move to
                        tempPosition = MathUtil.NewPositionInDirection(tempPosition, moveOutPosition, moveOutIncrement);
                        // The arrival test allows a gap of up to one step rather than requiring
                        // exact equality, and the object is not snapped onto the waypoint, so the
                        // next leg starts from wherever it stopped. With moveOutIncrement 0.01 and
                        // 0.008 left, the leg ends here.
                        if (Vector3.Distance(tempPosition, moveOutPosition) <= moveOutIncrement)
                        {
                            // Clearing the flag makes the next Update choose a new waypoint
                            // instead of stepping, so the object stands still for one call at each
                            // waypoint.
                            moveOutActive = false;
                        }
                    }
                    else
                    {
                        // Slots never filled by AddLogicalPositions have null choices, so the
                        // object stays parked there and every later Update re-enters this branch
                        // and does nothing. For a non-null list, chase accepts a neighbour only if
                        // its projected point lies within the diagonal of the object's own bounds
                        // from the target. If none qualifies, or the list is empty, newChoice
                        // keeps its earlier value, starting at 0, and the object heads to that
                        // waypoint.
                        if (logicalPositions[moveInPathIndex].choices != null)
                        {
                            // if self is to chase the target stalking it
                            if (moveInPathBehaviour == MoveInPathBehaviour.Chase)
                            {
                                // initializes the distance that self will use to determine the direction to move toward
                                minDistance = Vector3.Distance(sceneObject.MinPosition, sceneObject.MaxPosition);
                                // count the number of possible choices an enemy can move to
                                choicesSize = logicalPositions[moveInPathIndex].choices.Length;
                                // go through each one of self's possibilities of logical positions to move to ...
                                for (int i = 0; i < choicesSize; i++)
                                {
                                    // project 10 units ahead of potential logical positions to chase the target object
                                    inDirection = Vector3.Normalize(logicalPositions[logicalPositions[moveInPathIndex].choices[i]].position - logicalPositions[moveInPathIndex].position);
                                    // The projection uses only the direction to each neighbour,
                                    // scaled to 10 units from the current waypoint, so neighbours
                                    // at different distances in the same direction score the same.
                                    // From (0,0,0), a neighbour at (30,0,0) projects to (10,0,0)
                                    // and one at (0,0,2) to (0,0,10); with the target at (8,0,0)
                                    // they score 2 and about 12.8, so chase picks the first.
                                    inDirection *= 10.0f; inDirection += logicalPositions[moveInPathIndex].position;
                                    // if self's target object and the projected new position is less than self's minimum distance value ... 
                                    if (minDistance >= Vector3.Distance(targetObject.Position, inDirection))
                                    {
                                        // initialize self's distance from player to be minimized in search of closest position to player to moveOut to
                                        // and to get the predicted position ahead of target to track to instead of directly tracking the target
                                        minDistance = Vector3.Distance(targetObject.Position, inDirection);
                                        // store the new position's index value to be assigned to our moveInPathIndex for next phase of movement
                                        newChoice = logicalPositions[moveInPathIndex].choices[i];
                                    }
                                }
                            }
                            else // if self is to flee the target stalking it
                            {
                                // initializes the distance that self will use to determine the direction to move toward
                                maxDistance = 0;
                                // count the number of possible choices an enemy can move to
                                choicesSize = logicalPositions[moveInPathIndex].choices.Length;
                                // go through each one of self's possibilities of logical positions to move to ...
                                for (int i = 0; i < choicesSize; i++)
                                {
                                    // project 10 units ahead of potential logical positions to flee the target object
                                    inDirection = Vector3.Normalize(logicalPositions[logicalPositions[moveInPathIndex].choices[i]].position - logicalPositions[moveInPathIndex].position);
                                    // Flee starts from maxDistance 0, so the first neighbour
                                    // always qualifies and a non-empty list always yields a
                                    // choice, the projected point farthest from the target
                                    // winning. Both branches compare with <= or >=, so a tie goes
                                    // to the neighbour listed later in choices. With the target at
                                    // (8,0,0), projections (10,0,0) and (0,0,10) score 2 and about
                                    // 12.8, so flee picks the second.
                                    inDirection *= 10.0f; inDirection += logicalPositions[moveInPathIndex].position;
                                    // if self's target object and the projected new position is greater than self's maximum distance value ... 
                                    if (maxDistance <= Vector3.Distance(targetObject.Position, inDirection))
                                    {
                                        // initialize self's distance from player to be maximized in search of farthest position away from player to moveOut to
                                        // and to get the predicted position away from target to track to instead of directly fleeing the target
                                        maxDistance = Vector3.Distance(targetObject.Position, inDirection);
                                        // store the new position's index value to be assigned to our moveInPathIndex for next phase of movement
                                        newChoice = logicalPositions[moveInPathIndex].choices[i];
                                    }
                                }
                            }
                            // store self's position to move to
                            moveOutPosition = logicalPositions[newChoice].position;
                            // store self's new position index for future movement calculations
                            moveInPathIndex = newChoice;
                            // assign logical flag to move self toward the new position
                            MoveOutReset();
                        }
                    }
                }
                // apply the new position to the scene object
                sceneObject.Position = tempPosition;
            }
        }

        /// <summary>
        /// Releases references only; a MoveInPath component updated after this throws
        /// NullReferenceException, because sceneObject is then null.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected override void Dispose(bool disposing)
        {
            // Locking on the instance lets only one thread at a time clear the references; a
            // repeated Dispose just assigns null again.
            lock (this)
            {
                if (disposing)
                {
                    sceneObject = null;
                    targetObject = null;
                    logicalPositions = null;
                }
            }
        }
        #endregion
    }
}
