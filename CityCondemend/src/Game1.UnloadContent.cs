/*
 * Holds helpers that fill reused BoundingBox, Vector3 and Quaternion fields and return them,
 * content unloading, and the end-of-round message sequence. ShowLastMessages zooms each entry of
 * lstLevelEndData in, holds it and zooms it out, in turn. After the last entry it switches to the
 * end transition screen and advances the round and building counters. It shares
 * GameScene.achivementTime with the achievement animation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using ValdaLor;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;

namespace CityCondemend
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// These are XNA value types, so each caller gets a copy; a later call overwrites the field
        /// but not values returned earlier.
        /// </summary>
        BoundingBox CustomBB(Vector3 min, Vector3 max)
        {
            customBB.Min = min;
            customBB.Max = max;
            return customBB;
        }

        Vector3 CustomVector3(float x, float y, float z)
        {
            customVector3.X = x;
            customVector3.Y = y;
            customVector3.Z = z;
            return customVector3;
        }

        Quaternion CustomQuaternion(float x, float y, float z, float w)
        {
            customQuaternion.X = x;
            customQuaternion.Y = y;
            customQuaternion.Z = z;
            customQuaternion.W = w;
            return customQuaternion;
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
            // High scores are saved only outside trial mode.
            if (!Guide.IsTrialMode)
            {
                levelManager.SaveHighScores();
            }
            // unload scene and objects
            sceneInterface.Unload();
            lightingSystemManager.Unload();
            environment = null;
        }

        private void ShowLastMessages()
        {
            if (closeLastMessage == false)
            {
                // Opening grows the scale by 0.1 per call up to 1.3 and plays the sound on the
                // call that reaches it. The message then stays until the 3-second counter check
                // passes.
                if (messageScale < 1.3f)
                {
                    //show end of round message
                    messageScale += 0.1f;

                    if (messageScale >= 1.3f)
                    {
                        Engine.GameSound.SoundName = "gem_collect_1";
                        Engine.GameSound.PlaySound();
                    }
                }
                else
                {
                    if (GameScene.achivementTime.CheckTimeCounter(3f))
                    {
                        //turn off message zoom
                        closeLastMessage = true;
                        // From 2 the scale shrinks 0.3 per call: 1.7, 1.4, 1.1, 0.8, 0.5, 0.2 and
                        // -0.1, and the next call resets it to 0.
                        messageScale = 2f;
                    }
                }
            }
            else
            {
                if (messageScale > 0)
                {
                    messageScale -= 0.3f;
                }
                else
                {
                    // reset message scale height
                    messageScale = 0f;
                    //  show all end of round messages
                    if (messageNumber < lstLevelEndData.Count - 1)
                    {
                        // Entries after the first start at 0.5 after a 0.5-second pause. The last
                        // index shown is Count - 1.
                        if (GameScene.achivementTime.CheckTimeCounter(0.5f))
                        {
                            messageNumber += 1;
                            //turn on first message
                            messageScale = 0.5f;
                            //Show new message
                            RoundDataDisplay = lstLevelEndData[messageNumber];
                            //close message
                            closeLastMessage = false;
                        }
                    }
                    else
                    {
                        showLastMessage = false;
                        // load next level
                        gameState = GamePlayState.EndTransitionScreen;
                        textureDefthValue = 0f;
                        // The new round value feeds the currentRound - 1 table lookup in
                        // MissionStartConditions.
                        GameScene.currentRound += 1; // increment round

                        // reset survival timer
                        survivalTimer.Reset();

                        // move off screen
                        GameScene.roundPos.X = -50f;

                        // ZombieBuilding steps up once per round and stops at 4.
                        if (GameScene.ZombieBuilding < 4)
                        {
                            GameScene.ZombieBuilding += 1; // increment building
                        }
                    }
                }
            }
        }

    }
}
