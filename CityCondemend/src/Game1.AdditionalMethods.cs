/*
 * Holds gameplay helpers for the partial Game1 class. They choose the active gamepad, pause and
 * resume the game, reset the scene when a game starts or the player returns to the menu, save
 * progress, submit an avatar, and run the bats each frame. Pausing goes through BeginPause and
 * EndPause, which pause or resume music and gamepad vibration and raise flags on gameTimer and
 * survivalTimer. CheckControllerConnected pauses when the pad disconnects, and it ends a pause
 * only if it started that pause itself, tracked in pausedForConnectionLost. GameStartConditions
 * sets TotalZombieToKill, ZombieBuilding and the round counters, and InitializeAssets reads them
 * to decide how many zombies and roof targets to bring in. Most state lives in static fields on
 * GameScene and Player, which the Draw code also reads.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using ValdaLor;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;

using DPSF;
namespace CityCondemend
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Additional Methods
        /// <summary>
        /// Reports true only for a connected pad that has some input this frame: any face,
        /// shoulder, stick-click, Start or Back button, any d-pad direction, a thumbstick away from
        /// zero, or a trigger above zero. Any non-zero stick value counts, so even a small stick
        /// deflection makes the pad active. SelectGamePadDevice relies on this to find the pad the
        /// player is using.
        /// </summary>
        private bool IsControllerActive(GamePadState gamePadState)
        {
            if (gamePadState.IsConnected)
            {
                if (gamePadState.Buttons.A == ButtonState.Pressed ||
                     gamePadState.Buttons.B == ButtonState.Pressed ||
                      gamePadState.Buttons.X == ButtonState.Pressed ||
                       gamePadState.Buttons.Y == ButtonState.Pressed ||
                        gamePadState.Buttons.Start == ButtonState.Pressed ||
                         gamePadState.Buttons.Back == ButtonState.Pressed ||
                          gamePadState.DPad.Down == ButtonState.Pressed ||
                           gamePadState.DPad.Up == ButtonState.Pressed ||
                            gamePadState.DPad.Left == ButtonState.Pressed ||
                             gamePadState.DPad.Right == ButtonState.Pressed ||
                              gamePadState.ThumbSticks.Left != Vector2.Zero ||
                               gamePadState.ThumbSticks.Right != Vector2.Zero ||
                                gamePadState.Triggers.Left > 0 ||
                                 gamePadState.Triggers.Right > 0 ||
                                  gamePadState.Buttons.RightShoulder == ButtonState.Pressed ||
                                   gamePadState.Buttons.LeftShoulder == ButtonState.Pressed ||
                                    gamePadState.Buttons.RightStick == ButtonState.Pressed ||
                                     gamePadState.Buttons.LeftStick == ButtonState.Pressed)
                    return true;
                else return false;
            }
            // A disconnected pad is never active, whatever its button state reads.
            return false;
        }

        /// <summary>
        /// Makes three independent checks, so more than one can act in the same call.
        /// </summary>
        public void CheckPauseConditions()
        {
            // When the engine state is Paused, vibration stops and both timers are asked to start
            // their pause. The pauseStarted guards stop the start flag from being raised again
            // once a timer has already begun pausing.
            if (Engine.StateOfGame == StateOfGame.Paused)
            {
                if (!Engine.GamePadDevice.vibrationPaused)
                    Engine.GamePadDevice.PauseVibration();
                if (!gameTimer.pauseStarted)
                    gameTimer.pauseFlagStart = true;
                if (!survivalTimer.pauseStarted)
                    survivalTimer.pauseFlagStart = true;
            }

            // The selected pad device keeps being updated while Engine.IsPaused is set, so its
            // input state stays current during the pause.
            if (Engine.IsPaused)
            {
                if (Engine.GamePadDevice != null)
                {
                    Engine.GamePadDevice.Update();
                }
            }

            // A lost controller is only looked for while the game is running.
            if (Engine.StateOfGame == StateOfGame.Run)
            {
                CheckControllerConnected();
            }

        }

        /// <summary>
        /// Pauses the game when the selected pad disconnects and resumes it when the pad comes
        /// back, but only if this method caused the pause.
        /// </summary>
        private void CheckControllerConnected()
        {
            if (Engine.GamePadDevice != null && !Engine.GamePadDevice.IsConnected)
            {
                // Passing false makes BeginPause set pausedForGuide to true. The call repeats on
                // every check while the pad stays disconnected, but the guards inside BeginPause
                // keep vibration and the timers from being paused twice.
                BeginPause(false);
                pausedForConnectionLost = true;
            }
            else
            {

                // Requiring pausedForConnectionLost keeps a pause the player chose from being
                // ended just because the pad is connected.
                if (Engine.IsPaused && pausedForConnectionLost)
                {
                    EndPause();
                    pausedForConnectionLost = false;
                }

            }
        }

        /// <summary>
        /// UserInitiated only decides pausedForGuide, which is set to its negation. The music,
        /// vibration and timer steps run the same way for both kinds of pause.
        /// </summary>
        public void BeginPause(bool UserInitiated)
        {
            MediaPlayer.Pause();
            Engine.IsPaused = true;
            pausedForGuide = !UserInitiated;
            if (!Engine.GamePadDevice.vibrationPaused)
                Engine.GamePadDevice.PauseVibration();
            if (!gameTimer.pauseStarted)
                gameTimer.pauseFlagStart = true;
            if (!survivalTimer.pauseStarted)
                survivalTimer.pauseFlagStart = true;
        }
        /// <summary>
        /// Undoes BeginPause and clears pausedForGuide and Engine.IsPaused.
        /// </summary>
        public void EndPause()
        {
            // Resume paused content
            MediaPlayer.Resume();
            pausedForGuide = false;
            Engine.IsPaused = false;
            if (Engine.GamePadDevice.vibrationPaused)
                Engine.GamePadDevice.ResumeVibration();
            // The timers are told to end their pause only when the engine state is not Run, and
            // only if their pause actually started.
            if (Engine.StateOfGame != StateOfGame.Run)
                if (gameTimer.pauseStarted)
                    gameTimer.pauseFlagEnd = true;
            if (Engine.StateOfGame != StateOfGame.Run)
                if (survivalTimer.pauseStarted)
                    survivalTimer.pauseFlagEnd = true;
        }


        /// <summary>
        /// Scans pad indices 0 to 3 and makes the matching gamepadDevice field the engine's device
        /// for each active pad that is not a guitar type. The loop does not break, so when several
        /// pads are active in the same frame the highest index wins. For example, if pads 1 and 3
        /// are both pressed, gamePadDevice4 is chosen. Nothing changes while
        /// Engine.LockGamePaddevice is set.
        /// </summary>
        private void SelectGamePadDevice()
        {
            if (!Engine.LockGamePaddevice)
            {

                for (int i = 0; i < 4; i++)
                {
                    // The shared gamePadState field is overwritten on each pass, so after the loop
                    // it holds the state of index 3.
                    gamePadState = GamePad.GetState((PlayerIndex)i);
                    if (IsControllerActive(gamePadState) && GamePad.GetCapabilities((PlayerIndex)i).GamePadType != GamePadType.Guitar && GamePad.GetCapabilities((PlayerIndex)i).GamePadType != GamePadType.AlternateGuitar)
                    {
                        ///Assign controller index to game pad device
                        switch (i)
                        {
                            case 0:
                                Engine.GamePadDevice = gamePadDevice1;
                                break;

                            case 1:
                                Engine.GamePadDevice = gamePadDevice2;
                                break;

                            case 2:
                                Engine.GamePadDevice = gamePadDevice3;
                                break;

                            case 3:
                                Engine.GamePadDevice = gamePadDevice4;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Completes the message box started with Guide.BeginShowMessageBox and takes the game back
        /// to the menu. It resets the level manager, marks the level threshold as reached, pauses
        /// the current level agent, and sets gameState to None before BackTMenuReset sets it to
        /// Menu.
        /// </summary>
        private void promptCallBack(IAsyncResult result)
        {
            int? choice = Guide.EndShowMessageBox(result);

            levelManager.BacktoMenuResetConditions();
            level1.LevelThresholdReached = true;
            gameState = GamePlayState.None;
            levelManager.currentLevelAgent.isPaused = true;
            BackTMenuReset();
        }

        /// <summary>
        /// Resumes music and game audio only when the media player is paused. Vibration resumes
        /// only while level1[1] is visible and vibration was paused.
        /// </summary>
        private void ResumeSound_Vibration()
        {
            if (MediaPlayer.State == MediaState.Paused)
            {
                MediaPlayer.Resume();
                gameAudio.ResumeSound();
            }
            if (level1[1].Visible && Engine.GamePadDevice.vibrationPaused)
                Engine.GamePadDevice.ResumeVibration();
        }
        /// <summary>
        /// Puts shared game state back to its menu-time values. It closes the achievement popup and
        /// saves award data, switches the level manager to the menu, stops vibration, and hides and
        /// parks every zombie. It also clears weapon purchases and ammo and empties the list of
        /// available weapons.
        /// </summary>
        private void BackTMenuReset()
        {
            #region achievement reset
            GameScene.showAchivementUnlock = false;
            GameScene.closeAchivmentUnlocked = false;
            GameScene.achivementTime.Reset();
            // Saves the profile before the kill totals and achievements are touched by later
            // steps.
            UpdateAwardData();
            #endregion

            #region gameScene reset
            GameScene.ChangeWeaponControlShown = false;
            GameScene.ZombieScopeShown = false;

            #endregion

            #region menu reset
            levelManager.levelManagerState = LevelManagerState.MenuState;
            // Clearing IsBacktoMenuCalled lets a later return to the menu trigger this reset
            // again.
            LevelManager.IsBacktoMenuCalled = false;
            gameState = GamePlayState.Menu;

            LeftVibration = 0;
            RightVibration = 0;

            if (Engine.GameSound != null)
            {
                // The background track is set back to the menu music and started before StopSound
                // is called on the same sound object.
                Engine.GameSound.BackGroundSound = "BackgroundMusic/Devastation and Revenge";
                Engine.GameSound.Play(ValdaLor.Music.Background);
                Engine.GameSound.StopSound();
            }

            // Each normal zombie is hidden, untargeted, revived, moved to y = -20 and left looping
            // its Idle animation from time zero, so InitializeZombies can reuse it in the next
            // game.
            for (int i = 0; i < GameScene.zombies.Count; i++)
            {
                GameScene.zombies[i].Body.AnimationSceneObject.Visibility = ObjectVisibility.None;
                GameScene.zombies[i].target = Target.None;
                GameScene.zombies[i].isDead = false;
                GameScene.zombies[i].Body.position = new Vector3(0, -20, 0);
                GameScene.zombies[i].Body.PlayInLoop = true;
                GameScene.zombies[i].Body.PlayAnimation("Idle", TimeSpan.FromSeconds(0));
                GameScene.zombies[i].targetPosition = Vector3.Zero;
            }

            // The fast zombies get the same reset as the normal ones.
            for (int i = 0; i < GameScene.fastZombies.Count; i++)
            {
                GameScene.fastZombies[i].Body.AnimationSceneObject.Visibility = ObjectVisibility.None;
                GameScene.fastZombies[i].target = Target.None;
                GameScene.fastZombies[i].isDead = false;
                GameScene.fastZombies[i].Body.position = new Vector3(0, -20, 0);
                GameScene.fastZombies[i].Body.PlayInLoop = true;
                GameScene.fastZombies[i].Body.PlayAnimation("Idle", TimeSpan.FromSeconds(0));
                GameScene.fastZombies[i].targetPosition = Vector3.Zero;
            }

            // The loop starts at index 1 and stops before the last entry, so the first and last
            // shop items keep their bought state and ammo.
            for (int i = 1; i < GameScene.lstWeaponItems.Count - 1; i++)
            {
                GameScene.lstWeaponItems[i].IsBought = false;
                GameScene.lstWeaponItems[i].amunoWithPlayer = 0;
            }
            for (int i = 0; i < Player.lstWeapons.Count; i++)
            {
                Player.lstWeapons[i].noOfAmmunoBox = 0;
                Player.lstWeapons[i].noOfBulletsLeftInBox = 0;
                Player.lstWeapons[i].sceneObject.Visibility = ObjectVisibility.None;
                // Restores the gun's default camera offsets and clears Zoomed, which undoes any
                // scope zoom in effect.
                Player.lstWeapons[i].camLookOffset = Player.lstWeapons[i].gunCamLookOffset;
                Player.lstWeapons[i].camOffset = Player.lstWeapons[i].gunCamOffset;
                Player.lstWeapons[i].Zoomed = false;
            }
            // The list is emptied here, and GameStartConditions adds weapon 0 back.
            Player.lstAvailableWeapons.Clear();

            // Both motors go to zero after LeftVibration and RightVibration were cleared above.
            Engine.GamePadDevice.SetVibration(0.0f, 0.0f);
            #endregion
        }
        /// <summary>
        /// Sends the player's name, kill total and achievement count to the profile, always with
        /// the Easy difficulty. The count is the highest unlocked index plus one, because the award
        /// screen treats indices up to maxZombieAchivmentsUnlocked as unlocked. For example, index
        /// 2 means three achievements.
        /// </summary>
        private void UpdateAwardData()
        {
            ProfileScreen.UpdateProfileData(levelManager.MenuSystem.PlayerName, Player.maxZombieAchivmentsUnlocked + 1, GameScene.TotalNoOfZombieKilled, DifficultyLevel.Easy);
        }
        /// <summary>
        /// Mirrors ResumeSound_Vibration. It pauses music and game audio only when music is
        /// playing, and it pauses vibration if it is not already paused.
        /// </summary>
        private void PauseSound_Vibration()
        {
            if (MediaPlayer.State == MediaState.Playing)
            {
                MediaPlayer.Pause();
                gameAudio.PauseSound();
            }
            if (!Engine.GamePadDevice.vibrationPaused)
                Engine.GamePadDevice.PauseVibration();
        }

        /// <summary>
        /// Sets up a new game. It resets player health, money, rounds, timers and counters, revives
        /// and scatters every bat, sets kill targets from the mode chosen in the menu, and leaves
        /// weapon 0 as the only equipped gun.
        /// </summary>
        private void GameStartConditions()
        {
            Player.Health = 100f;
            GameScene.TotalZombiesGenereted = 0;
            // The round clock becomes TotalMinutes (2) plus GameScene.TotalSeconds, which is not
            // reset here.
            GameScene.TotalMinutes = 2;
            GameScene.ZombieBuilding = 1;
            GameScene.currentRound = 1;
            Player.MoneyLeft = 0;
            GameScene.TotalBatGenereted = 0;
            GameScene.CurrentBatKill = 0;
            // The round banner starts 50 pixels off the left edge, and Draw moves it 10 pixels
            // right on each frame of the mission start screen.
            GameScene.roundPos.X = -50;
            checkFlashScreenTime.Reset();

            TotalTime = new TimeSpan(0, GameScene.TotalMinutes, GameScene.TotalSeconds);
            gameTimer.Reset();

            // Every bat starts at a random point inside the box between batMinPosition and
            // batMaxPosition, with a separate random destination. TotalBatGenereted counts each
            // one, so after the loop it equals lstBats.Count.
            for (int i = 0; i < GameScene.lstBats.Count; i++)
            {
                GameScene.lstBats[i].isDead = false;
                GameScene.lstBats[i].Body.AnimationSceneObject.Visibility = ObjectVisibility.Rendered;
                GameScene.lstBats[i].Body.position = DPSFHelper.RandomVectorBetweenTwoVectors(batMinPosition, batMaxPosition);
                GameScene.lstBats[i].nextPosition = DPSFHelper.RandomVectorBetweenTwoVectors(batMinPosition, batMaxPosition);
                GameScene.lstBats[i].isAttacking = false;
                GameScene.lstBats[i].isAttackingTarget = false;
                GameScene.TotalBatGenereted++;
                // A random whole number scaled by 0.01 gives a slow speed per update. For example,
                // 12 gives 0.12.
                GameScene.lstBats[i].speed = RandomVarClass.GetRandomInt(10, 15) * 0.01f;
                if (GameScene.lstBats[i].target != null)
                    GameScene.lstBats[i].target.isBatAttacking = false;
            }

            // The mode is the selected item index of menu screen 11 cast to GameMode, so the
            // menu's item order must match the enum's order.
            GameScene.gameMode = (GameMode)levelManager.MenuSystem.MenuScreens[11].selectedItem;

            switch (GameScene.gameMode)
            {
                // Mission needs 5 zombies and Deliverance needs 10, and both set 10 bats.
                // WeekEndFun reads per-round lists at currentRound - 1, so round 1 uses index 0.
                // Any other mode keeps the previous totals.
                case GameMode.Mission:
                    GameScene.TotalZombieToKill = 5;
                    GameScene.TotalBatToKill = 10;
                    break;
                case GameMode.Deliverance:
                    GameScene.TotalZombieToKill = 10;
                    GameScene.TotalBatToKill = 10;
                    break;
                case GameMode.WeekEndFun:
                    GameScene.TotalZombieToKill = GameScene.lstNoOfZombiesInWeekEndFun[GameScene.currentRound - 1];
                    GameScene.TotalBatToKill = GameScene.lstNoOfBatsInWeekEndFun[GameScene.currentRound - 1];
                    break;
            }

            // Every weapon is hidden and emptied first, so only weapon 0, restocked below, starts
            // a game usable.
            for (int i = 0; i < Player.lstWeapons.Count; i++)
            {
                Player.lstWeapons[i].sceneObject.Visibility = ObjectVisibility.None;
                Player.lstWeapons[i].noOfBulletsLeftInBox = 0;
                Player.lstWeapons[i].totalBullets = 0;
            }

            for (int i = 1; i < GameScene.lstWeaponItems.Count - 1; i++)
            {
                GameScene.lstWeaponItems[i].IsBought = false;
                GameScene.lstWeaponItems[i].amunoWithPlayer = 0;
            }
            Player.hasScope = false;
            Player.IsScopeActive = false;
            Player.ScopeBatteryLeft = 0;
            Player.lstAvailableWeapons.Clear();
            // The starting gun gets 100 ammo boxes, 50 total bullets and 5 rounds in the current
            // box, and becomes both the only available weapon and Player.sniperGun.
            Player.lstWeapons[0].noOfAmmunoBox = 100;
            Player.lstWeapons[0].totalBullets = 50;
            Player.lstWeapons[0].noOfBulletsLeftInBox = 5;
            Player.lstWeapons[0].sceneObject.Visibility = ObjectVisibility.Rendered;

            Player.lstAvailableWeapons.Add(Player.lstWeapons[0]);
            Player.sniperGun = Player.lstAvailableWeapons[0];
            Player.sniperGun.point.sceneObject.Visibility = ObjectVisibility.Rendered;
            // These counters drive the building alarm lights, the markers and the Deliverance
            // health bars in Draw, so zeroing them clears all of those.
            SmallBuilding1.noOfZombiesPresent = 0;
            LargeBuilding1.noOfZombiesPresent = 0;
            RoundBuilding1.noOfZombiesPresent = 0;
            RoundBuilding2.noOfZombiesPresent = 0;
            GameScene.groundTarget1NoOfZombies = 0;
            GameScene.groundTarget2NoOfZombies = 0;

            // Roof-target health pickups are hidden at the start of a game.
            for (int i = 0; i < GameScene.roofTargets.Count; i++)
            {
                GameScene.roofTargets[i].HealthBox.sceneObject.Visibility = ObjectVisibility.None;
            }
        }
        /// <summary>
        /// Resets the kill counters and spawns zombies for this round. Only pool indices below
        /// TotalZombieToKill are initialized. For example, Mission's 5 brings in zombies[0] to
        /// zombies[4], and a smaller pool simply brings in all of it.
        /// </summary>
        private void InitializeAssets()
        {
            GameScene.CurrentKill = 0;
            GameScene.CurrentBatKill = 0;
            for (int i = 0; i < GameScene.zombies.Count; i++)
            {
                if (i < GameScene.TotalZombieToKill)
                {
                    GameScene.InitializeZombies(GameScene.zombies[i]);
                    GameScene.TotalZombiesGenereted++;
                }
            }

            // Every roof target is hidden first and its world updated, so modes other than
            // Deliverance show none.
            for (int i = 0; i < GameScene.roofTargets.Count; i++)
            {
                GameScene.roofTargets[i].targetBody.sceneObject.Visibility = ObjectVisibility.None;
                GameScene.roofTargets[i].targetBody.UpdateWorld();
            }

            // In Deliverance the first ZombieBuilding targets are shown. With the starting value
            // of 1, only roofTargets[0] appears.
            if (GameScene.gameMode == GameMode.Deliverance)
            {
                for (int i = 0; i < GameScene.roofTargets.Count; i++)
                {
                    if (i < GameScene.ZombieBuilding)
                    {
                        GameScene.roofTargets[i].targetBody.sceneObject.Visibility = ObjectVisibility.Rendered;
                        GameScene.roofTargets[i].targetBody.UpdateWorld();
                    }
                    else
                    {
                        GameScene.roofTargets[i].targetBody.sceneObject.Visibility = ObjectVisibility.None;
                        GameScene.roofTargets[i].targetBody.UpdateWorld();
                    }
                }
            }
        }

        /// <summary>
        /// Loads the player's best level for each of the three modes, raises only the current
        /// mode's value to currentRound when that is higher, then saves all three with the prestige
        /// points. A stored level is never lowered: a stored Mission 3 stays 3 after finishing
        /// round 2.
        /// </summary>
        private void UpdateScoreData()
        {
            MissionLevel = HighScores.GetCurrentMissionLevel(levelManager.MenuSystem.PlayerName);
            DeliveranceLevel = HighScores.GetCurrentDeliveranceLevel(levelManager.MenuSystem.PlayerName);
            WeekendFunLevel = HighScores.GetCurrentWeekendFunLevel(levelManager.MenuSystem.PlayerName);
            switch (GameScene.gameMode)
            {
                case GameMode.Mission:
                    if (MissionLevel < GameScene.currentRound)
                    {
                        MissionLevel = GameScene.currentRound;
                    }
                    break;
                case GameMode.Deliverance:
                    if (DeliveranceLevel < GameScene.currentRound)
                    {
                        DeliveranceLevel = GameScene.currentRound;
                    }
                    break;
                case GameMode.WeekEndFun:
                    if (WeekendFunLevel < GameScene.currentRound)
                    {
                        WeekendFunLevel = GameScene.currentRound;
                    }
                    break;
            }
            HighScores.SaveHighScore(levelManager.MenuSystem.PlayerName, MissionLevel, DeliveranceLevel, WeekendFunLevel, Player.prestigePoints);
        }
        /// <summary>
        /// Keeps at most one avatar from this method in the scene. Any earlier avatarObject is
        /// removed from the AvatarManager before the new one is built and submitted.
        /// </summary>
        public void AddAvatar(
        AvatarRenderer avatarRenderer,
        AvatarDescription avatarDescription)
        {
            // add a new avatar, after removing old avatar

            if (avatarObject != null)
                sceneInterface.AvatarManager.Remove(avatarObject);

            avatarObject = new Avatar(avatarRenderer, avatarDescription);
            // Combines flags so the avatar is rendered, casts shadows and appears in reflections.
            avatarObject.Visibility = ObjectVisibility.RenderedAndCastShadows
                                    | ObjectVisibility.Reflection
                                    | ObjectVisibility.Rendered;
            sceneInterface.AvatarManager.Submit(avatarObject);
        }

        #region class CheckBox
        /// <summary>
        /// Describes one row on the prestige options screen, drawn by Draw with a box or lock icon,
        /// text, info text and a tick when checked.
        /// </summary>
        private class CheckBox
        {
            /// <summary>
            /// The box and tick textures are static, so every check box shares the same pair.
            /// </summary>
            public static Texture2D boxTexture;
            public static Texture2D tickTexture;
            public bool IsChecked = false;
            public bool IsLocked = false;
            public string Text;
            public string Info;

            /// <summary>
            /// The static selectedItem is the index of the highlighted row across the whole list,
            /// compared with each row index in Draw.
            /// </summary>
            public static int selectedItem;
        }
        #endregion class CheckBox
        #endregion Additional Methods

        /// <summary>
        /// Names the screens and phases of play. Draw compares gameState with these values to pick
        /// what to render.
        /// </summary>
        private enum GamePlayState
        {
            None,
            SunburnScreen,
            FlashScreen,
            StartScreen,
            CheckProfileStorage,
            Menu,
            Award,
            MissionStartScreen,
            Run,
            EndTransitionScreen,
            EndScreen,
            FinishScreen,
            FailScreen,
            DisplayRound,
            SetLevelPrestigeParams,
            DisplayRoundData,
            WeaponShopScreen
        }

        /// <summary>
        /// The scale used for the centred fail message and round summary text in Draw.
        /// </summary>
        private static float messageScale = 0.5f;
        private static int messageNumber = 0;
        /// <summary>
        /// Runs every bat once per call. A living bat flies toward nextPosition and, on arrival,
        /// attacks the player, damages a roof target or picks a new point. A bullet ray through its
        /// head sphere kills it. A dead bat falls and tumbles until it reaches the ground, then
        /// respawns or stays hidden.
        /// </summary>
        private void UpDateBat()
        {
            for (int i = 0; i < GameScene.lstBats.Count; i++)
            {
                if (!GameScene.lstBats[i].isDead)
                {
                    // Until within 1 unit of its destination, the bat moves speed units along the
                    // normalised direction to it. It is turned to face that point and then turned
                    // a further 180 degrees about Y.
                    if (Vector3.Distance(GameScene.lstBats[i].Body.position, GameScene.lstBats[i].nextPosition) > 1)
                    {
                        GameScene.lstBats[i].Body.position += Vector3.Normalize(GameScene.lstBats[i].nextPosition - GameScene.lstBats[i].Body.position) * GameScene.lstBats[i].speed;
                        GameScene.lstBats[i].Body.Rotation = Util.AngleTo(GameScene.lstBats[i].Body.position, GameScene.lstBats[i].nextPosition);
                        GameScene.lstBats[i].Body.Rotation = CustomVector3(GameScene.lstBats[i].Body.Rotation.X, GameScene.lstBats[i].Body.Rotation.Y + MathHelper.ToRadians(180), GameScene.lstBats[i].Body.Rotation.Z);

                        if (GameScene.lstBats[i].isAttacking)
                        {
                            // An attacking bat re-aims at the camera on every step, so it follows
                            // the player. Once within 250 units it raises IsBatAttacking, which
                            // Draw shows as a blinking icon.
                            GameScene.lstBats[i].nextPosition = GameScene.camera.Position;
                            if (Vector3.Distance(GameScene.lstBats[i].Body.position, GameScene.lstBats[i].nextPosition) <= 250f)
                            {
                                if (!IsBatAttacking)
                                {
                                    IsBatAttacking = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Reaching the destination ends whichever action the bat was on.
                        if (GameScene.lstBats[i].isAttacking)
                        {
                            // When a bat reaches the player, the scope zoom drops to its lowest
                            // range, the player loses 4 health, the pad vibrates at 0.8 and 0.5,
                            // and the bat flies back to a random point at a fixed 0.15 speed.
                            if (Player.sniperGun.Zoomed)
                            {
                                GameScene.camera.FOV = Player.sniperGun.LowestZoomRange;
                            }
                            Player.Health -= 4;
                            GameScene.lstBats[i].isAttacking = false;
                            GameScene.lstBats[i].speed = 0.15f;
                            GameScene.lstBats[i].nextPosition = DPSFHelper.RandomVectorBetweenTwoVectors(batMinPosition, batMaxPosition);
                            Engine.GamePadDevice.SetVibration(0.8f, 0.5f);
                        }
                        else if (GameScene.lstBats[i].isAttackingTarget)
                        {
                            // A bat that reaches its roof target takes 2 from that target's
                            // health, releases it, and leaves at a new random speed and point.
                            GameScene.lstBats[i].target.health -= 2;
                            if (GameScene.lstBats[i].target != null)
                                GameScene.lstBats[i].target.isBatAttacking = false;

                            GameScene.lstBats[i].isAttackingTarget = false;
                            GameScene.lstBats[i].speed = RandomVarClass.GetRandomInt(10, 15) * 0.01f;
                            GameScene.lstBats[i].nextPosition = DPSFHelper.RandomVectorBetweenTwoVectors(batMinPosition, batMaxPosition);
                        }
                        else if (GameScene.currentRound > 0)
                        {
                            // With bat attacks enabled, only a negative draw from -5 up to 10
                            // sends the bat at the player, so most arrivals do not start an
                            // attack. An attacking bat also gains a random amount of speed.
                            if (GameScene.EnableBatAttack && RandomVarClass.GetRandomInt(-5, 10) < 0)
                            {
                                GameScene.lstBats[i].nextPosition = GameScene.camera.Position;
                                GameScene.lstBats[i].isAttacking = true;
                                GameScene.lstBats[i].speed += RandomVarClass.GetRandomFloat();
                                Engine.GameSound.SoundName = "Bat_Screeching_Sound_2";
                                Engine.GameSound.PlaySound();
                            }
                            else if (GameScene.gameMode == GameMode.Deliverance)
                            {
                                if (!GameScene.lstBats[i].isAttackingTarget)
                                {
                                    // In Deliverance from round 5 on, the target is drawn from the
                                    // first 5 roof targets in round 5 and from the first 6 after
                                    // that. Earlier rounds draw only from the first ZombieBuilding
                                    // targets.
                                    if (GameScene.currentRound > 4)
                                    {
                                        if (GameScene.currentRound == 5)
                                            GameScene.noOfTargets = 5;
                                        else
                                            GameScene.noOfTargets = 6;
                                        GameScene.lstBats[i].target = GameScene.roofTargets[RandomVarClass.GetRandomInt(0, GameScene.noOfTargets)];
                                    }
                                    else
                                    {
                                        GameScene.lstBats[i].target = GameScene.roofTargets[RandomVarClass.GetRandomInt(0, GameScene.ZombieBuilding)];
                                    }
                                    GameScene.lstBats[i].target.isBatAttacking = true;
                                    GameScene.lstBats[i].isAttackingTarget = true;
                                    // The bat aims 8 units above the target body, and the target
                                    // is flagged as being under bat attack so Draw shows its
                                    // health bar.
                                    GameScene.lstBats[i].nextPosition = GameScene.lstBats[i].target.targetBody.body.Position + CustomVector3(0, 8, 0);
                                }
                            }
                            else
                            {
                                GameScene.lstBats[i].nextPosition = DPSFHelper.RandomVectorBetweenTwoVectors(batMinPosition, batMaxPosition);
                            }
                        }
                        else
                        {
                            GameScene.lstBats[i].nextPosition = DPSFHelper.RandomVectorBetweenTwoVectors(batMinPosition, batMaxPosition);
                        }
                    }

                    // A hit is a bullet ray that crosses the bat's head sphere. The hit point is
                    // the gun body position plus the ray direction times the distance to the
                    // sphere.
                    if (Player.sniperGun.bullet.isActive && Player.sniperGun.bullet.ray.Intersects(GameScene.lstBats[i].Body.HeadSpear).HasValue)
                    {
                        var distance = Player.sniperGun.bullet.ray.Intersects(GameScene.lstBats[i].Body.HeadSpear);
                        if (distance.HasValue)
                        {
                            tempPos = Player.sniperGun.body.Position + Player.sniperGun.bullet.ray.Direction * distance.Value;
                        }

                        GameScene.lstBats[i].isDead = true;
                        // The hit point gets 50 hit particles, and both blood systems are moved
                        // there with a burst of 50.
                        for (int j = 0; j < 50; j++)
                        {
                            if (GameScene.hitParticle != null)
                                GameScene.hitParticle.AddParticle(tempPos, Vector3.Zero);
                        }
                        GameScene.bloodParticleSystemFPS.Emitter.BurstParticles = 50;
                        GameScene.bloodParticleSystemFPS.Emitter.PositionData.Position = tempPos;

                        GameScene.bloodParticleSystemTemplate.Emitter.BurstParticles = 50;
                        GameScene.bloodParticleSystemTemplate.Emitter.PositionData.Position = tempPos;
                        // Each bat killed is worth 200 money, and any roof target it was attacking
                        // is released.
                        Player.MoneyLeft+=200;
                        if (GameScene.lstBats[i].target != null)
                            GameScene.lstBats[i].target.isBatAttacking = false;
                    }
                }
                else
                {
                    // Only a dead bat that is still visible is animated. It drops 0.3 units and
                    // tumbles on X and Z on each call.
                    if (GameScene.lstBats[i].Body.AnimationSceneObject.Visibility != ObjectVisibility.None)
                    {
                        GameScene.lstBats[i].Body.position.Y -= 0.3f;
                        GameScene.lstBats[i].Body.Rotation += CustomVector3(0.08f, 0, 0.1f);
                        // Reaching y = 0 counts as a kill. While fewer bats have been generated
                        // than TotalBatToKill, the same bat respawns at a random point. For
                        // example, with 4 bats in the list and 10 to kill, the first six landings
                        // respawn a bat and later ones hide it.
                        if (GameScene.lstBats[i].Body.position.Y <= 0)
                        {
                            GameScene.CurrentBatKill++;
                            GameScene.TotalNoOfBatsKilled++;
                            if (GameScene.TotalBatGenereted < GameScene.TotalBatToKill)
                            {
                                GameScene.lstBats[i].isDead = false;
                                GameScene.lstBats[i].Body.AnimationSceneObject.Visibility = ObjectVisibility.Rendered;
                                GameScene.lstBats[i].Body.position = DPSFHelper.RandomVectorBetweenTwoVectors(batMinPosition, batMaxPosition);
                                GameScene.lstBats[i].nextPosition = DPSFHelper.RandomVectorBetweenTwoVectors(batMinPosition, batMaxPosition);
                                GameScene.lstBats[i].isAttacking = false;
                                GameScene.lstBats[i].isAttackingTarget = false;
                                GameScene.lstBats[i].speed = RandomVarClass.GetRandomInt(10, 15) * 0.01f;
                                if (GameScene.lstBats[i].target != null)
                                    GameScene.lstBats[i].target.isBatAttacking = false;
                                GameScene.TotalBatGenereted++;
                            }
                            else
                            {
                                GameScene.lstBats[i].Body.AnimationSceneObject.Visibility = ObjectVisibility.None;
                            }
                        }
                    }
                }
                // The bat's world transform is refreshed on every call, whether it is alive,
                // falling or hidden.
                GameScene.lstBats[i].UpDateWorld();
            }
        }
    }
}
