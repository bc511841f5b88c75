#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Threading;
using ValdaLor;
using DPSF;
using DPSF.ParticleSystems;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
#endregion

namespace CityCondemend
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Allows the game to run logic such as updating
        /// the world,checking for collisions, gathering
        /// input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot
        /// of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            
            sceneInterface.Update(gameTime);
            
            #region Update ValdaLor

            if (ValdaLor.Engine.TriggerState == TriggerStates.ConfirmExit)
            {
                this.Exit();
            }
            #endregion

            SelectGamePadDevice();
            
            CheckPauseConditions();

            #region Upadate Trial mode Information
			if ( !Guide.IsVisible && Guide.IsTrialMode && GameScene.gameMode == GameMode.Deliverance && GameScene.currentRound > 2 && !trailOnce )
			{
				Guide.BeginShowMessageBox(ValdaLor.Engine.GamePadDevice.PlayerIndex, "Trial period expired", "Unlock to play full game.",
					new string[] { "Ok" }, 0, MessageBoxIcon.None, new AsyncCallback(promptCallBack), null);
				trailOnce = true;
			}

            if (Guide.IsTrialMode && !executeOnce)
            {
				levelManager.MenuSystem.ActiveScreen = ( levelManager.MenuSystem.MenuScreens[ 10 ] );
	            levelManager.MenuSystem.MenuScreens[0].AddMenuItem("Unlock FullGame", levelManager.MenuSystem.MenuScreens[0], ValdaLor.MenuState.TrailMode);
	            levelManager.MenuSystem.MenuScreens[0].itemList[levelManager.MenuSystem.MenuScreens[0].itemList.Count - 1].texture = ValdaLor.Engine.Content.Load<Texture2D>("Content/Menuitems/zs_unlockgame_button_v001");
	            executeOnce = true;
	            levelManager.MenuSystem.MenuScreens[11].itemList[1].isLocked = true;
	            levelManager.MenuSystem.MenuScreens[11].itemList[2].isLocked = true;
	            lstPrestigeCheckBox[0].IsChecked = false;
	            lstPrestigeCheckBox[1].IsChecked = false;
	            lstPrestigeCheckBox[2].IsChecked = false;
	            lstPrestigeCheckBox[0].IsLocked = true;
	            lstPrestigeCheckBox[1].IsLocked = true;
	            lstPrestigeCheckBox[2].IsLocked = true;
                trailModeMsg = "Trial mode doesn't save your game data";
            }
            
            if (!Guide.IsTrialMode && levelManager.MenuSystem.MenuScreens[0].itemList.Count > 5)
            {
                levelManager.MenuSystem.MenuScreens[0].itemList.RemoveAt(5);
                levelManager.MenuSystem.MenuScreens[0].selectedItem = 0;
                executeOnce = false;
                levelManager.MenuSystem.MenuScreens[11].itemList[1].isLocked = false;
                levelManager.MenuSystem.MenuScreens[11].itemList[2].isLocked = false;
                lstPrestigeCheckBox[0].IsLocked = false;
                lstPrestigeCheckBox[1].IsLocked = false;
                lstPrestigeCheckBox[2].IsLocked = false;
                lstPrestigeCheckBox[0].IsChecked = false;
                lstPrestigeCheckBox[1].IsChecked = false;
                lstPrestigeCheckBox[2].IsChecked = false;
                trailModeMsg = string.Empty;
                trailModeMsg1 = string.Empty;
            }
	        #endregion

            #region Game Timer Update
            if (GameScene.gameMode == GameMode.Mission && gameState == GamePlayState.Run)
            {
                CurrentTime = TotalTime - gameTimer.GetElapsedTime();
                if (CurrentTime.Minutes <= 0 && CurrentTime.Seconds <= 0)
                {
                    gameState = GamePlayState.FailScreen;
                    textureDefthValue = 0;
                    messageScale= 0.5f;
                    levelManager.isPauseingEnabled = false;
                    FailMassage = "You are out of time";
                }
                else if (CurrentTime.Minutes < 1)
                {
                    if (timerScale == 1)
                        timerScale = 1.05f;
                    else
                        timerScale = 1;
                    if (checkTimeSound.CheckTimeCounter(1))
                    {
                        Engine.GameSound.SoundName = "tick_tick";
                        Engine.GameSound.PlaySound();
                    }
                }
                else
                {
                    timerScale = 1;
                }
            }
            #endregion
            if (gameState == GamePlayState.Run)
                GameScene.timer = survivalTimer.GetElapsedTime();

            if (IsActive && !Engine.IsPaused)
			{

				if ( gameTimer.pauseStarted && Engine.StateOfGame != StateOfGame.Paused )
					gameTimer.pauseFlagEnd = true;

				if ( survivalTimer.pauseStarted && Engine.StateOfGame != StateOfGame.Paused )
					survivalTimer.pauseFlagEnd = true;
				#region Main Update

				if ( Engine.StateOfGame != StateOfGame.Paused )
				{
					switch ( gameState )
					{
						case GamePlayState.SunburnScreen:
							levelManager.blockMenuUpdate = true;
							if ( SplashScreenGameComponent.DisplayComplete )
							{
								gameState = GamePlayState.FlashScreen;
								videoPlayer.Play( myLogoVideo );
							}
							break;

						case GamePlayState.FlashScreen:
							if ( checkFlashScreenTime.CheckTimeCounter(12) )
							{
								flashScreenDisplayed = true;
								videoPlayer.IsLooped = false;
								videoPlayer.Stop();
							}
							if ( flashScreenDisplayed )
							{
								gameState = GamePlayState.StartScreen;
								levelManager.blockMenuUpdate = false;
							}
							break;

						case GamePlayState.StartScreen:
							if ( ( Engine.TriggerState == TriggerStates.StartReleased || Engine.TriggerState == TriggerStates.EnterReleased )
								&& !LevelManager.confirmExit )
							{
								Engine.LockGamePaddevice = true;
								gameState = GamePlayState.CheckProfileStorage;
							}
							if ( Engine.TriggerState == TriggerStates.EscReleased )
							{
								LevelManager.LockTriggerStateOnce = true;
								Engine.TriggerState = TriggerStates.None;
							}
							break;

						case GamePlayState.CheckProfileStorage:
							levelManager.AskForStorage();
							if ( LevelManager.decisionState == DecisionState.Taken )
							{
								gameState = GamePlayState.Menu;
#if XBOX

								if ( Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex] != null )
								{
									levelManager.MenuSystem.PlayerName = Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex].Gamertag;
									if ( Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex].GameDefaults.InvertYAxis )
									{
										Engine.InvertY = Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex].GameDefaults.InvertYAxis;
										if ( levelManager.MenuSystem.InvertYItem != null )
										{
											levelManager.MenuSystem.InvertYItem.ComboItem.SelectedComboItem =
												levelManager.MenuSystem.InvertYItem.ComboItem.ComboItems[Convert.ToInt32( Engine.InvertY )];
										}
										else
										{
											if ( Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex].GameDefaults.InvertYAxis )
											{
												levelManager.MenuSystem.MenuScreens[7].itemList[4].ComboItem.SelectedComboItem =
													levelManager.MenuSystem.MenuScreens[7].itemList[4].ComboItem.ComboItems[1];
											}
											else
											{
												levelManager.MenuSystem.MenuScreens[7].itemList[4].ComboItem.SelectedComboItem =
													levelManager.MenuSystem.MenuScreens[7].itemList[4].ComboItem.ComboItems[0];
											}
										}
									}
								}
