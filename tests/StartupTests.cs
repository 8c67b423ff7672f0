/*
 * Drives the game from its first frames through sign-in and the trial tutorial. After h.Start() it
 * checks that pad one is claimed and content is loaded. It then checks the tutorial's fixed
 * loadout, its paging through hints and its hand-off to the menu.
 */
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace blockops.Tests
{
    /// <summary>Start-up, sign-in and the trial tutorial.</summary>
    public class StartupTests
    {
        [Fact] public void PressAClaimsThePadAndLoadsEverything() { Harness.Run(GetType(), nameof(Startup)); }

        public static IEnumerable Startup(Harness h)
        {
            // Waits past the third frame until loading reaches 0, the title's Press A state,
            // before starting.
            foreach (object f in h.Until(() => h.Get<int>("loading") == 0 && h.Frame > 3, "Press A")) yield return f;
            foreach (object f in h.Start()) yield return f;
            Assert.True(h.Get<bool>("thePlayer"));
            Assert.Equal(PlayerIndex.One, h.Get<PlayerIndex>("myIndex"));
            Assert.NotNull(h.Get<Texture2D>("terrains"));
            Assert.NotNull(h.Get<SoundEffect[]>("sounds")[11]);
            // The store answers trial, so the tutorial is on screen.
            Assert.True(h.Get<bool>("is_trial"));
            Assert.Equal(0, h.Get<int>("trial_display"));
        }

        [Fact] public void SignInGivesTheGameItsGamer() { Harness.Run(GetType(), nameof(SignIn)); }

        public static IEnumerable SignIn(Harness h)
        {
            // No gamer is signed in on pad one before the start, so the gamer seen afterwards
            // comes from starting the game.
            Assert.Null(Gamer.SignedInGamers[PlayerIndex.One]);
            foreach (object f in h.Start()) yield return f;
            SignedInGamer profile = Gamer.SignedInGamers[PlayerIndex.One];
            // The gamertag is taken from the operating system's user name, and the game keeps that
            // same gamer object.
            Assert.Equal(System.Environment.UserName, profile.Gamertag);
            Assert.Same(profile, h.Get<Gamer>("myGamer"));
        }

        [Fact] public void TutorialPagesThroughItsHintsToTheMenu() { Harness.Run(GetType(), nameof(Tutorial)); }

        public static IEnumerable Tutorial(Harness h)
        {
            foreach (object f in h.Start()) yield return f;
            // The trial tutorial gives a fixed loadout of specials 0 and 1 and perks 0 and 1.
            Assert.Equal(new[] { 0, 1, 0, 1 }, new[] { h.Get<int>("special1"), h.Get<int>("special2"), h.Get<int>("perk1"), h.Get<int>("perk2") });
            // Sword Rage (X) and Hot Foot (RB) fire from their slots.
            foreach (object f in h.Tap(Btn.X)) yield return f;
            foreach (object f in h.Tap(Btn.RB)) yield return f;
            // Both cooldowns being above 0 shows that each special fired.
            Assert.True(h.Get<float>("special1_cooldown") > 0 && h.Get<float>("special2_cooldown") > 0);
            // The first A only ends the wait; each later one shows the next three hints.
            if (h.Get<bool>("wait_on_A")) foreach (object f in h.Tap(Btn.A)) yield return f;
            for (int page = 1; page <= 5; page++)
            {
                Assert.True(h.Get<bool>("is_trial"));
                foreach (object f in h.Tap(Btn.A)) yield return f;
                // Each tap adds 3 to trial_display, so pages 1 to 5 give 3, 6, 9, 12 and 15.
                Assert.Equal(page * 3, h.Get<int>("trial_display"));
            }
            // After the fifth page the tutorial ends, the menu opens and all four loadout slots
            // are cleared to -1.
            Assert.False(h.Get<bool>("is_trial"));
            Assert.True(h.Get<bool>("menu"));
            Assert.Equal(new[] { -1, -1, -1, -1 }, new[] { h.Get<int>("special1"), h.Get<int>("special2"), h.Get<int>("perk1"), h.Get<int>("perk2") });
        }
    }
}
