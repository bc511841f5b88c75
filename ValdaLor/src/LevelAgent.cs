/*
 * Runs a level's screen flow as a state machine over a title screen (screen 0), gameplay (screen
 * 1), a finished screen (screen 2) and a retry screen (screen 3). Each Update first updates one
 * Agent per GameObject found on the gameplay screen, then walks the state blocks in order. A state
 * set by an earlier block can therefore act in the same call. While Ready, the score is
 * snapshotted; on a retry, the score, lives and HUD time are restored. Pausing hides the screen
 * being shown and freezes Update until ResetPauseConditions is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace ValdaLor
{
    public class LevelAgent : IDisposable
    {
        #region members
        public Level level;
        GameScreen pauseScreen;
        internal List<Agent> agents;
        Vector3 outPosition;
        /// <summary>
        /// While true, Update does nothing. SetPauseConditions sets it and ResetPauseConditions
        /// clears it.
        /// </summary>
        public bool levelPauseFlag;
        public LevelAgentStates currentAgentState;
        int levelStartScore;
        internal int levelPauseTime;
        /// <summary>
        /// Guards initialization so it runs once per entry into StartScreen, and so the level is
        /// disposed only once when play ends.
        /// </summary>
        bool isInitialized;
        /// <summary>
        /// When set, the next StartScreen update disposes the level and initializes it again.
        /// </summary>
        public bool isPaused;

        int agentsCount;
        int gsListCount;

        /// <summary>
        /// Requires level.gsList to hold at least two screens and the level indexer to cover
        /// screens 0 to 3. The agent starts Inactive with all four screens hidden, and StartScreen
        /// must be set from outside to begin.
        /// </summary>
        public LevelAgent(Level level)
        {
            this.level = level;
            outPosition = level.OutPosition;
            agents = new List<Agent>();
            SetAllAgents();
            currentAgentState = LevelAgentStates.Inactive;
            SetInactiveConditions();
        }

        /// <summary>
        /// Each GameObject on screen 1 gets an Agent, and other component types are skipped.
        /// outPosition is passed by reference to each Agent constructor. Calling this method again
        /// appends a second Agent for each object.
        /// </summary>
        public void SetAllAgents()
        {
            for (int count = level.gsList[1].components.Count, i = 0; i < count; i++)
            {
                GameObject gameObject = level.gsList[1].components[i] as GameObject;
                if (gameObject != null)
                {
                    agents.Add(new Agent(gameObject, ref outPosition));
                }
            }
        }

        public void SetCurrentState(LevelAgentStates agentState)
        {
            currentAgentState = agentState;
        }

        void SetReadyConditions()
        {
            level.SetScreenActive(1);
        }

        public void GetLevelRestartConditions()
        {
            // Called on every update while Ready, so a retry returns to the score from the last
            // Ready update before play moved on.
            levelStartScore = (int)GlobalVariablePool.GetValue("score");
        }

        public void SetLevelRestartConditions()
        {
            GlobalVariablePool.SetValue("score", levelStartScore);
            level.Lives = level.LevelStartLives;
            if (level.HUDEnabled)
                level.HUD.Seconds = level.LevelStartTime;
        }

        public void SetInactiveConditions()
        {
            level[0].Visible = false;
            level[1].Visible = false;
            level[2].Visible = false;
            level[3].Visible = false;
        }

        /// <summary>
        /// Only screens 0 to 2 are checked. If more than one is visible, the last one found is the
        /// one that ResetPauseConditions shows again.
        /// </summary>
        public void SetPauseConditions()
        {
            for (int i = 0; i < 3; i++)
            {
                if (level[i].Visible)
                {
                    pauseScreen = level[i];
                    level[i].Visible = false;
                }
            }

             levelPauseFlag = true;
        }

        /// <summary>
        /// If no screen was visible when the level was paused, only the flag is cleared.
        /// </summary>
        public void ResetPauseConditions()
        {
                if (pauseScreen != null)
                {
                    if (!pauseScreen.Visible)
                    {
                        pauseScreen.Visible = true;
                    }
                }
                levelPauseFlag = false;
        }

        /// <summary>
        /// This method controls the level game play and screen progression flow.
        /// </summary>
        public void Update()
        {
            if (!levelPauseFlag)
            {
                agentsCount = agents.Count;
                for (int a = 0; a < agentsCount; a++)
                {
                    agents[a].Update();
                    // if the object is deactivated then agent state is set as inactive so this object does not get checked in agent.CheckInObjectActiveStates
                    if (!agents[a].sceneObject.Visible)
                        agents[a].currentAgentState = Agent.AgentStates.Inactive;
                }

                if (currentAgentState == LevelAgentStates.StartScreen)
                {
                    // The title screen stays active until IsActiveWithDrawingScreen(0) turns
                    // false. The state then moves to Ready, and the Ready blocks below run in the
                    // same update.
                    if (level.IsActiveWithDrawingScreen(0)) // for level title screen
                    {
                        level.SetScreenActive(0);
                    }
                    else
                    {
                        currentAgentState = LevelAgentStates.Ready;
                    }

                    if (isPaused)
                    {
                        isInitialized = false;
                        level.Dispose();
                        isPaused = false;
                    }

                    if (!isInitialized)
                    {
                        isInitialized = true;
                        level.Initialized = true;

                            if (level.HUDEnabled)
                            {
                                level.HUD.UpdateHUDTime(level.LevelStartTime);
                            }
                    }
                }

                if (currentAgentState == LevelAgentStates.Ready)
                {
                    // Any agent reporting Updated moves the level to Updated, which also ends the
                    // score snapshots.
                    GetLevelRestartConditions();
                    agentsCount = agents.Count;
                    for (int i = 0; i < agentsCount; i++)
                    {
                        if (agents[i].currentAgentState == Agent.AgentStates.Updated)
                        {
                            SetCurrentState(LevelAgentStates.Updated);
                        }
                    }
                }

                if (currentAgentState == LevelAgentStates.Inactive)
                {
                    gsListCount = level.gsList.Count;
                    for (int a = 0; a < gsListCount; a++)
                    {
                        if (level.gsList[a].Visible)
                        {
                            SetInactiveConditions();
                        }
                    }
                }

                if (currentAgentState == LevelAgentStates.Ready)
                {
                    if (!level[1].Visible) // to ensure that the gameplay screen is drawn first before starting gameplay.
                    {
                        // Clears LevelIncomplete and shows every agent's object before play
                        // begins.
                        level.LevelIncomplete = false;
                        SetReadyConditions();
                        agentsCount = agents.Count;
                        for (int i = 0; i < agentsCount; i++)
                        {
                            agents[i].sceneObject.Visible = true;
                        }
                    }
                }
               
                if (currentAgentState == LevelAgentStates.Ready || currentAgentState == LevelAgentStates.Updated)
                {
                    // Both checks run, so when the threshold is reached and the level is
                    // incomplete at the same time, LevelIncomplete wins.
                    if (level.LevelThresholdReached)
                    {
                        SetCurrentState(LevelAgentStates.Finished);
                    }
                    if (level.LevelIncomplete)
                    {
                        SetCurrentState(LevelAgentStates.LevelIncomplete);
                    }
                }

                if (currentAgentState == LevelAgentStates.Finished) //to show "Finished" screen.
                {
                    currentAgentState = LevelAgentStates.EndScreen;
                }

                if (currentAgentState == LevelAgentStates.EndScreen) // dispose levels and scene objects
                {
                    // The isInitialized guard disposes the level only once, however long the
                    // finished screen stays up.
                    if (isInitialized)
                    {
                        level.Dispose();
                        isInitialized = false;
                    }

                    if (level.IsActiveWithDrawingScreen(2))
                    {
                        level.SetScreenActive(2);
                    }
                    else
                    {
                        currentAgentState = LevelAgentStates.LevelOver;
                    }
                }

                // Only keeps every screen hidden, and no block in this class leaves this state.
                if (currentAgentState == LevelAgentStates.LevelOver)
                {
                    gsListCount = level.gsList.Count;
                    for (int a = 0; a < gsListCount; a++)
                    {
                        if (level.gsList[a].Visible)
                        {
                            SetInactiveConditions();
                        }
                    }
                }

                if (currentAgentState == LevelAgentStates.LevelIncomplete)
                {
                    if (isInitialized)
                    {
                        level.Dispose();
                        isInitialized = false;
                    }

                    // While the retry screen draws, any other visible screens are hidden first.
                    // When it stops drawing, the flow returns to StartScreen, which initializes
                    // the level again.
                    if (level.IsActiveWithDrawingScreen(3))
                    {
                        gsListCount = level.gsList.Count;
                        for (int a = 0; a < gsListCount; a++)
                        {
                            if (level.gsList[a].Visible)
                            {
                                SetInactiveConditions();
                            }
                        }
                        level.SetScreenActive(3);
                    }
                    else
                    {
                        currentAgentState = LevelAgentStates.StartScreen;
                    }

                    // Runs on every LevelIncomplete update, restoring the snapshot score, the
                    // starting lives and, when a HUD is enabled, the starting seconds.
                    SetLevelRestartConditions();
                }
            }
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing the agent disposes its level as well.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (disposing)
                {
                    level.Dispose();
                }
            }
        }

        #endregion
    }
}
