/*
 * The keyboard as an input component: keeps last and current state each Update, as MouseDevice
 * does, so presses and releases can be told apart from held keys.
 */
using Microsoft.Xna.Framework.Input;

namespace ValdaLor
{
    public class KeyboardDevice : InputDevice<KeyboardState>
    {
        KeyboardState last;
        KeyboardState current;

        public override KeyboardState State
        {
            get { return current; }
        }

        public KeyboardDevice()
        {
            current = Keyboard.GetState();
            last = current;
        }

        public override void Update()
        {
            last = current;
            current = Keyboard.GetState();
        }

        public bool IsKeyDown(Keys key)
        {
            return current.IsKeyDown(key);
        }

        public bool WasKeyPressed(Keys key)
        {
            return last.IsKeyUp(key) && current.IsKeyDown(key);
        }

        public bool WasKeyReleased(Keys key)
        {
            return last.IsKeyDown(key) && current.IsKeyUp(key);
        }
    }
}
