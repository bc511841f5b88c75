/*
 * Carries an event's object, the input device that raised it, and a snapshot of that device's
 * State taken when the arguments are built.
 */
using System;

namespace ValdaLor
{
    public class InputDeviceEventArgs<O, S> : System.EventArgs
    {

        
        public O Object;
        public InputDevice<S> Device;
        public S State;

        public InputDeviceEventArgs(O Object, InputDevice<S> Device)
        {
            this.Object = Object;
            this.Device = Device;
            this.State = Device.State;
        }
    }
}
