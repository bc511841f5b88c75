/*
 * Runs the prestige options screen from gamepad input. Up and down move a wrapping selection index
 * over lstPrestigeCheckBox, and Y flips the selected box unless it is locked. Releasing A copies
 * the first three boxes into GameScene flags and changes gameState.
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
        private void InPrestigeOption()
        {
            if (Engine.GamePadDevice.WasButtonPressed(Buttons.LeftThumbstickDown) ||
                 Engine.GamePadDevice.WasButtonPressed(Buttons.DPadDown))
            {
                Engine.GameSound.SoundName = "selection";
                Engine.GameSound.PlaySound();

                // Stepping past the end wraps to the top; with three boxes, index 2 becomes 3 and
                // is reset to 0.
                CheckBox.selectedItem++;

                if (CheckBox.selectedItem >= lstPrestigeCheckBox.Count)
                {
                    CheckBox.selectedItem = 0;
                }
            }
            else if(Engine.GamePadDevice.WasButtonPressed(Buttons.LeftThumbstickUp) ||
                    Engine.GamePadDevice.WasButtonPressed(Buttons.DPadUp))
            {
                Engine.GameSound.SoundName = "selection";
                Engine.GameSound.PlaySound();
 
                CheckBox.selectedItem--;

                if (CheckBox.selectedItem < 0)
                {
                    // Wraps the other way; with three boxes, 0 minus 1 becomes 2.
                    CheckBox.selectedItem = lstPrestigeCheckBox.Count - 1;
                }              
            }
            // This test is apart from the movement branch, so a move and a toggle in one call both
            // apply, and the toggle lands on the newly selected box.
            if (Engine.GamePadDevice.WasButtonPressed(Buttons.Y))
            {
                if (!lstPrestigeCheckBox[CheckBox.selectedItem].IsLocked)
                {
                    Engine.GameSound.SoundName = "selection";
                    Engine.GameSound.PlaySound();

                    lstPrestigeCheckBox[CheckBox.selectedItem].IsChecked = !lstPrestigeCheckBox[CheckBox.selectedItem].IsChecked;
                }
            }

            if (Engine.GamePadDevice.WasButtonReleased(Buttons.A))
            {
               
                // Only the first confirmation goes to the mission start screen and turns off
                // pausing; once prestigeSetOnce is set, later confirmations go to the finish
                // screen.
                if (!GameScene.prestigeSetOnce)
                {
                    gameState = GamePlayState.MissionStartScreen;
                    GameScene.prestigeSetOnce = true;
                  levelManager.isPauseingEnabled = false;
                }
                else
                {
                    gameState = GamePlayState.FinishScreen;
                }

                // Fixed indices tie boxes to options, so the list needs at least three entries in
                // this order.
                GameScene.EnableBreathing = lstPrestigeCheckBox[0].IsChecked;
                GameScene.EnableOnlyHeadShotKill = lstPrestigeCheckBox[1].IsChecked;
                GameScene.EnableBatAttack = lstPrestigeCheckBox[2].IsChecked;
            }
        }

    }
}