#endif

								levelManager.LoadProfile();
							}
							break;

						case GamePlayState.Menu:
#if XBOX
							if ( Guide.IsTrialMode && !executeOnce )
							{
							 levelManager.MenuSystem.ActiveScreen = ( levelManager.MenuSystem.MenuScreens[ 10 ] );
							 levelManager.MenuSystem.MenuScreens[0].AddMenuItem("Unlock FullGame", levelManager.MenuSystem.MenuScreens[0], ValdaLor.MenuState.TrailMode);
							 levelManager.MenuSystem.MenuScreens[0].itemList[levelManager.MenuSystem.MenuScreens[0].itemList.Count - 1].texture = ValdaLor.Engine.Content.Load<Texture2D>("Content/Menuitems/zs_unlockgame_button_v001");
							 executeOnce = true;
							 levelManager.MenuSystem.MenuScreens[11].itemList[1].isLocked = true;
							 levelManager.MenuSystem.MenuScreens[11].itemList[2].isLocked = true;
							 lstPrestigeCheckBox[0].IsChecked = false;
							 lstPrestigeCheckBox[1].IsChecked = false;
							 lstPrestigeCheckBox[2].IsChecked = false;
							 lstPrestigeCheckBox[0].IsLocked = true;
							 lstPrestigeCheckBox[1].IsLocked = true;
							 lstPrestigeCheckBox[2].IsLocked = true;
                             trailModeMsg = "Trial mode doesn't save your game data";
							}
							
							if (!Guide.IsTrialMode && levelManager.MenuSystem.MenuScreens[0].itemList.Count > 5)
							{
								levelManager.MenuSystem.MenuScreens[0].itemList.RemoveAt(5);
								levelManager.MenuSystem.MenuScreens[0].selectedItem = 0;
								executeOnce = false;
								levelManager.MenuSystem.MenuScreens[11].itemList[1].isLocked = false;
								levelManager.MenuSystem.MenuScreens[11].itemList[2].isLocked = false;
								lstPrestigeCheckBox[0].IsLocked = false;
								lstPrestigeCheckBox[1].IsLocked = false;
								lstPrestigeCheckBox[2].IsLocked = false;
								lstPrestigeCheckBox[0].IsChecked = true;
								lstPrestigeCheckBox[1].IsChecked = true;
								lstPrestigeCheckBox[2].IsChecked = true;
								trailModeMsg = string.Empty;
                                trailModeMsg1 = string.Empty;
							}
