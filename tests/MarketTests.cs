/*
 * Drives the market screen, reached as main menu entry 2, through one purchase on each row: a gun,
 * two perks, two specials and a costume spin. It then leaves with B and waits for the save. The
 * test is an iterator that yields every value the harness steps yield, so the game keeps running
 * between one input and the next. The assertions read the game's fields once those steps finish.
 * Money is set to 1 first, so the one spin can be paid for.
 */
using System.Collections;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace blockops.Tests
{
    /// <summary>The Market.</summary>
    public class MarketTests
    {
        [Fact] public void MarketPicksBuysEquipsSpinsAndSaves() { Harness.Run(GetType(), nameof(Market)); }

        public static IEnumerable Market(Harness h)
        {
            Guide.SimulateTrialMode = false;
            foreach (object f in h.Start()) yield return f;
            h.Set("money", 1);
            foreach (object f in h.Menu(2)) yield return f;
            Assert.True(h.Get<bool>("character_select"));
            // Gun row: right picks the previous gun.
            foreach (object f in h.Taps(Btn.A, Btn.Right, Btn.A)) yield return f;
            Assert.Equal(2, h.GunId());
            // Perk rows: perk 0 into slot 1; slot 2 refuses it, then takes perk 1. Each costs an unlock.
            foreach (object f in h.Taps(Btn.Right, Btn.A, Btn.A, Btn.Right, Btn.A, Btn.A)) yield return f;
            // The tuple checks the three fields at once. Unlocks fall by one per purchase: 3 after
            // the first perk, 2 after the second, then 1 and 0 after the two specials.
            Assert.Equal((0, -1, 3), (h.Get<int>("perk1"), h.Get<int>("perk2"), h.Get<int>("unlocks")));
            foreach (object f in h.Taps(Btn.A, Btn.Right, Btn.A)) yield return f;
            Assert.Equal((0, 1, 2), (h.Get<int>("perk1"), h.Get<int>("perk2"), h.Get<int>("unlocks")));
            // Special rows, the same way.
            foreach (object f in h.Taps(Btn.Right, Btn.A, Btn.A, Btn.Right, Btn.A, Btn.A)) yield return f;
            Assert.Equal((0, -1, 1), (h.Get<int>("special1"), h.Get<int>("special2"), h.Get<int>("unlocks")));
            foreach (object f in h.Taps(Btn.A, Btn.Right, Btn.A)) yield return f;
            Assert.Equal((0, 1, 0), (h.Get<int>("special1"), h.Get<int>("special2"), h.Get<int>("unlocks")));
            // Only the first two entries are checked: the two specials just bought must both be
            // marked unlocked.
            Assert.Equal(new[] { true, true }, h.Get<bool[]>("special_unlocks").Take(2));
            // Costume row: a spin for 1 money gives a random costume.
            foreach (object f in h.Taps(Btn.Right, Btn.A, Btn.A)) yield return f;
            Assert.True(h.Get<bool>("spinRandomHead"));
            // The spin runs over several frames, so the costume is read only once spinRandomHead
            // has cleared.
            foreach (object f in h.Until(() => !h.Get<bool>("spinRandomHead"), "the spin")) yield return f;
            Assert.Equal(0, h.Get<int>("money"));
            int costume = h.Get<int>("pickhead");
            Assert.True(h.Get<bool[]>("costumes")[costume]);
            // myhead holds the picked costume offset by 9. For example, costume 2 is stored as 11.
            Assert.Equal(costume + 9, h.Get<int>("myhead"));
            // B leaves and saves.
            foreach (object f in h.Tap(Btn.B)) yield return f;
            foreach (object f in h.Until(() => h.Get<bool>("menu") && h.Get<int>("is_saving") == 2 && h.Saved(), "the save")) yield return f;
        }
    }
}
