using System;
using Microsoft.Xna.Framework;

namespace ValdaLor
{
	/// <summary>
	/// Class that contains information of Aliens and the Player
	/// Information: Position, Visibility, Rotation, etc...
	/// </summary>
	public class Agent : IDisposable
	{
		// Enum for states during game
		internal enum AgentStates { Inactive, Ready, Updated, Dead };
		// Current state of agent
		internal AgentStates currentAgentState;
		internal AgentStates previousAgentState;
		// Instance of GameObject
		internal GameObject sceneObject;

        // Vital conditions needed when the Agent is about to be used by the game
        // Retrieve information before we forget !
		private string name;
		private Vector3 position;
        private Vector3 eulerRotation;
        private Vector3 scale;
        private Vector3 minPosition;
        private Vector3 maxPosition;

        // Vital conditions needed when the Agent is considered Inactive
        // Hide away from the game
		private Vector3 outPosition;
		private Vector3 outMinPosition;
		private Vector3 outMaxPosition;

		// Constructor for Agent instances
        public Agent(GameObject sceneObject, ref Vector3 outPosition)
		{
            this.sceneObject = sceneObject;
			this.outPosition = outPosition;
            // Limited checking for borders if object is out of view
			this.outMinPosition = outPosition + new Vector3(-5, -5, -5);
			this.outMaxPosition = outPosition + new Vector3(5, 5, 5);
			GetReadyConditions();
			currentAgentState=AgentStates.Inactive;
			previousAgentState=AgentStates.Inactive;
			SetInactiveConditions();
		}

		/// <summary>
		/// Function to set current state of an agent
		/// </summary>
		/// <param name="agentState">State is an AgentStates type value </param>
		internal void SetCurrentState(AgentStates agentState)
		{
			previousAgentState = currentAgentState;
			currentAgentState = agentState;
		}

        /// <summary>
        /// Function to retrieve information in SceneObject and sets them in Agent variables
        /// </summary>
        private void GetReadyConditions()
		{
			this.name = sceneObject.Name;
			this.position = sceneObject.Position;
			this.eulerRotation = sceneObject.EulerRotation;
			this.scale = sceneObject.Scale;
			this.minPosition = sceneObject.MinPosition;
			this.maxPosition = sceneObject.MaxPosition;
		}

        /// <summary>
        /// Function to set information from Agent variables to SceneObject
        /// </summary>
		private void SetReadyConditions()
		{
			this.sceneObject.Alive = true;
			this.sceneObject.Name= name;
            this.sceneObject.Position= position;
			this.sceneObject.EulerRotation=eulerRotation;
			this.sceneObject.Scale=scale;
            this.sceneObject.SetBoundaryPoints(minPosition, maxPosition);
			this.sceneObject.Visible = true;
            // Find the movement component that belongs to this object
            foreach (Component component in this.sceneObject.parent.components)
            {
                BasicMovement movement = component as BasicMovement;
                if (movement != null)
                {
                    if (ReferenceEquals(movement.SceneObject, this.sceneObject))
                    {
                        // Setting the object to its default rotation
                        movement.SetDefaultRotation(); 
                        break;
                    }
                }
            }
		}

        /// <summary>
        /// Function to set information from Agent variables to SceneObject when Agent is inactive
        /// </summary>
		private void SetInactiveConditions()
		{
            this.sceneObject.SetBoundaryPoints(outMinPosition, outMaxPosition);
            this.sceneObject.Position = outPosition;
            this.sceneObject.Alive = false;
		}

		/// <summary>
		/// Function to set information from Agent variables to SceneObject when Agent is dead
		/// </summary>
		private void SetDeadConditions()
		{
            this.sceneObject.SetBoundaryPoints(outMinPosition, outMaxPosition);
            this.sceneObject.Position = outPosition;
            this.sceneObject.Alive = false;
		}

		/// <summary>
		/// Function to update the conditions of Agent variables throughout game
		/// Function is to monitor current state and to modify SceneObject if any modification is done on it
		/// </summary>
		public void Update()
		{
            // Inactivate Agent if the gamescreen it's apart of is invisible
            if (!sceneObject.parent.Visible) currentAgentState = AgentStates.Inactive;

            // Set Ready state between Inactive state and update yield
            if (sceneObject.parent.Visible)
                if (sceneObject.Visible && !sceneObject.Alive) currentAgentState = AgentStates.Ready;

            // Switch by current state to know what we fed it at what moment
			if (currentAgentState == AgentStates.Inactive)
			{
				SetInactiveConditions();
			}

            // Statement when ready to receive values from Agent to SceneObject
			// Otherwise stops Agent instance from overriding SceneObject's original values
			if (currentAgentState == AgentStates.Ready)
			{
				if (!sceneObject.Alive)
				{
					SetReadyConditions();
				}
			}

            // Statement if Agent state is Dead
			// Otherwise stops Agent instance from overriding SceneObject's original values
			if (currentAgentState == AgentStates.Dead)
			{
				if (sceneObject.Alive)
				{
					SetDeadConditions();
				}
			}
			
            // Statement to detect if SceneObject has been modified since last update, then turn them to dirty if so
			if (currentAgentState != AgentStates.Inactive && currentAgentState != AgentStates.Dead)
			{
				if (currentAgentState == AgentStates.Ready)
				{
					if (sceneObject.Position != position ||
						sceneObject.EulerRotation != eulerRotation ||
						sceneObject.Scale != scale)
					{
                        previousAgentState = currentAgentState;
                        currentAgentState = AgentStates.Updated;
					}
				}
			}
		}


		#region IDisposable Methods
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
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Structure to keep track of the player profiles and data.
	/// </summary>
	public struct ProfileData
	{
		public System.Collections.Generic.List<string> PlayerName;
		public System.Collections.Generic.List<int> Score;
		public System.Collections.Generic.List<int> Achievement;
		public System.Collections.Generic.List<int> DifficultyLevel;
		public System.Collections.Generic.List<int> Easy;
		public System.Collections.Generic.List<int> Medium;
		public System.Collections.Generic.List<int> Difficult;

		public ProfileData(int count)
		{
			PlayerName = new System.Collections.Generic.List<string>();
			Score = new System.Collections.Generic.List<int>();
			Achievement = new System.Collections.Generic.List<int>();
			DifficultyLevel = new System.Collections.Generic.List<int>();
			Easy = new System.Collections.Generic.List<int>();
			Medium = new System.Collections.Generic.List<int>();
			Difficult = new System.Collections.Generic.List<int>();
		}
	}
}
