/*
 * Base for input components that expose the device's current state as type T.
 */
namespace ValdaLor
{
    public abstract class InputDevice<T> : Component
    {
        public abstract T State
        {
            get;
        }
    }
}