#endif
							if ( !highScoreLoaded )
							{
								highScoreLoaded = true;
							}
							if ( level1.Initialized && level1[1].Visible )
							{
								if ( loadingContentThread == null && !loaded )
								{
									threadFlag = true;

									loadingContentThread = new Thread( delegate()
										{
											loadingContentThread.SetProcessorAffinity( 5 );
											Exiting += delegate( object sender, ExitingEventArgs args )
											{
												if ( loadingContentThread != null )
												{
													loadingContentThread.Join();
												}
											};

											loaded = true;
											threadFlag = false;
											loadingContentThread = null;

										} );
									threadMessage = "Loading ....";
									loadingContentThread.Start();
								}

								TotalTime = new TimeSpan(0, GameScene.TotalMinutes, GameScene.TotalSeconds);
								gameTimer.Reset();

								if ( loaded )
								{
									GameStartConditions();
									// Initialize the various game assets
									InitializeAssets();

									GameScene.AutoReload = true;
									gameState = GamePlayState.SetLevelPrestigeParams;
									levelManager.isPauseingEnabled = false;
									settingXpos = -50;

									GameScene.prestigeSetOnce = false;
									survivalTimer.Reset();
									level1.Initialized = false;
									Player.maxZombieAchivmentsUnlocked = ProfileScreen.GetCurrentAchievement(levelManager.MenuSystem.PlayerName);
									//Index acheievement is one less than the quantity
									Player.maxZombieAchivmentsUnlocked--;
									//load score values
									GameScene.TotalNoOfZombieKilled = ProfileScreen.GetCurrentLevelScore(levelManager.MenuSystem.PlayerName);
								}
							}
							if ( levelManager.MenuSystem.ActiveScreen == levelManager.MenuSystem.MenuScreens[0] )
							{
								if ( Engine.GamePadDevice.WasButtonReleased( Buttons.A ) )
								{
									if ( levelManager.MenuSystem.MenuScreens[0].selectedItem == 3 )
									{
										gameState = GamePlayState.Award;
										levelManager.blockMenuUpdate = true;
										if ( Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex] != null )
										{
											levelManager.MenuSystem.PlayerName = Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex].Gamertag;
										}
										else
										{
											levelManager.MenuSystem.PlayerName = "Player1";
										}
										Player.maxZombieAchivmentsUnlocked = ProfileScreen.GetCurrentAchievement(levelManager.MenuSystem.PlayerName);
										//Index acheievement is one less than the quantity
										Player.maxZombieAchivmentsUnlocked--;
									}
								}
							}
							if ( ( Engine.TriggerState == TriggerStates.StartReleased || Engine.TriggerState == TriggerStates.EnterReleased )
								&& !LevelManager.confirmExit )
							{
								if ( levelManager.MenuSystem.ActiveScreen == levelManager.MenuSystem.MenuScreens[0] )
								{
#if XBOX
									if ( Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex] != null )
									{
										if ( Engine.InvertY != Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex].GameDefaults.InvertYAxis )
										{
											if ( levelManager.MenuSystem.InvertYItem != null )
											{
												levelManager.MenuSystem.InvertYItem.ComboItem.SelectedComboItem =
													levelManager.MenuSystem.InvertYItem.ComboItem.ComboItems[Convert.ToInt32( Engine.InvertY )];
											}
											else
											{
												Engine.InvertY = Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex].GameDefaults.InvertYAxis;
												if ( Gamer.SignedInGamers[Engine.GamePadDevice.PlayerIndex].GameDefaults.InvertYAxis )
												{
													levelManager.MenuSystem.MenuScreens[7].itemList[4].ComboItem.SelectedComboItem =
														levelManager.MenuSystem.MenuScreens[7].itemList[4].ComboItem.ComboItems[1];
												}
												else
												{
													levelManager.MenuSystem.MenuScreens[7].itemList[4].ComboItem.SelectedComboItem =
														levelManager.MenuSystem.MenuScreens[7].itemList[4].ComboItem.ComboItems[0];
												}
											}
										}
									}
