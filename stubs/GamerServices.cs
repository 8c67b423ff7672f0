// Stand-in for XNA 4.0's Microsoft.Xna.Framework.GamerServices: the console's sign-in service and
// its store, which no served package has. Only the members the game calls. Sign-in makes a local
// profile named after the user's login; the store always answers "trial" unless a test's own call
// sets Guide.SimulateTrialMode to false.
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public class GamerPrivileges
    {
        public bool AllowOnlineSessions { get { return true; } }
    }

    public abstract class Gamer
    {
        static readonly SignedInGamerCollection signedIn = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers { get { return signedIn; } }

        public string Gamertag { get; protected set; }
        public object Tag { get; set; }

        public override string ToString() { return Gamertag; }
    }

    public class SignedInGamer : Gamer
    {
        public static event EventHandler<SignedInEventArgs> SignedIn;
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        readonly GamerPrivileges privileges = new GamerPrivileges();

        internal SignedInGamer(PlayerIndex index, string gamertag)
        {
            PlayerIndex = index;
            Gamertag = gamertag;
        }

        public PlayerIndex PlayerIndex { get; private set; }
        public bool IsSignedInToLive { get { return true; } }
        public bool IsGuest { get { return false; } }
        public GamerPrivileges Privileges { get { return privileges; } }

        internal static void RaiseSignedIn(SignedInGamer gamer)
        {
            if (SignedIn != null) SignedIn(null, new SignedInEventArgs(gamer));
        }
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInEventArgs(SignedInGamer gamer) { Gamer = gamer; }
        public SignedInGamer Gamer { get; private set; }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedOutEventArgs(SignedInGamer gamer) { Gamer = gamer; }
        public SignedInGamer Gamer { get; private set; }
    }

    /// <summary>The profiles signed in on this console, one slot per PlayerIndex.</summary>
    public class SignedInGamerCollection : IEnumerable<SignedInGamer>
    {
        internal readonly SignedInGamer[] slots = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex index] { get { return slots[(int)index]; } }

        public IEnumerator<SignedInGamer> GetEnumerator()
        {
            foreach (SignedInGamer gamer in slots)
                if (gamer != null) yield return gamer;
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public static class Guide
    {
        /// <summary>The store's answer; true (unpaid) until a test's own call sets it.</summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode { get { return SimulateTrialMode; } }

        /// <summary>No guide overlay exists here.</summary>
        public static bool IsVisible { get { return false; } }

        /// <summary>
        /// Signs a local profile in on the first PlayerIndex with a connected gamepad and no profile
        /// yet, and raises SignedIn.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            SignedInGamer[] slots = Gamer.SignedInGamers.slots;
            for (int i = 0; i < slots.Length; i++)
            {
                if (slots[i] == null && GamePad.GetState((PlayerIndex)i).IsConnected)
                {
                    string tag = Environment.UserName + (i == 0 ? "" : " " + (i + 1));
                    slots[i] = new SignedInGamer((PlayerIndex)i, tag);
                    SignedInGamer.RaiseSignedIn(slots[i]);
                    return;
                }
            }
        }
    }
}
