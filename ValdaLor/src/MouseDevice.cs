/*
 * Polls the XNA mouse once per Update, keeping the previous and current states, and derives
 * movement delta, scroll delta and the list of held buttons. It raises ButtonPressed,
 * ButtonReleased and ButtonHeld for each button by comparing the two states. When
 * ResetMouseAfterUpdate is true the cursor is warped back to the viewport centre every update, so
 * Delta is the offset from the centre. Otherwise Delta is the change between successive positions.
 * The current state is static and shared, so the static queries reflect whichever instance updated
 * last, while last belongs to each instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;

namespace ValdaLor
{
    public class MouseDevice : InputDevice<MouseState>, IDisposable
    {
        MouseState last;
        /// <summary>
        /// Static, so State and the static button queries return the state most recently polled by
        /// any instance.
        /// </summary>
        static MouseState current;
        public override MouseState State
        {
            get { return current; }
        }
        /// <summary>
        /// Rebuilt at the end of each Update; null before the first one.
        /// </summary>
        MouseButtons[] currentButtons;

        Vector2 position;
        public Vector2 Position
        {
            set
            {
                position = value;
                // Also moves the real cursor, so assigning Position warps the pointer.
                Mouse.SetPosition((int)value.X, (int)value.Y);
            }

            get
            {
                return position;
            }
        }

        /// <summary>
        /// Change in the wheel's running total between the last two updates; going from 360 to 240
        /// gives -120.
        /// </summary>
        float scrollDelta;
        /// <summary>
        /// Gets the current scroll wheel value of the mouse.
        /// </summary>
        public float ScrollPosition
        {
            get { return current.ScrollWheelValue; }
        }
        public float ScrollDelta
        {
            get
            {
                return scrollDelta;
            }
        }

        Vector2 delta = Vector2.Zero;
        public Vector2 Delta
        {
            get
            {
                return delta;
            }
        }

        bool resetMouseAfterUpdate = true;
        public bool ResetMouseAfterUpdate
        {
            set
            {
                resetMouseAfterUpdate = value; 
            }

            get
            {
                return resetMouseAfterUpdate; 
            }
        }

        List<MouseButtons> pressed = new List<MouseButtons>();

        public event InputEventHandler<MouseButtons, MouseState> ButtonPressed;
        public event InputEventHandler<MouseButtons, MouseState> ButtonReleased;
        public event InputEventHandler<MouseButtons, MouseState> ButtonHeld;

        public MouseDevice()
        {
            // start game with mouse in the centre of window
            if(resetMouseAfterUpdate) Position = new Vector2(Engine.GraphicsDevice.Viewport.Width / 2, Engine.GraphicsDevice.Viewport.Height / 2);
            // Seeding current means the first Update compares against a real state, so the first
            // scroll delta is not the whole accumulated wheel value.
            current = Mouse.GetState();
        }

        public MouseButtons[] PressedButtons()
        {
            return currentButtons;
        }

        public override void Update()
        {
            last = current;

            // Taken from last, since current is about to be replaced.
            float previousScrollValue = last.ScrollWheelValue;

            current = Mouse.GetState();
            // Reused every update and refilled by the loop below.
            pressed.Clear();
            scrollDelta = ScrollPosition - previousScrollValue;

            if (resetMouseAfterUpdate)
            {
                Vector2 centre = new Vector2(Engine.GraphicsDevice.Viewport.Width / 2, Engine.GraphicsDevice.Viewport.Height / 2);

                // With an 800x600 viewport the centre is (400,300), so a cursor at (410,295) gives
                // a delta of (10,-5). The warp below then makes the next frame measure from the
                // centre again.
                delta = new Vector2(current.X - centre.X, current.Y - centre.Y);

                // Goes through the Position setter, which calls Mouse.SetPosition.
                Position = centre;
            }
            else
            {
                delta = new Vector2(current.X - last.X, current.Y - last.Y);
                // The field is set directly, so the cursor is not moved.
                position = new Vector2(current.X, current.Y);
            }
              
                // Every MouseButtons value is checked in enum order. Pressed (up then down),
                // Released (down then up) and Held (down then down) exclude each other, so each
                // button fires at most one event per update. Handlers already see the new current
                // state and delta, but PressedButtons still returns the previous update's array
                // until the loop ends.
                List<MouseButtons> values = Util.GetEnumValues<MouseButtons>();
                for (int i = 0; i < values.Count; i++)
                {
                    if (IsButtonDown(values[i])) pressed.Add(values[i]);
                    if (WasButtonPressed(values[i])) if (ButtonPressed != null) ButtonPressed(this, new InputDeviceEventArgs<MouseButtons, MouseState>(values[i], this));
                    if (WasButtonReleased(values[i])) if (ButtonReleased != null) ButtonReleased(this, new InputDeviceEventArgs<MouseButtons, MouseState>(values[i], this));
                    if (WasButtonHeld(values[i])) if (ButtonHeld != null) ButtonHeld(this, new InputDeviceEventArgs<MouseButtons, MouseState>(values[i], this));  
                }
             
            // Snapshot returned by PressedButtons until the next Update.
            currentButtons = pressed.ToArray();
        }

        /// <summary>
        /// Returns a bool value to determine whether the button in the current state is down. 
        /// </summary>
        public static bool IsButtonDown(MouseButtons Button)
        {
            // Reads the shared static state, not any one instance's.
            return IsButtonDown(Button, current);
        }
        private static bool IsButtonDown(MouseButtons Button, MouseState State)
        {
            return GetButtonState(Button, State) == ButtonState.Pressed;
        }

        /// <summary>
        /// Returns a bool value to determine whether the button in the current state is up. 
        /// </summary>
        public static bool IsButtonUp(MouseButtons Button)
        {
            return IsButtonUp(Button, current);
        }
        private static bool IsButtonUp(MouseButtons Button, MouseState State)
        {
            return GetButtonState(Button, State) == ButtonState.Released;
        }

        /// <summary>
        /// Returns a bool value to determine whether the button was pressed. 
        /// </summary>
        public bool WasButtonPressed(MouseButtons Button)
        {
            // Edge detection uses this instance's last state against the shared current state.
            if (IsButtonUp(Button, last) && IsButtonDown(Button, current)) return true;
            else return false;
        }

        /// <summary>
        /// Returns a bool value to determine whether the button was released. 
        /// </summary>
        public bool WasButtonReleased(MouseButtons Button)
        {
            if (IsButtonDown(Button, last) && IsButtonUp(Button, current)) return true;
            else return false;
        }

        /// <summary>
        /// Returns a bool value to determine whether the button was held. 
        /// </summary>
        public bool WasButtonHeld(MouseButtons Button)
        {
            if (IsButtonDown(Button, last) && IsButtonDown(Button, current)) return true;
            else return false;
        }

        private static ButtonState GetButtonState(MouseButtons Button, MouseState State)
        {
            // Values not matched here count as released, so they never appear in the pressed list
            // or trigger events.
            if (Button == MouseButtons.Left) return State.LeftButton;
            else if (Button == MouseButtons.Middle) return State.MiddleButton;
            else if (Button == MouseButtons.Right) return State.RightButton;
            else if (Button == MouseButtons.X1) return State.XButton1;
            else if (Button == MouseButtons.X2) return State.XButton2;
            else return ButtonState.Released;
        }

        public void Dispose()
        {
            Dispose(true); GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(Boolean disposing)
        {
            lock (this)
            {
                if (disposing) { }
            }
        }
    }
}