#endif
								}
							}
							break;

						case GamePlayState.Award:
							if ( Engine.GamePadDevice.WasButtonReleased( Buttons.B ) )
							{
								gameState = GamePlayState.Menu;
								levelManager.blockMenuUpdate = false;
							}
							break;

						case GamePlayState.SetLevelPrestigeParams:
							InPrestigeOption();
							break;

						case GamePlayState.MissionStartScreen:
							if ( checkFlashScreenTime.CheckTimeCounter(5))
							{
								levelManager.isPauseingEnabled = true;
								gameState = GamePlayState.Run;
								Player.Reset();
								GameScene.CurrentKill = 0;
								GameScene.CurrentBatKill = 0;
								GameScene.TotalZombiesGenereted = 0;
								SmallBuilding1.noOfZombiesPresent = 0;
								LargeBuilding1.noOfZombiesPresent = 0;
								RoundBuilding1.noOfZombiesPresent = 0;
								RoundBuilding2.noOfZombiesPresent = 0;

								TotalTime = new TimeSpan(0, GameScene.TotalMinutes, GameScene.TotalSeconds);
								gameTimer.Reset();

								for ( int i = 0; i < GameScene.zombies.Count; i++ )
								{
									if ( i < GameScene.TotalZombieToKill )
									{
										GameScene.InitializeZombies(GameScene.zombies[i]);
										GameScene.TotalZombiesGenereted++;
									}
								}


								if ( GameScene.gameMode == GameMode.WeekEndFun )
								{
									GameScene.currentBestTime = TimeSpan.FromTicks( HighScores.GetBestTime(GameScene.currentRound - 1) );
								}

								if ( GameScene.currentRound > 4 )
								{
									for ( int i = 0; i < GameScene.fastZombies.Count; i++ )
									{
										if ( GameScene.TotalZombiesGenereted < GameScene.TotalZombieToKill )
										{
											GameScene.InitializeZombies(GameScene.fastZombies[i]);
											GameScene.TotalZombiesGenereted++;
										}
									}
								}

								int noOfTargets = 0;
								if ( GameScene.currentRound > 4 )
								{
									if ( GameScene.currentRound == 5 )
										noOfTargets = 5;
									else
										noOfTargets = 6;
								}
								else
								{
									noOfTargets = GameScene.ZombieBuilding;
								}

								for ( int i = 0; i < GameScene.roofTargets.Count; i++ )
								{
									if ( GameScene.gameMode == GameMode.Deliverance )
									{
										GameScene.roofTargets[i].isDisplayedHealth = false;
										GameScene.roofTargets[i].HealthBox.sceneObject.Visibility = ObjectVisibility.None;
										
										if ( i < noOfTargets )
										{
											GameScene.roofTargets[i].targetBody.sceneObject.Visibility = ObjectVisibility.Rendered;
											GameScene.roofTargets[i].targetBody.body.EulerRotation = new Vector3(0, ValdaLorUtilities.AngleTo(GameScene.roofTargets[i].targetBody.body.Position, Player.position).Y + MathHelper.ToRadians(180), 0);
											GameScene.roofTargets[i].targetBody.UpdateWorld();
											GameScene.roofTargets[i].health = 100;
											GameScene.roofTargets[i].healthTexPosition = ValdaLorUtilities.Convert3DTo2D(GameScene.roofTargets[i].targetBody.body.Position + new Vector3(0,5,0));
											GameScene.roofTargets[i].SetUpHealth(0,0,50);
										}
										else
										{
											GameScene.roofTargets[i].targetBody.sceneObject.Visibility = ObjectVisibility.None;
											GameScene.roofTargets[i].targetBody.UpdateWorld();
										}
									}
									else
									{
										GameScene.roofTargets[i].targetBody.sceneObject.Visibility = ObjectVisibility.None;
										GameScene.roofTargets[i].targetBody.UpdateWorld();
									}
								}

								GameScene.TotalBatGenereted = 0;
								for ( int i = 0; i < GameScene.lstBats.Count; i++ )
								{
									GameScene.lstBats[i].isDead = false;
									GameScene.lstBats[i].Body.AnimationSceneObject.Visibility = ObjectVisibility.Rendered;
									GameScene.lstBats[i].Body.position = DPSFHelper.RandomVectorBetweenTwoVectors(batMinPosition, batMaxPosition);
									GameScene.lstBats[i].nextPosition = DPSFHelper.RandomVectorBetweenTwoVectors(batMinPosition, batMaxPosition);
									GameScene.lstBats[i].isAttacking = false;
									GameScene.lstBats[i].isAttackingTarget = false;
									GameScene.lstBats[i].speed = RandomVarClass.GetRandomInt(10, 15) * 0.01f;
									if ( GameScene.lstBats[i].target != null )
										GameScene.lstBats[i].target.isBatAttacking = false;
									GameScene.TotalBatGenereted++;
								}
							}
							break;

						case GamePlayState.Run:
							if ( GameScene.gameMode == GameMode.Deliverance )
							{
								for ( int i = 0; i < GameScene.ZombieBuilding; i++ )
								{
									if ( GameScene.roofTargets[i].health <= 0 )
									{
										gameState = GamePlayState.FailScreen;
										textureDefthValue = 0;
										messageScale = 0.5f;
										levelManager.isPauseingEnabled = false;
										FailMassage = "You Failed to save them";
									}
								}
							}
							if ( !( GameScene.CurrentKill < GameScene.TotalZombieToKill ) )
							{
								if ( GameScene.gameMode != GameMode.WeekEndFun || ( GameScene.gameMode == GameMode.WeekEndFun && GameScene.CurrentBatKill >= GameScene.TotalBatToKill ) )
								{
									gameState = GamePlayState.DisplayRoundData;
									levelManager.isPauseingEnabled = false;

									int prestigePointsEarned = 0;
									if ( GameScene.EnableBreathing )
										prestigePointsEarned += 100 * GameScene.currentRound;
									if ( GameScene.EnableOnlyHeadShotKill )
										prestigePointsEarned += 100 * GameScene.currentRound;
									if ( GameScene.EnableBatAttack )
										prestigePointsEarned += 100 * GameScene.currentRound;

									Player.prestigePoints += prestigePointsEarned;

									UpdateScoreData();

									lstLevelEndData.Clear();
									lstLevelEndData.Add("Round finished successfully");
									lstLevelEndData.Add("Prestige Points Earned: " + prestigePointsEarned);

									if ( GameScene.gameMode == GameMode.Mission )
									{
										int timeBonus = ( int )CurrentTime.TotalSeconds * 10;
										Player.MoneyLeft += timeBonus;
										lstLevelEndData.Add("Time Bonus: $ " + timeBonus);
									}

									if ( GameScene.gameMode == GameMode.WeekEndFun )
									{
										if ( GameScene.currentBestTime == TimeSpan.Zero
											|| GameScene.timer < GameScene.currentBestTime )
										{
											GameScene.currentBestTime = GameScene.timer;
											HighScores.SetNewBestTime( GameScene.currentRound - 1, GameScene.timer.Ticks);
											lstLevelEndData.Add("New Record Time: " + GameScene.timer.ToString().Substring(0, 8));
										}
									}

									if ( GameScene.currentRound == 1 )
									{
										lstLevelEndData.Add("Tip: Buy Zombie-Scope for spotting zombies");
									}
									else if ( GameScene.currentRound == 2 )
									{
										lstLevelEndData.Add("Tip: Buy sufficient ammunition for the mission");
									}
									else if ( GameScene.currentRound == 3 )
									{
										lstLevelEndData.Add("Tip: Headshots give more bounty");
									}
									else if ( GameScene.currentRound == 4 )
									{
										lstLevelEndData.Add("Tip: Earn more prestige points");
									}
									else if ( GameScene.currentRound == 5 )
									{
										lstLevelEndData.Add("Tip: Adjust aim sentivity for better experience");
									}

									messageNumber = 0;
									closeLastMessage = false;
									messageScale = 0.5f;
									RoundDataDisplay = lstLevelEndData[messageNumber];

									GameScene.achivementTime.Reset();
								}

							}
							
