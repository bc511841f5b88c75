/*
 * Draws each frame. Until the splash screen finishes only the base components draw, and an
 * inactive window is just cleared to dark slate gray. Otherwise it sets the building alarm lights,
 * renders the 3D scene and particles in the play states, then draws all 2D content in one deferred
 * SpriteBatch pass. That pass covers the intro video, loading screen, menus, zombie markers, HUD,
 * and the full-screen page that matches gameState. The shared fields rect, pos, pricePos, tabPos,
 * awardXpos and awardYpos are reused across sections, and some are reset at the end of a section
 * so the next frame starts from the same place. Draw also advances animation values such as
 * indiCationScaleUp, RotationAngle, roundPos, settingXpos and the blink colours, so those
 * animations run at one step per frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;


using SynapseGaming.LightingSystem.Core;
using ValdaLor;
using LevelManager = ValdaLor.LevelManager;
using LevelManagerState = ValdaLor.LevelManagerState;
using Component = ValdaLor.Component;
using SynapseGaming.LightingSystem.Rendering;

using DPSF;

using AnimationCollection = SynapseGaming.LightingSystem.Animation.AnimationCollection;
    
namespace CityCondemend
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game

           
    {
   
    #region Draw phase
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // base.Draw still runs while the splash is shown so the splash component can draw, and
            // the early return skips everything else.
            if (!(SplashScreenGameComponent.DisplayComplete))
            {
                base.Draw(gameTime);
                return;
            }
            // Pausing game and screen to dark slate gray
            if (!this.IsActive)
            {

                // An inactive window only gets cleared and the base components drawn, so no scene
                // or HUD appears while the game is out of focus.
                Engine.GraphicsDevice.Clear(Color.DarkSlateGray);
                base.Draw(gameTime);
                return;
            }

            // Lighting is only updated while at least one of the four buildings has a zombie in
            // it.
            if (SmallBuilding1.noOfZombiesPresent > 0 || LargeBuilding1.noOfZombiesPresent > 0 || RoundBuilding1.noOfZombiesPresent > 0 || RoundBuilding2.noOfZombiesPresent > 0)
            {
                UpdateLighting();
            }
            // Lights 0 to 3 of light group 1 belong to SmallBuilding1, LargeBuilding1,
            // RoundBuilding1 and RoundBuilding2, in that order. A building with zombies blinks its
            // light, and an empty one turns it off.
            if (SmallBuilding1.noOfZombiesPresent > 0)
                DisplayBlinkEffect(0);
            else
                scene.LightGroups[1].Lights[0].Enabled = false;

            if (LargeBuilding1.noOfZombiesPresent > 0)
                DisplayBlinkEffect(1);
            else
                scene.LightGroups[1].Lights[1].Enabled = false;

            if (RoundBuilding1.noOfZombiesPresent > 0)
                DisplayBlinkEffect(2);
            else
                scene.LightGroups[1].Lights[2].Enabled = false;

            if (RoundBuilding2.noOfZombiesPresent > 0)
                DisplayBlinkEffect(3);
            else
                scene.LightGroups[1].Lights[3].Enabled = false;


            // The 3D scene renders only when level1[1] is visible, the engine is running and
            // gameState is Run, EndTransitionScreen, MissionStartScreen or DisplayRoundData. The
            // HUD below uses the same condition.
            if (level1[1].Visible == true && Engine.StateOfGame == StateOfGame.Run && (gameState == GamePlayState.Run ||
                gameState==GamePlayState.EndTransitionScreen|| gameState==GamePlayState.MissionStartScreen ||
                gameState==GamePlayState.DisplayRoundData))
            {
                
                // begin scene effects
                sceneState.BeginFrameRendering(camera.ViewMatrix, camera.ProjectionMatrix, gameTime, environment, frameBuffers, true);

                // The scene interface begins its frame with the scene state that was begun just
                // before it.
                sceneInterface.BeginFrameRendering(sceneState);

                // show the scene
                sceneInterface.RenderManager.Render();

                // The skybox is drawn after the main scene render, inside the same frame.
                skyBox.Draw();

                // Each particle system gets the current view and projection before drawing. The
                // systems that are null-checked are skipped when absent.
                if (Player.sniperGun.flashParticles != null)
                {
                    Player.sniperGun.flashParticles.SetCamera(camera.ViewMatrix, camera.ProjectionMatrix);
                    Player.sniperGun.flashParticles.Draw();
                }

                if (GameScene.hitParticle != null)
                {
                    GameScene.hitParticle.SetCamera(camera.ViewMatrix, camera.ProjectionMatrix);
                    GameScene.hitParticle.Draw();
                }

                if (GameScene.hitDustParticle != null)
                {
                    GameScene.hitDustParticle.SetCamera(camera.ViewMatrix, camera.ProjectionMatrix);
                    GameScene.hitDustParticle.Draw();
                }

                // The DPSF blood systems take an identity world matrix, so their particle
                // positions are used as world coordinates.
                GameScene.bloodParticleSystemTemplate.SetWorldViewProjectionMatrices(Matrix.Identity, camera.ViewMatrix, camera.ProjectionMatrix);
                GameScene.bloodParticleSystemTemplate.Draw();

                GameScene.blood1ParticleSystem.SetWorldViewProjectionMatrices(Matrix.Identity, camera.ViewMatrix, camera.ProjectionMatrix);
                GameScene.blood1ParticleSystem.Draw();

                // Frames end in the reverse order they began: the scene interface first, then the
                // scene state.
                sceneInterface.EndFrameRendering();

                sceneState.EndFrameRendering();
            }

            //For intro only
            Engine.SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            // The intro video frame is stretched over rectangle only while the video player is
            // playing.
            if (gameState == GamePlayState.FlashScreen)
            {
                if (videoPlayer.State == MediaState.Playing)
                    Engine.SpriteBatch.Draw(videoPlayer.GetTexture(), rectangle, Color.White);
            }

            #region Thread loading process

            // While threadFlag is set, a loading page draws with a spinning icon. RotationAngle
            // grows by 5 per frame and is scaled by 0.01, so the icon turns 0.05 radians per frame
            // about point (128, 128) of the texture, shown at 0.3 scale.
            if (threadFlag)
            {
                Engine.SpriteBatch.Draw(backGroundTexture, rectangle, Color.White);
                Engine.SpriteBatch.DrawString(menuFont, threadMessage, loadingTextPos, Color.White);
                Engine.SpriteBatch.Draw(loadingTex, new Vector2(725, 340), null, Color.WhiteSmoke,
                    RotationAngle * 0.01f, new Vector2(128, 128), 0.3f, SpriteEffects.None, 0f);
                RotationAngle += 5f;


            }
            #endregion


            // Menus draw only when nothing is loading, the level manager is in its menu state, and
            // gameState is Menu, Run or StartScreen.
            if (threadFlag == false && ((gameState == GamePlayState.Menu || gameState == GamePlayState.Run ||
                gameState == GamePlayState.StartScreen) && (levelManager.levelManagerState == LevelManagerState.MenuState)))
            {

                levelManager.MenuSystem.Draw();

                // Displaying Menu up/down indication
                if (levelManager.MenuSystem.ActiveScreen == levelManager.MenuSystem.MenuScreens[11])
                {
                    // On menu screen 11 the up and down arrows pulse, growing 0.001 per frame from
                    // 1 to 1.1 and then snapping back, a cycle of about 100 frames. The HUD uses
                    // the same field with a different range.
                    indiCationScaleUp += 0.001f;
                    if (indiCationScaleUp >= 1.1f)
                    {
                        indiCationScaleUp = 1f;
                    }
                    Engine.SpriteBatch.Draw(menuUpTexture, new Vector2(Engine.SafeArea.Center.X - 75, Engine.SafeArea.Top + 25), null, Color.White, 0f,
                        Vector2.Zero, indiCationScaleUp, SpriteEffects.None, 0f);
                    Engine.SpriteBatch.Draw(menuDownTexture, new Vector2(Engine.SafeArea.Center.X - 75, Engine.SafeArea.Bottom - 200), null, Color.White, 0f,
                        Vector2.Zero, indiCationScaleUp, SpriteEffects.None, 0f);
                }
            }

            if (ValdaLor.LevelManager.confirmExit == true)
            {
                // While the exit confirmation flag is set, the level manager draws its own content
                // on top of the menu.
                levelManager.Draw();
            }


            // For trial version
            if (Guide.IsTrialMode == true && levelManager.MenuSystem.ActiveScreen == levelManager.MenuSystem.MenuScreens[0] &&
                gameState == GamePlayState.Menu && levelManager.MenuSystem.ActiveScreen.windowState == WindowState.Active)
            {

                // The trial message shows only on the active main menu screen (screen 0) in trial
                // mode.
                Engine.SpriteBatch.DrawString(menuFont, trailModeMsg, new Vector2(200, 575), Color.YellowGreen);
            }

           if (Guide.IsTrialMode == true && levelManager.MenuSystem.ActiveScreen == levelManager.MenuSystem.MenuScreens[11] &&
                gameState == GamePlayState.Menu && levelManager.MenuSystem.ActiveScreen.windowState == WindowState.Active)
            {
            
           // On mode-select screen 11 a second trial message is drawn only when it has been set.
           if(trailModeMsg1 != null)
               Engine.SpriteBatch.DrawString(menuFont, trailModeMsg1, new Vector2(200, 500), Color.YellowGreen);
            }


            //---
            //simple models-------------------Draw
            foreach (Zombie z in GameScene.zombies)
            {
                // Hidden zombies are skipped entirely, including their head-shot drawing.
                if (z.Body.AnimationSceneObject.Visibility == ObjectVisibility.None)
                {
                    continue;
                }
                z.DrawHeadShot();
                // Zombie scope enabled
                if (Player.IsScopeActive == true && !z.isDead)
                {
                    // With the zombie scope active, each living zombie gets a dark red spot
                    // projected to the screen 6 units above its position, at 0.35 scale.
                    Engine.SpriteBatch.Draw(GameScene.zombieSpot, ValdaLorUtilities.Convert3DTo2D(z.Body.position + new Vector3(0, 6, 0)),
                        null, Color.DarkRed, 0f, Vector2.Zero, 0.35f, SpriteEffects.None, 0f);
                }
            }

            foreach (Zombie z in GameScene.fastZombies)
            {
                if (z.Body.AnimationSceneObject.Visibility == ObjectVisibility.None)
                {
                    continue;
                }
                z.DrawHeadShot();
                // Zombie scope enabled
                if (Player.IsScopeActive == true && !z.isDead)
                {
                    Engine.SpriteBatch.Draw(GameScene.zombieSpot, ValdaLorUtilities.Convert3DTo2D(z.Body.position + new Vector3(0, 6, 0)),
                        null, Color.DarkRed, 0f, Vector2.Zero, 0.35f, SpriteEffects.None, 0f);
                }
            }

            //-----------------

            if (Player.IsScopeActive == true)
            {
                // The glitch effect is switched on exactly while the scope is active and is set
                // again every frame.
                glitch.IsActive = true;

            }
            else
            {
                glitch.IsActive = false;
            }

            // HUD Section

            if (level1[1].Visible == true && Engine.StateOfGame == StateOfGame.Run
                && (gameState == GamePlayState.Run || gameState == GamePlayState.EndTransitionScreen ||
                gameState == GamePlayState.MissionStartScreen
                || gameState == GamePlayState.DisplayRoundData))
            {

                // The HUD pulse grows 0.01 per frame from 0.5 up to 1.2 and then restarts at 0.5,
                // about 70 frames per cycle.
                indiCationScaleUp += 0.01f;
                if (indiCationScaleUp >= 1.2f)
                {
                    indiCationScaleUp = 0.5f;
                }

                // In Deliverance each building maps to one target: SmallBuilding1 to
                // roofTargets[1], LargeBuilding1 to [3], RoundBuilding1 to [4], RoundBuilding2 to
                // [5], and the two ground targets to [0] and [2]. A target's health bar shows
                // while its building or ground spot has zombies or a bat is attacking it.
                if (GameScene.gameMode == GameMode.Deliverance)
                {

                    //health Bar

                    //if Mode is Deliverance
                    if (SmallBuilding1.noOfZombiesPresent > 0 || GameScene.roofTargets[1].isBatAttacking == true)
                    {
                        // "Help!" is projected 10 units above the target and pulses with
                        // indiCationScaleUp. Only the health bar, 15 units up, appears when no
                        // zombie is attacking.
                        if (GameScene.roofTargets[1].isZombieAttacking == true)
                        {
                            Engine.SpriteBatch.DrawString(menuFont, "Help!", ValdaLorUtilities.Convert3DTo2D(GameScene.roofTargets[1].targetBody.body.Position +new Vector3(0,10,0)), Color.Red, 0f,
                                                    new Vector2(1, 1), indiCationScaleUp, SpriteEffects.None, 0);
                        }
                        GameScene.roofTargets[1].healthTexPosition = ValdaLorUtilities.Convert3DTo2D(GameScene.roofTargets[1].targetBody.body.Position +
                             new Vector3(0,15,0));
                        GameScene.roofTargets[1].DrawHealth();
                    }
                    if (LargeBuilding1.noOfZombiesPresent > 0 || GameScene.roofTargets[3].isBatAttacking == true)
                    {
                        if (GameScene.roofTargets[3].isZombieAttacking == true)
                        {
                            Engine.SpriteBatch.DrawString(menuFont, "Help!", ValdaLorUtilities.Convert3DTo2D(GameScene.roofTargets[3].targetBody.body.Position + new Vector3(0, 10, 0)), Color.Red, 0f,
                                                    new Vector2(1, 1), indiCationScaleUp, SpriteEffects.None, 0);
                        }
                        GameScene.roofTargets[3].healthTexPosition = ValdaLorUtilities.Convert3DTo2D(GameScene.roofTargets[3].targetBody.body.Position
                            + new Vector3(0, 15, 0));
                        GameScene.roofTargets[3].DrawHealth();
                    }

                    if (RoundBuilding1.noOfZombiesPresent > 0 || GameScene.roofTargets[4].isBatAttacking == true)
                    {
                        if (GameScene.roofTargets[4].isZombieAttacking == true)
                        {
                            Engine.SpriteBatch.DrawString(menuFont, "Help!", ValdaLorUtilities.Convert3DTo2D(GameScene.roofTargets[4].targetBody.body.Position + new Vector3(0, 10, 0)), Color.Red, 0f,
                                                    new Vector2(1, 1), indiCationScaleUp, SpriteEffects.None, 0);
                        }
                        GameScene.roofTargets[4].healthTexPosition = ValdaLorUtilities.Convert3DTo2D(GameScene.roofTargets[4].targetBody.body.Position
                            + new Vector3(0, 15, 0));
                        GameScene.roofTargets[4].DrawHealth();
                    }

                    if (RoundBuilding2.noOfZombiesPresent > 0 || GameScene.roofTargets[5].isBatAttacking == true)
                    {
                        if (GameScene.roofTargets[5].isZombieAttacking == true)
                        {
                            Engine.SpriteBatch.DrawString(menuFont, "Help!", ValdaLorUtilities.Convert3DTo2D(GameScene.roofTargets[5].targetBody.body.Position + new Vector3(0, 10, 0)), Color.Red, 0f,
                                                    new Vector2(1, 1), indiCationScaleUp, SpriteEffects.None, 0);
                        }
                        GameScene.roofTargets[5].healthTexPosition = ValdaLorUtilities.Convert3DTo2D(GameScene.roofTargets[5].targetBody.body.Position
                            + new Vector3(0, 15, 0));
                        GameScene.roofTargets[5].DrawHealth();

                    }

                    if (GameScene.groundTarget1NoOfZombies > 0 || GameScene.roofTargets[0].isBatAttacking == true)
                    {
                        if (GameScene.roofTargets[0].isZombieAttacking == true)
                        {
                            Engine.SpriteBatch.DrawString(menuFont, "Help!", ValdaLorUtilities.Convert3DTo2D(GameScene.roofTargets[0].targetBody.body.Position + new Vector3(0, 10, 0)), Color.Red, 0f,
                                                   new Vector2(1, 1), indiCationScaleUp, SpriteEffects.None, 0);
                        }
                        GameScene.roofTargets[0].healthTexPosition = ValdaLorUtilities.Convert3DTo2D(GameScene.roofTargets[0].targetBody.body.Position
                            + new Vector3(0, 15, 0));
                        GameScene.roofTargets[0].DrawHealth();

                    }

                    if (GameScene.groundTarget2NoOfZombies > 0 || GameScene.roofTargets[2].isBatAttacking == true)
                    {
                        if (GameScene.roofTargets[2].isZombieAttacking == true)
                        {
                            Engine.SpriteBatch.DrawString(menuFont, "Help!", ValdaLorUtilities.Convert3DTo2D(GameScene.roofTargets[2].targetBody.body.Position + new Vector3(0, 10, 0)), Color.Red, 0f,
                                                    new Vector2(1, 1), indiCationScaleUp, SpriteEffects.None, 0);
                        }
                        GameScene.roofTargets[2].healthTexPosition = ValdaLorUtilities.Convert3DTo2D(GameScene.roofTargets[2].targetBody.body.Position
                            + new Vector3(0, 15, 0));
                        GameScene.roofTargets[2].DrawHealth();
                    }

                }
                else //if mode is mission
                {

                    // In the other modes each occupied building instead gets a pulsing marker at
                    // its entry in lstIndicationPos, indices 0 to 3 in the same building order as
                    // the lights.
                    if (SmallBuilding1.noOfZombiesPresent > 0)
                    {
                        Engine.SpriteBatch.Draw(indicationTexture, ValdaLorUtilities.Convert3DTo2D(lstIndicationPos[0]), null, Color.White, 0f,
                            new Vector2(1, 1), indiCationScaleUp, SpriteEffects.None, 0);
                    }
                    if (LargeBuilding1.noOfZombiesPresent > 0)
                    {
                        Engine.SpriteBatch.Draw(indicationTexture, ValdaLorUtilities.Convert3DTo2D(lstIndicationPos[1]), null, Color.White, 0f,
                           new Vector2(1, 1), indiCationScaleUp, SpriteEffects.None, 0);

                      
                    }
                    if (RoundBuilding1.noOfZombiesPresent > 0)
                    {
                        Engine.SpriteBatch.Draw(indicationTexture, ValdaLorUtilities.Convert3DTo2D(lstIndicationPos[2]), null, Color.White, 0f,
                            new Vector2(1, 1), indiCationScaleUp, SpriteEffects.None, 0);

                    }
                    if (RoundBuilding2.noOfZombiesPresent > 0)
                    {
                        Engine.SpriteBatch.Draw(indicationTexture, ValdaLorUtilities.Convert3DTo2D(lstIndicationPos[3]), null, Color.White, 0f,
                            new Vector2(1, 1), indiCationScaleUp, SpriteEffects.None, 0);
                    }
                }

                // When zoomed, the scope texture covers the whole screen before the scope charge
                // and the prompts are drawn over it.
                if (Player.sniperGun.Zoomed)//for scope
                {
                    Engine.SpriteBatch.Draw(Player.sniperGun.ScopeTexture, rectangle, Color.White);
                    Player.DrawScopeCharge();
                    if (Player.allowBreathHold == true && GameScene.EnableBreathing == true)
                    {
                        // rect is shared, so all four of its fields are set before each button
                        // icon. The prompt text leaves a gap where the icon sits.
                        rect.X = 575;
                        rect.Y = 165;
                        rect.Width = 40;
                        rect.Height = 40;
                        Engine.SpriteBatch.Draw(buttonTexture_LT_Thumbstick, rect, Color.White);
                        Engine.SpriteBatch.DrawString(menuFont, "Press          to hold breath ", new Vector2(500, 175), Color.YellowGreen, 0f,
                            new Vector2(1, 1), 0.6f, SpriteEffects.None, 0);
                    }
                    // The zombie scope hint shows only after the scope has been bought and until
                    // GameScene.ZombieScopeShown is set.
                    if (GameScene.ZombieScopeShown == false && Player.hasScope == true)
                    {
                        rect.X = 50;
                        rect.Y = 275;
                        rect.Width = 30;
                        rect.Height = 60;
                        Engine.SpriteBatch.Draw(buttonTexture_LT_Trigger, rect, Color.White);
                        Engine.SpriteBatch.DrawString(menuFont, "to use Zombie Scope.", new Vector2(100, 300), Color.YellowGreen, 0f,
                         new Vector2(1, 1), 0.6f, SpriteEffects.None, 0);

                    }
                    if (IsBatAttacking == true && gameState == GamePlayState.Run)
                    {
                        // batColor flips between white and red on every frame while a bat is
                        // close, so the warning icon blinks at half the frame rate.
                        if (batColor == Color.White)
                        {
                            batColor = Color.Red;
                        }
                        else
                        {
                            batColor = Color.White;
                        }
                        Engine.SpriteBatch.Draw(blink_BatTex, new Vector2(Engine.SafeArea.Right - 100, Engine.SafeArea.Top + 200), null,
                             batColor, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0);
                    }

                    if (GameScene.zombieAttackingCivilian == true && gameState == GamePlayState.Run)
                    {
                        // The civilian warning blinks the same way, through its own colour field,
                        // and shows "Help!" under its icon.
                        if (iconColor == Color.White)
                        {
                            iconColor = Color.Red;
                        }
                        else
                        {
                            iconColor = Color.White;
                        }
                        Engine.SpriteBatch.Draw(blink_FemaleTex, new Vector2(Engine.SafeArea.Right - 100, Engine.SafeArea.Top + 400), null,
                             iconColor, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0);
                        Engine.SpriteBatch.DrawString(menuFont, "Help!", new Vector2(Engine.SafeArea.Right - 100, Engine.SafeArea.Top + 450), iconColor, 0f,
                             Vector2.Zero, 0.75f, SpriteEffects.None, 0);
                    }
                }

                // The change-weapon hint shows once the player owns more than one weapon and until
                // GameScene.ChangeWeaponControlShown is set.
                if (GameScene.ChangeWeaponControlShown == false && Player.lstAvailableWeapons.Count>1)
                {
                    rect.X = Engine.SafeArea.Center.X -150;
                    rect.Y = Engine.SafeArea.Top + 10;
                    rect.Width = 40;
                    rect.Height = 40;
                    Engine.SpriteBatch.Draw(buttonTexture_DPad, rect, Color.White);
                    Engine.SpriteBatch.DrawString(menuFont, " to Change Weapon.", new Vector2(Engine.SafeArea.Center.X - 100, Engine.SafeArea.Top + 25), Color.YellowGreen, 0f,
                             new Vector2(1, 1), 0.6f, SpriteEffects.None, 0);
                }

                if (GameScene.showAchivementUnlock == true)
                {
                    // The achievement badge rotates and scales about its own centre, using values
                    // kept on GameScene.
                    Engine.SpriteBatch.Draw(achivementTexture, new Vector2(600, 200),
                        null, Color.White, GameScene.achivementTextureRotation, new Vector2(achivementTexture.Width / 2, achivementTexture.Height / 2), GameScene.achivementTextureScale, SpriteEffects.None, 0);
                }

                // Each mode has its own HUD background: ghud_bgTex1 for Mission, ghud_bgTex3 for
                // Deliverance, and ghud_bgTex2 otherwise.
                if (GameScene.gameMode == GameMode.Mission)
                {
                    Engine.SpriteBatch.Draw(ghud_bgTex1, Vector2.Zero, null, Color.White, 0f,
                new Vector2(0, 0), 1f, SpriteEffects.None, 0);
                }
                else if (GameScene.gameMode == GameMode.Deliverance)
                {
                    Engine.SpriteBatch.Draw(ghud_bgTex3, Vector2.Zero, null, Color.White, 0f,
                         new Vector2(0, 0), 1f, SpriteEffects.None, 0);
                }
                else
                {
                    Engine.SpriteBatch.Draw(ghud_bgTex2, Vector2.Zero, null, Color.White, 0f,
                new Vector2(0, 0), 1f, SpriteEffects.None, 0);
                }

                // Kill progress reads as current kills over the target, for example "3/5".
                Engine.SpriteBatch.DrawString(menuFont, GameScene.CurrentKill + "/" +
                                                GameScene.TotalZombieToKill, new Vector2(175, 100), Color.Red);

                //Timing Mode

                if (GameScene.gameMode == GameMode.WeekEndFun)
                {
                    Engine.SpriteBatch.Draw(batHudTexture, new Vector2(100, 150), null, Color.White, 0f,
                new Vector2(0, 0), 0.5f, SpriteEffects.None, 0);
                    // WeekEndFun adds a bat icon and a bat kill count on the next row.
                    Engine.SpriteBatch.DrawString(menuFont, GameScene.CurrentBatKill + "/" +
                                             GameScene.TotalBatToKill, new Vector2(175, 150), Color.Red);
                }
                else if (GameScene.gameMode == GameMode.Mission)
                {
                    // Mission shows the remaining time as the first 8 characters of the TimeSpan
                    // text, so 00:01:45.5000000 appears as "00:01:45".
                    Engine.SpriteBatch.DrawString(timerFont, CurrentTime.ToString().Substring(0, 8), new Vector2(175, 150), Color.Red, 0f, Vector2.Zero, timerScale, SpriteEffects.None, 0);
                }
                //--
                Engine.SpriteBatch.DrawString(menuFont, "" + Player.MoneyLeft, new Vector2(1050, 100), Color.Red);
                // The round number sits 50 pixels below the money total on the right side.
                Engine.SpriteBatch.DrawString(menuFont, "" + GameScene.currentRound, new Vector2(1050, 150), Color.Red);

                Player.DrawHealth();

                //Magazine Shot Left
                Engine.SpriteBatch.DrawString(menuFont, Player.sniperGun.noOfBulletsLeftInBox + "/" +
                                              Player.sniperGun.totalBullets, new Vector2(1000, 650), Color.Red);

                //Prestige details
                Engine.SpriteBatch.Draw(prestige_background, new Vector2(Engine.SafeArea.Left - 25, 550), null, Color.White, 0,
                    Vector2.Zero, 1f, SpriteEffects.None, 0);

                // The three prestige icons sit at the safe-area left edge plus 0, 75 and 150 at y
                // = 582. An enabled option is drawn white with a star, and a disabled one is drawn
                // gray without a star. The star's origin is its centre, so it is centred on the
                // icon's top-left corner.
                if (GameScene.EnableBreathing == true)
                {
                    Engine.SpriteBatch.Draw(prestige_breath, new Vector2(Engine.SafeArea.Left, 582), null, Color.White, 0f,
                Vector2.Zero, 0.75f, SpriteEffects.None, 0);
                    Engine.SpriteBatch.Draw(prestige_Star, new Vector2(Engine.SafeArea.Left, 582), null, Color.White, 0f,
                        new Vector2(prestige_Star.Width / 2, prestige_Star.Height / 2), 0.75f, SpriteEffects.None, 0);
                }
                else
                {
                    Engine.SpriteBatch.Draw(prestige_breath, new Vector2(Engine.SafeArea.Left, 582), null, Color.Gray, 0f,
                Vector2.Zero, 0.75f, SpriteEffects.None, 0);
                }

                if (GameScene.EnableOnlyHeadShotKill == true)
                {
                    Engine.SpriteBatch.Draw(prestige_headshot, new Vector2(Engine.SafeArea.Left + 75, 582), null, Color.White, 0f,
                    Vector2.Zero, 0.75f, SpriteEffects.None, 0);


                    Engine.SpriteBatch.Draw(prestige_Star, new Vector2(Engine.SafeArea.Left + 75, 582), null, Color.White, 0f,
                        new Vector2(prestige_Star.Width / 2, prestige_Star.Height / 2), 0.75f, SpriteEffects.None, 0);
                }
                else
                {
                    Engine.SpriteBatch.Draw(prestige_headshot, new Vector2(Engine.SafeArea.Left + 75, 582), null, Color.Gray, 0f,
             Vector2.Zero, 0.75f, SpriteEffects.None, 0);
                }

                if (GameScene.EnableBatAttack == true)
                {
                    Engine.SpriteBatch.Draw(prestige_bat, new Vector2(Engine.SafeArea.Left + 150, 582), null, Color.White, 0f,
                Vector2.Zero, 0.75f, SpriteEffects.None, 0);


                    Engine.SpriteBatch.Draw(prestige_Star, new Vector2(Engine.SafeArea.Left + 150, 582), null, Color.White, 0f,
                        new Vector2(prestige_Star.Width / 2, prestige_Star.Height / 2), 0.75f, SpriteEffects.None, 0);
                }
                else
                {
                    Engine.SpriteBatch.Draw(prestige_bat, new Vector2(Engine.SafeArea.Left + 150, 582), null, Color.Gray, 0f,
                Vector2.Zero, 0.75f, SpriteEffects.None, 0);
                }

                //Dispaying Time while playing
                if (GameScene.gameMode == GameMode.WeekEndFun)
                {
                    // WeekEndFun shows the running time and the best time, each cut to "hh:mm:ss"
                    // the same way as the mission timer.
                    Engine.SpriteBatch.DrawString(timerFont, "Time: " + GameScene.timer.ToString().Substring(0, 8), new Vector2(Engine.SafeArea.Left - 50, Engine.SafeArea.Top + 140), Color.White);

                    Engine.SpriteBatch.DrawString(timerFont, "Best: " + GameScene.currentBestTime.ToString().Substring(0, 8), new Vector2(Engine.SafeArea.Right - 175, Engine.SafeArea.Top + 140), Color.White);

                }

               
            }


            // Showing End transition screen and Failed screen
if(gameState==GamePlayState.EndTransitionScreen||gameState==GamePlayState.FailScreen){
    // The fail message is centred on the safe area by using half its measured size as the origin,
    // at messageScale.
    if(gameState==GamePlayState.FailScreen){

    Engine.SpriteBatch.DrawString(menuFont, FailMassage, new Vector2(Engine.SafeArea.Center.X, Engine.SafeArea.Center.Y), Color.Red, 0f,
    menuFont.MeasureString(FailMassage) / 2f, messageScale, SpriteEffects.None, 0f);    

    }
             
    // The transition overlay's alpha comes from textureDefthValue. In deferred mode sprites draw
    // in call order, so it covers everything drawn before it on the end transition and fail
    // screens.
    Engine.SpriteBatch.Draw(transitionTexture,
    new Vector2(0, 0), null, new Color(256,256,256,textureDefthValue), 0f,
    Vector2.Zero, 1, SpriteEffects.None, 1);

   
}


// Finish Screen(After finishing a game) & Shop screen

if (gameState == GamePlayState.FinishScreen)
{
    // The finish page shows a full 1280x720 background with the A Continue legend near the bottom.
    // The X and Y legends, with the shop and prestige buttons, are placed relative to the viewport
    // centre.
    Engine.SpriteBatch.Draw(backGroundTexture, new Rectangle(0, 0, 1280,720), Color.White);
    //A button legend
    rect.X = Engine.GraphicsDevice.Viewport.Width / 2 + 75;
    rect.Y = Engine.GraphicsDevice.Viewport.Height - 100;
    rect.Width = 40;
    rect.Height = 40;
    Engine.SpriteBatch.Draw(buttonTexture_A, rect, Color.White);


    pos.X = Engine.GraphicsDevice.Viewport.Width / 2 + 125;
    pos.Y = Engine.GraphicsDevice.Viewport.Height - 95;
    Engine.SpriteBatch.DrawString(menuFont, "CONTINUE", pos, Color.Maroon);

    //X button legend

    rect.X = Engine.GraphicsDevice.Viewport.Width / 2 - 275;
    rect.Y = Engine.GraphicsDevice.Viewport.Height - 400;
    rect.Width = 40;
    rect.Height = 40;
    Engine.SpriteBatch.Draw(buttonTexture_X, rect, Color.White);


    pos.X = Engine.GraphicsDevice.Viewport.Width / 2 - 220;
    pos.Y = Engine.GraphicsDevice.Viewport.Height - 415;
    Engine.SpriteBatch.Draw(shopButtonTex,
    pos, null, Color.White, 0f,
    Vector2.Zero, 1, SpriteEffects.None, 0);

    //Y button legend
    rect.X = Engine.GraphicsDevice.Viewport.Width / 2 - 275;
    rect.Y = Engine.GraphicsDevice.Viewport.Height - 300;
    rect.Width = 40;
    rect.Height = 40;
    Engine.SpriteBatch.Draw(buttonTexture_Y, rect, Color.White);


    pos.X = Engine.GraphicsDevice.Viewport.Width / 2 - 220;
    pos.Y = Engine.GraphicsDevice.Viewport.Height - 315;
    Engine.SpriteBatch.Draw(prestigeButtonTex,
    pos, null, Color.White, 0f,
    Vector2.Zero, 1, SpriteEffects.None, 0);
}

// Shop mode Screen


if (gameState == GamePlayState.WeaponShopScreen)
{
    // The shop page layers its own background over the common one, then adds the A and X legends.
    // The A label changes below, depending on whether the selected item is owned.
    Engine.SpriteBatch.Draw(backGroundTexture, new Rectangle(0, 0, 1280, 720), Color.White);
    
    Engine.SpriteBatch.Draw(shopBackGround, 
    new Rectangle(0, 0, 1280, 720), Color.White);

      
    //A button legend
    rect.X = Engine.GraphicsDevice.Viewport.Width / 2 + 75;
    rect.Y = Engine.GraphicsDevice.Viewport.Height - 100;
    rect.Width = 40;
    rect.Height = 40;
    Engine.SpriteBatch.Draw(buttonTexture_A, rect, Color.White);

    //x button legend
    rect.X = Engine.GraphicsDevice.Viewport.Width / 2 + 340;
    rect.Y = Engine.GraphicsDevice.Viewport.Height - 100;
    rect.Width = 40;
    rect.Height = 40;
    Engine.SpriteBatch.Draw(buttonTexture_X, rect, Color.White);

    pos.X = Engine.GraphicsDevice.Viewport.Width / 2 + 395;
    pos.Y = Engine.GraphicsDevice.Viewport.Height - 95;
    Engine.SpriteBatch.DrawString(menuFont, "DONE", pos, Color.Maroon);

    //Weapon details

    
    for (int i = 0; i < GameScene.lstWeaponItems.Count; i++)
    {
       
            // Each shop item draws its tab at tabPos, and tabPos moves 182 pixels right
            // afterwards. For example, the third tab lands at 171 + 364 = 535. Only the selected
            // tab is drawn white, together with its picture, title and details.
            if (GameScene.lstWeaponItems[i].isSelected)
            {

                Engine.SpriteBatch.Draw(GameScene.lstWeaponItems[i].tabTexture, tabPos,
                null, Color.White);

                Engine.SpriteBatch.Draw(GameScene.lstWeaponItems[i].texture, GameScene.lstWeaponItems[i].pos,
                null, Color.White);

                pricePos.X = 800;
                pricePos.Y = 250;

                Engine.SpriteBatch.DrawString(menuFont, GameScene.lstWeaponItems[i].WeaponTitle, pricePos, Color.Maroon);
               
                // An item not yet bought shows its info text, its price and a BUY label.
                if (GameScene.lstWeaponItems[i].IsBought == false)
                {
                    pricePos.X = 400;
                    pricePos.Y = 400;
                    Engine.SpriteBatch.DrawString(menuFont, GameScene.lstWeaponItems[i].Info, pricePos, Color.ForestGreen);

                    pricePos.X = 650;
                    pricePos.Y = 300;
                    Engine.SpriteBatch.DrawString(menuFont, "Price: $ " + GameScene.lstWeaponItems[i].Price,
                                pricePos, Color.White);

                    pos.X = Engine.GraphicsDevice.Viewport.Width / 2 + 125;
                    pos.Y = Engine.GraphicsDevice.Viewport.Height - 95;
                    Engine.SpriteBatch.DrawString(menuFont, "BUY", pos, Color.Maroon);
                }

                else // weapon is already bought
                {
                    pricePos.X = 560;
                    pricePos.Y = 440;

                    // For an owned item, index 3 shows a battery icon, index 4 shows none, and
                    // every other index shows an ammo icon. All of them show the ammo price.
                    if (i == 3)
                        Engine.SpriteBatch.Draw(batteriesTex, pricePos, null, Color.White, 0f,
                    Vector2.Zero, 0.2f, SpriteEffects.None, 0);
                    else if (i != 4) //Store selection
                        Engine.SpriteBatch.Draw(ammunoTex, pricePos, null, Color.White, 0f,
                    Vector2.Zero, 0.2f, SpriteEffects.None, 0);




                    pricePos.X = 650;
                    Engine.SpriteBatch.DrawString(menuFont, "Price: $ " + GameScene.lstWeaponItems[i].AmunoPrice,
                                pricePos, Color.White);

                    pricePos.X = 650;
                    pricePos.Y = 350;

                    pos.X = Engine.GraphicsDevice.Viewport.Width / 2 + 125;
                    pos.Y = Engine.GraphicsDevice.Viewport.Height - 95;

                    // Index 3 reports scope cells, index 4 reports health, and other indices
                    // report Player.lstWeapons[i].totalBullets. This means shop item indices must
                    // match the player's weapon list.
                    if (i == 3) //Store selection
                    {
                        Engine.SpriteBatch.DrawString(menuFont, "Cells Left: " + Player.ScopeBatteryLeft, pricePos, Color.White);
                        Engine.SpriteBatch.DrawString(menuFont, "BUY CELLS", pos, Color.Maroon);
                    }
                    else if (i == 4)//Store selection
                    {
                        Engine.SpriteBatch.DrawString(menuFont, "Health Left: " + (int)Player.Health, pricePos, Color.White);
                        Engine.SpriteBatch.DrawString(menuFont, "BUY HEALTH", pos, Color.Maroon);
                    }
                    else
                    {
                        Engine.SpriteBatch.DrawString(menuFont, "Ammuno Left: " + Player.lstWeapons[i].totalBullets, pricePos, Color.White);
                        Engine.SpriteBatch.DrawString(menuFont, "BUY AMMO", pos, Color.Maroon);
                    }
                }
            }
            else
            {
                Engine.SpriteBatch.Draw(GameScene.lstWeaponItems[i].tabTexture, tabPos,
               null, Color.DarkGray);
            }

            // show weapon tab
              
            tabPos.X += 182;


    }

    // tabPos goes back to the first tab's position so the next frame lays the tabs out from the
    // same start.
    tabPos.X = 171;
    tabPos.Y = 132;
    Engine.SpriteBatch.DrawString(menuFont, "Money Left: $ " + Player.MoneyLeft, new Vector2(200, 50), Color.Maroon);
}

// Player Prestige Screen
if (gameState == GamePlayState.SetLevelPrestigeParams)
{
    Engine.SpriteBatch.Draw(backGroundTexture, rectangle, Color.White);

    Engine.SpriteBatch.Draw(prestigeTex, rectangle, Color.White);

    // The prestige options slide in 10 pixels per frame until settingXpos reaches 200.
    if (settingXpos < 200f)
    {
        settingXpos += 10;
    }

    // Rows start at y = 300 and move 50 pixels down for each check box.
    awardYpos = 300;

    for (int i = 0; i < lstPrestigeCheckBox.Count; i++)
    {
        //Draw..Selcted Options..and Non Selected

        if (i == CheckBox.selectedItem)
        {
            // The highlighted row is drawn in maroon with its info text 550 pixels to the right. A
            // locked row shows the lock texture instead of the box.
            if (lstPrestigeCheckBox[i].IsLocked == false)
                Engine.SpriteBatch.Draw(CheckBox.boxTexture, new Vector2(settingXpos, awardYpos), null, Color.Maroon, 0f, Vector2.Zero,
                    0.9f, SpriteEffects.None, 0);
            else
                Engine.SpriteBatch.Draw(lockTex, new Vector2(settingXpos, awardYpos), null, Color.Maroon, 0f, Vector2.Zero,
                    0.9f, SpriteEffects.None, 0);

            Engine.SpriteBatch.DrawString(menuFont, lstPrestigeCheckBox[i].Text,
                  new Vector2(settingXpos + 50, awardYpos), Color.Maroon, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0);

            //draw info


            Engine.SpriteBatch.DrawString(menuFont, lstPrestigeCheckBox[i].Info,
                 new Vector2(settingXpos + 550, awardYpos), Color.YellowGreen, 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 0);

        }
        else
        {
            if (lstPrestigeCheckBox[i].IsLocked == false)
                Engine.SpriteBatch.Draw(CheckBox.boxTexture, new Vector2(settingXpos, awardYpos), null, Color.White, 0f, Vector2.Zero,
                    0.9f, SpriteEffects.None, 0);
            else
                Engine.SpriteBatch.Draw(lockTex, new Vector2(settingXpos, awardYpos), null, Color.White, 0f, Vector2.Zero,
                    0.9f, SpriteEffects.None, 0);
                Engine.SpriteBatch.DrawString(menuFont, lstPrestigeCheckBox[i].Text,
                    new Vector2(settingXpos + 50, awardYpos), Color.White, 0f, Vector2.Zero, 0.9f, SpriteEffects.None, 0);
        }

        //Draw just a flag if checked

        if (lstPrestigeCheckBox[i].IsChecked == true)
        {
            // A checked row gets the tick drawn over its box at half the box's scale.
            Engine.SpriteBatch.Draw(CheckBox.tickTexture, new Vector2(settingXpos, awardYpos), null, Color.White, 0f, Vector2.Zero,
                      0.45f, SpriteEffects.None, 0);
        }

        awardYpos += 50;


    }

    // The Y Select and A Continue legends sit on one line at y = 630, with awardXpos stepped for
    // each part.
    awardXpos = 725;
    awardYpos = 630;

    Engine.SpriteBatch.Draw(buttonTexture_Y, new Vector2(awardXpos, awardYpos), null, Color.White, 0f, Vector2.Zero,
        0.5f, SpriteEffects.None, 0);

    awardXpos = 775;
    Engine.SpriteBatch.DrawString(menuFont, "SELECT", new Vector2(awardXpos, awardYpos), Color.Maroon);

    awardXpos = 925;
    Engine.SpriteBatch.Draw(buttonTexture_A, new Vector2(awardXpos, awardYpos), null, Color.White, 0f, Vector2.Zero,
        0.5f, SpriteEffects.None, 0);

    awardXpos = 975;
    Engine.SpriteBatch.DrawString(menuFont, "CONTINUE", new Vector2(awardXpos, awardYpos), Color.Maroon);


}


// Mission start Screen

if (gameState == GamePlayState.MissionStartScreen)
{
    Engine.SpriteBatch.Draw(backGroundTexture, rectangle, Color.White);
    if (GameScene.gameMode == GameMode.Mission)
    {
        // Mission shows a different briefing on round 1 than on later rounds.
        if (GameScene.currentRound == 1)
        {
            Engine.SpriteBatch.DrawString(menuFont, "              Cleanse the zombie-infected buildings. " + System.Environment.NewLine +
       "Earn bounty and unlock the innovative Zombie-Scope.", new Vector2(150, 250), Color.White, 0f,
                      Vector2.Zero, 1f, SpriteEffects.None, 0f);
        }
        else
        {
            Engine.SpriteBatch.DrawString(menuFont, "Cleanse all the zombie-infected buildings." + System.Environment.NewLine +
        "        Earn bounty for upgrades.", new Vector2(200, 250), Color.White, 0f,
                      Vector2.Zero, 1f, SpriteEffects.None, 0f);
        }
    }
    

    // "ROUND" and the number are drawn at double size, and the banner moves 10 pixels right per
    // frame from the -50 set at game start.
    Engine.SpriteBatch.DrawString(menuFont, "ROUND" + GameScene.currentRound, GameScene.roundPos, Color.Red, 0f,
                     Vector2.Zero, 2f, SpriteEffects.None, 0f);
    GameScene.roundPos.X += 10;

}


////End Screen 

if (gameState == GamePlayState.EndScreen)
{
    // The end page draws the congratulation text and an A Continue legend over the common
    // background.
    Engine.SpriteBatch.Draw(backGroundTexture, rectangle, Color.White);

    Engine.SpriteBatch.DrawString(menuFont, "Congratulations" + System.Environment.NewLine + "You have sucessfully finished the mission",
         new Vector2(350, 250), Color.Red, 0f,
                  Vector2.Zero, 1f, SpriteEffects.None, 0f);

    rect.X = Engine.GraphicsDevice.Viewport.Width / 2 + 75;
    rect.Y = Engine.GraphicsDevice.Viewport.Height - 100;
    rect.Width = 40;
    rect.Height = 40;
    Engine.SpriteBatch.Draw(buttonTexture_A, rect, Color.White);


    pos.X = Engine.GraphicsDevice.Viewport.Width / 2 + 130;
    pos.Y = Engine.GraphicsDevice.Viewport.Height - 95;
    Engine.SpriteBatch.DrawString(menuFont, "CONTINUE", pos, Color.Maroon);
}

// Award Screen

if (gameState == GamePlayState.Award)
{
    Engine.SpriteBatch.Draw(backGroundTexture, rectangle, Color.White);

    // Achievements up to index maxZombieAchivmentsUnlocked draw in white, and later ones draw
    // black-tinted with brown text.
    for (int i = 0; i < GameScene.lstNoOfZombiesAchivments.Count; i++)
    {


        if (i <= Player.maxZombieAchivmentsUnlocked)
        {
            Engine.SpriteBatch.Draw(achivementTexture, new Vector2(awardXpos, awardYpos), null, Color.White, 0, Vector2.Zero, 0.35f, SpriteEffects.None, 0);
            Engine.SpriteBatch.DrawString(menuFont, GameScene.lstNoOfZombiesAchivments[i].ToString(), new Vector2(awardXpos + 10, awardYpos + 50),
                Color.White, 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 0);
        }
        else
        {
            Engine.SpriteBatch.Draw(achivementTexture, new Vector2(awardXpos, awardYpos), null, Color.Black, 0, Vector2.Zero, 0.35f, SpriteEffects.None, 0);
            Engine.SpriteBatch.DrawString(menuFont, GameScene.lstNoOfZombiesAchivments[i].ToString(), new Vector2(awardXpos + 10, awardYpos + 50),
                Color.Brown, 0f, Vector2.Zero, 0.75f, SpriteEffects.None, 0);
        }

        // Badges step 150 pixels right, and the row wraps after every fifth badge. For example,
        // after i = 4 the next badge starts at x = 200, 100 pixels lower.
        awardXpos += 150;
        if (i != 0)
        {
            if ((i + 1) % 5 == 0)
            {
                awardXpos = 200;
                awardYpos += 100;
            }
        }
    }

    // The grid start is reset to (200, 150) after drawing, so the following frames lay out the
    // grid from there.
    awardXpos = 200;
    awardYpos = 150;
    rect.X = Engine.GraphicsDevice.Viewport.Width / 2 + 325;
    rect.Y = Engine.GraphicsDevice.Viewport.Height - 100;
    rect.Width = 40;
    rect.Height = 40;
    Engine.SpriteBatch.Draw(buttonTexture_B, rect, Color.White);


    pos.X = Engine.GraphicsDevice.Viewport.Width / 2 + 380;
    pos.Y = Engine.GraphicsDevice.Viewport.Height - 95;
    Engine.SpriteBatch.DrawString(menuFont, "BACK", pos, Color.Maroon);
}

//Displaying Round Data


            if (showLastMessage == true && gameState==GamePlayState.DisplayRoundData && levelManager.levelManagerState!=LevelManagerState.MenuState)
            {

                // The round summary is drawn centred like the fail message, only in
                // DisplayRoundData with showLastMessage set and outside the menu state.
                Engine.SpriteBatch.DrawString(menuFont,RoundDataDisplay, new Vector2(Engine.SafeArea.Center.X, Engine.SafeArea.Center.Y), Color.White, 0f,
                menuFont.MeasureString(RoundDataDisplay) / 2f, messageScale, SpriteEffects.None, 0f);
            }


            Engine.SpriteBatch.End();
            // Additive blending and disabled depth are set on the device after the sprite batch
            // ends, and they stay in effect for the components drawn by base.Draw.
            GraphicsDevice.BlendState=BlendState.Additive;



            GraphicsDevice.DepthStencilState = DepthStencilState.None;
            base.Draw(gameTime);
        }
    #endregion
    }
}
