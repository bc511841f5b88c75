/*
 * Runs the weapon shop screen, which Update calls once per frame while gameState is
 * WeaponShopScreen. Left and right input move a highlight through GameScene.lstWeaponItems,
 * wrapping at both ends. Releasing A buys or restocks the highlighted item, choosing what to do by
 * its WeaponName string. Releasing X returns to FinishScreen. The method works entirely through
 * shared state: GameScene.selectedWeaponItem and each item's isSelected flag, Player.MoneyLeft,
 * and the ammo counts held on the player's Weapon objects.
 */
using System;
using System.Linq;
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
        /// <summary>
        /// Each check uses pressed or released edges rather than held state, so holding a direction
        /// moves the highlight once, not once per frame. GameScene.lstWeaponItems must be
        /// non-empty, because the current index is read before it is changed.
        /// </summary>
        private void InShop()
        {
            // Because this is an if/else-if pair, pressing right and left in the same frame moves
            // only right.
            if (Engine.GamePadDevice.WasButtonPressed(Buttons.LeftThumbstickRight) ||
                 Engine.GamePadDevice.WasButtonPressed(Buttons.DPadRight))
            {
                // The old item is deselected before the index changes, so the highlight moves
                // instead of being copied onto the new item.
                GameScene.lstWeaponItems[GameScene.selectedWeaponItem].isSelected = false;
                GameScene.selectedWeaponItem++;
                // Wraps forward. With 5 items, index 4 becomes 5, which equals Count, so it resets
                // to 0.
                if (GameScene.selectedWeaponItem == GameScene.lstWeaponItems.Count)
                {
                    GameScene.selectedWeaponItem = 0;
                }
                GameScene.lstWeaponItems[GameScene.selectedWeaponItem].isSelected = true;
        
                Engine.GameSound.SoundName = "selection";
                Engine.GameSound.PlaySound();

            }
            else if(Engine.GamePadDevice.WasButtonPressed(Buttons.LeftThumbstickLeft) ||
                    Engine.GamePadDevice.WasButtonPressed(Buttons.DPadLeft))
            {
                GameScene.lstWeaponItems[GameScene.selectedWeaponItem].isSelected = false;
                GameScene.selectedWeaponItem--;

                // Wraps backward. Index 0 becomes -1, which maps to Count - 1, for example 4 with
                // 5 items.
                if (GameScene.selectedWeaponItem == -1)
                {
                    GameScene.selectedWeaponItem = GameScene.lstWeaponItems.Count - 1;
                }
                GameScene.lstWeaponItems[GameScene.selectedWeaponItem].isSelected = true;
           
                Engine.GameSound.SoundName = "selection";
                Engine.GameSound.PlaySound();
                
            }

            // Every purchase is taken only when MoneyLeft covers the cost being charged. If it
            // does not, nothing changes and no sound plays.
            if (Engine.GamePadDevice.WasButtonReleased(Buttons.A))
            {
                switch (GameScene.lstWeaponItems[GameScene.selectedWeaponItem].WeaponName)
                {                   
                    // This item has no purchase step and only sells ammo boxes at AmunoPrice. For
                    // example, with noOfRoundsPerBox 10 and totalBullets 5, one box gives 15
                    // bullets, and that total is copied into the shop item's amunoWithPlayer for
                    // display.
                    case "OldSniper":
                    if (Player.MoneyLeft >= GameScene.lstWeaponItems[GameScene.selectedWeaponItem].AmunoPrice)
                    {
                        Engine.GameSound.SoundName = "selection";
                        Engine.GameSound.PlaySound();

                        // Takes slot 0 of lstWeapons directly and writes the class-level
                        // currentWeapon field. The other cases instead look up a local weapon by
                        // name.
                        currentWeapon = Player.lstWeapons[0];

                        if (currentWeapon != null)
                        {
                            currentWeapon.noOfAmmunoBox++;
                            currentWeapon.totalBullets += currentWeapon.noOfRoundsPerBox;
                            GameScene.lstWeaponItems[GameScene.selectedWeaponItem].amunoWithPlayer = currentWeapon.totalBullets;
                        }

                        Player.MoneyLeft -= GameScene.lstWeaponItems[GameScene.selectedWeaponItem].AmunoPrice;
                    }
                    break;
                    case "NewSniper":
                    // The first A press pays Price, sets IsBought and makes lstWeapons[1]
                    // available. Later presses buy ammo boxes at AmunoPrice instead.
                    if (!GameScene.lstWeaponItems[GameScene.selectedWeaponItem].IsBought)
                    {
                        if (Player.MoneyLeft >= GameScene.lstWeaponItems[GameScene.selectedWeaponItem].Price)
                        {
                            Engine.GameSound.SoundName = "selection";
                            Engine.GameSound.PlaySound();

                            GameScene.lstWeaponItems[GameScene.selectedWeaponItem].IsBought = true;
                            Player.MoneyLeft -= GameScene.lstWeaponItems[GameScene.selectedWeaponItem].Price;
                            // Because the IsBought flag gates this branch, the weapon is added to
                            // lstAvailableWeapons only once while the flag stays set.
                            Player.lstAvailableWeapons.Add(Player.lstWeapons[1]);
                        }
                        else
                        {
                        }
                    }
                    else
                    {



                        if (Player.MoneyLeft >= GameScene.lstWeaponItems[GameScene.selectedWeaponItem].AmunoPrice)
                        {
                            Engine.GameSound.SoundName = "selection";
                            Engine.GameSound.PlaySound();

                            // Finds the Weapon whose Name equals the shop item's WeaponName. If
                            // none matches, the bullet counts are left unchanged.
                            Weapon currentWeapon = ValdaLorUtilities.Find<Weapon>(Player.lstWeapons, 
                                delegate(Weapon w)
                                {
                               return w.Name == GameScene.lstWeaponItems[GameScene.selectedWeaponItem].WeaponName;
                             });

                            if (currentWeapon != null)
                            {
                                currentWeapon.noOfAmmunoBox++;
                                currentWeapon.totalBullets += currentWeapon.noOfRoundsPerBox;
                                GameScene.lstWeaponItems[GameScene.selectedWeaponItem].amunoWithPlayer = currentWeapon.totalBullets;
                            }

                            Player.MoneyLeft -= GameScene.lstWeaponItems[GameScene.selectedWeaponItem].AmunoPrice;
                            
                        }
                        else
                        {
                        }
                    }
                    break;
                    // Follows the same buy-then-restock pattern as NewSniper, but unlocks
                    // lstWeapons[2].
                    case "NewGoodSniper":
                    if (!GameScene.lstWeaponItems[GameScene.selectedWeaponItem].IsBought)
                    {
                        if (Player.MoneyLeft >= GameScene.lstWeaponItems[GameScene.selectedWeaponItem].Price)
                        {
                            Engine.GameSound.SoundName = "selection";
                            Engine.GameSound.PlaySound();

                            GameScene.lstWeaponItems[GameScene.selectedWeaponItem].IsBought = true;
                            Player.MoneyLeft -= GameScene.lstWeaponItems[GameScene.selectedWeaponItem].Price;
                            Player.lstAvailableWeapons.Add(Player.lstWeapons[2]);
                        }
                        else
                        {
                        }
                    }
                    else
                    {

                         if (Player.MoneyLeft >= GameScene.lstWeaponItems[GameScene.selectedWeaponItem].AmunoPrice)
                        {
                            Engine.GameSound.SoundName = "selection";
                            Engine.GameSound.PlaySound();

                            Weapon currentWeapon = ValdaLorUtilities.Find<Weapon>(Player.lstWeapons, 
                                delegate(Weapon w)
                                {
                               return w.Name == GameScene.lstWeaponItems[GameScene.selectedWeaponItem].WeaponName;
                             });

                            if (currentWeapon != null)
                            {
                                currentWeapon.noOfAmmunoBox++;
                                currentWeapon.totalBullets += currentWeapon.noOfRoundsPerBox;
                                GameScene.lstWeaponItems[GameScene.selectedWeaponItem].amunoWithPlayer = currentWeapon.totalBullets;
                            }

                            Player.MoneyLeft -= GameScene.lstWeaponItems[GameScene.selectedWeaponItem].AmunoPrice;
                            
                        }
                        else
                        {
                        }
                    }
                    break;
                    // The first purchase grants the scope and sets the battery count to 2. Each
                    // later purchase costs AmunoPrice and adds one battery.
                    case "ZombieTrackerScope":
                    if (!GameScene.lstWeaponItems[GameScene.selectedWeaponItem].IsBought)
                    {
                        if (Player.MoneyLeft >= GameScene.lstWeaponItems[GameScene.selectedWeaponItem].Price)
                        {
                            Engine.GameSound.SoundName = "selection";
                            Engine.GameSound.PlaySound();

                            GameScene.lstWeaponItems[GameScene.selectedWeaponItem].IsBought = true;
                            Player.hasScope = true;
                            Player.MoneyLeft -= GameScene.lstWeaponItems[GameScene.selectedWeaponItem].Price;
                            Player.ScopeBatteryLeft = 2;
                        }
                        else
                        {
                        }
                    }
                    else
                    {

                        if (Player.MoneyLeft >= GameScene.lstWeaponItems[GameScene.selectedWeaponItem].AmunoPrice)
                        {
                            Engine.GameSound.SoundName = "selection";
                            Engine.GameSound.PlaySound();

                            Player.MoneyLeft -= GameScene.lstWeaponItems[GameScene.selectedWeaponItem].AmunoPrice;
                            Player.ScopeBatteryLeft++;
                        }
                        else
                        {
                        }
                    }                   
                    break;
                    // Restores 5 health per purchase without going over 100. For example, 90
                    // becomes 95, and 97 is set to exactly 100 at the full AmunoPrice. At 100 or
                    // more, nothing is bought.
                    case "HealthPack":
                        if (Player.MoneyLeft >= GameScene.lstWeaponItems[GameScene.selectedWeaponItem].AmunoPrice)
                        {
                            if(Player.Health <= 95)
                            {
                                Player.MoneyLeft -= GameScene.lstWeaponItems[GameScene.selectedWeaponItem].AmunoPrice;
                                Player.Health += 5;
                                Engine.GameSound.SoundName = "selection";
                                Engine.GameSound.PlaySound();
                            }
                            else if(Player.Health < 100f)
                            {
                                Player.MoneyLeft -= GameScene.lstWeaponItems[GameScene.selectedWeaponItem].AmunoPrice;
                                Player.Health = 100f;
                                Engine.GameSound.SoundName = "selection";
                                Engine.GameSound.PlaySound();
                            }
                        }
                        else
                        {
                        }
                        break;

                }
            }

            // Checked after the A handling, so a purchase made in the same frame still goes
            // through before the screen returns to FinishScreen.
            if (Engine.GamePadDevice.WasButtonReleased(Buttons.X))
            {
                gameState = GamePlayState.FinishScreen;
            }
        }

    }
}
