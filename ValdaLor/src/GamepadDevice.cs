/*
 * One game pad as an input component: keeps last and current state each Update, and the motor
 * speeds last asked for, so vibration can be paused and resumed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ValdaLor
{
    /// <summary>
    /// Reads GamePad.GetState for a single PlayerIndex, and the button queries compare the
    /// snapshots from the last two Updates. The vibration methods share the stored motor speeds and
    /// the paused flag, so speeds set while paused take effect on resume.
    /// </summary>
    public class GamepadDevice : InputDevice<GamePadState>
    {
        PlayerIndex playerIndex;
        GamePadState last;
        GamePadState current;

        public float leftMotor;
        public float rightMotor;
        public bool vibrationPaused;

        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }

        public override GamePadState State
        {
            get { return current; }
        }

        public bool IsConnected
        {
            get { return current.IsConnected; }
        }

        public GamepadDevice(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
            current = GamePad.GetState(playerIndex);
            // Starting last equal to current means no press or release is reported before the
            // first Update.
            last = current;
        }

        public override void Update()
        {
            // Shifting before reading makes a press or release show for exactly one Update: up
            // then down gives a press, and down on both reads gives none.
            last = current;
            current = GamePad.GetState(playerIndex);
        }

        public bool IsButtonDown(Buttons button)
        {
            return current.IsButtonDown(button);
        }

        public bool WasButtonPressed(Buttons button)
        {
            return last.IsButtonUp(button) && current.IsButtonDown(button);
        }

        public bool WasButtonReleased(Buttons button)
        {
            return last.IsButtonDown(button) && current.IsButtonUp(button);
        }

        public void SetVibration(float left, float right)
        {
            leftMotor = left;
            rightMotor = right;
            // While paused, the speeds are only stored, and ResumeVibration later sends them.
            if (!vibrationPaused)
            {
                GamePad.SetVibration(playerIndex, left, right);
            }
        }

        public void PauseVibration()
        {
            vibrationPaused = true;
            // The stored speeds are kept; only the motors are stopped.
            GamePad.SetVibration(playerIndex, 0, 0);
        }

        public void ResumeVibration()
        {
            vibrationPaused = false;
            GamePad.SetVibration(playerIndex, leftMotor, rightMotor);
        }
    }
}
