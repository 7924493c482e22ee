// Stand-in for Xbox sign-in (Gamer, SignedInGamer): sign-in services can't be had here, so nobody is
// ever signed in and the game plays as "Guest".
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public abstract class Gamer
    {
        public static readonly SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();

        public string Gamertag { get; protected set; }
    }

    public sealed class SignedInGamerCollection
    {
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    public sealed class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; internal set; }
    }

    public sealed class SignedInGamer : Gamer
    {
        public static event EventHandler<SignedInEventArgs> SignedIn;

        public PlayerIndex PlayerIndex { get; private set; }
        public GamerPrivileges Privileges { get; private set; }
    }

    public sealed class SignedInEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; private set; }
    }
}
