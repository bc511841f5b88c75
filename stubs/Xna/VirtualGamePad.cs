// Stand-in for an Xbox 360 game pad (a device). When no pad is plugged in, it attaches an SDL
// virtual game controller (through libSDL2-2.0.so.0, which MonoGame loads) and sets its buttons
// from keyboard keys each frame, so GamePad.GetState(PlayerIndex.One) reports a connected pad.
// Keys the game reads itself are left alone, except where key and button already do the same
// thing (Enter-A, Escape-B, P-Start). The sticks stay centred (the game's own keys steer).
//
//   Key        Pad button
//   Enter      A
//   Escape     B
//   X          X
//   Y          Y
//   P          Start
//   Backspace  Back
//   T          D-pad Up
//   G          D-pad Down
//   F          D-pad Left
//   H          D-pad Right
//   Q          Left shoulder
//   E          Right shoulder
//   1          Left trigger
//   2          Right trigger
//   3          Left stick click
//   4          Right stick click
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public class VirtualGamePad : GameComponent
    {
        const string Sdl = "libSDL2-2.0.so.0";
        const int JoystickTypeGameController = 1;
        const int AxisCount = 6;
        const int LeftTriggerAxis = 4;
        const int RightTriggerAxis = 5;

        // Virtual button i is SDL game-controller button i (a, b, x, y, back, guide, start,
        // leftstick, rightstick, leftshoulder, rightshoulder, dpup, dpdown, dpleft, dpright).
        static readonly Keys?[] buttonKeys =
        {
            Keys.Enter, Keys.Escape, Keys.X, Keys.Y, Keys.Back, null, Keys.P,
            Keys.D3, Keys.D4, Keys.Q, Keys.E, Keys.T, Keys.G, Keys.F, Keys.H
        };

        const string Mapping = ",Keyboard Game Pad,a:b0,b:b1,x:b2,y:b3,back:b4,guide:b5,start:b6,"
            + "leftstick:b7,rightstick:b8,leftshoulder:b9,rightshoulder:b10,dpup:b11,dpdown:b12,"
            + "dpleft:b13,dpright:b14,leftx:a0,lefty:a1,rightx:a2,righty:a3,lefttrigger:+a4,righttrigger:+a5,";

        [StructLayout(LayoutKind.Sequential)]
        struct JoystickGuid
        {
            public ulong Low;
            public ulong High;
        }

        [DllImport(Sdl)]
        static extern int SDL_NumJoysticks();

        [DllImport(Sdl)]
        static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);

        [DllImport(Sdl)]
        static extern JoystickGuid SDL_JoystickGetDeviceGUID(int deviceIndex);

        [DllImport(Sdl)]
        static extern unsafe void SDL_JoystickGetGUIDString(JoystickGuid guid, byte* text, int size);

        [DllImport(Sdl)]
        static extern int SDL_GameControllerAddMapping([MarshalAs(UnmanagedType.LPUTF8Str)] string mapping);

        [DllImport(Sdl)]
        static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport(Sdl)]
        static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        [DllImport(Sdl)]
        static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        [DllImport(Sdl)]
        static extern void SDL_JoystickUpdate();

        [DllImport(Sdl)]
        static extern IntPtr SDL_GetError();

        IntPtr joystick;

        public VirtualGamePad(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Attaches the virtual controller if no pad is plugged in.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            if (SDL_NumJoysticks() > 0)
                return;
            int index = SDL_JoystickAttachVirtual(JoystickTypeGameController, AxisCount, buttonKeys.Length, 0);
            if (index < 0)
            {
                Console.WriteLine("VirtualGamePad: " + Marshal.PtrToStringUTF8(SDL_GetError()));
                return;
            }
            joystick = SDL_JoystickOpen(index);
            // The mapping for this device's GUID makes SDL report it as a game controller
            // (SDL_CONTROLLERDEVICEADDED), which MonoGame then opens as a GamePad.
            string guid;
            unsafe
            {
                byte* text = stackalloc byte[33];
                SDL_JoystickGetGUIDString(SDL_JoystickGetDeviceGUID(index), text, 33);
                guid = Marshal.PtrToStringUTF8((IntPtr)text);
            }
            if (SDL_GameControllerAddMapping(guid + Mapping) < 0)
                Console.WriteLine("VirtualGamePad: " + Marshal.PtrToStringUTF8(SDL_GetError()));
            Game.Window.KeyDown += (sender, e) => SetFromKeyboard();
            Game.Window.KeyUp += (sender, e) => SetFromKeyboard();
        }

        /// <summary>
        /// Sets the virtual buttons from the keyboard each frame.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            SetFromKeyboard();
            base.Update(gameTime);
        }

        /// <summary>
        /// Also run on every key event (MonoGame handles SDL events before Update), so that the
        /// pad changes in the same frame as the key; SDL_JoystickUpdate applies the values at once.
        /// </summary>
        void SetFromKeyboard()
        {
            if (joystick == IntPtr.Zero)
                return;
            KeyboardState keys = Keyboard.GetState();
            for (int i = 0; i < buttonKeys.Length; i++)
            {
                bool down = buttonKeys[i].HasValue && keys.IsKeyDown(buttonKeys[i].Value);
                SDL_JoystickSetVirtualButton(joystick, i, (byte)(down ? 1 : 0));
            }
            SDL_JoystickSetVirtualAxis(joystick, LeftTriggerAxis, (short)(keys.IsKeyDown(Keys.D1) ? 32767 : 0));
            SDL_JoystickSetVirtualAxis(joystick, RightTriggerAxis, (short)(keys.IsKeyDown(Keys.D2) ? 32767 : 0));
            SDL_JoystickUpdate();
        }
    }
}
