using System;
using Microsoft.Xna.Framework;

namespace ValdaLor
{
	/// <summary>
	/// Allows the user to create custom scripted camera movement.
	/// Designed to work in conjunction with the camera self movement class.
	/// Which acts upon a parent camera object.
	/// </summary>
	public class CameraScripting : IDisposable
    {
		// Camera to be manipulated.
		private Camera sceneCamera;
		// Camera self movement data, used to move the camera in different ways.
		private CameraSelfMovement scSelfMovement;

		/// <summary>
		///	Gets or sets the scene camera, which will be manipulated through this class.
		/// </summary>
		public Camera SceneCamera { get { return sceneCamera; } set { sceneCamera = value; } }

		private SelfCameraMovementTypes[] scriptingTypes;
		private int currentIndex;
		// Active state of camera scripting sequence.
		private bool scriptingActive;

		// A list of scripting parameters.
		private Vector3 moveOutPosition;
		private float moveOutIncrement;
		private Vector3[] moveInPathPositions;
		private Vector3 center;
		private Vector3 pointOnCircle;
		private float rotationIncr;
		private bool rotationOnce;
		private bool rotationHalf;
		
		private CameraScriptingStructure currentScriptingStructure;

		/// <summary>
		/// Gets or sets the active state of camera scripting.
		/// </summary>
		public bool ScriptingActive { get { return scriptingActive; } set { scriptingActive = value; } }

		/// <summary>
		/// Gets or sets the current scripting structure state.
		/// </summary>
		public CameraScriptingStructure CurrentScriptingStructure { get { return currentScriptingStructure; } set { currentScriptingStructure = value; } }

		// Rotation axis.
		private RotationAxis rotateAroundAxis = RotationAxis.AxisY;
		
		/// <summary>
		/// Constructor takes no parameters, will use current session as camera to manipulate.
		/// </summary>
		public CameraScripting()
		{
			sceneCamera = Engine.Services.GetService<Camera>();
			scSelfMovement = new CameraSelfMovement(sceneCamera);
		}

		/// <summary>
		/// Constructor takes in parameters.
		/// </summary>
		/// <param name="camera">Camera to manipulate.</param>
		public CameraScripting(Camera camera)
		{
			sceneCamera = camera;
			scSelfMovement = new CameraSelfMovement(sceneCamera);
		}

		/// <summary>
		/// Adds a few camera scripting types. This is the first call that needs to be done besides setting the scene camera.
		/// The types will then be setup into parameters and camera scripts.
		/// </summary>
		/// <param name="cameraScriptingTypes">Scripting types, may be in a continuous stream.</param>
		public void AddScriptingTypes(params SelfCameraMovementTypes[] cameraScriptingTypes)
		{
			scriptingTypes = new SelfCameraMovementTypes[cameraScriptingTypes.Length];
			for (int i = cameraScriptingTypes.Length, j = 0; j < i; j++)
			{
				scriptingTypes[j] = cameraScriptingTypes[j];
			}
		}

		/// <summary>
		/// MOVEOUT: This adds the final results and how fast it moves to that point.
		/// </summary>
		/// <param name="MoveOutPosition">Position to move towards.</param>
		/// <param name="MoveOutIncrement">Speed to move towards.</param>
		public void AddParametersForMoveOut(Vector3 MoveOutPosition, float MoveOutIncrement)
		{
			moveOutPosition = MoveOutPosition;
			moveOutIncrement = MoveOutIncrement;
		}

		/// <summary>
		/// CIRCLING: This adds the parameters for a basic circling.
		/// </summary>
		/// <param name="Center">Center of circle.</param>
		/// <param name="PointOnCircle">Point on circle, distance from center.</param>
		/// <param name="RotationIncrement">Speed of rotation.</param>
		public void AddParametersForCircling(Vector3 Center, Vector3 PointOnCircle, float RotationIncrement)
		{
			center = Center;
			pointOnCircle = PointOnCircle;
			rotationIncr = RotationIncrement;
		}

