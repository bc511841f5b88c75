/*
 * Holds round setup and per-call visual effects, all working on GameScene and Game1 fields.
 * MissionStartConditions raises the kill and time targets by game mode. UpdateLighting swings the
 * shared intensity up and down, and DisplayBlinkEffect pushes that value into one building's
 * light. ShowAchivementUnlocked steps a spinning, zooming badge through an opening phase, a timed
 * hold and a shrinking close.
 */
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using ValdaLor;

namespace CityCondemend
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        private void MissionStartConditions()
        {
            switch (GameScene.gameMode)
            {
                case GameMode.Mission:
                    // Mission and Deliverance add to the existing targets rather than setting
                    // them, so they grow each time this runs.
                    GameScene.TotalZombieToKill += 5;
                    GameScene.TotalMinutes += 2;
                    GameScene.TotalBatToKill += 5;
                    break;
                case GameMode.Deliverance:
                    GameScene.TotalZombieToKill += 10;
                    GameScene.TotalBatToKill += 5;
                    break;
                case GameMode.WeekEndFun:
                    {
              
                        // WeekEndFun reads per-round tables indexed from round 1, so round 3 reads
                        // index 2 when the zombie table has at least three entries. Past the table
                        // it falls back to adding 10 of each. Only the zombie table's length is
                        // checked, so the bat table is expected to be at least as long.
                        if (GameScene.lstNoOfZombiesInWeekEndFun.Count > GameScene.currentRound - 1)
                        {
                            GameScene.TotalZombieToKill = GameScene.lstNoOfZombiesInWeekEndFun[GameScene.currentRound - 1];
                            GameScene.TotalBatToKill = GameScene.lstNoOfBatsInWeekEndFun[GameScene.currentRound - 1];
                        }
                        else
                        {
                            GameScene.TotalZombieToKill += 10;
                            GameScene.TotalBatToKill += 10;
                        }
                    
                    }
                    break;
            }            
        }

        private void UpdateLighting()
        {
            // Moves intensity by 0.05 per call as a triangle wave. The direction flips only on the
            // call after a bound is passed, so intensity can end up just above maxIntensity or
            // just below zero, by less than one step.
            if (!intensityFalling)
            {
                if (intensity < maxIntensity)
                {
                    intensity += 0.05f;
                }
                else
                {
                    intensityFalling = true;
                }
            }
            else
            {
                if (intensity > 0.0f)
                {
                    intensity -= 0.05f;
                }
                else
                {
                    intensityFalling = false;
                }
            }
        }

        private void DisplayBlinkEffect(int buildingNum)
        {
            // A negative number means no building blinks. The same index picks both the light in
            // group 1 and the target building, so those two lists must line up.
            if (buildingNum >= 0)
            {
                scene.LightGroups[1].Lights[buildingNum].Enabled = true;
                scene.LightGroups[1].Lights[buildingNum].Intensity = intensity;

                sceneInterface.ObjectManager.Submit((SceneEntity)lstTargetBuildings[buildingNum].sceneObject);
            }
        }
        
        private void ShowAchivementUnlocked()
        {
            // The opening phase spins the badge toward 6.28 radians, about one turn, and grows it
            // by 0.15 per call up to 1.2. Rotation can overshoot to 6.5 for one call before it is
            // clamped.
            if (!GameScene.closeAchivmentUnlocked)
            {
                if (GameScene.achivementTextureRotation < 6.28f)
                {
                    GameScene.achivementTextureRotation += 0.25f;
                }
                else
                {
                    GameScene.achivementTextureRotation = 6.28f;
                }

                if (GameScene.achivementTextureScale >= 1.2f)
                {
                    if (GameScene.achivementTime.CheckTimeCounter(2.0f))
                    {
                        GameScene.closeAchivmentUnlocked = true;
                        // Jumps to 1.5 so the closing phase shrinks by 0.3 per call from 1.5 to
                        // 1.2, 0.9, 0.6 and 0.3, after which the badge is hidden.
                        GameScene.achivementTextureScale = 1.5f;
                    }
                }
                else
                {
                    GameScene.achivementTextureScale += 0.15f;
                    // The sound plays only on the call that reaches 1.2, because later calls take
                    // the waiting branch.
                    if (GameScene.achivementTextureScale >= 1.2f)
                    {
                    Engine.GameSound.SoundName = "gem_collect_1";
                    Engine.GameSound.PlaySound();
                    }
                }
            }
            else
            {
                if (GameScene.achivementTextureScale >= 0.5f)
                {
                    GameScene.achivementTextureScale -= 0.3f;
                }
                else
                {
                    GameScene.showAchivementUnlock = false;
                }
            }           
        }
    }
}
