/*
 * Plays network matches against a second local console: a second pad with a second signed-in
 * profile creates or joins sessions through the XNA Net API in the test's own process. Host drives
 * the game to host one of three arenas and brings Console2 in until the match is playing. The
 * tests then send Console2's hand-built state packets each frame and check how the game reacts. In
 * FindAndJoin the roles are reversed: Console2 hosts while the game searches and joins.
 * Console2.Frame has to run on every waited frame, so that its session keeps updating and the
 * message types it receives collect in FirstBytes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace blockops.Tests
{
    /// <summary>
    /// Network matches in the full game: the test plays a second console in the game's process,
    /// with a second profile signed in on a second pad.
    /// </summary>
    public class NetTests
    {
        /// <summary>The second console: its session and what it received.</summary>
        class Console2
        {
            /// <summary>
            /// The profile signed in on PlayerIndex.Two. SignInSecondConsole sets it, and it is
            /// then used to find, join or create sessions.
            /// </summary>
            public SignedInGamer Profile;
            /// <summary>
            /// Null until Host joins or FindAndJoin creates a session. Gamer, Frame and SendState
            /// all need it set.
            /// </summary>
            public NetworkSession Session;
            public readonly PacketWriter Writer = new PacketWriter();
            /// <summary>
            /// Reused for every packet. ReceiveData refills it, so only the byte read right after
            /// each call belongs to that packet.
            /// </summary>
            public readonly PacketReader Reader = new PacketReader();
            /// <summary>
            /// The first byte of every packet received, in arrival order. The tests look in it for
            /// the message types 1, 9 and 10.
            /// </summary>
            public readonly List<byte> FirstBytes = new List<byte>();

            /// <summary>
            /// The session's local gamer at index 0. It sends, receives and is marked ready.
            /// </summary>
            public LocalNetworkGamer Gamer { get { return Session.LocalGamers[0]; } }

            /// <summary>One frame of the console: pump the session and read what came.</summary>
            public void Frame()
            {
                // Update pumps the session first, so packets that arrived since the last frame are
                // available in the loop below.
                Session.Update();
                // IsDisposed is tested before Gamer, so a session the test has disposed is not
                // read. The loop drains every waiting packet in one frame.
                while (!Session.IsDisposed && Gamer.IsDataAvailable)
                {
                    NetworkGamer sender;
                    Gamer.ReceiveData(Reader, out sender);
                    // Only the type byte is read. The rest of each packet is dropped when the next
                    // ReceiveData refills the reader.
                    FirstBytes.Add(Reader.ReadByte());
                }
            }

            /// <summary>A type-1 state message, laid out as Game1.Update.cs writes it.</summary>
            public void SendState(Vector2 pos, int kills, bool facingRight, byte special = 255)
            {
                // 255 means no special. Any other value puts a type-3 message carrying that byte
                // ahead of the state, in the same packet.
                if (special != 255)
                {
                    Writer.Write((byte)3);
                    Writer.Write(special);
                }
                Writer.Write((byte)1);
                // Each coordinate goes out as a 16-bit half-precision value, two bytes per axis.
                Writer.Write(new HalfSingle(pos.X).PackedValue);
                Writer.Write(new HalfSingle(pos.Y).PackedValue);
                Writer.Write((byte)100);
                Writer.Write((byte)0);
                // Kills go out as an unsigned 16-bit count. The tests send 0, 50, 199 and 200.
                Writer.Write((ushort)kills);
                Writer.Write((byte)0);
                Writer.Write((byte)1);
                // Facing is one byte: 1 for right and 0 for left.
                Writer.Write((byte)(facingRight ? 1 : 0));
                Writer.Write((byte)0);
                // SendDataOptions.None sends without guaranteed delivery or order. For this reason
                // the tests resend the state on every frame they wait.
                Gamer.SendData(Writer, SendDataOptions.None);
            }
        }

        static IEnumerable SignInSecondConsole(Harness h, Console2 console)
        {
            // The game runs as the full version here, not in trial mode.
            Guide.SimulateTrialMode = false;
            foreach (object f in h.Start()) yield return f;
            h.AttachSecondPad();
            // The test waits until XNA reports PlayerIndex.Two connected before asking that pad to
            // sign in.
            foreach (object f in h.Until(() => GamePad.GetState(PlayerIndex.Two).IsConnected, "the second pad")) yield return f;
            // One sign-in pane, with online profiles only.
            Guide.ShowSignIn(1, true);
            console.Profile = Gamer.SignedInGamers[PlayerIndex.Two];
            // The two sides must be different gamers, so the joined console can be told apart from
            // the game's own player.
            Assert.NotEqual(console.Profile.Gamertag, h.Get<Gamer>("myGamer").Gamertag);
        }

        /// <summary>
        /// The game hosts an arena (0 Death Match, 1 Flag King, 2 Zombies), the second console
        /// joins, both ready, the host starts.
        /// </summary>
        static IEnumerable Host(Harness h, Console2 console, int arena = 0)
        {
            foreach (object f in SignInSecondConsole(h, console)) yield return f;
            foreach (object f in h.Menu(0)) yield return f;
            // Each Right moves one arena on from Death Match, so arena 2 takes two Rights.
            for (int i = 0; i < arena; i++) foreach (object f in h.Tap(Btn.Right)) yield return f;
            foreach (object f in h.Tap(Btn.A)) yield return f;
            foreach (object f in h.Until(() => h.Get<NetworkSession>("networkSession") != null, "the game's session")) yield return f;
            NetworkSession hosted = h.Get<NetworkSession>("networkSession");
            // The level chosen must fall in the arena's range: arena 0 gives -3 to -1, arena 1
            // gives -6 to -4, and arena 2 gives exactly 1.
            Assert.InRange(h.Get<int>("current_level"), new[] { -3, -6, 1 }[arena], new[] { -1, -4, 1 }[arena]);
            // Session property 0 carries current_level to joiners. FindAndJoin relies on the same
            // slot when the game is the one joining.
            Assert.Equal(h.Get<int>("current_level"), hosted.SessionProperties[0]);
            AvailableNetworkSessionCollection found = NetworkSession.Find(NetworkSessionType.PlayerMatch, new[] { console.Profile }, null);
            // Single fails unless exactly one session is found, and its host must be the game's
            // gamer.
            Assert.Equal(h.Get<Gamer>("myGamer").Gamertag, found.Single().HostGamertag);
            console.Session = NetworkSession.Join(found[0]);
            // The joiner is marked ready here, and A is held on the game's side until the session
            // reaches Playing. Console2 is pumped on each of those frames.
            console.Gamer.IsReady = true;
            h.Hold(Btn.A);
            foreach (object f in h.Until(() => { console.Frame(); return hosted.SessionState == NetworkSessionState.Playing; }, "the match to start")) yield return f;
            h.Hold(Btn.A, false);
            // AllGamers lists the host first, then the joined console.
            Assert.Equal(new[] { h.Get<Gamer>("myGamer").Gamertag, console.Profile.Gamertag }, hosted.AllGamers.Select(g => g.Gamertag));
            // Waits for the player to stand: the check holds when Y + 26 is a multiple of 100. For
            // example, Y 274 gives 300. Console2 keeps updating meanwhile.
            foreach (object f in h.Until(() => { console.Frame(); return (h.Get<Vector2>("bodypos").Y + 26) % 100 == 0; }, "the player on a floor")) yield return f;
        }

        [Fact] public void HostedDeathMatchStartsAndEndsAtTheKillRequirement() { Harness.Run(GetType(), nameof(HostDeathMatch)); }

        public static IEnumerable HostDeathMatch(Harness h)
        {
            Console2 console = new Console2();
            foreach (object f in Host(h, console)) yield return f;
            NetworkSession hosted = h.Get<NetworkSession>("networkSession");
            // The second console reaches the kill requirement: the host ends the match.
            foreach (object f in h.Until(() => { console.Frame(); console.SendState(new Vector2(300, 300), 50, true); return hosted.SessionState == NetworkSessionState.Lobby; }, "the match to end")) yield return f;
            foreach (object f in h.Tap(Btn.A)) yield return f;
            // A after the match opens the debrief. B then leaves it, and the game's session is
            // gone once the menu shows.
            Assert.True(h.Get<bool>("debrief"));
            // B leaves to the menu.
            foreach (object f in h.Tap(Btn.B)) yield return f;
            foreach (object f in h.Until(() => h.Get<bool>("menu"), "the menu")) yield return f;
            Assert.Null(h.Get<NetworkSession>("networkSession"));
        }

        [Fact] public void HostedFlagKingEndsAtTheFlagRequirement() { Harness.Run(GetType(), nameof(HostFlagKing)); }

        public static IEnumerable HostFlagKing(Harness h)
        {
            Console2 console = new Console2();
            foreach (object f in Host(h, console, 1)) yield return f;
            NetworkSession hosted = h.Get<NetworkSession>("networkSession");
            // After 30 frames at 199 the match is still playing. The wait below shows that 200
            // ends it.
            foreach (object f in h.Frames(30)) { console.Frame(); console.SendState(new Vector2(300, 300), 199, true); yield return f; }
            Assert.Equal(NetworkSessionState.Playing, hosted.SessionState);
            // The host moves the flag among the first eight spots and sends it (message 9).
            Assert.Contains((byte)9, console.FirstBytes);
            // flagpos must equal one of the first eight entries of flag_positions.
            Assert.Contains(h.Get<Vector2>("flagpos"), h.Get<Vector2[]>("flag_positions").Take(8));
            foreach (object f in h.Until(() => { console.Frame(); console.SendState(new Vector2(300, 300), 200, true); return hosted.SessionState == NetworkSessionState.Lobby; }, "the match to end")) yield return f;
        }

        [Fact] public void HostedZombiesSendsItsZombies() { Harness.Run(GetType(), nameof(HostZombies)); }

        public static IEnumerable HostZombies(Harness h)
        {
            Console2 console = new Console2();
            foreach (object f in Host(h, console, 2)) yield return f;
            // Zombie state goes out as message 10, ahead of the host's own state.
            foreach (object f in h.Until(() => { console.Frame(); return console.FirstBytes.Contains(10); }, "the zombies")) yield return f;
            // The zombies match also posts its level among the game's messages.
            Assert.Contains("ZOMBIES LEVEL: 1", h.Get<string[]>("mpmessages"));
        }

        [Fact] public void MatchSyncShowsRemotePlayersAndTheirShields() { Harness.Run(GetType(), nameof(MatchSync)); }

        public static IEnumerable MatchSync(Harness h)
        {
            Console2 console = new Console2();
            foreach (object f in Host(h, console)) yield return f;
            Vector2 me = h.Get<Vector2>("bodypos");
            // The remote player is placed 200 units to the left of the game's player, the side the
            // game's player aims at below.
            Vector2 there = me - new Vector2(200, 0);
            // The array is read once. Its slot 0 is checked later as the game fills it and clears
            // it.
            tempPlayer[] others = h.Get<tempPlayer[]>("otherPlayers");
            // Waits until slot 0 holds the remote player and the game's own state message (type 1)
            // has reached Console2.
            foreach (object f in h.Until(() => { console.Frame(); console.SendState(there, 0, true); return others[0] != null && console.FirstBytes.Contains(1); }, "the remote player and the game's state")) yield return f;
            Assert.Equal(console.Profile.Gamertag, others[0].theGamer.Gamertag);
            Assert.Equal(there, others[0].bodypos);
            // Back held: the score screen lists both players.
            h.Hold(Btn.Back);
            foreach (object f in h.Frames(5)) { console.Frame(); console.SendState(there, 0, true); yield return f; }
            h.Hold(Btn.Back, false);
            // Its shield, raised facing right, blocks the game's player shooting from the right.
            console.SendState(there, 0, true, 3);
            // The game's player aims left and holds the trigger for 60 frames while Console2 keeps
            // sending.
            h.Move(Axis.RightX, -1);
            h.Move(Axis.RT, 1);
            foreach (object f in h.Frames(60)) { console.Frame(); console.SendState(there, 0, true); yield return f; }
            h.Move(Axis.RT, 0);
            // A shield above 0 and an empty killed_by show the remote player was not killed by
            // those shots.
            Assert.True(others[0].shield > 0);
            Assert.True(string.IsNullOrEmpty(others[0].killed_by), "hit through the shield");
            // A console that stops sending is removed with "quit".
            console.Session.Dispose();
            foreach (object f in h.Until(() => others[0] == null, "the remote player to go", 600)) yield return f;
            Assert.Contains(console.Profile.Gamertag + " quit.", h.Get<string[]>("mpmessages"));
        }

        [Fact] public void JoinListsAndJoinsAHostedZombiesMatchUntilItsHostLeaves() { Harness.Run(GetType(), nameof(FindAndJoin)); }

        public static IEnumerable FindAndJoin(Harness h)
        {
            Console2 console = new Console2();
            foreach (object f in SignInSecondConsole(h, console)) yield return f;
            // No sessions: "No Matches Found"; B goes back.
            foreach (object f in h.Menu(1)) yield return f;
            foreach (object f in h.Until(() => h.Get<AvailableNetworkSessionCollection>("availableSessions") != null, "the search")) yield return f;
            Assert.Empty(h.Get<AvailableNetworkSessionCollection>("availableSessions"));
            foreach (object f in h.Tap(Btn.B)) yield return f;
            foreach (object f in h.Until(() => h.Get<bool>("menu"), "the menu")) yield return f;
            // The second console hosts Zombies and the game lists it; the session is gone before A: "Failed to Join".
            NetworkSessionProperties props = new NetworkSessionProperties();
            // Property 0 is the level a joiner sets up: 1 here, the same value Host expects for
            // Zombies.
            props[0] = 1;
            // Up to 4 gamers with no private slots. With the host in, 3 public slots remain, as
            // checked below.
            console.Session = NetworkSession.Create(NetworkSessionType.PlayerMatch, new[] { console.Profile }, 4, 0, props);
            foreach (object f in h.Menu(1)) yield return f;
            foreach (object f in h.Until(() => h.Get<AvailableNetworkSessionCollection>("availableSessions")?.Count == 1, "the search")) yield return f;
            AvailableNetworkSession listed = h.Get<AvailableNetworkSessionCollection>("availableSessions")[0];
            Assert.Equal((console.Profile.Gamertag, 3), (listed.HostGamertag, listed.OpenPublicGamerSlots));
            // The session is disposed after it is listed but before A is pressed, so the join must
            // fail.
            console.Session.Dispose();
            h.Hold(Btn.A);
            bool failed = false;
            // failed latches fail_find once it is seen true, so the flag only has to show on one
            // frame. The wait also needs the list to be emptied.
            foreach (object f in h.Until(() => (failed |= h.Get<bool>("fail_find")) && h.Get<AvailableNetworkSessionCollection>("availableSessions")?.Count == 0, "Failed to Join")) yield return f;
            h.Hold(Btn.A, false);
            // A failed join leaves the game without a session.
            Assert.Null(h.Get<NetworkSession>("networkSession"));
            // Hosted again: X searches again, A joins and sets up level 1 from property 0.
            console.Session = NetworkSession.Create(NetworkSessionType.PlayerMatch, new[] { console.Profile }, 4, 0, props);
            // current_level is reset to 0 so the join is seen to set it to 1 from property 0.
            h.Set("current_level", 0);
            foreach (object f in h.Tap(Btn.X)) yield return f;
            foreach (object f in h.Until(() => h.Get<AvailableNetworkSessionCollection>("availableSessions")?.Count == 1, "the search")) yield return f;
            foreach (object f in h.Tap(Btn.A)) yield return f;
            // Console2 keeps updating as host, which the join needs to complete.
            foreach (object f in h.Until(() => { console.Frame(); return h.Get<NetworkSession>("networkSession") != null; }, "the join")) yield return f;
            Assert.Equal(1, h.Get<int>("current_level"));
            // The count of 2 is the host plus the game.
            Assert.Equal(2, console.Session.AllGamers.Count);
            // The host leaves: back to the menu with the "Session Ended" notice.
            console.Session.Dispose();
            // Disposing the host's session sends the game back to the menu with host_left set.
            foreach (object f in h.Until(() => h.Get<bool>("menu") && h.Get<bool>("host_left"), "Session Ended")) yield return f;
        }
    }
}
