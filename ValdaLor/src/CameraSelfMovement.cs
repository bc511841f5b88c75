using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ValdaLor
{
    /// <summary>
    /// Handles camera self-movement by using built-in camera movement patterns
    /// </summary>
    public class CameraSelfMovement : Component
    {
        private Camera sceneCamera;
        private SelfCameraMovementTypes selfCameraMovementType;

        // moveout
        private Vector3 moveOutPosition;
        private float moveOutIncrement = 0.01f;
        private bool moveOutActive;

        // move in path
        private Vector3[] moveInPathPositions;
        private int moveInPathIndex;
        private bool moveInPathActive;

        // osc
        private bool oscillateFlag;
        private float oscillateCount;
        private float oscillateLimit = 100;
        private float oscillateIncrement = 0.01f;

        private Vector3 oscPosition1;
        private Vector3 oscPosition2;
        private bool oscillatingOn;

        // circle
        private Vector3 circlingCenter;
        private Vector3 circlingPoint;
        private float radius;
        private float initialAngle;
        private float rotationAngle;
        private float circledAngle;
        private RotationAxis rotateAroundAxis = RotationAxis.AxisY;

        private float rotationIncr = 0.01f;

        private bool circlingHalf;
        private bool circlingOnce;
        private bool circlingOn;

        // shake
        private bool shakingOn;
        private Vector3 shakeLookAt1;
        private Vector3 shakeLookAt2;
        private ShakingDirection shakingDirection;
        private float shakingIntensity = 0.1f;
        private bool shakeSide;
        private float distance;
        private float shakeFactor;

        /// <summary>
        /// The instance of the camera in the scene
        /// </summary>
        public Camera SceneCamera { get { return sceneCamera; } set { sceneCamera = value; } }

        /// <summary>
        /// The camera's movement type
        /// </summary>
        public SelfCameraMovementTypes CameraSelfMovementType { get { return selfCameraMovementType; } set { selfCameraMovementType = value; } }

        // oscillation position 1 y 2
        /// <summary>
        /// Position #1 where the camera oscillates
        /// </summary>
        public Vector3 OscPosition1 { get { return oscPosition1; } set { oscPosition1 = value; } }
        /// <summary>
        /// Position #2 where the camera oscillates
        /// </summary>
        public Vector3 OscPosition2 { get { return oscPosition2; } set { oscPosition2 = value; } }

        /// <summary>
        /// Gets or sets the oscillating limit
        /// </summary>
        public float OscLimit { get { return oscillateLimit; } set { oscillateLimit = value; } }

        /// <summary>
        /// Gets or sets the oscillating incrementer
        /// </summary>
        public float OscIncr { get { return oscillateIncrement; } set { oscillateIncrement = value; } }

        /// <summary>
        /// The center point of the circle that the camera is rotating around
        /// </summary>
        public Vector3 CirclingCenter { get { return circlingCenter; } set { circlingCenter = value; } }

        /// <summary>
        /// The camera current position
        /// </summary>
        public Vector3 CirclingPoint { get { return circlingPoint; } set { circlingPoint = value; } }

        /// <summary>
        /// Gets or sets the rotation increment
        /// </summary>
        public float RotationIncrement { get { return rotationIncr; } set { rotationIncr = value; } }

        /// <summary>
        ///  Final position of where the camera will move
        /// </summary>
        public Vector3 MoveOutPosition { get { return moveOutPosition; } set { moveOutPosition = value; } }

        /// <summary>
        /// Boolean indicating if the moveout is active or not
        /// </summary>
        public bool MoveOutActive { get { return moveOutActive; } }

        /// <summary>
        /// Gets or sets the moveout latency of the camera movement
        /// </summary>
        public float MoveOutIncrement { get { return moveOutIncrement; } set { moveOutIncrement = value; } }

        /// <summary>
        /// Boolean indicating if the moveinpath is active or not
        /// </summary>
        public bool MoveInPathActive { get { return moveInPathActive; } set { moveInPathActive = value; } }

        /// <summary>
        /// Gets or sets the oscillating latency of the camera movement
        /// </summary>
        public float OscillateIncrement { get { return oscillateIncrement; } set { oscillateIncrement = value; } }

        /// <summary>
        /// Boolean indicating if the camera's oscillation is active or not
        /// </summary>
        public bool OscillatingOn { get { return oscillatingOn; } set { oscillatingOn = value; } }

        /// <summary>
        /// Boolean indicating if the camera's circling is active or not
        /// </summary>
        public bool CirclingOn { get { return circlingOn; } set { circlingOn = value; } }

        /// <summary>
        /// Boolean indicating if the camera's circling around a circle will stop after a full circle rotation
        /// </summary>
        public bool CirclingOnce { get { return circlingOnce; } set { circlingOnce = value; } }

        /// <summary>
        /// Boolean indicating if the camera's circling around a circle will stop after rotating a half rotation
        /// </summary>
        public bool CirclingHalf { get { return circlingHalf; } set { circlingHalf = value; } }

        /// <summary>
        /// The axis that the camera will be rotating around
        /// </summary>
        public RotationAxis RotateAroundAxis { get { return rotateAroundAxis; } set { rotateAroundAxis = value; } }

        /// <summary>
        /// Boolean indicating if the camera's shake is active or not
        /// </summary>
        public bool ShakingOn { get { return shakingOn; } set { shakingOn = value; } }

        /// <summary>
        /// Gets or sets the shaking direction of the camera
        /// </summary>
        public ShakingDirection ShakingDirection
        {
            get { return shakingDirection; }
            set
            {
                shakingDirection = value;

                if (shakingDirection == ValdaLor.ShakingDirection.Horizontal)
                {
                    shakeLookAt1 = sceneCamera.LookAt + new Vector3(3, 0, 0);
                    shakeLookAt2 = sceneCamera.LookAt - new Vector3(3, 0, 0);
                }
                else
                {
                    shakeLookAt1 = sceneCamera.LookAt + new Vector3(0, 3, 0);
                    shakeLookAt2 = sceneCamera.LookAt - new Vector3(0, 3, 0);
                }
            }
        }

        /// <summary>
        /// Gets or sets shake intensity
        /// </summary>
        public float ShakingIntensity { get { return shakingIntensity; } set { shakingIntensity = value; } }

        /// <summary>
        /// Instance of CameraSelfMovement which takes in the Scene's  default camera
        /// </summary>
        public CameraSelfMovement()
            : base(Engine.Services.GetService<Camera>().parent)
        {
            SetUp(Engine.Services.GetService<Camera>());
        }

        /// <summary>
        /// Instance of CameraSelfMovement which takes in an instance of the camera
        /// </summary>
        /// <param name="sceneCamera">Instance of the scene camera</param>
        public CameraSelfMovement(Camera sceneCamera)
            : base(sceneCamera.parent)
        {
            SetUp(sceneCamera);
        }

        /// <summary>
        /// Instance of CameraSelfMovement which  takes in an instance of the camera and of CameraSelfMovementTypes
        /// </summary>
        /// <param name="sceneCamera">Instance of the scene camera</param>
        /// <param name="selfCameraMovementType">Camera movement type</param>
        public CameraSelfMovement(Camera sceneCamera, SelfCameraMovementTypes selfCameraMovementType)
            : base(sceneCamera.parent)
        {
            SetUp(sceneCamera, selfCameraMovementType);
        }

        /// <summary>
        /// Instance of CameraSelfMovement which  takes in an instance of the camera and of CameraSelfMovementTypes
        /// </summary>
        /// <param name="sceneCamera">Instance of the scene camera</param>
        /// <param name="selfCameraMovementType">Camera movement type</param>
        /// <param name="parent">Assigns a parent to the camera self movement</param>
        public CameraSelfMovement(Camera sceneCamera, SelfCameraMovementTypes selfCameraMovementType, GameScreen parent)
            : base(parent)
        {
            SetUp(sceneCamera, selfCameraMovementType);
        }

        /// <summary>
        /// Instance of CameraSelfMovement which takes in an instance of the camera, CameraSelfMovementTypes and RotationalAxis, for circling
        /// </summary>
        /// <param name="sceneCamera">Instance of the scene camera</param>
        /// <param name="selfCameraMovementType">Camera movement type</param>
        /// <param name="rotateAroundAxis">Rotation axis</param>
        public CameraSelfMovement(Camera sceneCamera, SelfCameraMovementTypes selfCameraMovementType, RotationAxis rotateAroundAxis)
            : base(sceneCamera.parent)
        {
            SetUp(sceneCamera, selfCameraMovementType, rotateAroundAxis);
        }

        /// <summary>
        /// Instance of CameraSelfMovement which takes in an instance of the camera, CameraSelfMovementTypes and RotationalAxis, for circling
        /// </summary>
        /// <param name="sceneCamera">Instance of the scene camera</param>
        /// <param name="selfCameraMovementType">Camera movement type</param>
        /// <param name="rotateAroundAxis">Rotation axis</param>
        /// <param name="parent">Assigns a parent to the camera self movement</param>
        public CameraSelfMovement(Camera sceneCamera, SelfCameraMovementTypes selfCameraMovementType, RotationAxis rotateAroundAxis, GameScreen parent)
            : base(parent)
        {
            SetUp(sceneCamera, selfCameraMovementType, rotateAroundAxis);
        }

        private void SetUp(Camera sceneCamera)
        {
            this.sceneCamera = sceneCamera;
        }

        private void SetUp(Camera sceneCamera, SelfCameraMovementTypes selfCameraMovementType)
        {
            this.sceneCamera = sceneCamera;
            this.selfCameraMovementType = selfCameraMovementType;
        }

        private void SetUp(Camera sceneCamera, SelfCameraMovementTypes selfCameraMovementType, RotationAxis rotateAroundAxis)
        {
            this.sceneCamera = sceneCamera;
            this.selfCameraMovementType = selfCameraMovementType;
            this.rotateAroundAxis = rotateAroundAxis;
        }

        /// <summary>
        /// Will set back to false once the camera has moved out completely
        /// </summary>
        public void MoveOutReset()
        {
            if (selfCameraMovementType == SelfCameraMovementTypes.Moveout)
            {
                moveOutActive = true;
            }
        }

        /// <summary>
        /// Will set back to false once last index has been reached with moveinpath
        /// </summary>
        public void MoveInPathReset()
        {
            if (selfCameraMovementType == SelfCameraMovementTypes.MoveInPath)
            {

                moveInPathIndex = 0;
                moveOutPosition = moveInPathPositions[moveInPathIndex];
                moveOutActive = true;
                moveInPathActive = true;
            }
        }

        /// <summary>
        /// Will set back to false once the camera has moved half circle or moved around full circle once. This completely depends upon what the user sets the circlingOnce 
        /// and circlingHalf's boolean to before executing this method.
        /// </summary>
        public void CirclingReset()
        {
            // y and x and angle for y
            // y axis
            // The radius is measured in the plane of the circle; the offset along the axis is kept.
            radius = rotateAroundAxis == RotationAxis.AxisX ? new Vector2(circlingPoint.Y - circlingCenter.Y, circlingPoint.Z - circlingCenter.Z).Length()
                : rotateAroundAxis == RotationAxis.AxisY ? new Vector2(circlingPoint.X - circlingCenter.X, circlingPoint.Z - circlingCenter.Z).Length()
                : new Vector2(circlingPoint.X - circlingCenter.X, circlingPoint.Y - circlingCenter.Y).Length();
            float offsetX, offsetZ;

            if (rotateAroundAxis == RotationAxis.AxisY)
            {
                initialAngle = (float)Math.Acos((circlingPoint.X - circlingCenter.X) / radius);
                offsetX = circlingPoint.X - circlingCenter.X;
                offsetZ = circlingPoint.Z - circlingCenter.Z;
                if (offsetZ < 0) initialAngle = -initialAngle;
                if (initialAngle < 0) initialAngle += 6.28f;
            }

            float offsetY;
            // x
            if (rotateAroundAxis == RotationAxis.AxisX)
            {
                initialAngle = (float)Math.Acos((circlingPoint.Y - circlingCenter.Y) / radius);
                offsetY = circlingPoint.Y - circlingCenter.Y;
                offsetZ = circlingPoint.Z - circlingCenter.Z;
                if (offsetZ < 0) initialAngle = -initialAngle;
                if (initialAngle < 0) initialAngle += 6.28f;
            }

            // z
            if (rotateAroundAxis == RotationAxis.AxisZ)
            {
                initialAngle = (float)Math.Acos((circlingPoint.X - circlingCenter.X) / radius);
                offsetY = circlingPoint.Y - circlingCenter.Y;
                offsetX = circlingPoint.X - circlingCenter.X;
                if (offsetY < 0) initialAngle = -initialAngle;
                if (initialAngle < 0) initialAngle += 6.28f;
            }

            rotationAngle = initialAngle;
            circledAngle = 0;
            circlingOn = true;
        }

        /// <summary>
        /// Sets the path in order of the locations which the camera will move moveinpath positions
        /// </summary>
        /// <param name="positions">Vector3 locations of the camera</param>
        public void SetMoveInPositions(params Vector3[] positions)
        {
            moveInPathPositions = new Vector3[positions.Length];

            for (int i = positions.Length, j = 0; j < i; j++)
            {
                moveInPathPositions[j] = positions[j];
            }
        }

        /// <summary>
        /// Updates the CameraSelfMovement instance
        /// </summary>
        public override void Update()
        {
            Vector3 position;
            // move from position to moveoutposition
            if (selfCameraMovementType == SelfCameraMovementTypes.Moveout)
            {
                position = sceneCamera.Position;
                if (moveOutActive)
                {
                    position = MathUtil.NewPositionInDirection(position, moveOutPosition, moveOutIncrement);
                    if (Vector3.Distance(position, moveOutPosition) <= moveOutIncrement)
                    {
                        moveOutActive = false;
                    }
                }
                sceneCamera.Position = position;
            }

            // move in a path
            if (selfCameraMovementType == SelfCameraMovementTypes.MoveInPath)
            {
                position = sceneCamera.Position;
                if (moveInPathActive)
                {
                    if (moveOutActive)
                    {
                        position = MathUtil.NewPositionInDirection(position, moveOutPosition, moveOutIncrement);
                        if (Vector3.Distance(position, moveOutPosition) <= moveOutIncrement)
                        {
                            moveOutActive = false;
                        }
                    }
                    else
                    {
                        moveInPathIndex++;

                        if (moveInPathIndex < moveInPathPositions.Length)
                        {
                            moveOutPosition = moveInPathPositions[moveInPathIndex];
                            moveOutActive = true;
                        }
                        else
                        {
                            moveInPathActive = false;
                        }
                    }
                }
                sceneCamera.Position = position;
            }

            // oscillate between point A and point B
            if (selfCameraMovementType == SelfCameraMovementTypes.Oscillating)
            {
                if (oscillatingOn)
                {
                    position = sceneCamera.Position;
                    if (oscillateFlag == true)
                    {
                        position = MathUtil.NewPositionInDirection(position, oscPosition1, oscillateIncrement);

                        oscillateCount++;
                        if (oscillateCount >= oscillateLimit)
                        {
                            if (oscillateFlag) oscillateFlag = false; else oscillateFlag = true;
                            oscillateCount = 0;
                        }

                        sceneCamera.Position = position;
                    }
                    else
                    {
                        position = MathUtil.NewPositionInDirection(position, oscPosition2, oscillateIncrement);

                        oscillateCount++;
                        if (oscillateCount >= oscillateLimit)
                        {
                            if (oscillateFlag) oscillateFlag = false; else oscillateFlag = true;
                            oscillateCount = 0;
                        }

                        sceneCamera.Position = position;
                    }
                }
            }

            // circle around center point
            if (selfCameraMovementType == SelfCameraMovementTypes.Circling)
            {
                if (circlingOn)
                {
                    position = circlingPoint;

                    rotationAngle += rotationIncr;

                    circledAngle += rotationIncr;
                    if (rotationAngle > 6.28f)
                    {
                        rotationAngle = 0;
                    }

                    if (circledAngle > 3.14f)
                    {
                        if (circlingHalf) circlingOn = false;
                    }
                    if (circledAngle > 6.28f)
                    {
                        if (circlingOnce) circlingOn = false;
                    }

                    if (rotateAroundAxis == RotationAxis.AxisZ)
                    {
                        position.X = circlingCenter.X + radius * (float)Math.Cos(rotationAngle);
                        position.Y = circlingCenter.Y + radius * (float)Math.Sin(rotationAngle);
                    }

                    if (rotateAroundAxis == RotationAxis.AxisX)
                    {
                        position.Y = circlingCenter.Y + radius * (float)Math.Cos(rotationAngle);
                        position.Z = circlingCenter.Z + radius * (float)Math.Sin(rotationAngle);
                    }

                    if (rotateAroundAxis == RotationAxis.AxisY)
                    {
                        position.X = circlingCenter.X + radius * (float)Math.Cos(rotationAngle);
                        position.Z = circlingCenter.Z + radius * (float)Math.Sin(rotationAngle);
                    }

                    sceneCamera.Position = position;
                }
            }

            //Shaking horizaontal or vertical
            if (selfCameraMovementType == SelfCameraMovementTypes.Shaking)
            {
                if (shakingOn)
                {
                    float rand = RandomVarClass.GetRandomFloat();
                    if (RandomVarClass.GetRandomFloat() <= 0.3f)
                    {
                        shakeFactor = rand;
                    }

                    if (shakeSide)
                    {
                        if (sceneCamera.LookAt != shakeLookAt1)
                        {
                            sceneCamera.LookAt = MathUtil.NewPositionInDirection(sceneCamera.LookAt, shakeLookAt1, shakeFactor * shakingIntensity);
                        }
                        else
                        {
                            shakeSide = false;
                        }
                    }
                    else
                    {
                        if (sceneCamera.LookAt != shakeLookAt2)
                        {
                            sceneCamera.LookAt = MathUtil.NewPositionInDirection(sceneCamera.LookAt, shakeLookAt2, shakeFactor * shakingIntensity);
                        }
                        else
                        {
                            shakeSide = true;
                        }
                    }
                }
            }
        }

        public override void Dispose()
        {
            Dispose(true);
            // Take yourself off the Finalization queue 
            // to prevent finalization code for this object
            // from executing a second time.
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
