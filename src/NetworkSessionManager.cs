using System;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;

namespace FractureHD
{
    public sealed class NetworkSessionManager
    {
        public NetworkSession NetworkSession { get; private set; }

        readonly SignedInGamer localGamer;

        public NetworkSessionManager()
        {
            // Subscribes to the static invite event; the handler replaces the current session with
            // the invited one.
            NetworkSession.InviteAccepted += NetworkSession_InviteAccepted;
        }

        /// <summary>
        /// When signed in as a gamer, we use this constructor.
        /// </summary>
        public NetworkSessionManager(SignedInGamer gamer, bool isFriendSearch)
        {
            this.localGamer = gamer;
            // Uses one local gamer and allows at most two players in total. Join-in-progress and
            // host migration are turned off so the match stays as it started.
            NetworkSession session = NetworkSession.Create(NetworkSessionType.PlayerMatch, 1, 2);
            session.AllowJoinInProgress = false;
            session.AllowHostMigration = false;
            NetworkSession = session;
        }

        public void Update()
        {
            if (NetworkSession != null)
            {
                this.NetworkSession.Update();
            }
        }

        void NetworkSession_InviteAccepted(object sender, InviteAcceptedEventArgs e)
        {
            // Leaves any current session, then joins the session for the gamer who accepted the
            // invite.
            if (NetworkSession != null)
                NetworkSession.Dispose();
            NetworkSession = NetworkSession.JoinInvited(new[] { e.Gamer });
        }
    }
}
