// Working replacement of XNA 4.0's Microsoft.Xna.Framework.Net (the console network and its
// matchmaking server), which no served package has. Only the members the game calls. Sessions live
// in this process: the matchmaking server is the list of sessions hosted here. Each console holds
// its own NetworkSession object for a session; the host's object holds what they share.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionType { Local, SystemLink, PlayerMatch, Ranked }

    public enum NetworkSessionState { Creating, Lobby, Playing, Ended }

    public enum SendDataOptions { None, Reliable, InOrder, ReliableInOrder, Chat }

    public class NetworkSessionJoinException : Exception
    {
        public NetworkSessionJoinException(string message) : base(message) { }
    }

    public class PacketWriter : BinaryWriter
    {
        public PacketWriter() : base(new MemoryStream()) { }

        /// <summary>What the writer holds, leaving it empty.</summary>
        internal byte[] Take()
        {
            MemoryStream stream = (MemoryStream)BaseStream;
            byte[] data = stream.ToArray();
            stream.SetLength(0);
            return data;
        }
    }

    public class PacketReader : BinaryReader
    {
        public PacketReader() : base(new MemoryStream()) { }

        internal void Fill(byte[] data)
        {
            MemoryStream stream = (MemoryStream)BaseStream;
            stream.SetLength(0);
            stream.Write(data, 0, data.Length);
            stream.Position = 0;
        }
    }

    public class NetworkSessionProperties
    {
        readonly int?[] values = new int?[8];

        public int? this[int index]
        {
            get { return values[index]; }
            set { values[index] = value; }
        }
    }

    public class GamerCollection<T> : ReadOnlyCollection<T> where T : Gamer
    {
        internal GamerCollection(IList<T> list) : base(list) { }
    }

    public class GamerJoinedEventArgs : EventArgs
    {
        public GamerJoinedEventArgs(NetworkGamer gamer) { Gamer = gamer; }
        public NetworkGamer Gamer { get; private set; }
    }

    public class GamerLeftEventArgs : EventArgs
    {
        public GamerLeftEventArgs(NetworkGamer gamer) { Gamer = gamer; }
        public NetworkGamer Gamer { get; private set; }
    }

    /// <summary>
    /// A gamer as one console sees it: its own gamers are LocalNetworkGamers, the others stand for
    /// the LocalNetworkGamer on their own console (source).
    /// </summary>
    public class NetworkGamer : Gamer
    {
        internal LocalNetworkGamer source;
        bool ready;

        internal NetworkGamer(LocalNetworkGamer source, string gamertag)
        {
            this.source = source ?? (LocalNetworkGamer)this;
            Gamertag = gamertag;
        }

        public bool IsLocal { get { return source == this; } }
        public bool IsHost { get { return source == source.session.room.HostGamer; } }
        /// <summary>
        /// Always false in this stub, unlike XNA, where it reports whether the gamer is speaking
        /// over voice chat.
        /// </summary>
        public bool IsTalking { get { return false; } }

        public bool IsReady
        {
            get { return source.ready; }
            set { source.ready = value; }
        }
    }

    public class LocalNetworkGamer : NetworkGamer
    {
        internal readonly NetworkSession session;
        readonly Queue<KeyValuePair<LocalNetworkGamer, byte[]>> inbox = new Queue<KeyValuePair<LocalNetworkGamer, byte[]>>();

        internal LocalNetworkGamer(NetworkSession session, SignedInGamer profile) : base(null, profile.Gamertag)
        {
            this.session = session;
        }

        public bool IsDataAvailable { get { return inbox.Count > 0; } }

        /// <summary>Sends what the writer holds as one packet to every other gamer of the session.</summary>
        public void SendData(PacketWriter data, SendDataOptions options)
        {
            // The options are ignored here, so every packet arrives, in the order sent, whereas
            // XNA applies the reliability and ordering the options ask for.
            byte[] packet = data.Take();
            foreach (NetworkSession console in session.room.consoles)
                foreach (LocalNetworkGamer gamer in console.locals)
                    if (gamer != this) gamer.inbox.Enqueue(new KeyValuePair<LocalNetworkGamer, byte[]>(this, packet));
        }

        public int ReceiveData(PacketReader data, out NetworkGamer sender)
        {
            KeyValuePair<LocalNetworkGamer, byte[]> packet = inbox.Dequeue();
            data.Fill(packet.Value);
            sender = session.Seen(packet.Key);
            return packet.Value.Length;
        }
    }

    public class AvailableNetworkSession
    {
        internal readonly NetworkSession room;
        internal readonly List<SignedInGamer> joiners;

        internal AvailableNetworkSession(NetworkSession room, List<SignedInGamer> joiners)
        {
            this.room = room;
            this.joiners = joiners;
        }

        public NetworkSessionProperties SessionProperties { get { return room.SessionProperties; } }
        public string HostGamertag { get { return room.HostGamer.Gamertag; } }
        public int OpenPublicGamerSlots { get { return room.maxGamers - room.AllGamers.Count; } }
    }

    public class AvailableNetworkSessionCollection : ReadOnlyCollection<AvailableNetworkSession>, IDisposable
    {
        internal AvailableNetworkSessionCollection(IList<AvailableNetworkSession> list) : base(list) { }

        public void Dispose() { }
    }

    public class NetworkSession : IDisposable
    {
        static readonly List<NetworkSession> hosted = new List<NetworkSession>();

        internal NetworkSession room;                         // the host console's object
        internal readonly List<NetworkSession> consoles;      // on the host's object: every console in it
        internal readonly List<LocalNetworkGamer> locals = new List<LocalNetworkGamer>();
        internal int maxGamers;
        NetworkSessionType type;
        NetworkSessionState state = NetworkSessionState.Lobby;
        bool ended;
        readonly Dictionary<LocalNetworkGamer, NetworkGamer> remotes = new Dictionary<LocalNetworkGamer, NetworkGamer>();
        List<NetworkGamer> known = new List<NetworkGamer>();

        public event EventHandler<GamerJoinedEventArgs> GamerJoined;
        public event EventHandler<GamerLeftEventArgs> GamerLeft;

        NetworkSession(NetworkSession room, IEnumerable<SignedInGamer> gamers)
        {
            this.room = room ?? this;
            consoles = room == null ? new List<NetworkSession> { this } : null;
            foreach (SignedInGamer gamer in gamers)
                locals.Add(new LocalNetworkGamer(this, gamer));
        }

        public bool AllowHostMigration { get; set; }
        public bool AllowJoinInProgress { get; set; }
        public bool IsDisposed { get; private set; }
        public NetworkSessionProperties SessionProperties { get; private set; }
        public NetworkSessionState SessionState { get { return ended ? NetworkSessionState.Ended : room.state; } }

        internal LocalNetworkGamer HostGamer { get { return room.locals.FirstOrDefault(); } }

        /// <summary>A gamer's object on this console.</summary>
        internal NetworkGamer Seen(LocalNetworkGamer gamer)
        {
            if (gamer.session == this) return gamer;
            NetworkGamer remote;
            if (!remotes.TryGetValue(gamer, out remote))
                remotes[gamer] = remote = new NetworkGamer(gamer, gamer.Gamertag);
            return remote;
        }

        /// <summary>Once the host has left, the session is over for the rest.</summary>
        public GamerCollection<LocalNetworkGamer> LocalGamers
        {
            get
            {
                if (ended) throw new InvalidOperationException("The session has ended: its host left.");
                return new GamerCollection<LocalNetworkGamer>(locals);
            }
        }

        public GamerCollection<NetworkGamer> AllGamers
        {
            get { return new GamerCollection<NetworkGamer>(room.consoles.SelectMany(c => c.locals).Select(Seen).ToList()); }
        }

        public GamerCollection<NetworkGamer> RemoteGamers
        {
            get { return new GamerCollection<NetworkGamer>(AllGamers.Where(g => !g.IsLocal).ToList()); }
        }

        public NetworkGamer Host { get { return HostGamer == null ? null : Seen(HostGamer); } }
        public bool IsHost { get { return room == this; } }
        public bool IsEveryoneReady { get { return AllGamers.All(g => g.IsReady); } }

        public static NetworkSession Create(NetworkSessionType sessionType, int maxLocalGamers, int maxGamers,
            int privateGamerSlots, NetworkSessionProperties sessionProperties)
        {
            return Create(sessionType, Gamer.SignedInGamers.Take(maxLocalGamers), maxGamers, privateGamerSlots, sessionProperties);
        }

        public static NetworkSession Create(NetworkSessionType sessionType, IEnumerable<SignedInGamer> localGamers,
            int maxGamers, int privateGamerSlots, NetworkSessionProperties sessionProperties)
        {
            NetworkSession session = new NetworkSession(null, localGamers);
            session.type = sessionType;
            // privateGamerSlots is ignored, so every free slot counts as public, unlike XNA, which
            // holds private slots back for invited gamers.
            session.maxGamers = maxGamers;
            session.SessionProperties = sessionProperties ?? new NetworkSessionProperties();
            hosted.Add(session);
            return session;
        }

        public static AvailableNetworkSessionCollection Find(NetworkSessionType sessionType, int maxLocalGamers,
            NetworkSessionProperties searchProperties)
        {
            return Find(sessionType, Gamer.SignedInGamers.Take(maxLocalGamers), searchProperties);
        }

        /// <summary>The open sessions of that type hosted here that these gamers could join.</summary>
        public static AvailableNetworkSessionCollection Find(NetworkSessionType sessionType,
            IEnumerable<SignedInGamer> localGamers, NetworkSessionProperties searchProperties)
        {
            List<SignedInGamer> joiners = localGamers.ToList();
            List<AvailableNetworkSession> found = new List<AvailableNetworkSession>();
            foreach (NetworkSession session in hosted)
            {
                bool matches = session.type == sessionType &&
                    session.maxGamers - session.AllGamers.Count >= joiners.Count &&
                    !session.AllGamers.Any(g => joiners.Any(j => j.Gamertag == g.Gamertag));
                for (int i = 0; i < 8 && searchProperties != null; i++)
                    if (searchProperties[i] != null && searchProperties[i] != session.SessionProperties[i]) matches = false;
                if (matches) found.Add(new AvailableNetworkSession(session, joiners));
            }
            return new AvailableNetworkSessionCollection(found);
        }

        public static NetworkSession Join(AvailableNetworkSession availableSession)
        {
            NetworkSession room = availableSession.room;
            if (room.IsDisposed || room.maxGamers - room.AllGamers.Count < availableSession.joiners.Count)
                throw new NetworkSessionJoinException("The session is full or no longer exists.");
            NetworkSession session = new NetworkSession(room, availableSession.joiners);
            session.SessionProperties = room.SessionProperties;
            room.consoles.Add(session);
            return session;
        }

        public void StartGame() { room.state = NetworkSessionState.Playing; }

        public void EndGame()
        {
            room.state = NetworkSessionState.Lobby;
            foreach (NetworkGamer gamer in AllGamers) gamer.IsReady = false;
        }

        /// <summary>Raises GamerJoined and GamerLeft for the gamers that came or went since the last call.</summary>
        public void Update()
        {
            List<NetworkGamer> now = ended ? new List<NetworkGamer>(locals) : AllGamers.ToList();
            foreach (NetworkGamer gamer in now.Except(known).ToList())
                if (GamerJoined != null) GamerJoined(this, new GamerJoinedEventArgs(gamer));
            foreach (NetworkGamer gamer in known.Except(now).ToList())
                if (GamerLeft != null) GamerLeft(this, new GamerLeftEventArgs(gamer));
            known = now;
        }

        /// <summary>Takes this console's gamers out of the session; when the host leaves, it ends for the rest.</summary>
        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            // The host is never migrated: the session ends for every console when its host leaves,
            // even with AllowHostMigration set, unlike XNA, which then picks a new host.
            if (room == this)
            {
                hosted.Remove(this);
                foreach (NetworkSession console in consoles) console.ended = true;
            }
            else
            {
                room.consoles.Remove(this);
            }
        }
    }
}
