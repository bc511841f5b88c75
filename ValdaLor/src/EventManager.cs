/*
 * Holds process-wide static events for gamer sign-in and sign-out, storage loss and selection,
 * controller power-off and the guide screen, plus trigger methods that raise some of them. Each
 * trigger checks for subscribers and, if there are any, invokes the event synchronously on the
 * caller's thread with a null sender and EventArgs.Empty, so handlers learn only that the
 * condition happened, not who raised it. Because the events are static, subscriptions last for the
 * life of the process unless handlers remove themselves. SetUp is the one place here that
 * subscribes a handler.
 */
#region Using Directives
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

#endregion

namespace ValdaLor
{
    /// <summary>
    /// Provides engine-wide events and the triggers that dispatch them.
    /// </summary>
    public static class EventManager
    {
        /// <summary>
        /// Gets or sets an event handler to signal that the engine has initialized,
        /// give feedback to developer through this and subscribing functions, as well as
        /// provide a way for the developer to signal needed special events on initialization.
        /// For example, a developer can signal that an event has been performed. If the engine's
        /// initialization has not performed everything the user wants before the event's execution,
        /// then the time when the engine finishes the initialization process is right for the user's
        /// events to initialize or occur.
        /// </summary>
        public static event EventHandler OnInitialize;
        /// <summary>
        /// Serves as a keypress event provider.
        /// </summary>
        public static event EventHandler OnKeyPress;
        /// <summary>
        /// Serves as a sign in event provider.
        /// </summary>
        public static event EventHandler OnSignIn;
        /// <summary>
        /// Serves as a sign out event provider.
        /// </summary>
        public static event EventHandler OnSignOut;
        /// <summary>
        /// Serves as a memory out event provider.
        /// </summary>
        public static event EventHandler OnMemoryOut;
        /// <summary>
        /// Serves as a memory selection event provider.
        /// </summary>
        public static event EventHandler OnMemorySelection;
        /// <summary>
        /// Serves as a one controller switched off event provider.
        /// </summary>
        public static event EventHandler OnControllerSwitchedOff;
        /// <summary>
        /// Serves as a guide screen event provider.
        /// </summary>
        public static event EventHandler OnGuideOn;
        /// <summary>
        /// Serves as a pause event provider.
        /// </summary>
        public static event EventHandler OnPause;

        /// <summary>
        /// Trigger for a sign in event.
        /// </summary>
        public static void SignIn()
        {
            // check if there is an event subscriber
            if (OnSignIn != null)
            {
                // dispatch event with no additional arguments needed
                OnSignIn(null, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Trigger for a sign out event.
        /// </summary>
        public static void SignOut()
        {
            // check if there is an event subscriber
            if (OnSignOut != null)
            {
                // dispatch event with no additional arguments needed
                OnSignOut(null, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Trigger for a memory out (storage) event.
        /// </summary>
        public static void MemoryOut()
        {
            // check if there is an event subscriber
            if (OnMemoryOut != null)
            {
                // dispatch event with no additional arguments needed
                OnMemoryOut(null, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Trigger for a memory selection (storage) event.
        /// </summary>
        public static void MemorySelect()
        {
            // check if there is an event subscriber
            if (OnMemorySelection != null)
            {
                // dispatch event with no additional arguments needed
                OnMemorySelection(null, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Trigger for a controller switched off event.
        /// </summary>
        public static void ControllerSwitchedOff()
        {
            // check if there is an event subscriber
            if (OnControllerSwitchedOff != null)
            {
                // dispatch event with no additional arguments needed
                OnControllerSwitchedOff(null, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Trigger for a guide screen on event.
        /// </summary>
        public static void GuideOn()
        {
            // check if there is an event subscriber
            if (OnGuideOn!= null)
            {
                // dispatch event with no additional arguments needed
                OnGuideOn(null, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Basic event logistics needed to function.
        /// </summary>
        public static void SetUp()
        {
            // After this runs, OnGuideOn always has at least one subscriber, so the null check in
            // GuideOn always passes and every GuideOn call invokes this handler along with any
            // others, in the order they were added. Each call to SetUp adds another copy of the
            // same delegate, so calling it twice makes the handler run twice per GuideOn; each -=
            // of the same handler removes one copy.
            OnGuideOn += new EventHandler(EventManager_OnGuideOn);
        }
        /// <summary>
        /// Handler for storage device changes; currently performs no action.
        /// </summary>
        /// <param name="sender">Object sending the event to be processed.</param>
        /// <param name="e">The arguments associated with the event's execution.</param>
        static void StorageDevice_DeviceChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handler for gamer sign out; currently performs no action.
        /// </summary>
        /// <param name="sender">Object sending the event to be processed.</param>
        /// <param name="e">The arguments associated with the event's execution.</param>
        static void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
        }

        /// <summary>
        /// Handler for gamer sign in; currently performs no action.
        /// </summary>
        /// <param name="sender">Object sending the event to be processed.</param>
        /// <param name="e">The arguments associated with the event's execution.</param>
        static void SignedInGamer_SignedIn(object sender, SignedInEventArgs e)
        {
        }

        /// <summary>
        /// Handler for game pad disconnection; currently performs no action.
        /// </summary>
        /// <param name="sender">Object sending the event to be processed.</param>
        /// <param name="e">The arguments associated with the event's execution.</param>
        static void GamePadDevice_Disconnected(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Handler for the guide screen event; currently performs no action.
        /// </summary>
        /// <param name="sender">Object sending the event to be processed.</param>
        /// <param name="e">The arguments associated with the event's execution.</param>
        private static void EventManager_OnGuideOn(object sender, EventArgs e)
        {
        }
    }

}
