using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace blockops.Tests
{
    /// <summary>Jobs 1, 2 and 4: start-up, sign-in and the trial tutorial.</summary>
    public class StartupTests
    {
        [Fact] public void PressAClaimsThePadAndLoadsEverything() { Harness.Run(GetType(), nameof(Startup)); }

        public static IEnumerable Startup(Harness h)
        {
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
    }
}
