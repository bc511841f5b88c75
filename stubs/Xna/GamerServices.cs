// Stand-in for Microsoft.Xna.Framework.GamerServices (XNA 4.0 Xbox Live: sign-in, guide,
// marketplace), which MonoGame DesktopGL lacks. Plain: one local gamer, whom ShowSignIn signs
// in (gamertag = Environment.UserName); the game is in trial mode (only the tests may change
// that); message boxes are written to the console and answered with their focus button.
// Only the members the engine and the game call.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

[assembly: InternalsVisibleTo("GameTests")]
[assembly: InternalsVisibleTo("EngineTests")]

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Runs the guide: a pending sign-in completes on its next Update.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            Guide.CompleteSignIn();
            base.Update(gameTime);
        }
    }

    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert
    }

    public enum NotificationPosition
    {
        TopLeft,
        TopCenter,
        TopRight,
        CenterLeft,
        Center,
        CenterRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }

    public static class Guide
    {
        static volatile bool isVisible;
        static bool signInPending;

        /// <summary>
        /// True while the guide is shown (a sign-in waiting for the next GamerServicesComponent.Update).
        /// </summary>
        public static bool IsVisible
        {
            get { return isVisible; }
        }

        /// <summary>
        /// The game is unpaid: true. Only the tests may set it.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;

        public static NotificationPosition NotificationPosition { get; set; } = NotificationPosition.BottomCenter;

        /// <summary>
        /// Writes the box to the console and answers at once with the focus button.
        /// </summary>
        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text,
            IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine("[" + title + "] " + text);
            int i = 0;
            foreach (string button in buttons)
            {
                Console.WriteLine((i == focusButton ? " > " : "   ") + button);
                i++;
            }
            Console.WriteLine("Answered: " + focusButton);
            CompletedResult result = new CompletedResult(state, focusButton);
            if (callback != null)
                callback(result);
            return result;
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return (int?)((CompletedResult)result).Value;
        }

        /// <summary>
        /// Shows the guide; the local gamer is signed in on the next GamerServicesComponent.Update.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            if (Gamer.SignedInGamers[PlayerIndex.One] != null)
                return;
            signInPending = true;
            isVisible = true;
        }

        /// <summary>
        /// There is no marketplace: nothing is bought.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Marketplace: nothing to buy here.");
        }

        internal static void CompleteSignIn()
        {
            if (!signInPending)
                return;
            signInPending = false;
            SignedInGamer gamer = new SignedInGamer(Environment.UserName, PlayerIndex.One);
            Gamer.SignedInGamers.Add(gamer);
            isVisible = false;
            SignedInGamer.RaiseSignedIn(gamer);
        }
    }

    public abstract class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();

        public string Gamertag { get; protected set; }
    }

    public sealed class SignedInGamer : Gamer
    {
        public static event EventHandler<SignedInEventArgs> SignedIn;
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        internal SignedInGamer(string gamertag, PlayerIndex playerIndex)
        {
            Gamertag = gamertag;
            PlayerIndex = playerIndex;
            GameDefaults = new GameDefaults();
        }

        public PlayerIndex PlayerIndex { get; private set; }

        public GameDefaults GameDefaults { get; private set; }

        internal static void RaiseSignedIn(SignedInGamer gamer)
        {
            EventHandler<SignedInEventArgs> handler = SignedIn;
            if (handler != null)
                handler(null, new SignedInEventArgs(gamer));
        }

        /// <summary>
        /// Signs the gamer out (no caller does; for the tests).
        /// </summary>
        internal static void SignOut(SignedInGamer gamer)
        {
            SignedInGamers.Remove(gamer);
            EventHandler<SignedOutEventArgs> handler = SignedOut;
            if (handler != null)
                handler(null, new SignedOutEventArgs(gamer));
        }
    }

    public sealed class SignedInGamerCollection
    {
        readonly List<SignedInGamer> gamers = new List<SignedInGamer>();

        /// <summary>
        /// The gamer signed in on that controller, or null.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                lock (gamers)
                    return gamers.Find(g => g.PlayerIndex == index);
            }
        }

        internal void Add(SignedInGamer gamer)
        {
            lock (gamers)
                gamers.Add(gamer);
        }

        internal void Remove(SignedInGamer gamer)
        {
            lock (gamers)
                gamers.Remove(gamer);
        }
    }

    public sealed class GameDefaults
    {
        public bool InvertYAxis { get; internal set; }
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }

        public SignedInGamer Gamer { get; private set; }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedOutEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }

        public SignedInGamer Gamer { get; private set; }
    }

    /// <summary>
    /// Parameter type only (the avatar API is unused).
    /// </summary>
    public class AvatarRenderer
    {
    }

    /// <summary>
    /// Parameter type only (the avatar API is unused).
    /// </summary>
    public class AvatarDescription
    {
    }

    /// <summary>
    /// An IAsyncResult that is already complete.
    /// </summary>
    internal sealed class CompletedResult : IAsyncResult
    {
        readonly ManualResetEvent handle = new ManualResetEvent(true);

        public CompletedResult(object state, object value)
        {
            AsyncState = state;
            Value = value;
        }

        public object Value { get; private set; }

        public object AsyncState { get; private set; }

        public WaitHandle AsyncWaitHandle
        {
            get { return handle; }
        }

        public bool CompletedSynchronously
        {
            get { return true; }
        }

        public bool IsCompleted
        {
            get { return true; }
        }
    }
}