		/// <summary>
		/// Another overwrote method for the circling parameters.
		/// </summary>
		/// <param name="Center">Center of circle.</param>
		/// <param name="PointOnCircle">Point on circle, distance from center.</param>
		/// <param name="RotationIncrement">Speed of rotation.</param>
		/// <param name="RotationOnce">Rotate only once, ignores the "RotationHalf" parameter.</param>
		/// <param name="RotationHalf">Rotate only half, ignores the "RotationOnce" parameter.</param>
		public void AddParametersForCircling(Vector3 Center, Vector3 PointOnCircle, float RotationIncrement, bool RotationOnce, bool RotationHalf)
		{
			center = Center;
			pointOnCircle = PointOnCircle;
			rotationIncr = RotationIncrement;
			rotationOnce = RotationOnce;
			rotationHalf = RotationHalf;
		}

		/// <summary>
		/// This overloaded method sets the rotation axis for a circling effect.
		/// </summary>
		/// <param name="Center">Center of circle.</param>
		/// <param name="PointOnCircle">Point on circle, distance from center.</param>
		/// <param name="RotationIncrement">Speed of rotation.</param>
		/// <param name="RotationOnce">Rotate only once, ignores the "RotationHalf" parameter.</param>
		/// <param name="RotationHalf">Rotate only half, ignores the "RotationOnce" parameter.</param>
		/// <param name="RotateAroundAxis">Axis which rotation will be applied around.</param>
		public void AddParametersForCircling(Vector3 Center, Vector3 PointOnCircle, float RotationIncrement, bool RotationOnce, bool RotationHalf, RotationAxis RotateAroundAxis)
		{
			center = Center;
			pointOnCircle = PointOnCircle;
			rotationIncr = RotationIncrement;
			rotationOnce = RotationOnce;
			rotationHalf = RotationHalf;
			rotateAroundAxis = RotateAroundAxis;
		}

		/// <summary>
		/// OSCILLATING: This adds the parameters for an oscillating movement.
		/// </summary>
		/// <param name="Center">Center of circle.</param>
		/// <param name="PointOnCircle">Point on circle, distance from center.</param>
		/// <param name="RotationIncrement">Speed of rotation.</param>
		/// <param name="RotationOnce">Rotate only once.</param>
		/// <param name="RotationHalf">Rotate only half.</param>
		/// <param name="RotateAroundAxis">Axis which rotation will be applied around.</param>
		public void AddParametersForOscillating(Vector3 Center, Vector3 PointOnCircle, float RotationIncrement, bool RotationOnce, bool RotationHalf, RotationAxis RotateAroundAxis)
		{
			center = Center;
			pointOnCircle = PointOnCircle;
			rotationIncr = RotationIncrement;
			rotationOnce = RotationOnce;
			rotationHalf = RotationHalf;
			rotateAroundAxis = RotateAroundAxis;
		}
		
		/// <summary>
		/// MOVEINPATH: This adds a list of positions relative to world coordinates and speed of movement.
		/// </summary>
		/// <param name="MoveOutIncrement">Speed of move action.</param>
		/// <param name="positions">List of positions (one or more).</param>
		public void AddParametersForMoveInPath(float MoveOutIncrement, params Vector3[] positions)
		{
			// Set the position list to the number of entered parameters.
			moveInPathPositions = new Vector3[positions.Length];
			for (int i = positions.Length, j = 0; j < i; j++)
			{
				moveInPathPositions[j] = positions[j];
			}
			// Set the speed of movement.
			moveOutIncrement = MoveOutIncrement;
		}

		/// <summary>
		/// This sets all scripting details. They must first be setup before setting them to active.
		/// </summary>
		public void SetScriptingActive()
		{
			currentScriptingStructure.currentScriptingType = scriptingTypes[0];
			currentIndex = 0;
			scSelfMovement.CameraSelfMovementType = currentScriptingStructure.currentScriptingType;
			ChangeScriptingType();
			currentScriptingStructure.active = true;
			scriptingActive = true;
		}

