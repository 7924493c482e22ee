// Stand-in for Xbox LIVE networking (Microsoft.Xna.Framework.Net): LIVE can't be had here, so no
// session can be created or joined. It lets the network code build; no menu reaches it.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionType
    {
        PlayerMatch
    }

    public enum SendDataOptions
    {
        None
    }

    public sealed class InviteAcceptedEventArgs : EventArgs
    {
        public GamerServices.SignedInGamer Gamer { get; private set; }
    }

    public sealed class NetworkSession : IDisposable
    {
        public static event EventHandler<InviteAcceptedEventArgs> InviteAccepted;

        private NetworkSession()
        {
        }

        public bool IsHost { get; private set; }
        public bool AllowJoinInProgress { get; set; }
        public bool AllowHostMigration { get; set; }
        public IList<LocalNetworkGamer> LocalGamers { get; private set; }

        public static NetworkSession Create(NetworkSessionType sessionType, int maxLocalGamers, int maxGamers)
        {
            throw new NotSupportedException("Xbox LIVE is not available.");
        }

        public static NetworkSession JoinInvited(IEnumerable<GamerServices.SignedInGamer> localGamers)
        {
            throw new NotSupportedException("Xbox LIVE is not available.");
        }

        public void Update()
        {
        }

        public void Dispose()
        {
        }
    }

    public class NetworkGamer
    {
        public bool IsLocal { get; protected set; }
    }

    public sealed class LocalNetworkGamer : NetworkGamer
    {
        public bool IsDataAvailable { get; private set; }

        /// <summary>
        /// Unlike XNA, nothing is sent here, ReceiveData gives 0 bytes and a null sender, and
        /// IsDataAvailable stays false.
        /// </summary>
        public void SendData(PacketWriter data, SendDataOptions options)
        {
        }

        public int ReceiveData(byte[] data, out NetworkGamer sender)
        {
            sender = null;
            return 0;
        }
    }

    public class PacketWriter : System.IO.BinaryWriter
    {
        public PacketWriter()
            : base(new System.IO.MemoryStream())
        {
        }
    }

    public class PacketReader : System.IO.BinaryReader
    {
        public PacketReader()
            : base(new System.IO.MemoryStream())
        {
        }
    }
}