#if XBOX
							if ( Engine.GamePadDevice.IsButtonDown( Buttons.X ) || Engine.KeyBoardDevice.IsKeyDown( Keys.X ) )
							{
								tempBox.Orientation = tempBox.Orientation * Quaternion.CreateFromAxisAngle(Vector3.Up, 0.001f);
							}
#endif
							if ( Engine.KeyBoardDevice.IsKeyDown( Keys.N ) )
							{
								Player.sniperGun.body.Position = CustomVector3(-20.769f, 40, 736.666f);
							}
							if ( Engine.KeyBoardDevice.IsKeyDown( Keys.M ) )
							{
								Player.sniperGun.body.Position = new Vector3(-4, 70.2f, 0);
							}

							Player.UpDate();
							IsBatAttacking = false;
							UpDateBat();
							UpdateVibration();

							GameScene.LargeBuilding1RoofCollisionTest();
							
							GameScene.zombieAttackingCivilian = false;
							for ( int i = 0; i < GameScene.roofTargets.Count; i++ )
							{
								GameScene.roofTargets[i].isZombieAttacking = false;
							}

							for ( int i = 0; i < GameScene.zombies.Count; i++ )
							{
								GameScene.zombies[i].Update();
								if ( keyboardDevice.IsKeyDown( Keys.R ) && GameScene.zombies[i].isDead )
								{
									GameScene.zombies[i].Body.position = CustomVector3(RandomVarClass.GetRandomInt(-200, 200), 0, RandomVarClass.GetRandomInt(-200, 200));
									GameScene.zombies[i].Body.PlayInLoop = true;
									GameScene.zombies[i].Body.PlayAnimation("Walk", TimeSpan.FromSeconds(0));
									GameScene.zombies[i].Body.speed = ( RandomVarClass.GetRandomFloat() / 2 * 0.1f ) + 0.01f;
									GameScene.zombies[i].currentFloor = 0;
									GameScene.zombies[i].isDead = false;
									GameScene.zombies[i].targetPosition = Vector3.Zero;
									GameScene.zombies[i].currentLocation = ZombiePosition.OutSideBuilding;
								}
							}

							for ( int i = 0; i < GameScene.fastZombies.Count; i++ )
							{
								GameScene.fastZombies[i].Update();
							}

							GameScene.Update();

							#region Game End Conditions
							if ( gameState == GamePlayState.Run && ( Player.IsOutofAmmo || Player.Health <= 0) )
							{
								gameState = GamePlayState.FailScreen;
								textureDefthValue = 0;
								messageScale = 0.5f;
								levelManager.isPauseingEnabled = false;
								if ( Player.IsOutofAmmo )
								{
									FailMassage = "You are Out of Ammo";
								}
								else
								{
									FailMassage = "You are Dead";
								}
							}
							#endregion

							if ( GameScene.showAchivementUnlock )
							{
								ShowAchivementUnlocked();
								
							}

							GameScene.UpdateTargetHealth();
						
							break;

						case GamePlayState.DisplayRoundData:
							if ( GameScene.showAchivementUnlock )
							{
								ShowAchivementUnlocked();
							}
							UpdateVibration();
							if ( !showLastMessage )
							{
								if ( GameScene.achivementTime.CheckTimeCounter(2f) )
								{
									showLastMessage = true;
								}
							}
							else
							{
								ShowLastMessages();
							}

							break;

						case GamePlayState.EndTransitionScreen:
							UpdateVibration();
							if ( textureDefthValue < 1 )
								textureDefthValue += 0.005f;
							else
							{
								if ( GameScene.currentRound > 15 && GameScene.gameMode != GameMode.WeekEndFun )
								{
									gameState = GamePlayState.EndScreen;
								}
								else
								{
									gameState = GamePlayState.FinishScreen;

									
								}

							}
							break;

						case GamePlayState.EndScreen:
							if ( ValdaLor.Engine.GamePadDevice.WasButtonReleased( Buttons.A ) )
							{
								Player.Reset();
								level1.LevelThresholdReached = true;
								BackTMenuReset();
							}
							break;

						case GamePlayState.FailScreen:
							UpdateVibration();
							messageScale += 0.01f;
							if ( textureDefthValue < 1 )
								textureDefthValue += 0.0025f;
							else
							{
								Player.Reset();
								level1.LevelThresholdReached = true;
								BackTMenuReset();
							}

							break;

						case GamePlayState.FinishScreen:
							if ( ValdaLor.Engine.GamePadDevice.WasButtonReleased( Buttons.A ) )
							{
								gameState = GamePlayState.MissionStartScreen;
								MissionStartConditions();
							}
							if ( ValdaLor.Engine.GamePadDevice.WasButtonReleased( Buttons.X ) )
							{
								gameState = GamePlayState.WeaponShopScreen;
							}
							if ( ValdaLor.Engine.GamePadDevice.WasButtonReleased( Buttons.Y ) )
							{
								gameState = GamePlayState.SetLevelPrestigeParams;
								levelManager.isPauseingEnabled = false;
								settingXpos = -50;
							}
							break;

						case GamePlayState.WeaponShopScreen:
							InShop();
							break;
					}

					if ( gameState == GamePlayState.Menu || gameState == GamePlayState.Run )
					{
						if ( ValdaLor.Engine.GameSound != null && !gameHasControl && MediaPlayer.GameHasControl )
						{
							if ( ValdaLor.Engine.GameSound.mBackgroundMusic != null )
								MediaPlayer.Play( ValdaLor.Engine.GameSound.mBackgroundMusic );
							gameHasControl = true;
						}

						gameHasControl = MediaPlayer.GameHasControl;
					}

					if ( LevelManager.IsBacktoMenuCalled )
					{
						BackTMenuReset();
						trailOnce = false;
						survivalTimer.Reset();
						GameScene.TotalMinutes = 2;
						TotalTime = new TimeSpan(0, GameScene.TotalMinutes, 0);
						gameTimer.Reset();
						camera.FOV = 50;
						Player.sniperGun.sceneObject.Visibility = ObjectVisibility.Rendered;
						Player.Hand.sceneObject.Visibility = ObjectVisibility.Rendered;
						Engine.StateOfGame = StateOfGame.None;
					}
					if ( !threadFlag )
						ValdaLor.Engine.Update( gameTime );
					ResumeSound_Vibration();
				}
				else
				{
					if ( LevelManager.IsBacktoMenuCalled )
					{
						trailOnce = false;
						BackTMenuReset();
						GameScene.TotalMinutes = 2;
						TotalTime = new TimeSpan(0, GameScene.TotalMinutes, 0);
						gameTimer.Reset();
						camera.FOV = 50;
						Player.sniperGun.sceneObject.Visibility = ObjectVisibility.Rendered;
						Player.Hand.sceneObject.Visibility = ObjectVisibility.Rendered;
						Engine.StateOfGame = StateOfGame.None;
					}
					ValdaLor.Engine.Update(gameTime);
				}
				#endregion
			}
			else
			{
				if ( Engine.StateOfGame != StateOfGame.Paused )
					if ( !gameTimer.pauseStarted )
						gameTimer.pauseFlagStart = true;
				if ( Engine.StateOfGame != StateOfGame.Paused )
					if ( !survivalTimer.pauseStarted )
						survivalTimer.pauseFlagStart = true;
				PauseSound_Vibration();
				
			}

            GameScene.bloodParticleSystemTemplate.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            GameScene.blood1ParticleSystem.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            GameScene.bloodParticleSystemFPS.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
           
            base.Update(gameTime);
        }
    }
}