		/// <summary>
		/// This changes the scripting type between the initially defined scripting types during the current scripting sequence.
		/// </summary>
		public void ChangeScriptingType()
		{
			if (currentScriptingStructure.currentScriptingType == SelfCameraMovementTypes.Moveout)
			{
				scSelfMovement.MoveOutPosition = moveOutPosition;
				scSelfMovement.MoveOutIncrement = moveOutIncrement;
				scSelfMovement.MoveOutReset();
			}
			if (currentScriptingStructure.currentScriptingType == SelfCameraMovementTypes.MoveInPath)
			{
				scSelfMovement.SetMoveInPositions(moveInPathPositions);
				scSelfMovement.MoveOutIncrement = moveOutIncrement;
				scSelfMovement.MoveInPathReset();
			}
			if (currentScriptingStructure.currentScriptingType == SelfCameraMovementTypes.Oscillating)
			{
				scSelfMovement.OscPosition1 = center;
				scSelfMovement.OscPosition2 = pointOnCircle;
				scSelfMovement.OscIncr = rotationIncr;
				scSelfMovement.OscillatingOn = true;
			}
			if (currentScriptingStructure.currentScriptingType == SelfCameraMovementTypes.Circling)
			{
				scSelfMovement.CirclingCenter = center;
				scSelfMovement.CirclingPoint = pointOnCircle;
				scSelfMovement.RotationIncrement = rotationIncr;
				scSelfMovement.CirclingOnce = rotationOnce;
				scSelfMovement.CirclingHalf = rotationHalf;
				scSelfMovement.RotateAroundAxis = rotateAroundAxis;
				scSelfMovement.CirclingReset();
			}
		}

		/// <summary>
		/// This will be called to update the camera scripting class.
		/// </summary>
		public void UpdateCameraScripting()
		{
			// If scripting is active, do the following.
			if (scriptingActive)
			{
				// This is a check to see if the scripting type is equal to a certain value. This is almost like a switch statement,
				// however, a switch statement cannot take in a property as a parameter. Or at least it isn't recognisable. The
				// steps in these check blocks are very much the same, however, they each have their own reset the active state
				// of that class, this is to make sure that scripting is complete, before going to the next type in the list.
				if (currentScriptingStructure.currentScriptingType == SelfCameraMovementTypes.Moveout)
				{
					if (!scSelfMovement.MoveOutActive)
					{
						currentScriptingStructure.active = false;
						currentIndex++; // Move to the next index in the scripting list.
					}
				}

				if (currentScriptingStructure.currentScriptingType == SelfCameraMovementTypes.MoveInPath)
				{
					if (!scSelfMovement.MoveInPathActive)
					{
						currentScriptingStructure.active = false;
						currentIndex++; // Move to the next index in the scripting list.
					}
				}

				if (currentScriptingStructure.currentScriptingType == SelfCameraMovementTypes.Oscillating)
				{
					if (!scSelfMovement.OscillatingOn)
					{
						currentScriptingStructure.active = false;
						currentIndex++; // Move to the next index in the scripting list.
					}
				}

				if (currentScriptingStructure.currentScriptingType == SelfCameraMovementTypes.Circling)
				{
					if (!scSelfMovement.CirclingOn)
					{
						currentScriptingStructure.active = false;
						currentIndex++; // Move to the next index in the scripting list.
					}
				}
					
				if (currentIndex < scriptingTypes.Length) // Check if the scripting type index is higher than the amount of indeces in the scripting list.
				{
					// If the current structure is no longer active, set up the next structure in the scripting list.
					if (!currentScriptingStructure.active)
					{
						currentScriptingStructure.currentScriptingType = scriptingTypes[currentIndex]; // Select the next type in the list.
						scSelfMovement.CameraSelfMovementType = currentScriptingStructure.currentScriptingType; // Set the self movement type to that.
						ChangeScriptingType(); // Run the change scripting type function.
						currentScriptingStructure.active = true; // Set the current structure to active.
					}
				}
				else
				{
					scriptingActive = false; // If the scripting type index is equal to or greater than the amount of indeces, 
					// then the camera scripting is no longer needed to be applied. This sets that.
				}
			}
		}

		#region IDisposable
		// The code to implement required by the IDisposable interface.
		/// <summary>
		/// Disposes of resources when they are no longer being used.
		/// Here to stop a memory leak.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);

			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Makes sure that this class has been appropriately disposed of.
		/// </summary>
		/// <param name="disposing">Whether unused resources are being disposed or not.</param>
		protected virtual void Dispose(bool disposing)
		{
			lock (this)
			{
				if (disposing)
				{
					// Clean managed Resources
					scriptingTypes = null;
					moveInPathPositions = null;
				}
			}
		}
		#endregion
	}
}
